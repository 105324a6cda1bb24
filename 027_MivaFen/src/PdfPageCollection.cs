/*
 * Keeps a document's list of pages and its PDF page tree (the Pages dictionary, its Kids arrays
 * and their Count entries) in step. The constructor loads the existing pages without touching the
 * tree. Inserts, replacements, removals and moves then update both the list and the tree. An
 * insert also merges the page's fields into the document form and its optional content groups into
 * the document's properties. Moves use the base list methods directly so the page-adding checks
 * and merging are skipped. ConvertListToTree regroups a flat Kids array into intermediate Pages
 * nodes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;


using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Forms;
using MivaFen.Actions;
using MivaFen.Destinations;
using MivaFen.Graphics.OptionalContent;

namespace MivaFen
{
  /// <summary>
  /// Represents a page collection. 
  /// </summary>
  public class PdfPageCollection : Collection<PdfPage>
  {
    private PdfFixedDocument document;
    private PdfCosDictionaryContainer pagesDictionary;

    internal PdfPageCollection(PdfFixedDocument document, bool firstFlag, bool secondFlag, bool thirdFlag)
    {
      this.document = document;
      this.pagesDictionary = document.QuoteNode.DisableDevice[PdfNames.Pages] as PdfCosDictionaryContainer;
      int pageCount = this.pagesDictionary.ChangeConnection(@"", 0);

      PdfCosArray kids = this.pagesDictionary[PdfNames.Kids] as PdfCosArray;
      // A Pages dictionary without Kids gets an empty Kids array and a Count of 0, so later tree
      // edits always find an array.
      if (kids == null)
      {
        kids = new PdfCosArray();
        this.pagesDictionary[PdfNames.Kids] = kids;
        this.pagesDictionary[PdfNames.Count] = new PdfCosNumber(0);
      }

      if (document.QuoteNode.CloneReference != null)
        pageCount = document.QuoteNode.CloneReference.ClearControl.Count;
      else
        pageCount = 0;

      // Pages already in the tree go through base.InsertItem, which skips the Document check and
      // the tree insertion in the override below. firstFlag becomes the byte 3 or 0 passed to
      // PdfPage.
      for (int i = 0; i < pageCount; i++)
      {
        PdfPage page = new PdfPage(document.QuoteNode.CloneReference.ClearControl[i], firstFlag ? (byte)3 : (byte)0, secondFlag, thirdFlag);
        page.Document = document;
        page.ContentStreamContainer.IncreasePackage = false;
        base.InsertItem(i, page);
      }
    }

    protected override void InsertItem(int index, PdfPage newItem)
    {
      // A page can join only one document; Document is set only after a successful insert.
      if (newItem.Document != null)
        throw new InvalidOperationException(@"The PdfPage instance already exists into other PdfFixedDocument instance.");

      PdfCosArray kids = pagesDictionary[PdfNames.Kids] as PdfCosArray;
      // If the page dictionary is already in the root Kids, nothing happens at all, not even the
      // list insert.
      if (kids.IndexOf(newItem.ContentStreamContainer) == -1)
      {
        // The list is updated first, so InsertIntoPageTree finds the new page's neighbours at
        // index - 1 or index + 1.
        base.InsertItem(index, newItem);
        if (kids.Length == 0)
        {
          kids.Insert(index, newItem.ContentStreamContainer);
          newItem.ContentStreamContainer[PdfNames.Parent] = pagesDictionary;
          pagesDictionary[PdfNames.Count] = new PdfCosNumber(kids.Length);
        }
        else
          InsertIntoPageTree(index, newItem.CosDictionary);

        newItem.Document = document;

        // When the form already has a field with this name, the page's own field goes to
        // DisconnectFile, and the existing field is put in its place at index i through
        // SelectTreeNode.
        for (int i = 0; i < newItem.Fields.Count; i++)
        {
          PdfField existingField = document.Form.Fields[newItem.Fields[i].Name];
          document.Form.Fields.ListPage(newItem.Fields[i]);
          if (existingField != null)
          {
            newItem.Fields.DisconnectFile(newItem.Fields[i]);
            newItem.Fields.SelectTreeNode(i, existingField);
          }
        }

        if (newItem.OptionalContentGroups.Count > 0)
        {
          // The document's optional content properties are created lazily, and only for pages that
          // carry groups.
          if (document.OptionalContentProperties == null)
            document.OptionalContentProperties = new PdfOptionalContentProperties();

          for (int j = 0; j < newItem.OptionalContentGroups.Count; j++)
          {
            PdfOptionalContentSet optionalContentSet = newItem.OptionalContentGroups[j] as PdfOptionalContentSet;
            if (optionalContentSet != null)
            {
              for (int k = 0; k < optionalContentSet.OptionalContentGroups.Count; k++)
                this.RegisterOptionalContentGroup(optionalContentSet.OptionalContentGroups[k] as PdfOptionalContentGroup, null, -1);
            }
            else
              this.RegisterOptionalContentGroup(newItem.OptionalContentGroups[j] as PdfOptionalContentGroup, newItem, j);
          }
        }
      }
    }

    private void RegisterOptionalContentGroup(PdfOptionalContentGroup group, PdfPage page, int groupIndex)
    {
      // Looks up a group already known for the same Register object. An unknown group is added. A
      // known one replaces the page's entry at groupIndex. DeployDatabase is true only for that
      // assignment. Groups inside a set come with a null page, so known ones are left alone.
      PdfOptionalContentGroup optionalContentGroupForCosObject = this.document.OptionalContentProperties.DisconnectFile.GetOptionalContentGroupForCosObject(group.Register);
      if (optionalContentGroupForCosObject == null)
      {
        this.document.OptionalContentProperties.DisconnectFile.Add(group);
      }
      else
      {
        if (page == null)
          return;
        page.OptionalContentGroups.DeployDatabase = true;
        page.OptionalContentGroups[groupIndex] = optionalContentGroupForCosObject;
        page.OptionalContentGroups.DeployDatabase = false;
      }
    }

    protected override void SetItem(int index, PdfPage newItem)
    {
      if (newItem.Document != null)
        throw new InvalidOperationException(@"The PdfPage instance already exists into other PdfFixedDocument instance.");

      // The old page must be read before base.SetItem overwrites the slot. Its parent node, not
      // the root, receives the new page.
      PdfPage oldPage = this[index];
      base.SetItem(index, newItem);

      PdfCosDictionary parentNode = oldPage.ContentStreamContainer[PdfNames.Parent] as PdfCosDictionary;
      PdfCosArray kids = parentNode[PdfNames.Kids] as PdfCosArray;
      // Replaces the entry in the old page's parent Kids at the same position, so Count stays the same.
      kids[kids.IndexOf(oldPage.ContentStreamContainer)] = newItem.ContentStreamContainer;
      newItem.ContentStreamContainer[PdfNames.Parent] = parentNode;
      newItem.Document = document;
    }

    protected override void RemoveItem(int index)
    {
      // Pages without a Graphics instance cannot be removed.
      if (this[index].Graphics == null)
        throw new InvalidOperationException(@"Unable to remove page without graphics instance.");

      this[index].Fields.Clear();
      this[index].Document = null;
      // The reference is kept because after base.RemoveItem, this[index] is the following page.
      PdfPage pdfPage = this[index];
      base.RemoveItem(index);
      RemoveFromPageTree(pdfPage);
      ClearOutlineDestinations(document.Outline, pdfPage);
    }

    protected override void ClearItems()
    {
      // Every page is detached before the list is emptied. The root Kids is then cleared and its
      // Count reset to 0, so intermediate nodes are dropped with it.
      for (int i = 0; i < Count; i++)
        this[i].Document = null;
      base.ClearItems();
      (pagesDictionary[PdfNames.Kids] as PdfCosArray).Clear();
      pagesDictionary[PdfNames.Count] = new PdfCosNumber(0);
    }

    /// <summary>
    /// Linear search comparing each page's ContentStreamContainer to the argument with ==. Returns
    /// -1 when none matches.
    /// </summary>
    internal int DeployDatabase(PdfCosDictionary pageDictionary)
    {
      for (int i = 0; i < Count; i++)
      {
        if (this[i].ContentStreamContainer == pageDictionary)
          return i;
      }
      return -1;
    }

    public PdfPage Add()
    {
      // Defaults to Letter size. Both overloads go through Collection.Add, so the overridden
      // InsertItem handles tree, fields and groups.
      return Add(PdfPageSize.Letter);
    }

    public PdfPage Add(PdfPageSize pageSize)
    {
      PdfPage pdfPage = new PdfPage(pageSize);
      base.Add(pdfPage);
      return pdfPage;
    }

    public void MovePage(PdfPage page, int newIndex)
    {
      int index = IndexOf(page);
      if (index == -1)
        throw new ArgumentException(@"The source page does not exist in this collection.");
      // newIndex runs from 0 to Count. Count means after the last page.
      if (newIndex < 0 || newIndex >= Count + 1)
        throw new ArgumentOutOfRangeException("newIndex");

      if (index == newIndex) return;

      // Removing the page first shifts later indexes down by one. Example: with A B C D E, moving
      // B to 4 gives 3 after the shift, so the result is A C D B E, which puts B before the page
      // that was at 4.
      if (newIndex > index)
        newIndex--;

      base.RemoveItem(index);
      base.InsertItem(newIndex, page);

      // The tree is edited after the list, so InsertIntoPageTree sees the page's new neighbours.
      RemoveFromPageTree(page);
      InsertIntoPageTree(newIndex, page.ContentStreamContainer);
    }

    public void MovePages(IEnumerable<PdfPage> pages, int newIndex)
    {
      if (newIndex < 0 || newIndex >= Count + 1)
        throw new ArgumentOutOfRangeException("newIndex");

      // With newIndex equal to Count, all the pages are taken out and then appended in enumeration
      // order. The pages sequence is enumerated once per loop.
      if (newIndex == Count)
      {
        foreach (PdfPage page in pages)
        {
          RemoveFromPageTree(page);
          base.RemoveItem(IndexOf(page));
        }

        foreach (PdfPage page in pages)
        {
          InsertIntoPageTree(Count, page.ContentStreamContainer);
          base.InsertItem(Count, page);
        }

        return;
      }

      foreach (PdfPage page in pages)
      {
        if (IndexOf(page) == -1)
          throw new ArgumentException(@"The source page does not exist in this collection.");
      }

      // The anchor is the page currently at newIndex, and the moved pages end up just before it.
      // If the anchor is one of them, the method returns before anything changes.
      PdfPage sender = this[newIndex];

      foreach (PdfPage page in pages)
      {
        if (page == sender)
          return;
      }

      foreach (PdfPage page in pages)
      {
        RemoveFromPageTree(page);
        base.RemoveItem(IndexOf(page));
      }

      // Example: with A B C D E, moving D and E to 1 uses B as the anchor. After removal the list
      // is A B C, B sits at 1, and the result is A D E B C.
      newIndex = IndexOf(sender);

      foreach (PdfPage page in pages)
      {
        base.InsertItem(newIndex, page);
        InsertIntoPageTree(newIndex, page.ContentStreamContainer);
        newIndex++;
      }
    }

    private void InsertIntoPageTree(int index, PdfCosDictionary pageDictionary)
    {
      PdfPage neighbourPage = null;
      int offset = 1;
      // For a non-zero index the new page goes after its predecessor. At index 0 the following
      // page is used instead, and when that page is first in its parent's Kids the new page goes
      // at position 0.
      if (index > 0)
      {
        neighbourPage = this[index - 1];
        offset = 1;
      }
      else
      {
        neighbourPage = this[index + 1];
        offset = -1;
      }
      PdfCosDictionary parentNode = neighbourPage.CosDictionary[PdfNames.Parent] as PdfCosDictionary;
      if (parentNode != null)
      {
        PdfCosArray kids = parentNode[PdfNames.Kids] as PdfCosArray;
        if (kids != null)
        {
          int position = kids.IndexOf(neighbourPage.CosDictionary);
          if (position == 0 && offset == -1)
            offset = 0;
          kids.Insert(position + offset, pageDictionary);
          pageDictionary[PdfNames.Parent] = parentNode;
        }
        // Count is raised by one on the parent and every ancestor holding a numeric Count, even
        // when no Kids array was found.
        while (parentNode != null)
        {
          PdfCosNumber pageCount = parentNode[PdfNames.Count] as PdfCosNumber;
          if (pageCount != null)
            parentNode[PdfNames.Count] = new PdfCosNumber(pageCount.Value + 1.0);
          parentNode = (parentNode[PdfNames.Parent] as PdfCosDictionary);
        }
      }
    }

    private void RemoveFromPageTree(PdfPage page)
    {
      PdfCosDictionary emptyNode = null;
      PdfCosDictionary childNode = page.CosDictionary;
      PdfCosDictionary parentNode = childNode[PdfNames.Parent] as PdfCosDictionary;
      // Count drops by one at every ancestor. A child is unlinked from the parent's Kids only at
      // the first level, or when the node below became empty. Example: a page alone in node N
      // under a root with Count 5 leaves N at 0 and removed from the root, and the root at 4.
      while (parentNode != null)
      {
        emptyNode = null;
        PdfCosNumber pageCount = parentNode[PdfNames.Count] as PdfCosNumber;
        if (pageCount != null)
        {
          double newCount = pageCount.Value - 1.0;
          parentNode[PdfNames.Count] = new PdfCosNumber(newCount);
          emptyNode = ((newCount == 0.0) ? parentNode : null);
        }
        PdfCosArray kids = parentNode[PdfNames.Kids] as PdfCosArray;
        if (kids != null && childNode != null)
        {
          kids.Remove(childNode);
          childNode[PdfNames.Parent] = null;
        }
        childNode = emptyNode;
        parentNode = (parentNode[PdfNames.Parent] as PdfCosDictionary);
      }
    }

    private void ClearOutlineDestinations(PdfOutlineItemCollection outlineItems, PdfPage page)
    {
      // Only the items directly in the passed collection are checked; nested outline children are
      // not visited here. Matching direct destinations get a null Page, whether they sit on a GoTo
      // action or on the item itself.
      for (int i = 0; i < outlineItems.Count; i++)
      {
        PdfPageDirectDestination pdfPageDirectDestination = null;
        PdfGoToAction pdfGoToAction = outlineItems[i].Action as PdfGoToAction;
        if (pdfGoToAction != null)
        {
          pdfPageDirectDestination = (pdfGoToAction.Destination as PdfPageDirectDestination);
        }
        else
        {
          pdfPageDirectDestination = (outlineItems[i].Destination as PdfPageDirectDestination);
        }
        if (pdfPageDirectDestination != null && pdfPageDirectDestination.Page == page)
        {
          pdfPageDirectDestination.Page = null;
        }
      }
    }

    public void ConvertListToTree()
    {
      PdfCosArray kids = pagesDictionary[PdfNames.Kids] as PdfCosArray;
      // Kids arrays longer than 100 entries are split into ten nodes; shorter ones are split into
      // nodes of at most ten.
      if (kids.Length > 100)
        SplitIntoBalancedNodes(kids, pagesDictionary);
      else
        SplitIntoSmallNodes(kids, pagesDictionary);
    }

    private void SplitIntoBalancedNodes(PdfCosArray kids, PdfCosDictionary parentNode)
    {
      PdfCosArray newKids = new PdfCosArray();
      int nodeCount = 10;
      int length = kids.Length;
      // Each node gets length / 10 entries, and the last one also takes the remainder. Example:
      // 253 entries give nine nodes of 25 and one of 28. Each node is then split again by the same
      // rule.
      int pagesPerNode = length / nodeCount;
      int[] nodeSizes = new int[nodeCount];
      for (int i = 0; i < nodeCount; i++)
      {
        nodeSizes[i] = pagesPerNode;
      }
      nodeSizes[nodeCount - 1] = pagesPerNode + (length - pagesPerNode * nodeCount);
      int start = 0;
      for (int j = 0; j < nodeCount; j++)
      {
        PdfCosDictionaryContainer pagesNode = new PdfCosDictionaryContainer();
        pagesNode[PdfNames.Type] = PdfNames.Pages;
        // Count records how many entries the node takes, set before they are copied.
        pagesNode[PdfNames.Count] = new PdfCosNumber(nodeSizes[j]);
        PdfCosArray nodeKids = new PdfCosArray();
        pagesNode[PdfNames.Kids] = nodeKids;
        pagesNode[PdfNames.Parent] = parentNode;
        for (int k = start; k < start + nodeSizes[j]; k++)
        {
          PdfCosDictionary child = kids[k] as PdfCosDictionary;
          if (child != null)
          {
            nodeKids.Add(child);
            child[PdfNames.Parent] = pagesNode;
          }
        }
        newKids.Add(pagesNode);
        if (nodeKids.Length > 100)
          SplitIntoBalancedNodes(nodeKids, pagesNode);
        else
          SplitIntoSmallNodes(nodeKids, pagesNode);
        start += nodeSizes[j];
      }
      // The original array object is emptied and refilled, so the parent's Kids entry stays the
      // same array.
      kids.Clear();
      kids.AddRange(newKids);
    }

    private void SplitIntoSmallNodes(PdfCosArray kids, PdfCosDictionary parentNode)
    {
      PdfCosArray newKids = new PdfCosArray();
      int maxNodeSize = 10;
      int remaining = kids.Length;
      int start = 0;
      while (remaining > 0)
      {
        // Example: 23 entries give nodes of 10, 10 and 3. An empty array yields no nodes and stays
        // empty.
        int nodeSize = Math.Min(remaining, maxNodeSize);
        PdfCosDictionaryContainer pagesNode = new PdfCosDictionaryContainer();
        pagesNode[PdfNames.Type] = PdfNames.Pages;
        pagesNode[PdfNames.Count] = new PdfCosNumber(nodeSize);
        PdfCosArray nodeKids = new PdfCosArray();
        pagesNode[PdfNames.Kids] = nodeKids;
        pagesNode[PdfNames.Parent] = parentNode;
        for (int i = start; i < start + nodeSize; i++)
        {
          PdfCosDictionary child = kids[i] as PdfCosDictionary;
          if (child != null)
          {
            nodeKids.Add(child);
            // Each moved child is re-parented to its new node, so later tree walks through Parent
            // go through the new level.
            child[PdfNames.Parent] = pagesNode;
          }
        }
        newKids.Add(pagesNode);
        remaining -= nodeSize;
        start += nodeSize;
      }
      kids.Clear();
      kids.AddRange(newKids);
    }
  }
}
