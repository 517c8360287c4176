/*
 * A receiver name paired with its ResponseInvite value, both as settable properties.
 */
namespace Brirovel.Room
{
    public class DeclineInviteRoom
    {
        public string ReceiverName { get; set; }
        public ResponseInvite ResponseInvite { get; set; }
    }
}
