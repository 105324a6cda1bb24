/*
 * Stores four color components as doubles and packs them into one 32-bit value.
 */
using System;
using System.Runtime.InteropServices;

namespace Mivoza.Graphics.Win.Aurora
{
	internal class SelectionDictionary
	{
		internal AssemblyProvider previousWindow;
		
		internal SelectionDictionary (double first, double second, double third, double fourth)
		{
			this.previousWindow = new AssemblyProvider ();
			this.previousWindow.previousWindow = first;
			this.previousWindow.childManager = second;
			this.previousWindow.firstId = third;
			this.previousWindow.categoryToken = fourth;
		}

		internal UInt32 AllocateConnection ()
		{
			// Each component is multiplied by 255, rounded by adding 0.5 and truncating, then
			// shifted so the first is the top byte: (1, 0.5, 0, 1) gives 255, 128, 0, 255, so
			// 0xFF8000FF. Components in 0..1 each fit one byte.
			return ((UInt32)(previousWindow.previousWindow * 255 + 0.5) << 24) + ((UInt32)(previousWindow.childManager * 255 + 0.5) << 16) + ((UInt32)(previousWindow.firstId * 255 + 0.5) << 8) + (UInt32)(previousWindow.categoryToken * 255 + 0.5);
		}

		[StructLayout (LayoutKind.Sequential, Pack = 1)]
		internal struct AssemblyProvider
		{
			internal double previousWindow;
			internal double childManager;
			internal double firstId;
			internal double categoryToken;
		}
	}
}
