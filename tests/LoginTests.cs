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
    }
}
