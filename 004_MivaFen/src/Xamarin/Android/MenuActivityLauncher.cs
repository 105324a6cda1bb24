/*
 * Models parsed resource entries, each carrying a name plus either one string value, an array of
 * values or a nested collection of child entries, while ResourceEntryCollection is a plain list of
 * such entries.
 */
using System.Collections.Generic;

namespace MivaFen.Xamarin.Android
{
    internal class ResourceEntry
    {
        private string name;
        private string value;
        private string[] values;
        private ResourceEntryCollection children;
        
        /// <summary>
        /// values may be null, and Value and Values are stored independently, so either one can be
        /// set without the other.
        /// </summary>
        internal ResourceEntry(string name, string value, string[] values)
        {
            this.name = name;
            this.value = value;
            this.values = values;
        }

        internal string Name
        {
            get { return name; }
            set { name = value; }
        }
        
        internal string Value
        {
            get { return this.value; }
            set { this.value = value; }
        }
        
        internal string[] Values
        {
            get { return values; }
            set { values = value; }
        }

        internal ResourceEntryCollection Children
        {
            get { return children; }
            set { children = value; }
        }
    }
    
    /// <summary>
    /// The owner argument is accepted but never stored, which is why callers can pass null.
    /// </summary>
    internal sealed class ResourceEntryCollection : List<ResourceEntry>
    {
        internal ResourceEntryCollection(ResourceFile owner)
        {
        }
    }
}
