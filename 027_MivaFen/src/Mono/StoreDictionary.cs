/*
 * Removes duplicate image XObjects across a document by pointing repeated resource entries at one
 * shared stream. The two CloseConnection overloads gather page Resources dictionaries in the same
 * way and call MergeResources on each. MergeResources checks every XObject whose subtype matches
 * one ResourceList string against the images kept so far, using AreSameImage. It recurses into the
 * resources of XObjects whose subtype matches a second string. The kept-image list and the visited
 * set are shared across all pages for one call.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Mono {
    internal class StoreDictionary {
        internal static void CloseConnection(ComponentAttribute document) {
            Dictionary<String, PdfCosStream> images = new Dictionary<String, PdfCosStream>();
            HashSet<PdfCosDictionaryContainer> visitedForms = new HashSet<PdfCosDictionaryContainer>();

            // The page list is rebuilt: ReduceAspect is cleared and then filled by ProcessSymbol
            // from the catalog's Pages entry before it is read.
            PdfCosDictionary pages = document.CloneProject[PdfNames.Pages] as PdfCosDictionary;
            document.ReduceAspect.Clear();
            document.ProcessSymbol(pages);

            for (int pageIndex = 0; pageIndex < document.ReduceAspect.Count; pageIndex++) {
                PdfCosDictionary resources = document.ReduceAspect[pageIndex][PdfNames.Resources] as PdfCosDictionary;
                if (resources != null) {
                    MergeResources(resources, images, visitedForms);
                }
            }
        }

        internal static void CloseConnection(PdfFixedDocument document) {
            Dictionary<String, PdfCosStream> images = new Dictionary<String, PdfCosStream>();
            HashSet<PdfCosDictionaryContainer> visitedForms = new HashSet<PdfCosDictionaryContainer>();

            for (Int32 pageIndex = 0; pageIndex < document.Pages.Count; pageIndex++) {
                PdfCosDictionary resources = document.Pages[pageIndex].CosDictionary[PdfNames.Resources] as PdfCosDictionary;
                if (resources != null) {
                    MergeResources(resources, images, visitedForms);
                }
            }
        }

        private static void MergeResources(PdfCosDictionary resourcesDictionary, Dictionary<String, PdfCosStream> images, HashSet<PdfCosDictionaryContainer> visitedForms) {
            {
                PdfCosDictionary xObjectDictionary = resourcesDictionary[PdfNames.XObject] as PdfCosDictionary;
                if (xObjectDictionary != null) {
                    foreach (String key in xObjectDictionary.Keys) {
                        // Entries that are not streams are skipped entirely.
                        PdfCosStream xObject = xObjectDictionary[key] as PdfCosStream;
                        if (xObject != null) {
                            String subtype = xObject.GetKeyValueAsString(PdfNames.Subtype, "");
                            if (subtype == ResourceList.FindBuilder(12840)) {
                                Boolean foundXObject = false;
                                // This is a linear scan against every kept image, and the first
                                // match replaces the current entry. On a match the current stream
                                // is not added, so only the first of any identical group is kept.
                                foreach (KeyValuePair<String, PdfCosStream> pair in images) {
                                    if (AreSameImage(pair.Value, xObject)) {
                                        xObjectDictionary[key] = pair.Value;
                                        foundXObject = true;
                                        break;
                                    }
                                }

                                if (!foundXObject) {
                                    // The key is a prefix plus the running count, which keeps keys
                                    // unique; only the values are ever compared.
                                    images[ResourceList.FindBuilder(14745) + images.Count.ToString()] = xObject;
                                }
                            }

                            // This is a separate check rather than an else, so the image and form
                            // subtypes are tested independently.
                            if (subtype == ResourceList.FindBuilder(14729)) {
                                PdfCosDictionary resources = xObject[PdfNames.Resources] as PdfCosDictionary;
                                // The XObject is marked before recursing, so shared or
                                // self-referencing XObjects are merged once.
                                if (!visitedForms.Contains(xObject)) {
                                    visitedForms.Add(xObject);
                                    if (resources != null) {
                                        MergeResources(resources, images, visitedForms);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This is a cheap dictionary comparison first, then a byte comparison, then the soft
        /// masks. Each numeric key defaults to 0 when read, and a 0 on both sides counts as no
        /// match, so images without these entries are never merged.
        /// </summary>
        private static Boolean AreSameImage(PdfCosStream first, PdfCosStream second) {
            Int32 firstWidth = first.ExtractSymbol(PdfNames.Width, 0);
            Int32 secondWidth = second.ExtractSymbol(PdfNames.Width, 0);
            // Example: widths 100 and 100 continue; 100 and 0 fail; 0 and 0 also fail.
            if (firstWidth != secondWidth || (firstWidth == secondWidth && firstWidth == 0)) {
                return false;
            }

            Int32 firstHeight = first.ExtractSymbol(PdfNames.Height, 0);
            Int32 secondHeight = second.ExtractSymbol(PdfNames.Height, 0);
            if (firstHeight != secondHeight || (firstHeight == secondHeight && firstHeight == 0)) {
                return false;
            }

            Int32 firstBitsPerComponent = first.ExtractSymbol(PdfNames.BitsPerComponent, 0);
            Int32 secondBitsPerComponent = second.ExtractSymbol(PdfNames.BitsPerComponent, 0);
            if (firstBitsPerComponent != secondBitsPerComponent || (firstBitsPerComponent == secondBitsPerComponent && firstBitsPerComponent == 0)) {
                return false;
            }

            String firstColorSpace = first.GetKeyValueAsString(PdfNames.ColorSpace, "");
            String secondColorSpace = second.GetKeyValueAsString(PdfNames.ColorSpace, "");
            // When the color space strings differ or are both empty, the images can still match
            // through ImageMask. Both values must be equal and differ from the ResourceList
            // default used for a missing entry.
            if (firstColorSpace != secondColorSpace || (firstColorSpace == secondColorSpace && firstColorSpace == "")) {
                String firstImageMask = first.GetKeyValueAsString(PdfNames.ImageMask, ResourceList.FindBuilder(14750));
                String secondImageMask = second.GetKeyValueAsString(PdfNames.ImageMask, ResourceList.FindBuilder(14750));
                if (firstImageMask != secondImageMask || (firstImageMask == secondImageMask && firstImageMask == ResourceList.FindBuilder(14750))) {
                    return false;
                }
            }

            Int32 firstLength = first.ExtractSymbol(PdfNames.Length, 0);
            Int32 secondLength = second.ExtractSymbol(PdfNames.Length, 0);
            if (firstLength != secondLength || (firstLength == secondLength && firstLength == 0)) {
                return false;
            }

            // The stream contents are compared only after the dictionary checks pass.
            PdfBlockStream firstInternalStream = first.InternalStream as PdfBlockStream;
            PdfBlockStream secondInternalStream = second.InternalStream as PdfBlockStream;
            if (firstInternalStream.Length != secondInternalStream.Length) {
                return false;
            }

            // Block i of the first stream is compared with block i of the second. Each pass covers
            // at most the remaining length: with a length of 10 and blocks of 8, the first pass
            // compares 8 bytes and the second pass compares 2.
            Int64 firstInternalStreamRemaining = firstInternalStream.Length;
            List<Byte[]> firstInternalStreamList = firstInternalStream.SortFile;
            List<Byte[]> secondInternalStreamList = secondInternalStream.SortFile;
            Int32 blockIndex = 0;
            while (firstInternalStreamRemaining > 0) {
                Int32 blockLength = (Int32)Math.Min(firstInternalStreamRemaining, firstInternalStreamList[blockIndex].Length);

                for (Int32 index = 0; index < blockLength; index++) {
                    if (firstInternalStreamList[blockIndex][index] != secondInternalStreamList[blockIndex][index]) {
                        return false;
                    }
                }

                firstInternalStreamRemaining -= blockLength;
                blockIndex++;
            }

            PdfCosStream firstSMask = first[PdfNames.SMask] as PdfCosStream;
            PdfCosStream secondSMask = second[PdfNames.SMask] as PdfCosStream;
            // The soft masks are compared directly rather than by content through AreSameImage.
            if (firstSMask != secondSMask) {
                return false;
            }

            return true;
        }
    }
}
