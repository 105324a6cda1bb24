using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Mono
{
	/// <summary>
	/// Wraps a dictionary whose F entry holds an embedded file stream. The wrapper and the
	/// dictionary are kept in step through PublishTeltanex.
	/// </summary>
	internal class RegistryProvider
	{
		private PdfCosDictionary dictionary;
		private ResourceEventArgs embeddedFile;

		internal RegistryProvider()
		{
			this.dictionary = new PdfCosDictionary();
		}

		internal RegistryProvider(PdfCosDictionary dictionary)
		{
			this.dictionary = dictionary;

			// The wrapper is only created when F is a stream. Any other value leaves embeddedFile
			// null.
			PdfCosStream stream = dictionary[PdfNames.F] as PdfCosStream;
			if (stream != null)
			{
				this.embeddedFile = new ResourceEventArgs(stream);
			}
		}

		internal PdfCosDictionary SplitImage
		{
			get { return this.dictionary; }
		}

		internal ResourceEventArgs PublishTeltanex
		{
			get { return this.embeddedFile; }
			// Setting this also rewrites F in the dictionary. Null writes a null F entry.
			set
			{
				this.embeddedFile = value;

				if (this.embeddedFile != null)
				{
					this.dictionary[PdfNames.F] = this.embeddedFile.ProcessBookmark;
				}
				else
				{
					this.dictionary[PdfNames.F] = null;
				}
			}
		}
	}
}
