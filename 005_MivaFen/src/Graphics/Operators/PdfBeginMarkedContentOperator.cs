using System;
using System.IO;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics.Operators
{
  /// <summary>
  /// Represents begin marked content operator - BMC operator
  /// </summary>
  public class PdfBeginMarkedContentOperator : PdfContentStreamOperator
  {
    private PdfCosName tag;

    /// <summary>
    /// Initializes a new instance of the <see cref="PdfBeginMarkedContentOperator"/> class.
    /// </summary>
    public PdfBeginMarkedContentOperator() 
      :base(PdfContentStreamOperatorType.BeginMarkedContent)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PdfBeginMarkedContentOperator"/> class.
    /// </summary>
    public PdfBeginMarkedContentOperator(PdfCosName tag) :
      base(PdfContentStreamOperatorType.BeginMarkedContent)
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

    /// <summary>
    /// Output is "tag BMC". A null tag writes only the op-code, which only happens through the
    /// parameterless or null-argument constructor, since the setter rejects null.
    /// </summary>
    internal override void DisableConfig(Stream stream)
    {
      if (tag != null)
      {
        // The name is written from its Value as it stands, so the stored text must already include
        // the leading slash.
        NodeEditor.NavigateProcess(stream, tag.Value);
        stream.WriteByte(0x20);
      }

      base.DisableConfig(stream);
    }
  }
}
