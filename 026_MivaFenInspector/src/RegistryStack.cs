/*
 * Keeps StreamService objects in an in-memory dictionary and mirrors each change into a
 * DatabaseLayout, whose helper SaveLine exposes. Setting a key stores the value in both, handing
 * the layout the value's ProcessMenu; setting null removes the key from both. A null key throws
 * ArgumentNullException on read and on write.
 */
namespace MivaFen.Inspector
{
    using System;
    using System.Collections.Generic;

    public class RegistryStack
    {
        private Dictionary<String, StreamService> dictionary;
        private DatabaseLayout layout;

        /// <summary>
        /// Initializes a new instance of the RegistryStack class.
        /// </summary>
        public RegistryStack()
        {
            this.layout = new DatabaseLayout();
            this.dictionary = new Dictionary<string, StreamService>();
        }

        internal RegistryStack(AddinHelper dictionary)
        {
            // The layout wraps the given helper; the map starts empty.
            this.layout = new DatabaseLayout(dictionary);
            this.dictionary = new Dictionary<string, StreamService>();
        }

        internal OptionsConverter SaveLine
        {
            get
            {
                return this.layout.NavigateXmlFile;
            }
        }

        [System.Runtime.CompilerServices.IndexerName("RebuildAddin")]
        public StreamService this[String key]
        {
            // Reads only the in-memory map, so entries held only in a helper passed to the
            // internal constructor read as null here; a missing key also returns null instead of
            // throwing.
            get
            {
                if (key == null)
                {
                    throw new System.ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(49890));
                }
                StreamService i = null;
                if (this.dictionary.ContainsKey(key))
                {
                    i = this.dictionary[key];
                }
                return i;
            }
            set
            {
                if (key == null)
                {
                    throw new System.ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(49890));
                }
                if (value != null)
                {
                    this.dictionary[key] = value;
                    this.layout.SaveLine(key, value.ProcessMenu);
                }
                else
                {
                    // Removing a key that is absent leaves the map unchanged and still calls the
                    // layout's removal.
                    this.dictionary.Remove(key);
                    this.layout.RebuildAddin(key);
                }
            }
        }

    }
}
