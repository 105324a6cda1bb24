/*
 * Maintains a PDF number tree whose leaves hold Nums arrays of alternating integer key and value
 * entries, with Kids arrays and Limits pairs in the nodes above them. DisconnectForm adds a pair,
 * ResolveServer removes one and EditAspect looks one up; each works directly on the root's Nums
 * when it has one, and otherwise first walks Kids down to a leaf. Insertion descends through
 * ReplaceFile, widens the Limits on that path with BatchBuildTreeNode and then adds to the leaf.
 * Removal and lookup descend through UpdateOptions, which needs the key to lie inside a node's
 * Limits.
 */
namespace MivaFen.Xamarin.iOS
{
  using System.Collections.Generic;

  using MivaFen.Core;
  using MivaFen.Core.Cos;

  internal class OutlineOptions
  {
    private PdfCosDictionary nodeInitialized;

    /// <summary>
    /// Builds a root with one empty leaf whose Limits are [0, 0]; the first insert then widens
    /// them, so key 7 makes them [0, 7].
    /// </summary>
    internal OutlineOptions()
    {
      // Since we use the last node in the array, we need to prepare an array.
      PdfCosDictionaryContainer temp = new PdfCosDictionaryContainer();
      temp[MivaFen.Core.PdfNames.Nums] = new PdfCosArray();

      PdfCosArray limits = new PdfCosArray();
      limits.Add(new PdfCosNumber(0));
      limits.Add(new PdfCosNumber(0));
      temp[MivaFen.Core.PdfNames.Limits] = limits;

      PdfCosArray kids = new PdfCosArray();
      kids.Add(temp);
      nodeInitialized = new PdfCosDictionaryContainer();
      nodeInitialized[MivaFen.Core.PdfNames.Kids] = kids;
    }

    internal OutlineOptions(PdfCosDictionary nodeInitialized)
    {
      this.nodeInitialized = nodeInitialized;
    }

    internal PdfCosDictionary NavigateProcess
    {
      get { return nodeInitialized; }
    }

    internal void DisconnectForm(int nodeInitialized, PdfCosObject nextData)
    {
      // A root with Nums is a single-leaf tree, so the pair goes straight into it and no Limits
      // are updated.
      if (this.nodeInitialized[MivaFen.Core.PdfNames.Nums] != null)
      {
        this.DeleteAddin(this.nodeInitialized[MivaFen.Core.PdfNames.Nums] as PdfCosArray, nodeInitialized, nextData);
      }
      else
      {
        PdfCosArray currNode = this.nodeInitialized[MivaFen.Core.PdfNames.Kids] as PdfCosArray;
        List<PdfCosDictionary> result = this.ReplaceFile(currNode, nodeInitialized);
        this.BatchBuildTreeNode(result, nodeInitialized);
        // ReplaceFile picks a kid at each level, so the last entry is the leaf that will receive
        // the pair.
        PdfCosDictionary curr = result[result.Count - 1];
        PdfCosArray pageArray = curr[MivaFen.Core.PdfNames.Nums] as PdfCosArray;
        if (pageArray == null)
        {
          pageArray = new PdfCosArray();
          curr[MivaFen.Core.PdfNames.Nums] = pageArray;
        }

        this.DeleteAddin(pageArray, nodeInitialized, nextData);
      }
    }

    internal void ResolveServer(int nodeInitialized)
    {
      if (this.nodeInitialized[MivaFen.Core.PdfNames.Nums] != null)
      {
        this.BuildPage(this.nodeInitialized[MivaFen.Core.PdfNames.Nums] as PdfCosArray, nodeInitialized);
      }
      else
      {
        PdfCosArray currNode = this.nodeInitialized[MivaFen.Core.PdfNames.Kids] as PdfCosArray;
        List<PdfCosDictionary> result = this.UpdateOptions(currNode, nodeInitialized);
        PdfCosDictionary curr = result[result.Count - 1];
        // A null last entry means the key lies outside every node's Limits at the deepest level
        // reached, so nothing is removed.
        if (curr != null)
        {
          PdfCosArray pageArray = curr[PdfNames.Nums] as PdfCosArray;
          this.BuildPage(pageArray, nodeInitialized);
        }
      }
    }

    /// <summary>
    /// Returns the value stored for the key, or null when no leaf covers the key or its Nums lacks
    /// that key; only the first matching pair is seen.
    /// </summary>
    internal PdfCosObject EditAspect(int nodeInitialized)
    {
      PdfCosObject nextData = null;
      if (this.nodeInitialized[PdfNames.Nums] != null)
      {
        nextData = this.SplitBookmark(this.nodeInitialized[PdfNames.Nums] as PdfCosArray, nodeInitialized);
      }
      else
      {
        PdfCosArray currNode = this.nodeInitialized[PdfNames.Kids] as PdfCosArray;
        List<PdfCosDictionary> result = this.UpdateOptions(currNode, nodeInitialized);
        PdfCosDictionary curr = result[result.Count - 1];
        if (curr != null)
        {
          PdfCosArray pageArray = curr[PdfNames.Nums] as PdfCosArray;
          nextData = this.SplitBookmark(pageArray, nodeInitialized);
        }
      }

      return nextData;
    }

    private void DeleteAddin(PdfCosArray nodeInitialized, int nextData, PdfCosObject childId)
    {
      // Scans keys only, stepping by two; Nums [1, a, 5, b] with key 3 stops at index 2 and
      // becomes [1, a, 3, x, 5, b]. Because the test is strictly greater, a duplicate key goes
      // after the existing one.
      int posA = 0;
      // Find the location that the insert.
      for (posA = 0; posA < nodeInitialized.Length; posA += 2)
        if ((nodeInitialized[posA] as PdfCosNumber).Value > nextData)
          break;
      nodeInitialized.Insert(posA, new PdfCosNumber(nextData));
      nodeInitialized.Insert(posA + 1, childId);
    }

