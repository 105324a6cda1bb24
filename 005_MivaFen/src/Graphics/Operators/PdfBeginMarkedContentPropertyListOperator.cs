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
  /// Represents begin marked content with property list operator - BDC operator
  /// </summary>
  public class PdfBeginMarkedContentPropertyListOperator : PdfContentStreamOperator
  {
    private PdfCosName tag;
    private PdfCosObject properties;

    /// <summary>
    /// Initializes a new instance of the <see cref="PdfBeginMarkedContentPropertyListOperator"/> class.
    /// </summary>
    public PdfBeginMarkedContentPropertyListOperator()
      :base(PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PdfBeginMarkedContentPropertyListOperator"/> class.
    /// </summary>
    /// <param name="tag">The tag.</param>
    /// <param name="properties">The properties.</param>
    public PdfBeginMarkedContentPropertyListOperator(PdfCosName tag, PdfCosObject properties) :
      base(PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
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
    /// Gets or sets the marked content properties. This value must be <see cref="PdfCosName"/> or <see cref="PdfCosDictionary"/>.
    /// PdfCosName is tag name in /Properties dictionary of resources, PdfCosDictionary is properties array inside marked content operator itself.
    /// </summary>
    /// <value>
    /// The properties, <see cref="PdfCosName"/> or <see cref="PdfCosDictionary"/>.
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

    /// <summary>
    /// Output is "tag properties BDC". Unlike the MP and DP writers, the tag here goes through the
    /// object writer, not its raw Value.
    /// </summary>
    internal override void DisableConfig(Stream stream)
    {
      NodeInvoker writer = new NodeInvoker(0, stream, new ClientOptions(), false);

      // A null tag or properties is skipped silently. The constructor does not enforce the checks
      // that the setters make.
      if (tag != null)
      {
        tag.ExtractDockingPane(writer, 0);
        stream.WriteByte(0x20);
      }

      if (properties != null)
      {
        // The constructor accepts any object type. The Name-or-Dictionary rule is checked only in
        // the Properties setter, so whatever was passed in is written unchanged.
        properties.ExtractDockingPane(writer, 0);
        stream.WriteByte(0x20);
      }

      base.DisableConfig(stream);
    }
  }
}
