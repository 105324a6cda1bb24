using System;
using System.IO;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics.Operators
{
  /// <summary>
  /// Represents define marked content operator - MP operator
  /// </summary>
  public class PdfDefineMarkedContentOperator : PdfContentStreamOperator
  {
    private PdfCosName tag;

    /// <summary>
    /// Initializes a new instance of the <see cref="PdfDefineMarkedContentOperator"/> class.
    /// </summary>
    public PdfDefineMarkedContentOperator() :
      base(PdfContentStreamOperatorType.DefineMarkedContent)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PdfDefineMarkedContentOperator"/> class.
    /// </summary>
    public PdfDefineMarkedContentOperator(PdfCosName tag) :
      base(PdfContentStreamOperatorType.DefineMarkedContent)
    {
      this.tag = tag;
    }

    /// <summary>
    /// Gets or sets the tag.
    /// </summary>
    /// <value>
    /// The tag.
    /// </value>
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
          throw new ArgumentNullException("value");
        }

        tag = value;
      }
    }

    internal override void DisableConfig(Stream stream)
    {
      if (tag != null)
      {
        NodeEditor.NavigateProcess(stream, tag.Value);
        stream.WriteByte(0x20);
      }

      base.DisableConfig(stream);
    }
  }
}
