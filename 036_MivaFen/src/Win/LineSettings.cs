/*
 * Deduplicates image XObjects across a PDF's pages by repointing an XObject entry to the first
 * stream seen that AreEqual accepts as identical. Both CleanFunction overloads share one registry
 * of known images and one visited set across all pages. NormalizeResources recurses into the
 * Resources of XObjects of a second subtype, but only the first time each one is met. AreEqual
 * decides a match by comparing dictionary entries first and the stored bytes last, so most
 * mismatches are rejected cheaply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Core.Cos;
using MivaFen.Core;

namespace MivaFen.Win
{
    internal class LineSettings
    {
        #region Constructors & destructor
        // initializes instance of LineSettings class with default values.
        internal LineSettings()
        { }
        #endregion

        #region Methods
        /// <summary>
        /// Clearing RebuildDomain first means the page loop reads only what OrderConnection(pages)
        /// leaves there for this pass. Pages lacking a Resources dictionary are skipped.
        /// </summary>
        internal static void CleanFunction(TeltanexSite document)
        {
            Dictionary<string, PdfCosStream> imageXObjects = new Dictionary<string, PdfCosStream>();
            HashSet<PdfCosDictionaryContainer> usedXObjects = new HashSet<PdfCosDictionaryContainer>();

            PdfCosDictionary pages = document.UpdateProject[PdfNames.Pages] as PdfCosDictionary;

            document.RebuildDomain.Clear();
            document.OrderConnection(pages);
            for (int i = 0; i < document.RebuildDomain.Count; i++)
            {
                PdfCosDictionary resources = document.RebuildDomain[i][PdfNames.Resources] as PdfCosDictionary;
                if (resources != null)
                {
                    NormalizeResources(resources, imageXObjects, usedXObjects);
                }
            }
        }

        /// <summary>
        /// Runs the same image pass for a PdfFixedDocument, reading each page's CosDictionary
        /// directly from Pages.
        /// </summary>
        internal static void CleanFunction(PdfFixedDocument document)
        {
            Dictionary<string, PdfCosStream> imageXObjects = new Dictionary<string, PdfCosStream>();
            HashSet<PdfCosDictionaryContainer> usedXObjects = new HashSet<PdfCosDictionaryContainer>();
            for (int i = 0; i < document.Pages.Count; i++)
            {
                PdfCosDictionary resources = document.Pages[i].CosDictionary[PdfNames.Resources] as PdfCosDictionary;
                if (resources != null)
                {
                    NormalizeResources(resources, imageXObjects, usedXObjects);
                }
            }
        }

        /// <summary>
        /// Only entries that are PdfCosStream objects are examined, and matches are written back
        /// into the same xobjects dictionary. The first matching stream found anywhere in the
        /// document becomes the shared one.
        /// </summary>
        private static void NormalizeResources(PdfCosDictionary resources, Dictionary<string, PdfCosStream> knownImages, HashSet<PdfCosDictionaryContainer> usedXObjects)
        {
            // search and normalize image XObjects (image objects should occur once).
            PdfCosDictionary xobjects = resources[PdfNames.XObject] as PdfCosDictionary;
            if (xobjects != null)
            {
                foreach (string key in xobjects.Keys)
                {
                    PdfCosStream stream = xobjects[key] as PdfCosStream;
                    if (stream != null)
                    {
                        string subtype = stream.GetKeyValueAsString(PdfNames.Subtype, "");
                        // process image objects.
                        if (subtype == ImageEditor.HideConnection(13389))
                        {
                            bool replaced = false;
                            // Known images are scanned in insertion order, and the first one
                            // AreEqual accepts replaces this entry. A stream already registered
                            // can be compared with itself. If it passes, it is written back
                            // unchanged; if it fails, it is registered again under a new key.
                            foreach (KeyValuePair<string, PdfCosStream> item in knownImages)
                            {
                                if (AreEqual(item.Value, stream))
                                {
                                    xobjects[key] = item.Value;
                                    replaced = true;
                                    break;
                                }
                            }
                            if (replaced == false)
                            {
                                // Keys are a prefix plus the current count, so each new image gets
                                // a distinct key, and only the values are read back.
                                knownImages[ImageEditor.HideConnection(14818) + knownImages.Count] = stream;
                            }
                        }

                        // process form objects.
                        if (subtype == ImageEditor.HideConnection(14802))
                        {
                            PdfCosDictionary formResources = stream[PdfNames.Resources] as PdfCosDictionary;
                            // Marking the stream before recursing means a nested XObject is
                            // processed once. One that refers to itself through its Resources does
                            // not recurse without end.
                            if (usedXObjects.Contains(stream) == false)
                            {
                                bool succeded = usedXObjects.Add(stream);
                                if (formResources != null)
                                {
                                    NormalizeResources(formResources, knownImages, usedXObjects);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Cheap dictionary checks run first, and any failure returns false before the byte
        /// comparison. A value of 0 on both sides counts as a mismatch, so images whose Width,
        /// Height, BitsPerComponent or Length read as 0 never match, not even themselves.
        /// </summary>
        private static bool AreEqual(PdfCosStream first, PdfCosStream second)
        {
            int firstWidth = first.CleanActivator(PdfNames.Width, 0);
            int secondWidth = second.CleanActivator(PdfNames.Width, 0);
            if ((firstWidth != secondWidth) || (firstWidth == secondWidth && firstWidth == 0))
            {
                return false;
            }

            int firstHeight = first.CleanActivator(PdfNames.Height, 0);
            int secondHeight = second.CleanActivator(PdfNames.Height, 0);
            if ((firstHeight != secondHeight) || (firstHeight == secondHeight && firstHeight == 0))
            {
                return false;
            }

            int firstBitsPerComponent = first.CleanActivator(PdfNames.BitsPerComponent, 0);
            int secondBitsPerComponent = second.CleanActivator(PdfNames.BitsPerComponent, 0);
            if ((firstBitsPerComponent != secondBitsPerComponent) || (firstBitsPerComponent == secondBitsPerComponent && firstBitsPerComponent == 0))
            {
                return false;
            }

            string firstColorSpace = first.GetKeyValueAsString(PdfNames.ColorSpace, "");
            string secondColorSpace = second.GetKeyValueAsString(PdfNames.ColorSpace, "");
            // Color spaces that differ, or are both empty, fall back to the ImageMask check. The
            // pair then passes only if both ImageMask values are equal and differ from the default
            // passed in. Equal, non-empty color spaces skip the ImageMask check entirely.
            if ((firstColorSpace != secondColorSpace) || (firstColorSpace == secondColorSpace && firstColorSpace == ""))
            {
                string firstImageMask = first.GetKeyValueAsString(PdfNames.ImageMask, ImageEditor.HideConnection(14823));
                string secondImageMask = second.GetKeyValueAsString(PdfNames.ImageMask, ImageEditor.HideConnection(14823));
                if ((firstImageMask != secondImageMask) || (firstImageMask == secondImageMask && firstImageMask == ImageEditor.HideConnection(14823)))
                {
                    return false;
                }
            }

            int firstLength = first.CleanActivator(PdfNames.Length, 0);
            int secondLength = second.CleanActivator(PdfNames.Length, 0);
            // The Length entries from the two dictionaries must agree and be non-zero before any
            // data blocks are read.
            if ((firstLength != secondLength) || (firstLength == secondLength && firstLength == 0))
            {
                return false;
            }

            // InternalStream is cast directly to PdfBlockStream, so a stream holding another
            // internal type throws InvalidCastException here rather than returning false.
            PdfBlockStream firstData = ((PdfBlockStream)first.InternalStream);
            PdfBlockStream secondData = ((PdfBlockStream)second.InternalStream);
            if (firstData.Length != secondData.Length)
            {
                return false;
            }

            long remaining = firstData.Length;
            System.Collections.Generic.List<byte[]> firstBlocks = firstData.UpdateProject;
            System.Collections.Generic.List<byte[]> secondBlocks = secondData.UpdateProject;

            int blockIndex = 0;
            // Walks the first stream's blocks until its byte count is used up, comparing each byte
            // with the same block and position in the second stream. With length 10 and 4-byte
            // blocks, the counts per block are 4, 4 and 2.
            while (remaining > 0)
            {
                int count = (int)Math.Min(remaining, firstBlocks[blockIndex].Length);
                for (int byteIndex = 0; byteIndex < count; byteIndex++)
                {
                    if (firstBlocks[blockIndex][byteIndex] != secondBlocks[blockIndex][byteIndex])
                    {
                        return false;
                    }
                }
                remaining -= count;
                blockIndex++;
            }

            // detect image mask.
            PdfCosStream firstSoftMask = first[PdfNames.SMask] as PdfCosStream;
            PdfCosStream secondSoftMask = second[PdfNames.SMask] as PdfCosStream;
            // Soft masks are compared with the != operator rather than through AreEqual, so mask
            // content is not inspected. Two images with no SMask pass this check.
            if (firstSoftMask != secondSoftMask)
            {
                return false;
            }

            // exit TRUE
            return true;
        }
        #endregion
    }
}
