/*
 * Adds one value record's adjustments into a glyph position, with each bit of the record's format
 * word choosing one field. Bits 0x01 and 0x02 add scaled values in either direction, bit 0x04 acts
 * only when horizontal is true, and bit 0x08 acts only when it is false.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
	internal class GroupCollection
	{
		internal static bool PrintTeltanex(AssistantConverter context, SymbolSite valueRecord, PaneDictionary position)
		{
			short format = valueRecord.PrintDatabase;
			MivaFen.Graphics.Fonts.Otf.OtfFont font = context.EditVector;
			bool horizontal = ContextSettings.EnableForm(context.EnableAction.CopyToolbox.activePath);
			if ((format & 0x01) == 0x01)
			{
				position.EnableForm = (short)(position.EnableForm + font.UpdateOutline(
					valueRecord.ExitPlugin));
			}
			if ((format & 0x02) == 0x02)
			{
				position.NavigateNode = (short)(position.NavigateNode + font.SortDisk(
					valueRecord.CloneTemplate));
			}
			if ((format & 0x04) == 0x04)
			{
				if (horizontal)
				{
					position.FindClient = (short)(position.FindClient + font.UpdateOutline(
						valueRecord.HideMemory));
				}
			}
			if ((format & 0x08) == 0x08)
			{
				if (!horizontal)
				{
					// Unlike the other three bits, this one subtracts its scaled value.
					position.OpenAddin = (short)(position.OpenAddin - font.SortDisk(
						valueRecord.CheckDatabase));
				}
			}
			return false;
		}
	}
}
