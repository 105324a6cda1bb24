using System;

using MivaFen.Core.Cos;
using MivaFen.Content;
using MivaFen.Graphics;

namespace MivaFen.Transforms
{
    /// <summary>
    /// Represents event args for PdfReplaceImageTransform ReplaceImage event.
    /// </summary>
    public class PdfReplaceImageEventArgs : EventArgs
    {
        PdfVisualImage _OldImage;
        PdfCosName _OldID;

        /// <summary>
        /// Stays false until a caller sets NewImage or NewImageID; the transform acts on this flag,
        /// not on whether NewImage is null.
        /// </summary>
        bool _ShouldReplace = false;

        PdfImage _NewImage;
        PdfCosName _NewID;

        internal PdfReplaceImageEventArgs(PdfVisualImage oldImage, PdfCosName oldImageID)
        {
            _OldImage = oldImage;
            _OldID = oldImageID;

            // Defaults to the old name, so setting only NewImage reuses the original resource
            // name.
            _NewID = oldImageID;
            _ShouldReplace = false;
        }

        /// <summary>
        /// Gets decoded original image.
        /// </summary>
        public PdfVisualImage OldImage { get { return _OldImage; } }
        /// <summary>
        /// Gets original image ID.
        /// </summary>
        public PdfCosName OldImageID { get { return _OldID;} }


        internal bool Replaced { get { return _ShouldReplace; } set { _ShouldReplace = value;} }

        /// <summary>
        /// Sets the new image.
        /// </summary>
        public PdfImage NewImage { get { return _NewImage; } set { _NewImage = value; _ShouldReplace = true; } }

        /// <summary>
        /// Sets the new image ID.
        /// </summary>
        public PdfCosName NewImageID
        { 
            get
            {
                return _NewID; 
            }

            set 
            { 
                // A null name could not be used as a resource key, so it is rejected before the
                // flag is set.
                if(value == null)
                {
                    throw new ArgumentNullException("value");
                }

                _NewID = value; 
                
                _ShouldReplace = true; 
            } 
        }
    }
}
