/*
 * Applies a value record's adjustments to a glyph position.
 */
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Win
{
	internal class OptionsSite
	{
		public OptionsSite()
		{
		}
		/// <summary>
		/// Each format bit adds one adjustment. Bit 4 applies only when isHorizontal is true, and
		/// bit 8 subtracts only when it is false. For example, format 5 with isHorizontal false
		/// applies only the bit 1 adjustment. Always returns false.
		/// </summary>
		internal static bool AttachEditor(ActivityStack context, PageSerializer valueRecord, BookmarkManager position)
		{
			bool result = false;
			short format;
			OtfFont font;
			bool isHorizontal;
			format = (short)valueRecord.CheckDisk;
			font = context.FormatDisk;
			isHorizontal = GroupLayout.ReplaceMenuItem(context.ResolveConfig.InsertBookmark.wrapperSet);
			if ((format & 1) == 1)
			{
				position.ReplaceMenuItem += font.PublishEditor(valueRecord.RemoveResource);
			}
			if ((format & 2) == 2)
			{
				position.PublishDatabase += font.InsertBuilder(valueRecord.IncreaseImage);
			}
			if ((format & 4) == 4)
			{
				if (isHorizontal)
				{
					position.DetachPane += font.PublishEditor(valueRecord.HideNode);
				}
			}
			if ((format & 8) == 8)
			{
				if (!isHorizontal)
				{
					position.ReplaceEmulator -= font.InsertBuilder(valueRecord.RemoveNode);
				}
			}
			return result;
		}
	}
}
