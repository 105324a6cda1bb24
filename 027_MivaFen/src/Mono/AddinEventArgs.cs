/*
 * Reads a 16-bit version and a subtable count, then parses that many subtables back to back
 * through ViewDictionary, and reports whether any of them has CopyQueue set.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
	internal class AddinEventArgs : OtfTable
	{
		private ushort version;

		private ViewDictionary[] subtables;

		internal ViewDictionary[] PublishRegistry => subtables;

		/// <summary>
		/// Scans every subtable; with zero subtables it returns false, and before AllocateMenu
		/// fills the array it throws because subtables is null.
		/// </summary>
		internal bool ViewSelection
		{
			get
			{
				for (int i = 0; i < subtables.Length; i++)
				{
					if (subtables[i].CopyQueue)
					{
						return true;
					}
				}
				return false;
			}
		}

		internal bool RebuildReference => false;

		internal AddinEventArgs()
		{
			tag = 1801810542u;
		}

		internal static AddinEventArgs AllocateMenu(Stream stream, uint length, ushort subtableOption)
		{
			long position = stream.Position;
			AddinEventArgs addinEventArgs = new AddinEventArgs();
			if (length > 0)
			{
				addinEventArgs.IsValid = position + length <= stream.Length;
			}
			addinEventArgs.version = OtfTable.JoinImage(stream, ref addinEventArgs.isValid);
			ushort num = OtfTable.JoinImage(stream, ref addinEventArgs.isValid);
			addinEventArgs.subtables = new ViewDictionary[num];
			for (int i = 0; i < num; i++)
			{
				// Passes length 0 and the caller's subtableOption to every subtable.
				addinEventArgs.subtables[i] = ViewDictionary.AllocateMenu(stream, 0u, subtableOption);
			}
			return addinEventArgs;
		}
	}
}
