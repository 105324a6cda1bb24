/*
 * Returns one shared XmlName for each distinct string, so repeated names reuse an instance until
 * Clear is called; a new empty string throws from XmlName.
 */
using System.Collections.Generic;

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
			XmlName value = null;

			if (cache.ContainsKey(name))
			{
				value = cache[name];
			}
			else
			{
				value = new XmlName(name);
				cache[name] = value;
			}

			return value;
		}

		internal void Clear()
		{
			cache.Clear();
		}
	}
}
