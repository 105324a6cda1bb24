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
	/// Provides the capability to replace images without touching other objects.
	/// </summary>
	public class PdfReplaceImageTransform : PdfPageTransform
	{
		#region Fields

        private EventHandler<PdfReplaceImageEventArgs> replaceImageHandler;
		private bool decodeOldImage;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the PdfReplaceImageTransform class.
		/// </summary>
		public PdfReplaceImageTransform()
		{
			decodeOldImage = false;
		}

		#endregion

		#region Events

		/// <summary>
		/// Called when the image is about to be displayed.
		/// </summary>
		public event EventHandler<PdfReplaceImageEventArgs> ReplaceImage
		{
			// Lock-free add: retry the combine until no other thread has swapped the delegate in
			// between.
			add
			{
                EventHandler<PdfReplaceImageEventArgs> handler = replaceImageHandler;
                EventHandler<PdfReplaceImageEventArgs> assumedHandler;
				do
				{
					assumedHandler = handler;
					EventHandler<PdfReplaceImageEventArgs> newHandler = (EventHandler<PdfReplaceImageEventArgs>)Delegate.Combine(assumedHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange<EventHandler<PdfReplaceImageEventArgs>>(ref replaceImageHandler, newHandler, assumedHandler);
				}
				while ((object)handler != (object)assumedHandler);
			}

			// Same compare-and-swap loop as add, using Delegate.Remove.
			remove
			{
                EventHandler<PdfReplaceImageEventArgs> handler = replaceImageHandler;
                EventHandler<PdfReplaceImageEventArgs> assumedHandler;
				do
				{
					assumedHandler = handler;
					EventHandler<PdfReplaceImageEventArgs> newHandler = (EventHandler<PdfReplaceImageEventArgs>)Delegate.Remove(assumedHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange<EventHandler<PdfReplaceImageEventArgs>>(ref replaceImageHandler, newHandler, assumedHandler);
				}
				while ((object)handler != (object)assumedHandler);
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets a value indicating whether to decode existing image.
		/// </summary>
		/// <value>Specifies whether to decode existing image.</value>
		/// <remarks>By default existing image will not be decoded to save time and resources. Image will be decoded only if this value is <b>true</b>.</remarks>
		public bool DecodeOldImage
		{
			get { return decodeOldImage; }
			
			set { decodeOldImage = value; }
		}

		#endregion

		#region Instance methods

		/// <summary>
		/// Performs the transformation of a PDF content stream operator.
		/// </summary>
		/// <param name="input">The content stream operator to transform.</param>
		/// <param name="output">The content stream operators after transformation.</param>
		/// <remarks>If you are removing image from the page graphics state you may need to remove corresponding begin mark-content operator too to avoid corrupting final page.</remarks>
		protected override void TransformOperator(PdfContentStreamOperator input, List<PdfContentStreamOperator> output)
		{
			PdfDisplayImageXObjectOperator displayImageOperator = input as PdfDisplayImageXObjectOperator;
            
			if ((displayImageOperator != null))
			{
				PdfCosDictionary resources = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;

				if ((resources != null))
				{
					PdfCosDictionary xobjects = resources[PdfNames.XObject] as PdfCosDictionary;

					if ((xobjects != null))
					{
						PdfCosStream imageStream = xobjects[displayImageOperator.ImageID] as PdfCosStream;

                        // A display operator whose name has no stream in the XObject dictionary is
                        // dropped from the output, even when the handler runs.
                        if (imageStream == null)
                        {
                            input = null;
                        }
                        
                        // Without DecodeOldImage the handler receives null for OldImage.
                        PdfVisualImage oldImage = (imageStream != null) ? ((decodeOldImage ? PdfImageDecoder.GeneratePlugin(imageStream) : null)) : null;

                        if (replaceImageHandler != null)
                        {
                            PdfReplaceImageEventArgs e = new PdfReplaceImageEventArgs(oldImage, displayImageOperator.ImageID);
                            replaceImageHandler(this, e);

                            if (e.ChangeNode)
                            {
                                if (e.NewImage != null)
                                {
                                    // The new stream is stored under NewImageID; when that equals
                                    // the old name it overwrites the old image entry.
                                    xobjects[e.NewImageID] = e.NewImage.BatchBuildTemplate;
                                    input = new PdfDisplayImageXObjectOperator(e.NewImageID);
                                }
                                else
                                {
                                    // Removing both the operator and the resource entry; any
                                    // surrounding marked-content begin operator is left in place.
                                    input = null;
                                    xobjects[displayImageOperator.ImageID] = null;
                                }
                            }
                        }
					}
				}
			}
            
			// Null means the operator was deleted; everything else passes through unchanged.
			if (input != null)
				output.Add(input);
		}

		#endregion
	}
}
