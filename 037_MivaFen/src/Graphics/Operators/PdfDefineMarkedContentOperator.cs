using System;
using System.IO;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Content;
using MivaFen.Wpf;

namespace MivaFen.Graphics.Operators
{
  /// <summary>
  /// Specifyies marked-content (MP) operator.
  /// </summary>
  public class PdfDefineMarkedContentOperator : PdfContentStreamOperator
  {
    /// <summary>
    /// The constructor can leave this null even though the Tag setter rejects null. Serialize then
    /// writes the bare operator.
    /// </summary>
    private PdfCosName tag;

    /// <summary>
    /// Initializes a new instance of the PdfDefineMarkedContentOperator class.
    /// </summary>
    public PdfDefineMarkedContentOperator()
      : base(PdfContentStreamOperatorType.DefineMarkedContent)
    {
    }

    /// <summary>
    /// Initializes a new instance of the PdfDefineMarkedContentOperator class.
    /// </summary>
    /// <param name="tag">Marked content tag.</param>
    public PdfDefineMarkedContentOperator(PdfCosName tag)
      : base(PdfContentStreamOperatorType.DefineMarkedContent)
    {
      this.tag = tag;
    }

    /// <summary>
    /// Gets or sets marked content tag.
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
          throw new ArgumentNullException("Tag");
        }

        this.tag = value;
      }
    }

    /// <summary>
    /// Serializes operator into stream.
    /// </summary>
    /// <param name="stream">Stream.</param>
    internal override void Serialize(Stream stream)
    {
      // A missing tag writes no operand and no space, so the output is just the operator code.
      if (this.tag != null)
      {
        PackageInvoker.BatchBuildMethod(stream, this.tag.Value);
        stream.WriteByte((byte)' ');
      }

      base.Serialize(stream);
    }
  }
}
