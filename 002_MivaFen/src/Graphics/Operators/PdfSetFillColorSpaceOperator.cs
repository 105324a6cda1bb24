/*
 * Writes the fill colour space operator and, when a colour space object has been assigned through
 * the ColorSpace property, stores that object in the resources of the content stream container.
 * Write emits the name, a space and the keyword first. Registration follows and uses the same name
 * as the resource key, so the operand and the resource always agree.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.NetCore;

namespace MivaFen.Graphics.Operators
{
    public class PdfSetFillColorSpaceOperator : PdfContentStreamOperator
    {
        PdfCosName colorSpaceID;
        /// <summary>
        /// Only the ColorSpace setter sets this flag. The internal two-argument constructor fills
        /// the colour space field directly, so that object is not registered unless it is assigned
        /// again.
        /// </summary>
        bool colorSpaceModified;
        PdfColorSpace colorSpace;

        public PdfSetFillColorSpaceOperator() : base(PdfContentStreamOperatorType.SetFillColorSpace)
        {
        }

        public PdfSetFillColorSpaceOperator(PdfCosName colorSpaceID) : base(PdfContentStreamOperatorType.SetFillColorSpace)
        {
            this.colorSpaceID = colorSpaceID;
        }

        internal PdfSetFillColorSpaceOperator(PdfCosName colorSpaceID, PdfColorSpace colorSpace) : this(colorSpaceID)
        {
            this.colorSpace = colorSpace;
        }

        public PdfCosName ColorSpaceID
        {
            get { return this.colorSpaceID; }
            set 
            {

                if (value == null)
                {
                    throw new ArgumentNullException("ColorSpaceID");
                }
                
                colorSpaceID = value; 
            }
        }

        public PdfColorSpace ColorSpace
        {
            get { return this.colorSpace; }
            // The modified flag is set when a different instance is assigned. Reassigning the same
            // object leaves a pending change in place, while assigning null after an object counts.
            set { colorSpaceModified |= !object.ReferenceEquals(value, colorSpace); colorSpace = value; }
        }

        internal override void Write(Stream stream)
        {
            // A null name makes Write produce nothing: no keyword and no registration.
            if (this.colorSpaceID != null)
            {
                ContentStreamWriter.WriteText(stream, this.colorSpaceID.Value);
                stream.WriteByte((byte)' ');

                base.Write(stream);

                // attach color space only if is modified

                if (this.colorSpaceModified && colorSpace != null)
                {

                    // With no context there is no container to write into, and the colour space is
                    // skipped.
                    if (this.Context != null)
                    {

                        PdfCosDictionary containerDictionary = this.Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;

                        // A missing Resources entry, or one that is not a dictionary, is replaced
                        // by a new empty dictionary. The ColorSpace entry below is handled the
                        // same way.
                        if (containerDictionary == null)
                        {
                            containerDictionary = new PdfCosDictionary();
                            this.Context.ContentStreamContainer[PdfNames.Resources] = containerDictionary;
                        }

                        PdfCosDictionary colorSpaceDictionary = containerDictionary[PdfNames.ColorSpace] as PdfCosDictionary;

                        if (colorSpaceDictionary == null)
                        {
                            colorSpaceDictionary = new PdfCosDictionary();
                            containerDictionary[PdfNames.ColorSpace] = colorSpaceDictionary;
                        }

                        // An earlier colour space stored under the same name is overwritten.
                        colorSpaceDictionary[colorSpaceID] = colorSpace.InternalCosObject;

                    }

                }

            }
        }
    }
}
