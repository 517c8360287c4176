// Stand-in for Unity's UnityEngine.Animator (engine not available here).
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly Dictionary<int, object> _parameters = new Dictionary<int, object>();

        public Avatar avatar { get; set; }

        // The controller the scene gives it: what the clip a trigger plays does (its events, the objects it shows),
        // done once the call that set the trigger is over.
        public Dictionary<string, Action<Animator>> Clips { get; set; }

        // Unity hashes parameter names with CRC-32 of their UTF-8 bytes.
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in Encoding.UTF8.GetBytes(name))
            {
                crc ^= b;
                for (int i = 0; i < 8; i++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return (int)~crc;
        }

        public void SetBool(string name, bool value) => _parameters[StringToHash(name)] = value;

        public void SetFloat(int id, float value) => _parameters[id] = value;

        public void SetTrigger(string name)
        {
            _parameters[StringToHash(name)] = true;
            if (Clips != null && Clips.TryGetValue(name, out Action<Animator> clip))
            {
                SynchronizationContext.Current.Post(_ =>
                {
                    if (this)
                    {
                        clip(this);
                    }
                }, null);
            }
        }
    }
}
