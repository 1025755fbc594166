// Stand-in for the CozyMQ messaging library: the wire format shared by the client and the server
// side. Own code. A message is a list of frames, written as
//   int32 bodyLength, then the body: int32 frameCount, and per frame int32 length + bytes
// (all integers little-endian). The first frame of a framework message is a command,
// "<letter> <name>": R request, P response, E end of response, B pushed message, S/U add/remove
// subscription, N/X add/remove registration, Q request from the server, A answer to it,
// G address-book query.
using System.Net.Sockets;
using System.Text;
using CozyMQSpace.Core.Utils;

namespace CozyMQFramework
{
    internal static class Wire
    {
        internal const int MaxMessageBytes = 256 * 1024 * 1024;

        internal const char Request = 'R';
        internal const char Response = 'P';
        internal const char EndOfResponse = 'E';
        internal const char Push = 'B';
        internal const char Subscribe = 'S';
        internal const char Unsubscribe = 'U';
        internal const char Register = 'N';
        internal const char Unregister = 'X';
        internal const char ServerRequest = 'Q';
        internal const char Answer = 'A';
        internal const char AddressBook = 'G';

        internal static byte[] Text(string s) => s == null ? System.Array.Empty<byte>() : Encoding.UTF8.GetBytes(s);

        internal static string Text(Msg m) => m.Data == null ? string.Empty : Encoding.UTF8.GetString(m.Data, m.Offset, m.Size);

        internal static byte[] Command(char letter, string name) => Text(letter + " " + name);

        /// <summary>Splits a command frame into its letter and name ("R crAuthUsr" gives 'R', "crAuthUsr").</summary>
        internal static bool ParseCommand(Msg frame, out char letter, out string name)
        {
            string s = Text(frame);
            letter = '\0';
            name = string.Empty;
            if (s.Length == 0)
                return false;
            letter = s[0];
            if (s.Length == 1)
                return true;
            if (s[1] != ' ')
                return false;
            name = s.Substring(2);
            return true;
        }

        internal static byte[] Encode(IList<byte[]> frames)
        {
            int body = 4;
            foreach (var f in frames)
                body += 4 + (f?.Length ?? 0);
            byte[] buf = new byte[4 + body];
            int pos = 0;
            Put(buf, ref pos, body);
            Put(buf, ref pos, frames.Count);
            foreach (var f in frames)
            {
                int len = f?.Length ?? 0;
                Put(buf, ref pos, len);
                if (len > 0)
                {
                    System.Buffer.BlockCopy(f, 0, buf, pos, len);
                    pos += len;
                }
            }
            return buf;
        }

        static void Put(byte[] buf, ref int pos, int value)
        {
            System.Buffers.Binary.BinaryPrimitives.WriteInt32LittleEndian(buf.AsSpan(pos, 4), value);
            pos += 4;
        }

        /// <summary>
        /// Reads one whole message. Returns null when the peer closed the stream cleanly before a
        /// new message began; throws on a broken or malformed stream. The frames point into one
        /// buffer. partial (may be null) is told how many bytes of the message are still unread.
        /// </summary>
        internal static List<Msg> Read(NetworkStream stream, Action<long> partial = null)
        {
            byte[] head = new byte[4];
            if (!ReadExactly(stream, head, 4, true, null))
                return null;
            int body = System.Buffers.Binary.BinaryPrimitives.ReadInt32LittleEndian(head);
            if (body < 4 || body > MaxMessageBytes)
                throw new InvalidDataException("bad message length " + body);
            byte[] buf = new byte[body];
            ReadExactly(stream, buf, body, false, partial);
            int pos = 0;
            int count = Get(buf, ref pos, body);
            if (count < 0 || count > body / 4)
                throw new InvalidDataException("bad frame count " + count);
            var frames = new List<Msg>(count);
            for (int i = 0; i < count; i++)
            {
                int len = Get(buf, ref pos, body);
                if (len < 0 || len > body - pos)
                    throw new InvalidDataException("bad frame length " + len);
                frames.Add(new Msg(buf, pos, len));
                pos += len;
            }
            return frames;
        }

        static int Get(byte[] buf, ref int pos, int end)
        {
            if (pos + 4 > end)
                throw new InvalidDataException("truncated message");
            int v = System.Buffers.Binary.BinaryPrimitives.ReadInt32LittleEndian(buf.AsSpan(pos, 4));
            pos += 4;
            return v;
        }

        static bool ReadExactly(NetworkStream stream, byte[] buf, int count, bool eofAllowedAtStart, Action<long> partial)
        {
            int got = 0;
            while (got < count)
            {
                int n = stream.Read(buf, got, count - got);
                if (n == 0)
                {
                    if (got == 0 && eofAllowedAtStart)
                        return false;
                    throw new EndOfStreamException("connection closed in the middle of a message");
                }
                got += n;
                partial?.Invoke(count - got);
            }
            return true;
        }
    }
}
