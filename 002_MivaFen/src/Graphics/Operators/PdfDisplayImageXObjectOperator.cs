using System;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Imaging;
using MivaFen.NetCore;


namespace MivaFen.Graphics.Operators
{
	/// <summary>
	/// Represents the display image XObject operator.
	/// </summary>
	public class PdfDisplayImageXObjectOperator : PdfContentStreamOperator
	{
		#region private fields

		private PdfCosStream stream;
		private PdfCosName imageID;
		private PdfVisualImage image;

		#endregion

		/// <summary>
		/// Creates an instance of PdfDisplayImageXObjectOperator class.
		/// </summary>
		public PdfDisplayImageXObjectOperator()
			: base(PdfContentStreamOperatorType.DisplayXObject)
		{
		}


		/// <summary>
		/// Creates an instance of PdfDisplayImageXObjectOperator class.
		/// </summary>
		/// <param name="imageID">The XObject ID.</param>
		public PdfDisplayImageXObjectOperator(PdfCosName imageID)
			: this(imageID, null)
		{
		}

		/// <summary>
		/// The stream is supplied only through this internal constructor. Operators built through
		/// the public constructors have no stream, so Image stays null.
		/// </summary>
		internal PdfDisplayImageXObjectOperator(PdfCosName imageID, PdfCosStream stream) 
			: base(PdfContentStreamOperatorType.DisplayXObject)
		{
			this.imageID = imageID;
			this.stream = stream;
		}

		/// <summary>
		/// Gets and sets the image ID.
		/// </summary>

		public PdfCosName ImageID
		{
			get { return imageID; }
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("ImageID");
				}

				imageID = value;
			}
		}

		/// <summary>
		/// Gets the image.
		/// </summary>
		public PdfVisualImage Image
		{
			get
			{
				// The decoded image is cached, so decoding happens at most once for each operator.
				if (image == null)
				{
					if (stream != null)
					{
						image = PdfImageDecoder.DecodeWithoutMask(stream);
					}
				}

				return image;
			}
		}


		/// <summary>
		/// Writes "/ID Do" only when an ID is set. Otherwise nothing is written.
		/// </summary>
		internal override void Write(System.IO.Stream output)
		{
			if (imageID != null)
			{
				ContentStreamWriter.WriteText(output, imageID.Value);
				output.WriteByte(0x20); //SAVE_SPACE			
				base.Write(output);
			}
		}
	}
}
