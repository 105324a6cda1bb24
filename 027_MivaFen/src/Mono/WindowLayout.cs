/*
 * Merges logically equal color space resources across a document. For each page's Resources
 * dictionary, every ColorSpace entry that matches an earlier one is pointed at that earlier
 * object. Form XObjects are walked recursively. One map and one visited set serve the whole run,
 * so color spaces in forms and on different pages can merge with each other.
 */
using System.Collections.Generic;
using MivaFen.Core.Cos;

namespace MivaFen.Mono
{
    internal class WindowLayout
    {
        internal WindowLayout()
        {
        }

        /// <summary>
        /// DeleteTextFile is cleared and then read after DisableTemplate(pages), so the loop walks
        /// whatever page dictionaries that call leaves there.
        /// </summary>
        internal static void AddCondition(EditorScope document)
        {
            var knownObjects = new Dictionary<string, PdfCosObject>();
            var visitedForms = new HashSet<PdfCosDictionaryContainer>();
            var pages = document.ListNode[MivaFen.Core.PdfNames.Pages] as PdfCosDictionary;
            document.DeleteTextFile.Clear();
            document.DisableTemplate(pages);
            var index = 0;
            while (index < document.DeleteTextFile.Count)
            {
                if (document.DeleteTextFile[index][MivaFen.Core.PdfNames.Resources] is PdfCosDictionary
                    resource)
                {
                    MergeResources(resource, knownObjects, visitedForms);
                }
                index++;
            }
        }

        internal static void AddCondition(PdfFixedDocument document)
        {
            var knownObjects = new Dictionary<string, PdfCosObject>();
            var visitedForms = new HashSet<PdfCosDictionaryContainer>();
            var index = 0;
            while (index < document.Pages.Count)
            {
                if (document.Pages[index].CosDictionary[MivaFen.Core.PdfNames.Resources] is PdfCosDictionary
                    resource)
                {
                    MergeResources(resource, knownObjects, visitedForms);
                }
                index++;
            }
        }

        /// <summary>
        /// knownObjects holds the first instance of each distinct color space seen so far.
        /// visitedForms holds form containers already walked.
        /// </summary>
        private static void MergeResources(PdfCosDictionary resources, Dictionary<string, PdfCosObject> knownObjects,
            HashSet<PdfCosDictionaryContainer> visitedForms)
        {
            if (resources[MivaFen.Core.PdfNames.ColorSpace] is PdfCosDictionary pdfCosDictionary)
            {
                foreach (var item in pdfCosDictionary.Keys)
                {
                    var value = pdfCosDictionary[item];
                    var flag = false;
                    // The first earlier object that IsLogicalMatch accepts replaces the entry. A
                    // replaced value is not stored again.
                    foreach (var keyValuePair in knownObjects)
                    {
                        if (!IsMatch(keyValuePair.Value, value))
                        {
                            continue;
                        }
                        pdfCosDictionary[item] = keyValuePair.Value;
                        flag = true;
                        break;
                    }
                    if (!flag)
                    {
                        // The key is a fixed prefix plus the current count, so every stored object
                        // gets a distinct key (prefix plus 0, then prefix plus 1). Keys are never
                        // looked up; only values are scanned.
                        knownObjects[SolutionList.UncheckAction(14724) + knownObjects.Count] = value;
                    }
                }
            }
            if (!(resources[MivaFen.Core.PdfNames.XObject] is PdfCosDictionary pdfCosDictionary2))
            {
                return;
            }
            foreach (var item2 in pdfCosDictionary2.Keys)
            {
                if (!(pdfCosDictionary2[item2] is PdfCosDictionaryContainer pdfCosDictionaryContainer))
                {
                    continue;
                }
                // Only XObjects whose Subtype equals the SolutionList string are descended into.
                // All others are skipped.
                if (pdfCosDictionaryContainer.GetKeyValueAsString(MivaFen.Core.PdfNames.Subtype, "") != SolutionList.UncheckAction(14729))
                {
                    continue;
                }
                var formResources = pdfCosDictionaryContainer[MivaFen.Core.PdfNames.Resources] as PdfCosDictionary;
                if (!visitedForms.Contains(pdfCosDictionaryContainer))
                {
                    // Marking the form before recursing stops a form whose resources lead back to
                    // itself. It also means a form shared by several pages is merged once.
                    visitedForms.Add(pdfCosDictionaryContainer);
                    if (formResources != null)
                    {
                        MergeResources(formResources, knownObjects, visitedForms);
                    }
                }
            }
        }

        private static bool IsMatch(PdfCosObject first, PdfCosObject second)
        {
            return first.IsLogicalMatch(second);
        }
    }
}
