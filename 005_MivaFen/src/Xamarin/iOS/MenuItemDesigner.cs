/*
 * Merges equal image streams across a document. Each XObject stream whose Subtype equals
 * NavigateProcess(12840) is compared with every stream pooled so far, and on a match its resource
 * entry is replaced by the pooled stream. Streams whose Subtype equals NavigateProcess(14871) are
 * entered recursively through their own Resources. The pool and a visited set live for one
 * BatchBuildLine call, so images are shared across pages. AreImagesEqual checks dictionary values
 * first and reads the raw bytes only when those agree.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using System;
using System.Collections.Generic;
namespace MivaFen.Xamarin.iOS
{
    internal class MenuItemDesigner
    {
        internal MenuItemDesigner() { }
        /// <summary>
        /// Rebuilds the page list from the Pages root, then walks it. This uses the same order of
        /// steps as the other merge passes in this namespace.
        /// </summary>
        internal static void BatchBuildLine(ProcessCollection document)
        {
            Dictionary<string, PdfCosStream> sharedImages = new Dictionary<string, PdfCosStream>();
            HashSet<PdfCosDictionaryContainer> visitedForms = new HashSet<PdfCosDictionaryContainer>();
            PdfCosDictionary pagesRoot = document.FindLine[PdfNames.Pages] as PdfCosDictionary;
            document.ExtractDirectory.Clear();
            document.SortContext(pagesRoot);
            for (int i = 0; i < document.ExtractDirectory.Count; i++)
            {
                PdfCosDictionary resources = document.ExtractDirectory[i][PdfNames.Resources] as PdfCosDictionary;
                if (resources != null)
                    MergeResources(resources, sharedImages, visitedForms);
            }
        }
        internal static void BatchBuildLine(PdfFixedDocument document)
        {
            Dictionary<string, PdfCosStream> sharedImages = new Dictionary<string, PdfCosStream>();
            HashSet<PdfCosDictionaryContainer> visitedForms = new HashSet<PdfCosDictionaryContainer>();
            for (int i = 0; i < document.Pages.Count; i++)
            {
                PdfCosDictionary resources = document.Pages[i].CosDictionary[PdfNames.Resources] as PdfCosDictionary;
                if (resources != null)
                    MergeResources(resources, sharedImages, visitedForms);
            }
        }
        /// <summary>
        /// Only PdfCosStream entries are examined. A stream is tested against both subtype strings
        /// in turn, and one matching neither is left unchanged.
        /// </summary>
        private static void MergeResources(PdfCosDictionary resources, Dictionary<string, PdfCosStream> sharedImages, HashSet<PdfCosDictionaryContainer> visitedForms)
        {
            PdfCosDictionary xobjects = resources[PdfNames.XObject] as PdfCosDictionary;
            if (xobjects != null)
            {
                foreach (string name in xobjects.Keys)
                {
                    PdfCosStream xobject = xobjects[name] as PdfCosStream;
                    if (xobject != null)
                    {
                        string subType = xobject.GetKeyValueAsString(PdfNames.Subtype, "");
                        if (subType == SelectionResolver.NavigateProcess(12840))
                        {
                            bool found = false;
                            // The first pooled stream that AreImagesEqual accepts replaces this
                            // entry. Later pooled candidates are not tried.
                            foreach (KeyValuePair<string, PdfCosStream> entry in sharedImages)
                            {
                                if (AreImagesEqual(entry.Value, xobject))
                                {
                                    xobjects[name] = entry.Value;
                                    found = true;
                                    break;
                                }
                            }
                            // The key suffix is the pool's count before insertion (0, 1, 2, ...),
                            // so every unmatched image gets its own key.
                            if (!found)
                                sharedImages[SelectionResolver.NavigateProcess(14887) + sharedImages.Count.ToString()] = xobject;
                        }
                        if (subType == SelectionResolver.NavigateProcess(14871))
                        {
                            PdfCosDictionary formResources = xobject[PdfNames.Resources] as PdfCosDictionary;
                            // Marking before recursion stops a form whose resources lead back to
                            // itself from being re-entered. It also keeps a form shared by several
                            // pages from being scanned again.
                            if (!visitedForms.Contains(xobject))
                            {
                                visitedForms.Add(xobject);
                                if (formResources != null)
                                    MergeResources(formResources, sharedImages, visitedForms);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Returns true only when Width, Height, BitsPerComponent and Length are equal and nonzero,
        /// the colour checks pass, the stored bytes are identical and both SMask entries are the
        /// same object. A missing integer key reads as 0, so any stream lacking one of these keys
        /// never matches.
        /// </summary>
        private static bool AreImagesEqual(PdfCosStream first, PdfCosStream second)
        {
            int firstWidth = first.ListActivator(PdfNames.Width, 0);
            int secondWidth = second.ListActivator(PdfNames.Width, 0);
            if ((firstWidth != secondWidth) ||
                (firstWidth == secondWidth) && (firstWidth == 0))
                return false;
            int firstHeight = first.ListActivator(PdfNames.Height, 0);
            int secondHeight = second.ListActivator(PdfNames.Height, 0);
            if ((firstHeight != secondHeight) ||
                (firstHeight == secondHeight) && (firstHeight == 0))
                return false;
            int firstBitsPerComponent = first.ListActivator(PdfNames.BitsPerComponent, 0);
            int secondBitsPerComponent = second.ListActivator(PdfNames.BitsPerComponent, 0);
            if ((firstBitsPerComponent != secondBitsPerComponent) ||
                (firstBitsPerComponent == secondBitsPerComponent) && (firstBitsPerComponent == 0))
                return false;
            string firstColorSpace = first.GetKeyValueAsString(PdfNames.ColorSpace, "");
            string secondColorSpace = second.GetKeyValueAsString(PdfNames.ColorSpace, "");
            // If the ColorSpace strings differ or are both empty, the images can still match. For
            // that, both must carry the same ImageMask value, and that value must differ from the
            // NavigateProcess(14892) default. Equal non-empty colour spaces skip this test.
            if ((firstColorSpace != secondColorSpace) ||
                (firstColorSpace == secondColorSpace) && (firstColorSpace == ""))
            {
                string firstImageMask = first.GetKeyValueAsString(PdfNames.ImageMask, SelectionResolver.NavigateProcess(14892));
                string secondImageMask = second.GetKeyValueAsString(PdfNames.ImageMask, SelectionResolver.NavigateProcess(14892));
                if ((firstImageMask != secondImageMask) ||
                    (firstImageMask == secondImageMask) && (firstImageMask == SelectionResolver.NavigateProcess(14892)))
                    return false;
            }
            int firstLength = first.ListActivator(PdfNames.Length, 0);
            int secondLength = second.ListActivator(PdfNames.Length, 0);
            if ((firstLength != secondLength) ||
                (firstLength == secondLength) && (firstLength == 0))
                return false;
            PdfBlockStream firstBlockStream = (PdfBlockStream)(Object)first.InternalStream;
            PdfBlockStream secondBlockStream = (PdfBlockStream)(Object)second.InternalStream;
            // Comparing the block streams' own lengths guards the byte loop below, which reads
            // both lists at the same positions for Length bytes.
            if (firstBlockStream.Length != secondBlockStream.Length)
                return false;
            // Walks one block index over both lists, taking Math.Min(remaining, block length)
            // bytes each step. For example, 10,000 bytes in 4,096-byte blocks gives counts 4096,
            // 4096 and 1808, and the loop ends when remaining reaches 0.
            long remaining = firstBlockStream.Length;
            List<byte[]> firstBlocks = firstBlockStream.EnableForm;
            List<byte[]> secondBlocks = secondBlockStream.EnableForm;
            int i = 0;
            while (remaining > 0)
            {
                int count = (int)Math.Min(remaining, firstBlocks[i].Length);
                for (int j = 0; j < count; j++)
                {
                    if (firstBlocks[i][j] != secondBlocks[i][j])
                        return false;
                }
                remaining = remaining - count;
                i++;
            }
            // SMask must be the same object on both sides. Two separately stored masks make the
            // images unequal, while two streams without an SMask (both null) pass.
            PdfCosStream firstSMask = first[PdfNames.SMask] as PdfCosStream;
            PdfCosStream secondSMask = second[PdfNames.SMask] as PdfCosStream;
            if (!ReferenceEquals(firstSMask, secondSMask))
                return false;
            return true;
        }
    }
}
