/*
 * Makes identical image XObject streams share one stream object across a document. Both
 * BatchBuildTeltanex overloads collect the Resources of each page dictionary, one from the Pages
 * of a PdfFixedDocument and the other from the ClearControl list of an AssistantInvoker. They pass
 * these to ShareIdenticalImages with one cache of unique streams and one set of visited forms,
 * both kept for the whole pass. AreImagesEqual decides each match, checking dictionary entries
 * first and the stream bytes last.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Mono
{
    internal class DatabaseStack
    {
        internal DatabaseStack()
        {

        }

        /// <summary>
        /// Clones same images (XObjects). If XObject data is same it will load resources from first XObject instance instead of loading new resources.
        /// </summary>
        internal static void BatchBuildTeltanex(AssistantInvoker document)
        {
            Dictionary<string, PdfCosStream> uniqueImages = new Dictionary<string, PdfCosStream>();
            HashSet<PdfCosDictionaryContainer> visitedForms = new HashSet<PdfCosDictionaryContainer>();

            PdfCosDictionary pagesDictionary = document.SaveMenu[PdfNames.Pages] as PdfCosDictionary;

            // ClearControl is emptied before ClearServer runs on the Pages dictionary, so the loop
            // below sees only entries that ClearServer adds.
            document.ClearControl.Clear();
            document.ClearServer(pagesDictionary);

            for (int i = 0; i < document.ClearControl.Count; i++)
            {
                PdfCosDictionary resources = document.ClearControl[i][PdfNames.Resources] as PdfCosDictionary;

                if (resources != null)
                {
                    ShareIdenticalImages(resources, uniqueImages, visitedForms);
                }
            }
        }

        internal static void BatchBuildTeltanex(PdfFixedDocument document)
        {
            Dictionary<string, PdfCosStream> uniqueImages = new Dictionary<string, PdfCosStream>();
            HashSet<PdfCosDictionaryContainer> visitedForms = new HashSet<PdfCosDictionaryContainer>();

            for (int i = 0; i < document.Pages.Count; i++)
            {
                PdfCosDictionary resources = document.Pages[i].CosDictionary[PdfNames.Resources] as PdfCosDictionary;

                if (resources != null)
                {
                    ShareIdenticalImages(resources, uniqueImages, visitedForms);
                }
            }
        }


        /// <summary>
        /// Because uniqueImages and visitedForms are shared by every call in one pass, an image can
        /// match a stream found on any earlier page or form.
        /// </summary>
        private static void ShareIdenticalImages(PdfCosDictionary resources, Dictionary<string, PdfCosStream> uniqueImages, HashSet<PdfCosDictionaryContainer> visitedForms)
        {
            PdfCosDictionary resourceList = resources[PdfNames.XObject] as PdfCosDictionary;

            if (resourceList != null)
            {
                // Keys yields an array, so replacing entries of resourceList during the loop does
                // not disturb it.
                foreach (string key in resourceList.Keys)
                {
                    PdfCosStream xObjectStream = resourceList[key] as PdfCosStream;

                    if (xObjectStream != null)
                    {
                        string subType = xObjectStream.GetKeyValueAsString(PdfNames.Subtype, "");

                        if (subType == ClientSettings.CloneDirectory(12840))
                        {
                            bool isIdentical = false;

                            // Scans every stored stream, so each image costs one comparison per
                            // unique image seen so far. The first match replaces this entry,
                            // leaving both resource keys pointing at the earlier stream.
                            foreach (KeyValuePair<string, PdfCosStream> itemPair in uniqueImages)
                            {
                                if (AreImagesEqual(itemPair.Value, xObjectStream))
                                {
                                    resourceList[key] = itemPair.Value;
                                    isIdentical = true;
                                    break;
                                }
                            }

                            if (!isIdentical)
                            {
                                // The key is a fixed prefix plus the current count, so keys never
                                // collide. Only the values are ever read.
                                uniqueImages[ClientSettings.CloneDirectory(14745) + uniqueImages.Count.ToString()] = xObjectStream;
                            }
                        }

                        // Streams of this subtype carry their own Resources. visitedForms stops a
                        // form reached from several pages, or from inside itself, from being
                        // walked twice or endlessly.
                        if (subType == ClientSettings.CloneDirectory(14729))
                        {
                            PdfCosDictionary formResources = xObjectStream[PdfNames.Resources] as PdfCosDictionary;

                            if (!visitedForms.Contains(xObjectStream))
                            {
                                visitedForms.Add(xObjectStream);

                                if (formResources != null)
                                {
                                    ShareIdenticalImages(formResources, uniqueImages, visitedForms);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only when Width, Height, BitsPerComponent, the Length entry and the
        /// internal stream lengths match, the bytes match and the SMask entries compare equal. In
        /// addition, either ColorSpace must match and be non-empty, or ImageMask must match and
        /// differ from its default.
        /// </summary>
        private static bool AreImagesEqual(PdfCosStream first, PdfCosStream second)
        {
            int i, j;

            i = first.ChangeConnection(PdfNames.Width, 0);
            j = second.ChangeConnection(PdfNames.Width, 0);

            // A zero, including an absent key read as 0, rejects the pair even when both sides
            // agree, so streams lacking these entries are never shared.
            if ((i != j) || (i == j && i == 0))
            {
                return false;
            }

            i = first.ChangeConnection(PdfNames.Height, 0);
            j = second.ChangeConnection(PdfNames.Height, 0);

            if ((i != j) || (i == j && i == 0))
            {
                return false;
            }

            i = first.ChangeConnection(PdfNames.BitsPerComponent, 0);
            j = second.ChangeConnection(PdfNames.BitsPerComponent, 0);

            if ((i != j) || (i == j && i == 0))
            {
                return false;
            }

            string q, r;

            q = first.GetKeyValueAsString(PdfNames.ColorSpace, "");
            r = second.GetKeyValueAsString(PdfNames.ColorSpace, "");

            // Equal, non-empty color spaces end this check. Otherwise the pair can match only
            // through equal ImageMask values other than the default.
            if (q != r || (q == r && q == ""))
            {
                string s, t;
                s = first.GetKeyValueAsString(PdfNames.ImageMask, ClientSettings.CloneDirectory(14750));
                t = second.GetKeyValueAsString(PdfNames.ImageMask, ClientSettings.CloneDirectory(14750));

                if (s != t || (s == t && s == ClientSettings.CloneDirectory(14750)))
                {
                    return false;
                }
            }

            i = first.ChangeConnection(PdfNames.Length, 0);
            j = second.ChangeConnection(PdfNames.Length, 0);

            if ((i != j) || (i == j && i == 0))
            {
                return false;
            }

            PdfBlockStream stream1 = (PdfBlockStream)first.InternalStream;
            PdfBlockStream stream2 = (PdfBlockStream)second.InternalStream;

            if (stream1.Length != stream2.Length)
            {
                return false;
            }

            long Length = stream1.Length;
            List<byte[]> src1 = stream1.CloseDockingPane;
            List<byte[]> src2 = stream2.CloseDockingPane;
            int bIndex = 0;

            // Compares the data block by block, using block sizes from the first stream. For
            // example, a Length of 10 with 4-byte blocks compares 4, 4 and then 2 bytes, and the
            // first differing byte returns false.
            while (Length > 0)
            {
                int blockLenth = (int)System.Math.Min(Length, src1[bIndex].Length);

                for (int ei = 0; ei < blockLenth; ei++)
                {
                    if (src1[bIndex][ei] != src2[bIndex][ei])
                    {
                        return false;
                    }

                }

                Length -= blockLenth;
                bIndex++;
            }

            PdfCosStream smask1 = first[PdfNames.SMask] as PdfCosStream;
            PdfCosStream smask2 = second[PdfNames.SMask] as PdfCosStream;

            // Two streams without an SMask both give null and pass this check.
            if (smask1 != smask2)
            {
                return false;
            }

            return true;
        }
    }
}
