using System.Collections.Generic;

namespace MivaFen.Core.Xml
{
	/// <summary>Caches XML names to optimize XML loading.</summary>
	internal class XmlNameCache
	{
		/// <summary>Constructor.</summary>
		internal XmlNameCache()
		{
			cache = new Dictionary<string, XmlName>();
		}

		/// <summary>Gets the xml name.</summary>
		/// <param name="name">The name value.</param>
		/// <returns>The cached XML name.</returns>
		internal XmlName GetName(string name)
		{
			XmlName xmlName = null;

			// Repeated strings return the same instance, so names read in one load share objects.
			if (cache.ContainsKey(name))
			{
				xmlName = cache[name];
			}
			else
			{
				// An empty name throws in XmlName before anything is stored. A null name already
				// throws in ContainsKey.
				xmlName = new XmlName(name);
				cache[name] = xmlName;
			}

			return xmlName;
		}

		/// <summary>Clears the cache.</summary>
		internal void Clear()
		{
			cache.Clear();
		}

		/// <summary>Dictionary containing the XML names with names as keys.</summary>
		private Dictionary<string, XmlName> cache;
	}
}
