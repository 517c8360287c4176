/*
 * Defines response shapes sharing an integer code: an error with a message, and payloads carrying
 * either any object or a string.
 */
using System;

namespace Brirovel.Api
{
    [Serializable]
    public class BasicError : IResponseData
    {
        public int code;
        public string message;
    }

    public class BasicData : IResponseData
    {
        public int code;
        public object data;
    }


    public class BasicStringData : IResponseData
    {
        public int code;
        public string data;
    }
}
