/*
 * Represents a marked-content point that carries a tag and a property list. GenerateClient writes
 * the tag's Value text, then the properties through a save context that is built only when
 * properties exist, then the operator text from the base class.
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
/// DP - Define marked-content point with property list. 
/// </summary>
public class PdfDefineMarkedContentPropertyListOperator : PdfContentStreamOperator
{
    private PdfCosName tag;
    /// <summary>
    /// The constructor does not check this value; only the setter rejects null and restricts it to
    /// a COS name or dictionary.
    /// </summary>
    private PdfCosObject properties;

    /// <summary>
    /// Initializes a new instance of the <see cref="PdfDefineMarkedContentPropertyListOperator"/> class.
    /// </summary>
    public PdfDefineMarkedContentPropertyListOperator()
        : base(PdfContentStreamOperatorType.DefineMarkedContentPropertyList)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PdfDefineMarkedContentPropertyListOperator"/> class.
    /// </summary>
    public PdfDefineMarkedContentPropertyListOperator(PdfCosName tag, PdfCosObject properties)
        : base(PdfContentStreamOperatorType.DefineMarkedContentPropertyList)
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
            if (value.Type != PdfCosObjectType.Name
                && value.Type != PdfCosObjectType.Dictionary)
            {
                // Any other COS type, such as a string or a number, is refused here before it can
                // reach the output.
                throw new ArgumentOutOfRangeException("Properties", "Properties must be either a COS name or a COS dictionary.");
            }

            properties = value;
        }
    }

    internal override void GenerateClient(Stream stream)
    {
        if (tag != null)
        {
            // Unlike the properties, the tag is written from its Value text rather than through
            // SelectView, and is followed by a space byte (32).
            ControlFactory.UnregisterClient(stream, tag.Value);
            stream.WriteByte(32);
        }
        if (properties != null)
        {
            // The save context is needed only to serialize the properties object, so it is created
            // inside this branch.
            GroupSet localDocumentSaveContext = new GroupSet(0, stream, new FileInfo(), false);

            properties.SelectView(localDocumentSaveContext, 0);
            stream.WriteByte(32);
        }

        // Appended last, after each present operand and its trailing space.
        base.GenerateClient(stream);
    }
}
