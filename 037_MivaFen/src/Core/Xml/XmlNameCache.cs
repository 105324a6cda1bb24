/*
 * Interns names. GetName returns the XmlName already made for a string, or creates and stores one,
 * so repeated names share a single instance until Clear empties the table.
 */
using System.Collections.Generic;

namespace MivaFen.Core.Xml
{
    class XmlNameCache
    {
        Dictionary<string, XmlName> cache;

        internal XmlNameCache()
        {
            this.cache = new Dictionary<string, XmlName>();
        }

        internal XmlName GetName(string name)
        {
            XmlName retVal = null;

            if (this.cache.ContainsKey(name) == true)
            {
                retVal = this.cache[name];
            }
            else
            {
                retVal = new XmlName(name);
                this.cache[name] = retVal;
            }

            return retVal;
        }

        internal void Clear()
        {
            this.cache.Clear();
        }
    }
}
