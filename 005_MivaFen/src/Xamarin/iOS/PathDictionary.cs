/*
 * Reads little-endian 16- and 32-bit integers, signed and unsigned, from the stream held by the
 * base class through a reusable 8-byte buffer. Each override calls one reader.
 */
using System.IO;

namespace MivaFen.Xamarin.iOS
{
	class PathDictionary : AspectSerializer
	{
		#region Constructor

        byte[] reader;

        internal PathDictionary(System.IO.Stream stream)
			: base(stream)
		{
            reader = new byte[8];
		}

		#endregion

		#region Read methods

		private void FillReader(int count)
		{
			int offset = 0;
			while (offset < count)
			{
				// Stream.Read may return fewer bytes than asked, so the loop repeats until count
				// bytes arrive and throws EndOfStreamException if the stream ends first.
				int bytes = stream.Read(reader, offset, count - offset);
				if (bytes <= 0)
					throw new EndOfStreamException();
				offset += bytes;
			}
		}

		private int ReadInt()
		{
			FillReader(4);
            return reader[0] + (reader[1] << 8) + (reader[2] << 16) + (reader[3] << 24);
		}

		private short ReadWord()
		{
			FillReader(2);
            // Bytes FF FF sum to 65535, which the cast turns into -1.
            return (short) (reader[0] + (reader[1] << 8));
		}

        private uint ReadUInt()
		{
            FillReader(4);
            return (uint) (reader[0] + (reader[1] << 8) + (reader[2] << 16) + (reader[3] << 24));
		}

		private ushort ReadUWord()
		{
            FillReader(2);
            return (ushort) (reader[0] + (reader[1] << 8));
		}

		#endregion

		#region Overrides

        internal override short ShowVector()
		{
			return ReadWord();
		}

        internal override ushort AttachNode()
		{
			return ReadUWord();
		}

        internal override int ProcessAction()
		{
			return ReadInt();
		}

        internal override uint SearchClient()
		{
			return ReadUInt();
		}

		#endregion
	}

}
