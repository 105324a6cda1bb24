/*
 * Reads a wrapper record: an unsigned 16-bit value that is skipped, a type code passed back
 * through the out parameter, and an unsigned offset measured from where the record began. It seeks
 * to that offset and hands the stream to the reader for that type code. Codes 9 and unknown codes
 * yield null, so a wrapper cannot lead to another wrapper.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
	internal class ActivatorProvider : StubContext
	{
        internal static StubContext AttachView (Stream sessionCount, MethodEditor activePath, out ushort filterInitialized)
		{
			long num = sessionCount.Position;
			bool flag = true;
			OtfTable.ClearAssistant (sessionCount, ref flag);
			filterInitialized = OtfTable.ClearAssistant (sessionCount, ref flag);
			uint num2 = OtfTable.ProcessTeltanex (sessionCount, ref flag);
			// The base is the saved start, not the current position: a start of 100 plus an offset
			// of 40 seeks to 140.
			long offset = sessionCount.Seek (num + (long)((ulong)num2), SeekOrigin.Begin);
			switch (filterInitialized) {
			case 1:
				return ViewInvoker.AttachView (sessionCount);
			case 2:
				return StreamToken.AttachView (sessionCount);
			case 3:
				return MenuList.AttachView (sessionCount);
			case 4:
				return MemoryEditor.AttachView (sessionCount);
			case 5:
				return ComponentContext.AttachView (sessionCount);
			case 6:
				return IconDictionary.AttachView (sessionCount);
			case 7:
				return Drive.AttachView (sessionCount, null);
			case 8:
				return TeltanexSite.AttachView (sessionCount, null);
			case 9:
				return null;
			default:
				return null;
			}
		}

		public override string ToString ()
		{
			return PaneToken.SplitClient (131579);
		}
    
    }
}
