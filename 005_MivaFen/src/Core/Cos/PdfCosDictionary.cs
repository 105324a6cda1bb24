/*
 * Stores a PDF dictionary as a map from PdfCosName keys to PdfCosObject values and tracks whether
 * it has been modified. Values are read through two indexers and through typed getters that fall
 * back to a caller's default. String keys are mapped to names by PdfNames.GetMatchingName and,
 * when new, checked by CheckKey. Every write through the indexers sets a modified flag;
 * SplitCommand reads that flag recursively, and SortCondition resets it across a whole tree,
 * stamping each dictionary with a context id so each one is visited once per call. Saving runs
 * through ExtractDockingPane, ReplaceStore and FindTreeNode, which write each key followed by
 * either an indirect reference or the value's own serialization into
 * saveContext.BatchBuildTreeNode.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using MivaFen.Xamarin.iOS;
using MivaFen.Core;

namespace MivaFen.Core.Cos
{
    /// <summary>
    /// Represents PDF Dictionary Object.
    /// </summary>
    /// <seealso cref="PdfCosDictionaryContainer"/>
    public class PdfCosDictionary : PdfCosObject
    {
        #region Fields

        /// <summary>
        /// Context id of the last SortCondition call that reached this dictionary. It starts at 0,
        /// so a SortCondition call with id 0 on a fresh dictionary returns at once.
        /// </summary>
        private int      modifiedContextId;
        /// <summary>
        /// This dictionary's own modified flag; nested entries keep their own, and SplitCommand
        /// combines them.
        /// </summary>
        private bool     isModified;

        /// <summary>
        /// Backing map. The Dictionary-taking constructor stores the caller's instance, so the map
        /// can be shared with other objects, such as the container made by EditForm.
        /// </summary>
        protected Dictionary<PdfCosName, PdfCosObject>  items;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates new instance of PdfCosDictionary object.
        /// </summary>
        public PdfCosDictionary()
        {
            this.items              = new Dictionary<PdfCosName, PdfCosObject>();
            // A newly built dictionary counts as modified until a caller resets the flag.
            this.isModified         = true;

            queryPosition = PdfCosObjectType.Dictionary;
        }

        /// <summary>
        /// Creates new instance of PdfCosDictionary object with specified values.
        /// </summary>
        /// <param name="initArray">Array initializer.</param>
        internal PdfCosDictionary(params PdfCosObject[] initArray): this()
        {
            // Reads the arguments as key, value pairs, so with an odd count the last argument is
            // ignored; five items give two entries. A key that is not a PdfCosName becomes null,
            // and the Dictionary indexer then throws ArgumentNullException. A repeated key keeps
            // the later value.
            for (int i = 0; i < initArray.Length / 2; i++)
            {
                items[initArray[2 * i] as PdfCosName] = initArray[2 * i + 1];
            }
        }

        /// <summary>
        /// Creates new instance of PdfCosDictionary object with specified values.
        /// </summary>
        /// <param name="initDict">Dictionary initializer.</param>
        internal PdfCosDictionary(Dictionary<PdfCosName, PdfCosObject> initDict)
        {
            // Does not chain to the default constructor. The given map is used as is, not copied,
            // and null gives an empty map; the dictionary starts unmodified, unlike one built
            // empty.
            this.items           = initDict                             ?? new Dictionary<PdfCosName, PdfCosObject>();
            this.isModified      = false;

            queryPosition = PdfCosObjectType.Dictionary;
        }

        #endregion

        #region Internal Properties

        /// <summary>
        /// True when this dictionary is modified or any nested dictionary or array entry reports
        /// true, searched depth first. Setting it changes only this dictionary's own flag, so
        /// nested entries can still make it true afterwards.
        /// </summary>
        internal bool SplitCommand
        {
            get
            {

                if (isModified)
                {
                    return isModified;
                }

                // Dictionary entries whose Type is not Dictionary are skipped without being
                // searched, and values that are neither dictionaries nor arrays are ignored. The
                // first nested true ends the search.
                foreach (KeyValuePair<PdfCosName, PdfCosObject> currObj in items)
                {
                    PdfCosDictionary cosDictItem = currObj.Value as PdfCosDictionary;

                    if (cosDictItem != null)
                    {
                        switch (cosDictItem.Type)
                        {
                            case PdfCosObjectType.Dictionary:

                                if (!cosDictItem.SplitCommand)
                                {
                                    continue;
                                }

                                return cosDictItem.SplitCommand;
                            default:
                                continue;
                        }
                    }

                    PdfCosArray cosArrayItem = currObj.Value as PdfCosArray;

                    if (cosArrayItem != null)
                    {
                        if (cosArrayItem.SplitCommand)
                        {
                            return cosArrayItem.SplitCommand;
                        }
                        else
                        {
                            continue;
                        }
                    }
                }

                // No modified flag was found in this dictionary or in the nested entries searched.
                return false;
            }

            set
            {
                isModified = value;
            }

        }

        /// <summary>
        /// Returns the live backing map rather than a copy, so callers that change it bypass both
        /// the modified flag and the key checks of the indexers.
        /// </summary>
        internal Dictionary<PdfCosName, PdfCosObject> UpdateVector
        {
            get
            {
                return items;
            }
        }


        #endregion

        #region Public Properties

        /// <summary>
        /// Gets number of items in dictionary.
        /// </summary>
        public int Count
        {
            get
            {
                return items.Count;
            }
        }

        /// <summary>
        /// Gets object keys.
        /// </summary>
        public string[] Keys
        {
            get
            {
                // Names come out in the backing Dictionary's enumeration order, one string per
                // entry, taken from each key's Value.
                string[] oKeys = new string[this.Count];
                int      i     = 0;

                foreach (KeyValuePair<PdfCosName, PdfCosObject> value in items)
                {
                    oKeys[i] = value.Key.Value;

                    i++;
                }

                return oKeys;
            }
        }

        #endregion

        #region Public Indexers

        /// <summary>
        /// Gets or sets object value in dictionary.
        /// </summary>
        /// <remarks>
        /// If value set to null object is removed from dictionary.
        /// </remarks>
        /// <param name="key">Object key.</param>
        public PdfCosObject this[PdfCosName key]
        {
            get
            {
                // A missing key yields null rather than an exception; a null key makes ContainsKey
                // throw ArgumentNullException.
                if (items.ContainsKey(key))
                {
                    return items[key];
                }
                else
                {
                    return null;
                }
            }
            set
            {
                // Storing a value adds or replaces the entry and marks the dictionary modified.
                if (value != null)
                {
                    items[key]       = value;
                    isModified       = true;
                }
                else
                {
                    // Null removes the entry; removing an absent key leaves the modified flag
                    // unchanged.
                    if (items.ContainsKey(key))
                    {
                        bool temp = items.Remove(key);

                        isModified = true;
                    }
                }
            }
        }

        #endregion

        #region Public Indexers

        /// <summary>
        /// Gets or sets object value in dictionary.
        /// </summary>
        /// <remarks>
        /// If value set to null object is removed from dictionary.
        /// </remarks>
        /// <param name="key">Object key.</param>
        public PdfCosObject this[string key]
        {
            get
            {
                // String keys are converted to PdfCosName through PdfNames.GetMatchingName before
                // lookup, so both indexers reach the same entries.
                PdfCosName cosKey = PdfNames.GetMatchingName(key);

                return this[cosKey];
            }
            set
            {
                // Validation runs only when the key is absent. Replacing an existing entry
                // therefore skips CheckKey, while adding a new entry, or setting null on an absent
                // key, must pass it.
                if (this[key] == null)
                {
                    CheckKey(key);
                }

                PdfCosName cosKey = PdfNames.GetMatchingName(key);
                this[cosKey]      = value;
            }
        }

        #endregion

        #region Private Methods

        private void CheckKey(string key)
        {
            // Rejects null or empty keys with ArgumentNullException, and keys lacking the prefix
            // returned by SelectionResolver with ArgumentException; the messages also come from
            // SelectionResolver.
            if (key == null || key.Length == 0)
            {
                throw new ArgumentNullException(SelectionResolver.NavigateProcess(622050));
            }
            else if (!key.StartsWith(SelectionResolver.NavigateProcess(131)))
            {
                throw new ArgumentException(SelectionResolver.NavigateProcess(622129));
            }
        }

        #endregion

        #region Object Overrides

        /// <summary>
        /// Returns the string representation of object.
        /// </summary>
        /// <returns>The string representation of object.</returns>
        public override string ToString()
        {
            // Builds a readable form with the invariant culture: an opening marker, then each key
            // with either a container's object number or the value's ToString, then a closing
            // marker.
            StringBuilder sb = new StringBuilder();

            sb.Append(SelectionResolver.NavigateProcess(81146));

            foreach (KeyValuePair<PdfCosName, PdfCosObject> keyValue in items)
            {
                PdfCosDictionaryContainer subNode = keyValue.Value as PdfCosDictionaryContainer;

                if (subNode != null)
                {
                    // A container is shown by number: FreeToolbar when nonzero, otherwise
                    // JoinView. For example, FreeToolbar 0 and JoinView 12 show 12.
                    sb.AppendFormat(CultureInfo.InvariantCulture, SelectionResolver.NavigateProcess(622015), keyValue.Key, (subNode.FreeToolbar != 0) ? subNode.FreeToolbar : subNode.JoinView);
                }
                else
                {
                    sb.AppendFormat(CultureInfo.InvariantCulture, SelectionResolver.NavigateProcess(486947), keyValue.Key, keyValue.Value.ToString());
                }

            }

            sb.Append(SelectionResolver.NavigateProcess(622040));

            return sb.ToString();
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Sets the modified flag of this dictionary and of every nested dictionary and array
        /// reached to the given value. Each dictionary stores contextId and returns early when it
        /// sees the same id again, so shared or cyclic references are visited once per call. Each
        /// pass needs a fresh id: a second call with id 5 after a first call with id 5 changes
        /// nothing, even with a different flag.
        /// </summary>
        internal void SortCondition(bool modified, int contextId)
        {
            if (this.modifiedContextId == contextId)
            {
                return;
            }

            this.isModified        = modified;
            this.modifiedContextId = contextId;

            foreach (KeyValuePair<PdfCosName, PdfCosObject> currObj in items)
            {
                PdfCosDictionary cosDictItem = currObj.Value as PdfCosDictionary;

                if (cosDictItem != null)
                {
                    cosDictItem.SortCondition(modified, contextId);
                }
                else
                {
                    PdfCosArray cosArrayItem = currObj.Value as PdfCosArray;

                    if (cosArrayItem != null)
                    {
                        cosArrayItem.SortCondition(modified, contextId);
                    }
                }
            }
        }

        /// <summary>
        /// Writes this dictionary inline, between the opening and closing markers written by
        /// ReplaceStore.
        /// </summary>
        internal override void ExtractDockingPane(NodeInvoker saveContext, long objectNumber)
        {
            ReplaceStore(saveContext, objectNumber);
        }

        internal void ReplaceStore(NodeInvoker saveContext, long objectNumber)
        {
            // The opening marker goes before the entries and the closing marker after them.
            // FindTreeNode writes only the entries, so callers using it directly must add both
            // markers.
            NodeEditor.NavigateProcess(saveContext.BatchBuildTreeNode, SelectionResolver.NavigateProcess(622045));

            FindTreeNode(saveContext, objectNumber);

            NodeEditor.NavigateProcess(saveContext.BatchBuildTreeNode, SelectionResolver.NavigateProcess(622040));
        }

        internal void FindTreeNode(NodeInvoker saveContext, long objectNumber)
        {
            foreach (KeyValuePair<PdfCosName, PdfCosObject> currObj in items)
            {
                // Each key serializes itself, followed by a space byte (32) that separates it from
                // the value.
                currObj.Key.ExtractDockingPane(saveContext, objectNumber);

                saveContext.BatchBuildTreeNode.WriteByte(32);

                // Values implementing PartitionTable, including nested PdfCosDictionaryContainer
                // objects, are written as their Number followed by a reference suffix instead of
                // their content.
                PartitionTable refObject = currObj.Value as PartitionTable;
                if (refObject != null)
                {
                    NodeEditor.ResolveServer(saveContext.BatchBuildTreeNode, refObject.Number);

                    NodeEditor.NavigateProcess(saveContext.BatchBuildTreeNode, SelectionResolver.NavigateProcess(81560));
                }
                else
                {
                    // Direct values, including nested plain dictionaries, are written inline and
                    // receive the same objectNumber that was passed to this dictionary.
                    currObj.Value.ExtractDockingPane(saveContext, objectNumber);
                }
            }
        }

        /// <summary>
        /// Returns the raw bytes of a string entry, or defaultValue when the key is absent or holds
        /// another type.
        /// </summary>
        internal byte[] QuoteCondition(string key, byte[] defaultValue)
        {
            PdfCosString cosObj = this[key] as PdfCosString;

            if (cosObj != null)
            {
                return cosObj.BinaryValue;
            }
            else
            {
                return defaultValue;
            }
        }

        internal PdfCosArray ReduceWindow(string key, PdfCosArray defaultValue)
        {
            PdfCosArray cosObj = this[key] as PdfCosArray;

            if (cosObj != null)
            {
                return cosObj;
            }
            else
            {
                return defaultValue;
            }
        }

        internal PdfCosDictionaryContainer NavigateOptions(string key, PdfCosDictionaryContainer defaultValue)
        {
            PdfCosDictionaryContainer cosObj = this[key] as PdfCosDictionaryContainer;

            if (cosObj != null)
            {
                return cosObj;
            }
            else
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// The number getters share this pattern: a missing key or a non-number value returns
        /// defaultValue rather than throwing.
        /// </summary>
        internal double UpdateAssistant(string key, double defaultValue)
        {
            PdfCosNumber cosObj = this[key] as PdfCosNumber;

            if (cosObj != null)
            {
                return cosObj.Value;
            }
            else
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Gets object value as number.
        /// </summary>
        /// <param name="key">Object key.</param>
        /// <param name="defaultValue">Default value.</param>
        /// <returns>Object value as number or defaultValue if key notfound or object is not number.</returns>
        public double GetKeyValueAsNumber(PdfCosName key, double defaultValue)
        {
            PdfCosNumber cosObj = this[key] as PdfCosNumber;

            if (cosObj != null)
            {
                return cosObj.Value;
            }
            else
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// The cast to int truncates toward zero, so 3.9 gives 3 and -2.7 gives -2. Values outside
        /// the int range give an unspecified result in an unchecked context.
        /// </summary>
        internal int ListActivator(string key, int defaultValue)
        {
            PdfCosNumber cosObj = this[key] as PdfCosNumber;

            if (cosObj != null)
            {
                return (int)cosObj.Value;
            }
            else
            {
                return defaultValue;
            }
        }

        internal int ListActivator(PdfCosName key, int defaultValue)
        {
            PdfCosNumber cosObj = this[key] as PdfCosNumber;

            if (cosObj != null)
            {
                return (int)cosObj.Value;
            }
            else
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Truncates toward zero like ListActivator, but into the wider long range.
        /// </summary>
        internal long InsertOptions(PdfCosName key, long defaultValue)
        {
            PdfCosNumber cosObj = this[key] as PdfCosNumber;

            if (cosObj != null)
            {
                return (long)cosObj.Value;
            }
            else
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Any value type is accepted, and non-string entries return their ToString form; a nested
        /// dictionary returns the marker form built by ToString above.
        /// </summary>
        internal string ReplaceContext(string key, string defaultValue)
        {
            PdfCosObject cosObj = this[key];

            if (cosObj != null)
            {
                return cosObj.ToString();
            }
            else
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Gets object value as string.
        /// </summary>
        /// <param name="key">Object key.</param>
        /// <param name="defaultValue">Default value.</param>
        /// <returns>Object value as string or defaultValue if key notfound.</returns>
        /// <remarks>Returns result of Object.ToString() if object is not string.</remarks>
        public string GetKeyValueAsString(PdfCosName key, string defaultValue)
        {
            PdfCosObject cosObj = this[key];

            if (cosObj != null)
            {
                return cosObj.ToString();
            }
            else
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Returns the stored boolean, or defaultValue when the key is missing or the entry is not
        /// a PdfCosBoolean.
        /// </summary>
        internal bool ResolveAssistant(string key, bool defaultValue)
        {
            PdfCosBoolean cosObj = this[key] as PdfCosBoolean;

            if (cosObj != null)
            {
                return cosObj.Value;
            }
            else
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Gets object value as boolean.
        /// </summary>
        /// <param name="key">Object key.</param>
        /// <param name="defaultValue">Default value.</param>
        /// <returns>Object value as boolean or defaultValue if key notfound or object is not boolean.</returns>
        public bool GetKeyValueAsBool(PdfCosName key, bool defaultValue)
        {
            PdfCosBoolean cosObj = this[key] as PdfCosBoolean;

            if (cosObj != null)
            {
                return cosObj.Value;
            }
            else
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Validates the key with CheckKey even when the key is absent, then removes the entry. It
        /// marks the dictionary modified either way, unlike the null-setting indexer, which leaves
        /// the flag alone for an absent key.
        /// </summary>
        internal void RegisterLine(string key)
        {
            CheckKey(key);
            PdfCosName cosKey  = PdfNames.GetMatchingName(key);
            this[cosKey]       = null;
            this.isModified    = true;
        }

        /// <summary>
        /// Works like the string overload but takes the name directly; a null name throws here,
        /// before the indexer is reached.
        /// </summary>
        internal void RegisterLine(PdfCosName key)
        {
            if (key == null)
            {
                throw new ArgumentNullException(SelectionResolver.NavigateProcess(622196));
            }

            this[key]             = null;
            this.isModified       = true;
        }

        /// <summary>
        /// The new container is built around this dictionary's own map, so entries added or removed
        /// through either object appear in both.
        /// </summary>
        internal PdfCosDictionaryContainer EditForm()
        {
            return new PdfCosDictionaryContainer(this.items);
        }

        /// <summary>
        /// Passes the same map instance to the new stream object.
        /// </summary>
        internal PdfCosStream DisableConfig()
        {
            return new PdfCosStream(this.items);
        }

        /// <summary>
        /// Two dictionaries match when they hold the same number of entries and each key of
        /// objectToMatch exists here with a matching value. Equal counts plus all keys found mean
        /// the key sets are equal. The comparison recurses through each value's IsLogicalMatch,
        /// called on the other object's value.
        /// </summary>
        protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            PdfCosDictionary comparer = objectToMatch as PdfCosDictionary;

            if (comparer == null)
            {
                return false;
            }

            if (comparer.UpdateVector.Count != items.Count)
            {
                return false;
            }

            foreach (KeyValuePair<PdfCosName, PdfCosObject> keyValue in comparer.items)
            {
                PdfCosObject currObj = this[keyValue.Key];

                if (currObj == null)
                {
                    return false;
                }

                if (!(keyValue.Value.IsLogicalMatch(currObj)))
                {
                    return false;
                }

            }

            return true;
        }

        #endregion
    }
}