    private void BuildPage(PdfCosArray nodeInitialized, int nextData)
    {
      int posIndex = 0;
      for (posIndex = 0; posIndex < nodeInitialized.Length; posIndex += 2)
      {
        if ((nodeInitialized[posIndex] as PdfCosNumber).Value == nextData)
        {
          // The value is removed before its key so that posIndex still points at the key for the
          // second RemoveAt.
          nodeInitialized.RemoveAt(posIndex + 1);
          nodeInitialized.RemoveAt(posIndex);
          break;
        }
      }
    }

    private PdfCosObject SplitBookmark(PdfCosArray nodeInitialized, int nextData)
    {
      PdfCosObject firstChild = null;
      int posB = 0;
      for (posB = 0; posB < nodeInitialized.Length; posB += 2)
      {
        if ((nodeInitialized[posB] as PdfCosNumber).Value == nextData)
        {
          firstChild = nodeInitialized[posB + 1];
          break;
        }
      }

      return firstChild;
    }

    // Build the array of items to be added from the top node to the bottom node.
    private List<PdfCosDictionary> ReplaceFile(PdfCosArray nodeInitialized, int nextData)
    {
      List<PdfCosDictionary> result = new List<PdfCosDictionary>();
      this.ReplaceFile(nodeInitialized, nextData, result);
      return result;
    }

    /// <summary>
    /// Adds one node per level: the first kid whose upper limit is at or above the key, or else the
    /// last kid, then recurses into its Kids until it reaches a node without Kids. The lower limit
    /// is not checked here, so with kids [0, 10] and [11, 20], key 25 picks the second kid and key
    /// -3 the first.
    /// </summary>
    private void ReplaceFile(PdfCosArray nodeInitialized, int nextData, List<PdfCosDictionary> childId)
    {
      PdfCosDictionary result = null;
      for (int posI = 0; posI < nodeInitialized.Length; posI++)
      {
        result = null;

        PdfCosDictionary curr = nodeInitialized[posI] as PdfCosDictionary;
        PdfCosArray arrayLimits = curr[PdfNames.Limits] as PdfCosArray;
        double minInt = (arrayLimits[0] as PdfCosNumber).Value;
        int maxInt = (int)(arrayLimits[1] as PdfCosNumber).Value;
        if (nextData <= maxInt)
        {
          result = curr;
        }
        // The loop cannot be found, but the maximum value of the loop is still returned.
        else if (posI == nodeInitialized.Length - 1)
        {
          result = curr;
        }

        if (result != null)
        {
          childId.Add(result);
          PdfCosArray arrayKids = result[PdfNames.Kids] as PdfCosArray;
          // It is a page.
          if (arrayKids == null)
            break;

          this.ReplaceFile(arrayKids, nextData, childId);
          break;
        }
      }
    }

    // When the inserted pages are out of range, update the scope of the array.
    private void BatchBuildTreeNode(List<PdfCosDictionary> nodeInitialized, int nextData)
    {
      // Runs over every node on the insertion path, so each ancestor's Limits come to include the
      // new key; Limits [0, 10] with key 25 become [0, 25]. A changed array is marked through
      // SplitCommand.
      for (int posI = 0; posI < nodeInitialized.Count; posI++)
      {
        PdfCosArray arrayLimits = nodeInitialized[posI][PdfNames.Limits] as PdfCosArray;
        int minInt = (int)(arrayLimits[0] as PdfCosNumber).Value;
        int maxInt = (int)(arrayLimits[1] as PdfCosNumber).Value;
        if (nextData < minInt)
        {
          (arrayLimits[0] as PdfCosNumber).Value = nextData;
          arrayLimits.SplitCommand = true;
        }

        if (nextData > maxInt)
        {
          (arrayLimits[1] as PdfCosNumber).Value = nextData;
          arrayLimits.SplitCommand = true;
        }
      }
    }

    // Build the array of items to be updated from the top node to the bottom node.
    private List<PdfCosDictionary> UpdateOptions(PdfCosArray nodeInitialized, int nextData)
    {
      List<PdfCosDictionary> result = new List<PdfCosDictionary>();
      this.UpdateOptions(nodeInitialized, nextData, result);
      return result;
    }

    /// <summary>
    /// The list gets one entry per level visited, and callers read only its last entry.
    /// </summary>
    private void UpdateOptions(PdfCosArray nodeInitialized, int nextData, List<PdfCosDictionary> childId)
    {
      bool isFind = false;
      for (int posI = 0; posI < nodeInitialized.Length; posI++)
      {
        PdfCosDictionary curr = nodeInitialized[posI] as PdfCosDictionary;
        PdfCosArray arrayLimits = curr[PdfNames.Limits] as PdfCosArray;
        int minInt = (int)(arrayLimits[0] as PdfCosNumber).Value;
        int maxInt = (int)(arrayLimits[1] as PdfCosNumber).Value;
        // Unlike ReplaceFile, a node is entered only when the key lies inside both limits, so a
        // key outside every kid's range stops the descent at this level.
        if (nextData >= minInt && nextData <= maxInt)
        {
          childId.Add(curr);
          PdfCosArray arrayKids = curr[PdfNames.Kids] as PdfCosArray;
          // When it is not a page, you need to find the bottom.
          if (arrayKids != null)
          {
            this.UpdateOptions(arrayKids, nextData, childId);
          }

          isFind = true;
          break;
        }
      }

      // When no node holds the key, a null entry is added.
      if (!isFind)
      {
        childId.Add(null);
      }
    }
  }
}
