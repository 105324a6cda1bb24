/*
 * Caches XmlName objects by their string, so repeated lookups of one name return the same instance
 * until Clear empties the map.
 */
using System.Collections.Generic;
using System.Resources;
using System.Xml;

namespace MivaFen.Core.Xml
{
    internal class XmlNameCache
    {
        private Dictionary<string, XmlName> cache;

        internal XmlNameCache()
        {
            cache = new Dictionary<string, XmlName>();
        }

        internal XmlName GetName(string name)
        {
            XmlName xmlName = null;
            // A known name returns its stored instance; an unknown one is created and stored
            // first. A null name makes the dictionary throw.
            if (cache.ContainsKey(name))
            {
                xmlName = cache[name];
            }
            else
            {
                xmlName = new XmlName(name);
                cache[name] = xmlName;
            }
            return xmlName;
        }

        internal void Clear()
        {
            cache.Clear();
        }
    }

}
