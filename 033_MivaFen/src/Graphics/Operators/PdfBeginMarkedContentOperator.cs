namespace MivaFen.Graphics.Operators;

using System;
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Uwp;

/// <summary>
/// BMC - Begin marked-content sequence. 
/// </summary>
public class PdfBeginMarkedContentOperator : PdfContentStreamOperator
{
    private PdfCosName tag;

    /// <summary>
    /// Initializes a new instance of the <see cref="PdfBeginMarkedContentOperator"/> class.
    /// </summary>
    public PdfBeginMarkedContentOperator()
        : base(PdfContentStreamOperatorType.BeginMarkedContent)
    {

    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PdfBeginMarkedContentOperator"/> class.
    /// </summary>
    public PdfBeginMarkedContentOperator(PdfCosName tag)
        : base(PdfContentStreamOperatorType.BeginMarkedContent)
    {
        this.tag = tag;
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
    /// Writes the tag followed by a space, then BMC; a null tag writes only the operator.
    /// </summary>
    internal override void GenerateClient(Stream stream)
    {
        if (tag != null)
        {
            ControlFactory.UnregisterClient(stream, tag.Value);
            stream.WriteByte(32);
        }

        base.GenerateClient(stream);
    }
}
