/*
 * Carries a single EnumStatus, which reads NONE when it is left unset.
 */
using Brirovel.Common.Enum;

namespace Brirovel.Room
{
    public class ConnectPlayGameSocketResponseDTO
    {
        public EnumStatus Status { get; set; }
    }
}
