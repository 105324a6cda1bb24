/*
 * Parses an 'avar' table header of four 16-bit values. The last of these is the number of
 * AspectToken entries that follow back to back. All header values and the entry array stay
 * settable through the properties, so a table can also be put together without reading.
 */
using System.IO;
using Mivoza.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	/// <summary>
	/// Support for the 'avar' table
	/// </summary>
	internal class ToolboxService : OtfTable
	{
		private ushort optionsHandle;
		private ushort wrapperDisposed;
		private ushort addressList;
		private ushort categoryCache;
		private AspectToken [] nextOptions;


		/// <summary>
		///  Sets the table tag
		/// </summary>
		internal ToolboxService ()
		{
			tag = 0x61766172;
		}

		/// <summary>
		///  Reads the table and one entry per axis
		/// </summary>
		internal static ToolboxService SearchAspect (Stream nextWrapper, uint lockList)
		{
			ToolboxService optionsHandle = new ToolboxService ();
			// With a positive length, the table is marked invalid when it would overrun the
			// stream.
			if (lockList > 0) {
				optionsHandle.IsValid = nextWrapper.Position + lockList <= nextWrapper.Length;
			}

			optionsHandle.optionsHandle = AllocateOutline (nextWrapper, ref optionsHandle.isValid);
			optionsHandle.wrapperDisposed = AllocateOutline (nextWrapper, ref optionsHandle.isValid);
			optionsHandle.addressList = AllocateOutline (nextWrapper, ref optionsHandle.isValid);
			optionsHandle.categoryCache = AllocateOutline (nextWrapper, ref optionsHandle.isValid);
			// The array is sized by the fourth header value. With 0 it is empty and nothing more
			// is read.
			optionsHandle.nextOptions = new AspectToken [optionsHandle.categoryCache];
			for (int nextVariable = 0; nextVariable < optionsHandle.categoryCache; nextVariable++) {
				optionsHandle.nextOptions [nextVariable] = AspectToken.SearchAspect (nextWrapper, 0);
			}
			return optionsHandle;
		}

		internal ushort EditVector { get { return optionsHandle; } set { optionsHandle = value; } }
		internal ushort CheckDisk { get { return wrapperDisposed; } set { wrapperDisposed = value; } }
		internal ushort NavigateGroup { get { return addressList; } set { addressList = value; } }
		internal ushort NavigateDockingPane { get { return categoryCache; } set { categoryCache = value; } }
		internal AspectToken [] ExtractWindow { get { return nextOptions; } set { nextOptions = value; } }
	}
}
