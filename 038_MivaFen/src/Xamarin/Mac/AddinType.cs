using System;

namespace MivaFen.Xamarin.Mac
{
	internal class BitTreeDecoder
	{
		internal static BitTree Create(int bitCount)
		{
			/*
			* Allocate the context array for the bit tree.
			* The array is big enough to hold 2^bitCount contexts.
			*/
			var b = new BitTree();
			int a = 1 << bitCount;
			b.bitCount = bitCount;
			b.contexts = new byte[a];

			return b;
		}

		internal static int Decode(BitTree tree, DiskStack decoder, ref int value)
		{
			/*
			 Read in a value of tree.bitCount bits, most significant bit first,
			 using the context of the current tree node for each bit.
			*/

			// local work variables
			byte[] code = tree.contexts;
			int bitCount = tree.bitCount;
			/*
			* Start at the root node of the tree.
			* Subtracting (1<<bitCount) yields the decoded value.
			*/
			var b = 1;
			int j = 0;
			while (j < bitCount)
			{ //j's are 0, 1, 2, 3 ... bitCount-1.
				int bit = AddinDesigner.PrintDockingPane(decoder, ref code[b]);
				// The child of node b is 2b or 2b+1, so indices stay below 2^bitCount while
				// reading.
				b = (b << 1) | bit;
				j++;
			}
			// The root's leading 1 ends up at bit bitCount; removing it leaves the value. For 3
			// bits read as 1, 0, 1: b goes 1, 3, 6, 13, and 13 - 8 = 5.
			b -= 1 << bitCount;
			value = b;
			return 0;
		}
	}

	internal class ContextTable
	{
		internal byte[] contexts = new byte[512];
	}

	internal class DecoderException : Exception
	{
		internal DecoderException(String message) : base(message)
		{
		}
	}
}
