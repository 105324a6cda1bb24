/*
 * Reads JPEG 2000 images with the BitMiracle.Jpeg2k library, setting a license before each open.
 * OrderPartition opens the stream only to report the width, height and component count, in that
 * order, through its length, w and h outputs. The NavigateXmlFile overloads decode the pixels into
 * a CommandQueue and re-create its storage when the image size differs from the caller's. They
 * then interleave the component samples pixel by pixel into one byte array.
 */
using System;
using System.IO;

using BitMiracle.Jpeg2k;

namespace MivaFen.Inspector
{
    internal class PluginContext
    {
        public PluginContext()
        {
        }

        internal void OrderPartition(Stream input, out int length, out int w, out int h)
        {
            LicenseManager.SetLicense(IconConverterContextEditor.NavigateXmlFile(553694), IconConverterContextEditor.NavigateXmlFile(553753));

            J2kImage decoder = new J2kImage(input);
            try
            {
                J2kDecodingOptions rm = new J2kDecodingOptions();
                rm.UpsampleComponents = PaneManagerContextEditor.SaveLine(1855429) != 0;

                length = decoder.Width;
                w = decoder.Height;
                h = decoder.ComponentsInfo.Count;
            }
            finally
            {
                if(null != decoder)
                {
                    ((IDisposable)decoder).Dispose();
                }
            }
        }

        internal CommandQueue NavigateXmlFile(Stream input, bool isLossless, ref int w, ref int h)
        {
            // w and h come back as the image size when the storage is re-created.
            CommandQueue cs = new CommandQueue(PaneManagerContextEditor.SaveLine(1855433), PaneManagerContextEditor.SaveLine(1855437));
            this.NavigateXmlFile(input, cs, isLossless, ref w, ref h);
            return cs;
        }

        internal void NavigateXmlFile(Stream input, CommandQueue ret, bool isLossless, ref int w, ref int h)
        {
            LicenseManager.SetLicense(IconConverterContextEditor.NavigateXmlFile(553796), IconConverterContextEditor.NavigateXmlFile(553753));

            J2kOpenOptions pp = new J2kOpenOptions();
            pp.IgnoreColorInformation = PaneManagerContextEditor.SaveLine(1855441) != 0;
            using (J2kImage decoder = new J2kImage(input, pp))
            {
                J2kDecodingOptions coefs = new J2kDecodingOptions();
                coefs.UpsampleComponents = PaneManagerContextEditor.SaveLine(1855445) != 0;

                // For three color-space cases, and only with isLossless, one specific component
                // count is replaced by another fixed count, so fewer channels may be copied below.
                int components = decoder.ComponentsInfo.Count;
                switch ((int)decoder.ColorSpace - PaneManagerContextEditor.SaveLine(1855449)) // adjust component count accordingly.
                {
                    case 0: if (PaneManagerContextEditor.SaveLine(1855453) == components && isLossless) components = PaneManagerContextEditor.SaveLine(1855457); break;
                    case 4: if (PaneManagerContextEditor.SaveLine(1855461) == components && isLossless) components = PaneManagerContextEditor.SaveLine(1855465); break;
                    case 1: if (PaneManagerContextEditor.SaveLine(1855469) == components && isLossless) components = PaneManagerContextEditor.SaveLine(1855473); break;
                }

                // When the requested size equals the image size, the storage is rebuilt only if
                // ret.Length equals a fixed value; when the sizes differ, a fixed flag decides.
                bool resize = (w == decoder.Width && h == decoder.Height)
                    ? ret.Length == PaneManagerContextEditor.SaveLine(1855477)
                    : PaneManagerContextEditor.SaveLine(1855481) != 0;
                if (resize)
                {
                    w = decoder.Width;
                    h = decoder.Height;

                    // Example: a 100 by 50 image with 3 components gets storage 300 bytes wide and
                    // 50 high, handed to ret from the temporary queue.
                    CommandQueue b = new CommandQueue(w * components, h);
                    ret.ResolveImage(w * components, h, b.ClearResource);
                }

                try
                {
                    J2kImageData image = decoder.Decode(coefs);
                    J2kPixels[] channels = new J2kPixels[components];
                    for (int i = PaneManagerContextEditor.SaveLine(1855485); i < channels.Length; i += PaneManagerContextEditor.SaveLine(1855489))
                    {
                        channels[i] = image.Components[i].GetPixels();
                    }

                    // Each output pixel takes one byte per copied channel, in channel order;
                    // sample values are cast to byte.
                    int width = channels[PaneManagerContextEditor.SaveLine(1855493)].Count;
                    int j = PaneManagerContextEditor.SaveLine(1855497);
                    byte[] ptr = ret.ClearResource[PaneManagerContextEditor.SaveLine(1855501)];
                    for (int n = PaneManagerContextEditor.SaveLine(1855505), i = PaneManagerContextEditor.SaveLine(1855509); i < width; i += PaneManagerContextEditor.SaveLine(1855525))
                    {
                        for (j = PaneManagerContextEditor.SaveLine(1855513); j < channels.Length; j += PaneManagerContextEditor.SaveLine(1855521))
                        {
                            ptr[n] = (byte)channels[j][i];
                            n += PaneManagerContextEditor.SaveLine(1855517);
                        }
                    }
                }
                catch
                {
                }

                // The length is grown to width times height times the image's own component count,
                // which may exceed the adjusted count used above.
                if (ret.Length < (w * h * decoder.ComponentsInfo.Count))
                {
                    ret.SetLength(w * h * decoder.ComponentsInfo.Count);
                }
                ret.Position = PaneManagerContextEditor.SaveLine(1855529);
            }
        }
    }
}
