/*
 * Deduplicates image-like XObject streams across a document's pages. Any stream in an XObject
 * dictionary whose subtype matches ProcessAttribute.JoinLine(13389) is compared with the streams
 * collected so far, and a match replaces the dictionary entry with the earlier stream. Streams
 * whose subtype matches ProcessAttribute.JoinLine(14802) have their own resources walked
 * recursively. Both AttachEditor overloads create one lookup and one visited set per call and
 * share them across every page and nesting level. Equality is decided by SortTeltanex, which
 * checks dictionary keys first and raw bytes last.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
    [SuppressMessage("Microsoft.Naming", "CA1705:LongAcronymsShouldBePascalCased", MessageId = "XObject")]
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "XObject")]
    internal class XmlFileType
    {
        /// <summary>
        /// DeleteMenu runs on a freshly cleared PublishEditor, so the loop walks only the entries
        /// produced in this call. Entries without a Resources dictionary are skipped.
        /// </summary>
        internal static void AttachEditor(SelectionTable TargetTable)
        {
            Dictionary<string, PdfCosStream> targetXObjects = new Dictionary<string, PdfCosStream>();
            HashSet<PdfCosDictionaryContainer> itemXObjects = new HashSet<PdfCosDictionaryContainer>();

            PdfCosDictionary rootPages = TargetTable.CleanTreeNode[PdfNames.Pages] as PdfCosDictionary;

            TargetTable.PublishEditor.Clear();
            TargetTable.DeleteMenu(rootPages);

            for (int i = 0; i < TargetTable.PublishEditor.Count; i++)
            {
                var pdfCosDictionary = TargetTable.PublishEditor[i][PdfNames.Resources] as PdfCosDictionary;

                if (pdfCosDictionary != null)
                {
                    JoinLine(pdfCosDictionary, targetXObjects, itemXObjects);
                }
            }
        }

        /// <summary>
        /// Uses TargetDocument.Pages directly; a page without a Resources dictionary is skipped.
        /// </summary>
        internal static void AttachEditor(PdfFixedDocument TargetDocument)
        {
            Dictionary<string, PdfCosStream> targetXObjects = new Dictionary<string, PdfCosStream>();
            HashSet<PdfCosDictionaryContainer> itemXObjects = new HashSet<PdfCosDictionaryContainer>();

            for (int i = 0; i < TargetDocument.Pages.Count; i++)
            {
                PdfCosDictionary pdfCosDictionary = TargetDocument.Pages[i].CosDictionary[PdfNames.Resources] as PdfCosDictionary;

                if (pdfCosDictionary != null)
                {
                    JoinLine(pdfCosDictionary, targetXObjects, itemXObjects);
                }
            }
        }

        /// <summary>
        /// Recursive worker over one resources dictionary. Non-stream XObject entries are ignored
        /// because of the as-cast.
        /// </summary>
        private static void JoinLine(PdfCosDictionary item, Dictionary<string, PdfCosStream> targetXObjects, HashSet<PdfCosDictionaryContainer> itemXObjects)
        {
            var itemXObjectsDictionary = item[PdfNames.XObject] as PdfCosDictionary;

            if (itemXObjectsDictionary != null)
            {
                foreach (var itemXObjectKey in itemXObjectsDictionary.Keys)
                {
                    var itemXObject = itemXObjectsDictionary[itemXObjectKey] as PdfCosStream;

                    if (itemXObject != null)
                    {
                        string strItemSubtype = itemXObject.GetKeyValueAsString(PdfNames.Subtype, "");

                        if (strItemSubtype == ProcessAttribute.JoinLine(13389))
                        {
                            bool isItemXObjectExist = false;

                            // This is a linear scan over all collected streams, and the first
                            // stream SortTeltanex accepts wins.
                            foreach (KeyValuePair<string, PdfCosStream> targetXObject in targetXObjects)
                            {
                                if (SortTeltanex(targetXObject.Value, itemXObject))
                                {
                                    // Repointing the entry lets several pages share one image
                                    // stream object.
                                    itemXObjectsDictionary[itemXObjectKey] = targetXObject.Value;
                                    isItemXObjectExist = true;
                                    break;
                                }
                            }

                            if (!isItemXObjectExist)
                            {
                                // Keys are a prefix plus the count before insertion, so the first
                                // new stream gets the prefix followed by 0 and the next the prefix
                                // followed by 1. Keys never repeat, and only the values are read.
                                targetXObjects[ProcessAttribute.JoinLine(14818) + targetXObjects.Count] = itemXObject;
                            }
                        }

                        // The recursion check is separate from the dedup check above and tests the
                        // same subtype string against another value.
                        if (strItemSubtype == ProcessAttribute.JoinLine(14802))
                        {
                            var childResources = itemXObject[PdfNames.Resources] as PdfCosDictionary;

                            // HashSet.Add returns false for a stream already visited, so shared or
                            // self-referencing XObjects are walked only once and the recursion
                            // ends.
                            if (itemXObjects.Add(itemXObject))
                            {
                                if (childResources != null)
                                {
                                    JoinLine(childResources, targetXObjects, itemXObjects);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks run from cheapest to most expensive, and each one returns false as soon as it
        /// fails. Width, Height, BitsPerComponent and Length must be equal and nonzero; a missing
        /// key reads as 0, so two streams both lacking a key never match.
        /// </summary>
        private static bool SortTeltanex(PdfCosStream targetXObject, PdfCosStream itemXObject)
        {
            int targetXObjectWidth = targetXObject.ConnectFile(PdfNames.Width, 0);
            int itemXObjectWidth = itemXObject.ConnectFile(PdfNames.Width, 0);

            if (targetXObjectWidth != itemXObjectWidth || (targetXObjectWidth == itemXObjectWidth && targetXObjectWidth == 0))
            {
                return false;
            }

            int targetXObjectHeight = targetXObject.ConnectFile(PdfNames.Height, 0);
            int itemXObjectHeight = itemXObject.ConnectFile(PdfNames.Height, 0);

            if (targetXObjectHeight != itemXObjectHeight || (targetXObjectHeight == itemXObjectHeight && targetXObjectHeight == 0))
            {
                return false;
            }

            int targetXObjectBitsPerComponent = targetXObject.ConnectFile(PdfNames.BitsPerComponent, 0);
            int itemXObjectBitsPerComponent = itemXObject.ConnectFile(PdfNames.BitsPerComponent, 0);

            if (targetXObjectBitsPerComponent != itemXObjectBitsPerComponent || (targetXObjectBitsPerComponent == itemXObjectBitsPerComponent && targetXObjectBitsPerComponent == 0))
            {
                return false;
            }

            string strTargetXObjectColorSpace = targetXObject.GetKeyValueAsString(PdfNames.ColorSpace, "");
            string strItemXObjectColorSpace = itemXObject.GetKeyValueAsString(PdfNames.ColorSpace, "");

            // When both color-space strings are present and equal, the image-mask test is skipped.
            // Otherwise, including when both are empty, the ImageMask values must be equal and
            // must not equal the default returned for a missing key. So streams with differing
            // color spaces can still pass if their image masks agree.
            if (strTargetXObjectColorSpace != strItemXObjectColorSpace || (strTargetXObjectColorSpace == strItemXObjectColorSpace && strTargetXObjectColorSpace == ""))
            {
                string strTargetXObjectImageMask = targetXObject.GetKeyValueAsString(PdfNames.ImageMask, ProcessAttribute.JoinLine(14823));
                string strItemXObjectImageMask = itemXObject.GetKeyValueAsString(PdfNames.ImageMask, ProcessAttribute.JoinLine(14823));

                if (strTargetXObjectImageMask != strItemXObjectImageMask || (strTargetXObjectImageMask == strItemXObjectImageMask && strTargetXObjectImageMask == ProcessAttribute.JoinLine(14823)))
                {
                    return false;
                }
            }

            int targetXObjectLength = targetXObject.ConnectFile(PdfNames.Length, 0);
            int itemXObjectLength = itemXObject.ConnectFile(PdfNames.Length, 0);

            if (targetXObjectLength != itemXObjectLength || (targetXObjectLength == itemXObjectLength && targetXObjectLength == 0))
            {
                return false;
            }

            // The casts assume both streams are backed by PdfBlockStream. The total lengths are
            // compared before any bytes are read.
            PdfBlockStream targetBlockStream = (PdfBlockStream)targetXObject.InternalStream;
            PdfBlockStream itemBlockStream = (PdfBlockStream)itemXObject.InternalStream;

            if (targetBlockStream.Length != itemBlockStream.Length)
            {
                return false;
            }

            long itemLength = targetBlockStream.Length;
            var targetBlocks = targetBlockStream.CleanTreeNode;
            var itemBlocks = itemBlockStream.CleanTreeNode;
            int blockIndex = 0;

            // Bytes are compared block by block, and each chunk's size comes from the target's
            // block. With a length of 10000 and 4096-byte blocks, the chunks are 4096, 4096 and
            // 1808, and the loop ends with blockIndex at 3.
            while (itemLength > 0)
            {
                var length = (int)Math.Min(itemLength, targetBlocks[blockIndex].Length);

                for (int j = 0; j < length; j++)
                {
                    if (targetBlocks[blockIndex][j] != itemBlocks[blockIndex][j])
                    {
                        return false;
                    }
                }

                itemLength -= length;
                blockIndex++;
            }

            // Even byte-identical images only match when their SMask entries pass the !=
            // comparison; when neither stream has a stream-valued SMask, both are null and the
            // check passes.
            var targetSMask = targetXObject[PdfNames.SMask] as PdfCosStream;
            var itemSMask = itemXObject[PdfNames.SMask] as PdfCosStream;

            if (targetSMask != itemSMask)
            {
                return false;
            }

            return true;
        }
    }
}
