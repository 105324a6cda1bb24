using System;
using System.IO;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics.Operators
{
  /// <summary>
  /// Represents begin image data operator - ID operator
  /// </summary>
  public class PdfBeginImageDataOperator : PdfContentStreamOperator
  {
    //inline image dictionary
    private PdfCosDictionary imageDictionary;

    //used for inline image and new color space, for image mask only
    private PdfCosName originalColorSpaceId;

    //used for inline image and new color space, for image mask only
    private PdfCosObject originalColorSpace;

    //inline image data
    private byte[] imageData;

    //internal implementation
    private PdfImageVisualObject imageVisualObject;

    /// <summary>
    /// Initializes a new instance of the <see cref="PdfBeginImageDataOperator"/> class.
    /// </summary>
    public PdfBeginImageDataOperator()
      :base(PdfContentStreamOperatorType.BeginImageData)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PdfBeginImageDataOperator"/> class.
    /// </summary>
    /// <param name="imageDictionary">The inline image dictionary.</param>
    /// <param name="imageData">The inline image data.</param>
    public PdfBeginImageDataOperator(PdfCosDictionary imageDictionary, byte[] imageData) : this(imageDictionary, imageData, null)
    {
    }

    /// <summary>
    /// Only in-library callers can attach a visual object. The public two-argument constructor
    /// always passes null here, so ImageVisualObject stays null for images built by user code.
    /// </summary>
    internal PdfBeginImageDataOperator(PdfCosDictionary imageDictionary, byte[] imageData, PdfImageVisualObject imageVisualObject)
      : base(PdfContentStreamOperatorType.BeginImageData)
    {
      // None of the three arguments is checked for null. A null dictionary makes DisableConfig
      // write nothing, and null data with a non-null dictionary fails when the bytes are written.
      this.imageDictionary = imageDictionary;
      this.imageData = imageData;
      this.imageVisualObject = imageVisualObject;
    }

    /// <summary>
    /// Gets or sets the inline image dictionary.
    /// </summary>
    /// <value>
    /// The inline image dictionary.
    /// </value>
    public PdfCosDictionary ImageDictionary
    {
      get
      {
        return imageDictionary;
      }
      set
      {
        if (value == null)
        {
          throw new ArgumentNullException("value");
        }

        imageDictionary = value;
      }
    }

    /// <summary>
    /// Gets or sets the inline image source color space object identifier (id).
    /// </summary>
    /// <value>
    /// The inline image source color space object identifier (id).
    /// </value>
    /// <remarks>
    /// This value is used only for new color space definition for image masking, don't use otherwise.
    /// Property OriginalColorSpace must be also set to image color space object.
    /// </remarks>
    public PdfCosName OriginalColorSpaceID
    {
      get
      {
        return originalColorSpaceId;
      }
      set
      {
        originalColorSpaceId = value;
      }
    }

    /// <summary>
    /// Gets or sets the inline image original color space object.
    /// </summary>
    /// <value>
    /// The inline image original color space.
    /// </value>
    /// <remarks>
    /// This value is used only for new color space definition for image masking, don't use otherwise.
    /// Property OriginalColorSpaceId must be also set to original color space object id (for example /CS0 - which is internal resource name).
    /// </remarks>
    public PdfCosObject OriginalColorSpace
    {
      get
      {
        return originalColorSpace;
      }
      set
      {
        originalColorSpace = value;
      }
    }

    /// <summary>
    /// Gets or sets the inline image data.
    /// </summary>
    /// <value>
    /// The inline image data.
    /// </value>
    public byte[] ImageData
    {
      get
      {
        return imageData;
      }
      set
      {
        imageData = value;
      }
    }

    /// <summary>
    /// Gets the image <see cref="PdfImageVisualObject"/>, decoded from image dictionary and image data.
    /// </summary>
    /// <value>
    /// Image <see cref="PdfImageVisualObject"/>.
    /// </value>
    public PdfImageVisualObject ImageVisualObject
    {
      get
      {
        return imageVisualObject;
      }
    }

    /// <summary>
    /// Writes the whole inline image as BI, dictionary entries, ID, raw bytes and EI. When the
    /// dictionary is null, nothing is written at all, not even the op-code, because
    /// base.DisableConfig is never called.
    /// </summary>
    internal override void DisableConfig(Stream stream)
    {
      if (this.imageDictionary != null)
      {
        // The color space entry is swapped back to its resource name only when it is still the
        // very object held in OriginalColorSpace (a reference comparison) and a name was supplied.
        // The dictionary itself is changed, so the swap persists after saving.
        if (this.imageDictionary[PdfNames.ColorSpace] == originalColorSpace && originalColorSpaceId != null)
        {
          this.imageDictionary[PdfNames.ColorSpace] = originalColorSpaceId;
        }

        NodeEditor.NavigateProcess(stream, "\nBI\n");

        // One writer is shared by every entry of the dictionary, and each value is written at
        // nesting level 0.
        NodeInvoker writer = new NodeInvoker(0, stream, new ClientOptions(), false);
        foreach (var pair in this.imageDictionary.UpdateVector)
        {
          // Each entry is written as key, space, value and newline, in the order given by
          // UpdateVector.
          NodeEditor.NavigateProcess(stream, pair.Key.Value);
          stream.WriteByte(0x20);
          PdfCosDictionaryContainer container = pair.Value as PdfCosDictionaryContainer;

          // A container value is written as its raw bytes followed by "ID", rather than as a
          // serialized object.
          if (container != null)
          {
            NodeEditor.ResolveServer(stream, container.FreeToolbar);
            NodeEditor.NavigateProcess(stream, "\nID");
          }
          else
          {
            pair.Value.ExtractDockingPane(writer, 0);
          }

          stream.WriteByte(0x0A);
        }

        // The data is framed by newlines on both sides. For example, 3 bytes of data come out as
        // "\nID\n", the 3 bytes, "\n", then "\nEI".
        NodeEditor.NavigateProcess(stream, "\nID\n");

        // The bytes are written unmodified, so an "EI" sequence inside the data is not escaped.
        stream.Write(imageData, 0, imageData.Length);
        stream.WriteByte(0x0A);
        NodeEditor.NavigateProcess(stream, "\nEI");
      }
    }
  }
}
