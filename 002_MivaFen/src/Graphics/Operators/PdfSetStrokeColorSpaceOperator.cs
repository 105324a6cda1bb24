/*
 * Writes the stroke colour space operator and, when a colour space object has been assigned
 * through the ColorSpace property, adds that object to the resources of the content stream
 * container. Write first emits the name, a space and the keyword. Then, if a context exists, it
 * finds or creates the Resources dictionary and its ColorSpace subdictionary, and stores the
 * object's InternalCosObject under the colour space name. The name serves as both the operand and
 * the resource key, so the two always match.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.NetCore;

namespace MivaFen.Graphics.Operators
{
    public class PdfSetStrokeColorSpaceOperator : PdfContentStreamOperator
    {
        PdfCosName colorSpaceID;
        /// <summary>
        /// Only the ColorSpace setter writes this flag, and nothing clears it, so once it is set,
        /// every later Write registers the current object again.
        /// </summary>
        bool colorSpaceModified;
        PdfColorSpace colorSpace;

        public PdfSetStrokeColorSpaceOperator() : base(PdfContentStreamOperatorType.SetStrokeColorSpace)
        {
        }

        public PdfSetStrokeColorSpaceOperator(PdfCosName colorSpaceID) : base(PdfContentStreamOperatorType.SetStrokeColorSpace)
        {
            this.colorSpaceID = colorSpaceID;
        }

        /// <summary>
        /// A colour space passed here is not marked as modified, so Write does not register
        /// it.
        /// </summary>
        internal PdfSetStrokeColorSpaceOperator(PdfCosName colorSpaceID, PdfColorSpace colorSpace) : this(colorSpaceID)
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
            // The flag compares references only. Assigning the same instance again leaves it as it
            // was, so a pending change is kept.
            set { colorSpaceModified |= !object.ReferenceEquals(value, colorSpace); colorSpace = value; }
        }

        internal override void Write(Stream stream)
        {
            // A null name suppresses all output, including the keyword, and any registration.
            if (this.colorSpaceID != null)
            {
                ContentStreamWriter.WriteText(stream, this.colorSpaceID.Value);
                stream.WriteByte((byte)' ');

                base.Write(stream);

                // attach color space only if is modified

                if (this.colorSpaceModified && colorSpace != null)
                {

                    if (this.Context != null)
                    {

                        PdfCosDictionary containerDictionary = this.Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;

                        // If Resources is missing or holds a value that is not a dictionary, a new
                        // empty dictionary replaces it.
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

                        // This overwrites any earlier colour space stored under the same name.
                        colorSpaceDictionary[colorSpaceID] = colorSpace.InternalCosObject;

                    }

                }

            }
        }
    }
}
