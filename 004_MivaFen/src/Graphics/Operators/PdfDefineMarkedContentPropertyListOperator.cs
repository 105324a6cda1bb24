using System;
using MivaFen.Xamarin.Android;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Represents define marked content with property list operator.
    /// </summary>
    public class PdfDefineMarkedContentPropertyListOperator : PdfContentStreamOperator
    {
        /// <summary>
        /// Initializes new instance of the PdfDefineMarkedContentPropertyListOperator class.
        /// </summary>
        public PdfDefineMarkedContentPropertyListOperator()
            : base(PdfContentStreamOperatorType.DefineMarkedContentPropertyList)
        {
        }

        /// <summary>
        /// Initializes new instance of the PdfDefineMarkedContentPropertyListOperator class.
        /// </summary>
        /// <param name="tag">A tag indicating the role or significance of the marked-content point.</param>
        /// <param name="properties">A dictionary containing property list for marked-content point.</param>
        public PdfDefineMarkedContentPropertyListOperator(Core.Cos.PdfCosName tag, Core.Cos.PdfCosObject properties)
            : base(PdfContentStreamOperatorType.DefineMarkedContentPropertyList)
        {
            // Neither argument is checked here. The null checks and the name-or-dictionary rule of
            // the setters apply only to later assignments.
            markedContentTag = tag;
            propertyList = properties;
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
        /// Gets or sets a dictionary containing property list for marked-content point.
        /// </summary>
        public Core.Cos.PdfCosObject Properties
        {
            get
            {
                return propertyList;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("Properties");
                }
                // Only a name or an inline dictionary is accepted. The name refers to an entry in
                // the Properties subdictionary of the current resources.
                if (value.Type != Core.Cos.PdfCosObjectType.Name && value.Type != Core.Cos.PdfCosObjectType.Dictionary)
                {
                    throw new ArgumentOutOfRangeException("Properties", "Properties object must be a property list dictionary or a name object referencing property list dictionary in the Properties subdictionary of the current resource dictionary.");
                }

                propertyList = value;
            }
        }

        /// <summary>
        /// The output order is tag, then property list, then operator, with a space after each
        /// operand. An operand that is null is left out.
        /// </summary>
        internal override void FindSolution(System.IO.Stream stream)
        {
            if (markedContentTag != null)
            {
                ActionDictionary.OpenNode(stream, markedContentTag.Value);
                stream.WriteByte((byte)' ');
            }

            if (propertyList != null)
            {
                // A new provider and writer are made on each call and write straight into this
                // stream. This puts the property list between the tag and the operator.
                ResourceProvider resourceProvider = new ResourceProvider();
                CommandConverter cosWriter = new CommandConverter(0, stream, resourceProvider, false);

                propertyList.ResolveOutline(cosWriter, 0L);

                stream.WriteByte((byte)' ');
            }

            base.FindSolution(stream);
        }

        private Core.Cos.PdfCosName markedContentTag;
        private Core.Cos.PdfCosObject propertyList;
    }
}
