/*
 * Merges duplicate image XObjects across a PDF document so that identical pictures point at a
 * single stream. Each SaveAddin overload walks the pages, either from the page tree through
 * ReplaceStub or from PdfFixedDocument.Pages. It hands every page Resources dictionary to
 * JoinDeployment, together with one shared list of kept images and one shared set of visited
 * forms. JoinDeployment checks each image against the kept ones with OrderPane and repoints the
 * XObject entry to an earlier equal stream when there is one; otherwise it keeps the image as a
 * new canonical copy. Form XObjects are followed into their own Resources, once each.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Uwp
{
    /// <summary>
    /// Optimizes PDF document by sharing identical images.
    /// </summary>
    internal class ConnectionEditor
    {
        /// <summary>
        /// Class constructor.
        /// </summary>
        internal ConnectionEditor()
        {
        }

        /// <summary>
        /// Optimizes given PDF document.
        /// </summary>
        /// <param name="document">PDF document to optimize.</param>
        internal static void SaveAddin(BitmapScope document)
        {
            // One list of canonical images for the whole call, so a duplicate on a later page of
            // an image first seen on an earlier page is still merged; the key is only a label, and
            // the value is what gets compared and reused.
            Dictionary<string, Core.Cos.PdfCosStream> imageDictionary = new Dictionary<string, Core.Cos.PdfCosStream>();
            // Forms already walked, shared across pages, so a form used by many pages is scanned
            // once and a form that reaches itself through its resources does not recurse forever.
            HashSet<Core.Cos.PdfCosDictionaryContainer> processedForms = new HashSet<Core.Cos.PdfCosDictionaryContainer>();

            Core.Cos.PdfCosDictionary pages = document.GenerateDisk[Core.PdfNames.Pages] as Core.Cos.PdfCosDictionary;
            // The list is emptied before SelectAddin is given the page tree root, and the loop
            // below reads each entry as a page dictionary; clearing first keeps entries from an
            // earlier call out of this pass.
            document.ReplaceStub.Clear();
            document.SelectAddin(pages);

            for (int i = 0; i < document.ReplaceStub.Count; i++)
            {
                Core.Cos.PdfCosDictionary resources = document.ReplaceStub[i][Core.PdfNames.Resources] as Core.Cos.PdfCosDictionary;
                if (resources != null)
                {
                    JoinDeployment(resources, imageDictionary, processedForms);
                }
            }
        }

        /// <summary>
        /// Same pass as the overload above, but the pages come straight from the document's Pages
        /// collection, so no page list has to be built first.
        /// </summary>
        internal static void SaveAddin(PdfFixedDocument document)
        {
            Dictionary<string, Core.Cos.PdfCosStream> imageDictionary = new Dictionary<string, Core.Cos.PdfCosStream>();
            HashSet<Core.Cos.PdfCosDictionaryContainer> processedForms = new HashSet<Core.Cos.PdfCosDictionaryContainer>();

            for (int i = 0; i < document.Pages.Count; i++)
            {
                Core.Cos.PdfCosDictionary resources = document.Pages[i].CosDictionary[Core.PdfNames.Resources] as Core.Cos.PdfCosDictionary;
                if (resources != null)
                {
                    JoinDeployment(resources, imageDictionary, processedForms);
                }
            }
        }

        /// <summary>
        /// Gathers identical images.
        /// </summary>
        /// <param name="resourcesDictionary">Resources dictionary.</param>
        /// <param name="images">Gathered images.</param>
        /// <param name="processedForms">Optimized content streams.</param>
        private static void JoinDeployment(Core.Cos.PdfCosDictionary resourcesDictionary, Dictionary<string, Core.Cos.PdfCosStream> images, HashSet<Core.Cos.PdfCosDictionaryContainer> processedForms)
        {
            //get xobject dictionary
            Core.Cos.PdfCosDictionary xobject = resourcesDictionary[Core.PdfNames.XObject] as Core.Cos.PdfCosDictionary;

            if (xobject != null)
            {
                foreach (string name in xobject.Keys)
                {
                    // Only stream values are considered; other kinds of entries in the XObject
                    // dictionary are left as they are.
                    Core.Cos.PdfCosStream iform = xobject[name] as Core.Cos.PdfCosStream;

                    if (iform != null)
                    {
                        string subtype = iform.GetKeyValueAsString(Core.PdfNames.Subtype, "");

                        if (subtype == "/Image")
                        {
                            bool handled = false;

                            //image can be referenced from one or more locations in the PDF document
                            //so we are checking if image is not already added and change reference instead 
                            //of embedding redundant copy
                            foreach (KeyValuePair<string, Core.Cos.PdfCosStream> pair in images)
                            {
                                // The first kept image that OrderPane reports equal wins, and this
                                // entry is repointed at that stream, so the duplicate is no longer
                                // referenced from this dictionary.
                                if (OrderPane(pair.Value, iform))
                                {
                                    xobject[name] = pair.Value;
                                    handled = true;
                                    break;
                                }
                            }

                            if (!handled)
                            {
                                // This is a new canonical image, keyed by the current count: with
                                // two images kept, the third becomes "Im2". Entries are never
                                // removed, so the keys stay unique.
                                images["Im" + images.Count.ToString()] = iform;
                            }
                        }

                        if (subtype == "/Form")
                        {
                            //check for nested resources dictionaries
                            Core.Cos.PdfCosDictionary resources = iform[Core.PdfNames.Resources] as Core.Cos.PdfCosDictionary;

                            // The form is recorded before its resources are walked, so a cycle
                            // back to it stops at this check; a form without Resources is still
                            // recorded.
                            if (!processedForms.Contains(iform))
                            {
                                bool ifAdded = processedForms.Add(iform);
                                if (resources != null)
                                {
                                    JoinDeployment(resources, images, processedForms);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Decides whether two image streams can share one object. Cheap dictionary entries are
        /// compared first, and the raw bytes are read only if all of them agree; the method returns
        /// at the first difference.
        /// </summary>
        private static bool OrderPane(Core.Cos.PdfCosStream image1, Core.Cos.PdfCosStream image2)
        {
            //compare Width
            int width1 = image1.UncheckCondition(Core.PdfNames.Width, 0);
            int width2 = image2.UncheckCondition(Core.PdfNames.Width, 0);

            // A missing or zero Width on both sides counts as a mismatch, so images of unknown
            // size are never merged; Height, BitsPerComponent and Length follow the same rule.
            if (width1 != width2 || (width1 == width2 && width1 == 0))
            {
                return false;
            }

            //compare Height
            int height1 = image1.UncheckCondition(Core.PdfNames.Height, 0);
            int height2 = image2.UncheckCondition(Core.PdfNames.Height, 0);

            if (height1 != height2 || (height1 == height2 && height1 == 0))
            {
                return false;
            }

            //compare BitsPerComponent
            int bitsPerComponent1 = image1.UncheckCondition(Core.PdfNames.BitsPerComponent, 0);
            int bitsPerComponent2 = image2.UncheckCondition(Core.PdfNames.BitsPerComponent, 0);

            if (bitsPerComponent1 != bitsPerComponent2 || (bitsPerComponent1 == bitsPerComponent2 && bitsPerComponent1 == 0))
            {
                return false;
            }

            //compare ColorSpace
            string colorSpace1 = image1.GetKeyValueAsString(Core.PdfNames.ColorSpace, "");
            string colorSpace2 = image2.GetKeyValueAsString(Core.PdfNames.ColorSpace, "");

            // When the ColorSpace strings differ or are both empty, the images can still match
            // only if both carry the same ImageMask value and that value is not the default
            // "false"; otherwise the check goes on to Length.
            if (colorSpace1 != colorSpace2 || (colorSpace1 == colorSpace2 && colorSpace1 == ""))
            {
                string imageMask1 = image1.GetKeyValueAsString(Core.PdfNames.ImageMask, "false");
                string imageMask2 = image2.GetKeyValueAsString(Core.PdfNames.ImageMask, "false");

                if (imageMask1 != imageMask2 || (imageMask1 == imageMask2 && imageMask1 == "false"))
                {
                    return false;
                }
            }

            //compare Length
            int length1 = image1.UncheckCondition(Core.PdfNames.Length, 0);
            int length2 = image2.UncheckCondition(Core.PdfNames.Length, 0);

            if (length1 != length2 || (length1 == length2 && length1 == 0))
            {
                return false;
            }

            //compare Image Data
            Core.PdfBlockStream stream1 = (Core.PdfBlockStream)image1.InternalStream;
            Core.PdfBlockStream stream2 = (Core.PdfBlockStream)image2.InternalStream;

            if (stream1.Length != stream2.Length)
            {
                return false;
            }

            long dataLeft = stream1.Length;

            List<byte[]> blockList1 = stream1.DeleteEditor;
            List<byte[]> blockList2 = stream2.DeleteEditor;

            int blockIndex = 0;

            // Walks the block list of the first stream and compares each byte with the byte at the
            // same block and offset of the second. For example, 10 bytes in 4-byte blocks are
            // compared as 4, 4 and then Math.Min(2, 4) = 2 bytes, after which dataLeft is 0.
            while (dataLeft > 0)
            {
                int length = (int)Math.Min(dataLeft, blockList1[blockIndex].Length);

                for (int i = 0; i < length; i++)
                {
                    if (blockList1[blockIndex][i] != blockList2[blockIndex][i])
                    {
                        return false;
                    }
                }

                dataLeft -= length;
                blockIndex++;
            }

            //compare SMask entries
            var smask1 = image1[Core.PdfNames.SMask] as Core.Cos.PdfCosStream;
            var smask2 = image2[Core.PdfNames.SMask] as Core.Cos.PdfCosStream;

            // Soft masks are compared with != rather than by content, so the images merge only
            // when their SMask entries pass that comparison as objects.
            if (smask1 != smask2)
            {
                return false;
            }

            return true;
        }
    }
}
