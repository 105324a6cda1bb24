/*
 * Lets ReplaceImage handlers keep, replace or remove each image-drawing operator in page content.
 * TransformOperator appends what should remain to the output list, and other operators pass
 * through unchanged.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Imaging;

namespace MivaFen.Transforms
{
	public class PdfReplaceImageTransform : PdfPageTransform
	{
		private EventHandler<PdfReplaceImageEventArgs> _replaceImage;
		private bool _decodeOldImage;

		public PdfReplaceImageTransform()
		{
			_decodeOldImage = false;
		}

		public event EventHandler<PdfReplaceImageEventArgs> ReplaceImage
		{
			// Each accessor combines a delegate with a snapshot and installs it only if the field
			// still holds that snapshot, retrying otherwise, so concurrent calls are not lost.
			add
			{
				EventHandler<PdfReplaceImageEventArgs> oldHandler;
				EventHandler<PdfReplaceImageEventArgs> assumedHandler = this._replaceImage;
				do
				{
					oldHandler = assumedHandler;
					EventHandler<PdfReplaceImageEventArgs> newHandler = (EventHandler<PdfReplaceImageEventArgs>)System.Delegate.Combine(oldHandler, value);
					assumedHandler = Interlocked.CompareExchange<EventHandler<PdfReplaceImageEventArgs>>(ref this._replaceImage, newHandler, oldHandler);
				}
				while (assumedHandler != oldHandler);
			}
			remove
			{
				EventHandler<PdfReplaceImageEventArgs> oldHandler;
				EventHandler<PdfReplaceImageEventArgs> assumedHandler = this._replaceImage;
				do
				{
					oldHandler = assumedHandler;
					EventHandler<PdfReplaceImageEventArgs> newHandler = (EventHandler<PdfReplaceImageEventArgs>)System.Delegate.Remove(oldHandler, value);
					assumedHandler = Interlocked.CompareExchange<EventHandler<PdfReplaceImageEventArgs>>(ref this._replaceImage, newHandler, oldHandler);
				}
				while (assumedHandler != oldHandler);
			}
		}

		public bool DecodeOldImage
		{
			get { return _decodeOldImage; }
			set { _decodeOldImage = value; }
		}

		protected override void TransformOperator(PdfContentStreamOperator input, List<PdfContentStreamOperator> output)
		{
			PdfDisplayImageXObjectOperator displayImageOp = input as PdfDisplayImageXObjectOperator;
			if (displayImageOp != null)
			{
				PdfCosDictionary resources = this.Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
				if (resources != null)
				{
					PdfCosDictionary xObject = resources[PdfNames.XObject] as PdfCosDictionary;
					if (xObject != null)
					{
						PdfCosStream image;
						if ((image = xObject[displayImageOp.ImageID] as PdfCosStream) == null)
						{
							// A name with no stream behind it is dropped, yet handlers still run
							// with a null old image and can put an image in its place.
							input = null;
						}

						// Decoding happens only when DecodeOldImage is true; otherwise OldImage is
						// null.
						PdfVisualImage oldImage = image != null ? (_decodeOldImage ? PdfImageDecoder.BatchBuildTeltanex(image) : null) : null;

						if (this._replaceImage != null)
						{
							PdfReplaceImageEventArgs argsReplaceImage = new PdfReplaceImageEventArgs(oldImage, displayImageOp.ImageID);
							this._replaceImage(this, argsReplaceImage);

							if (argsReplaceImage.IsModified)
							{
								if (argsReplaceImage.NewImage != null)
								{
									// With the default ID this overwrites the old entry; with a
									// new ID the old entry stays.
									xObject[argsReplaceImage.NewImageID] = argsReplaceImage.NewImage.ExitActivity;
                                    input = new PdfDisplayImageXObjectOperator(argsReplaceImage.NewImageID);
								}
								else
								{
									// Modified args with no new image remove both the operator and
									// the old ID's entry.
									input = null;
									xObject[displayImageOp.ImageID] = null;
								}
							}
						}
					}
				}
			}

            if (input != null)
            {
                output.Add(input);
            }
		}
	}
}
