using Xunit;

namespace Game.Tests
{
    public class LoginTests : GameTest
    {
        [Fact]
        public void LogsInAndEntersTheWorld()
        {
            EnterWorld();
            Assert.True(IsLoaded("UIGlobal"));
        }

        [Fact]
        public void SecondPlayerEntersTheSameMap()
        {
            EnterWorld();
            using var other = new SecondPlayer();
            other.EnterWorld("binh");
            other.WaitForText("txtUserName \"Binh\"");
        }
    }
}
