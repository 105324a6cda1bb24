using System;
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Mono;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Represents DefMC content stream operator.
    /// </summary>
    public class PdfDefineMarkedContentOperator : PdfContentStreamOperator
    {
        /// <summary>
        /// Null after the parameterless constructor, in which case no operand is written before the
        /// operator.
        /// </summary>
        private PdfCosName tag;

        /// <summary>
        /// Initializes new instance of PdfDefineMarkedContentOperator class.
        /// </summary>
        public PdfDefineMarkedContentOperator() : base(PdfContentStreamOperatorType.DefineMarkedContent)
        { }

        /// <summary>
        /// Initializes new instance of PdfDefineMarkedContentOperator class.
        /// </summary>
        /// <param name="tag">Tag for define marked content operator.</param>
        public PdfDefineMarkedContentOperator(PdfCosName tag) : base(PdfContentStreamOperatorType.DefineMarkedContent)
        {
            // The constructor skips the null check of the Tag setter, so a null tag can be stored
            // here.
            this.tag = tag;
        }

        /// <summary>
        /// Gets or sets tag value. 
        /// </summary>
        /// <value>
        ///	<see cref="PdfCosName" /><br/>
        /// Text to set Tag value.
        /// </value>
        /// <exception cref="ArgumentNullException">Cannot set null value.</exception>
        /// <seealso cref="PdfCosName" />
        public PdfCosName Tag
        {
            get { return tag; }
            set
            {
                // Only the setter refuses null; the getter may still return null when the tag was
                // never assigned.
                if (value == null)
                {
                    throw new ArgumentNullException(ClientSettings.CloneDirectory(88576));
                }

                tag = value;
            }
        }

        internal override void PublishActivator(Stream stream)
        {
            // The operand comes first, then a single space (byte 32), then the base writes the
            // operator itself; this order is the postfix form of a content stream.
            if (tag != null)
            {
                BookmarkInvoker.CloneDirectory(stream, tag.Value);
                stream.WriteByte((byte)32);
            }

            base.PublishActivator(stream);
        }
    }
}
