/*
 * Keeps one XmlName per distinct string, so repeated requests for the same name return the same
 * instance, created on first request; Clear drops every entry, after which a name gets a fresh
 * instance.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Xsl;

namespace MivaFen.Core.Xml
{
    internal class XmlNameCache
    {
        #region Fields

        private Dictionary<string, XmlName> cache = null;

        #endregion

        #region Constructors

        internal XmlNameCache()
        {
            cache = new Dictionary<string, XmlName>();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the cached <see cref="XmlName"/> for the given name, creating it when missing.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        internal XmlName GetName(string name)
        {
            XmlName retVal = null;
            // Keys compare by ordinal string equality, and a null name makes the Dictionary throw
            // ArgumentNullException.
            if (cache.ContainsKey(name))
                retVal = cache[name];
            else
            {
                retVal = new XmlName(name);
                cache[name] = retVal;
            }
            return retVal;
        }

        internal void Clear()
        {
            cache.Clear();
        }

        #endregion
    }

}
