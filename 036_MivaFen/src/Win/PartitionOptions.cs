/*
 * Parses a table holding a version and a counted list of StreamEditor subtables, and reports
 * whether any subtable has OpenPlugin set.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics.Fonts.TrueType.Exceptions;
using MivaFen.Graphics.Fonts.TrueType.Tables.Os2;

namespace MivaFen.Win
{
	internal class PartitionOptions : OtfTable
	{
		private ushort version;

		private StreamEditor[] subtables;

		internal PartitionOptions()
		{
			this.tag = 1801810542;
		}

		internal StreamEditor[] BuildDirectory
		{
			get
			{
				return this.subtables;
			}
		}

		/// <summary>
		/// Returns true as soon as one subtable has OpenPlugin set, and false for an empty list.
		/// </summary>
		internal bool RebuildAssembly
		{
			get
			{
				for (int i = 0; i < this.subtables.Length; i++)
				{
					if (this.subtables[i].OpenPlugin)
					{
						return true;
					}
				}
				return false;
			}
		}

		internal bool PrintEditor
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// A nonzero length only sets IsValid to whether the table fits inside the stream; length 0
		/// skips that check. Parsing continues either way. Each subtable is read with length 0 and
		/// the same value.
		/// </summary>
		internal static PartitionOptions SelectProject(Stream stream, uint length, ushort value)
		{
			long position = stream.Position;
			PartitionOptions partitionOptions = new PartitionOptions();
			if (length > 0u)
			{
				partitionOptions.IsValid = (position + (long)((ulong)length) <= stream.Length);
			}
			partitionOptions.version = OtfTable.DisposeView(stream, ref partitionOptions.isValid);
			// The count is a ushort, so up to 65535 subtables are read in sequence.
			ushort count = OtfTable.DisposeView(stream, ref partitionOptions.isValid);
			partitionOptions.subtables = new StreamEditor[count];
			for (int i = 0; i < (int)count; i++)
			{
				partitionOptions.subtables[i] = StreamEditor.SelectProject(stream, 0u, value);
			}
			return partitionOptions;
		}
	}
}
