using System;
using MivaFen.Core.Cos;
using MivaFen.Graphics;


namespace MivaFen.Core;


/// <summary>
/// Page boxes and rotation read from a page dictionary; each box stays null when the page does not
/// have it.
/// </summary>
public class PdfPageInfo
{
    private int pageRotation;

    internal PdfPageInfo(PdfCosDictionary pageDictionary)
    {
        PdfCosArray mediaBox = (Mono.PathQueue.DisposeMethod(pageDictionary, PdfNames.MediaBox) as PdfCosArray);
        if (mediaBox != null)
        {
            MediaBox = new PdfStandardRectangle(mediaBox);
        }

        PdfCosArray cropBox = (Mono.PathQueue.DisposeMethod(pageDictionary, PdfNames.CropBox) as PdfCosArray);

        if (cropBox != null)
        {
            CropBox = new PdfStandardRectangle(cropBox);
        }

        PdfCosArray artBox = (Mono.PathQueue.DisposeMethod(pageDictionary, PdfNames.ArtBox) as PdfCosArray);

        if (artBox != null)
        {
            ArtBox = new PdfStandardRectangle(artBox);
        }

        PdfCosArray trimBox = (Mono.PathQueue.DisposeMethod(pageDictionary, PdfNames.TrimBox) as PdfCosArray);
        if (trimBox != null)
        {
            TrimBox = new PdfStandardRectangle(trimBox);
        }

        PdfCosArray bleedBox = (Mono.PathQueue.DisposeMethod(pageDictionary, PdfNames.BleedBox) as PdfCosArray);

        if (bleedBox != null)
        {
            BleedBox = new PdfStandardRectangle(bleedBox);
        }

        if (Mono.PathQueue.DisposeMethod(pageDictionary, PdfNames.Rotate) as PdfCosNumber is PdfCosNumber rotate)
        {
            // The raw Rotate value is stored without normalizing, unlike the Rotation setter, so
            // it can be negative or 360 or more.
            pageRotation = (int)rotate.Value;
        }
    }

    /// <summary>
    /// Gets the PdfStandardRectangle object that defines MediaBox.
    /// </summary>
    public PdfStandardRectangle MediaBox { get; }

    /// <summary>
    /// Gets the PdfStandardRectangle object that defines CropBox.
    /// </summary>
    public PdfStandardRectangle CropBox { get; }

    /// <summary>
    /// Gets the PdfStandardRectangle object that defines ArtBox.
    /// </summary>
    public PdfStandardRectangle ArtBox { get; }

    /// <summary>
    /// Gets the PdfStandardRectangle object that defines TrimBox.
    /// </summary>
    public PdfStandardRectangle TrimBox { get; }

    /// <summary>
    /// Gets the PdfStandardRectangle object that defines BleedBox.
    /// </summary>
    public PdfStandardRectangle BleedBox { get; }

    /// <summary>
    /// Gets page width in accordance to rotation.
    /// </summary>
    public double Width
    {
        get
        {
            // The crop box is used when present, otherwise the media box. Only 0 and 180 keep the
            // box width; for example, 90 or 270 on a 612 by 792 box gives a width of 792. Returns
            // 0 when there is no box.
            int rotation = Math.Abs(Rotation);
            PdfStandardRectangle rect = CropBox;
            if (rect == null)
            {
                rect = MediaBox;
            }

            if (rect != null)
            {
                return rotation switch
                {
                    0 or 180 => rect.Width,
                    _ => rect.Height,
                };
            }

            return 0;
        }
    }

    /// <summary>
    /// Gets page height in accordance to rotation.
    /// </summary>
    public double Height
    {
        get
        {
            // Uses the same box choice as Width with the axes swapped, and returns 0 when there is
            // no box.
            int rotation = Math.Abs(Rotation);
            PdfStandardRectangle rect = CropBox;
            if (rect == null)
            {
                rect = MediaBox;
            }

            if (rect != null)
            {
                return rotation switch
                {
                    0 or 180 => rect.Height,
                    _ => rect.Width,
                };
            }

            return 0;
        }
    }

    /// <summary>
    /// Gets page rotation in degrees.
    /// </summary>
    public int Rotation
    {
        get
        {
            return pageRotation;
        }
        internal set
        {
            pageRotation = value;
            // Normalizes the value into 0 to 359 degrees, so -90 becomes 270 and 450 becomes 90.
            while (pageRotation < 0)
            {
                pageRotation += 360;
            }

            while (pageRotation >= 360)
            {
                pageRotation -= 360;
            }
        }
    }

    /// <summary>
    /// Gets page separation info indicating if page contains CMYK process components or spot colors or both.
    /// </summary>
    public PdfSeparationInfo SeparationInfo { get; internal set; }
}
