using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Mono;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Specifies DefMP operator. The operator adds marked-content point with property list to the graphics object (page description or an appearance stream).
    /// </summary>
    public class PdfDefineMarkedContentPropertyListOperator : PdfContentStreamOperator
    {
        /// <summary>
        /// Either field may be null after construction, since neither constructor checks its
        /// arguments.
        /// </summary>
        private PdfCosName tag;
        /// <summary>
        /// Only a name or a dictionary is accepted through the setter; the constructor stores any
        /// object type as given.
        /// </summary>
        private PdfCosObject properties;

        /// <summary>
        /// Initializes new instance of PdfDefineMarkedContentPropertyListOperator class.
        /// </summary>
        public PdfDefineMarkedContentPropertyListOperator() : base(PdfContentStreamOperatorType.DefineMarkedContentPropertyList)
        { }

        /// <summary>
        /// Initializes new instance of PdfDefineMarkedContentPropertyListOperator class.
        /// </summary>
        /// <param name="tag">Tag for define marked content point with property list.</param>
        /// <param name="properties">Properties for define marked content point with property list.</param>
        public PdfDefineMarkedContentPropertyListOperator(PdfCosName tag, PdfCosObject properties) : base(PdfContentStreamOperatorType.DefineMarkedContentPropertyList)
        {
            // Unlike the setters, the constructor accepts null and any object type without checks.
            this.tag = tag;
            this.properties = properties;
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
            get
            {
                return tag;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(ClientSettings.CloneDirectory(88576));
                }

                tag = value;
            }
        }

        /// <summary>
        /// Gets or sets the property list of the marked-content point.
        /// </summary>
        /// <value>
        /// <see cref="PdfCosObject"/><br/>
        /// Cos object to use as the property list.
        /// </value>
        /// <exception cref="ArgumentNullException">Cannot set null value.</exception>
        /// <exception cref="ArgumentOutOfRangeException">Invalid properties type. Properties type must be dictionary or name.</exception>
        /// <seealso cref="PdfCosObjectType.Dictionary" />
        /// <seealso cref="PdfCosObjectType.Name" />
        /// <seealso cref="PdfCosObject" />
        public PdfCosObject Properties
        {
            get
            {
                return properties;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(ClientSettings.CloneDirectory(88583));
                }

                // Any other Cos type, such as an array or a number, is rejected with
                // ArgumentOutOfRangeException, and the field keeps its previous value.
                if (value.Type != PdfCosObjectType.Name && value.Type != PdfCosObjectType.Dictionary)
                {
                    throw new ArgumentOutOfRangeException(ClientSettings.CloneDirectory(88583), ClientSettings.CloneDirectory(88604));
                }

                properties = value;
            }
        }

        internal override void PublishActivator(Stream stream)
        {
            // Operands are written in order: tag, then properties, each followed by one space,
            // then the operator from the base.
            if (tag != null)
            {
                BookmarkInvoker.CloneDirectory(stream, tag.Value);
                stream.WriteByte((byte)32);
            }

            if (properties != null)
            {
                // A fresh writing context is built for each write, so this call carries no state
                // over from earlier operators.
                FunctionContext context = new FunctionContext(0, stream, new ConfigEventArgs(), false);

                properties.OpenMenuItem(context, 0);
                stream.WriteByte((byte)32);
            }

            base.PublishActivator(stream);
        }
    }
}
