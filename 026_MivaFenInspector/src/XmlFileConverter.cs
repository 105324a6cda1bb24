/*
 * Turns an input stream into bytes on an output stream in one of two ways. A DirectoryContext
 * input first has leading bytes skipped, and may be copied into a fresh stream. Then the input is
 * either decoded as a System.Drawing bitmap, with its pixel rows written out, or handed to
 * ToolboxScope, which gates and performs the write. The constructor reads IgnoreGetContents,
 * ClearModule and ClientReady from the AddinHelper. Those fields, with AddBOMInjection, pick the
 * branch and feed ExtractTemplate, so they must be set before EncodingDetection runs.
 */
using System;
using System.IO;

namespace MivaFen.Inspector
{
    partial class XmlFileConverter
    {
        AddinHelper Plugin;
        /// <summary>
        /// Set from ToggleDatabase in the constructor; it forces the bitmap-or-not choice to its
        /// fixed outcome and is passed to ExtractTemplate.
        /// </summary>
        bool IgnoreGetContents;
        int ClientReady;
        int ClearModule;
        /// <summary>
        /// Backing field of AddBOMInjection; it affects only which branch EncodingDetection takes,
        /// not how pixels are written.
        /// </summary>
        bool InvitationForeground;

        internal XmlFileConverter(AddinHelper plugin)
        {
            Plugin = plugin;
            // Assigned first so it keeps this default when the plugin is null or its entry is not
            // an AddinHelper.
            ClientReady = PaneManagerContextEditor.SaveLine(0x1BFFFE);
            if (Plugin != null)
            {
                string name = Plugin.CleanPackage(IconConverterContextEditor.NavigateXmlFile(3019), "");
                IgnoreGetContents = ToggleDatabase(Plugin);
                ClearModule = Plugin.AttachConnection(SelectionLoader.handlerDisposed, PaneManagerContextEditor.SaveLine(0x1C0002));
                // The `as` cast yields null for a missing or non-AddinHelper entry, which skips
                // the override below.
                AddinHelper item = Plugin[SelectionLoader.windowToken] as AddinHelper;
                if (item != null)
                {
                    ClientReady = item.AttachConnection(SelectionLoader.activeMessage, PaneManagerContextEditor.SaveLine(0x1C0006));
                }
            }
        }

        #region BOMInjection
        internal bool AddBOMInjection
        {
            get
            {
                return InvitationForeground;
            }
            set
            {
                InvitationForeground = value;
            }
        }
        #endregion

        #region UnicodeXmlDetection
        /// <summary>
        /// Wraps the other overload with a new DirectoryContext as output and returns it. On the
        /// early-return paths the caller gets it empty. The second bool is passed on as
        /// bAddBOMInjection.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        internal TeltanexManager EncodingDetection(Stream input, bool bIgnoreMissingHeader, bool bWarnIfNoEncodingChange)
        {
            DirectoryContext output = new DirectoryContext();
            EncodingDetection(input, output, bIgnoreMissingHeader, bWarnIfNoEncodingChange);
            return output;
        }

