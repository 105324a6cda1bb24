/*
 * Decodes JPEG 2000 data with the BitMiracle Jpeg2k library. DisableSolution reads only the size
 * and component count. The EnableMenuItem overloads decode the pixels into a PdfImageStream.
 * Before each image is opened, a license is set from two values returned by
 * ToolboxDesigner.EnableMenuItem. width and height are passed by ref, so a caller that reuses a
 * stream keeps its strips when the image size matches the values passed in.
 */
using System;
using System.Linq;
using System.IO;

using MivaFen.Core;

using BitMiracle.Jpeg2k;
using LM = BitMiracle.Jpeg2k.LicenseManager;

namespace MivaFen.Wpf
{
  internal class DiskEditor
  {
    public DiskEditor()
    {
    }

    #region Methods

    /// <summary>
    /// Reports width, height and the full component count from the opened image without decoding
    /// any pixel data.
    /// </summary>
    internal void DisableSolution(Stream stream, out int width, out int height, out int components)
    {
      LM.SetLicense(ToolboxDesigner.EnableMenuItem(506602), ToolboxDesigner.EnableMenuItem(506661));

      using (J2kImage img = new J2kImage(stream))
      {
        J2kDecodingOptions options = new J2kDecodingOptions();
        options.UpsampleComponents = true;

        width = img.Width;
        height = img.Height;
        components = img.ComponentsInfo.Count;
      }
    }

    /// <summary>
    /// Starts from a 1x1 stream and relies on the main overload to replace its strips when the
    /// image size differs from width and height.
    /// </summary>
    internal PdfImageStream EnableMenuItem(Stream stream, bool invertImage, ref int width, ref int height)
    {
      PdfImageStream imageStream = new PdfImageStream(1, 1);
      EnableMenuItem(stream, imageStream, invertImage, ref width, ref height);
      return imageStream;
    }

    internal void EnableMenuItem(Stream stream, PdfImageStream imageStream, bool invertImage, ref int width, ref int height)
    {
      LM.SetLicense(ToolboxDesigner.EnableMenuItem(506704), ToolboxDesigner.EnableMenuItem(506661));

      J2kOpenOptions oopts = new J2kOpenOptions();
      // Color information in the file is ignored, so only the component count and the reported
      // color space drive the layout below.
      oopts.IgnoreColorInformation = true;

      using (J2kImage img = new J2kImage(stream, oopts))
      {
        J2kDecodingOptions options = new J2kDecodingOptions();
        options.UpsampleComponents = true;

        int componentCount = img.ComponentsInfo.Count;

        J2kColorSpace colorSpace = img.ColorSpace;

        // Only when invertImage is true, a component above the color channel count is skipped: 4
        // for Srgb, 5 for Cmyk, 2 for Gray.
        switch (colorSpace)
        {
          case J2kColorSpace.Srgb:
            {
              if (componentCount == 4 && invertImage == true)
              {
                // exclude opacity component for rgb images
                componentCount = 3;
              }
              break;
            }
          case J2kColorSpace.Cmyk:
            {
              if (componentCount == 5 && invertImage == true)
              {
                componentCount = 4;
              }
              break;
            }
          case J2kColorSpace.Gray:
            {
              if (componentCount == 2 && invertImage == true)
              {
                componentCount = 1;
              }
              break;
            }
        }

        // For a 100x50 Srgb image with 3 components, the strips become 300 bytes wide and 50 rows
        // high.
        if (width != img.Width || height != img.Height || imageStream.Length == 0)
        {
          width = img.Width;
          height = img.Height;

          PdfImageStream newImageStream = new PdfImageStream(width * componentCount, height);
          imageStream.SetStrips(width * componentCount, height, newImageStream.Strips);
        }

        try
        {
          J2kImageData decoded = img.Decode(options);

          J2kPixels[] cc = new J2kPixels[componentCount];

          for (int i = 0; i < cc.Length; i++)
          {
            cc[i] = decoded.Components[i].GetPixels();
          }

          int componentPixelCount = cc[0].Count;

          // Samples are interleaved per pixel (component 0 up to n-1, then the next pixel) and
          // cast to byte into strip 0 only.
          int j = 0;
          byte[] buffer = imageStream.Strips[0];
          int bufferPosition = 0;

          for (int pixelI = 0; pixelI < componentPixelCount; pixelI++)
          {
            j = 0;

            for (; j < cc.Length; j++)
            {
              buffer[bufferPosition++] = (byte)cc[j][pixelI];
            }
          }
        }
        catch
        {
        }

        // The length check uses the full component count, so a 100x50 image with 4 components
        // needs 20000 bytes even after one was skipped.
        if (imageStream.Length < width * height * img.ComponentsInfo.Count)
        {
          imageStream.SetLength(width * height * img.ComponentsInfo.Count);
        }

        imageStream.Position = 0;
      }
    }
    #endregion
  }
}
