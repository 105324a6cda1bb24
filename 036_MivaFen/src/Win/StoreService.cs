using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Filters;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
#if PORTABLE
using SystemVector = MivaFen.Utils.Portable.SystemVector;
#else
using SystemVector = System.Security.SecureString;
#endif
using WindowsBitmap = System.Drawing.Bitmap;

namespace MivaFen.Win
{
    internal class StoreService
    {
        private PdfCosDictionary lastFont;
        private bool lastPath;
        private int wrapperCount;
        private int propStoreHeader;
        private bool handlerHandle;

        internal StoreService(PdfCosDictionary lastFont)
        {
            this.lastFont = lastFont;
            propStoreHeader = -1;
            if (this.lastFont != null)
            {
                this.lastFont.ClearEditor(ActivatorEditor.ConnectActivity(528), "");
                lastPath = GenerateToolbar(this.lastFont);
                wrapperCount = this.lastFont.SplitCommand(PdfNames.Height, -1);
                var decodeParms = this.lastFont[PdfNames.DecodeParms] as PdfCosDictionary;
                if (decodeParms != null)
                {
                    propStoreHeader = decodeParms.SplitCommand(PdfNames.ColorTransform, -1);
                }
            }
        }

        internal bool DisconnectMemory
        {
            get
            {
                return handlerHandle;
            }
            set
            {
                handlerHandle = value;
            }
        }

        private bool GenerateToolbar(PdfCosDictionary lastFont)
        {
            bool lastPath = false;
            var wrapperCount = lastFont[PdfNames.ColorSpace] as PdfCosName;
            if (wrapperCount != null)
            {
                lastPath = wrapperCount.Value == ActivatorEditor.ConnectActivity(14950) || wrapperCount.Value == ActivatorEditor.ConnectActivity(35362);
            }
            else
            {
                var handlerHandle = lastFont[PdfNames.ColorSpace] as PdfCosArray;
                if (handlerHandle != null)
                {
                    if (handlerHandle.Length > 0)
                    {
                        wrapperCount = handlerHandle[0] as PdfCosName;
                        if (wrapperCount != null)
                        {
                            if (wrapperCount.Value == ActivatorEditor.ConnectActivity(35378))
                            {
                                var rootUrl = handlerHandle[1] as PdfCosStream;
                                if (rootUrl != null)
                                {
                                    lastPath = rootUrl.SplitCommand(PdfNames.N, 0) == 4;
                                }
                            }
                        }
                    }
                }
            }
            return lastPath;
        }

        [System.Security.SecuritySafeCritical]
        internal PdfStream FindTemplate(Stream lastFont, bool lastPath, bool wrapperCount)
        {
            PdfBlockStream lastFontStream = new PdfBlockStream();
            FindTemplate(lastFont, lastFontStream, lastPath, wrapperCount);
            return lastFontStream;
        }

