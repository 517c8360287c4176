/*
 * Names the four chat channels with values 0 to 3: GLOBAL, PRIVATE, ROOM and TEAM.
 */
namespace Chat
{
    public enum CHAT_MODE
    {
        GLOBAL = 0,
        PRIVATE = 1,
        ROOM = 2,
        TEAM = 3
    }
}
