/*
 * Finds image XObjects with identical content and points every duplicate resource entry at the
 * first such image. Both QuoteAction overloads give SearchEditor one table of recorded images and
 * one visited set for the whole call, so images are merged across pages and forms. SearchEditor
 * scans each XObject dictionary and replaces an image with the first recorded image that SortAddin
 * accepts; otherwise it records the image. It recurses into each form's resources once. SortAddin
 * checks image attributes first and compares the stored bytes only after those pass.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Wpf
{
    internal class PluginEventArgs
    {
        internal PluginEventArgs()
        {
        }

        /// <summary>
        /// After the clear, PrintDrive rebuilds SplitSelection from the Pages dictionary, and the
        /// loop handles the pages it then holds.
        /// </summary>
        internal static void QuoteAction(WindowCollection logPosition)
        {
            Dictionary<string, PdfCosStream> closeClick = new Dictionary<string, PdfCosStream>();
            HashSet<PdfCosDictionaryContainer> pathHeader = new HashSet<PdfCosDictionaryContainer>();

            PdfCosDictionary pagesDictionary = logPosition.SavePlugin[PdfNames.Pages] as PdfCosDictionary;

            logPosition.SplitSelection.Clear();
            logPosition.PrintDrive(pagesDictionary);

            for (int i = 0; i < logPosition.SplitSelection.Count; i++)
            {
                PdfCosDictionary resourcesDictionary = logPosition.SplitSelection[i][PdfNames.Resources] as PdfCosDictionary;
                if (resourcesDictionary != null)
                {
                    SearchEditor(resourcesDictionary, closeClick, pathHeader);
                }
            }
        }

        internal static void QuoteAction(PdfFixedDocument logPosition)
        {
            Dictionary<string, PdfCosStream> closeClick = new Dictionary<string, PdfCosStream>();
            HashSet<PdfCosDictionaryContainer> pathHeader = new HashSet<PdfCosDictionaryContainer>();

            for (int i = 0; i < logPosition.Pages.Count; i++)
            {
                PdfCosDictionary resourcesDictionary = logPosition.Pages[i].CosDictionary[PdfNames.Resources] as PdfCosDictionary;
                if (resourcesDictionary != null)
                {
                    SearchEditor(resourcesDictionary, closeClick, pathHeader);
                }
            }
        }

        #region Helper Methods

        private static void SearchEditor(PdfCosDictionary logPosition, Dictionary<string, PdfCosStream> closeClick, HashSet<PdfCosDictionaryContainer> pathHeader)
        {
            PdfCosDictionary resourceDictionary = logPosition[PdfNames.XObject] as PdfCosDictionary;
            if (resourceDictionary != null)
            {
                foreach (string key in resourceDictionary.Keys)
                {
                    PdfCosStream stream = resourceDictionary[key] as PdfCosStream;
                    if (stream != null)
                    {
                        string subtype = stream.GetKeyValueAsString(PdfNames.Subtype, "");

                        if (subtype == "Image")
                        {
                            bool exist = false;
                            // Each image is tested against every recorded image in turn, so the
                            // work grows with the square of the number of distinct images. The
                            // first match wins, and the keys Swap0, Swap1 and so on only keep
                            // table entries apart.
                            foreach (KeyValuePair<string, PdfCosStream> item in closeClick)
                            {
                                if (SortAddin(item.Value, stream))
                                {
                                    resourceDictionary[key] = item.Value;
                                    exist = true;
                                    break;
                                }
                            }

                            if (!exist)
                            {
                                closeClick["Swap" + closeClick.Count.ToString()] = stream;
                            }
                        }

                        if (subtype == "Form")
                        {
                            PdfCosDictionary resDictionary = stream[PdfNames.Resources] as PdfCosDictionary;

                            // A form is marked visited before its resources are scanned, so forms
                            // that are shared or that reference themselves are walked once.
                            if (!pathHeader.Contains(stream))
                            {
                                pathHeader.Add(stream);
                                if (resDictionary != null)
                                {
                                    SearchEditor(resDictionary, closeClick, pathHeader);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Width, Height, BitsPerComponent and Length must each be equal on both sides. They must
        /// also not equal the 0 passed as the fallback to GenerateIcon.
        /// </summary>
        private static bool SortAddin(PdfCosStream logPosition, PdfCosStream managerInitialized)
        {
            int width1 = logPosition.GenerateIcon(PdfNames.Width, 0);
            int width2 = managerInitialized.GenerateIcon(PdfNames.Width, 0);

            if (width1 != width2 || (width1 == width2 && width1 == 0))
            {
                return false;
            }

            int height1 = logPosition.GenerateIcon(PdfNames.Height, 0);
            int height2 = managerInitialized.GenerateIcon(PdfNames.Height, 0);

            if (height1 != height2 || (height1 == height2 && height1 == 0))
            {
                return false;
            }

            int bpc1 = logPosition.GenerateIcon(PdfNames.BitsPerComponent, 0);
            int bpc2 = managerInitialized.GenerateIcon(PdfNames.BitsPerComponent, 0);

            if (bpc1 != bpc2 || (bpc1 == bpc2 && bpc1 == 0))
            {
                return false;
            }

            string colorspace1 = logPosition.GetKeyValueAsString(PdfNames.ColorSpace, "");
            string colorspace2 = managerInitialized.GetKeyValueAsString(PdfNames.ColorSpace, "");
            // When the ColorSpace strings differ or are both empty, the images can still match if
            // ImageMask is equal on both and not "false". This lets two stencil masks without a
            // colour space pass.
            if (colorspace1 != colorspace2 || (colorspace1 == colorspace2 && colorspace1 == ""))
            {
                string mask1 = logPosition.GetKeyValueAsString(PdfNames.ImageMask, "false");
                string mask2 = managerInitialized.GetKeyValueAsString(PdfNames.ImageMask, "false");

                if (mask1 != mask2 || (mask1 == mask2 && mask1 == "false"))
                {
                    return false;
                }
            }

            int length1 = logPosition.GenerateIcon(PdfNames.Length, 0);
            int length2 = managerInitialized.GenerateIcon(PdfNames.Length, 0);

            if (length1 != length2 || (length1 == length2 && length1 == 0))
            {
                return false;
            }

            // The data of both streams must be PdfBlockStream. The two byte lists are walked using
            // the same chunk indexes, and each step compares min(remaining, chunk length) bytes.
            // With 10000 bytes in chunks of 4096, the steps compare 4096, 4096 and 1808 bytes.
            PdfBlockStream buffer1 = (PdfBlockStream)logPosition.InternalStream;
            PdfBlockStream buffer2 = (PdfBlockStream)managerInitialized.InternalStream;

            if (buffer1.Length != buffer2.Length)
            {
                return false;
            }

            long p = buffer1.Length;
            List<byte[]> list1 = buffer1.ToggleToolbar;
            List<byte[]> list2 = buffer2.ToggleToolbar;
            int iBuffer = 0;
            int bytesCount;

            while (p > 0)
            {
                bytesCount = (int)System.Math.Min(p, list1[iBuffer].Length);

                for (int i = 0; i < bytesCount; i++)
                {
                    if (list1[iBuffer][i] != list2[iBuffer][i])
                    {
                        return false;
                    }
                }

                p -= bytesCount;
                iBuffer++;
            }

            // SMask entries are compared with != rather than by content. Unless that operator is
            // overloaded, both images need the same mask stream object, or neither may have a
            // stream.
            PdfCosStream mask_1 = logPosition[PdfNames.SMask] as PdfCosStream;
            PdfCosStream mask_2 = managerInitialized[PdfNames.SMask] as PdfCosStream;

            if (mask_1 != mask_2)
            {
                return false;
            }

            return true;
        }

        #endregion Helper Methods
    }
}
