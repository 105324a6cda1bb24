/*
 * Represents a marked-content operator with a tag name and a property list, and writes the tag,
 * then the properties, then the op code, with a space after each operand. The Properties setter
 * accepts only a name or a dictionary, but the constructor stores whatever it is given without
 * that check.
 */
using System;
using System.IO;
using System.Collections.Generic;

using MivaFen.Core.Cos;
using MivaFen.Win;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Defines PDF DefineMarkedContentPropertyList (DPT) operator.
    /// </summary>
    public class PdfDefineMarkedContentPropertyListOperator : PdfContentStreamOperator
    {
        private PdfCosName tag;
        /// <summary>
        /// Expected to be a name or a dictionary; when it is null, no property operand is written.
        /// </summary>
        private PdfCosObject properties;

        /// <summary>
        /// Initializes new PdfDefineMarkedContentPropertyListOperator.
        /// </summary>
        public PdfDefineMarkedContentPropertyListOperator()
            :
            base(PdfContentStreamOperatorType.DefineMarkedContentPropertyList)
        {
        }

        /// <summary>
        /// Initializes PdfDefineMarkedContentPropertyListOperator.
        /// </summary>
        /// <param name="tag">The marked content tag.</param>
        /// <param name="properties">The property list, a name or a dictionary.</param>
        public PdfDefineMarkedContentPropertyListOperator(PdfCosName tag, PdfCosObject properties)
            :
            base(PdfContentStreamOperatorType.DefineMarkedContentPropertyList)
        {
            this.tag = tag;
            this.properties = properties;
        }

        /// <summary>
        /// Gets the operator DPT tag type.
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
        /// Gets the operator DPT properties.
        /// </summary>
        public PdfCosObject Properties
        {
            get
            {
                return this.properties;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(ActivatorEditor.ConnectActivity(88967));
                }
                // The nested checks reject every type other than Name and Dictionary, for example
                // an array, with ArgumentOutOfRangeException before the field changes.
                if (value.Type != PdfCosObjectType.Name)
                {
                    if (value.Type != PdfCosObjectType.Dictionary)
                    {
                        throw new ArgumentOutOfRangeException(ActivatorEditor.ConnectActivity(88967), ActivatorEditor.ConnectActivity(88988));
                    }
                }
                this.properties = value;
            }
        }

        internal override void CloneAction(Stream stream)
        {
            // Either operand may be missing; each one that is present is written with a trailing
            // space, so with both null only the op code is emitted.
            if (tag != null)
            {
                DirectoryInvoker.ConnectActivity(stream, tag.Value);
                stream.WriteByte(32);
            }
            if (properties != null)
            {
                // Each call builds its own write context around the same stream with a new
                // AspectDictionary, so nothing carries over between writes; the property object
                // then writes itself through OrderTemplate.
                MenuItemContext writeContext = new MenuItemContext(0, stream, new AspectDictionary(), false);
                properties.OrderTemplate(writeContext, 0);
                stream.WriteByte(32);
            }
            base.CloneAction(stream);
        }
    }
}
