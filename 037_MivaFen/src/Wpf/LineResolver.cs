/*
 * Reads a table holding a first and a last index, and the entries between them, from a stream
 * positioned at its start.
 */
using System;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Wpf;
namespace MivaFen.Wpf
{
	internal class LineResolver : OtfTable
	{
		private ushort firstIndex;

		private ushort lastIndex;

		private Memory entries;

		internal LineResolver()
		{
		}

		internal ushort CheckEmulator
		{
			get
			{
				return this.firstIndex;
			}
		}

		internal ushort DeployStore
		{
			get
			{
				return this.lastIndex;
			}
		}

		internal Memory DetachPackage
		{
			get
			{
				return this.entries;
			}
		}

		internal static LineResolver UncheckProject(Stream stream, uint length, uint baseOffset)
		{
			long start = stream.Position;
			LineResolver table = new LineResolver();
			if (length > 0u)
			{
				// With a non-zero length, the table is valid only if it ends within the stream; a
				// length of 0 skips this check.
				table.IsValid = (start + (long)((ulong)length) <= stream.Length);
			}
			table.firstIndex = OtfTable.UpdateAddin(stream, ref table.isValid);
			table.lastIndex = OtfTable.UpdateAddin(stream, ref table.isValid);
			uint tableSize = OtfTable.BatchBuildAssembly(stream, ref table.isValid);
			stream.Seek((long)((ulong)(baseOffset + tableSize)), SeekOrigin.Begin);
			// One entry per index with both ends included: first 10 and last 12 give 3 entries.
			table.entries = Memory.UncheckProject(stream, (uint)(table.lastIndex - table.firstIndex) + 1u);
			return table;
		}
	}
}
