/*
 * Merges duplicate image XObjects across a document's pages. Every Image stream in a page's
 * XObject resources, or in those of nested Form XObjects, is compared with the images already
 * seen; on a match it is replaced by the first one. Both ConnectComponent overloads create a fresh
 * registry and visited set per run and pass them to OpenContext for each page. CheckVector decides
 * whether two image streams count as the same.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.iOS
{
    internal class ConfigResolver
    {
        #region Methods

        internal static void ConnectComponent(BuilderToken activeValue)
        {
            Dictionary<string, PdfCosStream> imageDictionary = new Dictionary<string, PdfCosStream>();
            HashSet<PdfCosDictionaryContainer> processedContainers = new HashSet<PdfCosDictionaryContainer>();

            PdfCosDictionary pageTreeRootNode = activeValue.NavigateMemory[     PdfNames.Pages] as PdfCosDictionary;
            // Cleared, so the loop sees only what RemoveTemplate leaves in IncreaseSolution.
            activeValue.IncreaseSolution.Clear(); 
            activeValue.RemoveTemplate(pageTreeRootNode);

            for (int i = 0; i < activeValue.IncreaseSolution.Count; i++)
            {
                PdfCosDictionary resources =      activeValue.IncreaseSolution[i][PdfNames.Resources]  as PdfCosDictionary;
                if (resources != null)
                {
                    OpenContext(resources, imageDictionary, processedContainers);
                }
            }
            
            
        }
    
        internal static void ConnectComponent(PdfFixedDocument activeValue)
        {
            Dictionary<string, PdfCosStream> imageDictionary = new Dictionary<string, PdfCosStream>();
            HashSet<PdfCosDictionaryContainer> processedContainers = new HashSet<PdfCosDictionaryContainer>();

            for (int i = 0; i < activeValue.Pages.Count; i++)
            {
                PdfCosDictionary resources = activeValue.Pages[i].CosDictionary[PdfNames.Resources] as PdfCosDictionary;
                if (resources != null)
                {
                    OpenContext(resources, imageDictionary, processedContainers);
                }
            }
            
            
        }

        /// <summary>
        /// Handles only XObject entries that are streams. Images are merged into the shared
        /// registry, and forms are recursed into once each.
        /// </summary>
        private static void OpenContext(PdfCosDictionary activeValue, Dictionary<string, PdfCosStream> images,  HashSet<PdfCosDictionaryContainer> processedContainers)
        {
            #region XObject


            PdfCosDictionary xObjectDictionary = activeValue[PdfNames.XObject] as PdfCosDictionary;
			
            if (xObjectDictionary != null)
			{			    
                foreach (var entry in xObjectDictionary.Keys)
                {
                    PdfCosStream entryObject = xObjectDictionary[entry] as PdfCosStream;

                    if (entryObject != null)
                    {
                        string subType = entryObject.GetKeyValueAsString(         PdfNames.Subtype, "");
                        if (subType == "/Image")
                        {
                            bool found = false;

                            foreach (var imageEntry in images)
                            {
                                // The first match in insertion order wins, and the entry is
                                // repointed at the recorded stream.
                                if (CheckVector(imageEntry.Value, entryObject))
                                {
                                    xObjectDictionary[entry] = imageEntry.Value;
                                    found = true;
                                    break;
                                }
                            }

                            if (!found)
                            {
                                // Labels img_b0, img_b1 and so on stay unique because Count grows
                                // by one per addition; they are never looked up.
                                images["img_b" + images.Count.ToString()] = entryObject;
                            }
                        }

                        if (subType == "/Form")
                        {
                            PdfCosDictionary resources = entryObject[PdfNames.Resources] as PdfCosDictionary;
                            // The form is marked before recursing, even without Resources. This
                            // keeps a form shared by several pages, or one that contains itself,
                            // from being scanned more than once.
                            if (!processedContainers.Contains(entryObject))
                            {
                                bool _ = processedContainers.Add(entryObject);

                                if (resources != null)
                                {
                                    OpenContext(resources, images, processedContainers);
                                }
                            }
                        }
                    }
                }
			}

            #endregion
        }

        /// <summary>
        /// Two image streams match only when every check below passes. Most checks also reject the
        /// case where both sides lack the entry: a missing Width reads as 0 on both sides, and that
        /// fails instead of matching.
        /// </summary>
        private static bool CheckVector(PdfCosStream activeValue, PdfCosStream otherValue)
        {
            int ws = activeValue.OpenActivity(      PdfNames.Width, 0);
            int wd = otherValue.OpenActivity(      PdfNames.Width, 0);
            if (ws != wd || (ws == wd && ws == 0))
            {
                return false;
            }

            int hs = activeValue.OpenActivity(      PdfNames.Height, 0);
            int hd = otherValue.OpenActivity(      PdfNames.Height, 0);
            if (hs != hd || (hs == hd && hs == 0))
            {
                return false;
            }

            int bs = activeValue.OpenActivity(      PdfNames.BitsPerComponent, 0);
            int bd = otherValue.OpenActivity(      PdfNames.BitsPerComponent, 0);
            if (bs != bd || (bs == bd && bs == 0))
            {
                return false;
            }

            string cs = activeValue.GetKeyValueAsString(      PdfNames.ColorSpace, "");
            string cd = otherValue.GetKeyValueAsString(      PdfNames.ColorSpace, "");
            // Color spaces are compared as strings. When they differ, or both are missing, the
            // images can still pass if both carry the same ImageMask value other than the default
            // false, e.g. two stencil masks marked true with no ColorSpace.
            if (cs != cd || (cs == cd && cs == ""))
            {
                string ms = activeValue.GetKeyValueAsString(      PdfNames.ImageMask, "false");
                string md = otherValue.GetKeyValueAsString(      PdfNames.ImageMask, "false");
                if (ms != md || (ms == md && ms == "false"))
                {
                    return false;
                }
            }

            int length1 = activeValue.OpenActivity(      PdfNames.Length, 0);
            int length2 = otherValue.OpenActivity(      PdfNames.Length, 0);
            // Equal, non-zero Length entries are required before any bytes are read.
            if (length1 != length2 || (length1 == length2 && length1 == 0))
            {
                return false;
            }

            PdfBlockStream blockStream1 = (PdfBlockStream)activeValue.InternalStream;
            PdfBlockStream blockStream2 = (PdfBlockStream)otherValue.InternalStream;

            if (blockStream1.Length != blockStream2.Length)
            {
                return false;
            }

            long length = blockStream1.Length;
            List<byte[]> list1 = blockStream1.NavigateStore;
            List<byte[]> list2 = blockStream2.NavigateStore;
            int index = 0;

            // Walks both chunk lists in step, using the first stream's chunk sizes. With 10 bytes
            // in 8-byte chunks, it compares 8 bytes of chunk 0, then 2 of chunk 1, and stops at
            // the first difference.
            while (length > 0)
            {
                int compareLength = (int)Math.Min(length, list1[index].Length);
                for (int j = 0; j < compareLength; j++)
                {
                    if (list1[index][j] != list2[index][j])
                    {
                        return false;
                    }
                }

                length -= compareLength;
                index++;
            }

            PdfCosStream imageStencilMask1 = activeValue[PdfNames.SMask] as PdfCosStream;
            PdfCosStream imageStencilMask2 = otherValue[PdfNames.SMask] as PdfCosStream;

            // Soft masks must be the very same object, or both absent. Distinct soft mask streams
            // with identical content make the images differ.
            if (!ReferenceEquals(imageStencilMask1, imageStencilMask2))
            {
                return false;
            }
           
            return true;
        }
        
        #endregion
    }
}
