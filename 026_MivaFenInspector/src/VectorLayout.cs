/*
 * Builds the pixel data in activeMessage from image settings or from a Bitmap given as a file
 * name, a stream or an instance, throwing ArgumentOutOfRangeException on a looked-up pixel format
 * test before TeltanexScope.RebuildAddin converts the bitmap.
 */
using System;
using System.Drawing;
using System.IO;

namespace MivaFen.Inspector
{
    public class VectorLayout : SymbolProvider
    {
        /// <summary>
        /// Initializes a new <see cref="VectorLayout"/> class using image settings.
        /// </summary>
        public VectorLayout(PluginToken imageSettings)
        {
            if (imageSettings == null)
            {
                throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(95313));
            }

            if (imageSettings.SaveAspect == null)
            {
                throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(95370));
            }

            // When OrderComponent equals a looked-up value, SaveAspect.SelectMenuItem decides
            // whether to throw; otherwise a looked-up flag does. The null checks come first so
            // SaveAspect can be read here.
            if (imageSettings.OrderComponent != PaneManagerContextEditor.SaveLine(1391550)
                ? PaneManagerContextEditor.SaveLine(1391562) != 0
                : (imageSettings.SaveAspect.SelectMenuItem == PaneManagerContextEditor.SaveLine(1391554) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1391558))
            {
                throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(95449), IconConverterContextEditor.NavigateXmlFile(95472));
            }

            // The caller's settings object is changed: SaveAspect is replaced by a new
            // DialogDictionary before ProcessMenu is read.
            imageSettings.SaveAspect = new DialogDictionary();
            this.activeMessage = imageSettings.ProcessMenu;
        }

        public VectorLayout(string filename)
        {
            // The using block disposes the bitmap once conversion is done, so RebuildAddin must
            // finish its reads before returning.
            using (Bitmap reader = new Bitmap(filename))
            {
                if (((int)reader.PixelFormat == PaneManagerContextEditor.SaveLine(1391566) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1391570))
                {
                    throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(95569), IconConverterContextEditor.NavigateXmlFile(95472));
                }

                this.activeMessage = TeltanexScope.RebuildAddin(reader);
            }
        }

        /// <summary>
        /// Initializes a new <see cref="VectorLayout"/> class using the specified stream.
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException">Image format is not supported.</exception>
        public VectorLayout(Stream stream)
        {
            Bitmap reader = new Bitmap(stream);

            try
            {
                if (((int)reader.PixelFormat == PaneManagerContextEditor.SaveLine(1391574) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1391578))
                {
                    throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(263), IconConverterContextEditor.NavigateXmlFile(95472));
                }

                this.activeMessage = TeltanexScope.RebuildAddin(reader);
            }
            finally
            {
                // The finally block disposes the bitmap even when the format check throws.
                if (reader != null)
                {
                    reader.Dispose();
                }
            }
        }

        /// <summary>
        /// Unlike the other Bitmap constructors, this one leaves image undisposed, so the caller
        /// keeps ownership.
        /// </summary>
        public VectorLayout(Bitmap image)
        {
            if (((int)image.PixelFormat == PaneManagerContextEditor.SaveLine(1391582) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1391586))
            {
                throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(95586), IconConverterContextEditor.NavigateXmlFile(95472));
            }

            this.activeMessage = TeltanexScope.RebuildAddin(image);
        }
    }
}
