using System;
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Core.Security;
using MivaFen.Resources;

namespace MivaFen.Portfolios
{
	/// <summary>
	/// Represents a attribute definition for portfolio item.
	/// </summary>
	public class PdfPortfolioAttributeDefinition
	{
		#region Fields

		/// <summary>
		/// The wrapped COS dictionary; every property reads and writes it directly, so nothing is
		/// cached in this object.
		/// </summary>
		private PdfCosDictionary _definition;
		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of MivaFen.Portfolios.PdfPortfolioAttributeDefinition class.
		/// </summary>
		public PdfPortfolioAttributeDefinition()
		{
			_definition = new PdfCosDictionary();
			_definition[PdfNames.Type] = PdfNames.CollectionField;
		}

		/// <param name="definition">Attribute definition dictionary</param>
		internal PdfPortfolioAttributeDefinition(PdfCosDictionary definition)
		{
			// The given dictionary is stored as is, not copied, so edits made here show up in the
			// document that owns it.
			_definition = definition;
		}
		#endregion

		/// <summary>
		/// An entry's position in this array is the numeric value of
		/// PdfPortfolioAttributeDefinitionType, so the array and the enum must keep the same order.
		/// For example, "N" at index 2 maps to enum value 2.
		/// </summary>
		private static string[] types = {"S", "D", "N", "F", "Desc", "ModDate", "CreationDate", "Size"};

		internal PdfCosDictionary Definition
		{
			get
			{
				return _definition;
			}
		}

		/// <summary>
		/// Gets or sets the type of the attribute definition.
		/// </summary>
		public PdfPortfolioAttributeDefinitionType Type
		{
			get
			{
				var value = PdfPortfolioAttributeDefinitionType.NoType;
				var attributeType = _definition.GetString(PdfNames.Subtype, null);
				if (attributeType != null)
				{
					// A subtype missing from the array gives IndexOf -1, which is cast to the enum
					// as it stands.
					value = (PdfPortfolioAttributeDefinitionType) Array.IndexOf(types, attributeType);
				}

				return value;
			}

			set
			{
				// Negative values are rejected here. A value past the end of the array throws
				// IndexOutOfRangeException on the next line.
				if ((int) value < 0)
					throw new ArgumentOutOfRangeException("value", ExceptionMessages.PdfPortfolioAttributeDefinition_TypeNoType);
				var name = types[(int)value];
				_definition[PdfNames.Subtype] = PdfNames.GetMatchingName(name);
			}
		}

		/// <summary>
		/// Gets or sets the name of the attribute definition.
		/// </summary>
		public string Name
		{
			get
			{
				return _definition.GetString(PdfNames.N, null);
			}

			set
			{
				// Null and empty names both throw ArgumentNullException.
				if (value == null || value.Length == 0)
					throw new ArgumentNullException("value", ExceptionMessages.PdfPortfolioAttributeDefinition_NameNotEmpty);
				_definition[PdfNames.N] = new PdfCosString(value);
			}
		}

