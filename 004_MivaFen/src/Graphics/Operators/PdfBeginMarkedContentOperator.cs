using MivaFen.Core.Cos;
using MivaFen.Xamarin.Android;
using System;
using System.IO;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Represents operator, which indicates begin of content with specified tag.
    /// </summary>
    public class PdfBeginMarkedContentOperator : PdfContentStreamOperator
    {
        #region Fields

        private PdfCosName m_tag;

        #endregion

        #region Constructors
        /// <summary>
        /// Creates new instance of PdfBeginMarkedContentOperator object.
        /// </summary>
        public PdfBeginMarkedContentOperator()
            : base(PdfContentStreamOperatorType.BeginMarkedContent)
        {
        }

        /// <summary>
        /// Creates new instance of PdfBeginMarkedContentOperator object with specified tag.
        /// </summary>
        /// <param name="tag">tag value.</param>
        public PdfBeginMarkedContentOperator(PdfCosName tag)
            : base(PdfContentStreamOperatorType.BeginMarkedContent)
        {
            m_tag = tag;
        }

        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets tag.
        /// </summary>
        public PdfCosName Tag
        {
            get
            {
                return m_tag;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(FunctionResolver.OpenNode(88661));
                }

                m_tag = value;
            }
        }

        #endregion

        /// <summary>
        /// Writes the tag, a space, then the operator from the base class. A null tag, possible
        /// through the constructor, leaves the operand out.
        /// </summary>
        internal override void FindSolution(Stream stream)
        {
            if (m_tag != null)
            {
                // The tag's Value text is written as it stands, not passed through ResolveOutline.
                ActionDictionary.OpenNode(stream, m_tag.Value);
                stream.WriteByte((byte)' ');
            }

            base.FindSolution(stream);
        }
    }
}
