/*
 * Decodes a 14-byte header into fields as soon as an instance is built, reading it from
 * previousSession after RegisterSymbol(activeManager). The static constructor overwrites the base
 * class's shared generatorCollection when this type is first used.
 */
using MivaFen.Xamarin.iOS;

namespace MivaFen.Xamarin.iOS
{
	internal sealed class ResourceFactory : ActionEditor
	{
		internal short previousTimer;
		internal short rootName;
		internal long activeKeywords;
		internal bool previousName;
		internal int timerList;
		internal bool userDataSet;
		internal long captionPosition;
		static ResourceFactory()
		{
			ActionEditor.generatorCollection = 69686472;
		}
		internal ResourceFactory(ImageTable table, int index)
			: base(table, index)
		{
			AllocateReference();
		}
		internal void AllocateReference()
		{
			byte[] header = new byte[14];
			previousSession.RegisterSymbol(activeManager);
			previousSession.ExtractDockingPane(header, 0, 14);
			activeKeywords = SymbolCollection.DisableFile(header, 0);
			captionPosition = SymbolCollection.DisableFile(header, 4);
			timerList = SymbolCollection.EnableBitmap(header, 8);
			previousTimer = (short)(header[10] & 0xFF);
			rootName = (short)(header[11] & 0xFF);
			// Byte 12 sets userDataSet only when zero; byte 13 sets previousName only when exactly
			// 1.
			userDataSet = header[12] == 0;
			previousName = header[13] == 1;
		}
	}
}
