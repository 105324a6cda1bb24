/*
 * Parses one entry made of a 16-bit value and an offset to an ActionManager. The offset counts
 * from the parent table's start, passed as parentFilter, not from this entry.
 */
using System.IO;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
	internal class DialogProvider : OtfTable
	{
		private int wrapperHeader;
		private ActionManager optionsList;
	
		public DialogProvider()
		{
		}
	
		internal int ExtractCommand { get { return wrapperHeader; } }
		internal ActionManager DetachEmulator { get { return optionsList; } }

		internal static DialogProvider ClearSymbol(Stream activeOptions, uint parentFilter)
		{
			DialogProvider result = new DialogProvider();

			result.wrapperHeader = ShowControl(activeOptions, ref result.isValid);
			ushort offset = ShowControl(activeOptions, ref result.isValid);
			if (offset != 0)
			{
				long originalPosition = activeOptions.Position;
				// The position is saved and restored so DomainResolver reads the next entry right
				// after this one. With parentFilter 200 and offset 40, the ActionManager is read
				// at 240.
				activeOptions.Seek(parentFilter + offset, SeekOrigin.Begin);
				result.optionsList = ActionManager.ClearSymbol(activeOptions);
				activeOptions.Position = originalPosition;
			}
			return result;
		}
	}
}
