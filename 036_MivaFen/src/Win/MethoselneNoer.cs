/*
 * Describes a node over a shared byte buffer: the whole buffer, a length, a data window given by
 * offset and size, and a mutable child list exposed through SelectDisk.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Win
{
	internal class MethoselneNoer
	{
		private int dataLength;
		private int dataOffset;
		private int length;
		private byte[] buffer;
		private List<MethoselneNoer> children;

		internal MethoselneNoer(int length, int dataLength, int dataOffset, byte[] buffer)
		{
			this.length = length;
			this.dataLength = dataLength;
			this.dataOffset = dataOffset;
			this.buffer = buffer;

			children = new List<MethoselneNoer>();
		}

		internal int DisconnectMemory
		{
			get
			{
				return length;
			}
		}

		internal byte[] GenerateToolbar
		{
			get
			{
				return buffer;
			}
		}

		internal byte[] FindTemplate
		{
			get
			{
				// A fresh copy is made on every call, so changes to the result leave buffer
				// intact; Array.Copy throws if dataOffset plus dataLength passes the buffer end.
				byte[] data = new byte[dataLength];
				Array.Copy(buffer, dataOffset, data, 0, dataLength);
				return data;
			}
		}

		internal List<MethoselneNoer> SelectDisk
		{
			get
			{
				return children;
			}
		}
	}
}
