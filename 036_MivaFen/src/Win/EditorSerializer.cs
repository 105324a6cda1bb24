/*
 * Turns encoded image data into pixel bytes written to a PdfStream, guided by an image dictionary
 * read once in the constructor. The constructor records a colour-space flag, the Height and the
 * DecodeParms ColorTransform value. HideBuilder first drops any bytes before the first 0xFF in a
 * PdfBlockStream. It then decodes through System.Drawing, swapping the first and third byte of
 * each pixel, or hands the stream to ToolboxList. The ToolboxList route is taken when the
 * colour-space flag is set, GenerateTreeNode is true, or the caller forces it.
 */
namespace MivaFen.Win
{
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Runtime.InteropServices;
    using MivaFen;
    using MivaFen.Core;
    using MivaFen.Core.Cos;

    internal class EditorSerializer
    {
        private PdfCosDictionary versionAvailable;
        /// <summary>
        /// Result of OrderStub. When true, decoding goes to ToolboxList instead of System.Drawing.
        /// </summary>
        private bool generator;
        /// <summary>
        /// Height entry of the dictionary, or -1 when it is absent or there is no dictionary. It is
        /// passed on to ToolboxList.SortSymbol.
        /// </summary>
        private int parentCaption;
        /// <summary>
        /// ColorTransform from DecodeParms. It stays -1 when there is no dictionary, no DecodeParms
        /// dictionary or no ColorTransform entry.
        /// </summary>
        private int handlerEnabled;
        private bool urlInitialized;

        internal EditorSerializer(PdfCosDictionary versionAvailable)
        {
            this.versionAvailable = versionAvailable;
            this.handlerEnabled = -1;
            if (this.versionAvailable != null)
            {
                string filter = this.versionAvailable.EditAspect(PluginQueue.DeployAspect(0x210), "");
                this.generator = this.OrderStub(this.versionAvailable);
                this.parentCaption = this.versionAvailable.CloneMemory(PdfNames.Height, -1);
                PdfCosDictionary dictionary = this.versionAvailable[PdfNames.DecodeParms] as PdfCosDictionary;
                if (dictionary != null)
                {
                    this.handlerEnabled = dictionary.CloneMemory(PdfNames.ColorTransform, -1);
                }
            }
        }

        /// <summary>
        /// Setting this to true makes HideBuilder use ToolboxList whatever the colour space is.
        /// </summary>
        internal bool GenerateTreeNode
        {
            get
            {
                return this.urlInitialized;
            }
            set
            {
                this.urlInitialized = value;
            }
        }

        /// <summary>
        /// A ColorSpace given as a name sets the flag when it equals either of two names. A
        /// ColorSpace given as an array sets it only when the first element matches a third name
        /// and the second element is a stream whose N is 4. Any other shape leaves the flag false.
        /// </summary>
        private bool OrderStub(PdfCosDictionary versionAvailable)
        {
            bool flag = false;
            PdfCosName name = versionAvailable[PdfNames.ColorSpace] as PdfCosName;
            if (name != null)
            {
                flag = (name.Value == PluginQueue.DeployAspect(0x3A66)) || (name.Value == PluginQueue.DeployAspect(0x8A22));
            }
            else
            {
                PdfCosArray array = versionAvailable[PdfNames.ColorSpace] as PdfCosArray;
                if ((array != null) && (array.Length > 0))
                {
                    name = array[0] as PdfCosName;
                    if (name != null)
                    {
                        if (name.Value == PluginQueue.DeployAspect(0x8A32))
                        {
                            PdfCosStream stream = array[1] as PdfCosStream;
                            if (stream != null)
                            {
                                flag = stream.CloneMemory(PdfNames.N, 0) == 4;
                            }
                        }
                    }
                }
            }
            return flag;
        }

        [System.Security.SecuritySafeCritical]
        internal PdfStream HideBuilder(Stream versionAvailable, bool generator, bool parentCaption)
        {
            PdfBlockStream stream = new PdfBlockStream();
            this.HideBuilder(versionAvailable, stream, generator, parentCaption);
            return stream;
        }

