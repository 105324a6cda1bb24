/*
 * Event data for replacing an image drawn on a page. Handlers read the old image and its ID, and
 * may set a new image or a new ID. Setting either marks the args modified, which the transform
 * checks before changing anything.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Mono;

namespace MivaFen.Transforms
{
	public class PdfReplaceImageEventArgs : EventArgs
	{
		private PdfVisualImage _oldImage;
		private PdfCosName _oldImageID;
        private bool _modified = false;
        private PdfImage _newImage = null;
        private PdfCosName _newImageID = null;

		internal PdfReplaceImageEventArgs(PdfVisualImage oldImage, PdfCosName oldImageID)
		{
			_oldImage = oldImage;
			_oldImageID = oldImageID;
            // The new ID defaults to the old one, so setting only NewImage stores the replacement
            // under the same name.
            _newImageID = oldImageID;
            _modified = false;
		}

		public PdfVisualImage OldImage
		{
			get { return _oldImage; }
		}

		public PdfCosName OldImageID
		{
			get { return _oldImageID; }
		}

        internal bool IsModified
        {
            get
            {
                return _modified;
            }
            set
            {
                _modified = value;
            }
        }

        public PdfImage NewImage
        {
            set
            {
                // Assigning null still marks the args modified, which tells the transform to
                // remove the image.
                _newImage = value;
                _modified = true;
            }
            get
            {
                return _newImage;
            }
        }

        /// <summary>
        /// Null is rejected here, so NewImageID always holds a usable name.
        /// </summary>
        public PdfCosName NewImageID
        {
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(ClientSettings.CloneDirectory(15525));
                }

                _newImageID = value;
                _modified = true;
            }
            get
            {
                return _newImageID;
            }
        }
	}

}
