/*
 * Records one parsed element: its object number, a window given by offset and length into a shared
 * byte array, and a child list that callers fill through Children to build a tree.
 */
using System.Collections.Generic;

namespace MivaFen.Xamarin.iOS
{
	class ParsedNode
	{
		private int length;
		private int offset;
		private int objectNumber;
		private byte[] data;
		private List<ParsedNode> children;

		internal ParsedNode(int objectNumber, int length, int offset, byte[] data)
		{
			this.objectNumber = objectNumber;
			this.length = length;
			this.offset = offset;
			this.data = data;

			children = new List<ParsedNode>();
		}

		internal int ObjectNumber
		{
			get { return objectNumber; }
		}

		/// <summary>
		/// Returns the whole shared array, not just this node's window.
		/// </summary>
		internal byte[] Data
		{
			get { return data; }
		}

		/// <summary>
		/// Each access returns a new copy of the window, so editing it leaves data untouched;
		/// offset + length must lie within data.
		/// </summary>
		internal byte[] Content
		{
			get
			{
				byte[] content = new byte[length];
				System.Array.Copy(data, offset, content, 0, length);

				return content;
			}
		}

		internal List<ParsedNode> Children
		{
			get
			{
				return children;
			}
		}
	}
}
