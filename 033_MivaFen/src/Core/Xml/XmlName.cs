/*
 * Wraps a non-empty qualified name, splits it at its first colon into prefix and local name, and
 * compares by exact string value so it can serve as a dictionary key. For example, "xlink:href"
 * gives Prefix "xlink" and LocalName "href", while "svg" gives "" and "svg".
 */
using System;

namespace MivaFen.Core.Xml
{
	internal class XmlName
	{
		private string value;

		internal XmlName(string value)
		{
			Value = value;
		}

		internal string Value
		{
			get
			{
				return value;
			}

			set
			{
				// Null and empty values both raise ArgumentNullException.
				if (String.IsNullOrEmpty(value))
				{
					throw new ArgumentNullException(nameof(Value));
				}

				this.value = value;
			}
		}

		internal string Prefix
		{
			get
			{
				string prefix = "";

				int index = value.IndexOf(":");
				if (index != -1)
				{
					prefix = value.Substring(0, index);
				}

				return prefix;
			}
		}

		internal string LocalName
		{
			get
			{
				string localname = value;

				int index = value.IndexOf(":");
				if (index != -1)
				{
					localname = value.Substring(index + 1);
				}

				return localname;
			}
		}

		public override int GetHashCode()
		{
			return value.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			bool result = false;

			XmlName name = obj as XmlName;
			if (name != null)
			{
				result = value.Equals(name.Value);
			}

			return result;
		}

		public override string ToString()
		{
			return value;
		}
	}
}
