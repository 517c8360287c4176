/*
 * Group tag of socket envelopes; NONE, at zero, is the default.
 */
namespace Brirovel.Room
{
    public enum MessageGroup
    {
        NONE = 0,
        CONNECT = 1,
        GAME = 2,
        CHAT = 3,
        FRIEND = 4
    }
}
