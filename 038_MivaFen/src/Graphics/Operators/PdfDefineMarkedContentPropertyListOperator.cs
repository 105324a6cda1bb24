/*
 * Serialises a marked-content operator with a tag and a property operand: the tag's Value goes
 * through Resource.DetachQueue and the properties through UpdateDisk, each followed by a space,
 * and the base class then writes the operator code. The Properties setter admits only a name or a
 * dictionary object.
 */
using MivaFen.Core.Cos;
using MivaFen.Xamarin.Mac;
using System;
using System.IO;

namespace MivaFen.Graphics.Operators
{
    public class PdfDefineMarkedContentPropertyListOperator : PdfContentStreamOperator
    {
        private PdfCosName tag;
        private PdfCosObject properties;

        public PdfDefineMarkedContentPropertyListOperator() 
            : base(PdfContentStreamOperatorType.DefineMarkedContentPropertyList)
        {
        }

        public PdfDefineMarkedContentPropertyListOperator(PdfCosName tag, PdfCosObject properties) 
            : base(PdfContentStreamOperatorType.DefineMarkedContentPropertyList)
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
                // Null raises ArgumentNullException, and any Type other than Name or Dictionary
                // raises ArgumentOutOfRangeException; values given to the constructor skip both
                // checks.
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
            if (tag != null)
            {
                Resource.DetachQueue(stream, tag.Value);
                stream.WriteByte(32); // " "
            }

            if (properties != null)
            {
                // Created only when there is a property operand to write, because the tag is
                // written without it.
                QueueInvoker updateValues = new QueueInvoker(0, stream, new BuilderLayout(), false);
                properties.UpdateDisk(updateValues, 0);
                stream.WriteByte(32); // " "
            }

            // A null tag or null properties is skipped, so fewer operands can come before the
            // code.
            base.ClearOutline(stream);
        }
    }
}
