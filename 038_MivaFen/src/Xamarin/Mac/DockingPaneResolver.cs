/*
 * Parses a lookup header: two ushort fields, a uint count, and then that many one-byte offsets.
 * All four values can also be replaced afterwards through setters.
 */
using System;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
	internal class DockingPaneResolver : OtfTable
	{
		private ushort lookupType;
		private ushort lookupFlag;
		private uint subTableCount;
		private byte[] subTableOffsets;

		internal DockingPaneResolver()
		{
		}

		internal ushort ToggleEditor
		{
			get
			{
				return lookupType;
			}
			set
			{
				lookupType = value;
			}
		}

		internal ushort ResolveProject
		{
			get
			{
				return lookupFlag;
			}
			set
			{
				lookupFlag = value;
			}
		}

		internal uint CopySymbol
		{
			get
			{
				return subTableCount;
			}
			set
			{
				subTableCount = value;
			}
		}

		internal byte[] ViewSymbol
		{
			get
			{
				return subTableOffsets;
			}
			set
			{
				subTableOffsets = value;
			}
		}

		internal static DockingPaneResolver CloseDockingPane(Stream fontStream, int expectedTableLength)
		{	
			DockingPaneResolver table = new DockingPaneResolver();

			if (expectedTableLength > 0)
			{
				// This check applies only to a positive length.
				table.IsValid = fontStream.Position + expectedTableLength <= fontStream.Length;
			}

			table.lookupType = ConnectBitmap(fontStream, ref table.isValid);
			table.lookupFlag = ConnectBitmap(fontStream, ref table.isValid);
			table.subTableCount = LoadDeployment(fontStream, ref table.isValid);
			// The count is compared directly with remaining bytes because each offset is stored as
			// one byte.
			long available = fontStream.Length - fontStream.Position;
			if (table.subTableCount > available)
			{
				table.isValid = false;
				// For example, a count of 50 with 20 bytes left allocates 20 entries and marks the
				// table invalid. Math.Max guards against a negative remainder.
				table.subTableCount = (uint)Math.Max(0L, available);
			}
			table.subTableOffsets = new byte[table.subTableCount];
			// DisconnectOptions fills the array, and its size determines how many bytes are
			// consumed.
			DisconnectOptions(fontStream, table.subTableOffsets, ref table.isValid);

			return table;
		}
	}
}
