/*
 * protobuf-net helpers that convert between objects and byte arrays through a MemoryStream.
 */
using System.IO;
using ProtoBuf;

public class ProtobufUtils
{
    public static T Deserialize<T>(byte[] buffer)
    {
        using (var ms = new MemoryStream(buffer))
        {
            return Serializer.Deserialize<T>(ms);
        }
    }

    public static byte[] Serialize<T>(T obj)
    {
        using (var ms = new MemoryStream())
        {
            ms.Seek(0, SeekOrigin.Begin);
            Serializer.Serialize(ms, obj);
            // ToArray returns only the written bytes, unlike GetBuffer, which can return a longer
            // internal array.
            return ms.ToArray();
        }
    }
}
