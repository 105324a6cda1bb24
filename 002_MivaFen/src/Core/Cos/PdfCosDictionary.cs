using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using MivaFen.NetCore;

namespace MivaFen.Core.Cos
{
	/// <summary>
	/// Represents dictionary object.
	/// </summary>
	public class PdfCosDictionary : PdfCosObject
	{
		#region Data

		// used to determine if dictionary was modified.
		private int m_version;
        private bool m_mayContainDirectObject;
		/// <summary>
		/// Protected and handed out by Objects; converted containers and streams share this same
		/// map.
		/// </summary>
		protected Dictionary<PdfCosName, PdfCosObject> items;
		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfCosDictionary"/> class.
		/// </summary>
		public PdfCosDictionary()
		{
			items = new Dictionary<PdfCosName, PdfCosObject>();
            m_mayContainDirectObject = true;
			objectType = PdfCosObjectType.Dictionary;
		}

		internal PdfCosDictionary(params PdfCosObject[] pairs)
			: this()
		{
			// Pairs run key then value; an odd trailing item is dropped. A non-name key becomes a
			// null key and throws.
			for (int index = 0; index < pairs.Length / 2; index++)
			{
				items[pairs[index * 2] as PdfCosName] = pairs[index * 2 + 1];
			}
		}

		internal PdfCosDictionary(Dictionary<PdfCosName, PdfCosObject> objects)
		{
			items = objects ?? new Dictionary<PdfCosName, PdfCosObject>();
            // Starts clear, unlike the public constructor, since the map is treated as unchanged
            // loaded data.
            m_mayContainDirectObject = false;
			objectType = PdfCosObjectType.Dictionary;
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the <see cref="PdfCosObject"/> associated with the given name for the <see cref="PdfCosDictionary"/>.
		/// </summary>
		/// <remarks>
		/// If value == null, existing object value with this key will be deleted from the dictionary.  
		/// For example, page size can be changed with this Key value pair: ("CropBox", null) reverting to a default.
		/// </remarks>
		public PdfCosObject this[string key]
		{
			get
			{
				// The key goes through PdfNames matching; ValidateKey runs only in the setter.
				PdfCosName name = PdfNames.GetMatchingName(key);
				return this[name];
			}
			set
			{
				// Keys are checked only when adding a new key, so an existing key is replaced
				// without checks.
				if (this[key] == null)
				{
					ValidateKey(key);
				}

				PdfCosName name = PdfNames.GetMatchingName(key);
				this[name] = value;
			}
		}

		private void ValidateKey(string key)
		{
			if (key == null || key.Length == 0)
			{
				throw new ArgumentNullException("Dictionary key cannot be null or empty.");
			}

			// Needs a leading slash and at least one more character, for example "/Type".
			if (!key.StartsWith("/") || key.Length == 1)
			{
				throw new ArgumentException("Dictionary key must start with /.");
			}
		}

		internal byte[] GetKeyValueAsBinaryString(string key, byte[] defaultValue)
		{
			PdfCosString str = this[key] as PdfCosString;

			if (str != null)
			{
				return str.BinaryValue;
			}

			return defaultValue;
		}

		internal PdfCosArray GetKeyValueAsArray(string key, PdfCosArray defaultValue)
		{
			PdfCosArray array = this[key] as PdfCosArray;

			if (array != null)
			{
				return array;
			}

			return defaultValue;
		}

		internal PdfCosDictionaryContainer GetKeyValueAsDictionary(string key, PdfCosDictionaryContainer defaultValue)
		{
			PdfCosDictionaryContainer dict = this[key] as PdfCosDictionaryContainer;

			if (dict != null)
			{
				return dict;
			}

			return defaultValue;
		}

		internal double GetKeyValueAsNumber(string key, double defaultValue)
		{
			PdfCosNumber number = this[key] as PdfCosNumber;

			if (number != null)
			{
				return number.Value;
			}

			return defaultValue;
		}

		/// <summary>
		/// Gets number value for specified key. If key does not exist returns default value.
		/// </summary>
		public double GetKeyValueAsNumber(PdfCosName key, double defaultValue)
		{
			PdfCosNumber number = this[key] as PdfCosNumber;

			if (number != null)
			{
				return number.Value;
			}

			return defaultValue;
		}

		internal int GetKeyValueAsInteger(string key, int defaultValue)
		{
			PdfCosNumber number = this[key] as PdfCosNumber;

			if (number != null)
			{
				return (int)number.Value;
			}

			return defaultValue;
		}

		internal int GetKeyValueAsInteger(PdfCosName key, int defaultValue)
		{
			PdfCosNumber number = this[key] as PdfCosNumber;

			if (number != null)
			{
				return (int)number.Value;
			}

			return defaultValue;
		}

		internal string GetKeyValueAsString(string key, string defaultValue)
		{
			PdfCosObject obj = this[key];

			if (obj != null)
			{
				return obj.ToString();
			}

			return defaultValue;
		}

		/// <summary>
		/// Gets string value for specified key. If key does not exist returns default value.
		/// </summary>
		public string GetKeyValueAsString(PdfCosName key, string defaultValue)
		{
			PdfCosObject obj = this[key];

			if (obj != null)
			{
				return obj.ToString();
			}

			return defaultValue;
		}

		internal bool GetKeyValueAsBool(string key, bool defaultValue)
		{
			PdfCosBoolean boolean = this[key] as PdfCosBoolean;

			if (boolean != null)
			{
				return boolean.Value;
			}

			return defaultValue;
		}

		/// <summary>
		/// Gets bool value for specified key. If key does not exist returns default value.
		/// </summary>
		public bool GetKeyValueAsBool(PdfCosName key, bool defaultValue)
		{
			PdfCosBoolean boolean = this[key] as PdfCosBoolean;

			if (boolean != null)
			{
				return boolean.Value;
			}

			return defaultValue;
		}

		internal void RemoveKey(string key)
		{
			ValidateKey(key);
			PdfCosName name = PdfNames.GetMatchingName(key);

			// Goes through the name indexer, which removes the key if present.
			this[name] = (PdfCosObject)null;
			m_mayContainDirectObject = true;
		}

        internal PdfCosDictionaryContainer ConvertToDictionary()
		{
			// The new object shares this map, so changes to one appear in the other.
			return new PdfCosDictionaryContainer(items);
		}

		internal PdfCosStream ConvertToStream()
		{
			return new PdfCosStream(items);
		}
		#endregion

		#region Properties

		internal bool MayContainReferences
		{
			get
			{
                if (m_mayContainDirectObject)
                {
                    // will return true until flag manually cleared.
                    return m_mayContainDirectObject;
                }

				foreach (KeyValuePair<PdfCosName, PdfCosObject> pair in items)
				{
					// Containers have Type Cos and are not searched, because they are saved by
					// reference.
					if (pair.Value is PdfCosDictionary dictionary && dictionary.Type == PdfCosObjectType.Dictionary)
					{
						if (dictionary.MayContainReferences)
						{
							return dictionary.MayContainReferences;
						}

						continue;
					}

                    if (pair.Value is PdfCosArray array && array.MayContainReferences)
                    {
                        return array.MayContainReferences;
                    }
                }

				return false;
			}
			set
			{
				m_mayContainDirectObject = value;
			}
		}

		internal Dictionary<PdfCosName, PdfCosObject> Objects
		{
			get
			{
				return items;
			}
		}

		/// <summary>
		/// Gets the number of key/value pairs contained in the <see cref="PdfCosDictionary"/>.
		/// </summary>
		public int Count
		{
			get
			{
				return items.Count;
			}
		}

		/// <summary>
		/// Gets the keys in the <see cref="PdfCosDictionary"/>.
		/// </summary>
		public string[] Keys
		{
			get
			{
				string[] values = new string[this.Count];
				int index = 0;

				// Order follows the dictionary's enumeration order.
				foreach (KeyValuePair<PdfCosName, PdfCosObject> pair in items)
				{
					values[index] = pair.Key.Value;
					index++;
				}

				return values;
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="PdfCosObject"/> associated with the given name for the <see cref="PdfCosDictionary"/>.
		/// </summary>
		/// <remarks>
		/// If value == null, existing object value with this key will be deleted from the dictionary.  
		/// For example, page size can be changed with this Key value pair: ("CropBox", null) reverting to a default.
		/// </remarks>
		public PdfCosObject this[PdfCosName key]
		{
			get
			{
				if (items.ContainsKey(key))
				{
					return items[key];
				}

				return null;
			}
			set
			{
				if (value != null)
				{
					items[key] = value;
					m_mayContainDirectObject = true;
				}
				else
				{
					if (items.ContainsKey(key))
					{
						// Removal sets the modified flag; a missing key changes nothing.
						bool removed = items.Remove(key);
						m_mayContainDirectObject = true;
					}
				}
			}
		}

		/// <summary>
		/// Returns PDF serialized (in text format) dictionary.
		/// </summary>
		/// <returns>String dictionary.</returns>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();

			sb.Append("<<\n");

			foreach (KeyValuePair<PdfCosName, PdfCosObject> pair in items)
			{
				if (pair.Value is PdfCosDictionaryContainer dictContainer)
				{
					// Before numbers are assigned, CreatedFlag is shown as the reference number.
					sb.AppendFormat(CultureInfo.InvariantCulture, "{0} {1} 0 R\n", pair.Key, dictContainer.ObjectNumber == 0L ? dictContainer.CreatedFlag : dictContainer.ObjectNumber);
				}
				else
				{
					sb.AppendFormat(CultureInfo.InvariantCulture, "{0} {1}\n", pair.Key, pair.Value.ToString());
				}
			}

			sb.Append(">>");

			return sb.ToString();
		}

		#endregion

		internal void SetMayContainReferencesInTree(bool flag, int version)
		{
			// A matching version means this subtree was already stamped in this pass, so recursion
			// ends and cycles stop.
			if (m_version == version)
			{
				return;
			}

			m_mayContainDirectObject = flag;

			// save current version number so don't have to check multiple times.
			m_version = version;

			foreach (KeyValuePair<PdfCosName, PdfCosObject> pair in items)
			{
				if (pair.Value is PdfCosDictionary dictionary)
				{
					dictionary.SetMayContainReferencesInTree(flag, version);
					continue;
				}

				if (pair.Value is PdfCosArray array)
				{
					array.SetMayContainReferencesInTree(flag, version);
				}
			}
		}

		/// <summary>
		/// Save this object to stream save context.
		/// </summary>
		/// <param name="saveContext">Save context.</param>
		/// <param name="objectNumber">Object number.</param>
		internal override void Save(SaveContext saveContext, long objectNumber)
		{
			SaveInternal(saveContext, objectNumber);
		}

		internal void SaveInternal(SaveContext saveContext, long objectNumber)
		{
			ContentStreamWriter.WriteText(saveContext.Stream, "<<");
			SaveKeyValuePairs(saveContext, objectNumber);
			ContentStreamWriter.WriteText(saveContext.Stream, ">>");
		}

		internal void SaveKeyValuePairs(SaveContext saveContext, long objectNumber)
		{
			foreach (KeyValuePair<PdfCosName, PdfCosObject> pair in items)
			{
				// The key writes itself, with one space before the value.
				pair.Key.Save(saveContext, objectNumber);
				saveContext.Stream.WriteByte((byte)' ');

                // Any IPdfObject is written by reference, with generation 0.
                if (pair.Value is IWritableObject container)
                {
                    ContentStreamWriter.WriteIntegers(saveContext.Stream, new long[] { container.Number });
					ContentStreamWriter.WriteText(saveContext.Stream, "0 R");
				}
				else
				{
					// Direct values get this dictionary's object number for encryption.
					pair.Value.Save(saveContext, objectNumber);
				}
			}
		}

		/// <summary>
		/// Matches when both dictionaries have the same number of keys and every key of the other
		/// maps here to a matching value. Key order does not matter.
		/// </summary>
		protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
		{
			PdfCosDictionary dictToMatch = objectToMatch as PdfCosDictionary;
			if (dictToMatch == null || dictToMatch.items.Count != items.Count)
			{
				return false;
			}
			foreach (KeyValuePair<PdfCosName, PdfCosObject> pair in dictToMatch.items)
			{
				PdfCosObject matchElement = this[pair.Key];
				if (matchElement == null || !pair.Value.IsLogicalMatch(matchElement))
				{
					return false;
				}
			}
			return true;
		}
	}
}
