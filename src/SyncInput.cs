/*
 * protobuf-net message carrying one player's sync state: name, movement inputs, rotation
 * components and flags marked as client-sent, and position marked as server-sent. GetBytes
 * serializes this object. The byte-array constructor deserializes a separate instance, copies
 * every field into this one and wraps any failure in InvalidDataException.
 */
using System.IO;
using System.Linq;
using ProtoBuf;
using UnityEngine;

[ProtoContract]
public class SyncInput
{
    /// <summary>
    /// Tag numbers identify fields on the wire, so changing or reusing one breaks decoding against
    /// peers that use the old numbering.
    /// </summary>
    [ProtoMember(1)]
    public string PlayerName;
    
    //Client send
    [ProtoMember(2)]
    public float VerticalInput;
    [ProtoMember(3)]
    public float HorizontalInput;
    
    [ProtoMember(4)]
    public float RotationX;
    [ProtoMember(5)]
    public float RotationY;
    [ProtoMember(6)]
    public float RotationZ;
    [ProtoMember(7)]
    public float RotationW;
    
    [ProtoMember(8)]
    public bool SprintInput;
    [ProtoMember(9)]
    public bool JumpInput;

    //Server send
    [ProtoMember(10)] 
    public float PositionX;
    [ProtoMember(11)] 
    public float PositionY;
    [ProtoMember(12)]
    public float PositionZ;
    
    /// <summary>
    /// protobuf-net needs a parameterless constructor to create instances while deserializing.
    /// </summary>
    public SyncInput()
    {
    }
    
    public byte[] GetBytes()
    {
        using (var ms = new MemoryStream())
        {
            BinaryWriter bw = new BinaryWriter(ms);
            bw.BaseStream.Seek(0, SeekOrigin.Begin);
            Serializer.Serialize(ms, this);
            return ms.ToArray();
        }
    }

    /// <summary>
    /// A constructor cannot replace this with the decoded object, so the fields are copied one by
    /// one; a new ProtoMember must be added to this list too.
    /// </summary>
    public SyncInput(byte[] bytes)
    {
        try
        {
            using (var ms = new MemoryStream(bytes))
            {
                var v = Serializer.Deserialize<SyncInput>(ms);
                this.PlayerName = v.PlayerName;
                this.VerticalInput = v.VerticalInput;
                this.HorizontalInput = v.HorizontalInput;
                this.RotationX = v.RotationX;
                this.RotationY = v.RotationY;
                this.RotationZ = v.RotationZ;
                this.RotationW = v.RotationW;
                this.SprintInput = v.SprintInput;
                this.JumpInput = v.JumpInput;
                this.PositionX = v.PositionX;
                this.PositionY = v.PositionY;
                this.PositionZ = v.PositionZ;
            }
        }catch (System.Exception e)
        {
            // The original exception is kept as InnerException.
            throw new InvalidDataException("SyncInput payload could not be read", e);
        }
    }
}
