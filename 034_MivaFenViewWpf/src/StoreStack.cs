/*
 * Reads the block that XmlFile dispatches for label 255: a 12-byte header followed by data read
 * through SolutionCollection.ShowStub. The private constructor means instances come only from
 * UnregisterStore, and the private setters fix the values once they are read.
 */
using System;
using System.IO;

namespace MivaFen.View.Wpf
{
	internal class StoreStack : XmlFile
	{
		internal const int generator = 255;
		private int blockSize;
		private string applicationIdentifier;
		private byte[] authenticationCode;
		private byte[] data;

		private StoreStack()
		{
		}

		public int BlockSize
		{
			get
			{
				return blockSize;
			}

			private set
			{
				blockSize = value;
			}
		}

		public string ApplicationIdentifier
		{
			get
			{
				return applicationIdentifier;
			}

			private set
			{
				applicationIdentifier = value;
			}
		}

		public byte[] AuthenticationCode
		{
			get
			{
				return authenticationCode;
			}

			private set
			{
				authenticationCode = value;
			}
		}

		public byte[] Data
		{
			get
			{
				return data;
			}

			private set
			{
				data = value;
			}
		}

		internal override StreamStream ListBitmap
		{
			get
			{
				return StreamStream.parentAddress;
			}
		}

		internal static StoreStack UnregisterStore(Stream stream)
		{
			var extension = new StoreStack();
			extension.Read(stream);
			return extension;
		}

		private void Read(Stream stream)
		{
			// Byte 0 of the header must be 11, or an exception is raised with 11 and the value
			// found. Bytes 1 to 8 are decoded as ASCII into ApplicationIdentifier, and bytes 9 to
			// 11 are copied into a new three-byte AuthenticationCode.
			byte[] header = new byte[12];
			SolutionCollection.ShowIcon(stream, header, 0, header.Length);
			BlockSize = header[0];
			if (BlockSize != 11)
			{
				throw SolutionCollection.SearchGroup(ActionList.ShowStub(8314), 11, BlockSize);
			}
			ApplicationIdentifier = System.Text.Encoding.ASCII.GetString(header, 1, 8);
			byte[] code = new byte[3];
			Array.Copy(header, 9, code, 0, 3);
			AuthenticationCode = code;
			Data = SolutionCollection.ShowStub(stream, false);
		}
	}
}
