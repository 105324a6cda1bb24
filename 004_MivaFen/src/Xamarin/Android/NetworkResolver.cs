/*
 * Decodes a byte string into glyphs, one entry per variable-length code, using a lookup table
 * built once in the constructor. CleanMethod reads each code from the bytes, maps it to a
 * character through that table, and advances by the bytes the code used.
 */
using System.Collections.Generic;
using MivaFen.Content;

namespace  MivaFen.Xamarin.Android
{
	internal class NetworkResolver : ProjectManager
	{
		#region Fields


		private OutlineDictionary lastWrapper;

		#endregion

		#region Constructor

		internal NetworkResolver()
		{
			lastWrapper = OutlineDictionary
				                   .PrintTreeNode(TextFileStack
					                   .ShowDomain(618623));
		}

		#endregion

		#region Properties
		private static NetworkResolver nodeCache;
		internal static NetworkResolver PublishActivity
		{
			get
			{
				// The first access creates the instance, and later accesses reuse it, so the table
				// is built only once.
				if (nodeCache == null)
				{
					nodeCache = new NetworkResolver();
				}

				return nodeCache;
			}
		}

		#endregion

		#region Internal Methods

		internal override List<PdfTextGlyph> CleanMethod(byte[] versionCache)
		{
			var cacheAdapter = new List<PdfTextGlyph>();
			PdfTextGlyph responseWrapper;
			int i = 0;
			while (i < versionCache.Length)
			{
				int numberLayout, numberStored;
				// The bytes consumed must be positive, or the index never advances.
				numberLayout = lastWrapper.CloneDomain(versionCache, i, out numberStored);
				int value = lastWrapper.SplitXmlFile(numberLayout);

				responseWrapper = new PdfTextGlyph();
				responseWrapper.PrintDockingPane = numberLayout;
				// A value of -1 means the code has no character, so the glyph keeps its code with
				// empty text.
				responseWrapper.Text = (value == -1 ? "" : ((char) value).ToString());
				cacheAdapter.Add(responseWrapper);
				i += numberStored;
			}

			return cacheAdapter;
		}

		#endregion

	}
}
