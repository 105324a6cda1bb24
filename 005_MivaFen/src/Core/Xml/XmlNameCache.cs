/*
 * Interns XmlName objects so that each distinct string maps to one shared instance until Clear is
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

		internal XmlName GetName(string name)
		{
			XmlName xmlName = null;

			if (this.cache.ContainsKey(name))
			{
				xmlName = this.cache[name];
			}
			else
			{
				xmlName = new XmlName(name);
				this.cache[name] = xmlName;
			}

			return xmlName;
		}

		internal void Clear()
		{
			this.cache.Clear();
		}
	}
}
