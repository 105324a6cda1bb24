/*
 * Wraps a PDF COS dictionary container whose S entry is MCD. Its N and CT entries are exposed as
 * strings, and its D entry as an OutlineConverter whose dictionary is stored there.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Portfolios;

namespace MivaFen.Xamarin.iOS
{
	internal class TreeNodeSettings
	{
		private PdfCosDictionaryContainer uriCollection;

		private OutlineConverter containerCache;

		internal PdfCosDictionaryContainer SavePartition
		{
			get
			{
				return uriCollection;
			}
			set
			{
				uriCollection = value;
			}
		}

		internal string DeployResource
		{
			get
			{
				return uriCollection.Test(ComponentService.CheckConnection(16219), "");
			}
			set
			{
				uriCollection[PdfNames.N] = new PdfCosString(value);
			}
		}

		public string ClearClient
		{
			get
			{
				return uriCollection.Test(ComponentService.CheckConnection(26735), "");
			}
			set
			{
				uriCollection[PdfNames.CT] = new PdfCosString(value);
			}
		}

		internal OutlineConverter QuoteTemplate
		{
			get
			{
				return containerCache;
			}
			set
			{
				containerCache = value;
				// Unlike the MemoryLoader setters, this one rewrites the D entry even when the
				// same converter is assigned again, and null clears it.
				if (containerCache != null)
				{
					uriCollection[PdfNames.D] = containerCache.SavePartition;
				}
				else
				{
					uriCollection[PdfNames.D] = null;
				}
			}
		}

		internal TreeNodeSettings()
		{
			uriCollection = new PdfCosDictionaryContainer();
			// A new container gets S set to MCD and a P dictionary holding a single TF string.
			uriCollection[PdfNames.S] = PdfNames.MCD;
			PdfCosDictionary pdfCosDictionary = new PdfCosDictionary();
			pdfCosDictionary[PdfNames.TF] = new PdfCosString(ComponentService.CheckConnection(26742));
			uriCollection[PdfNames.P] = pdfCosDictionary;
		}
	}
}
