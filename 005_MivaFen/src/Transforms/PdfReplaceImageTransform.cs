using System;
using MivaFen.Graphics;
using MivaFen.Core.Cos;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Graphics.Operators;
using MivaFen.Imaging;
using MivaFen.Content;

namespace MivaFen.Transforms
{
	/// <summary>
	/// Represents replace image event args.
	/// </summary>
	public class PdfReplaceImageEventArgs : EventArgs
	{
		#region Private Members
		private PdfVisualImage _visualImage;
		private PdfCosName _imageId;
		private bool _imageUpdated;
		private PdfImage _newImage;
		private PdfCosName _newImageId;
		#endregion

		#region Properties
		/// <summary>
		/// Gets old <see cref="MivaFen.Content.PdfVisualImage"/> that will be replaced.
		/// </summary>
		public PdfVisualImage OldImage
		{
			get { return _visualImage; }
		}

		/// <summary>
		/// Gets old image ID.
		/// </summary>
		public PdfCosName OldImageID
		{
			get { return _imageId; }
		}

		internal bool Updated
		{
			get { return _imageUpdated; }
			set { _imageUpdated = value; }
		}

		/// <summary>
		/// Gets or sets new <see cref="MivaFen.Graphics.PdfImage"/> that will replace old image.
		/// </summary>
		public PdfImage NewImage
		{
			get { return _newImage; }
			set 
			{ 
				_newImage = value;
				// Setting any value, including null, marks the args as updated, which the
				// transform treats as a removal when null.
				_imageUpdated = true;
			}
		}

		/// <summary>
		/// Gets or sets new image ID that will be associated with new image.
		/// </summary>
		public PdfCosName NewImageID
		{
			get { return _newImageId; }
			set
			{
				// Null is rejected because the transform uses this name as an XObject key.
				if (value == null)
					throw new ArgumentNullException("value");

				_newImageId = value; 
				_imageUpdated = true;
			}
		}
		#endregion

		#region Constructors
		internal PdfReplaceImageEventArgs(PdfVisualImage visualImage, PdfCosName imageId)
		{
			_visualImage = visualImage;
			_imageId = imageId;
			// The new ID starts as the old one, so a replacement image reuses the existing
			// resource name unless a handler renames it.
			_newImageId = imageId;
			_imageUpdated = false;
		}
		#endregion
	}

	/// <summary>
	/// Represents Replace Image Transform.
	/// </summary>
	public class PdfReplaceImageTransform : PdfPageTransform
	{
		#region Private Members
		private bool _decodeOldImage;
		#endregion

		#region Events
		/// <summary>
		/// This event is invoked when image is replaced.
		/// </summary>
		public event EventHandler<PdfReplaceImageEventArgs> ReplaceImage;
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets whether old image should be decoded.
		/// Decoding is expensive operation and should be enabled only if need to access old image in ReplaceImage event.
		/// Otherwise work will be done for nothing.
		/// </summary>
		public bool DecodeOldImage
		{
			get { return _decodeOldImage; }
			set { _decodeOldImage = value; }
		}
		#endregion

		#region Constructors
		/// <summary>
		/// Creates new <see cref="MivaFen.Transforms.PdfReplaceImageTransform"/>.
		/// </summary>
		public PdfReplaceImageTransform()
		{
			_decodeOldImage = false;
		}
		#endregion

		#region TransformOperator
		/// <summary>
		/// Transforms <see cref="MivaFen.Graphics.Operators.PdfContentStreamOperator"/>.
		/// </summary>
		/// <param name="input">Original content stream operator.</param>
		/// <param name="output">Collection of transformed operators.</param>
		protected override void TransformOperator(PdfContentStreamOperator input, List<PdfContentStreamOperator> output)
		{
			PdfDisplayImageXObjectOperator displayImageOperator = input as PdfDisplayImageXObjectOperator;

			if (displayImageOperator != null)
			{
				PdfCosDictionary resources = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;

				if (resources != null)
				{
					PdfCosDictionary xObjects = resources[PdfNames.XObject] as PdfCosDictionary;

					if (xObjects != null)
					{
						PdfCosStream xObject = xObjects[displayImageOperator.ImageID] as PdfCosStream;

						// A name with no stream in XObject is dropped from output, though the
						// event below still fires for it.
						if (xObject == null)
							input = null;

						// Decodes only when a stream exists and DecodeOldImage is set; otherwise
						// handlers see a null OldImage.
						PdfVisualImage visualImage = xObject != null ? DecodeOldImage ? PdfImageDecoder.BatchBuildLine(xObject) : null : null;

						if (ReplaceImage != null)
						{
							PdfReplaceImageEventArgs replaceImageEventArgs = new PdfReplaceImageEventArgs(visualImage, displayImageOperator.ImageID);

							ReplaceImage(this, replaceImageEventArgs);

							// Updated is set by either setter, even when the value assigned equals
							// the old one.
							if (replaceImageEventArgs.Updated == true)
							{
								if (replaceImageEventArgs.NewImage != null)
								{
									// Stores the new image under NewImageID, which defaults to the
									// old name, so by default the old entry is overwritten.
									xObjects[replaceImageEventArgs.NewImageID] = replaceImageEventArgs.NewImage.ConnectDeployment;
									input = new PdfDisplayImageXObjectOperator(replaceImageEventArgs.NewImageID);
								}
								else
								{
									// Updated with a null NewImage removes the draw operator and
									// clears the old XObject entry; setting only NewImageID also
									// lands here.
									input = null;
									xObjects[displayImageOperator.ImageID] = null;
								}
							}
						}

					}
				}
			}

			// Operators other than image draws pass through unchanged; null means the operator is
			// removed.
			if (input != null)
				output.Add(input);

		}
		#endregion
	}

}
