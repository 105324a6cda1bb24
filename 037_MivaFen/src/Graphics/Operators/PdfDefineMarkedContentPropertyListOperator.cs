using System;
using System.IO;
using System.Collections.Generic;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Content;
using MivaFen.Wpf;

namespace MivaFen.Graphics.Operators
{
  /// <summary>
  /// Specifyies marked-content with property list (DP) operator.
  /// </summary>
  public class PdfDefineMarkedContentPropertyListOperator : PdfContentStreamOperator
  {
    /// <summary>
    /// The constructor accepts null for both fields and does not check the properties type. Only
    /// the property setters enforce non-null values and the name or dictionary restriction.
    /// </summary>
    private PdfCosName tag;
    private PdfCosObject properties;

    /// <summary>
    /// Initializes a new instance of the PdfDefineMarkedContentPropertyListOperator class.
    /// </summary>
    public PdfDefineMarkedContentPropertyListOperator()
      : base(PdfContentStreamOperatorType.DefineMarkedContentPropertyList)
    {
    }

    /// <summary>
    /// Initializes a new instance of the PdfDefineMarkedContentPropertyListOperator class.
    /// </summary>
    /// <param name="tag">Marked content tag.</param>
    /// <param name="properties">Marked content properties, can be name or dictionary object or null.</param>
    public PdfDefineMarkedContentPropertyListOperator(PdfCosName tag, PdfCosObject properties)
      : base(PdfContentStreamOperatorType.DefineMarkedContentPropertyList)
    {
      this.tag = tag;
      this.properties = properties;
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
    /// Gets or sets marked content properties, can be name or dictionary object or null.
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
          throw new ArgumentNullException("Properties");
        }

        // Only a name or an inline dictionary is accepted, matching the form the doc comment
        // describes for marked-content properties.
        if (value.Type != PdfCosObjectType.Name && value.Type != PdfCosObjectType.Dictionary)
        {
          throw new ArgumentOutOfRangeException("Properties", @"Invalid property type.");
        }

        this.properties = value;
      }
    }

    /// <summary>
    /// Serializes operator into stream.
    /// </summary>
    /// <param name="stream">Stream.</param>
    internal override void Serialize(Stream stream)
    {
      // The operands are written in PDF order, tag then properties, each followed by a single
      // space before the operator code.
      if (this.tag != null)
      {
        PackageInvoker.BatchBuildMethod(stream, this.tag.Value);
        stream.WriteByte((byte)' ');
      }

      if (this.properties != null)
      {
        // A new serializer is created for each call, with the properties object written at nesting
        // level 0 directly into the target stream.
        ComponentTable serializer = new ComponentTable(0, stream, new ImageInvoker(), false);
        this.properties.ConnectClient(serializer, 0);
        stream.WriteByte((byte)' ');
      }

      base.Serialize(stream);
    }
  }
}
