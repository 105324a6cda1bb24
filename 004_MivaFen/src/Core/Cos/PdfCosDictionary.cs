using System.Collections.Generic;
using System;
using System.Text;
using System.Globalization;
using MivaFen.Xamarin.Android;


namespace MivaFen.Core.Cos
{
    /// <summary>
    /// Represents a dictionary as collection of objects with different types. 
    /// </summary>
    public class PdfCosDictionary : PdfCosObject
    {
        /// <summary>
        /// Context ID of the last call that set the modified state.
        /// </summary>
        private int modifiedContextID;

        /// <summary>
        /// Specifies whether the dictionary was modified.
        /// </summary>
        private bool modified;

        /// <summary>
        /// Stores dictionary entries.
        /// </summary>
        protected Dictionary<PdfCosName, PdfCosObject> items;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfCosDictionary"/> class.
        /// </summary>
        public PdfCosDictionary()
        {
            items = new Dictionary<PdfCosName, PdfCosObject>();
            // A new, empty dictionary starts modified, so it counts as changed until SetModified
            // clears it.
            modified = true;
            this.containerID = PdfCosObjectType.Dictionary;
        }

        /// <summary>
        /// Keys and values alternate as key, value, key, value. An odd trailing element is ignored:
        /// 5 arguments give 2 entries. A later pair with the same key overwrites the earlier one.
        /// </summary>
        internal PdfCosDictionary(params PdfCosObject[] keysAndValues)
            : this()
        {
            for (int i = 0; i < keysAndValues.Length / 2; i++)
            {
                // Keys are cast with "as", so a non-name key becomes null, and the Dictionary
                // indexer throws ArgumentNullException.
                items[keysAndValues[2 * i] as PdfCosName] = keysAndValues[2 * i + 1];
            }
        }

        internal PdfCosDictionary(Dictionary<PdfCosName, PdfCosObject> entries)
        {
            // The passed Dictionary is kept by reference, not copied, so entries are shared with
            // whoever built it. Null gives a fresh empty one.
            items = entries ?? new Dictionary<PdfCosName, PdfCosObject>();
            // Entries handed in from outside start unmodified, unlike the parameterless
            // constructor.
            modified = false;
            this.containerID = PdfCosObjectType.Dictionary;
        }

        internal bool IsModified
        {
            get
            {
                // The own flag is checked first. Otherwise the result depends on the entries, so
                // it can be true even after the setter stored false.
                if (modified)
                {
                    return modified;
                }

                foreach (KeyValuePair<PdfCosName, PdfCosObject> entry in items)
                {
                    {
                        {
                            PdfCosDictionary dictionary = entry.Value as PdfCosDictionary;
                            if (dictionary != null)
                            {
                                // Only nested dictionaries whose Type is Dictionary are searched
                                // recursively. Other dictionary-derived values add nothing,
                                // because they also fail the array cast below.
                                if (dictionary.Type == PdfCosObjectType.Dictionary)
                                {
                                    if (dictionary.IsModified)
                                    {
                                        return dictionary.IsModified;
                                    }

                                    continue;
                                }
                            }
                        }

                        {
                            PdfCosArray array = entry.Value as PdfCosArray;
                            if (array != null)
                            {
                                // An array entry makes this dictionary report modified when its
                                // DeleteLine is true.
                                if (array.DeleteLine)
                                {
                                    return array.DeleteLine;
                                }
                            }
                        }
                    }
                }

                return false;
            }

            set
            {
                // Sets only this dictionary's own flag. Nested entries keep their state; use
                // SetModified to reach them.
                modified = value;
            }
        }

        /// <summary>
        /// Returns the live collection, so changes made through it skip the modified flag.
        /// </summary>
        internal Dictionary<PdfCosName, PdfCosObject> Items
        {
            get
            {
                return items;
            }
        }

        /// <summary>
        /// Gets the number of objects in this dictionary.
        /// </summary>
        /// <returns>The number of dictionary entries.</returns>
        public int Count
        {
            get
            {
                return items.Count;
            }
        }

