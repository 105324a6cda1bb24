namespace MivaFen.Graphics.Operators;

using System;
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Uwp;

/// <summary>
/// MP - Define marked-content point. 
/// </summary>
public class PdfDefineMarkedContentOperator : PdfContentStreamOperator
{
    private PdfCosName tag;

    /// <summary>
    /// Initializes a new instance of the <see cref="PdfDefineMarkedContentOperator"/> class.
    /// </summary>
    public PdfDefineMarkedContentOperator()
        : base(PdfContentStreamOperatorType.DefineMarkedContent)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PdfDefineMarkedContentOperator"/> class.
    /// </summary>
    public PdfDefineMarkedContentOperator(PdfCosName tag)
        : base(PdfContentStreamOperatorType.DefineMarkedContent)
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
    /// Writes the tag followed by a space, then MP; a null tag writes only the operator.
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
