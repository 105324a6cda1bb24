/*
 * Holds the colour space name for a set-fill-colour-space operator and, optionally, a
 * PdfColorSpace object to register under that name. During generation, a colour space assigned
 * through the ColorSpace setter is written into the Resources dictionary of the Context's content
 * stream container. It goes under that dictionary's ColorSpace sub-dictionary, and either
 * dictionary is created when absent. Nothing is emitted unless a name is set.
 */
namespace MivaFen.Graphics.Operators {
    using System;
    using System.IO;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Uwp;

    public class PdfSetFillColorSpaceOperator : PdfContentStreamOperator {
        public PdfSetFillColorSpaceOperator()
            : base(PdfContentStreamOperatorType.SetFillColorSpace) {
        }

        public PdfSetFillColorSpaceOperator(PdfCosName colorSpaceID)
            : base(PdfContentStreamOperatorType.SetFillColorSpace) {
            colorSpaceName = colorSpaceID;
        }

        /// <summary>
        /// Sets the field directly, so colorSpaceChanged stays false and GenerateClient does not
        /// register this object in the resources.
        /// </summary>
        internal PdfSetFillColorSpaceOperator(PdfCosName colorSpaceID, PdfColorSpace colorSpace)
            : this(colorSpaceID) {
            colorSpaceObject = colorSpace;
        }

        public PdfCosName ColorSpaceID {
            get {
                return colorSpaceName;
            }
            set {
                if (value == null)
                    throw new ArgumentNullException("ColorSpaceID");

                colorSpaceName = value;
            }
        }

        public PdfColorSpace ColorSpace {
            get {
                return colorSpaceObject;
            }
            set {
                // Compares with != against the current value. Assigning X and then X again leaves
                // the flag false, while assigning X and then Y sets it true. The flag is not
                // cleared after generation, so each later generation rewrites the entry.
                colorSpaceChanged = value != colorSpaceObject;
                colorSpaceObject = value;
            }
        }

        internal override void GenerateClient(Stream stream) {
            if (colorSpaceName != null) {
                ControlFactory.UnregisterClient(stream, colorSpaceName.Value);
                stream.WriteByte(32); // space character
                base.GenerateClient(stream);

                // Registration needs a changed, non-null colour space and a Context. Only the
                // container's own Resources is consulted, never a Parent.
                if (colorSpaceChanged && colorSpaceObject != null && Context != null) {
                    var cosDictionary = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
                    if (cosDictionary == null) {
                        cosDictionary = new PdfCosDictionary();
                        Context.ContentStreamContainer[PdfNames.Resources] = cosDictionary;
                    }

                    var dictionary = cosDictionary[PdfNames.ColorSpace] as PdfCosDictionary;
                    if (dictionary == null) {
                        dictionary = new PdfCosDictionary();
                        cosDictionary[PdfNames.ColorSpace] = dictionary;
                    }

                    // The entry is keyed by colorSpaceName, so an existing colour space under the
                    // same name is overwritten.
                    dictionary[colorSpaceName] = colorSpaceObject.DisconnectBookmark;
                }
            }
        }

        private PdfCosName colorSpaceName;
        private bool colorSpaceChanged;
        private PdfColorSpace colorSpaceObject;
    }
}