        [System.Security.SecuritySafeCritical]
        internal void EncodingDetection(Stream input, TeltanexManager output, bool bAddBOMInjection, bool bWarnIfNoEncodingChange)
        {
            // Only DirectoryContext inputs get leading bytes skipped; any other stream is read
            // from its current position.
            DirectoryContext memoryStream = input as DirectoryContext;
            if (memoryStream != null)
            {
                // Counts bytes consumed while skipping, and decides below whether the remainder is
                // copied.
                int preambleLength = PaneManagerContextEditor.SaveLine(0x1BFF46);
                int value = memoryStream.Peek();
                // Loops while the result of comparing the current byte with a looked-up value
                // matches another looked-up value; the first test uses Peek, so nothing is
                // consumed unless the loop runs.
                while ((value == PaneManagerContextEditor.SaveLine(0x1BFF52) ? 1 : 0) == PaneManagerContextEditor.SaveLine(0x1BFF56))
                {
                    value = memoryStream.ReadByte();
                    preambleLength += PaneManagerContextEditor.SaveLine(0x1BFF4A);

                    // Returning here leaves output unwritten.
                    if (value == PaneManagerContextEditor.SaveLine(0x1BFF4E))
                    {
                        return;
                    }
                }

                // Steps Position back by a looked-up amount, then copies everything left into a
                // new DirectoryContext in fixed-size chunks; the rest of the method reads from
                // that copy.
                if (preambleLength > PaneManagerContextEditor.SaveLine(0x1BFF5A))
                {
                    memoryStream.Position = memoryStream.Position - PaneManagerContextEditor.SaveLine(0x1BFF5E);
                    byte[] buffer = new byte[PaneManagerContextEditor.SaveLine(0x1BFF62)];
                    DirectoryContext ms = new DirectoryContext();
                    int nRead = memoryStream.Read(buffer, PaneManagerContextEditor.SaveLine(0x1BFF66), buffer.Length);
                    while (nRead > PaneManagerContextEditor.SaveLine(0x1BFF72))
                    {
                        ms.Write(buffer, PaneManagerContextEditor.SaveLine(0x1BFF6A), nRead);
                        nRead = memoryStream.Read(buffer, PaneManagerContextEditor.SaveLine(0x1BFF6E), buffer.Length);
                    }
                    input = ms;
                    input.Position = PaneManagerContextEditor.SaveLine(0x1BFF76);
                }
            }

            // With IgnoreGetContents or AddBOMInjection set, a fixed looked-up value picks the
            // branch; otherwise bWarnIfNoEncodingChange compared with a looked-up value does.
            if ((IgnoreGetContents || InvitationForeground) ? PaneManagerContextEditor.SaveLine(0x1BFF7E) != 0 : (bWarnIfNoEncodingChange ? 1 : 0) == PaneManagerContextEditor.SaveLine(0x1BFF7A))
            {
                System.Drawing.Bitmap bmp = null;
                try
                {
                    bmp = new System.Drawing.Bitmap(input);
                }
                catch
                {
                    // Input that Bitmap cannot decode ends the call silently with output
                    // untouched.
                    return;
                }

                // Despite its name, bits holds bytes per pixel: it is multiplied by 8 to compare
                // with GetPixelFormatSize and used as the per-pixel step bits * i.
                int bits = ((int)bmp.PixelFormat == PaneManagerContextEditor.SaveLine(0x1BFF82)) ? PaneManagerContextEditor.SaveLine(0x1BFF8A) : PaneManagerContextEditor.SaveLine(0x1BFF86);
                int width = bmp.Width;
                int height = bmp.Height;

                var rect = new System.Drawing.Rectangle(PaneManagerContextEditor.SaveLine(0x1BFF8E), PaneManagerContextEditor.SaveLine(0x1BFF92), width, height);
                var lockFormat = bmp.PixelFormat;
                // When the bitmap's own format differs in size from bits * 8, it is locked as
                // 24bpp RGB if bits * 8 is 24, otherwise as 32bpp ARGB. LockBits then converts the
                // pixels to the layout the loops index; for example, bits 3 gives 24 and
                // Format24bppRgb.
                if (System.Drawing.Image.GetPixelFormatSize(lockFormat) != bits * 8)
                {
                    lockFormat = (bits * 8 == System.Drawing.Image.GetPixelFormatSize(System.Drawing.Imaging.PixelFormat.Format24bppRgb)) ? System.Drawing.Imaging.PixelFormat.Format24bppRgb : System.Drawing.Imaging.PixelFormat.Format32bppArgb;
                }
                var data = bmp.LockBits(rect, (System.Drawing.Imaging.ImageLockMode)PaneManagerContextEditor.SaveLine(0x1BFF96), lockFormat);

                int stride = data.Stride;

                // Holds one locked row; stride can exceed width * bits because rows are padded, so
                // later writes stop at width * bits.
                byte[] pixelData = new byte[stride];
                IntPtr pixelRow = data.Scan0;

                if (bits == PaneManagerContextEditor.SaveLine(0x1BFF9A))
                {
                    if (bAddBOMInjection)
                    {
                        // Writes into an array taken from the output's ClearResource rather than
                        // calling Write. Each pixel lands at ofs = k * (idx * width + i); for
                        // example width 10, row 2, column 3 gives k * 23. Three of its bytes are
                        // stored in a reordered sequence.
                        CommandQueue pakk = output as CommandQueue;
                        byte[] outputData = pakk.ClearResource[PaneManagerContextEditor.SaveLine(0x1BFF9E)];
                        int idx = PaneManagerContextEditor.SaveLine(0x1BFFA2);
                        for (; idx < height; idx += PaneManagerContextEditor.SaveLine(0x1BFFC6))
                        {
                            System.Runtime.InteropServices.Marshal.Copy(pixelRow, pixelData, PaneManagerContextEditor.SaveLine(0x1BFFA6), pixelData.Length);

                            for (int i = PaneManagerContextEditor.SaveLine(0x1BFFAA); i < width; i += PaneManagerContextEditor.SaveLine(0x1BFFC2))
                            {
                                int ofs = PaneManagerContextEditor.SaveLine(0x1BFFAE) * (idx * width + i);
                                outputData[ofs] = pixelData[bits * i + PaneManagerContextEditor.SaveLine(0x1BFFB2)];
                                outputData[ofs + PaneManagerContextEditor.SaveLine(0x1BFFB6)] = pixelData[bits * i + PaneManagerContextEditor.SaveLine(0x1BFFBA)];
                                outputData[ofs + PaneManagerContextEditor.SaveLine(0x1BFFBE)] = pixelData[bits * i];
                            }
                            // Steps the raw pointer by stride to reach the next locked row.
                            pixelRow = new System.IntPtr(pixelRow.ToInt64() + stride);
                        }
                    }
                    else
                    {
                        int idx = PaneManagerContextEditor.SaveLine(0x1BFFCA);
                        for (; idx < height; idx += PaneManagerContextEditor.SaveLine(0x1BFFE6))
                        {
                            System.Runtime.InteropServices.Marshal.Copy(pixelRow, pixelData, PaneManagerContextEditor.SaveLine(0x1BFFCE), pixelData.Length);

                            for (int i = PaneManagerContextEditor.SaveLine(0x1BFFD2); i < width; i += PaneManagerContextEditor.SaveLine(0x1BFFDE))
                            {
                                // Swaps the pixel's first byte with another of its bytes in place,
                                // reversing that channel pair before the row is written.
                                byte t = pixelData[bits * i];
                                pixelData[bits * i] = pixelData[bits * i + PaneManagerContextEditor.SaveLine(0x1BFFD6)];
                                pixelData[bits * i + PaneManagerContextEditor.SaveLine(0x1BFFDA)] = t;
                            }
                            // Only width * bits bytes are written, dropping padding; for example,
                            // width 5 at 3 bytes is 15 bytes of a 16-byte stride.
                            output.Write(pixelData, PaneManagerContextEditor.SaveLine(0x1BFFE2), width * bits);
                            pixelRow = new System.IntPtr(pixelRow.ToInt64() + stride);
                        }
                    }
                }
                else
                {
                    int idx = PaneManagerContextEditor.SaveLine(0x1BFFEA);
                    for (; idx < height; idx += PaneManagerContextEditor.SaveLine(0x1BFFF6))
                    {
                        // This branch copies the full stride and writes the pixel bytes without
                        // reordering.
                        System.Runtime.InteropServices.Marshal.Copy(pixelRow, pixelData, PaneManagerContextEditor.SaveLine(0x1BFFEE), stride);
                        output.Write(pixelData, PaneManagerContextEditor.SaveLine(0x1BFFF2), width * bits);
                        pixelRow = new System.IntPtr(pixelRow.ToInt64() + stride);

                    }
                }
                // Releases the locked pixels before disposing; the pointer walk above is only
                // valid while locked.
                bmp.UnlockBits(data);
                bmp.Dispose();
            }
            else
            {
                ToolboxScope rdr = new ToolboxScope(input);

                // ExtractTemplate receives the three constructor-derived settings. When it
                // accepts, OpenQueue writes to output with the bAddBOMInjection flag; otherwise
                // output is cut to a looked-up length.
                if (rdr.ExtractTemplate(IgnoreGetContents, ClearModule, ClientReady))
                {
                    rdr.OpenQueue(output, bAddBOMInjection);
                }
                else
                {
                    output.SetLength(PaneManagerContextEditor.SaveLine(0x1BFFFA));
                }
            }
        }
        #endregion
    }
}
