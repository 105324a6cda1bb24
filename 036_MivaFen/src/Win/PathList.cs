/*
 * Deduplicates equal XObject streams across a PDF by walking every page's resource dictionary.
 * Within each resource dictionary, a stream that matches one already seen is replaced by a
 * reference to that earlier stream object. Both AllocateTextFile overloads gather pages
 * differently but pass one map of kept streams and one set of visited forms through all pages, so
 * a match can come from any earlier page. MergeImages handles one resource dictionary and recurses
 * into nested form resources. AreImagesEqual decides equality from dictionary entries first and
 * then from the raw stream bytes.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
    internal class PathList
    {
        internal PathList()
        {
        }

        internal static void AllocateTextFile(ToolbarDesigner document)
        {
            Dictionary<string, PdfCosStream> imageDictionary = new Dictionary<string, PdfCosStream>();
            HashSet<PdfCosDictionaryContainer> visitedForms = new HashSet<PdfCosDictionaryContainer>();
            PdfCosDictionary pages = document.InsertEditor[PdfNames.Pages] as PdfCosDictionary;
            // The queue is cleared before TestPage refills it from the page tree, so entries from
            // an earlier call are not processed again. The loop then reads the queue's count as it
            // stands after TestPage.
            document.BatchBuildQueue.Clear();
            document.TestPage(pages);
            for (int i = 0; i < document.BatchBuildQueue.Count; ++i)
            {
                PdfCosDictionary resources = document.BatchBuildQueue[i][PdfNames.Resources] as PdfCosDictionary;
                if (resources != null)
                    PathList.MergeImages(resources, imageDictionary, visitedForms);
            }
        }

        internal static void AllocateTextFile(PdfFixedDocument document)
        {
            Dictionary<string, PdfCosStream> imageDictionary = new Dictionary<string, PdfCosStream>();
            HashSet<PdfCosDictionaryContainer> visitedForms = new HashSet<PdfCosDictionaryContainer>();
            for (int i = 0; i < document.Pages.Count; ++i)
            {
                PdfCosDictionary resources = document.Pages[i].CosDictionary[PdfNames.Resources] as PdfCosDictionary;
                if (resources != null)
                    PathList.MergeImages(resources, imageDictionary, visitedForms);
            }
        }

        /// <summary>
        /// A stream whose Subtype equals RebuildEmulator(13389) is compared against every stream
        /// kept so far in a linear scan, and the first match replaces this entry. A stream whose
        /// Subtype equals RebuildEmulator(14802) has its own Resources searched with the same
        /// shared map and visited set.
        /// </summary>
        private static void MergeImages(PdfCosDictionary resources, Dictionary<string, PdfCosStream> images, HashSet<PdfCosDictionaryContainer> visitedForms)
        {
            PdfCosDictionary xObjects = resources[PdfNames.XObject] as PdfCosDictionary;
            if (xObjects != null)
            {
                foreach (string key in xObjects.Keys)
                {
                    PdfCosStream pdfCosStream = xObjects[key] as PdfCosStream;
                    if (pdfCosStream != null)
                    {
                        string subtype = pdfCosStream.GetKeyValueAsString(PdfNames.Subtype, "");
                        if (subtype == TreeNodeStream.RebuildEmulator(13389))
                        {
                            bool found = false;
                            foreach (KeyValuePair<string, PdfCosStream> keyValuePair in images)
                            {
                                if (PathList.AreImagesEqual(keyValuePair.Value, pdfCosStream))
                                {
                                    xObjects[key] = (PdfCosObject)keyValuePair.Value;
                                    found = true;
                                    break;
                                }
                            }
                            if (!found)
                                images[TreeNodeStream.RebuildEmulator(14818) + images.Count.ToString()] = pdfCosStream;
                        }
                        if (subtype == TreeNodeStream.RebuildEmulator(14802))
                        {
                            PdfCosDictionary formResources = pdfCosStream[PdfNames.Resources] as PdfCosDictionary;
                            // A form is searched only once even when several pages reach it, and a
                            // form listed among its own XObjects does not recurse endlessly.
                            if (!visitedForms.Contains(pdfCosStream))
                            {
                                visitedForms.Add(pdfCosStream);
                                if (formResources != null)
                                    PathList.MergeImages(formResources, images, visitedForms);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Width, Height, BitsPerComponent and Length must each match and be nonzero, and a missing
        /// entry reads as 0. A stream lacking any of them therefore never matches.
        /// </summary>
        private static bool AreImagesEqual(PdfCosStream firstImage, PdfCosStream secondImage)
        {
            int firstWidth = firstImage.AttachCondition(PdfNames.Width, 0);
            int secondWidth = secondImage.AttachCondition(PdfNames.Width, 0);
            if (firstWidth != secondWidth || firstWidth == secondWidth && firstWidth == 0)
                return false;
            int firstHeight = firstImage.AttachCondition(PdfNames.Height, 0);
            int secondHeight = secondImage.AttachCondition(PdfNames.Height, 0);
            if (firstHeight != secondHeight || firstHeight == secondHeight && firstHeight == 0)
                return false;
            int firstBits = firstImage.AttachCondition(PdfNames.BitsPerComponent, 0);
            int secondBits = secondImage.AttachCondition(PdfNames.BitsPerComponent, 0);
            if (firstBits != secondBits || firstBits == secondBits && firstBits == 0)
                return false;
            string firstColorSpace = firstImage.GetKeyValueAsString(PdfNames.ColorSpace, "");
            string secondColorSpace = secondImage.GetKeyValueAsString(PdfNames.ColorSpace, "");
            // When the ColorSpace strings differ or are both empty, the streams can still match
            // only if both carry the same ImageMask value. That value must differ from the
            // RebuildEmulator(14823) default used when ImageMask is missing.
            if (firstColorSpace != secondColorSpace || firstColorSpace == secondColorSpace && firstColorSpace == "")
            {
                string firstImageMask = firstImage.GetKeyValueAsString(PdfNames.ImageMask, TreeNodeStream.RebuildEmulator(14823));
                string secondImageMask = secondImage.GetKeyValueAsString(PdfNames.ImageMask, TreeNodeStream.RebuildEmulator(14823));
                if (firstImageMask != secondImageMask || firstImageMask == secondImageMask && firstImageMask == TreeNodeStream.RebuildEmulator(14823))
                    return false;
            }
            int firstLength = firstImage.AttachCondition(PdfNames.Length, 0);
            int secondLength = secondImage.AttachCondition(PdfNames.Length, 0);
            if (firstLength != secondLength || firstLength == secondLength && firstLength == 0)
                return false;
            PdfBlockStream pdfBlockStream1 = (PdfBlockStream)firstImage.InternalStream;
            PdfBlockStream pdfBlockStream2 = (PdfBlockStream)secondImage.InternalStream;
            if (pdfBlockStream1.Length != pdfBlockStream2.Length)
                return false;
            long length = pdfBlockStream1.Length;
            List<byte[]> firstBlocks = pdfBlockStream1.InsertEditor;
            List<byte[]> secondBlocks = pdfBlockStream2.InsertEditor;
            // Walks the first stream's blocks and reads the second stream's blocks at the same
            // indexes, stopping once the shared length is used up. With a length of 10 and 8-byte
            // blocks, block 0 compares 8 bytes and block 1 compares the remaining 2.
            for (int blockIndex = 0; length > 0L; ++blockIndex)
            {
                int count = (int)Math.Min(length, (long)firstBlocks[blockIndex].Length);
                for (int byteIndex = 0; byteIndex < count; ++byteIndex)
                {
                    if (firstBlocks[blockIndex][byteIndex] != secondBlocks[blockIndex][byteIndex])
                        return false;
                }
                length -= count;
            }
            // SMask entries are compared with !=, so two streams that both lack an SMask pass this
            // check.
            if (firstImage[PdfNames.SMask] as PdfCosStream != secondImage[PdfNames.SMask] as PdfCosStream)
                return false;
            return true;
        }
    }
}
