/*
 * Reads a GIF application extension: a fixed 12-byte header holding the block size, an 8-byte
 * application identifier and a 3-byte authentication code, then the data sub-blocks.
 */
using System;
using System.IO;
using System.Text;
using MivaFen.View;

namespace MivaFen.View.Wpf
{
	class ToolboxStream : ProcessManager
	{
		internal new const int Introducer = 255;

		int blockSize;
		string applicationIdentifier;
		byte[] authenticationCode;
		byte[] data;

		private ToolboxStream()
		{ }

		public int BlockSize
		{
			get { return blockSize; }
			private set { blockSize = value; }
		}

		public string ApplicationIdentifier
		{
			get { return applicationIdentifier; }
			private set { applicationIdentifier = value; }
		}

		public byte[] AuthenticationCode
		{
			get { return authenticationCode; }
			private set { authenticationCode = value; }
		}

		public byte[] Data
		{
			get { return data; }
			private set { data = value; }
		}

        internal override ImageLoader RemoveSolution { get { return ImageLoader.filterID; } }

        internal static ToolboxStream AttachPartition(Stream stream)
		{
			ToolboxStream extension = new ToolboxStream();
			extension.Read(stream);
			return extension;
		}

		private void Read(Stream stream)
		{
			// All 12 header bytes are read in one call before the size byte is checked.
			byte[] application = new byte[0xc];
			stream.UnregisterBitmap(application, 0, application.Length);

			BlockSize = application[0];
            // The header must declare 11 bytes; anything else throws with the expected and actual
            // sizes, for example 11 and 10.
            if (BlockSize != 11)
			{
				throw IconDesigner.ProcessMemory(PaneStream.EnableMenuItem(7529), 11, BlockSize);
			}

			ApplicationIdentifier = System.Text.Encoding.ASCII.GetString(application, 1, 8);

			// Bytes 9 to 11 of the header.
			byte[] authenticationCode = new byte[3];
			Array.Copy(application, 9, authenticationCode, 0, 3);
			AuthenticationCode = authenticationCode;
			// Data holds all following sub-blocks joined, read up to the zero length byte.
			Data = IconDesigner.EnableMenuItem(stream, false);
		}
	}
}
