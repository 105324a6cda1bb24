/*
 * Serialises a marked-content operator with a single tag: the tag's Value and a space come before
 * the operator code written by the base class.
 */
using MivaFen.Core.Cos;
using MivaFen.Xamarin.Mac;
using System;
using System.IO;

namespace MivaFen.Graphics.Operators
{
    public class PdfDefineMarkedContentOperator : PdfContentStreamOperator
    {
        private PdfCosName tag;

        public PdfDefineMarkedContentOperator() 
            : base(PdfContentStreamOperatorType.DefineMarkedContent)
        {
        }

        public PdfDefineMarkedContentOperator(PdfCosName tag) 
            : base(PdfContentStreamOperatorType.DefineMarkedContent)
        {
            this.tag = tag;
        }

        public PdfCosName Tag
        {
            get
            {
                return tag;
            }
            set
            {
                // The parameterless constructor leaves the tag null despite this check;
                // ClearOutline then writes only the operator code.
                if (value == null)
                {
                    throw new ArgumentNullException(FileCollection.DetachQueue(81581));
                }
                tag = value;
            }
        }

        internal override void ClearOutline(System.IO.Stream stream)
        {
            if (tag != null)
            {
                Resource.DetachQueue(stream, tag.Value);
                stream.WriteByte(32); // " "
            }

            // Must stay after the operand so that the tag comes before the code.
            base.ClearOutline(stream);
        }
    }
}