        [System.Security.SecuritySafeCritical]
        internal void FindTemplate(Stream lastFont, PdfStream lastPath, bool wrapperCount, bool propStoreHeader)
        {
            PdfBlockStream lastFontBlockStream = lastFont as PdfBlockStream;
            if (lastFontBlockStream != null)
            {
                int lastFontJpegHeaderSize = 0;
                int lastFontJpegHeader = lastFontBlockStream.Peek();
                while (lastFontJpegHeader != 0xFF)
                {
                    lastFontJpegHeader = lastFontBlockStream.ReadByte();
                    lastFontJpegHeaderSize++;
                    if (lastFontJpegHeader == -1)
                    {
                        return;
                    }
                }
                if (lastFontJpegHeaderSize > 0)
                {
                    lastFontBlockStream.Position = lastFontBlockStream.Position - 1;
                    byte[] lastFontJpegData = new byte[0x10000];
                    PdfBlockStream lastFontJpegStream = new PdfBlockStream();
                    int lastFontBytesRead = lastFontBlockStream.Read(lastFontJpegData, 0, lastFontJpegData.Length);
                    while (lastFontBytesRead > 0)
                    {
                        lastFontJpegStream.Write(lastFontJpegData, 0, lastFontBytesRead);
                        lastFontBytesRead = lastFontBlockStream.Read(lastFontJpegData, 0, lastFontJpegData.Length);
                    }
                    lastFont = lastFontJpegStream;
                    lastFont.Position = 0;
                }
            }

            if (!this.lastPath && !handlerHandle && !propStoreHeader)
            {
                WindowsBitmap lastFontBitmap = null;
                try
                {
                    lastFontBitmap = new WindowsBitmap(lastFont);
                }
                catch
                {
                    return;
                }

                int lastFontBitmapChannels = lastFontBitmap.PixelFormat == PixelFormat.Format8bppIndexed ? 1 : 3;
                int lastFontBitmapWidth = lastFontBitmap.Width;
                int lastFontBitmapHeight = lastFontBitmap.Height;
                Rectangle lastFontBitmapRectangle = new Rectangle(0, 0, lastFontBitmapWidth, lastFontBitmapHeight);
                BitmapData lastFontBitmapData = lastFontBitmap.LockBits(lastFontBitmapRectangle, ImageLockMode.ReadWrite, lastFontBitmap.PixelFormat);
                int lastFontBitmapStride = lastFontBitmapData.Stride;
                var lastFontBitmapPixelRow = new byte[lastFontBitmapStride];
                var lastFontBitmapScan0 = lastFontBitmapData.Scan0;
                if (lastFontBitmapChannels == 3)
                {
                    if (wrapperCount)
                    {
                        byte[] lastFontPixelBuffer = (lastPath as PdfImageStream).Strips[0];

                        for (int lastFontY = 0; lastFontY < lastFontBitmapHeight; lastFontY++)
                        {
                            Marshal.Copy(lastFontBitmapScan0, lastFontBitmapPixelRow, 0, lastFontBitmapPixelRow.Length);
                            for (int lastFontX = 0; lastFontX < lastFontBitmapWidth; lastFontX++)
                            {
                                int lastFontBufferPos = 3 * (lastFontY * lastFontBitmapWidth + lastFontX);
                                lastFontPixelBuffer[lastFontBufferPos] = lastFontBitmapPixelRow[lastFontBitmapChannels * lastFontX + 2];
                                lastFontPixelBuffer[lastFontBufferPos + 1] = lastFontBitmapPixelRow[lastFontBitmapChannels * lastFontX + 1];
                                lastFontPixelBuffer[lastFontBufferPos + 2] = lastFontBitmapPixelRow[lastFontBitmapChannels * lastFontX];
                            }
                            lastFontBitmapScan0 = new IntPtr(lastFontBitmapScan0.ToInt64() + lastFontBitmapStride);
                        }
                    }
                    else
                    {
                        for (int lastFontY = 0; lastFontY < lastFontBitmapHeight; lastFontY++)
                        {
                            Marshal.Copy(lastFontBitmapScan0, lastFontBitmapPixelRow, 0, lastFontBitmapPixelRow.Length);
                            for (int lastFontX = 0; lastFontX < lastFontBitmapWidth; lastFontX++)
                            {
                                byte lastFontTemp = lastFontBitmapPixelRow[lastFontBitmapChannels * lastFontX];
                                lastFontBitmapPixelRow[lastFontBitmapChannels * lastFontX] = lastFontBitmapPixelRow[lastFontBitmapChannels * lastFontX + 2];
                                lastFontBitmapPixelRow[lastFontBitmapChannels * lastFontX + 2] = lastFontTemp;
                            }
                            lastPath.Write(lastFontBitmapPixelRow, 0, lastFontBitmapWidth * lastFontBitmapChannels);
                            lastFontBitmapScan0 = new IntPtr(lastFontBitmapScan0.ToInt64() + lastFontBitmapStride);
                        }
                    }
                }
                else
                {
                    for (int lastFontY = 0; lastFontY < lastFontBitmapHeight; lastFontY++)
                    {
                        Marshal.Copy(lastFontBitmapScan0, lastFontBitmapPixelRow, 0, lastFontBitmapStride);
                        lastPath.Write(lastFontBitmapPixelRow, 0, lastFontBitmapWidth * lastFontBitmapChannels);
                        lastFontBitmapScan0 = new IntPtr(lastFontBitmapScan0.ToInt64() + lastFontBitmapStride);
                    }
                }

                lastFontBitmap.UnlockBits(lastFontBitmapData);
                lastFontBitmap.Dispose();
            }
            else
            {
                PluginStack lastFontScanner = new PluginStack(lastFont);
                if (lastFontScanner.ExtractCommand(this.lastPath, this.wrapperCount, this.propStoreHeader))
                {
                    lastFontScanner.UnregisterDomain(lastPath, wrapperCount);
                }
                else
                {
                    lastPath.SetLength(0L);
                }
            }
        }
    }
}
