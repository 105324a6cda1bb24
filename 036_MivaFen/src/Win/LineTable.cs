/*
 * Growable bit buffer storing bits most significant first within each byte, with length counting
 * bits. FindFunction appends one bit, ExtractOutline a field of up to 32 bits, ConnectToolbox
 * another buffer's bits, and DisconnectControl XORs another buffer in place; storage doubles when
 * full.
 */
using System;
using System.Text;

namespace MivaFen.Win
{
	internal sealed class LineTable
	{
		#region Public methods

		internal LineTable()
		{
			this.length = 0;
			this.bytes = new byte[DefaultBufferSize];
		}

		internal int CheckPath(int activeMessage)
		{
			if (activeMessage < 0 || activeMessage >= this.length)
			{
				throw new IndexOutOfRangeException(ImageEditor.HideConnection(30521));
			}

			// Bit 10 sits in byte 1 at shift 7 - 2 = 5.
			return (((this.bytes[(activeMessage >> 3)] & 0xFF) >> (7 - (activeMessage & 0x07))) & 0x01);
		}

		internal int GeneratePane()
		{
			return this.length;
		}

		internal int RemoveFunction()
		{
			// Rounded up: 13 bits need 2 bytes.
			return (this.length + 7) >> 3;
		}

		internal void FindFunction(int activeMessage)
		{
			if (activeMessage != 0 && activeMessage != 1)
			{
				throw new ArgumentOutOfRangeException(ImageEditor.HideConnection(30532));
			}

			int extraBits = this.length & 0x07;

			// At a byte boundary a zero byte is appended and length rolled back, so the bit is
			// ORed into a cleared byte.
			if (extraBits == 0)
			{
				this.AddByte(0);
				this.length -= 8;
			}

			this.bytes[(this.length >> 3)] |= (byte)(activeMessage << (7 - extraBits));
			++this.length;
		}

		internal void ExtractOutline(int activeMessage, int nextReason)
		{
			if (nextReason < 0 || nextReason > 32)
			{
				throw new ArgumentOutOfRangeException(ImageEditor.HideConnection(30539));
			}
			int totalBits = nextReason;
			while (totalBits > 0)
			{
				// Whole bytes are written when aligned; 0x1A5 with 9 bits from length 0 writes
				// byte 0xD2 then bit 1.
				if (((this.length) & 0x07) == 0 && totalBits >= 8)
				{
					int value = (((int)activeMessage) >> (totalBits - 8)) & 0xFF;
					this.AddByte(value);
					totalBits = totalBits - 8;
				}
				else
				{
					int value = (((int)activeMessage) >> (totalBits - 1)) & 0x01;
					this.FindFunction(value);
					totalBits = totalBits - 1;
				}
			}
		}

		internal void ConnectToolbox(LineTable activeMessage)
		{
			int othCount = activeMessage.GeneratePane();
			for (int i = 0; i < othCount; ++i)
			{
				this.FindFunction(activeMessage.CheckPath(i));
			}
		}

		internal void DisconnectControl(LineTable activeMessage)
		{
			// The other buffer must hold at least this buffer's byte count.
			int numBytes = (this.length + 7) >> 3;
			for (int i = 0; i < numBytes; ++i)
			{
				this.bytes[i] ^= activeMessage.bytes[i];
			}
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder(this.length);
			for (int i = 0; i < this.length; ++i)
			{
				if (this.CheckPath(i) == 0)
				{
					sb.Append('0');
				}
				else if (this.CheckPath(i) == 1)
				{
					sb.Append('1');
				}
			}
			return sb.ToString();
		}

		internal byte[] TestProcess()
		{
			// Returns the internal array itself, which may be longer than RemoveFunction bytes.
			return this.bytes;
		}

		#endregion

		#region Private methods

		private void AddByte(int activeMessage)
		{
			if ((this.length >> 3) == this.bytes.Length)
			{
				byte[] newBytes = new byte[this.bytes.Length << 1];
				Array.Copy(this.bytes, 0, newBytes, 0, this.bytes.Length);
				this.bytes = newBytes;
			}
			this.bytes[this.length >> 3] = ((byte)activeMessage);
			this.length += 8;
		}

		#endregion

		#region Private fields

		private int length;
		private byte[] bytes;
		private const int DefaultBufferSize = 32;

		#endregion
	}
}
