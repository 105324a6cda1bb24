/*
 * Merges duplicate image XObjects across a document's pages. ConnectActivity handles every XObject
 * stream whose Subtype equals the string from ActivatorEditor.ConnectActivity(13389) and scans the
 * images kept so far. RegisterClient looks for one with matching dimensions, bit depth, colour
 * space or image mask, declared length, raw bytes and SMask; on a match the resource entry is
 * repointed to the kept stream, and otherwise the image is kept under a generated name. XObjects
 * whose Subtype equals the string from ConnectActivity(14802) have their own Resources walked
 * recursively, once each, through a visited set shared across the whole document.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Text;
using System.Linq;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Resources;

namespace MivaFen.Win
{
    internal class EmulatorTable
    {
        internal static void InsertMethod(QueueList lastFont)
        {
            // Lives for one InsertMethod call and is shared by all pages, so an image repeated on
            // two pages ends up as one stream.
            var hashedMembers = new Dictionary<string, PdfCosStream>();
            var processedWrappers = new HashSet<PdfCosDictionaryContainer>();

            var cosPages = lastFont.PrintAddin[PdfNames.Pages] as PdfCosDictionary;

            // Cleared before SortSolution receives the Pages dictionary, so the loop reads only
            // what AddReference holds after that call.
            lastFont.AddReference.Clear();
            
            lastFont.SortSolution(cosPages);

            for (int i = 0; i < lastFont.AddReference.Count; ++i)
            {
                var resources = lastFont.AddReference[i][PdfNames.Resources] as PdfCosDictionary;
                if (resources != null)
                    ConnectActivity(resources, hashedMembers, processedWrappers);
            }
        }

        internal static void InsertMethod(PdfFixedDocument lastFont)
        {
            var hashedMembers = new Dictionary<string, PdfCosStream>();
            var processedWrappers = new HashSet<PdfCosDictionaryContainer>();

            for (int i = 0; i < lastFont.Pages.Count; ++i)
            {
                var resources = lastFont.Pages[i].CosDictionary[PdfNames.Resources] as PdfCosDictionary;
                if (resources != null)
                    ConnectActivity(resources, hashedMembers, processedWrappers);
            }
        }

        private static void ConnectActivity(PdfCosDictionary lastFont, Dictionary<string, PdfCosStream> lastPath, HashSet<PdfCosDictionaryContainer> wrapperCount)
        {
            var objects = lastFont[PdfNames.XObject] as PdfCosDictionary;
            if (objects != null)
            {
                foreach (var o in objects.Keys)
                {
                    // Only streams are considered. An entry that is not a PdfCosStream is left as
                    // it is and is not recursed into.
                    var item = objects[o] as PdfCosStream;
                    if (item != null)
                    {
                        var subtype = item.GetKeyValueAsString(PdfNames.Subtype, "");

                        if (subtype == ActivatorEditor.ConnectActivity(13389))
                        {
                            var found = false;

                            foreach (var s in lastPath)
                            {
                                if (RegisterClient(s.Value, item))
                                {
                                    // The page's resource name keeps its key but now refers to the
                                    // earlier identical image.
                                    objects[o] = s.Value;
                                    found = true;
                                    break;
                                }
                            }

                            if (!found)
                            {
                                // The key is the prefix plus the store size, so the third kept
                                // image gets the prefix followed by 2.
                                lastPath[ActivatorEditor.ConnectActivity(14818) + lastPath.Count] = item;
                            }
                        }

                        if (subtype == ActivatorEditor.ConnectActivity(14802))
                        {

                            var res = item[PdfNames.Resources] as PdfCosDictionary;
                            // Checked before adding, so a shared or self-referencing XObject is
                            // walked only once per InsertMethod call.
                            if (!wrapperCount.Contains(item))
                            {
                                var addToList = wrapperCount.Add(item);

                                if (res != null)
                                    ConnectActivity(res, lastPath, wrapperCount);
                            }
                        }
                    }
                }
            }
        }

        private static bool RegisterClient(PdfCosStream lastFont, PdfCosStream lastPath)
        {
            // Each test of the form a != b || (a == b && a == 0) requires the two values to be
            // equal and non-zero. For example, two images that both report width 0 are treated as
            // different, not as equal.
            var widthFont = lastFont.SplitCommand(PdfNames.Width, 0);
            var widthPath = lastPath.SplitCommand(PdfNames.Width, 0);

            if (widthFont != widthPath || (widthFont == widthPath && widthFont == 0))
                return false;

            var heightFont = lastFont.SplitCommand(PdfNames.Height, 0);
            var heightPath = lastPath.SplitCommand(PdfNames.Height, 0);

            if (heightFont != heightPath || (heightFont == heightPath && heightFont == 0))
                return false;

            var bitsPerComponentFont = lastFont.SplitCommand(PdfNames.BitsPerComponent, 0);
            var bitsPerComponentPath = lastPath.SplitCommand(PdfNames.BitsPerComponent, 0);

            if (bitsPerComponentFont != bitsPerComponentPath || (bitsPerComponentFont == bitsPerComponentPath && bitsPerComponentFont == 0))
                return false;

            {
                // When the colour-space strings differ or are both empty, the images can still
                // match through ImageMask. Both ImageMask strings must be equal and must differ
                // from the default passed to GetKeyValueAsString; otherwise the images are
                // rejected.
                var colorSpaceFont = lastFont.GetKeyValueAsString(PdfNames.ColorSpace, "");
                var colorSpacePath = lastPath.GetKeyValueAsString(PdfNames.ColorSpace, "");

                if (colorSpaceFont != colorSpacePath || (colorSpaceFont == colorSpacePath && colorSpaceFont == ""))
                {
                    var imageMaskFont = lastFont.GetKeyValueAsString(PdfNames.ImageMask, ActivatorEditor.ConnectActivity(14823));
                    var imageMaskPath = lastPath.GetKeyValueAsString(PdfNames.ImageMask, ActivatorEditor.ConnectActivity(14823));

                    if (imageMaskFont != imageMaskPath || (imageMaskFont == imageMaskPath && imageMaskFont == ActivatorEditor.ConnectActivity(14823)))
                        return false;
                }
            }

            {
                // The declared Length is compared before any data is read, and two images that
                // both have length 0 never match.
                var lengthFont = lastFont.SplitCommand(PdfNames.Length, 0);
                var lengthPath = lastPath.SplitCommand(PdfNames.Length, 0);

                if (lengthFont != lengthPath || (lengthFont == lengthPath && lengthFont == 0))
                    return false;
            }

            {
                var streamFont = (PdfBlockStream)lastFont.InternalStream;
                var streamPath = (PdfBlockStream)lastPath.InternalStream;

                // The stored data lengths must agree before the byte loop, because that loop
                // counts down one shared total for both buffers.
                if (streamFont.Length != streamPath.Length)
                    return false;

                // Compare
                {
                    var bytesToCompare = streamFont.Length;
                    var buffA = streamFont.PrintAddin;
                    var buffB = streamPath.PrintAddin;

                    var idx = 0;

                    while (bytesToCompare > 0)
                    {
                        // The data is held as a list of byte blocks, and each pass compares one
                        // block, bounded by the bytes still left. With 10 bytes in blocks of 4,
                        // the passes compare 4, 4 and 2 bytes. buffB is read with the same block
                        // index and offsets as buffA.
                        var compareBytes = (int)Math.Min(bytesToCompare, buffA[idx].Length);

                        for (var i = 0; i < compareBytes; ++i)
                        {
                            if (buffA[idx][i] != buffB[idx][i])
                                return false;
                        }

                        bytesToCompare -= compareBytes;
                        ++idx;
                    }
                }
            }

            {
                // The SMask entries pass only when != reports them equal, for example when both
                // are absent or both are the same stream object.
                var strFont = lastFont[PdfNames.SMask] as PdfCosStream;
                var strPath = lastPath[PdfNames.SMask] as PdfCosStream;

                if (strFont != strPath)
                    return false;
            }

            return true;
        }
    }
}
