/*
 * Parses a subtable made of an optional coverage table and a list of glyph-index arrays. Every
 * offset is measured from the stream position at entry, and the results are exposed through
 * UncheckBitmap and Unregister.
 */
using System.IO;

namespace MivaFen.Mono
{
	internal class OptionsAttribute : MivaFen.Graphics.Fonts.Otf.OtfTable
	{
		private ComponentQueue coverage;

		private RegistryList[] sets;

		internal ComponentQueue UncheckBitmap
		{
			get
			{
				return this.coverage;
			}
			set
			{
				this.coverage = value;
			}
		}

		internal RegistryList[] Unregister
		{
			get
			{
				return this.sets;
			}
			set
			{
				this.sets = value;
			}
		}

		internal OptionsAttribute()
		{
		}

		internal static OptionsAttribute AllocateMenu(Stream stream)
		{
			long position = stream.Position;
			OptionsAttribute optionsAttribute = new OptionsAttribute();
			// The header is a coverage offset, a set count and that many 16-bit set offsets, and
			// all of it is read before any seek.
			ushort coverageOffset = MivaFen.Graphics.Fonts.Otf.OtfTable.JoinImage(stream, ref optionsAttribute.isValid);
			ushort setCount = MivaFen.Graphics.Fonts.Otf.OtfTable.JoinImage(stream, ref optionsAttribute.isValid);
			ushort[] setOffsets = new ushort[(int)setCount];
			MivaFen.Graphics.Fonts.Otf.OtfTable.RegisterBitmap(stream, setOffsets, ref optionsAttribute.isValid);
			// A coverage offset of 0 leaves coverage null. Otherwise the entry position and offset
			// are added: an entry at 100 with offset 6 parses ComponentQueue from 106.
			if (coverageOffset > 0)
			{
				stream.Seek(position + (long)((ulong)coverageOffset), SeekOrigin.Begin);
				optionsAttribute.coverage = ComponentQueue.AllocateMenu(stream);
			}
			// A set count of 0 yields an empty array, not null.
			optionsAttribute.sets = new RegistryList[(int)setCount];
			for (int i = 0; i < (int)setCount; i++)
			{
				stream.Seek(position + (long)((ulong)setOffsets[i]), SeekOrigin.Begin);
				optionsAttribute.sets[i] = RegistryList.AllocateMenu(stream);
			}
			return optionsAttribute;
		}
	}
}
