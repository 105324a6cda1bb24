/*
 * Reads a lookup list from a font table: a count, that many 16-bit offsets measured from the start
 * of the list, and one DeviceService per offset. RemoveLine parses the lookups through LineStack
 * when a substitution context is given, and otherwise through ViewConverter when a positioning
 * context is given. With neither context, every entry of the lookups array stays null.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
	class ReferenceType : OtfTable
	{
		private ushort count;

		private ushort[] offsets;

		private DeviceService[] lookups;

		internal ushort ConnectStore
		{
			get
			{
				return this.count;
			}
			set
			{
				this.count = value;
			}
		}

		internal ushort[] ToggleEditor
		{
			get
			{
				return this.offsets;
			}
			set
			{
				this.offsets = value;
			}
		}

		internal DeviceService[] UpdateCommand
		{
			get
			{
				return this.lookups;
			}
			set
			{
				this.lookups = value;
			}
		}

		internal static ReferenceType RemoveLine(Stream stream, int length, DatabaseToken substitutionContext, DriveQueue positioningContext)
		{
			long position = stream.Position;
			ReferenceType result = new ReferenceType();
			if (length > 0)
			{
				// With a positive declared length, validity first records whether the whole table
				// fits inside the stream; a length of zero or less skips this check.
				result.IsValid = (position + (long)length <= stream.Length);
			}
			result.count = OtfTable.SaveSolution(stream, ref result.isValid);
			result.offsets = new ushort[(int)result.count];
			OtfTable.DeleteTeltanex(stream, result.offsets, ref result.isValid);
			result.lookups = new DeviceService[(int)result.count];
			if (substitutionContext != null)
			{
				for (int i = 0; i < (int)result.count; i++)
				{
					// Offsets are relative to the start of the list, so a list at position 1000
					// with an offset of 24 seeks to 1024 before reading that lookup.
					stream.Seek(position + (long)((ulong)result.offsets[i]), SeekOrigin.Begin);
					result.lookups[i] = LineStack.RemoveLine(stream, 0, substitutionContext);
				}
			}
			else if (positioningContext != null)
			{
				for (int i = 0; i < (int)result.count; i++)
				{
					stream.Seek(position + (long)((ulong)result.offsets[i]), SeekOrigin.Begin);
					result.lookups[i] = ViewConverter.RemoveLine(stream, 0, positioningContext);
				}
			}
			return result;
		}
	}
}
