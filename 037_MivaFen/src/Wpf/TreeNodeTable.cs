/*
 * Shares identical image XObjects across a PDF's pages. Each XObject stream whose Subtype equals
 * MemoryInfo.BatchBuildMethod(13389) is compared with every image kept so far, and on a match its
 * resource entry is pointed at the kept stream. XObjects whose Subtype equals
 * MemoryInfo.BatchBuildMethod(14802) are descended into with the same table, so images inside them
 * join the same pool. AreImagesEqual decides a match from dictionary values first and then from
 * the raw stream bytes.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
namespace MivaFen.Wpf
{
    internal class TreeNodeTable
    {
        internal static void ConnectTemplate(ConfigEventArgs document)
        {
            // Keyed by a prefix plus a running count; only the values matter for matching.
            Dictionary<string, PdfCosStream> dictionary = new Dictionary<string, PdfCosStream>();
            HashSet<PdfCosDictionaryContainer> set = new HashSet<PdfCosDictionaryContainer>();
            PdfCosDictionary header = document.JoinStore[PdfNames.Pages] as PdfCosDictionary;
            document.UncheckPane.Clear();
            document.ToggleSelection(header);
            for (int i = 0; i < document.UncheckPane.Count; i++)
            {
                PdfCosDictionary resources = document.UncheckPane[i][PdfNames.Resources] as PdfCosDictionary;
                if (resources != null)
                {
                    MergeResources(resources, dictionary, set);
                }
            }
        }

        internal static void ConnectTemplate(PdfFixedDocument document)
        {
            Dictionary<string, PdfCosStream> dictionary = new Dictionary<string, PdfCosStream>();
            HashSet<PdfCosDictionaryContainer> set = new HashSet<PdfCosDictionaryContainer>();
            for (int i = 0; i < document.Pages.Count; i++)
            {
                PdfCosDictionary resources = document.Pages[i].CosDictionary[PdfNames.Resources] as PdfCosDictionary;
                if (resources != null)
                {
                    MergeResources(resources, dictionary, set);
                }
            }
        }

        private static void MergeResources(PdfCosDictionary resources, Dictionary<string, PdfCosStream> images, HashSet<PdfCosDictionaryContainer> visited)
        {
            PdfCosDictionary dictionary = resources[PdfNames.XObject] as PdfCosDictionary;
            if (dictionary != null)
            {
                foreach (string name in dictionary.Keys)
                {
                    // Only direct PdfCosStream values qualify; other entries are skipped.
                    PdfCosStream header = dictionary[name] as PdfCosStream;
                    if (header != null)
                    {
                        string strA = header.GetKeyValueAsString(PdfNames.Subtype, "");
                        if (strA == MemoryInfo.BatchBuildMethod(13389))
                        {
                            bool flag = false;
                            foreach (KeyValuePair<string, PdfCosStream> pair in images)
                            {
                                if (AreImagesEqual(pair.Value, header))
                                {
                                    dictionary[name] = pair.Value;
                                    flag = true;
                                    break;
                                }
                            }
                            // An unmatched image becomes a candidate for later entries and is
                            // stored under MemoryInfo.BatchBuildMethod(14818) plus the count, so
                            // the first gets suffix 0.
                            if (!flag)
                            {
                                images[MemoryInfo.BatchBuildMethod(14818) + images.Count] = header;
                            }
                        }
                        // This is a separate test rather than an else-if, so each stream is
                        // checked against both subtypes.
                        if (strA == MemoryInfo.BatchBuildMethod(14802))
                        {
                            PdfCosDictionary dictionary3 = header[PdfNames.Resources] as PdfCosDictionary;
                            // visited is consulted only for the recursive case.
                            if (!visited.Contains(header))
                            {
                                visited.Add(header);
                                if (dictionary3 != null)
                                {
                                    MergeResources(dictionary3, images, visited);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The cheap dictionary checks run before the byte comparison, so most mismatches stop
        /// early.
        /// </summary>
        private static bool AreImagesEqual(PdfCosStream image1, PdfCosStream image2)
        {
            int num = image1.AddQueue(PdfNames.Width, 0);
            int num2 = image2.AddQueue(PdfNames.Width, 0);
            // Width, Height and BitsPerComponent must match, and a zero on both sides counts as a
            // mismatch.
            if ((num != num2) || ((num == num2) && (num == 0)))
            {
                return false;
            }
            int num3 = image1.AddQueue(PdfNames.Height, 0);
            int num4 = image2.AddQueue(PdfNames.Height, 0);
            if ((num3 != num4) || ((num3 == num4) && (num3 == 0)))
            {
                return false;
            }
            int num5 = image1.AddQueue(PdfNames.BitsPerComponent, 0);
            int num6 = image2.AddQueue(PdfNames.BitsPerComponent, 0);
            if ((num5 != num6) || ((num5 == num6) && (num5 == 0)))
            {
                return false;
            }
            string keyValueAsString = image1.GetKeyValueAsString(PdfNames.ColorSpace, "");
            string strB = image2.GetKeyValueAsString(PdfNames.ColorSpace, "");
            // If the ColorSpace strings differ or are both empty, the images can still match when
            // their ImageMask strings match and differ from MemoryInfo.BatchBuildMethod(14823),
            // the value passed as default. For example, ColorSpace "" on both sides plus the same
            // non-default ImageMask passes.
            if ((keyValueAsString != strB) || ((keyValueAsString == strB) && (keyValueAsString == "")))
            {
                string strA = image1.GetKeyValueAsString(PdfNames.ImageMask, MemoryInfo.BatchBuildMethod(14823));
                string str4 = image2.GetKeyValueAsString(PdfNames.ImageMask, MemoryInfo.BatchBuildMethod(14823));
                if ((strA != str4) || ((strA == str4) && (strA == MemoryInfo.BatchBuildMethod(14823))))
                {
                    return false;
                }
            }
            int num7 = image1.AddQueue(PdfNames.Length, 0);
            int num8 = image2.AddQueue(PdfNames.Length, 0);
            // An equal, non-zero Length is required before the bytes are read.
            if ((num7 != num8) || ((num7 == num8) && (num7 == 0)))
            {
                return false;
            }
            // These casts throw InvalidCastException if InternalStream is not a PdfBlockStream.
            PdfBlockStream stream = (PdfBlockStream)image1.InternalStream;
            PdfBlockStream stream2 = (PdfBlockStream)image2.InternalStream;
            if (stream.Length != stream2.Length)
            {
                return false;
            }
            long num9 = stream.Length;
            List<byte[]> blocks = stream.DisconnectNetwork;
            List<byte[]> blocks2 = stream2.DisconnectNetwork;
            int index = 0;
            // Walks the blocks of both lists at the same index, comparing at most the remaining
            // byte count from each. For example, a 10-byte stream in 8-byte blocks compares 8
            // bytes from block 0, then 2 from block 1.
            while (num9 > 0L)
            {
                int num11 = (int)Math.Min(num9, (long)blocks[index].Length);
                for (int i = 0; i < num11; i++)
                {
                    if (blocks[index][i] != blocks2[index][i])
                    {
                        return false;
                    }
                }
                num9 -= num11;
                index++;
            }
            PdfCosStream stream3 = image1[PdfNames.SMask] as PdfCosStream;
            PdfCosStream stream4 = image2[PdfNames.SMask] as PdfCosStream;
            // Reference comparison: this passes only when both SMask values are the same object or
            // neither is a stream, so equal but separate masks fail.
            if ((object)stream3 != (object)stream4)
            {
                return false;
            }
            return true;
        }
    }
}
