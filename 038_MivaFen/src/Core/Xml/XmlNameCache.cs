/*
 * Interns XmlName objects, mapping each distinct string to one shared instance until Clear is
 * called.
 */
using System.Collections.Generic;

namespace MivaFen.Core.Xml
{
    internal class XmlNameCache
    {
        private Dictionary<string, XmlName> cache;

        internal XmlNameCache()
        {
            this.cache = new Dictionary<string, XmlName>();
        }

        /// <summary>
        /// Equal strings return the same instance. A null name throws from the Dictionary lookup.
        /// </summary>
        internal XmlName GetName(string name)
        {
            XmlName xmlName = null;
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

        /// <summary>
        /// After Clear, each name gets a fresh instance that differs from the one returned before.
        /// </summary>
        internal void Clear()
        {
            cache.Clear();
        }     
    }
}
