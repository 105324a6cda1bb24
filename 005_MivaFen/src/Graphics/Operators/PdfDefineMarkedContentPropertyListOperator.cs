using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics.Operators
{
  /// <summary>
  /// Represents define marked content with property list operator - DP operator
  /// </summary>
  public class PdfDefineMarkedContentPropertyListOperator : PdfContentStreamOperator
  {
    private PdfCosName tag;
    private PdfCosObject properties;

    /// <summary>
    /// Initializes a new instance of the <see cref="PdfDefineMarkedContentPropertyListOperator"/> class.
    /// </summary>
    public PdfDefineMarkedContentPropertyListOperator() :
      base(PdfContentStreamOperatorType.DefineMarkedContentPropertyList)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PdfDefineMarkedContentPropertyListOperator"/> class.
    /// </summary>
    /// <param name="tag">The tag.</param>
    /// <param name="properties">The properties.</param>
    public PdfDefineMarkedContentPropertyListOperator(PdfCosName tag, PdfCosObject properties) :
      base(PdfContentStreamOperatorType.DefineMarkedContentPropertyList)
    {
      this.tag = tag;
      this.properties = properties;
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
    /// Gets or sets the marked content properties. This value must be either <see cref="PdfCosName"/> or <see cref="PdfCosDictionary"/>.
    /// Note: PdfCosName is tag name in /Properties dictionary of resources, PdfCosDictionary is properties array inside marked content operator itself.
    /// </summary>
    /// <value>
    /// The properties.
    /// </value>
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
          throw new ArgumentNullException("value");
        }

        if (value.Type != PdfCosObjectType.Name && value.Type != PdfCosObjectType.Dictionary)
        {
          throw new ArgumentOutOfRangeException("value", "Value must be PdfCosName (Properties dictionary resource item name) or PdfCosDictionary (inline properties).");
        }

        properties = value;
      }
    }

    internal override void DisableConfig(Stream stream)
    {
      if (tag != null)
      {
        NodeEditor.NavigateProcess(stream, tag.Value);
        stream.WriteByte(0x20);
      }

      if (properties != null)
      {
        NodeInvoker writer = new NodeInvoker(0, stream, new ClientOptions(), false);
        properties.ExtractDockingPane(writer, 0);
        stream.WriteByte(0x20);
      }

      base.DisableConfig(stream);
    }
  }
}
