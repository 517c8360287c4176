/*
 * Generic envelope: a GameType value of type T plus untyped data.
 */
namespace Brirovel.Common.DTO
{
    public class SocketRequestGameType<T>
    {
        public T GameType { get; set; }
        public object Data { get; set; }
    }
}
