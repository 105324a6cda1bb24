/*
 * Wraps the dictionaries behind optional content groups and membership dictionaries, and keeps
 * managed collections of them in step with their backing arrays. Each wrapper keeps its dictionary
 * in cosOc. The collections copy each insert, replace, remove and clear into a PdfCosArray at the
 * same index, so the list and the array have to keep matching positions. PdfOptionalContentSet
 * binds its group collection to the array stored under OCGs, so adding a group edits the set's
 * dictionary directly. PdfOptionalContentGroupList maps each group dictionary back to its wrapper,
 * and the display tree builders use that map to turn order entries into nodes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics.OptionalContent
{
    /// <summary>
    /// Represents Optional Content Base that is common to Optional Content Group (OCG) and Optional Content Membership Dictionary (OCMD).
    /// </summary>
    public abstract class PdfOptionalContentBase
    {
        /// <summary>
        /// Dictionary that holds this object's entries. The subclasses' internal constructors
        /// replace the default one with an existing dictionary, so later edits land in that same
        /// object.
        /// </summary>
        protected PdfCosDictionary cosOc;

        /// <summary>
        /// Gives each new object a fresh, empty dictionary, which the public subclass constructors
        /// then fill with Type and their other keys.
        /// </summary>
        internal PdfOptionalContentBase()
        {
            this.cosOc = new PdfCosDictionaryContainer();
        }

        internal PdfCosDictionary CosDictionary
        {
            get
            {
                return this.cosOc;
            }
        }
    }

    /// <summary>
    /// Represents collection of the Optional Content Groups.
    /// </summary>
    public class PdfOptionalContentGroupCollection : Collection<PdfOptionalContentBase>
    {
        /// <summary>
        /// Backing array kept in step with the list. It stays null for instances built with the
        /// flag constructor, and then only the in-memory list changes.
        /// </summary>
        private PdfCosArray cosArray;
        /// <summary>
        /// Checked first by insert, replace, remove and clear; when false, each of them throws
        /// InvalidOperationException before anything changes.
        /// </summary>
        private bool isCollectionMutableAndManaged;
        /// <summary>
        /// Label lookup used by AddWithLabel and the string indexer; only the flag constructor
        /// creates it.
        /// </summary>
        private Dictionary<string, PdfOptionalContentBase> dictionary;

        internal PdfOptionalContentGroupCollection(bool isMutable)
        {
            this.isCollectionMutableAndManaged = isMutable;
            this.dictionary = new Dictionary<string, PdfOptionalContentBase>();
        }

        /// <summary>
        /// Array-backed instances start mutable, and InsertItem and SetItem reject
        /// PdfOptionalContentSet items for them. The item list itself starts empty even when the
        /// array already has entries.
        /// </summary>
        internal PdfOptionalContentGroupCollection(PdfCosArray cosArray)
        {
            this.isCollectionMutableAndManaged = true;
            this.cosArray = cosArray;
        }

        internal bool IsMutable
        {
            get
            {
                return this.isCollectionMutableAndManaged;
            }
            set
            {
                this.isCollectionMutableAndManaged = value;
            }
        }

        /// <summary>
        /// Gets Optional Content Group stored in dictionary
        /// </summary>
        /// <param name="key">Key to stored optional content group</param>
        /// <returns>Optional Content Group of selected key</returns>
        internal PdfOptionalContentBase this[string key]
        {
            get
            {
                // A missing key yields null rather than an exception.
                PdfOptionalContentBase optionalContentGroup = null;
                bool isExisting = this.dictionary.TryGetValue(key, out optionalContentGroup);
                return optionalContentGroup;
            }
        }

        /// <summary>
        /// Adds Optional Content Group to the collection and stores it in dictionary
        /// </summary>
        /// <param name="label">Key to use</param>
        /// <param name="optionalContentGroup">Value matching the key to store</param>
        internal void AddWithLabel(string label, PdfOptionalContentBase optionalContentGroup)
        {
            // Add runs InsertItem first, so a read-only collection throws before the label is
            // stored. A label used twice ends up pointing at the later group, while the earlier
            // group stays in the list.
            this.Add(optionalContentGroup);
            this.dictionary[label] = optionalContentGroup;
        }

        protected override void InsertItem(int index, PdfOptionalContentBase item)
        {
            if (!this.isCollectionMutableAndManaged)
            {
                throw new InvalidOperationException("Collection is readonly we cannot add groups to it from this location. Plese add new OCG in the catalog point of OCG.");
            }

            if (this.cosArray != null)
            {
                if (item is PdfOptionalContentSet)
                {
                    throw new InvalidOperationException("We cannot add OCMD of OCG type to OCG in Catalog.OCProperties.");
                }

                // The dictionary is inserted only if it is not already in the array, and the
                // wrapper is then checked separately. Example: adding group g twice leaves one
                // array entry and Count 1.
                if (this.cosArray.IndexOf(item.CosDictionary) == -1)
                {
                    this.cosArray.Insert(index, item.CosDictionary);
                }
            }

            // A wrapper already in the list is dropped silently rather than rejected.
            if (this.IndexOf(item) == -1)
            {
                base.InsertItem(index, item);
            }
        }

        protected override void SetItem(int index, PdfOptionalContentBase item)
        {
            if (!this.isCollectionMutableAndManaged)
            {
                throw new InvalidOperationException("Collection is readonly we cannot add groups to it from this location. Plese add new OCG in the catalog point of OCG.");
            }

            if (this.cosArray != null)
            {
                if (item is PdfOptionalContentSet)
                {
                    throw new InvalidOperationException("We cannot add OCMD of OCG type to OCG in Catalog.OCProperties.");
                }

                // The array slot is written only when the new dictionary is not already in the
                // array, and the list slot only when the wrapper is not already listed.
                if (this.cosArray.IndexOf(item.CosDictionary) == -1)
                {
                    this.cosArray[index] = item.CosDictionary;
                }
            }

            if (this.IndexOf(item) == -1)
            {
                base.SetItem(index, item);
            }
        }

        protected override void ClearItems()
        {
            if (!this.isCollectionMutableAndManaged)
            {
                throw new InvalidOperationException("Collection is readonly we cannot add groups to it from this location. Plese add new OCG in the catalog point of OCG.");
            }

            // The list is cleared before the array, so the two end empty together.
            base.ClearItems();
            if (this.cosArray != null)
            {
                this.cosArray.Clear();
            }
        }

        protected override void RemoveItem(int index)
        {
            if (!this.isCollectionMutableAndManaged)
            {
                throw new InvalidOperationException("Collection is readonly we cannot add groups to it from this location. Plese add new OCG in the catalog point of OCG.");
            }

            // Removes the array entry at the same index as the list entry, which relies on both
            // having the same order.
            if (this.cosArray != null)
            {
                this.cosArray.RemoveAt(index);
            }

            base.RemoveItem(index);
        }
    }

    /// <summary>
    /// Represents Optional Content Membership Dictionary (OCMD). 
    /// OCMDs express visibility in terms of the visibility of one or more 
    /// OCGs using a boolean expression.
    /// </summary>
    public class PdfOptionalContentSet : PdfOptionalContentBase
    {
        /// <summary>
        /// Bound to the array under OCGs in this set's dictionary.
        /// </summary>
        private PdfOptionalContentGroupCollection optionalContentGroups;

        /// <summary>
        /// Initializes a new PdfOptionalContentSet object.
        /// </summary>
        public PdfOptionalContentSet()
        {
            this.cosOc[PdfNames.Type] = PdfNames.OCMD;

            PdfCosArray optionalContentGroups = new PdfCosArray();
            this.cosOc[PdfNames.OCGs] = optionalContentGroups;
            // The collection shares the array just stored, so Add and Remove edit OCGs in the
            // dictionary directly.
            this.optionalContentGroups = new PdfOptionalContentGroupCollection(optionalContentGroups);
        }

        internal PdfOptionalContentSet(PdfCosDictionary cosOcmd)
        {
            this.cosOc = cosOcmd;

            // OCGs may hold an array, a single group dictionary or nothing. All three cases end up
            // as an array written back under OCGs; for example, a lone dictionary d becomes [d],
            // and a missing entry becomes an empty array.
            PdfCosArray optionalContentGroups = cosOcmd[PdfNames.OCGs] as PdfCosArray;
            if (optionalContentGroups == null)
            {
                optionalContentGroups = new PdfCosArray();
                PdfCosDictionary singleOC = cosOcmd[PdfNames.OCGs] as PdfCosDictionary;
                if (singleOC != null)
                {
                    optionalContentGroups.Add(singleOC);
                }

                cosOcmd[PdfNames.OCGs] = optionalContentGroups;
            }

            // Bound to the normalised array; the wrapper list starts empty.
            this.optionalContentGroups = new PdfOptionalContentGroupCollection(optionalContentGroups);

            cosOcmd.ShowAspect = false;
            optionalContentGroups.ShowAspect = false;
        }

        /// <summary>
        /// Gets collection of Optional Content Groups.
        /// </summary>
        public PdfOptionalContentGroupCollection OptionalContentGroups
        {
            get
            {
                return this.optionalContentGroups;
            }
        }

        /// <summary>
        /// Gets or sets visibility policy of the Optional Content Membership Dictionary.
        /// </summary>
        public PdfOptionalContentVisibilityPolicy VisibilityPolicy
        {
            get
            {
                PdfOptionalContentVisibilityPolicy returnValue = PdfOptionalContentVisibilityPolicy.AnyOn;
                // A missing P and any name outside the four listed cases both read as AnyOn.
                string stringValue = this.cosOc.GetKeyValueAsString(PdfNames.P, "AnyOn");
                switch (stringValue)
                {
                    case "AllOn":
                        returnValue = PdfOptionalContentVisibilityPolicy.AllOn;
                        break;
                    case "AnyOn":
                        returnValue = PdfOptionalContentVisibilityPolicy.AnyOn;
                        break;
                    case "AllOff":
                        returnValue = PdfOptionalContentVisibilityPolicy.AllOff;
                        break;
                    case "AnyOff":
                        returnValue = PdfOptionalContentVisibilityPolicy.AnyOff;
                        break;
                }
                return returnValue;
            }
            set
            {
                // An out-of-range enum value reaches default and returns without touching P.
                switch (value)
                {
                    case PdfOptionalContentVisibilityPolicy.AllOn:
                        this.cosOc[PdfNames.P] = PdfNames.AllOn;
                        break;
                    case PdfOptionalContentVisibilityPolicy.AnyOn:
                        this.cosOc[PdfNames.P] = PdfNames.AnyOn;
                        break;
                    case PdfOptionalContentVisibilityPolicy.AllOff:
                        this.cosOc[PdfNames.P] = PdfNames.AllOff;
                        break;
                    case PdfOptionalContentVisibilityPolicy.AnyOff:
                        this.cosOc[PdfNames.P] = PdfNames.AnyOff;
                        break;
                    default:
                        return;
                }
            }
        }
    }

    /// <summary>
    /// Represents collection of Optional Content Groups in the document.
    /// </summary>
    internal class PdfOptionalContentGroupList : Collection<PdfOptionalContentGroup>
    {

        /// <summary>
        /// Maps each group dictionary to its wrapper so order entries can be resolved. The
        /// constructor and every insert and replace fill it.
        /// </summary>
        private Dictionary<PdfCosObject, PdfOptionalContentBase> map;
        /// <summary>
        /// When true, InsertItem skips both duplicate checks and always adds to the list, the map
        /// and the array.
        /// </summary>
        private bool isInitialization;
        /// <summary>
        /// Either the OCGs array of the properties dictionary or, for the parameterless
        /// constructor, a new detached array.
        /// </summary>
        private PdfCosArray cosOCGArray;

        internal PdfOptionalContentGroupList()
        {
            this.cosOCGArray = new PdfCosArray();
            this.isInitialization = false;
            this.map = new Dictionary<PdfCosObject, PdfOptionalContentBase>();
        }

        internal PdfOptionalContentGroupList(PdfCosDictionary cosOCPropertiesDictionary)
        {
            this.map = new Dictionary<PdfCosObject, PdfOptionalContentBase>();
            this.isInitialization = false;
            // A missing or non-array OCGs entry is replaced by a new empty array, which is stored
            // back into the properties dictionary.
            cosOCGArray = cosOCPropertiesDictionary[PdfNames.OCGs] as PdfCosArray;
            if (cosOCGArray == null)
            {
                cosOCGArray = new PdfCosArray();
                cosOCPropertiesDictionary[PdfNames.OCGs] = cosOCGArray;
            }

            // Only dictionary entries become groups. Any other entry is removed and i is stepped
            // back so the shifted entry is not skipped; for example, [d1, 5, d2] becomes [d1, d2]
            // with both wrapped.
            for (int i = 0; i < cosOCGArray.Length; i++)
            {
                PdfCosDictionary optionalContentGroupDictionary = cosOCGArray[i] as PdfCosDictionary;
                if (optionalContentGroupDictionary != null)
                {
                    PdfOptionalContentGroup optionalContentGroup = new PdfOptionalContentGroup(optionalContentGroupDictionary);
                    // base.InsertItem adds only the wrapper, because the dictionary is already in
                    // the array.
                    base.InsertItem(this.Count, optionalContentGroup);
                    this.map[optionalContentGroupDictionary] = optionalContentGroup;
                }
                else
                {
                    cosOCGArray.RemoveAt(i);
                    i--;
                }
            }
        }

        internal bool IsInitialization
        {
            get
            {
                return this.isInitialization;
            }
            set
            {
                this.isInitialization = value;
            }
        }

        internal PdfCosArray CosOCGArray
        {
            get
            {
                return this.cosOCGArray;
            }
            set
            {
                this.cosOCGArray = value;
            }
        }

        protected override void InsertItem(int index, PdfOptionalContentGroup newItem)
        {
            // Outside initialization, a wrapper already in the list is not inserted again.
            if (this.isInitialization || this.IndexOf(newItem) == -1)
            {
                base.InsertItem(index, newItem);
            }
            // The map and the array change only for a dictionary not yet in the array. An index
            // past the array's end appends instead, which covers a list and array whose lengths
            // differ.
            if (this.isInitialization || this.cosOCGArray.IndexOf(newItem.CosDictionary) == -1)
            {
                map[newItem.CosDictionary] = newItem;

                if (index > cosOCGArray.Length)
                {
                    cosOCGArray.Add(newItem.CosDictionary);
                }
                else
                {
                    cosOCGArray.Insert(index, newItem.CosDictionary);
                }
            }
        }

        protected override void SetItem(int index, PdfOptionalContentGroup newItem)
        {
            // Replaces the list slot and the array slot at the same index and maps the new
            // dictionary to its wrapper.
            base.SetItem(index, newItem);
            cosOCGArray[index] = newItem.CosDictionary;
            this.map[newItem.CosDictionary] = newItem;
        }

        protected override void RemoveItem(int index)
        {
            // The key is read from the array before removal so that its map entry can be dropped.
            PdfCosObject cosOCG = cosOCGArray[index];
            this.map.Remove(cosOCG);
            base.RemoveItem(index);
            cosOCGArray.RemoveAt(index);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            this.cosOCGArray.Clear();
            this.map.Clear();
        }

        internal PdfOptionalContentGroup GetOptionalContentGroupForCosObject(PdfCosObject cosOCG)
        {
            // Returns null both for an object not in the map and for a mapped value that is not a
            // PdfOptionalContentGroup.
            PdfOptionalContentGroup returnValue = null;
            if (this.map.ContainsKey(cosOCG))
            {
                returnValue = this.map[cosOCG] as PdfOptionalContentGroup;
            }
            return returnValue;
        }

    }
}
