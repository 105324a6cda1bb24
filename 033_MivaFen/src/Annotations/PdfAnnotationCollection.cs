/*
 * Keeps a page's list of annotations and the page's /Annots COS array in step. Every insert,
 * replace, remove and move is mirrored at the same index in that array. Each added annotation gets
 * its Page set and its dictionary's /P pointed back at the page dictionary. The index mapping
 * holds only while the array has exactly one entry per list item, in the same order.
 */
using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
        public class PdfAnnotationCollection : Collection<PdfAnnotation>
        {
                private PdfPage _page;

                internal PdfAnnotationCollection(PdfPage versionID)
                {
                        _page = versionID;
                }

                /// <summary>
                /// An annotation that is already in the list is skipped silently, so it cannot
                /// appear twice.
                /// </summary>
                protected override void InsertItem(int index, PdfAnnotation newItem)
                {
                        if (this.IndexOf(newItem) == -1)
                        {
                                PdfCosArray isValid = _page.ContentStreamContainer[PdfNames.Annots] as PdfCosArray;

                                // /Annots is created on first use and stored on the page before
                                // anything is added to it.
                                if (isValid == null)
                                {
                                        isValid = new PdfCosArray();
                                        _page.ContentStreamContainer[PdfNames.Annots] = isValid;
                                }

                                base.InsertItem(index, newItem);

                                newItem.Page = _page;

                                // A dictionary already in /Annots is not inserted again, and its
                                // /P is not rewritten in that case.
                                if (isValid.IndexOf(newItem.UpdateQueue) == -1)
                                {
                                        isValid.Insert(index, newItem.UpdateQueue);

                                        newItem.UpdateQueue[PdfNames.P] = _page.ContentStreamContainer;
                                }
                        }
                }

                protected override void SetItem(int index, PdfAnnotation newItem)
                {
                        // The replaced annotation is detached from the page before the new one
                        // takes its slot.
                        this.Items[index].Page = null;

                        base.SetItem(index, newItem);

                        newItem.Page = _page;

                        PdfCosArray isValid = _page.ContentStreamContainer[PdfNames.Annots] as PdfCosArray;

                        if (isValid == null)
                        {
                                isValid = new PdfCosArray();
                                _page.ContentStreamContainer[PdfNames.Annots] = isValid;
                        }

                        // The array slot at the same index is overwritten. This assumes /Annots
                        // already has an entry at that index, as it does when the list and array
                        // are in step.
                        isValid[index] = newItem.UpdateQueue;

                        newItem.UpdateQueue[PdfNames.P] = _page.ContentStreamContainer;
                }

                protected override void RemoveItem(int index)
                {
                        // The cast below relies on /Annots existing. InsertItem creates it
                        // whenever an item is added.
                        this.Items[index].Page = null;

                        base.RemoveItem(index);

                        ((PdfCosArray)_page.ContentStreamContainer[PdfNames.Annots]).RemoveAt(index);
                }

                protected override void ClearItems()
                {
                        for (int i = this.Count - 1; i >= 0; i--)
                        {
                                // Each dictionary's back reference to the page is cleared before
                                // /Annots itself is dropped from the page.
                                this[i].UpdateQueue[PdfNames.P] = null;
                        }

                        _page.ContentStreamContainer[PdfNames.Annots] = null;

                        base.ClearItems();
                }

                public bool MoveAnnotation(PdfAnnotation annotation, int step)
                {
                        int index = this.IndexOf(annotation);

                        if (index != -1)
                        {
                                if (step != 0)
                                {
                                        // With a non-zero step, the target index + step must fall
                                        // inside [0, Count). For Count 3 and index 0, a step of 2
                                        // moves the item to the end, while a step of 3 or -1
                                        // returns false.
                                        if ((index + step >= 0 || step >= 0) && (index + step < base.Count || step <= 0))
                                        {
                                                // The base methods are called directly, so the
                                                // overrides' Page and /P updates do not run for an
                                                // item that stays on the page.
                                                base.RemoveItem(index);

                                                base.InsertItem(index + step, annotation);

                                                PdfCosArray destOut = (PdfCosArray)_page.ContentStreamContainer[PdfNames.Annots];

                                                // The same COS entry is taken out and reinserted at
                                                // the new position, so the array order matches the
                                                // list order.
                                                PdfCosObject origin = destOut[index];

                                                destOut.RemoveAt(index);

                                                destOut.Insert(index + step, origin);

                                                return true;
                                        }
                                }
                        }

                        return false;
                }
        }
}
