/*
 * A tagged node that points at a slice of a shared byte buffer, given by an offset and a length,
 * and keeps a list of child nodes. QuoteFunction returns the whole buffer, while GenerateGroup
 * copies out only this node's slice.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core.Cos;

namespace MivaFen.Mono
{
	class ProcessLoader
	{
		private int length;

		private int offset;

		private int tag;

		private byte[] data;

		private List<ProcessLoader> children;

		internal ProcessLoader(int tag, int length, int offset, byte[] data)
		{
			this.tag = tag;
			this.length = length;
			this.offset = offset;
			this.data = data;
			this.children = new List<ProcessLoader>();
		}

		internal int OrderDeployment
		{
			get
			{
				return this.tag;
			}
		}

		internal byte[] QuoteFunction
		{
			get
			{
				return this.data;
			}
		}

		internal byte[] GenerateGroup
		{
			get
			{
				// Each call allocates a fresh copy; for example, offset 4 with length 3 copies
				// data[4] through data[6].
				byte[] array = new byte[this.length];
				Array.Copy(this.data, this.offset, array, 0, this.length);
				return array;
			}
		}

		internal List<ProcessLoader> ExitAssembly
		{
			get
			{
				return this.children;
			}
		}
	}
}
