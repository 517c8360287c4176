/*
 * Adds no members to ChatReceiveBaseDTO, so its serialized shape matches the base exactly.
 */
namespace Brirovel.Common.DTO
{
    public class ChatInRoomReceiveDTO : ChatReceiveBaseDTO
    {
    }
}
