using System;
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics.Operators;
using MivaFen.Imaging;

namespace MivaFen.Transforms
{
	/// <summary>
	/// Provides functionality to replace image on PDF page.
	/// </summary>
	public class PdfReplaceImageTransform : PdfPageTransform
	{
		#region Public Events

		/// <summary>
		/// Occurs when transform replaces the image on PDF page.
		/// </summary>
		public event EventHandler<PdfReplaceImageEventArgs> ReplaceImage;

		#endregion

		#region Private Fields

		bool _decodeOldImage;

		#endregion

		#region Public Constructors

		/// <summary>
		/// Creates new instance of PdfReplaceImageTransform object.
		/// </summary>
		public PdfReplaceImageTransform()
		{
			_decodeOldImage = false;
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets or sets a value indicating whether to decode old image.
		/// </summary>
		public bool DecodeOldImage { get { return _decodeOldImage; } set { _decodeOldImage = value; } }

		#endregion

		#region Overridden Methods

		/// <summary>
		/// Transforms PDF content stream operator.
		/// </summary>
		/// <param name="input">Input content stream operator.</param>
		/// <param name="output">Output content stream operator list.</param>
		protected override void TransformOperator(PdfContentStreamOperator input, List<PdfContentStreamOperator> output)
		{
			// Only image display operators are examined. Every other operator is passed through
			// unchanged at the end.
			PdfDisplayImageXObjectOperator displayImageXObjectOperator = input as PdfDisplayImageXObjectOperator;

			if (displayImageXObjectOperator != null)
			{
				PdfCosDictionary resources = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;

				if (resources != null)
				{
					PdfCosDictionary xObjectResources = resources[PdfNames.XObject] as PdfCosDictionary;

					if (xObjectResources != null)
					{
						PdfCosStream oldImage = xObjectResources[displayImageXObjectOperator.ImageID] as PdfCosStream;

						if (oldImage == null)
						{
							// An image name that does not resolve to a stream in the XObject
							// resources is dropped from the output. The event still fires, with a
							// null OldImage.
							input = null;
						}

						// The image is decoded only when DecodeOldImage is set, so handlers
						// otherwise receive a null OldImage.
						PdfVisualImage oldVisualImage = oldImage == null ? null : (_decodeOldImage ? PdfImageDecoder.DecodeImage(oldImage) : null);

						if (ReplaceImage != null)
						{
							PdfReplaceImageEventArgs eventArgs = new PdfReplaceImageEventArgs(oldVisualImage, displayImageXObjectOperator.ImageID);

							ReplaceImage(this, eventArgs);

							if (eventArgs.Changed)
							{
								if (eventArgs.NewImage != null)
								{
									// The new stub is stored under NewImageID before the operator
									// is rebuilt, so the emitted operator refers to an existing
									// resource entry.
									xObjectResources[eventArgs.NewImageID] = eventArgs.NewImage.Stub;
									input = new PdfDisplayImageXObjectOperator(eventArgs.NewImageID);
								}
								else
								{
									// A changed event with no new image removes both the operator
									// and the old resource entry.
									input = null;
									xObjectResources[displayImageXObjectOperator.ImageID] = null;
								}
							}
						}
					}
				}
			}

			// A null operator means it is left out of the output.
			if (input != null)
			{
				output.Add(input);
			}
		}

		#endregion
	}
}
