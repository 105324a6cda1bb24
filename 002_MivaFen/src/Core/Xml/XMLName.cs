using System;
using System.Xml;

namespace MivaFen.Core.Xml
{
	/// <summary>Represents the XML node name.</summary>
	internal class XmlName
	{
		/// <summary>Constructor.</summary>
		/// <param name="value">The name value.</param>
		internal XmlName(string value)
		{
			this.Value = value;
		}

		/// <summary>The hash-code.</summary>
		/// <returns>The hash code of the name.</returns>
		public override int GetHashCode()
		{
			// Hash and equality both use only the string, so a fresh new XmlName("style") finds a
			// key created by the name cache.
			return value.GetHashCode();
		}

		/// <summary>Determines whether the object is equals to another object.</summary>
		/// <param name="obj">The object.</param>
		/// <returns>true when two XNames are the same, otherwise false.</returns>
		public override bool Equals(object obj)
		{
			bool equal = false;

			XmlName name = obj as XmlName;

			if (name != null)
			{
				// The comparison is ordinal and case-sensitive.
				equal = value.Equals(name.Value);
			}

			return equal;
		}

		/// <summary>Generates a string that represents the current object.</summary>
		/// <returns>The name value.</returns>
		public override string ToString()
		{
			return value;
		}

		/// <summary>Gets or sets the name value.</summary>
		internal string Value
		{
			get { return value; }
			set
			{
				// Null and empty names are rejected, so value is never null after construction.
				if (string.IsNullOrEmpty(value))
				{
					throw new ArgumentNullException("Value");
				}
				this.value = value;
			}
		}

		/// <summary>Gets the namespace prefix.</summary>
		internal string Prefix
		{
			get
			{
				string prefix = "";

				// Only the first colon splits the name: "a:b:c" has prefix "a" and local name
				// "b:c". Without a colon the prefix is "".
				int index = value.IndexOf(":");

				if (index != -1)
				{
					prefix = value.Substring(0, index);
				}

				return prefix;
			}
		}

		/// <summary>Gets the local name part.</summary>
		internal string LocalName
		{
			get
			{
				string localName = value;

				int index = value.IndexOf(":");

				if (index != -1)
				{
					localName = value.Substring(index + 1);
				}

				return localName;
			}
		}

		/// <summary>The name value.</summary>
		private string value;
	}
}
