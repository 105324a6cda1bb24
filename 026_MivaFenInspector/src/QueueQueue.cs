/*
 * Wraps an AddinHelper dictionary and exposes its string entries along with a nested AddinHelper
 * under SelectionLoader.currentOutput, which is wrapped as ActivitySettings. The constructor that
 * takes a dictionary leaves that wrapper null unless the nested entry is an AddinHelper. The
 * AttachDrive setter writes the wrapper's dictionary back so the field and the entry agree.
 */
using System;

namespace MivaFen.Inspector
{
    internal class QueueQueue
    { 
        private AddinHelper dictionary;
        private ActivitySettings _access;

        internal QueueQueue()
            : this(new AspectStack())
        {
            // The chained constructor has already stored the new AspectStack in dictionary, so
            // this write lands in it.
            dictionary[SelectionLoader.categoryHandle] = SelectionLoader.valuesPosition;
        }

        internal QueueQueue(AddinHelper dictionary)
        {
            this.dictionary = dictionary;
            AddinHelper metadataDictionary = dictionary[SelectionLoader.currentOutput] as AddinHelper;
            if (metadataDictionary != null)
            {
                this._access = new ActivitySettings(metadataDictionary);
            }
        }

        internal AddinHelper SaveLine
        {
            get
            {
                return dictionary;
            }
        }

        internal string RebuildAddin
        {
            get
            {
                // Passing null as the default lets a missing "Concurrency" entry fall through to
                // "RaiseMethod", which is looked up with "" as its default.
                string concurrency = dictionary.CleanPackage("Concurrency", null);
                if (concurrency == null)
                {
                    concurrency = dictionary.CleanPackage("RaiseMethod", "");
                }
                return concurrency;
            }
            set
            {
                // Empty strings are refused along with null, and both raise ArgumentNullException.
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException("value");
                }
                // Each key gets its own BuilderResolver built from the same value, so the two
                // entries share no instance.
                dictionary[SelectionLoader.uriCache] = new BuilderResolver(value);
                dictionary[SelectionLoader.fontSet] = new BuilderResolver(value);
            }
        }

        internal string ReplaceComponent
        {
            get
            {
                return dictionary.CleanPackage("Version", "");
            }
            set
            {
                if (value != null)
                {
                    dictionary[SelectionLoader.managerMap] = new BuilderResolver(value);
                }
                else
                {
                    // A null version clears the entry instead of wrapping null.
                    dictionary[SelectionLoader.managerMap] = null;
                }
            }
        }

        internal ActivitySettings AttachDrive
        {
            get
            {
                return this._access;
            }
            set
            {
                this._access = value;
                if (this._access != null)
                {
                    dictionary[SelectionLoader.currentOutput] = this._access.SaveLine;
                }
                else
                {
                    dictionary[SelectionLoader.currentOutput] = null;
                }
            }
        }
    }
}
