/*
 * Samples one byte per pixel (messageLength 1), passing the image's Palette to the base;
 * NavigateLine returns the byte at a clamped x, y.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Win
{
    internal class EditorCollection : ServerService {
		internal EditorCollection(PdfVisualImage dataSet, MemorySite keywordsList, DatabaseTree lineList, byte valuesHandle) : base(dataSet, keywordsList, lineList, dataSet.Palette, valuesHandle) { 
			messageLength = 1;
		}
		/// <summary>
		/// Out-of-range coordinates clamp to the nearest edge: x=-3 reads column 0, and y at
		/// rootSyncObject+5 reads row rootSyncObject-1; the index is y * variableMap.Width + x.
		/// </summary>
		internal override int NavigateLine(int dataSet, int keywordsList) {
            if (dataSet < 0)
            {
                dataSet = 0;
            }
            if (dataSet >= outputDisposed)
			{
				dataSet = outputDisposed - 1;
			}
            if (keywordsList < 0)
            {
                keywordsList = 0;
            }
            if (keywordsList >= rootSyncObject)
			{
				keywordsList = rootSyncObject - 1;
			}
			return managerCache[keywordsList * variableMap.Width + dataSet];
		}
    }
}
