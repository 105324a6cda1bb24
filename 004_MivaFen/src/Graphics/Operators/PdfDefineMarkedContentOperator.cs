using System;
using MivaFen.Xamarin.Android;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Represents define marked content operator.
    /// </summary>
    public class PdfDefineMarkedContentOperator : PdfContentStreamOperator
    {
        /// <summary>
        /// Initializes new instance of the PdfDefineMarkedContentOperator class.
        /// </summary>
        public PdfDefineMarkedContentOperator()
            : base(PdfContentStreamOperatorType.DefineMarkedContent)
        {
        }

        /// <summary>
        /// Initializes new instance of the PdfDefineMarkedContentOperator class.
        /// </summary>
        /// <param name="tag">A tag indicating the role or significance of the marked-content point.</param>
        public PdfDefineMarkedContentOperator(Core.Cos.PdfCosName tag)
            : base(PdfContentStreamOperatorType.DefineMarkedContent)
        {
            // Unlike the Tag setter, this constructor accepts null. With a null tag, FindSolution
            // writes the bare operator.
            markedContentTag = tag;
        }

        /// <summary>
        /// Gets or sets a tag indicating the role or significance of the marked-content point.
        /// </summary>
        public Core.Cos.PdfCosName Tag
        {
            get
            {
                return markedContentTag;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("Tag");
                }

                markedContentTag = value;
            }
        }

        /// <summary>
        /// Writes the tag, then a space, then the operator. The space stops the tag from running
        /// into the operator text.
        /// </summary>
        internal override void FindSolution(System.IO.Stream stream)
        {
            if (markedContentTag != null)
            {
                ActionDictionary.OpenNode(stream, markedContentTag.Value);
                stream.WriteByte((byte)' ');
            }

            base.FindSolution(stream);
        }

        private Core.Cos.PdfCosName markedContentTag;
    }
}
