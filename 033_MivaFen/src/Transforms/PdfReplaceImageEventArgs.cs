using System;
using MivaFen.Content;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Transforms
{
	/// <summary>
	/// Provides information for the PdfReplaceImageTransform.ReplaceImage event.
	/// </summary>
	public class PdfReplaceImageEventArgs : EventArgs
	{
		#region Private Fields

		PdfVisualImage _oldImage;
		PdfCosName _oldImageID;
		bool _changed;
		PdfImage _newImage;
		PdfCosName _newImageID;

		#endregion

		#region Internal Constructors

		internal PdfReplaceImageEventArgs(PdfVisualImage oldImage, PdfCosName oldImageID)
		{
			_oldImage = oldImage;
			_oldImageID = oldImageID;
			// NewImageID starts equal to the old ID, so a handler that sets only NewImage puts the
			// new image under the old resource name.
			_newImageID = oldImageID;
			_changed = false;
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets the old image.
		/// </summary>
		public PdfVisualImage OldImage { get { return _oldImage; } }

		/// <summary>
		/// Gets the ID of the old image whitin the resource dictionary.
		/// </summary>
		public PdfCosName OldImageID { get { return _oldImageID; } }

		/// <summary>
		/// Gets or set the new image used to replace the old image.
		/// </summary>
		public PdfImage NewImage
		{
			get
			{
				return _newImage;
			}

			set
			{
				_newImage = value;
				// Setting either property marks the arguments changed, even when the value is
				// null. The transform treats a changed, null NewImage as a request to remove the
				// old image.
				_changed = true;
			}
		}

		/// <summary>
		/// Gets or sets the ID of the new image whitin the resource dictionary.
		/// </summary>
		public PdfCosName NewImageID
		{
			get
			{
				return _newImageID;
			}

			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("NewImageID");
				}

				_newImageID = value;
				_changed = true;
			}
		}

		/// <summary>
		/// The transform reads this after the event fires to decide whether to rewrite or drop the
		/// operator.
		/// </summary>
		internal bool Changed { get { return _changed; } set { _changed = value; } }

		#endregion
	}
}
