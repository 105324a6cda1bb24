/*
 * Reads a ushort count followed by that many ushort glyph values from the current stream position.
 */
using System.IO;

namespace MivaFen.Mono
{
	internal class RegistryList : MivaFen.Graphics.Fonts.Otf.OtfTable
	{
		private ushort[] glyphs;

		internal ushort[] RemoveTextFile
		{
			get
			{
				return this.glyphs;
			}
			set
			{
				this.glyphs = value;
			}
		}

		internal RegistryList()
		{
		}

		internal static RegistryList AllocateMenu(Stream stream)
		{
			RegistryList registryList = new RegistryList();
			ushort num = MivaFen.Graphics.Fonts.Otf.OtfTable.JoinImage(stream, ref registryList.isValid);
			// A count of 0 leaves the glyphs array null rather than empty, so callers of
			// RemoveTextFile must expect null.
			if (num > 0)
			{
				registryList.glyphs = new ushort[(int)num];
				MivaFen.Graphics.Fonts.Otf.OtfTable.RegisterBitmap(stream, registryList.glyphs, ref registryList.isValid);
			}
			return registryList;
		}
	}
}
