/*
 * Maintains an integer-keyed map stored as a tree of COS dictionaries. Leaf nodes hold a Nums
 * array of alternating key and value entries in ascending key order, and nodes below the root
 * carry a two-number Limits array giving their lowest and highest key. Each public operation uses
 * the root's own Nums when present; otherwise it descends through Kids to one leaf and scans that
 * leaf's array linearly. Insertion widens Limits along the path it takes, while removal leaves
 * them unchanged.
 */
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Core;

namespace MivaFen.Win
{
  internal class DialogService
  {

    private PdfCosDictionary root;

    /// <summary>
    /// Builds a root with no Nums and a single empty leaf whose Limits are [0, 0], so every call
    /// takes the Kids path. Inserting 5 first turns the limits into [0, 5], since the minimum 0 is
    /// already below 5.
    /// </summary>
    internal DialogService()
    {

      var node = new PdfCosDictionaryContainer();
      node[PdfNames.Nums] = new PdfCosArray();
      var limits = new PdfCosArray();
      limits.Add(new PdfCosNumber(0));
      limits.Add(new PdfCosNumber(0));
      node[PdfNames.Limits] = limits;
      var kids = new PdfCosArray();
      kids.Add(node);

      this.root = new PdfCosDictionaryContainer();
      this.root[PdfNames.Kids] = kids;
    }

    internal DialogService(PdfCosDictionary root)
    {
      this.root = root;
    }

    internal PdfCosDictionary DeployAspect
    {
      get { return root; }
    }

    internal void SplitDockingPane(int key, PdfCosObject value)
    {
      if (this.root[PdfNames.Nums] != null)
      {
        InsertEntry(this.root[PdfNames.Nums] as PdfCosArray, key,
          value);
      }
      else
      {
        var kids = this.root[PdfNames.Kids] as PdfCosArray;
        // The path runs from a child of the root down to a leaf. Kids must hold at least one node,
        // or the path is empty and the index lookup below fails.
        var list = BuildInsertPath(kids, key);

        // Every node on the path is widened before the entry is added.
        UpdateLimits(list, key);

        var node = list[list.Count - 1];
        var nums = node[PdfNames.Nums] as PdfCosArray;

        if (nums == null)
        {
          nums = new PdfCosArray();
          node[PdfNames.Nums] = nums;
        }

        InsertEntry(nums, key, value);
      }
    }

    internal void IncreaseXmlFile(int key)
    {
      if (this.root[PdfNames.Nums] != null)
      {
        RemoveEntry(this.root[PdfNames.Nums] as PdfCosArray, key);
      }
      else
      {
        var kids = this.root[PdfNames.Kids] as PdfCosArray;
        // FindPath ends with null when no node at some level covers the key, so a key outside
        // every range removes nothing.
        var list = FindPath(kids, key);

        var node = list[list.Count - 1];
        if (node != null)
        {
          var nums = node[PdfNames.Nums] as PdfCosArray;

          RemoveEntry(nums, key);
        }
      }
    }

    internal PdfCosObject NavigateSelection(int key)
    {
      PdfCosObject value = null;

      if (this.root[PdfNames.Nums] != null)
      {
        value = FindEntry(this.root[PdfNames.Nums] as PdfCosArray,
          key);
      }
      else
      {
        var kids = this.root[PdfNames.Kids] as PdfCosArray;
        var list = FindPath(kids, key);

        // A null last node means no leaf covers the key, and the lookup returns null.
        var node = list[list.Count - 1];
        if (node != null)
        {
          var nums = node[PdfNames.Nums] as PdfCosArray;

          value = FindEntry(nums, key);
        }
      }

      return value;
    }

    private void InsertEntry(PdfCosArray nums, int key, PdfCosObject value)
    {
      var structDIndex = 0;
      // Stops at the first key greater than the new one, so equal keys stay in front and a
      // duplicate is added as a second pair instead of replacing the value. For [1, a, 5, b] and
      // key 3 the loop breaks at index 2, giving [1, a, 3, v, 5, b]; key 7 runs off the end and is
      // appended at index 4.
      for (structDIndex = 0; structDIndex < nums.Length; structDIndex += 2)
      {
        var entryKey = nums[structDIndex] as PdfCosNumber;
        
        if (entryKey.Value > key)
          break;
      }

      nums.Insert(structDIndex, new PdfCosNumber(key));
      nums.Insert(structDIndex + 1, value);
    }