		/// <summary>
		/// Gets or sets the order of this attribute definition for UI.
		/// </summary>
		public int Order
		{
			get
			{
				// A definition without an O entry reads as order 0.
				return _definition.GetIntAsValue(PdfNames.O, 0);
			}

			set
			{
				_definition[PdfNames.O] = new PdfCosNumber(value);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the the attribute is visible to users.
		/// </summary>
		public bool Visible
		{
			get
			{
				// A missing V entry counts as visible.
				return _definition.GetBoolean(PdfNames.V, true);
			}

			set
			{
				_definition[PdfNames.V] = new PdfCosBoolean(value);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the the attribute is editable by users.
		/// </summary>
		public bool Editable
		{
			get
			{
				// A missing E entry counts as editable.
				return _definition.GetBoolean(PdfNames.E, true);
			}

			set
			{
				_definition[PdfNames.E] = new PdfCosBoolean(value);
			}
		}
	}

	/// <summary>
	/// Represents a collection of attribute definition for portfolio item.
	/// </summary>
	public class PdfPortfolioAttributeDefinitions
	{
		#region Fields

		private PdfCosDictionary _definition;
		private Dictionary<string, PdfPortfolioAttributeDefinition> _definitions;
		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of MivaFen.Portfolios.PdfPortfolioAttributeDefinitions class.
		/// </summary>
		public PdfPortfolioAttributeDefinitions()
		{
			_definition = new PdfCosDictionary();
			_definition[PdfNames.Type] = PdfNames.CollectionSchema;
			_definitions = new Dictionary<string, PdfPortfolioAttributeDefinition>();
		}

		/// <param name="definition">Attributes definition dictionary.</param>
		internal PdfPortfolioAttributeDefinitions(PdfCosDictionary definition)
		{
			_definition = definition;
			_definitions = new Dictionary<string, PdfPortfolioAttributeDefinition>();
			// Only dictionary-valued entries become definitions. Type and other non-dictionary
			// entries stay in _definition and are skipped here. Entries are stored under their raw
			// key.
			foreach (var name in definition.Keys)
			{
				var dictionary = definition[name] as PdfCosDictionary;
				if (dictionary != null)
				{
					var attributeDefinition = new PdfPortfolioAttributeDefinition(dictionary);
					_definitions[name] = attributeDefinition;
				}
			}
		}
		#endregion

		internal PdfCosDictionary Definition
		{
			get
			{
				return _definition;
			}
		}

		/// <summary>
		/// Gets or sets the attribute definition with the specified name.
		/// To work with attribute item group, append '/' at the begining of group name. Example '/SomeItemGroup///item'.
		/// </summary>
		/// <param name="key">The name of the attribute definition.</param>
		/// <returns>The value of the attribute with specified name.</returns>
		public PdfPortfolioAttributeDefinition this[string key]
		{
			get
			{
				if (key == null || key.Length == 0)
					throw new ArgumentNullException("key", ExceptionMessages.PdfPortfolioAttributeDefinitions_IndexerKeyNotEmpty);

				// The getter and the setter build the key the same way, so a lookup finds what the
				// setter stored.
				key = "/" + PdfString.PdfStringToChars(key);
				if (_definitions.ContainsKey(key))
				{
					return _definitions[key];
				}

				return null;
			}

			set
			{
				if (key == null || key.Length == 0)
					throw new ArgumentNullException("key", ExceptionMessages.PdfPortfolioAttributeDefinitions_IndexerKeyNotEmpty);
				// The check uses the raw key, before the prefix is added.
				if (key == PdfNames.Type)
					throw new ArgumentException(ExceptionMessages.PdfPortfolioAttributeDefinitions_IndexerKeyTypeInvalid, "key");


				key = "/" + PdfString.PdfStringToChars(key);
				// A non-null value updates both the COS dictionary and the wrapper map so they
				// stay in step. Null removes the entry from both.
				if (value != null)
				{
					_definition[key] = value.Definition;
					_definitions[key] = value;
				}
				else
				{
					if (_definitions.ContainsKey(key))
					{
						_definitions.Remove(key);
					}

					_definition.Remove(key);
				}
			}
		}

		/// <summary>
		/// Returns an array containing names of all attributes definitions.
		/// </summary>
		/// <returns>Returns an array containing names of all attributes definitions.</returns>
		public string[] Keys
		{
			get
			{
				var keys = new string[_definitions.Count];
				// The order follows dictionary enumeration, not the Order property.
				_definitions.Keys.CopyTo(keys, 0);
				for (var i = 0; i < keys.Length; i++)
				{
					// The first character of each stored key is dropped before converting back to
					// PDF string form.
					keys[i] = PdfString.CharsToPdfString(keys[i].Substring(1));
				}

				return keys;
			}
		}
	}

	/// <summary>
	/// Represents a collection of attribute items for portfolio item.
	/// </summary>
	public class PdfPortfolioItemAttributes
	{
		#region Fields

		private PdfCosDictionary _attributes;
		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of MivaFen.Portfolios.PdfPortfolioItemAttributes class.
		/// </summary>
		public PdfPortfolioItemAttributes()
		{
			_attributes = new PdfCosDictionary();
			_attributes[PdfNames.Type] = PdfNames.CollectionItem;
		}

		/// <param name="attributes">Item attributes dictionary.</param>
		internal PdfPortfolioItemAttributes(PdfCosDictionary attributes)
		{
			// The dictionary is stored without copying; edits go straight into the document's item
			// dictionary.
			_attributes = attributes;
		}
		#endregion

		internal PdfCosDictionary Attributes
		{
			get
			{
				return _attributes;
			}
		}

		/// <summary>
		/// Gets or sets the attribute with the specified name.
		/// To work with atribute item group, append '/' at the begining of group name. Example '/SomeItemGroup/item'. 
		/// To create new attribute set value to null.
		/// </summary>
		/// <param name="attributeKey">Attribute name</param>
		/// <returns>The value of the attribute with specified key.</returns>
		public PdfCosObject this[string attributeKey]
		{
			get
			{
				if (string.IsNullOrEmpty(attributeKey))
				{
					throw new ArgumentNullException("attributeKey", ExceptionMessages.PdfPortfolioItemAttributes_IndexerAttributeKeyNotEmpty);
				}

				attributeKey = "/" + PdfString.PdfStringToChars(attributeKey);
				return _attributes[attributeKey];
			}

			set
			{
				if (string.IsNullOrEmpty(attributeKey))
				{
					throw new ArgumentNullException("attributeKey", ExceptionMessages.PdfPortfolioItemAttributes_IndexerAttributeKeyNotEmpty);
				}
				if (attributeKey == PdfNames.Type)
				{
					throw new ArgumentException(ExceptionMessages.PdfPortfolioItemAttributes_IndexerAttributeKeyTypeInvalid, "attributeKey");
				}

				attributeKey = "/" + PdfString.PdfStringToChars(attributeKey);
				// Null removes the entry rather than storing a null object.
				if (value != null)
				{
					_attributes[attributeKey] = value;
				}
				else
				{
					_attributes.Remove(attributeKey);
				}
			}
		}

		/// <summary>
		/// Returns an array containing names of all attributes in this collection.
		/// </summary>
		/// <returns>An array containing names of all attributes in this collection.</returns>
		public string[] Keys
		{
			get
			{
				var keys = new List<string>();
				var attributeKeys = _attributes.Keys;
				for (var i = 0; i < attributeKeys.Length; i++)
				{
					// The Type entry is left out. Every other key loses its first character before
					// conversion.
					if (attributeKeys[i] != PdfNames.Type)
					{
						var converted = PdfString.CharsToPdfString(attributeKeys[i].Substring(1));
						keys.Add(converted);
					}
				}

				return keys.ToArray();
			}
		}
	}
}
