/*
 * Wraps one image in a dictionary that the alternate-image collection adds to its array. Setting
 * Image updates the dictionary's Image entry to the new image's stream, and DefaultForPrinting
 * reads false when the key is absent.
 */
namespace MivaFen.Graphics
{
	using System;
	using Core;
	using Core.Cos;
	public class PdfAlternateImage
	{
		public PdfAlternateImage(PdfImage image)
		{
			dictionary = new PdfCosDictionary();
			Image = image;	
		}
		internal PdfCosDictionary CosDictionary
		{
			get { return dictionary; }
		}
		public PdfImage Image
		{
			get { return image; }
			set
			{
				// A null image is rejected before any field changes, so the dictionary never
				// refers to a missing stream.
				if (value == null)
				{
					throw new ArgumentNullException("Image");
				}
				image = value;
				dictionary[PdfNames.Image] = image.ImageStream;
			}
		}
		public bool DefaultForPrinting
		{
			get { return dictionary.GetKeyValueAsBool("/DefaultForPrinting", false); }
			set { dictionary[PdfNames.DefaultForPrinting] = new PdfCosBoolean(value); }
		}
		PdfCosDictionary dictionary;
		PdfImage image;
	}
}
