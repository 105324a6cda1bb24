/*
 * Keeps a sorted integer-keyed tree of PDF dictionaries: each node has either /Kids or a /Nums
 * array of alternating key and value entries, and non-root nodes carry a two-number /Limits range.
 * Insert, remove and lookup first check for a /Nums array on the root; otherwise they walk down
 * the /Kids using each child's /Limits. Insertion picks a leaf with FindInsertionPath and then
 * widens every /Limits on the path with ExtendLimits, so later lookups through FindLookupPath can
 * reach the new key. The tree is changed in place and exposed through LoadDrive.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis ;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Uwp
{
    ///<exclude/>
    class FileService
    {
        /// <summary>
        /// Root dictionary of the tree; it has no /Limits of its own, and the root's /Kids array
        /// must hold at least one child when it has no /Nums.
        /// </summary>
        PdfCosDictionary treeRoot;
        /// <summary>
        /// Builds a root whose /Kids holds one empty leaf with /Limits [0 0], so the first insert
        /// has a leaf to land in and widens its range.
        /// </summary>
        internal FileService()
        {
            PdfCosDictionaryContainer leaf = new PdfCosDictionaryContainer();
            leaf[PdfNames.Nums] = new PdfCosArray();
            PdfCosArray limits = new PdfCosArray();
            limits.Add(new PdfCosNumber(0));
            limits.Add(new PdfCosNumber(0));
            leaf[PdfNames.Limits] = limits;
            PdfCosArray kids = new PdfCosArray();
            kids.Add(leaf);
            treeRoot = new PdfCosDictionaryContainer();
            treeRoot[PdfNames.Kids] = kids;
        }
        /// <summary>
        /// Wraps an existing tree as is; nothing in it is checked or rebuilt.
        /// </summary>
        internal FileService(PdfCosDictionary treeRoot)
        {
            this.treeRoot = treeRoot;
        }
        internal PdfCosDictionary LoadDrive { get { return treeRoot; } }
        /// <summary>
        /// Adds a key and value; an equal key already present is not replaced, so a second entry
        /// with that key is added.
        /// </summary>
        internal void IncreaseFunction(int key, PdfCosObject value)
        {
            if (treeRoot[PdfNames.Nums] != null)
            {
                InsertIntoNums(treeRoot[PdfNames.Nums] as PdfCosArray, key, value);
            }
            else
            {
                PdfCosArray kids = treeRoot[PdfNames.Kids] as PdfCosArray;
                // The path lists the chosen child at each level, from a root child down to the
                // leaf, and excludes the root.
                List<PdfCosDictionary> path = FindInsertionPath(kids, key);
                ExtendLimits(path, key);
                PdfCosDictionary leaf = path[path.Count - 1];
                PdfCosArray nums = leaf[PdfNames.Nums] as PdfCosArray;
                // A leaf reached without /Nums gets an empty array before the insert.
                if (nums == null)
                {
                    nums = new PdfCosArray();
                    leaf[PdfNames.Nums] = nums;
                }
                InsertIntoNums(nums, key, value);
            }
        }
        /// <summary>
        /// Removes the first entry with this key; a key outside every child's range leaves a null
        /// at the end of the path and nothing is removed.
        /// </summary>
        internal void DisconnectProject(int key)
        {
            if (treeRoot[PdfNames.Nums] != null)
            {
                RemoveFromNums(treeRoot[PdfNames.Nums] as PdfCosArray, key);
            }
            else
            {
                PdfCosArray kids = treeRoot[PdfNames.Kids] as PdfCosArray;
                List<PdfCosDictionary> path = FindLookupPath(kids, key);
                PdfCosDictionary leaf = path[path.Count - 1];
                if (leaf != null)
                {
                    PdfCosArray nums = leaf[PdfNames.Nums] as PdfCosArray;
                    RemoveFromNums(nums, key);
                }
            }
        }
        /// <summary>
        /// Returns the value of the first entry with this key, or null when no entry matches or no
        /// child's range holds the key.
        /// </summary>
        internal PdfCosObject SaveIcon(int key)
        {
            PdfCosObject value = null;
            if (treeRoot[PdfNames.Nums] != null)
            {
                value = FindInNums(treeRoot[PdfNames.Nums] as PdfCosArray, key);
            }
            else
            {
                PdfCosArray kids = treeRoot[PdfNames.Kids] as PdfCosArray;
                List<PdfCosDictionary> path = FindLookupPath(kids, key);
                PdfCosDictionary leaf = path[path.Count - 1];
                if (leaf != null)
                {
                    PdfCosArray nums = leaf[PdfNames.Nums] as PdfCosArray;
                    value = FindInNums(nums, key);
                }
            }
            return value;
        }
        /// <summary>
        /// Inserts before the first key greater than the new one, keeping ascending order: with [1
        /// a 5 b], key 3 stops at index 2 and gives [1 a 3 v 5 b]; a key past all others is
        /// appended.
        /// </summary>
        private void InsertIntoNums(PdfCosArray nums, int key, PdfCosObject value)
        {
            int index = 0;
            for (index = 0; index < nums.Length; index += 2)
            {
                if ((nums[index] as PdfCosNumber).Value > key)
                {
                    break;
                }
            }
            nums.Insert(index, new PdfCosNumber(key));
            nums.Insert(index + 1, value);
        }
        /// <summary>
        /// Scans keys at even indexes; the value is removed before its key so the key index stays
        /// valid, and a missing key changes nothing.
        /// </summary>
        private void RemoveFromNums(PdfCosArray nums, int key)
        {
            int index = 0;
            for (index = 0; index < nums.Length; index += 2)
            {
                if ((nums[index] as PdfCosNumber).Value == key)
                {
                    nums.RemoveAt(index + 1);
                    nums.RemoveAt(index);
                    return;
                }
            }
        }
        /// <summary>
        /// Reads keys at even indexes and returns the value in the following slot.
        /// </summary>
        private PdfCosObject FindInNums(PdfCosArray nums, int key)
        {
            PdfCosObject value = null;
            for (int index = 0; index < nums.Length; index += 2)
            {
                if ((nums[index] as PdfCosNumber).Value == key)
                {
                    value = nums[index + 1];
                    break;
                }
            }
            return value;
        }
        private List<PdfCosDictionary> FindInsertionPath(PdfCosArray kids, int key)
        {
            List<PdfCosDictionary> path = new List<PdfCosDictionary>();
            FindInsertionPath(kids, key, path);
            return path;
        }
        /// <summary>
        /// Picks the first child whose upper limit is at least the key; if none qualifies, the last
        /// child is taken, so keys above every range go to the rightmost branch.
        /// </summary>
        private void FindInsertionPath(PdfCosArray kids, int key, List<PdfCosDictionary> path)
        {
            PdfCosDictionary selected = null;
            for (int index = 0; index < kids.Length; index++)
            {
                selected = null;
                PdfCosDictionary kid = kids[index] as PdfCosDictionary;
                PdfCosArray limits = kid[PdfNames.Limits] as PdfCosArray;
                double lowerLimit = (limits[0] as PdfCosNumber).Value;
                int upperLimit = Convert.ToInt32((limits[1] as PdfCosNumber).Value);
                if (key <= upperLimit)
                {
                    selected = kid;
                }
                else
                {
                    // Keys above every range go to the last child; ExtendLimits then raises its
                    // upper bound.
                    if (index == kids.Length - 1)
                    {
                        selected = kid;
                    }
                }
                if (selected != null)
                {
                    path.Add(selected);
                    PdfCosArray childKids = selected[PdfNames.Kids] as PdfCosArray;
                    // A chosen node without /Kids is the leaf, which ends the descent.
                    if (childKids == null)
                    {
                        return;
                    }
                    FindInsertionPath(childKids, key, path); return;
                }
            }
        }
        /// <summary>
        /// Widens /Limits on every node of the path. With the default tree, inserting 7 picks the
        /// only leaf (7 &gt; 0, but it is the last child), then its [0 0] becomes [0 7];
        /// ViewFunction is set on any limits array that changed.
        /// </summary>
        private void ExtendLimits(List<PdfCosDictionary> path, int key)
        {
            int index = 0;
            while (index < path.Count)
            {
                PdfCosArray limits = path[index][PdfNames.Limits] as PdfCosArray;
                int lowerLimit = Convert.ToInt32((limits[0] as PdfCosNumber).Value);
                int upperLimit = Convert.ToInt32((limits[1] as PdfCosNumber).Value);
                if (key < lowerLimit)
                {
                    (limits[0] as PdfCosNumber).Value = key;
                    limits.ViewFunction = true;
                }
                if (key > upperLimit)
                {
                    (limits[1] as PdfCosNumber).Value = key;
                    limits.ViewFunction = true;
                }
                index++;
            }
        }
        private List<PdfCosDictionary> FindLookupPath(PdfCosArray kids, int key)
        {
            List<PdfCosDictionary> path = new List<PdfCosDictionary>();
            FindLookupPath(kids, key, path);
            return path;
        }
        /// <summary>
        /// Descends into the first child whose closed range [lower, upper] holds the key; a key in
        /// no range at some level appends null, so the path ends in null whenever lookup fails.
        /// </summary>
        private void FindLookupPath(PdfCosArray kids, int key, List<PdfCosDictionary> path)
        {
            bool found = false;
            for (int index = 0; index < kids.Length; index++)
            {
                PdfCosDictionary kid = kids[index] as PdfCosDictionary;
                PdfCosArray limits = kid[PdfNames.Limits] as PdfCosArray;
                int lowerLimit = Convert.ToInt32((limits[0] as PdfCosNumber).Value);
                int upperLimit = Convert.ToInt32((limits[1] as PdfCosNumber).Value);
                if (key >= lowerLimit)
                {
                    if (key <= upperLimit)
                    {
                        path.Add(kid);
                        PdfCosArray childKids = kid[PdfNames.Kids] as PdfCosArray;
                        if (childKids != null)
                        {
                            FindLookupPath(childKids, key, path);
                        }
                        found = true;
                        break;
                    }
                }
            }
            // The null entry tells the callers that no leaf holds the key.
            if (found == false)
            {
                path.Add((PdfCosDictionary)null);
            }
        }
    }
}
