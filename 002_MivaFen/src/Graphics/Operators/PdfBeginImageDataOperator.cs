using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.NetCore;

namespace MivaFen.Graphics.Operators
{
	/// <summary>
	/// Represents the begin of image data operator.
	/// </summary>
	public class PdfBeginImageDataOperator : PdfContentStreamOperator
	{
		#region private fields

		/// <summary>
		/// Read from and written back into during Write, so a caller's dictionary can be
		/// changed by saving.
		/// </summary>
		private PdfCosDictionary imageDictionary;
		private PdfCosName colorSpaceID;
		private PdfCosObject originalColorSpace;
		private byte[] imageData;

		#endregion

		/// <summary>
		/// Creates an instance of PdfBeginImageDataOperator class.
		/// </summary> 
		public PdfBeginImageDataOperator()
			: base(PdfContentStreamOperatorType.BeginImageData)
		{
		}

		/// <summary>
		/// Creates an instance of PdfBeginImageDataOperator class.
		/// </summary>
		/// <param name="imageDictionary">Image data handling instructions.</param>
		/// <param name="imageData">Image data (samples).</param>
		public PdfBeginImageDataOperator(PdfCosDictionary imageDictionary, byte[] imageData)
			: base(PdfContentStreamOperatorType.BeginImageData)
		{
			this.imageDictionary = imageDictionary;
			this.imageData = imageData;
		}

		/// <summary>
		/// Gets and sets the image dictionary.
		/// </summary>
		public PdfCosDictionary ImageDictionary
		{
			get { return imageDictionary; }
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("ImageDictionary");
				}

				imageDictionary = value;
			}
		}

		/// <summary>
		/// Gets and sets the original color space ID (null for images without unique colorspace).
		/// </summary>
		public PdfCosName OriginalColorSpaceID
		{
			get { return colorSpaceID; }
			set { colorSpaceID = value; }
		}

		/// <summary>
		/// Gets and sets the original color space (null for images without unique colorspace).
		/// </summary>
		public PdfCosObject OriginalColorSpace
		{
			get { return originalColorSpace; }
			set { originalColorSpace = value; }
		}

		/// <summary>
		/// Gets and sets the image data (samples).
		/// </summary>
		public byte[] ImageData
		{
			get { return imageData; }
			set { imageData = value; }
		}

		/// <summary>
		/// Writes the whole inline image as BI, one "key value" line per entry, ID, the raw
		/// samples, a line feed and EI. The base opcode is never written. With no dictionary
		/// nothing is written at all.
		/// </summary>
		internal override void Write(System.IO.Stream output)
		{
			// ImageData must be non-null whenever a dictionary is set, because its Length is read
			// below.
			if (imageDictionary != null)
			{
				// if image has a unique colorspace and it is in imageDictionary
				if (imageDictionary[PdfNames.ColorSpace] == originalColorSpace && colorSpaceID != null)
				{
					// restore original colorspace ID
					imageDictionary[PdfNames.ColorSpace] = colorSpaceID;
				}

				// The keys and values are written as they stand. Filters and abbreviations are not
				// checked here.
				ContentStreamWriter.WriteText(output, "BI\n");
				var context = new SaveContext(0, output, new PassThroughSecurityHandler(), false);

				foreach (var entry in imageDictionary.Objects)
				{
					ContentStreamWriter.WriteText(output, entry.Key.Value);
					output.WriteByte(0x20); // WriteByte Space														

					// Dictionary containers are written as references instead of being inlined.
					// The generation number is always written as 0.
					var indirectObject = entry.Value as PdfCosDictionaryContainer;
					if (indirectObject != null) // Write indirect object as {objIndex} {objGen} R
					{
						ContentStreamWriter.WriteIntegers(output, new long[] { indirectObject.ObjectNumber });
						ContentStreamWriter.WriteText(output, "0 R");
					}
					else // other direct objects                
					{
						entry.Value.Save(context, 0);
					}

					output.WriteByte(0x0A); // WriteByte LineFeed
				}

				ContentStreamWriter.WriteText(output, "ID\n");
				// The samples are copied byte for byte with no encoding, so the stream must
				// already hold data in the form the dictionary describes.
				output.Write(imageData, 0, imageData.Length);
				// This line feed separates the binary data from EI, so a reader does not take
				// trailing sample bytes as part of the keyword.
				output.WriteByte(0x0A); // WriteByte LineFeed                              
				ContentStreamWriter.WriteText(output, "EI\n");
			}
		}
	}
}