        /// <summary>
        /// Gets array of keys for this dictionary.
        /// </summary>
        /// <value>The keys.</value>
        /// <returns>Dictionary keys.</returns>
        public string[] Keys
        {
            get
            {
                // Key order follows Dictionary enumeration, which the PDF does not rely on.
                string[] arr = new string[Count];
                int counter = 0;
                foreach (KeyValuePair<PdfCosName, PdfCosObject> item in items)
                {
                    arr[counter] = item.Key.Value;
                    counter++;
                }
                return arr;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="PdfCosObject"/> with the specified name.
        /// </summary>
        /// <param name="key">Dictionary key.</param>
        /// <returns>PdfObject value.</returns>
        public PdfCosObject this[PdfCosName key]
        {
            get
            {
                // A missing key and a removed entry both read as null, because the setter never
                // stores null.
                if (items.ContainsKey(key) == true)
                {
                    return items[key];
                }
                return null;
            }

            set
            {
                // Any non-null assignment marks the dictionary modified, even if the same value is
                // stored again.
                if (value != null)
                {
                    items[key] = value;
                    modified = true;
                }
                else
                {
                    // Null removes the entry, and sets modified only when something was actually
                    // removed.
                    if (items.ContainsKey(key) == true)
                    {
                        items.Remove(key);
                        modified = true;
                    }
                }
            }
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(FunctionResolver.OpenNode(81146));

            foreach (KeyValuePair<PdfCosName, PdfCosObject> entry in items)
            {
                PdfCosDictionaryContainer container = entry.Value as PdfCosDictionaryContainer;
                if (container != null)
                {
                    // Containers are printed by number instead of their content. ObjectNumber is
                    // used once assigned (non-zero), otherwise ExistingObjectNumber.
                    builder.AppendFormat(CultureInfo.InvariantCulture, FunctionResolver.OpenNode(621994), entry.Key,
                                      container.ObjectNumber != 0L ? container.ObjectNumber : container.ExistingObjectNumber);
                }
                else
                {
                    builder.AppendFormat(CultureInfo.InvariantCulture, FunctionResolver.OpenNode(486947), entry.Key, entry.Value.ToString());
                }
            }

            builder.Append(FunctionResolver.OpenNode(622019));
            return builder.ToString();
        }

        internal void SetModified(bool isModified, int contextID)
        {
            // Each context ID is handled once per dictionary. Because the ID is stored before
            // recursing, shared or cyclic nesting is visited only once. A second call with the
            // same ID but a different flag is ignored. On a fresh object modifiedContextID is 0,
            // so context ID 0 does nothing.
            if (modifiedContextID == contextID)
            {
                return;
            }

            modified = isModified;
            modifiedContextID = contextID;

            foreach (KeyValuePair<PdfCosName, PdfCosObject> entry in items)
            {
                {
                    // Unlike IsModified, this cast also catches PdfCosDictionaryContainer entries,
                    // so indirect dictionaries get the flag too.
                    PdfCosDictionary dictionary = entry.Value as PdfCosDictionary;
                    if (dictionary != null)
                    {
                        dictionary.SetModified(isModified, contextID);
                    }
                    else
                    {
                        PdfCosArray array = entry.Value as PdfCosArray;
                        if (array != null)
                        {
                            array.DeleteMemory(isModified, contextID);
                        }
                    }
                }
            }
        }

        internal override void ResolveOutline(CommandConverter saveContext, long objectNumber)
        {
            WriteDictionary(saveContext, objectNumber);
        }

        internal void WriteDictionary(CommandConverter saveContext, long objectNumber)
        {
            ActionDictionary.OpenNode(saveContext.RemoveStream, FunctionResolver.OpenNode(622024));
            WriteEntries(saveContext, objectNumber);
            ActionDictionary.OpenNode(saveContext.RemoveStream, FunctionResolver.OpenNode(622019));
        }

        internal void WriteEntries(CommandConverter saveContext, long objectNumber)
        {
            foreach (KeyValuePair<PdfCosName, PdfCosObject> entry in items)
            {
                {
                    entry.Key.ResolveOutline(saveContext, objectNumber);
                    // Each entry is written as key, one space (byte 32), then value.
                    saveContext.RemoveStream.WriteByte(32);
                    // Values implementing StubScope are written as their Number plus fixed text
                    // instead of their own body. Writing them inline would put a complete object
                    // inside this dictionary.
                    StubScope indirect = entry.Value as StubScope;
                    if (indirect != null)
                    {
                        ActionDictionary.OrderMenuItem(saveContext.RemoveStream, indirect.Number);
                        ActionDictionary.OpenNode(saveContext.RemoveStream, FunctionResolver.OpenNode(88640));
                    }
                    else
                    {
                        entry.Value.ResolveOutline(saveContext, objectNumber);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="PdfCosObject"/> with the specified name.
        /// </summary>
        /// <param name="key">Dictionary key.</param>
        /// <returns>PdfObject value.</returns>
        /// <exception cref="ArgumentNullException">The name key can not be the null reference
        /// (Nothing in VB).</exception>
        public PdfCosObject this[string key]
        {
            get
            {
                PdfCosName name = PdfNames.GetMatchingName(key);
                return this[name];
            }

            set
            {
                // Validation runs only when the key is absent. Replacing an existing entry skips
                // it, while storing null under an absent invalid key still throws.
                if (this[key] == null)
                {
                    ValidateKey(key);
                }

                PdfCosName n = PdfNames.GetMatchingName(key);
                this[n] = value;
            }
        }

        /// <summary>
        /// Validates dictionary key name.
        /// </summary>
        /// <param name="key">Key name.</param>
        private void ValidateKey(string key)
        {
            // An empty key is also reported as ArgumentNullException.
            if (key == null || key.Length == 0)
            {
                throw new ArgumentNullException(FunctionResolver.OpenNode(622029));
            }

            // Keys must start with this fixed prefix, or ArgumentException is thrown.
            if (key.StartsWith(FunctionResolver.OpenNode(131)) == false)
            {
                throw new ArgumentException(FunctionResolver.OpenNode(622108));
            }
        }

        /// <summary>
        /// Returns the binary value of the dictionary entry if entry is a PdfCosString, otherwise returns defaultValue.
        /// </summary>
        /// <param name="key">Entry key.</param>
        /// <param name="defaultValue">Default value.</param>
        /// <returns>Binary value or defaultValue.</returns>
        internal byte[] GetKeyValueAsBytes(string key, byte[] defaultValue)
        {
            PdfCosString str = this[key] as PdfCosString;
            if (str != null)
            {
                return str.BinaryValue;
            }

            return defaultValue;
        }

        /// <summary>
        /// Return Array representaion for the dictionary entry if entry is a PdfCosArray, otherwise returns defaultValue.
        /// </summary>
        /// <param name="key">Entry key.</param>
        /// <param name="defaultValue">Default value.</param>
        /// <returns>Current PdfCosObject's entry for key or defaultValue if key does not exists or ifs wrong type</returns>
        internal PdfCosArray GetKeyValueAsArray(string key, PdfCosArray defaultValue)
        {
            PdfCosArray array = this[key] as PdfCosArray;
            if (array != null)
            {
                return array;
            }

            return defaultValue;
        }

        /// <summary>
        /// Returns PdfCosDictionaryContainer representaion for the dictionary entry, if entry is PdfCosDictionaryContainer, otherwise returns defaultValue.
        /// </summary>
        /// <param name="key">Entry key.</param>
        /// <param name="defaultValue">Default value.</param>
        internal PdfCosDictionaryContainer GetKeyValueAsDictionary(string key, PdfCosDictionaryContainer defaultValue)
        {
            // Only indirect dictionaries qualify. A direct PdfCosDictionary entry returns
            // defaultValue.
            PdfCosDictionaryContainer dictionary = this[key] as PdfCosDictionaryContainer;
            if (dictionary != null)
            {
                return dictionary;
            }

            return defaultValue;
        }

        /// <summary>
        /// Return double representation for the dictionary entry if entry is a PdfCosNumber, otherwise returns defaultValue.
        /// </summary>
        /// <param name="key">Dictionary entry key.</param>
        /// <param name="defaultValue">Default value.</param>
        /// <returns>Double representation of the PdfCosNumber object of entry with the specified key.</returns>
        internal double GetKeyValueAsNumber(string key, double defaultValue)
        {
            PdfCosNumber number = this[key] as PdfCosNumber;
            if (number != null)
            {
                return number.Value;
            }

            return defaultValue;
        }

        /// <summary>
        /// Return double representation for the dictionary entry if entry is a PdfCosNumber, otherwise returns defaultValue.
        /// </summary>
        /// <param name="key">Dictionary entry key.</param>
        /// <param name="defaultValue">Default value.</param>
        /// <returns>Double representation of the PdfCosNumber object of entry with the specified key.</returns>
        public double GetKeyValueAsNumber(PdfCosName key, double defaultValue)
        {
            PdfCosNumber number = this[key] as PdfCosNumber;
            if (number != null)
            {
                return number.Value;
            }

            return defaultValue;
        }

        /// <summary>
        /// Returns integer representation for the dictionary entry if entry is a PdfCosNumber, otherwise returns defaultValue.
        /// </summary>
        /// <param name="key">Dictionary entry key.</param>
        /// <param name="defaultValue">Default value.</param>
        /// <returns>Integer representation of the PdfCosNumber object of entry with the specified key.</returns>
        internal int GetKeyValueAsInteger(string key, int defaultValue)
        {
            PdfCosNumber number = this[key] as PdfCosNumber;
            if (number != null)
            {
                // The cast truncates toward zero, so 2.9 gives 2 and -2.9 gives -2. A value
                // outside the int range gives an unspecified result in an unchecked context.
                return (int)number.Value;
            }

            return defaultValue;
        }

        /// <summary>
        /// Returns integer representation for the dictionary entry if entry is a PdfCosNumber, otherwise returns defaultValue.
        /// </summary>
        /// <param name="key">Dictionary entry key.</param>
        /// <param name="defaultValue">Default value.</param>
        /// <returns>Integer representation of the PdfCosNumber object of entry with the specified key.</returns>
        internal int GetKeyValueAsInteger(PdfCosName key, int defaultValue)
        {
            PdfCosNumber number = this[key] as PdfCosNumber;
            if (number != null)
            {
                return (int)number.Value;
            }

            return defaultValue;
        }

        /// <summary>
        /// Returns long representation for the dictionary entry if entry is a PdfCosNumber, otherwise returns defaultValue.
        /// </summary>
        /// <param name="key">Dictionary entry key.</param>
        /// <param name="defaultValue">Default value.</param>
        /// <returns>Long representation of the PdfCosNumber object of entry with the specified key.</returns>
        internal long GetKeyValueAsLong(PdfCosName key, long defaultValue)
        {
            PdfCosNumber number = this[key] as PdfCosNumber;
            if (number == null)
            {
                return defaultValue;
            }

            // Truncates toward zero like the int readers.
            return (long)number.Value;
        }

        /// <summary>
        /// Return string representaion for the dictionary entry if entry exists, otherwise returns defaultValue.
        /// </summary>
        /// <param name="key">Entry key.</param>
        /// <param name="defaultValue">Default string value.</param>
        /// <returns>String value.</returns>
        internal string GetKeyValueAsString(string key, string defaultValue)
        {
            PdfCosObject o = this[key];
            if (o != null)
            {
                // Any entry type is accepted. A nested dictionary returns its full text form from
                // ToString.
                return o.ToString();
            }

            return defaultValue;
        }

        /// <summary>
        /// Return string representaion for the dictionary entry if entry exists, otherwise returns defaultValue.
        /// </summary>
        /// <param name="key">Entry key.</param>
        /// <param name="defaultValue">Default string value.</param>
        /// <returns>String value.</returns>
        public string GetKeyValueAsString(PdfCosName key, string defaultValue)
        {
            PdfCosObject o = this[key];
            if (o != null)
            {
                return o.ToString();
            }

            return defaultValue;
        }

        /// <summary>
        /// Return bool representation for the dictionary entry if entry is a PdfCosBoolean, otherwise returns defaultValue.
        /// </summary>
        /// <param name="key">Dictionary entry key.</param>
        /// <param name="defaultValue">Default value.</param>
        /// <returns>Bool representation of the PdfCosBoolean object of entry with the specified key.</returns>
        internal bool GetKeyValueAsBool(string key, bool defaultValue)
        {
            PdfCosBoolean b = this[key] as PdfCosBoolean;
            if (b != null)
            {
                return b.Value;
            }

            return defaultValue;
        }

        /// <summary>
        /// Return bool representation for the dictionary entry if entry is a PdfCosBoolean, otherwise returns defaultValue.
        /// </summary>
        /// <param name="key">Dictionary entry key.</param>
        /// <param name="defaultValue">Default value.</param>
        /// <returns>Bool representation of the PdfCosBoolean object of entry with the specified key.</returns>
        public bool GetKeyValueAsBool(PdfCosName key, bool defaultValue)
        {
            PdfCosBoolean b = this[key] as PdfCosBoolean;
            if (b != null)
            {
                return b.Value;
            }

            return defaultValue;
        }

        /// <summary>
        /// Remove dictionary entry if key exists in the current dictionary.
        /// </summary>
        /// <param name="key">Entry key.</param>
        internal void RemoveKey(string key)
        {
            // Validates even when the key is absent, so removing under an invalid name throws.
            ValidateKey(key);

            PdfCosName n = PdfNames.GetMatchingName(key);
            this[n] = null;
            // Marks modified even when the key was not present, unlike assigning null through the
            // indexer.
            modified = true;
        }

        /// <summary>
        /// Remove dictionary entry if key exists in the current dictionary.
        /// </summary>
        /// <param name="key">Entry key.</param>
        /// <exception cref="T:System.ArgumentNullException"></exception>
        internal void RemoveKey(PdfCosName key)
        {
            if (key == null)
            {
                throw new ArgumentNullException(FunctionResolver.OpenNode(622175));
            }

            this[key] = null;
            // Marks modified even when the key was not present.
            modified = true;
        }

        /// <summary>
        /// Returns a PdfCosDictionaryContainer that shares the entries of this dictionary. 
        /// </summary>
        /// <returns></returns>
        internal PdfCosDictionaryContainer CloneAsIndirect()
        {
            // The container shares this dictionary's entries, starts unmodified and has object
            // number 0. Changes through either object show in both.
            return new PdfCosDictionaryContainer(items);
        }

        /// <summary>
        /// Returns a PdfCosStream that shares the entries of this dictionary.
        /// </summary>
        /// <returns></returns>
        internal PdfCosStream CloneAsStream()
        {
            return new PdfCosStream(items);
        }

        protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            PdfCosDictionary matchAgainst = objectToMatch as PdfCosDictionary;
            if (matchAgainst == null)
            {
                return false;
            }

            // Equal counts plus the loop below mean both dictionaries have the same key set,
            // whatever the order.
            if (matchAgainst.Items.Count != items.Count)
            {
                return false;
            }

            // Values are compared by calling the other dictionary's value with this dictionary's
            // value as the argument.
            foreach (KeyValuePair<PdfCosName, PdfCosObject> entry in matchAgainst.items)
            {
                PdfCosObject thisObj = this[entry.Key];
                if (thisObj == null)
                {
                    return false;
                }

                if (!entry.Value.IsLogicalMatch(thisObj))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
