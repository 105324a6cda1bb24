/*
 * Builds and edits a dictionary container whose S is MCD and whose P holds a TF string, with
 * properties that read or write N and CT and a ProcessLayout link under D.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;


namespace MivaFen.Xamarin.Android
{
	internal class ServerHelper
	{
		internal ServerHelper()
		{
			versionCache = new PdfCosDictionaryContainer();

			versionCache[PdfNames.S] = PdfNames.MCD;

			PdfCosDictionary dictionary = new PdfCosDictionary();
			dictionary[PdfNames.TF] = new PdfCosString(TextFileStack.ShowDomain(26405));

			versionCache[PdfNames.P] = dictionary;
		}

		internal PdfCosDictionaryContainer JoinImage
		{
			get
			{
				return versionCache;
			}
			// Replacing the container copies no entries over. Later setters write into the new
			// one, and a ProcessLayout set earlier stays linked only in the old one.
			set
			{
				versionCache = value;
			}
		}

		internal string ReduceOutline
		{
			get
			{
				return versionCache.DetachStub(TextFileStack.ShowDomain(15867), string.Empty);
			}
			set
			{
				versionCache[PdfNames.N] = new PdfCosString(value);
			}
		}

		public string ConnectServer
		{
			get
			{
				return versionCache.DetachStub(TextFileStack.ShowDomain(26398), string.Empty);
			}
			set
			{
				versionCache[PdfNames.CT] = new PdfCosString(value);
			}
		}

		internal ProcessLayout ChangePage
		{
			get
			{
				return currentHandler;
			}
			set
			{
				currentHandler = value;

				if (currentHandler != null)
				{
					versionCache[PdfNames.D] = currentHandler.JoinImage;
				}
				else
				{
					versionCache[PdfNames.D] = null;
				}
			}
		}

		private PdfCosDictionaryContainer versionCache;

		private ProcessLayout currentHandler;
	}
}
