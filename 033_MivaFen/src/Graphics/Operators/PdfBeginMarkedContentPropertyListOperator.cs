/*
 * Represents the start of a marked-content sequence that carries a tag and a property list. It
 * writes the tag, then the properties, then the operator text supplied by the base class; a null
 * operand is left out.
 */
namespace MivaFen.Graphics.Operators;

using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Uwp;
using FileInfo = MivaFen.Uwp.FileInfo;

/// <summary>
/// BDC - Begin marked-content sequence with property list. 
/// </summary>
public class PdfBeginMarkedContentPropertyListOperator : PdfContentStreamOperator
{
    private PdfCosName tag;
    /// <summary>
    /// The constructor accepts any object here; only the Properties setter limits it to a name or a
    /// dictionary.
    /// </summary>
    private PdfCosObject properties;

    /// <summary>
    /// Initializes a new instance of the <see cref="PdfBeginMarkedContentPropertyListOperator"/> class.
    /// </summary>
    public PdfBeginMarkedContentPropertyListOperator()
        : base(PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PdfBeginMarkedContentPropertyListOperator"/> class.
    /// </summary>
    public PdfBeginMarkedContentPropertyListOperator(PdfCosName tag, PdfCosObject properties)
        : base(PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
    {
        this.tag = tag;
        this.properties = properties;
    }

    /// <summary>
    /// Gets or sets the tag.
    /// </summary>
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
                throw new ArgumentNullException("Tag");
            }

            tag = value;
        }
    }

    /// <summary>
    /// Gets or sets the properties.
    /// </summary>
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
                throw new ArgumentNullException("Properties");
            }
            // Example: a COS string or array is rejected with ArgumentOutOfRangeException, while a
            // name such as /MC0 or a dictionary is accepted.
            if (value.Type != PdfCosObjectType.Name
                && value.Type != PdfCosObjectType.Dictionary)
            {
                throw new ArgumentOutOfRangeException("Properties", "Properties must be either a COS name or a COS dictionary.");
            }

            properties = value;
        }
    }

    internal override void GenerateClient(Stream stream)
    {
        // One local save context serves both operands, and the tag is serialized through
        // SelectView like the properties rather than by writing its Value text directly.
        GroupSet localDocumentSaveContext = new GroupSet(0, stream, new FileInfo(), false);

        if (tag != null)
        {
            tag.SelectView(localDocumentSaveContext, 0);
            stream.WriteByte(32);
        }
        if (properties != null)
        {
            properties.SelectView(localDocumentSaveContext, 0);
            stream.WriteByte(32);
        }

        // Called last so the opcode follows its operands, each of which already ends with a space
        // byte (32).
        base.GenerateClient(stream);
    }
}
