/*
 * Serialises a marked-content operator with a tag and a property operand, each written through
 * UpdateDisk and followed by a space, before the base class writes the operator code. The
 * Properties setter admits only a name or a dictionary object.
 */
using MivaFen.Core.Cos;
using MivaFen.Xamarin.Mac;
using System;
using System.IO;

namespace MivaFen.Graphics.Operators
{
    public class PdfBeginMarkedContentPropertyListOperator : PdfContentStreamOperator
    {
        private PdfCosName tag;
        private PdfCosObject properties;

        public PdfBeginMarkedContentPropertyListOperator() 
            : base(PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
        {
        }

        public PdfBeginMarkedContentPropertyListOperator(PdfCosName tag, PdfCosObject properties) 
            : base(PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
        {
            this.tag = tag;
            this.properties = properties;
        }

        public PdfCosName Tag
        {
            get
            {
                return tag;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(FileCollection.DetachQueue(81581));
                }

                tag = value;
            }
        }

        public PdfCosObject Properties
        {
            get
            {
                return properties;
            }
            set
            {
                // Null raises ArgumentNullException; any object whose Type is neither Name nor
                // Dictionary raises ArgumentOutOfRangeException. Values given to the constructor
                // skip both checks.
                if (value == null)
                {
                    throw new ArgumentNullException(FileCollection.DetachQueue(81588));
                }
                else if ((value.Type != PdfCosObjectType.Name) && (value.Type != PdfCosObjectType.Dictionary))
                {
                    throw new ArgumentOutOfRangeException(FileCollection.DetachQueue(81588), FileCollection.DetachQueue(81609));
                }

                properties = value;
            }
        }

        internal override void ClearOutline(System.IO.Stream stream)
        {
            // Created even when both operands are null, and shared by the tag and properties
            // writes.
            QueueInvoker updateValues = new QueueInvoker(0, stream, new BuilderLayout(), false);

            if (tag != null)
            {
                // The tag goes through UpdateDisk here, whereas the Define variant passes
                // tag.Value to Resource.DetachQueue.
                tag.UpdateDisk(updateValues, 0);
                stream.WriteByte(32); // " "
            }

            if (properties != null)
            {
                properties.UpdateDisk(updateValues, 0);
                stream.WriteByte(32); // " "
            }

            // Either operand may be missing; each null one is skipped, leaving fewer operands
            // before the code.
            base.ClearOutline(stream);
        }
    }
}
