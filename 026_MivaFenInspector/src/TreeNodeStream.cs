/*
 * Wraps a dictionary whose F entry holds a stream, exposes that stream as a FileType, and keeps F
 * in step when the FileType is replaced.
 */
namespace MivaFen.Inspector
{
	internal class TreeNodeStream
	{
		private PdfLowLevelDictionary dictionary;
		private FileType fileStream;

		/// <summary>
		/// With this constructor, OrderPackage stays null until it is set.
		/// </summary>
		internal TreeNodeStream()
		{
			this.dictionary = new PdfLowLevelDictionary();
		}

		internal TreeNodeStream(PdfLowLevelDictionary dictionary)
		{
			this.dictionary = dictionary;

			PdfLowLevelStream stream = dictionary[PdfName.F] as PdfLowLevelStream;

			if (stream != null)
			{
				this.fileStream = new FileType(stream);
			}
		}

		internal PdfLowLevelDictionary HideSolution
		{
			get
			{
				return this.dictionary;
			}
		}

		internal FileType OrderPackage
		{
			get
			{
				return this.fileStream;
			}
			// Stores the wrapped stream, not the FileType, in F, and stores null when the FileType
			// is cleared.
			set
			{
				this.fileStream = value;
				if (this.fileStream != null)
				{
					this.dictionary[PdfName.F] = this.fileStream.BuildDomain;
				}
				else
				{
					this.dictionary[PdfName.F] = null;
				}
			}
		}
	}
}
