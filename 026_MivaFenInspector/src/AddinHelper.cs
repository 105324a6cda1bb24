/*
 * Maps DriveLoader keys to OptionsConverter values, with string-keyed access that turns text into
 * keys through SelectionLoader.CheckClient. Storing null removes an entry, and each store or
 * removal reassigns a modification flag from looked-up constants. FreeActivator combines that flag
 * with the flags of nested AddinHelper and SolutionList values, and ExtractTemplate pushes a flag
 * and version down the same tree. SortRegistry and CloseSolution write the map to a DeviceStream:
 * StubSerializer values are written as references by number, all others inline. Typed getters
 * return the caller's default when the key is absent or holds another type.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Represents a collection of objects offering a dictionary-like interface.
    /// </summary>
    public class AddinHelper : OptionsConverter
    {
        /// <summary>
        /// Last version applied by ExtractTemplate; it starts at zero, so a call with version 0 on
        /// a new instance returns at once.
        /// </summary>
        private int templateVersion;
        /// <summary>
        /// Only this instance's own flag; FreeActivator also looks into nested values.
        /// </summary>
        private bool isModified;
        /// <summary>
        /// Protected and returned by EditView, so subclasses and callers work on this same
        /// dictionary.
        /// </summary>
        protected Dictionary<DriveLoader, OptionsConverter> activeMessage;

        /// <summary>
        /// Initializes a new instance of the AddinHelper class.
        /// </summary>
        public AddinHelper()
        {
            activeMessage = new Dictionary<DriveLoader, OptionsConverter>();
            isModified = PaneManagerContextEditor.SaveLine(2627465) != 0;
            // The AspectStack constructors assign lastUrl again after this base constructor has
            // run.
            lastUrl = ProcessDesigner.lastPropStore;
        }

        internal AddinHelper(params OptionsConverter[] items)
            : this()
        {
            // Items are taken as key, value pairs; with an odd count the last item is ignored, so
            // 5 items give 2 entries. An item that is not a DriveLoader becomes a null key, which
            // Dictionary rejects with ArgumentNullException.
            for (int index = 0; index < items.Length / 2; index++)
            {
                activeMessage[items[index * 2] as DriveLoader] = items[index * 2 + 1];
            }
        }

        internal AddinHelper(Dictionary<DriveLoader, OptionsConverter> items)
        {
            // The passed dictionary is stored, not copied, so later changes through either
            // reference are seen by both.
            activeMessage = items ?? new Dictionary<DriveLoader, OptionsConverter>();
            isModified = PaneManagerContextEditor.SaveLine(2627497) != 0;
            lastUrl = ProcessDesigner.lastPropStore;
        }

        internal bool FreeActivator
        {
            get
            {
                // The own flag short-circuits the walk over children.
                if (isModified == true)
                {
                    return isModified;
                }

                foreach (KeyValuePair<DriveLoader, OptionsConverter> pair in activeMessage)
                {
                    var child = pair.Value as AddinHelper;

                    // A nested AddinHelper is consulted only when its ShowServer matches a
                    // looked-up constant. Any other AddinHelper falls into the else branch, fails
                    // the SolutionList cast and is skipped.
                    if (child != null && (int)child.ShowServer == PaneManagerContextEditor.SaveLine(2627353))
                    {
                        if (child.FreeActivator)
                        {
                            return child.FreeActivator;
                        }
                    }
                    else
                    {
                        var value = pair.Value as SolutionList;

                        if (value != null)
                        {
                            if (value.FreeActivator)
                            {
                                return value.FreeActivator;
                            }
                        }
                    }
                }

                // Reached when no nested value reported its flag; the result comes from a
                // looked-up constant.
                return PaneManagerContextEditor.SaveLine(2627361) != 0;
            }

            set
            {
                isModified = value;
            }
        }

        internal Dictionary<DriveLoader, OptionsConverter> EditView
        {
            get
            {
                return activeMessage;
            }
        }

        /// <summary>
        /// Gets the number of elements contained in the AddinHelper.
        /// </summary>
        public int PublishBookmark
        {
            get
            {
                return activeMessage.Count;
            }
        }

        /// <summary>
        /// Gets the array with the keys of all elements of the AddinHelper.
        /// </summary>
        public string[] PublishProcess
        {
            get
            {
                // Keys are listed in the dictionary's enumeration order, as the text from each
                // key's AddMethod.
                var keys = new string[PublishBookmark];

                int index = 0;

                foreach (KeyValuePair<DriveLoader, OptionsConverter> pair in activeMessage)
                {
                    keys[index] = pair.Key.AddMethod;

                    index++;
                }

                return keys;
            }
        }

        /// <summary>
        /// Gets or sets the object with the specified key value.
        /// </summary>
        /// <param name="key">The key of the object.</param>
        /// <returns>The object with the specified key value.</returns>
        [IndexerName("TestOutline")]
        public OptionsConverter this[DriveLoader key]
        {
            get
            {
                // A missing key yields null instead of the KeyNotFoundException a direct
                // dictionary lookup would throw.
                if (activeMessage.ContainsKey(key))
                {
                    return activeMessage[key];
                }

                return null;
            }

            set
            {
                if (value != null)
                {
                    activeMessage[key] = value;

                    isModified = PaneManagerContextEditor.SaveLine(2627373) != 0;
                }
                else
                {
                    // Removing a key that is absent does nothing and leaves the modification flag
                    // unchanged.
                    if (activeMessage.ContainsKey(key) == true)
                    {
                        var removed = activeMessage.Remove(key);

                        isModified = PaneManagerContextEditor.SaveLine(2627377) != 0;
                    }
                }
            }
        }
        public override string ToString()
        {
            var builder = new StringBuilder();

            builder.Append(IconConverterContextEditor.NavigateXmlFile(650245));

            foreach (KeyValuePair<DriveLoader, OptionsConverter> pair in activeMessage)
            {
                var value = pair.Value as AspectStack;

                if (value != null)
                {
                    // AspectStack values are shown by number, using SaveComponent when it is
                    // non-zero and SelectMenu otherwise; all other values use their own ToString.
                    builder.AppendFormat(CultureInfo.InvariantCulture, IconConverterContextEditor.NavigateXmlFile(650252), pair.Key, value.SaveComponent != 0 ? value.SaveComponent : value.SelectMenu);
                }
                else
                {
                    builder.AppendFormat(CultureInfo.InvariantCulture, IconConverterContextEditor.NavigateXmlFile(497011), pair.Key, pair.Value.ToString());
                }
            }

            builder.Append(IconConverterContextEditor.NavigateXmlFile(650277));
            return builder.ToString();
        }

        internal void ExtractTemplate(bool modified, int version)
        {
            // The version guard means each instance is processed at most once per version, even
            // when it is reached again through a shared or circular child.
            if (this.templateVersion == version)
            {
                return;
            }

            this.isModified = modified;
            this.templateVersion = version;

            // Only AddinHelper and SolutionList values are visited; all other values are left
            // alone.
            foreach (KeyValuePair<DriveLoader, OptionsConverter> pair in activeMessage)
            {
                var addinHelper = pair.Value as AddinHelper;

                if (addinHelper != null)
                {
                    addinHelper.ExtractTemplate(modified, version);
                }
                else
                {
                    var solutionList = pair.Value as SolutionList;

                    if (solutionList != null)
                    {
                        solutionList.ExtractTemplate(modified, version);
                    }
                }
            }
        }

        /// <summary>
        /// AspectStack.AttachCommand calls this through base.FormatTeltanex to write the dictionary
        /// body between its own number and trailing bytes.
        /// </summary>
        internal override void FormatTeltanex(DeviceStream stream, long objectNumber)
        {
            SortRegistry(stream, objectNumber);
        }

        internal void SortRegistry(DeviceStream stream, long objectNumber)
        {
            // The opening string and the closing string at 370 enclose the entries written by
            // CloseSolution.
            BookmarkLoader.NavigateXmlFile(stream.DisposeMethod, IconConverterContextEditor.NavigateXmlFile(650282));
            CloseSolution(stream, objectNumber);
            BookmarkLoader.NavigateXmlFile(stream.DisposeMethod, IconConverterContextEditor.NavigateXmlFile(650277));
        }

        internal void CloseSolution(DeviceStream stream, long objectNumber)
        {
            foreach (KeyValuePair<DriveLoader, OptionsConverter> pair in activeMessage)
            {
                // Each entry is its key written by the key itself, one separator byte, then the
                // value.
                pair.Key.FormatTeltanex(stream, objectNumber);

                stream.DisposeMethod.WriteByte((byte)PaneManagerContextEditor.SaveLine(2627405));

                var serializer = pair.Value as StubSerializer;

                // Values that implement StubSerializer are written only as their ClearResource
                // number plus a fixed string, not inline.
                if (serializer != null)
                {
                    BookmarkLoader.RebuildAddin(stream.DisposeMethod, new long[] { serializer.ClearResource });

                    BookmarkLoader.NavigateXmlFile(stream.DisposeMethod, IconConverterContextEditor.NavigateXmlFile(108598));
                }
                else
                {
                    pair.Value.FormatTeltanex(stream, objectNumber);
                }
            }
        }

        /// <summary>
        /// Gets or sets the object with the specified key value.
        /// </summary>
        /// <param name="key">The key of the object.</param>
        /// <returns>The object with the specified key value.</returns>
        [IndexerName("TestOutline")]
        public OptionsConverter this[string key]
        {
            get
            {
                DriveLoader name = SelectionLoader.CheckClient(key);

                return this[name];
            }

            set
            {
                // Validation runs only when the key is not already stored, so updating an existing
                // entry never throws here.
                if (this[key] == null)
                {
                    UnregisterTreeNode(key);
                }

                var name = SelectionLoader.CheckClient(key);

                this[name] = value;
            }
        }

        void UnregisterTreeNode(string key)
        {
            // Throws ArgumentNullException for a null key, or when the key length equals a
            // looked-up constant.
            if (key == null || key.Length == PaneManagerContextEditor.SaveLine(2627417))
            {
                throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(650287));
            }

            // The second check tests the key for a looked-up prefix and throws ArgumentException
            // when the test result matches a looked-up constant.
            if ((key.StartsWith(IconConverterContextEditor.NavigateXmlFile(1671)) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2627425))
            {
                throw new ArgumentException(IconConverterContextEditor.NavigateXmlFile(650366));
            }
        }

        internal byte[] FindPartition(string key, byte[] defaultValue)
        {
            // Each typed getter below returns the caller's default both when the key is missing
            // and when the stored value has a different type; none of them throws for a type
            // mismatch.
            var value = this[key] as BuilderResolver;

            if (value != null)
            {
                return value.FindProcess;
            }

            return defaultValue;
        }

        internal SolutionList UncheckDirectory(string key, SolutionList defaultValue)
        {
            var value = this[key] as SolutionList;

            if (value != null)
            {
                return value;
            }

            return defaultValue;
        }

        internal AspectStack QuoteToolbox(string key, AspectStack defaultValue)
        {
            var value = this[key] as AspectStack;

            if (value != null)
            {
                return value;
            }

            return defaultValue;
        }

        internal double UnregisterWindow(string key, double defaultValue)
        {
            var value = this[key] as Component;

            if (value != null)
            {
                return value.AddMethod;
            }

            return defaultValue;
        }

        /// <summary>
        /// Tries to get the number object stored with the specified key value.
        /// </summary>
        /// <param name="key">The key of the object.</param>
        /// <param name="defaultValue">The value used if there is no number object stored with the specified key value.</param>
        /// <returns>The number object stored with the specified key value.</returns>
        public double SaveStub(DriveLoader key, double defaultValue)
        {
            var value = this[key] as Component;

            if (value != null)
            {
                return value.AddMethod;
            }

            return defaultValue;
        }

        internal int AttachConnection(string key, int defaultValue)
        {
            var value = this[key] as Component;

            if (value != null)
            {
                // The double is cast toward zero, so a stored 2.9 returns 2 and -2.9 returns -2.
                return (int)value.AddMethod;
            }

            return defaultValue;
        }

        internal int AttachConnection(DriveLoader key, int defaultValue)
        {
            var value = this[key] as Component;

            if (value != null)
            {
                return (int)value.AddMethod;
            }

            return defaultValue;
        }

        internal long SearchControl(DriveLoader key, long defaultValue)
        {
            var value = this[key] as Component;

            return value != null ? (long)value.AddMethod : defaultValue;
        }

        internal string CleanPackage(string key, string defaultValue)
        {
            // Any stored value counts here; it is turned into text through its own ToString.
            OptionsConverter value = this[key];

            if (value != null)
            {
                return value.ToString();
            }

            return defaultValue;
        }

        /// <summary>
        /// Tries to get the string object stored with the specified key value.
        /// </summary>
        /// <param name="key">The key of the object.</param>
        /// <param name="defaultValue">The value used if there is no string object stored with the specified key value.</param>
        /// <returns>The string object stored with the specified key value.</returns>
        public string CleanPackage(DriveLoader key, string defaultValue)
        {
            OptionsConverter value = this[key];

            if (value != null)
            {
                return value.ToString();
            }

            return defaultValue;
        }

        internal bool SaveMemory(string key, bool defaultValue)
        {
            var value = this[key] as StubResolver;

            if (value != null)
            {
                return value.AddMethod;
            }

            return defaultValue;
        }

        /// <summary>
        /// Tries to get the boolean object stored with the specified key value.
        /// </summary>
        /// <param name="key">The key of the object.</param>
        /// <param name="defaultValue">The value used if there is no boolean object stored with the specified key value.</param>
        /// <returns>The boolean object stored with the specified key value.</returns>
        public bool SaveMemory(DriveLoader key, bool defaultValue)
        {
            var value = this[key] as StubResolver;

            if (value != null)
            {
                return value.AddMethod;
            }

            return defaultValue;
        }

        /// <summary>
        /// Removes an object with the specified key from the AddinHelper.
        /// </summary>
        /// <param name="key">The key of the object to remove.</param>
        internal void QuoteWindow(string key)
        {
            // Unlike the string indexer, removal validates the key even when nothing is stored
            // under it.
            UnregisterTreeNode(key);

            DriveLoader name = SelectionLoader.CheckClient(key);

            this[name] = null;

            // The flag is reassigned whether or not an entry was actually removed.
            isModified = PaneManagerContextEditor.SaveLine(2627429) != 0;
        }

        /// <summary>
        /// Removes an object with the specified key from the AddinHelper.
        /// </summary>
        /// <param name="key">The key of the object to remove.</param>
        internal void QuoteWindow(DriveLoader key)
        {
            // Checked here because passing null on to the dictionary's ContainsKey would throw
            // ArgumentNullException with a different message.
            if (key == null)
            {
                throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(650433));
            }

            this[key] = null;

            isModified = PaneManagerContextEditor.SaveLine(2627433) != 0;
        }

        internal AspectStack AttachSymbol()
        {
            // AspectStack's dictionary constructor hands the map to the base class, so the new
            // object shares this instance's entries.
            return new AspectStack(activeMessage);
        }

        internal WindowType CleanOptions()
        {
            return new WindowType(activeMessage);
        }

        protected internal override bool CheckAddin(OptionsConverter value)
        {
            var other = value as AddinHelper;

            if (other == null)
            {
                return PaneManagerContextEditor.SaveLine(2627437) != 0;
            }

            // Compares the count-equality test with a looked-up constant and returns early on a
            // match. Equal counts, together with the loop finding each of other's keys here, mean
            // both key sets are the same.
            if ((other.EditView.Count == activeMessage.Count ? 1 : 0) == PaneManagerContextEditor.SaveLine(2627441))
            {
                return PaneManagerContextEditor.SaveLine(2627445) != 0;
            }

            foreach (KeyValuePair<DriveLoader, OptionsConverter> pair in other.activeMessage)
            {
                OptionsConverter current = this[pair.Key];

                if (current == null)
                {
                    return PaneManagerContextEditor.SaveLine(2627449) != 0;
                }

                // Each value from other is compared against the value stored here under the same
                // key, so nested dictionaries are compared recursively.
                if ((pair.Value.CheckAddin(current) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2627453))
                {
                    return PaneManagerContextEditor.SaveLine(2627457) != 0;
                }
            }

            return PaneManagerContextEditor.SaveLine(2627461) != 0;
        }
    }
}
