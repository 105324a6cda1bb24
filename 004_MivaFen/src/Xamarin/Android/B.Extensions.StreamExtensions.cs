/*
 * Merges duplicate image streams across a document's pages. For each page's Resources,
 * ProcessResources looks at each XObject stream whose Subtype equals
 * ReferenceFactory.SelectSymbol(12840). When AreImagesEqual finds it equal to a stream already
 * recorded, the resource entry is pointed at the recorded stream. Streams whose Subtype equals
 * SelectSymbol(14871) are followed into their own Resources, so nested XObjects join the same
 * pool. Each call builds fresh uniqueImages and visitedForms collections and shares them across
 * the whole recursion.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using MivaFen.Actions;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cco;
using MivaFen.Core.Cmm;
using MivaFen.Core.Cos;
using MivaFen.Core.CPdf;
using MivaFen.Core.Crypto;
using MivaFen.Core.Document;
using MivaFen.Core.Encoding;
using MivaFen.Core.Fdf;
using MivaFen.Core.File;
using MivaFen.Core.Fonts;
using MivaFen.Core.Fonts.CFF;
using MivaFen.Core.Fonts.OTF;
using MivaFen.Core.Interactive.AcroForms;
using MivaFen.Core.Interactive.Annotations;
using MivaFen.Core.IO;
using MivaFen.Core.Rendering;
using MivaFen.Core.Security;
using MivaFen.Core.Utility;
using MivaFen.Core.Xmp.Schemas;
using MivaFen.Documents;
using MivaFen.FileStructure;
using MivaFen.Forms;
using MivaFen.Graphics;
using MivaFen.Graphics.Colorspace;
using MivaFen.Graphics.Image;
using MivaFen.Graphics.Simple;
using MivaFen.Graphics.Text;
using MivaFen.Interactive.AcroForms;
using MivaFen.Interactive.AcroForms.Fields.Non_Terminal_Fields;
using MivaFen.Interactive.Annotations;
using MivaFen.Interactive.DigitalSignatures;
using MivaFen.Interactive.DigitalSignatures.Validation;
using MivaFen.Interactive.IncrementalCollections;
using MivaFen.Layers;
using MivaFen.Outlines;
using MivaFen.ReadersAndWriters;
using MivaFen.Security;
using MivaFen.Toolbar;

namespace MivaFen.Xamarin.Android
{
    internal class AddinStream
    {
        internal AddinStream()
        {
        }
        /// <summary>
        /// Pages are gathered by clearing JoinAssembly and calling SearchFile on the Pages
        /// dictionary from SelectQueue. Each page with a Resources dictionary is then processed in
        /// list order.
        /// </summary>
        internal static void RemoveDevice(DatabaseStream document)
        {
            Dictionary<string, PdfCosStream> uniqueImages = new Dictionary<string, PdfCosStream>();
            HashSet<PdfCosDictionaryContainer> visitedForms = new HashSet<PdfCosDictionaryContainer>();

            PdfCosDictionary pagesDictionary = document.SelectQueue[PdfNames.Pages] as PdfCosDictionary;
            document.JoinAssembly.Clear();
            document.SearchFile(pagesDictionary);

            for (int i = 0; i < document.JoinAssembly.Count; i++)
            {
                PdfCosDictionary pageDictionary = document.JoinAssembly[i];
                PdfCosDictionary resourcesDictionary = pageDictionary[PdfNames.Resources] as PdfCosDictionary;

                if (resourcesDictionary != null)
                {
                    ProcessResources(resourcesDictionary, uniqueImages, visitedForms);
                }
            }
        }

        internal static void RemoveDevice(PdfFixedDocument document)
        {
            Dictionary<string, PdfCosStream> uniqueImages = new Dictionary<string, PdfCosStream>();
            HashSet<PdfCosDictionaryContainer> visitedForms = new HashSet<PdfCosDictionaryContainer>();

            for (int i = 0; i < document.Pages.Count; i++)
            {
                PdfCosDictionary resourcesDictionary = document.Pages[i].CosDictionary[PdfNames.Resources] as PdfCosDictionary;

                if (resourcesDictionary != null)
                {
                    ProcessResources(resourcesDictionary, uniqueImages, visitedForms);
                }
            }
        }

        /// <summary>
        /// The first matching stream met in page order becomes the shared copy, because later equal
        /// streams are replaced by it and never recorded themselves.
        /// </summary>
        private static void ProcessResources(PdfCosDictionary resources, Dictionary<string, PdfCosStream> uniqueImages, HashSet<PdfCosDictionaryContainer> visitedForms)
        {
            PdfCosDictionary XObjectDictionary = resources[PdfNames.XObject] as PdfCosDictionary;

            if (XObjectDictionary != null)
            {
                string[] keys = XObjectDictionary.Keys;

                foreach (string key in keys)
                {
                    // Entries that are not PdfCosStream are ignored, both for merging and for
                    // recursion.
                    PdfCosStream imageStream = XObjectDictionary[key] as PdfCosStream;

                    if (imageStream != null)
                    {
                        string subType = imageStream.GetKeyValueAsString(PdfNames.Subtype, "");

                        if (subType == ReferenceFactory.SelectSymbol(12840))
                        {
                            bool found = false;
                            foreach (KeyValuePair<string, PdfCosStream> item in uniqueImages)
                            {
                                if (AreImagesEqual(item.Value, imageStream))
                                {
                                    XObjectDictionary[key] = item.Value;
                                    found = true;
                                    break;
                                }
                            }

                            if (!found)
                            {
                                // Keys only have to be distinct. Count grows by one with each
                                // addition, so the suffixes run 0, 1, 2 and so on without
                                // colliding.
                                uniqueImages[ReferenceFactory.SelectSymbol(14887) + uniqueImages.Count.ToString()] = imageStream;
                            }
                        }

                        // This is a separate if, not an else, and the recursion shares
                        // uniqueImages, so an image nested inside an XObject can merge with an
                        // identical image used directly on a page.
                        if (subType == ReferenceFactory.SelectSymbol(14871))
                        {
                            PdfCosDictionary formResourcesDictionary = imageStream[PdfNames.Resources] as PdfCosDictionary;
                            // The stream is marked before recursing, so a cycle, or a stream used
                            // on many pages, is walked only once.
                            if (!visitedForms.Contains(imageStream))
                            {
                                visitedForms.Add(imageStream);
                                if (formResourcesDictionary != null)
                                {
                                    ProcessResources(formResourcesDictionary, uniqueImages, visitedForms);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Both streams must pass every check, in this order: Width, Height and BitsPerComponent
        /// equal and non-zero; color space or image mask agreeing; Length equal and non-zero;
        /// identical stream bytes; and the same SMask object. The cheap dictionary checks come
        /// first, so bytes are compared only for plausible pairs.
        /// </summary>
        private static bool AreImagesEqual(PdfCosStream left, PdfCosStream right)
        {
            int leftWidth = left.EditDomain(PdfNames.Width, 0);
            int rightWidth = right.EditDomain(PdfNames.Width, 0);
            // A value of 0, the fallback used for a missing key, counts as a mismatch even when
            // both sides have it. For example, widths 100 and 100 pass, while 0 and 0 fail.
            if (leftWidth != rightWidth || (leftWidth == rightWidth && leftWidth == 0))
            {
                return false;
            }
            int leftHeight = left.EditDomain(PdfNames.Height, 0);
            int rightHeight = right.EditDomain(PdfNames.Height, 0);
            if (leftHeight != rightHeight || (leftHeight == rightHeight && leftHeight == 0))
            {
                return false;
            }
            int leftBitsPerComponent = left.EditDomain(PdfNames.BitsPerComponent, 0);
            int rightBitsPerComponent = right.EditDomain(PdfNames.BitsPerComponent, 0);
            if (leftBitsPerComponent != rightBitsPerComponent || (leftBitsPerComponent == rightBitsPerComponent && leftBitsPerComponent == 0))
            {
                return false;
            }
            string leftColorSpace = left.GetKeyValueAsString(PdfNames.ColorSpace, "");
            string rightColorSpace = right.GetKeyValueAsString(PdfNames.ColorSpace, "");

            // When the color spaces differ or are both empty, the pair can still pass here only if
            // both streams carry the same ImageMask value and that value differs from the
            // SelectSymbol(14892) fallback.
            if (leftColorSpace != rightColorSpace || (leftColorSpace == rightColorSpace && leftColorSpace == ""))
            {
                string leftImageMask = left.GetKeyValueAsString(PdfNames.ImageMask, ReferenceFactory.SelectSymbol(14892));
                string rightImageMask = right.GetKeyValueAsString(PdfNames.ImageMask, ReferenceFactory.SelectSymbol(14892));
                if (leftImageMask != rightImageMask || (leftImageMask == rightImageMask && leftImageMask == ReferenceFactory.SelectSymbol(14892)))
                {
                    return false;
                }
            }

            int leftLength = left.EditDomain(PdfNames.Length, 0);
            int rightLength = right.EditDomain(PdfNames.Length, 0);
            if (leftLength != rightLength || (leftLength == rightLength && leftLength == 0))
            {
                return false;
            }

            // Both InternalStream values must be PdfBlockStream; any other type makes this cast
            // throw InvalidCastException.
            PdfBlockStream leftStream = (PdfBlockStream)left.InternalStream;
            PdfBlockStream rightStream = (PdfBlockStream)right.InternalStream;

            if (leftStream.Length != rightStream.Length)
            {
                return false;
            }

            long lengthLeft = leftStream.Length;
            // ExitBookmark supplies the data as a list of byte blocks, and bytes are paired by the
            // same block index and offset on both sides.
            List<byte[]> leftBlocks = leftStream.ExitBookmark;
            List<byte[]> rightBlocks = rightStream.ExitBookmark;

            int blockIndex = 0;
            while (lengthLeft > 0)
            {
                // Only the bytes still counted by lengthLeft are compared. For example, with a
                // length of 10 and 8-byte blocks, block 0 compares 8 bytes and block 1 compares
                // the remaining 2.
                int index = (int)Math.Min(lengthLeft, leftBlocks[blockIndex].Length);
                for (int i = 0; i < index; i++)
                {
                    if (leftBlocks[blockIndex][i] != rightBlocks[blockIndex][i])
                    {
                        return false;
                    }
                }
                lengthLeft -= index;
                blockIndex++;
            }

            PdfCosStream maskLeft = left[PdfNames.SMask] as PdfCosStream;
            PdfCosStream maskRight = right[PdfNames.SMask] as PdfCosStream;

            // Soft masks must be the very same object, or both absent, since two nulls are
            // reference-equal. Separate mask streams with identical content make the images
            // unequal.
            if (!object.ReferenceEquals(maskLeft, maskRight))
            {
                return false;
            }

            return true;
        }
    }
}
