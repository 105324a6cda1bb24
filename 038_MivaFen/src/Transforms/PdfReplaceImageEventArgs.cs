using System;
using MivaFen.Content;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Transforms
{
	/// <summary>
	/// Provides data for image replacement events.
	/// </summary>
	public class PdfReplaceImageEventArgs : EventArgs
	{
		#region Fields

		private PdfVisualImage oldImageValue;
		private PdfCosName oldImageIDValue;
		private bool changeOldImageValue;
		private PdfImage newImageValue;
		private PdfCosName newImageIDValue;

		#endregion

		#region Constructors

		internal PdfReplaceImageEventArgs(PdfVisualImage oldImageValue, PdfCosName oldImageIDValue)
		{
			this.oldImageValue = oldImageValue;
			this.oldImageIDValue = oldImageIDValue;
			// The new name starts equal to the old one, so setting only NewImage keeps the
			// original resource name.
			newImageIDValue = oldImageIDValue;
			// Stays false until a setter runs; the transform leaves the operator untouched while
			// it is false.
			changeOldImageValue = false;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the original image.
		/// </summary>
		/// <value>A PdfVisualImage that represents the original image.</value>
		/// <remarks>This property will contain <b>null</b> value for all images except DCTDecode (JPEG) images if the PdfReplaceImageTransform.DecodeOldImage property is not set.</remarks>
		public PdfVisualImage OldImage
		{
			get { return oldImageValue; }
		}

		/// <summary>
		/// Gets the name of the image resource.
		/// </summary>
		/// <value>A PdfCosName representing name of the image resource.</value>
		public PdfCosName OldImageID
		{
			get { return oldImageIDValue; }
		}

		internal bool ChangeNode
		{
			get { return changeOldImageValue; }
			set { changeOldImageValue = value; }
		}

		/// <summary>
		/// Gets or sets the new image.
		/// </summary>
		/// <value>The PdfImage representing the new image.</value>
		/// <remarks>To remove image completely set this property to <b>null</b> and if the display operator for the image was inside the marked-content section its begin operator must also be removed.
		/// Otherwise the source file may become corrupt.</remarks>
		public PdfImage NewImage
		{
			get { return newImageValue; }
			set
			{
				newImageValue = value;
				// Any assignment, including null, marks the operator for change; assigning null
				// removes the image.
				changeOldImageValue = true;
			}
		}

		/// <summary>
		/// Gets or sets the new image name.
		/// </summary>
		/// <value>The PdfCosName representing the new image name.</value>
		/// <exception cref="ArgumentNullException">The value assigned is null.</exception>
		public PdfCosName NewImageID
		{
			get { return newImageIDValue; }
			set
			{
				// A null name could not key the XObject dictionary, so it is rejected here rather
				// than during the transform.
				if (value == null)
				{
					throw new ArgumentNullException(FileCollection.DetachQueue(15667));
				}

				newImageIDValue = value;
				changeOldImageValue = true;
			}
		}
		
		#endregion
	}
}
