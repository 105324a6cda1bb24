/*
 * Wraps optional content dictionaries in typed objects: a group whose default state and view,
 * print and export usage are stored in its dictionary, a set that joins groups under a visibility
 * policy, and a collection that can mirror its items into a backing array. Each property reads the
 * dictionary on every get and writes it on every set, so nothing is cached except Locked, which
 * lives only in a field. A set builds its collection over the OCGs array of its own dictionary, so
 * groups added through that collection are also inserted into the array. Only collections created
 * from the boolean flag also keep a string-keyed lookup map.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics.OptionalContent
{
    /// <summary>
    /// The public constructor makes a fresh dictionary of type OCG. The internal one wraps an
    /// existing dictionary exactly as found.
    /// </summary>
    public class PdfOptionalContentGroup : PdfOptionalContentBase
    {
        /// <summary>
        /// Kept only in this field and never written to the dictionary, so a group rebuilt from its
        /// dictionary starts unlocked.
        /// </summary>
        private bool _locked;

        public PdfOptionalContentGroup()
        {
            cosOc[PdfNames.Type] = PdfNames.OCG;
            // New groups start On, so the view state entry is written into the dictionary at once.
            DefaultState = PdfOptionalContentGroupDefaultState.On;
            _locked = false;
        }

        internal PdfOptionalContentGroup(PdfCosDictionary cosOcgDictionary)
        {
            // Replaces the empty dictionary made by the base constructor. Nothing is written to
            // the wrapped one, so its Type and state entries stay as read.
            this.cosOc = cosOcgDictionary;
        }

        public string Name
        {
            // Returns null when no name entry is stored.
            get { return cosOc.GetKeyValueAsString(PdfNames.Name, null); }
            set
            {
                // Empty strings are refused as well as null, and both throw ArgumentNullException.
                if (String.IsNullOrEmpty(value))
                    throw new ArgumentNullException("value");
                cosOc[PdfNames.Name] = new PdfCosString(value);
            }
        }

        public PdfOptionalContentGroupDefaultState DefaultState
        {
            get
            {
                PdfOptionalContentGroupDefaultState result = PdfOptionalContentGroupDefaultState.None;
                // A missing entry reads as an empty string. It and any value other than ON or OFF
                // fall through the switch, so the getter returns None.
                string viewState = cosOc.GetKeyValueAsString(PdfCustomNames.ViewState, "");
                switch (viewState)
                {
                    case "ON":
                        result = PdfOptionalContentGroupDefaultState.On;
                        break;
                    case "OFF":
                        result = PdfOptionalContentGroupDefaultState.Off;
                        break;

                }
                return result;
            }
            set
            {
                // Each enum value writes its own name. A value outside these three cases leaves
                // the dictionary unchanged.
                switch (value)
                {
                    case PdfOptionalContentGroupDefaultState.On:
                        cosOc[PdfCustomNames.ViewState] = PdfNames.ON;
                        break;
                    case PdfOptionalContentGroupDefaultState.Off:
                        cosOc[PdfCustomNames.ViewState] = PdfNames.OFF;
                        break;
                    case PdfOptionalContentGroupDefaultState.None:
                        cosOc[PdfCustomNames.ViewState] = PdfNames.None;
                        break;
                }
            }
        }

        public bool Locked
        {
            get { return _locked; }
            set { _locked = value; }
        }

        public PdfOptionalContentGroupVisibilityState VisibilityState
        {
            get
            {
                // Walks Usage, then its View dictionary, then the state inside View. A missing or
                // non-dictionary level at any step leaves the default VisibleWhenOn.
                PdfOptionalContentGroupVisibilityState result = PdfOptionalContentGroupVisibilityState.VisibleWhenOn;
                PdfCosDictionary cosUsage = cosOc[PdfNames.Usage] as PdfCosDictionary;
                if (cosUsage != null)
                {
                    PdfCosDictionary cosView = cosUsage[PdfNames.View] as PdfCosDictionary;
                    if (cosView != null)
                    {
                        string viewState = cosView.GetKeyValueAsString(PdfCustomNames.ViewState, "");
                        if (viewState == "ON")
                            result = PdfOptionalContentGroupVisibilityState.AlwaysVisible;
                        else if (viewState == "OFF")
                            result = PdfOptionalContentGroupVisibilityState.NeverVisible;
                    }
                }
                return result;
            }
            set
            {
                // Assigning the state already reported does nothing, so no empty Usage or View
                // dictionaries are created by a no-op.
                if (value != VisibilityState)
                {
                    PdfCosDictionary cosUsage = cosOc[PdfNames.Usage] as PdfCosDictionary;
                    if (cosUsage == null)
                    {
                        // A Usage dictionary is created only for the two explicit states, because
                        // VisibleWhenOn is expressed by having no View entry.
                        if (value == PdfOptionalContentGroupVisibilityState.AlwaysVisible || value == PdfOptionalContentGroupVisibilityState.NeverVisible)
                        {
                            cosUsage = new PdfCosDictionary();
                            cosOc[PdfNames.Usage] = cosUsage;
                        }
                    }
                    if (value == PdfOptionalContentGroupVisibilityState.VisibleWhenOn)
                    {
                        // Setting View to null means the getter no longer finds a View dictionary
                        // and falls back to VisibleWhenOn. Other entries in Usage, such as Print
                        // or Export, are kept.
                        cosUsage[PdfNames.View] = null;
                        return;
                    }
                    // An existing View dictionary is reused, so any other entries already in it
                    // survive.
                    PdfCosDictionary cosView = cosUsage[PdfNames.View] as PdfCosDictionary;
                    if (cosView == null)
                    {
                        cosView = new PdfCosDictionary();
                        cosUsage[PdfNames.View] = cosView;
                    }
                    // AlwaysVisible is stored as ON, and any other explicit state is stored as
                    // OFF.
                    cosView[PdfNames.ViewState] = value == PdfOptionalContentGroupVisibilityState.AlwaysVisible ? PdfNames.ON : PdfNames.OFF;
                }
            }
        }

        public PdfOptionalContentGroupPrintState PrintState
        {
            get
            {
                // Follows the same path as VisibilityState, reading Usage, then Print, then the
                // state inside Print. A missing level gives PrintWhenVisible.
                PdfOptionalContentGroupPrintState result = PdfOptionalContentGroupPrintState.PrintWhenVisible;
                PdfCosDictionary cosUsage = cosOc[PdfNames.Usage] as PdfCosDictionary;
                if (cosUsage != null)
                {
                    PdfCosDictionary cosPrint = cosUsage[PdfNames.Print] as PdfCosDictionary;
                    if (cosPrint != null)
                    {
                        string printState = cosPrint.GetKeyValueAsString(PdfCustomNames.PrintState, "");
                        if (printState == "ON")
                            result = PdfOptionalContentGroupPrintState.AlwaysPrint;
                        else if (printState == "OFF")
                            result = PdfOptionalContentGroupPrintState.NeverPrint;
                    }
                }
                return result;
            }
            set
            {
                // A no-op assignment returns without creating any dictionaries.
                if (value != PrintState)
                {
                    PdfCosDictionary cosUsage = cosOc[PdfNames.Usage] as PdfCosDictionary;
                    if (cosUsage == null)
                    {
                        // Usage is added only when an explicit print state has to be recorded.
                        if (value == PdfOptionalContentGroupPrintState.AlwaysPrint || value == PdfOptionalContentGroupPrintState.NeverPrint)
                        {
                            cosUsage = new PdfCosDictionary();
                            cosOc[PdfNames.Usage] = cosUsage;
                        }
                    }
                    if (value == PdfOptionalContentGroupPrintState.PrintWhenVisible)
                    {
                        // Dropping the Print entry restores PrintWhenVisible, because the getter
                        // finds no Print dictionary. View and Export entries in Usage are left
                        // alone.
                        cosUsage[PdfNames.Print] = null;
                        return;
                    }
                    // The existing Print dictionary is reused, so other keys already stored in it
                    // are kept.
                    PdfCosDictionary cosView = cosUsage[PdfNames.Print] as PdfCosDictionary;
                    if (cosView == null)
                    {
                        cosView = new PdfCosDictionary();
                        cosUsage[PdfNames.Print] = cosView;
                    }
                    // AlwaysPrint becomes ON, and every other explicit state becomes OFF.
                    cosView[PdfNames.PrintState] = value == PdfOptionalContentGroupPrintState.AlwaysPrint ? PdfNames.ON : PdfNames.OFF;
                }
            }
        }

        public PdfOptionalContentGroupExportState ExportState
        {
            get
            {
                // Reads Usage, then Export, then the state inside Export. When any level is absent
                // the result is ExportWhenVisible.
                PdfOptionalContentGroupExportState result = PdfOptionalContentGroupExportState.ExportWhenVisible;
                PdfCosDictionary cosUsage = cosOc[PdfNames.Usage] as PdfCosDictionary;
                if (cosUsage != null)
                {
                    PdfCosDictionary cosExport = cosUsage[PdfNames.Export] as PdfCosDictionary;
                    if (cosExport != null)
                    {
                        string exportState = cosExport.GetKeyValueAsString(PdfCustomNames.ExportState, "");
                        if (exportState == "ON")
                            result = PdfOptionalContentGroupExportState.AlwaysExport;
                        else if (exportState == "OFF")
                            result = PdfOptionalContentGroupExportState.NeverExport;
                    }
                }
                return result;
            }
            set
            {
                // Leaves the dictionary untouched when the requested state is already in effect.
                if (value != ExportState)
                {
                    PdfCosDictionary cosUsage = cosOc[PdfNames.Usage] as PdfCosDictionary;
                    if (cosUsage == null)
                    {
                        // Usage is created only for AlwaysExport or NeverExport.
                        if (value == PdfOptionalContentGroupExportState.AlwaysExport || value == PdfOptionalContentGroupExportState.NeverExport)
                        {
                            cosUsage = new PdfCosDictionary();
                            cosOc[PdfNames.Usage] = cosUsage;
                        }
                    }
                    if (value == PdfOptionalContentGroupExportState.ExportWhenVisible)
                    {
                        // Removing Export makes the getter fall back to ExportWhenVisible, without
                        // touching the View or Print entries.
                        cosUsage[PdfNames.Export] = null;
                        return;
                    }
                    // A present Export dictionary is reused rather than replaced.
                    PdfCosDictionary cosView = cosUsage[PdfNames.Export] as PdfCosDictionary;
                    if (cosView == null)
                    {
                        cosView = new PdfCosDictionary();
                        cosUsage[PdfNames.Export] = cosView;
                    }
                    // AlwaysExport writes ON, and any other explicit state writes OFF.
                    cosView[PdfNames.ExportState] = value == PdfOptionalContentGroupExportState.AlwaysExport ? PdfNames.ON : PdfNames.OFF;
                }
            }
        }
    }

    /// <summary>
    /// Holds groups or sets. When built over a cos array, it inserts, replaces, removes and clears
    /// entries in that array together with its own list. A collection whose first-level flag is
    /// false throws on every change.
    /// </summary>
    public class PdfOptionalContentGroupCollection : Collection<PdfOptionalContentBase>
    {
        /// <summary>
        /// Null for collections made from the boolean flag. Edits to those collections touch only
        /// the in-memory list.
        /// </summary>
        private PdfCosArray cosCollection;
        private bool _isFirstLevelCollection;
        /// <summary>
        /// Created only by the flag constructor.
        /// </summary>
        private Dictionary<string, PdfOptionalContentBase> map;

        internal PdfOptionalContentGroupCollection(bool isFirstLevelCollection)
        {
            _isFirstLevelCollection = isFirstLevelCollection;
            map = new Dictionary<string, PdfOptionalContentBase>();
        }

        internal PdfOptionalContentGroupCollection(PdfCosArray cosCollection)
        {
            // A collection built over an array is always editable.
            _isFirstLevelCollection = true;
            this.cosCollection = cosCollection;
        }

        internal bool IsFirstLevel
        {
            get { return _isFirstLevelCollection; }
            set { _isFirstLevelCollection = value; }
        }

        /// <summary>
        /// TryGetValue leaves the item null, so an unknown key returns null instead of throwing.
        /// </summary>
        internal PdfOptionalContentBase this[string key]
        {
            get
            {
                PdfOptionalContentBase item = null;
                var found = map.TryGetValue(key, out item);
                return item;
            }
        }

        internal void Add(string key, PdfOptionalContentBase value)
        {
            // Goes through InsertItem at the end of the list, so the read-only and set checks run
            // first. The key is recorded even when the item was already present and not added
            // again. A repeated key points to the latest value.
            Add(value);
            map[key] = value;
        }

        protected override void InsertItem(int index, PdfOptionalContentBase newItem)
        {
            if (!_isFirstLevelCollection)
                throw new InvalidOperationException("Nested collections are read only.");

            // Sets are refused only when an array backs the collection.
            if (cosCollection != null)
            {
                if (newItem is PdfOptionalContentSet)
                    throw new InvalidOperationException("Optional content sets are not allowed in this collection.");
                // A dictionary already in the array is not inserted a second time.
                if (cosCollection.IndexOf(newItem.Register) == -1)
                {
                    cosCollection.Insert(index, newItem.Register);
                }
            }
            // An item already in the list is skipped without an error.
            if (IndexOf(newItem) == -1)
            {
                base.InsertItem(index, newItem);
            }
        }

        protected override void SetItem(int index, PdfOptionalContentBase newItem)
        {
            if (!_isFirstLevelCollection)
                throw new InvalidOperationException("Nested collections are read only.");

            if (cosCollection != null)
            {
                if (newItem is PdfOptionalContentSet)
                    throw new InvalidOperationException("Optional content sets are not allowed in this collection.");
                // The array slot is overwritten only when the new dictionary is not already
                // somewhere in the array.
                if (cosCollection.IndexOf(newItem.Register) == -1)
                {
                    cosCollection[index] = newItem.Register;
                }
            }
            if (IndexOf(newItem) == -1)
            {
                base.SetItem(index, newItem);
            }
        }

        protected override void ClearItems()
        {
            if (!_isFirstLevelCollection)
                throw new InvalidOperationException("Nested collections are read only.");
            // The list is cleared first, then the backing array if there is one.
            base.ClearItems();
            if (cosCollection != null)
                cosCollection.Clear();
        }

        protected override void RemoveItem(int index)
        {
            if (!_isFirstLevelCollection)
                throw new InvalidOperationException("Nested collections are read only.");
            // Removes the array entry at the same index as the list entry, so this relies on both
            // holding items in the same order.
            if (cosCollection != null)
                cosCollection.RemoveAt(index);
            base.RemoveItem(index);
        }
    }

    /// <summary>
    /// Set of type OCMD whose member groups are listed in an OCGs array that its collection writes
    /// through to.
    /// </summary>
    public class PdfOptionalContentSet : PdfOptionalContentBase
    {
        private PdfOptionalContentGroupCollection _optionalContentGroupCollection;

        public PdfOptionalContentSet()
        {
            cosOc[PdfNames.Type] = PdfNames.OCMD;
            // The same array instance is stored in the dictionary and passed to the collection, so
            // additions through OptionalContentGroups show up in the dictionary.
            PdfCosArray cosOptionalContentGroupCollection = new PdfCosArray();
            cosOc[PdfNames.OCGs] = cosOptionalContentGroupCollection;
            _optionalContentGroupCollection = new PdfOptionalContentGroupCollection(cosOptionalContentGroupCollection);
        }

        internal PdfOptionalContentSet(PdfCosDictionary cosOCMD)
        {
            this.cosOc = cosOCMD;

            PdfCosArray cosOptionalContentGroupCollection = cosOCMD[PdfNames.OCGs] as PdfCosArray;

            // OCGs may hold a single group dictionary instead of an array. That dictionary is
            // wrapped in a new array, which then replaces the entry. For example, OCGs holding one
            // group becomes an array of length 1, and a missing entry becomes an empty array.
            if (cosOptionalContentGroupCollection == null)
            {
                cosOptionalContentGroupCollection = new PdfCosArray();
                PdfCosDictionary cosOcg = cosOCMD[PdfNames.OCGs] as PdfCosDictionary;
                if (cosOcg != null)
                    cosOptionalContentGroupCollection.Add(cosOcg);
                cosOCMD[PdfNames.OCGs] = cosOptionalContentGroupCollection;
            }
            _optionalContentGroupCollection = new PdfOptionalContentGroupCollection(cosOptionalContentGroupCollection);
            cosOCMD.IncreasePackage = false;
            cosOptionalContentGroupCollection.IncreasePackage = false;
        }

        public PdfOptionalContentGroupCollection OptionalContentGroups
        {
            get { return _optionalContentGroupCollection; }
        }

        public PdfOptionalContentVisibilityPolicy VisibilityPolicy
        {
            get
            {
                // A missing P entry reads as AnyOn, and any name other than AllOn, AllOff or
                // AnyOff also gives AnyOn.
                PdfOptionalContentVisibilityPolicy result = PdfOptionalContentVisibilityPolicy.AnyOn;
                string visibilityPolicy = cosOc.GetKeyValueAsString(PdfNames.P, "AnyOn");
                switch (visibilityPolicy)
                {
                    case "AllOn":
                        result = PdfOptionalContentVisibilityPolicy.AllOn;
                        break;
                    case "AllOff":
                        result = PdfOptionalContentVisibilityPolicy.AllOff;
                        break;
                    case "AnyOff":
                        result = PdfOptionalContentVisibilityPolicy.AnyOff;
                        break;
                }
                return result;
            }
            set
            {
                // Each policy writes its matching name to P. A value outside the four cases writes
                // nothing.
                switch (value)
                {
                    case PdfOptionalContentVisibilityPolicy.AllOn:
                        cosOc[PdfNames.P] = PdfNames.AllOn;
                        break;
                    case PdfOptionalContentVisibilityPolicy.AnyOn:
                        cosOc[PdfNames.P] = PdfNames.AnyOn;
                        break;
                    case PdfOptionalContentVisibilityPolicy.AllOff:
                        cosOc[PdfNames.P] = PdfNames.AllOff;
                        break;
                    case PdfOptionalContentVisibilityPolicy.AnyOff:
                        cosOc[PdfNames.P] = PdfNames.AnyOff;
                        break;
                }
            }
        }
    }
}
