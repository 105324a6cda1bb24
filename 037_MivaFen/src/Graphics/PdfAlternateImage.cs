/*
 * Wraps one alternate version of an image as a PDF dictionary whose Image entry points at the
 * wrapped image's stream and which can carry a DefaultForPrinting flag.
 * PdfAlternateImageCollection gathers these dictionaries into the array that
 * PdfImage.AlternateImages stores.
 */
using System;

namespace MivaFen.Graphics
{
	public class PdfAlternateImage
	{
		private MivaFen.Core.Cos.PdfCosDictionary cosDictionary;
		private PdfImage image;

		public PdfAlternateImage(PdfImage image)
		{
			this.cosDictionary = new MivaFen.Core.Cos.PdfCosDictionary();
			this.Image = image;
		}

		internal MivaFen.Core.Cos.PdfCosDictionary GenerateIcon
		{
			get
			{
				return cosDictionary;
			}
		}

		public PdfImage Image
		{
			get
			{
				return image;
			}
			set
			{
				// Null is rejected, and the constructor goes through this setter, so the Image
				// entry is always written from a real image.
				if (value == null)
				{
					throw new ArgumentNullException(Wpf.MemoryInfo.BatchBuildMethod(75067));
				}
				image = value;
				cosDictionary[Core.PdfNames.Image] = image.ReplaceFile;
			}
		}

		public bool DefaultForPrinting
		{
			get
			{
				return cosDictionary.RemoveContext(Wpf.MemoryInfo.BatchBuildMethod(75078), false);
			}
			set
			{
				cosDictionary[Core.PdfNames.DefaultForPrinting] = new Core.Cos.PdfCosBoolean(value);
			}
		}
	}
}
