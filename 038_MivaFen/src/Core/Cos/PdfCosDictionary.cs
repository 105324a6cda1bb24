/*
 * Stores a map from names to COS objects and gives string- and name-keyed access, typed getters
 * with defaults, modified-state tracking and writing to a writer. Setting a value marks the
 * dictionary modified, and assigning null removes the key instead of storing it. IsModified looks
 * past this object's own flag into nested dictionaries and arrays. SetModified pushes a flag down
 * the same tree and uses a context id so each object is visited once per pass. WriteDictionary
 * wraps WriteEntries between two fixed strings. WriteEntries writes each key, a space byte, and
 * then either a number for a container value or the value's own output.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace MivaFen.Core.Cos
{
    /// <summary>
    /// Represents the dictionary object.
    /// </summary>
    public class PdfCosDictionary : PdfCosObject
    {
        #region Constructors
        /// <summary>
        /// A dictionary built empty starts as modified, unlike one built around an existing map,
        /// which starts unmodified.
        /// </summary>
        public PdfCosDictionary()
        {
            this.items = new Dictionary<PdfCosName, PdfCosObject>();
            this.isModified = true;
            this.firstLog = PdfCosObjectType.Dictionary;
        }

        internal PdfCosDictionary(params PdfCosObject[] args)
            : this()
        {
            // Arguments are read as alternating name/value pairs, so five arguments give two pairs
            // (0-1, 2-3) and the fifth is dropped. A key argument that is not a PdfCosName becomes
            // null through the as-cast, and the Dictionary indexer throws on a null key.
            for (int i = 0; i < args.Length / 2; i++)
            {
                this.items[args[i * 2] as PdfCosName] = args[i * 2 + 1];
            }
        }

        /// <summary>
        /// The given map becomes the storage itself and is not copied, so changes through either
        /// reference are seen by both; null gives a new empty map. This constructor does not chain
        /// to the parameterless one, so it sets every field itself.
        /// </summary>
        internal PdfCosDictionary(Dictionary<PdfCosName, PdfCosObject> newDictionary)
        {
            this.items = newDictionary ?? new Dictionary<PdfCosName, PdfCosObject>();
            this.isModified = false;
            this.firstLog = PdfCosObjectType.Dictionary;
        }
        #endregion

        #region Properties
        internal bool IsModified
        {
            get
            {
                // The own flag is checked first. Otherwise the result is true when any directly
                // held dictionary whose Type is Dictionary reports modified (recursively) or any
                // held array has ShowAspect set.
                if (this.isModified)
                {
                    return this.isModified;
                }

                foreach (KeyValuePair<PdfCosName, PdfCosObject> pair in this.items)
                {
                    PdfCosDictionary dictionary = pair.Value as PdfCosDictionary;
                    if (dictionary != null)
                    {
                        // Only dictionary values whose Type is Dictionary are searched; a
                        // dictionary value with another Type falls through to the array test,
                        // fails it, and is not counted.
                        if (dictionary.Type == PdfCosObjectType.Dictionary)
                        {
                            if (dictionary.IsModified)
                            {
                                return dictionary.IsModified;
                            }
                            continue;
                        }
                    }

                    PdfCosArray array = pair.Value as PdfCosArray;
                    if (array != null)
                    {
                        if (array.ShowAspect)
                        {
                            return array.ShowAspect;
                        }
                    }
                }
                return false;
            }
            // The setter changes only this object's flag, so the getter can still return true
            // after setting false if a nested object is modified.
            set { this.isModified = value; }
        }
        internal Dictionary<PdfCosName, PdfCosObject> Items
        {
            get
            {
                return this.items;
            }
        }
        public int Count
        {
            get
            {
                return this.items.Count;
            }
        }
        public string[] Keys
        {
            get
            {
                // Builds a new array of the keys' string values in the map's enumeration order;
                // changing the array does not change the dictionary.
                string[] keys = new string[this.Count];
                int i = 0;
                foreach (KeyValuePair<PdfCosName, PdfCosObject> pair in this.items)
                {
                    keys[i] = pair.Key.Value;
                    i++;
                }
                return keys;
            }
        }
        public PdfCosObject this[PdfCosName key]
        {
            get
            {
                // A missing key gives null instead of throwing, and callers treat null as absent.
                if (this.items.ContainsKey(key))
                {
                    return this.items[key];
                }
                return null;
            }
            set
            {
                // Null is never stored: assigning null removes the key, and removing a key that is
                // not there leaves the modified flag as it was.
                if (value != null)
                {
                    this.items[key] = value;
                    this.isModified = true;
                }
                else
                {
                    if (this.items.ContainsKey(key))
                    {
                        bool removeResult = this.items.Remove(key);
                        this.isModified = true;
                    }
                }
            }
        }
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(MivaFen.Xamarin.Mac.FileCollection.DetachQueue(81146));
            // Container values are written by number, using CurrentObjectNumber unless it is zero
            // and then ExistingObjectNumber; every other value is formatted through its own
            // ToString.
            foreach (KeyValuePair<PdfCosName, PdfCosObject> pair in this.items)
            {
                PdfCosDictionaryContainer dict = pair.Value as PdfCosDictionaryContainer;
                if (dict != null)
                {
                    builder.AppendFormat(
                    System.Globalization.CultureInfo.InvariantCulture,
                    MivaFen.Xamarin.Mac.FileCollection.DetachQueue(622015),
                    pair.Key,
                    dict.CurrentObjectNumber != 0 ? dict.CurrentObjectNumber : dict.ExistingObjectNumber);
                }
                else
                {
                    builder.AppendFormat(
                    System.Globalization.CultureInfo.InvariantCulture,
                    MivaFen.Xamarin.Mac.FileCollection.DetachQueue(486947),
                    pair.Key,
                    pair.Value.ToString());
                }
            }
            builder.Append(MivaFen.Xamarin.Mac.FileCollection.DetachQueue(622040));
            return builder.ToString();
        }

        internal void SetModified(bool modified, int contextId)
        {
            // Returns at once when this pass id was already seen, so a child reached twice in one
            // pass is handled once. Because lastContextId starts at 0, a call with id 0 on a new
            // dictionary changes nothing, and each pass needs a fresh id.
            if (this.lastContextId == contextId)
            {
                return;
            }

            this.isModified = modified;
            this.lastContextId = contextId;

            foreach (KeyValuePair<PdfCosName, PdfCosObject> pair in this.items)
            {
                PdfCosDictionary dict = pair.Value as PdfCosDictionary;
                if (dict != null)
                {
                    dict.SetModified(modified, contextId);
                }
                else
                {
                    PdfCosArray array = pair.Value as PdfCosArray;
                    if (array != null)
                    {
                        array.Allocate(modified, contextId);
                    }
                }
            }
        }
        internal override void UpdateDisk(MivaFen.Xamarin.Mac.QueueInvoker writer, long objectNumber)
        {
            this.WriteDictionary(writer, objectNumber);
        }
        /// <summary>
        /// UpdateDisk forwards here, and containers reach it through base.UpdateDisk with their own
        /// object number.
        /// </summary>
        internal void WriteDictionary(MivaFen.Xamarin.Mac.QueueInvoker writer, long objectNumber)
        {
            MivaFen.Xamarin.Mac.Resource.DetachQueue(
            writer.BuildActivity,
            MivaFen.Xamarin.Mac.FileCollection.DetachQueue(622045));

            this.WriteEntries(writer, objectNumber);

            MivaFen.Xamarin.Mac.Resource.DetachQueue(
            writer.BuildActivity,
            MivaFen.Xamarin.Mac.FileCollection.DetachQueue(622040));
        }
        internal void WriteEntries(MivaFen.Xamarin.Mac.QueueInvoker writer, long objectNumber)
        {
            // Entries are written in the map's enumeration order.
            foreach (KeyValuePair<PdfCosName, PdfCosObject> pair in this.items)
            {
                pair.Key.UpdateDisk(writer, objectNumber);

                writer.BuildActivity.WriteByte((byte)' ');

                // A value implementing ImageConverter, such as PdfCosDictionaryContainer, is
                // written as its Number followed by a fixed string in place of its contents.
                MivaFen.Xamarin.Mac.ImageConverter reference = pair.Value as MivaFen.Xamarin.Mac.ImageConverter;
                if (reference != null)
                {
                    MivaFen.Xamarin.Mac.Resource.JoinPlugin(writer.BuildActivity, reference.Number);
                    MivaFen.Xamarin.Mac.Resource.DetachQueue(
                    writer.BuildActivity,
                    MivaFen.Xamarin.Mac.FileCollection.DetachQueue(81560));
                }
                else
                {
                    pair.Value.UpdateDisk(writer, objectNumber);
                }
            }
        }
        #endregion

        #region Public methods
        public PdfCosObject this[string key]
        {
            get
            {
                PdfCosName cosName = PdfNames.GetMatchingName(key);
                return this[cosName];
            }
            set
            {
                // Validation runs only when the key is not already present, so a new key must be
                // non-empty and begin with a fixed prefix, while replacing an existing key skips
                // the check.
                if (this[key] == null)
                {
                    this.ValidateKey(key);
                }
                PdfCosName cosName = PdfNames.GetMatchingName(key);
                this[cosName] = value;
            }
        }
        private void ValidateKey(string key)
        {
            // An empty key throws ArgumentNullException, the same as null.
            if (key == null || key.Length == 0)
            {
                throw new System.ArgumentNullException(MivaFen.Xamarin.Mac.FileCollection.DetachQueue(622050));
            }
            if (!key.StartsWith(MivaFen.Xamarin.Mac.FileCollection.DetachQueue(131)))
            {
                throw new System.ArgumentException(MivaFen.Xamarin.Mac.FileCollection.DetachQueue(622129));
            }
        }

        /// <summary>
        /// Each typed getter returns the default both when the key is missing and when it holds a
        /// value of another type.
        /// </summary>
        internal byte[] GetBytes(string key, byte[] defaultValue)
        {
            PdfCosString stringECosObject = this[key] as PdfCosString;
            return stringECosObject != null ? stringECosObject.BinaryValue : defaultValue;
        }
        internal PdfCosArray GetArray(string key, PdfCosArray defaultValue)
        {
            PdfCosArray arrayInstance = this[key] as PdfCosArray;
            return arrayInstance != null ? arrayInstance : defaultValue;
        }
        internal PdfCosDictionaryContainer GetDictionaryContainer(string key, PdfCosDictionaryContainer defaultValue)
        {
            PdfCosDictionaryContainer refrenceCosObject = this[key] as PdfCosDictionaryContainer;
            return refrenceCosObject != null ? refrenceCosObject : defaultValue;
        }
        internal double GetNumber(string key, double defaultValue)
        {
            PdfCosNumber numberCosObject = this[key] as PdfCosNumber;
            return numberCosObject != null ? numberCosObject.Value : defaultValue;
        }
        /// <summary>
        /// Gets the number value of the KeyValues object for the given key. If value does not exists or its type does not match, returns the specified default value.
        /// </summary>
        /// <param name="key">Key of the object.</param>
        /// <param name="defaultValue">Default value.</param>
        public double GetKeyValueAsNumber(PdfCosName key, double defaultValue)
        {
            PdfCosNumber numberCosObject = this[key] as PdfCosNumber;
            return numberCosObject != null ? numberCosObject.Value : defaultValue;
        }

        internal int GetInt(string key, int defaultValue)
        {
            PdfCosNumber numberCosObject = this[key] as PdfCosNumber;
            // The stored double is cast, which truncates toward zero, so 3.9 gives 3 and -3.9
            // gives -3.
            return numberCosObject != null ? (int)numberCosObject.Value : defaultValue;
        }

        internal int GetInt(PdfCosName key, int defaultValue)
        {
            PdfCosNumber numberCosObject = this[key] as PdfCosNumber;
            return numberCosObject != null ? (int)numberCosObject.Value : defaultValue;
        }

        internal long GetLong(PdfCosName key, long defaultValue)
        {
            PdfCosNumber numberCosObject = this[key] as PdfCosNumber;
            return numberCosObject != null ? (long)numberCosObject.Value : defaultValue;
        }

        internal string GetString(string key, string defaultValue)
        {
            // Any present value counts, whatever its type, and is turned into text through its own
            // ToString; only a missing key gives the default.
            PdfCosObject obj = this[key];
            return obj != null ? obj.ToString() : defaultValue;
        }
        /// <summary>
        /// Gets the string value of the KeyValues object for the given key. If value does not exists or its type does not match, returns the specified default value.
        /// </summary>
        /// <param name="key">Key of the object.</param>
        /// <param name="defaultValue">Default value.</param>
        public string GetKeyValueAsString(PdfCosName key, string defaultValue)
        {
            PdfCosObject obj = this[key];
            return obj != null ? obj.ToString() : defaultValue;
        }

        internal bool GetBool(string key, bool defaultValue)
        {
            PdfCosBoolean booleanCosObject = this[key] as PdfCosBoolean;
            return booleanCosObject != null ? booleanCosObject.Value : defaultValue;
        }
        /// <summary>
        /// Gets the bool value of the KeyValues object for the given key. If value does not exists or its type does not match, returns the specified default value.
        /// </summary>
        /// <param name="key">Key of the vvalue.</param>
        /// <param name="defaultValue">Default value bool.</param>
        public bool GetKeyValueAsBool(PdfCosName key, bool defaultValue)
        {
            PdfCosBoolean booleanCosObject = this[key] as PdfCosBoolean;
            return booleanCosObject != null ? booleanCosObject.Value : defaultValue;
        }
        internal void RemoveKey(string key)
        {
            // Unlike the setter, removal always validates, so removing a key without the required
            // prefix throws even when the key exists. The flag is set true even if nothing was
            // removed.
            this.ValidateKey(key);
            PdfCosName path = PdfNames.GetMatchingName(key);
            this[path] = null;
            this.isModified = true;
        }
        internal void RemoveKey(PdfCosName key)
        {
            // Checks for null before the indexer, whose Dictionary lookup would otherwise throw
            // with a different exception.
            if (key == null)
            {
                throw new System.ArgumentNullException(MivaFen.Xamarin.Mac.FileCollection.DetachQueue(622196));
            }

            this[key] = null;
            this.isModified = true;
        }
        internal PdfCosDictionaryContainer ToDictionaryContainer()
        {
            // The new container is built on this same map, so both objects share their entries.
            return new PdfCosDictionaryContainer(this.items);
        }
        internal PdfCosStream ToStream()
        {
            return new PdfCosStream(this.items);
        }

        protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            // A match needs a dictionary with the same count in which every key of the other
            // object is found here with a value that logically matches; key order does not matter.
            PdfCosDictionary dictionary = objectToMatch as PdfCosDictionary;
            if (dictionary == null)
            {
                return false;
            }

            if (dictionary.Items.Count != this.items.Count)
            {
                return false;
            }

            foreach (KeyValuePair<PdfCosName, PdfCosObject> pair in dictionary.items)
            {
                PdfCosObject thisValue = this[pair.Key];
                if (thisValue == null)
                {
                    return false;
                }

                // The comparison is called on the other object's value with this object's value as
                // the argument.
                if (!pair.Value.IsLogicalMatch(thisValue))
                {
                    return false;
                }
            }

            return true;
        }
        #endregion
        #region Private members

        /// <summary>
        /// Id of the last SetModified pass that reached this dictionary; starts at 0.
        /// </summary>
        private int lastContextId;
        private bool isModified;
        #endregion
        #region Protected members
        protected Dictionary<PdfCosName, PdfCosObject> items;
        #endregion
    }
}
