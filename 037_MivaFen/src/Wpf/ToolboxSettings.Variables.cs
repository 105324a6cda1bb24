/*
 * Reads one merge rule for RegistryOptions. It first reads DisablePartition, the glyph emitted in
 * place of the matched run. It then reads a count whose value minus one sizes TestImage, the
 * glyphs that must follow the first one. A count of 3 reads two TestImage values.
 */
using System.IO;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
	internal class ToolboxSettings : OtfTable
	{

		private int cancelLength;

		private int[] handlerToken;

		public ToolboxSettings()
		{
		}

		internal int DisablePartition
		{
			get { return cancelLength; }
			set { cancelLength = value; }
		}

		internal int[] TestImage
		{
			get { return handlerToken; }
			set { handlerToken = value; }
		}

		internal static ToolboxSettings UncheckOutline(Stream source)
		{
			ToolboxSettings table = new ToolboxSettings();
 

			// All glyphs have 1 input (including first input glyph).
			table.cancelLength = OtfTable.BuildTreeNode(source, ref table.isValid);
			ushort lookaheadGlyphCount = OtfTable.BuildTreeNode(source, ref table.isValid);
			// A zero count would give a negative array length, so the rule is marked invalid and
			// gets an empty TestImage without reading further.
			if (lookaheadGlyphCount == 0)
			{
				table.isValid = false;
				table.handlerToken = new int[0];
				return table;
			}
			table.handlerToken = new int[lookaheadGlyphCount - 1];
			OtfTable.EnableMethod(source, table.handlerToken, ref table.isValid);

			return table;
		}
	}
}
