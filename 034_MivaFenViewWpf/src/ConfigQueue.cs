/*
 * Keeps a set of (long, int) pairs taken from ConfigEventArgs, stored as a dictionary from each
 * HideServer value to a hash set of OpenMenu values. BatchBuild adds pairs, SortOutline tests for
 * them and FindView removes them, dropping a group once it empties. As a result, CloneMenu counts
 * only keys that still hold values. EnableNetwork purges whole groups by the sign bit of their
 * key.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.View.Wpf
{
  internal class ConfigQueue
  {
    private Dictionary<long, System.Collections.Generic.HashSet<int>> pairs;

    //---------------------------------------------
    internal ConfigQueue ()
    {
      pairs = new Dictionary<long, System.Collections.Generic.HashSet<int>>();
    }
    //-------------------------------
    internal int CloneMenu
    {
      get { return pairs.Count; }
    }
    //-------------------------------
    internal void BatchBuild (ConfigEventArgs pair)
    {
      if (this.pairs.ContainsKey (pair.HideServer) == false)
      {
        this.pairs[pair.HideServer] = new HashSet<int>();
      }
      // Duplicate pairs are ignored, because HashSet.Add returns false and changes nothing for
      // them.
      bool flagAdded = this.pairs[pair.HideServer].Add (pair.OpenMenu);
    }
    //-------------------------------
    internal bool SortOutline (ConfigEventArgs pair)
    {
      bool flagResult = false;
      if (this.pairs.ContainsKey (pair.HideServer) == true)
      {
        flagResult = this.pairs[pair.HideServer].Contains (pair.OpenMenu);
      }
      return flagResult;
    }
    //---------------------------------------------
    internal bool FindView (ConfigEventArgs pair)
    {
      bool flagRemoved = false;
      if (this.pairs.ContainsKey (pair.HideServer) == true)
      {
        HashSet<int> hashSet = this.pairs[pair.HideServer];
        if (hashSet.Contains (pair.OpenMenu) == true)
        {
          flagRemoved = hashSet.Remove (pair.OpenMenu);
          // Removing an emptied set keeps CloneMenu equal to the number of keys that still hold
          // pairs.
          if (hashSet.Count == 0)
            this.pairs.Remove (pair.HideServer);
        }
      }
      return flagRemoved;
    }
    //---------------------------------------------
    internal void FindView (IEnumerable<ConfigEventArgs> items)
    {
      foreach (ConfigEventArgs iPair in items)
      {
        bool flagRemoved = FindView (iPair);
      }
    }
    //---------------------------------------------
    internal void EnableNetwork (int highBit)
    {
      if (this.pairs.Count > 0)
      {
        long[] sortedArray = new long[this.pairs.Count];
        // The keys are copied first because removing entries while enumerating the dictionary's
        // Keys collection would throw.
        this.pairs.Keys.CopyTo (sortedArray, 0);
        for (int i = 0; i < sortedArray.Length; i++)
        {
          // Shifting a long right by 63 gives -1 for negative keys and 0 otherwise, and masking
          // with 1 turns that into 1 or 0. So highBit 1 removes negative keys, 0 removes
          // non-negative keys, and any other value removes nothing.
          if (((sortedArray[i] >> 63) & 0x1) == highBit)
            this.pairs.Remove (sortedArray[i]);
        }
      }
    }
  }
}
