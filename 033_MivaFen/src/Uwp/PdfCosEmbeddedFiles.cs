/*
 * Wraps a dictionary whose /F entry holds an embedded file stream, and keeps that entry in step
 * with the stream wrapper.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Uwp
{
	internal class PdfCosEmbeddedFiles
	{
		#region Members

		private PdfCosDictionary cosObject;
		private PdfCosEmbeddedFileStream embeddedFileStream;

		#endregion

		#region Constructors

		internal PdfCosEmbeddedFiles()
		{
			cosObject = new PdfCosDictionary();
		}

		internal PdfCosEmbeddedFiles(PdfCosDictionary fileSpec)
		{
			cosObject = fileSpec;

			// An /F value that is not a stream leaves the wrapper's stream null.
			PdfCosStream stream = fileSpec[Core.PdfNames.F] as PdfCosStream;
			if (stream != null)
			{
				embeddedFileStream = new PdfCosEmbeddedFileStream(stream);
			}
		}

		#endregion

		internal PdfCosDictionary CosObject
		{
			get
			{
				return cosObject;
			}
		}

		#region Internal Members

		internal PdfCosEmbeddedFileStream Stream
		{
			get
			{
				return embeddedFileStream;
			}

			set
			{
				embeddedFileStream = value;

				// Assigning null also sets /F to null, so the dictionary drops the old stream with
				// the wrapper.
				if (embeddedFileStream != null)
				{
					this.cosObject[Core.PdfNames.F] = embeddedFileStream.PdfCosObject;
				}
				else
				{
					this.cosObject[Core.PdfNames.F] = null;
				}
			}
		}

		#endregion
	}
}
