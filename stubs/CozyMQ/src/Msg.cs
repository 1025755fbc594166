// Stand-in for the CozyMQ messaging library (CozyMQSpace.Core.Utils): one received frame and the
// context types of a registration. Own code, written from its callers.
namespace CozyMQSpace.Core.Utils
{
    /// <summary>
    /// One frame of a received message: Size bytes of Data, starting at Offset. The frames of one
    /// message share one buffer, so Offset is not always 0.
    /// </summary>
    public struct Msg
    {
        public byte[] Data;
        public int Offset;
        public int Size;

        public Msg(byte[] data, int offset, int size)
        {
            Data = data;
            Offset = offset;
            Size = size;
        }

        public Msg(byte[] data) : this(data ?? System.Array.Empty<byte>(), 0, data?.Length ?? 0) { }

        /// <summary>A copy of the frame's bytes, starting at index 0.</summary>
        public byte[] ToArray()
        {
            if (Data == null || Size == 0)
                return System.Array.Empty<byte>();
            byte[] copy = new byte[Size];
            System.Buffer.BlockCopy(Data, Offset, copy, 0, Size);
            return copy;
        }
    }

    public static class CommonEnums
    {
        /// <summary>Context type sent with a registration.</summary>
        public enum ctx_types : short
        {
            SCONTRACT = 1,
        }
    }
}
