/*
 * Reads three consecutive ushort values into read-only properties. The optional length is used
 * only to check that the table fits in the stream before reading.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	class DockingPane : OtfTable
	{
		 private ushort streamToken;
		 private ushort utilityName;
		 private ushort optionsItem;

		 public DockingPane()
		 {
		 }

		 public ushort StreamToken {get{return streamToken;} }
		 public ushort UtilityName {get{return utilityName;} }
		 public ushort OptionsItem {get{return optionsItem;} }

		 public static DockingPane Load(Stream stream,uint length)
		 {
			DockingPane table = new DockingPane();

			// A length of 0 skips the fit check and leaves IsValid untouched.
			if(length > 0)
			{
				table.IsValid = stream.Position + length <= stream.Length;
			}

			table.streamToken = OtfTable.SortAspect(stream, ref table.isValid);
			table.utilityName = OtfTable.SortAspect(stream, ref table.isValid);
			table.optionsItem = OtfTable.SortAspect(stream, ref table.isValid);

			return table;
		 }
	}
}