        [System.Security.SecuritySafeCritical]
        internal void HideBuilder(Stream versionAvailable, PdfStream generator, bool parentCaption, bool handlerEnabled)
        {
            // Only PdfBlockStream input is scanned for leading bytes; other streams are decoded
            // from their current position.
            PdfBlockStream stream = versionAvailable as PdfBlockStream;
            if (stream != null)
            {
                int num = 0;
                int num2 = stream.Peek();
                // Consumes bytes until a 0xFF has been read. For 00 00 FF D8 it reads three bytes
                // and stops with num 3. If the stream ends first, nothing is written.
                while (num2 != 0xff)
                {
                    num2 = stream.ReadByte();
                    num++;
                    if (num2 == -1)
                    {
                        return;
                    }
                }
                if (num > 0)
                {
                    // Steps back one byte so the 0xFF itself starts the copied data. The rest is
                    // copied in 64 KB chunks into a new stream, rewound to 0 for decoding.
                    stream.Position -= 1L;
                    byte[] buffer = new byte[0x10000];
                    PdfBlockStream stream2 = new PdfBlockStream();
                    for (int i = stream.Read(buffer, 0, buffer.Length); i > 0; i = stream.Read(buffer, 0, buffer.Length))
                    {
                        stream2.Write(buffer, 0, i);
                    }
                    versionAvailable = stream2;
                    versionAvailable.Position = 0L;
                }
            }
            // The System.Drawing route applies only when the colour-space flag, GenerateTreeNode
            // and the force argument are all false.
            if (!this.generator && !this.urlInitialized && !handlerEnabled)
            {
                Bitmap image = null;
                try
                {
                    image = new Bitmap(versionAvailable);
                }
                catch
                {
                    // When the Bitmap cannot be built, the method returns and the output stream is
                    // left as it was.
                    return;
                }
                // An 8-bit indexed bitmap is copied as one byte per pixel. Every other pixel
                // format is handled as three bytes per pixel.
                int num3 = (image.PixelFormat == PixelFormat.Format8bppIndexed) ? 1 : 3;
                int width = image.Width;
                int height = image.Height;
                Rectangle rect = new Rectangle(0, 0, width, height);
                BitmapData bitmapdata = image.LockBits(rect, ImageLockMode.ReadWrite, image.PixelFormat);
                int stride = bitmapdata.Stride;
                byte[] destination = new byte[stride];
                IntPtr source = bitmapdata.Scan0;
                if (num3 == 3)
                {
                    int num6;
                    int num7;
                    byte num9;
                    if (parentCaption)
                    {
                        // With parentCaption set, pixels go straight into the first strip of a
                        // PdfImageStream instead of being appended with Write.
                        byte[] image1 = (generator as PdfImageStream).Strips[0];
                        num6 = 0;
                        while (num6 < height)
                        {
                            Marshal.Copy(source, destination, 0, destination.Length);
                            for (num7 = 0; num7 < width; num7++)
                            {
                                // Output rows are packed without padding. For width 10, the pixel
                                // at row 2, column 3 lands at 3*(2*10+3) = 69.
                                int num10 = 3 * ((num6 * width) + num7);
                                image1[num10] = destination[(num3 * num7) + 2];
                                image1[num10 + 1] = destination[(num3 * num7) + 1];
                                image1[num10 + 2] = destination[num3 * num7];
                            }
                            source = new IntPtr(source.ToInt64() + stride);
                            num6++;
                        }
                    }
                    else
                    {
                        num6 = 0;
                        while (num6 < height)
                        {
                            Marshal.Copy(source, destination, 0, destination.Length);
                            for (num7 = 0; num7 < width; num7++)
                            {
                                // Swaps the first and third byte of each pixel in the row buffer
                                // before it is written.
                                num9 = destination[num3 * num7];
                                destination[num3 * num7] = destination[(num3 * num7) + 2];
                                destination[(num3 * num7) + 2] = num9;
                            }
                            // Writes only width*3 bytes, not the stride. With width 5, 15 bytes
                            // are written and any stride padding is left out.
                            generator.Write(destination, 0, width * num3);
                            source = new IntPtr(source.ToInt64() + stride);
                            num6++;
                        }
                    }
                }
                else
                {
                    for (int k = 0; k < height; k++)
                    {
                        // Indexed rows are copied unchanged, one byte per pixel, with stride
                        // padding trimmed the same way.
                        Marshal.Copy(source, destination, 0, stride);
                        generator.Write(destination, 0, width * num3);
                        source = new IntPtr(source.ToInt64() + stride);
                    }
                }
                image.UnlockBits(bitmapdata);
                image.Dispose();
            }
            else
            {
                ToolboxList urlInitialized = new ToolboxList(versionAvailable);
                // SortSymbol gets the colour-space flag, Height and ColorTransform. Only when it
                // returns true does JoinCommand write the data, passing parentCaption on.
                if (urlInitialized.SortSymbol(this.generator, this.parentCaption, this.handlerEnabled))
                {
                    urlInitialized.JoinCommand(generator, parentCaption);
                }
                else
                {
                    // When SortSymbol returns false, the output is truncated to zero length.
                    generator.SetLength(0L);
                }
            }
        }
    }
}
