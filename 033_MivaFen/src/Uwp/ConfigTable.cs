/*
 * Reads a counted list of records, each a value from FormatDomain and a ushort offset from the
 * list start. It then seeks to each offset and builds a StoreContext that pairs the value with a
 * ToolbarService parsed there.
 */
using System.IO;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
	internal class ConfigTable : OtfTable
	{
		internal ConfigTable() {}

		private StoreContext[] currentValues;

		internal StoreContext[] CleanWindow
		{
			get
			{
				return currentValues;
			}
			set
			{
				currentValues = value;
			}
		}

		internal static ConfigTable FreeBookmark(Stream keywordsToken, int idInitialized, PdfTrueTypeFontFeatures pathAvailable)
		{
			long contextsData = keywordsToken.Position;

			ConfigTable folderController = new ConfigTable();

			// The bounds check runs only for a positive length: a start of 100 with length 50
			// needs a stream at least 150 bytes long.
			if (idInitialized > 0)
			{
				folderController.IsValid = contextsData + idInitialized <= keywordsToken.Length;
			}

			int keywordsHeader = OtfTable.CloseDomain(keywordsToken, ref folderController.isValid);

			int[] startInvoker = new int[keywordsHeader];
			int[] updateOperation = new int[keywordsHeader];
			for (int i = 0; i < keywordsHeader; i++)
			{
				startInvoker[i] = (int)OtfTable.FormatDomain(keywordsToken, ref folderController.isValid);
				updateOperation[i] = OtfTable.CloseDomain(keywordsToken, ref folderController.isValid);
			}

			// All records are read before any seek, because seeking moves the stream away from the
			// record list.
			folderController.currentValues = new StoreContext[keywordsHeader];
			for (int i = 0; i < keywordsHeader; i++)
			{
                long documentLength = keywordsToken.Seek(contextsData + updateOperation[i], SeekOrigin.Begin);

				folderController.currentValues[i] = new StoreContext();
				folderController.currentValues[i].RemoveStore = (BookmarkInvoker)startInvoker[i];
				// Passing 0 skips ToolbarService's own bounds check; the stream is left after the
				// last one parsed.
				folderController.currentValues[i].UncheckEditor = ToolbarService.FreeBookmark(keywordsToken, 0);
			}

			return folderController;
		}
	}
}
