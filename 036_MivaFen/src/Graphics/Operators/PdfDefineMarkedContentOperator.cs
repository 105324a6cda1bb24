/*
 * Represents a marked-content operator with an optional tag name, and writes the tag, a space and
 * then the op code from the base class.
 */
using System;
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Win;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Defines DefineMarkedContent (DP) PDF operator.
    /// </summary>
    public class PdfDefineMarkedContentOperator : PdfContentStreamOperator
    {
        /// <summary>
        /// Is null after the parameterless constructor; the Tag setter rejects null, so a null tag
        /// can only come from a constructor.
        /// </summary>
        private PdfCosName tag;

        /// <summary>
        /// Initializes new PdfDefineMarkedContentOperator.
        /// </summary>
        public PdfDefineMarkedContentOperator()
            :
            base(PdfContentStreamOperatorType.DefineMarkedContent)
        {
        }

        /// <summary>
        /// Initializes new PdfDefineMarkedContentOperator.
        /// </summary>
        /// <param name="tag">The marked content tag.</param>
        public PdfDefineMarkedContentOperator(PdfCosName tag)
            :
            base(PdfContentStreamOperatorType.DefineMarkedContent)
        {
            this.tag = tag;
        }

        /// <summary>
        /// Gets the operator DP tag type.
        /// </summary>
        public PdfCosName Tag
        {
            get
            {
                return this.tag;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(ActivatorEditor.ConnectActivity(88960));
                }
                this.tag = value;
            }
        }

        /// <summary>
        /// When the tag is null only the op code is written; byte 32 is the ASCII space that
        /// separates the name from the op code.
        /// </summary>
        internal override void CloneAction(Stream stream)
        {
            if (tag != null)
            {
                DirectoryInvoker.ConnectActivity(stream, tag.Value);
                stream.WriteByte(32);
            }
            base.CloneAction(stream);
        }
    }
}
