using System;
using System.IO;

using MivaFen.Core;
using MivaFen.Content;
using MivaFen.Core.Cos;
using MivaFen.Imaging;
using MivaFen.Wpf;

namespace MivaFen.Graphics.Operators
{
  /// <summary>
  /// Specifies external object invokation operator (Do).
  /// </summary>
  public class PdfDisplayImageXObjectOperator : PdfContentStreamOperator
  {
    /// <summary>
    /// The stream and the visual object come only from the internal constructor. Operators built
    /// through the public constructors have neither, so Image and ImageVisualObject return null.
    /// </summary>
    private PdfCosStream imageStream;
    private PdfCosName imageID;
    private PdfImageVisualObject imageVisualObject;
    private PdfVisualImage image;

    /// <summary>
    /// Initializes a new instance of the PdfDisplayImageXObjectOperator class.
    /// </summary>
    public PdfDisplayImageXObjectOperator()
      : base(PdfContentStreamOperatorType.DisplayXObject)
    {
    }

    /// <summary>
    /// Initializes a new instance of the PdfDisplayImageXObjectOperator class.
    /// </summary>
    /// <param name="imageID">Image ID.</param>
    public PdfDisplayImageXObjectOperator(PdfCosName imageID)
      : this(imageID, null, null)
    {
    }

    internal PdfDisplayImageXObjectOperator(PdfCosName imageNameID, PdfCosStream imageStream, PdfImageVisualObject imageVisualObject)
      : base(PdfContentStreamOperatorType.DisplayXObject)
    {
      this.imageID = imageNameID;
      this.imageStream = imageStream;
      this.imageVisualObject = imageVisualObject;
    }

    /// <summary>
    /// Gets or sets image ID.
    /// </summary>
    public PdfCosName ImageID
    {
      get
      {
        return this.imageID;
      }
      set
      {
        if (value == null)
        {
          throw new ArgumentNullException("ImageID");
        }

        this.imageID = value;
      }
    }

    /// <summary>
    /// Gets associated image visual object.
    /// </summary>
    public PdfImageVisualObject ImageVisualObject
    {
      get
      {
        return this.imageVisualObject;
      }
    }

    /// <summary>
    /// Gets associated image.
    /// </summary>
    public PdfVisualImage Image
    {
      get
      {
        // The image is decoded on first access and cached. With no stream it stays null and the
        // check repeats each time.
        if (this.image == null)
        {
          if (this.imageStream != null)
          {
            this.image = PdfImageDecoder.ConnectTemplate(this.imageStream);
          }
        }

        return this.image;
      }
    }

    /// <summary>
    /// Serializes operator into stream.
    /// </summary>
    /// <param name="stream">Stream.</param>
    internal override void Serialize(Stream stream)
    {
      // Without an ID nothing is written, not even the Do code, so the operator is silently
      // dropped from the output.
      if (this.imageID != null)
      {
        PackageInvoker.BatchBuildMethod(stream, this.imageID.Value);
        stream.WriteByte((byte)' ');
        base.Serialize(stream);
      }
    }
  }
}
