/*
 * Models an inline image in a content stream. It keeps the image's parameter dictionary and raw
 * sample bytes, and GenerateClient writes the whole block in one call: the BI marker, each
 * key-value pair, the ID marker, the bytes and the EI marker. The optional original color space
 * name and object let that call put a color space name back into the dictionary before writing. It
 * never calls the base GenerateClient, so the ID text comes from its own literal.
 */
namespace MivaFen.Graphics.Operators;

using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Uwp;
using FileInfo = MivaFen.Uwp.FileInfo;

/// <summary>
/// ID - Begin image data operator 
/// </summary>
public class PdfBeginImageDataOperator : PdfContentStreamOperator
{
    /// <summary>
    /// May stay null when built with the parameterless constructor; GenerateClient then writes
    /// nothing.
    /// </summary>
    private PdfCosDictionary imageDictionary;
    /// <summary>
    /// Works as a pair with originalColorSpace: the name is restored into the dictionary only while
    /// the ColorSpace entry still compares equal to that object.
    /// </summary>
    private PdfCosName originalColorSpaceID;
    private PdfCosObject originalColorSpace;
    private byte[] imageData;
    /// <summary>
    /// Assigned only by the internal constructor; the public property has no setter.
    /// </summary>
    private PdfImageVisualObject imageVisualObject;

    /// <summary>
    /// Initializes a new instance of the <see cref="PdfBeginImageDataOperator"/> class.
    /// </summary>
    public PdfBeginImageDataOperator()
        : base(PdfContentStreamOperatorType.BeginImageData)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PdfBeginImageDataOperator"/> class.
    /// </summary>
    public PdfBeginImageDataOperator(PdfCosDictionary imageDictionary, byte[] imageData)
        : this(imageDictionary, imageData, null)
    {
    }

    /// <summary>
    /// For internal use only.
    /// </summary>
    internal PdfBeginImageDataOperator(PdfCosDictionary imageDictionary, byte[] imageData, PdfImageVisualObject visualImg)
        : base(PdfContentStreamOperatorType.BeginImageData)
    {
        this.imageDictionary = imageDictionary;
        this.imageData = imageData;
        this.imageVisualObject = visualImg;
    }

    /// <summary>
    /// Gets or sets the image dictionary.
    /// </summary>
    public PdfCosDictionary ImageDictionary
    {
        get
        {
            return imageDictionary;
        }
        set
        {
            if (value == null)
                throw new ArgumentNullException("ImageDictionary");

            imageDictionary = value;
        }
    }

    public PdfCosName OriginalColorSpaceID
    {
        get
        {
            return originalColorSpaceID;
        }
        set
        {
            originalColorSpaceID = value;
        }
    }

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
    /// Gets or sets the image data.
    /// </summary>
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

    public PdfImageVisualObject ImageVisualObject
    {
        get
        {
            return imageVisualObject;
        }
    }

    internal override void GenerateClient(Stream stream)
    {
        // A null dictionary skips all output, including the image bytes.
        if (imageDictionary != null)
        {
            // Example: if the ColorSpace entry is the object held in OriginalColorSpace and
            // OriginalColorSpaceID is /CS0, the entry becomes /CS0; this changes the stored
            // dictionary itself, not a copy made for writing.
            if (imageDictionary[PdfNames.ColorSpace] == originalColorSpace && originalColorSpaceID != null)
            {
                imageDictionary[PdfNames.ColorSpace] = originalColorSpaceID;
            }

            ControlFactory.UnregisterClient(stream, "BI\n");

            GroupSet localDocumentSaveContext = new GroupSet(0, stream, new FileInfo(), false);

            foreach (KeyValuePair<PdfCosName, PdfCosObject> dictionaryElement in imageDictionary.JoinResource)
            {
                // Each entry is the key text, a space byte (32), the value, then a newline byte
                // (10).
                ControlFactory.UnregisterClient(stream, dictionaryElement.Key.Value);
                stream.WriteByte(32);

                // Dictionary-container values are not written inline; their RemoveDomain goes to
                // ToggleView and is followed by "0 R", which gives reference syntax.
                PdfCosDictionaryContainer cosDictionaryContainer = dictionaryElement.Value as PdfCosDictionaryContainer;
                if (cosDictionaryContainer != null)
                {
                    ControlFactory.ToggleView(stream, cosDictionaryContainer.RemoveDomain);
                    ControlFactory.UnregisterClient(stream, "0 R");
                }
                else
                {
                    dictionaryElement.Value.SelectView(localDocumentSaveContext, 0);
                }

                stream.WriteByte(10);
            }

            ControlFactory.UnregisterClient(stream, "ID\n");
            // ImageData must be non-null here because its Length is read; the bytes go out
            // unchanged and are followed by a newline before EI.
            stream.Write(imageData, 0, imageData.Length);
            stream.WriteByte(10);
            ControlFactory.UnregisterClient(stream, "EI\n");
        }
    }
}
