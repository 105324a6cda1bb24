/*
 * Immutable bundle of the font, glyph array, start and end indices and a flag, built by
 * ActivityHelper.ShowStore and passed into the lookup it applies. Each value is exposed through a
 * read-only property.
 */
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Win
{
	internal class DiskService
	{
		private OtfFont font;
		private int[] glyphs;
		private int startIndex;
		private int endIndex;
		private bool flag;
		internal DiskService(OtfFont font, int[] glyphs, int startIndex, int endIndex, bool flag)
		{
			this.font = font;
			this.glyphs = glyphs;
			this.startIndex = startIndex;
			this.endIndex = endIndex;
			this.flag = flag;
		}
		internal OtfFont InsertOutline
		{
			get
			{
				return font;
			}
		}
		internal int[] IncreaseStream
		{
			get
			{
				return glyphs;
			}
		}
		internal int ProcessResource
		{
			get
			{
				return startIndex;
			}
		}
		internal int DetachPane
		{
			get
			{
				return endIndex;
			}
		}
		internal bool ReplaceEmulator
		{
			get
			{
				return flag;
			}
		}
	}
}
