/*
 * A display name together with its ready flag.
 */
namespace Brirovel.Room
{
    public class ReadyIndividualResponseDto
    {
        public string DisplayName { get; set; }
        public bool IsReady { get; set; }
    }
}
