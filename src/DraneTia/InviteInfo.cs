/*
 * Holds an invited user's name and a chat status starting at zero, serialized to JSON by ToString.
 */
using Newtonsoft.Json;

namespace DraneTia
{
    public class InviteInfo
    {
        public string name;
        public int chatUserStatus = 0;
        public InviteInfo(string _name)
        {
            this.name = _name;
        }

        public override string ToString()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}
