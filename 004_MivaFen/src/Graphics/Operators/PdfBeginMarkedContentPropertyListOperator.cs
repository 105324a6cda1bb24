/*
 * Holds the tag and property list operands of a marked-content operator and writes them to a
 * content stream. Both are written through a CommandConverter before the base implementation runs.
 * The property setters reject null and accept only a name or dictionary for the property list; the
 * constructor does not apply these checks.
 */
using MivaFen.Core.Cos;
using MivaFen.Xamarin.Android;
using System;
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Represents operator, which indicates begin of content with specified name and properties.
    /// </summary>
    public class PdfBeginMarkedContentPropertyListOperator : PdfContentStreamOperator
    {
        #region Fields

        /// <summary>
        /// Tag operand; stays null after the parameterless constructor, and FindSolution then
        /// writes nothing for it.
        /// </summary>
        private PdfCosName m_tag;
        /// <summary>
        /// Property list operand; the setter limits it to a Name or Dictionary object.
        /// </summary>
        private PdfCosObject m_properties;

        #endregion

        #region Constructors
        /// <summary>
        /// Creates new instance of PdfBeginMarkedContentPropertyListOperator object.
        /// </summary>
        public PdfBeginMarkedContentPropertyListOperator()
            : base(PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
        {
        }

        /// <summary>
        /// Creates new instance of PdfBeginMarkedContentPropertyListOperator object.
        /// </summary>
        /// <param name="tag">tag name.</param>
        /// <param name="properties">properties of marked content.</param>
        public PdfBeginMarkedContentPropertyListOperator(PdfCosName tag, PdfCosObject properties)
            : base(PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
        {
            // Values are stored as given, without the null and type checks the setters apply, so
            // either may be null or, for properties, of another type.
            m_tag = tag;
            m_properties = properties;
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
        /// <summary>
        /// Gets or sets properties.
        /// </summary>
        public PdfCosObject Properties
        {
            get
            {
                return m_properties;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(FunctionResolver.OpenNode(88668));
                }

                // Any other type, such as an array or number, throws and leaves the previous value
                // in place.
                if (value.Type != PdfCosObjectType.Name && value.Type != PdfCosObjectType.Dictionary)
                {
                    throw new ArgumentOutOfRangeException(FunctionResolver.OpenNode(88668), FunctionResolver.OpenNode(88689));
                }

                m_properties = value;
            }
        }
        #endregion

        /// <summary>
        /// Writes each present operand followed by one space, tag first and properties second, then
        /// calls the base implementation. With both fields null, only the base output is written.
        /// </summary>
        internal override void FindSolution(Stream stream)
        {
            // One writer serves both operands and targets the same stream, so its output
            // interleaves with the raw space bytes written directly to the stream.
            CommandConverter writer = new CommandConverter(0, stream, new ResourceProvider(), false);
            if (m_tag != null)
            {
                m_tag.ResolveOutline(writer, 0L);

                stream.WriteByte((byte)' ');
            }

            if (m_properties != null)
            {
                m_properties.ResolveOutline(writer, 0L);
                stream.WriteByte((byte)' ');
            }

            base.FindSolution(stream);
        }
    }
}
