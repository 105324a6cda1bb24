/*
 * Wraps a non-empty qualified XML name, splits it at the first colon into a prefix and a local
 * name, and compares by exact string value so it can serve as a dictionary key.
 */
using MivaFen.Core.Serialization;
using System;

namespace MivaFen.Core.Xml
{
	internal class XmlName
	{
		private string value;

		internal XmlName(string value)
		{
			this.Value = value;
		}

		internal string Value
		{
			get
			{
				return this.value;
			}
			set
			{
				// Null or empty input throws ArgumentNullException, so the value is never empty
				// after construction.
				if (string.IsNullOrEmpty(value))
				{
					throw new ArgumentNullException("value");
				}
				this.value = value;
			}
		}

		internal string Prefix
		{
			get
			{
				string prefix = "";
				// Example: 'svg:rect' gives Prefix 'svg' and LocalName 'rect'; 'rect' gives '' and
				// 'rect'.
				int prefixColonIndex = this.value.IndexOf(":");
				if (prefixColonIndex != -1)
				{
					prefix = this.value.Substring(0, prefixColonIndex);
				}

				return prefix;
			}
		}

		internal string LocalName
		{
			get
			{
				string localName = this.value;
				int prefixColonIndex = this.value.IndexOf(":");
				if (prefixColonIndex != -1)
				{
					localName = this.value.Substring(prefixColonIndex + 1);
				}

				return localName;
			}
		}

		public override int GetHashCode()
		{
			return this.value.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			bool result = false;

			var xmlName = obj as XmlName;
			if (xmlName != null)
			{
				// An ordinal, case-sensitive comparison, consistent with the string hash code.
				result = this.value.Equals(xmlName.Value);
			}

			return result;
		}

		public override string ToString()
		{
			return this.value;
		}
	}
}