    private void RemoveEntry(PdfCosArray nums, int key)
    {
      var structDIndex = 0;
      for (structDIndex = 0; structDIndex < nums.Length; structDIndex += 2)
      {
        var num = nums[structDIndex] as PdfCosNumber;

        if (num.Value == key)
        {
          // The value at index+1 is removed first, so the key's index is still valid for the
          // second removal; only the first matching pair is removed.
          nums.RemoveAt(structDIndex + 1);
          nums.RemoveAt(structDIndex);

          break;
        }
      }
    }

    private PdfCosObject FindEntry(PdfCosArray nums, int key)
    {
      PdfCosObject value = null;

      var structDIndex = 0;
      // Returns the first matching value, or null when the key is absent.
      for (structDIndex = 0; structDIndex < nums.Length; structDIndex += 2)
      {
        var num = nums[structDIndex] as PdfCosNumber;

        if (num.Value == key)
        {
          value = nums[structDIndex + 1];
          break;
        }
      }

      return value;
    }

    private List<PdfCosDictionary> BuildInsertPath(PdfCosArray kids, int key)
    {
      var structDList = new List<PdfCosDictionary>();
      BuildInsertPath(kids, key, structDList);
      return structDList;
    }

    private void BuildInsertPath(PdfCosArray kids, int key, List<PdfCosDictionary> path)
    {
      PdfCosDictionary node = null;

      for (var i = 0; i < kids.Length; i++)
      {
        node = null;

        var kid = kids[i] as PdfCosDictionary;
        var limits = kid[PdfNames.Limits] as PdfCosArray;
        var min = (limits[0] as PdfCosNumber).Value;
        var max = (int)(limits[1] as PdfCosNumber).Value;

        // Picks the first child whose upper limit reaches the key, or the last child when the key
        // exceeds every upper limit; lower limits are not consulted. With Limits [0, 10] and [20,
        // 30], key 15 goes to the second child, and key 40 also goes to the second because it is
        // last.
        if (key <= max)
        {
          node = kid;
        }
        else if (i == (kids.Length - 1))
        {
          node = kid;
        }

        if (node != null)
        {
          path.Add(node);

          var childKids = node[PdfNames.Kids] as PdfCosArray;

          // A child without Kids is a leaf and ends the path.
          if (childKids == null)
            break;

          BuildInsertPath(childKids, key, path);

          break;
        }
      }
    }

    private void UpdateLimits(List<PdfCosDictionary> path, int key)
    {
      for (var i = 0; i < path.Count; i++)
      {
        var limits = path[i][PdfNames.Limits] as PdfCosArray;
        var min = (int)(limits[0] as PdfCosNumber).Value;
        var max = (int)(limits[1] as PdfCosNumber).Value;

        if (key < min)
        {
          (limits[0] as PdfCosNumber).Value = key;
          // ToggleDeployment is set only on arrays whose bounds actually changed; key 15 on [20,
          // 30] lowers the minimum to 15.
          limits.ToggleDeployment = true;
        }

        if (key > max)
        {
          (limits[1] as PdfCosNumber).Value = key;
          limits.ToggleDeployment = true;
        }
      }
    }

    private List<PdfCosDictionary> FindPath(PdfCosArray kids, int key)
    {
      var structDList = new List<PdfCosDictionary>();
      FindPath(kids, key, structDList);
      return structDList;
    }

    private void FindPath(PdfCosArray kids, int key, List<PdfCosDictionary> path)
    {
      var structDFound = false;
      for (var i = 0; i < kids.Length; i++)
      {
        var node = kids[i] as PdfCosDictionary;
        var limits = node[PdfNames.Limits] as PdfCosArray;
        var min = (int)(limits[0] as PdfCosNumber).Value;
        var max = (int)(limits[1] as PdfCosNumber).Value;

        // Unlike the insert path, lookup needs min <= key <= max, so a key in a gap between
        // children, or outside all of them, finds no node.
        if (key >= min)
        {
          if (key <= max)
          {
            path.Add(node);

            var childKids = node[PdfNames.Kids] as PdfCosArray;

            if (childKids != null)
            {
              FindPath(childKids, key, path);
            }

            structDFound = true;

            break;
          }
        }
      }

      // Null marks the level that failed; callers test only the last element for it.
      if (!structDFound)
        path.Add(null);
    }
  }
}
