/*
 * Holds a PDF dictionary as a map from PdfCosName keys to PdfCosObject values, with lookups,
 * edits, text rendering, serialization and structural comparison over that map. Writes through
 * either indexer set a modified flag. QuoteDeployment reports that flag together with the flags of
 * nested dictionaries and arrays, and UnregisterProcess pushes a new flag and file id down the
 * same tree. Serialization writes the entries between "<<" and ">>" to the context's output, with
 * some values written as indirect references. The typed getters return the caller's default
 * whenever a key is missing or holds a value of another type.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;
using MivaFen.Win;

namespace MivaFen.Core.Cos
{
	/// <summary>
	/// Minimal dictionary implementation
	/// </summary>
	public class PdfCosDictionary : PdfCosObject
	{

		#region instance variables

		/// <summary>
		/// Key value pair
		/// </summary>
		protected Dictionary<PdfCosName, PdfCosObject> items;

		/// <summary>
		/// last processed file id
		/// </summary>
		private int fileId;

		/// <summary>
		/// Modified flag. It is true after the parameterless constructor or any indexer write or
		/// removal, and false after wrapping an existing map.
		/// </summary>
		private bool save;

		public PdfCosDictionary()
		{
			items = new Dictionary<PdfCosName, PdfCosObject>();
			save = true;

			versionCache = PdfCosObjectType.Dictionary;
		}

		/// <summary>
		/// Takes alternating key/value arguments and loops Length / 2 times, so with five arguments
		/// two pairs are stored and the fifth is ignored. A later pair with the same key overwrites
		/// an earlier one, and a key argument that is not a PdfCosName becomes a null key, which
		/// Dictionary rejects with ArgumentNullException.
		/// </summary>
		internal PdfCosDictionary(params PdfCosObject[] templatereference) : this()
		{
			for (int i = 0; i < (templatereference.Length / 2); i++)
			{
				items[templatereference[2 * i] as PdfCosName] = templatereference[2 * i + 1];
			}
		}

		/// <summary>
		/// Keeps the given map itself as the backing store, so edits made through this dictionary
		/// and through the caller's map affect the same data. It starts unmodified.
		/// </summary>
		internal PdfCosDictionary(Dictionary<PdfCosName, PdfCosObject> template)
		{
			items = (template == null) ? new Dictionary<PdfCosName, PdfCosObject>() : template;
			save = false;

			versionCache = PdfCosObjectType.Dictionary;
		}

		/// <summary>
		/// True when this dictionary is marked modified, or when a nested array or a nested
		/// dictionary whose Type is Dictionary reports true. Nested dictionaries with another Type
		/// are skipped. The setter changes only this dictionary's own flag.
		/// </summary>
		internal bool QuoteDeployment
		{
			get
			{
				if (save)
				{
					return save;
				}

				foreach (KeyValuePair<PdfCosName, PdfCosObject> dicitem in items)
				{
					if (dicitem.Value is PdfCosDictionary)
					{
						PdfCosDictionary dictionary = dicitem.Value as PdfCosDictionary;
						if (dictionary.Type == PdfCosObjectType.Dictionary)
						{
							if (!dictionary.QuoteDeployment)
							{
								continue;
							}

							return dictionary.QuoteDeployment;
						}
					}
					else if (dicitem.Value is PdfCosArray)
					{
						PdfCosArray pdfCosArray = dicitem.Value as PdfCosArray;
						if (pdfCosArray.QuoteDeployment)
						{
							return pdfCosArray.QuoteDeployment;
						}
					}
				}

				return false;
			}

			set
			{
				save = value;
			}
		}

		/// <summary>
		/// Key-value pairs.
		/// </summary>
		internal Dictionary<PdfCosName, PdfCosObject> EnableDevice
		{
			get
			{
				return items;
			}
		}

		public int Count
		{
			get
			{
				return items.Count;
			}
		}

		/// <summary>
		/// The array is sized from Count before the loop and is filled with each key's Value string
		/// in the map's enumeration order.
		/// </summary>
		public string[] Keys
		{
			get
			{
				string[] dic_keys = new string[Count];
				int i = 0;
				foreach (KeyValuePair<PdfCosName, PdfCosObject> dicitem in items)
				{
					dic_keys[i] = dicitem.Key.Value;
					i++;
				}

				return dic_keys;
			}
		}

		/// <summary>
		/// Reading a missing key yields null instead of throwing. Assigning null removes the key
		/// and sets the flag only if the key was present. Any other value adds or replaces the
		/// entry and always sets the flag.
		/// </summary>
		public PdfCosObject this[PdfCosName key]
		{
			get
			{
				return (items.ContainsKey(key)) ? items[key] : null;
			}
			set
			{
				if (value != null)
				{
					items[key] = value;
					save = true;
				}
				else
				{
					if (items.ContainsKey(key))
					{
						bool removed = items.Remove(key);
						save = true;
					}
				}
			}
		}

		/// <inheritdoc/>
		public override string ToString()
		{
			StringBuilder ret = new StringBuilder();
			ret.Append("<<");
			foreach (KeyValuePair<PdfCosName, PdfCosObject> dicitem in items)
			{
				// Container values are rendered as references using DisableSelection, falling back
				// to GenerateDialog when DisableSelection is 0. For example, 0 and 7 give an entry
				// ending in " 7 R".
				PdfCosDictionaryContainer pdfCosDictionaryContainer = dicitem.Value as PdfCosDictionaryContainer;

				if (pdfCosDictionaryContainer != null)
				{
					// resource reference in dictionary or handle to stream object.
					ret.AppendFormat(CultureInfo.InvariantCulture, "/{0} {1} R", dicitem.Key, pdfCosDictionaryContainer.DisableSelection != 0 ? pdfCosDictionaryContainer.DisableSelection : pdfCosDictionaryContainer.GenerateDialog);
				}
				else
				{
					// common dictionary item
					ret.AppendFormat(CultureInfo.InvariantCulture, "/{0} {1}", dicitem.Key, dicitem.Value.ToString());
				}
			}
			ret.Append(">>");
			return ret.ToString();
		}

		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Method is not very complex in our opinion.")]
		internal void UnregisterProcess(bool save, int fileId)
		{
			if (this.fileId == fileId)
			{
				return;
			}

			QuoteDeployment = save;
			this.fileId = fileId;
			foreach (KeyValuePair<PdfCosName, PdfCosObject> dicitem in items)
			{
				PdfCosDictionary pdfCosDictionary = dicitem.Value as PdfCosDictionary;
				if (pdfCosDictionary != null)
				{
					pdfCosDictionary.UnregisterProcess(save, fileId);
				}
				else
				{
					PdfCosArray cosArray = dicitem.Value as PdfCosArray;
					if (cosArray != null)
					{
						cosArray.UnregisterProcess(save, fileId);
					}
				}
			}
		}

		[SuppressMessage("Microsoft.Design","CA1062:Validate arguments of public methods",MessageId="1",Justification="context alwasys contains the firt stream passed by the sender. So it is not null ever.")]
		internal override void OrderTemplate(MenuItemContext context, long objectNumber)
		{
			ExtractBookmark(context, objectNumber);
		}

		internal void ExtractBookmark(MenuItemContext context, long objectNumber)
		{
			DirectoryInvoker.ConnectActivity(context.FindComponent, "<<");

			TestEditor(context, objectNumber);
			DirectoryInvoker.ConnectActivity(context.FindComponent, ">>");
		}

		internal void TestEditor(MenuItemContext context, long objectNumber)
		{
			// Each entry is written as the key, a space, then the value. ServerTree values become
			// "Number 0 R" references, whereas ToString makes the same choice by testing for
			// PdfCosDictionaryContainer.
			foreach (KeyValuePair<PdfCosName, PdfCosObject> dicitem in items)
			{
				dicitem.Key.OrderTemplate(context, objectNumber);
				context.FindComponent.WriteByte((byte)' ');

				ServerTree serverTree = dicitem.Value as ServerTree;
				if (serverTree != null)
				{
					// resource reference in dictionary or handle to stream object.
					DirectoryInvoker.OrderDockingPane(context.FindComponent, serverTree.Number);
					DirectoryInvoker.ConnectActivity(context.FindComponent, " 0 R");
				}
				else
				{
					// common dictionary item
					dicitem.Value.OrderTemplate(context, objectNumber);
				}
			}
		}

		/// <summary>
		/// Gets or set dictionary entries.
		/// </summary>
		/// <param name="key">Key name.</param>
		public PdfCosObject this[string key]
		{
			get
			{
				PdfCosName pdfName = PdfNames.GetMatchingName(key);

				return this[pdfName];
			}
			set
			{
				// Validation runs only when the key is absent, so replacing an existing entry
				// skips the slash check. A new key must be non-empty and start with '/'.
				if (this[key] == null)
				{
					ValidateKey(key);
				}

				PdfCosName pdfName = PdfNames.GetMatchingName(key);
				this[pdfName] = value;
			}
		}

		private void ValidateKey(string key)
		{
			// A null key and an empty key both raise ArgumentNullException.
			if ((key == null) || (key.Length == 0))
			{
				throw new ArgumentNullException("key");
			}

			if (!key.StartsWith("/", StringComparison.Ordinal))
			{
				throw new ArgumentException("Key must start with '/'.");
			}
		}

		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Method is not very complex in our opinion.")]
		internal byte[] ShowActivity(string key, byte[] defaultValue)
		{
			// All typed getters follow one pattern: a lookup plus an as test, returning the
			// default both for an absent key and for a value of another type, so callers cannot
			// tell those cases apart.
			PdfCosString cosString = this[key] as PdfCosString;
			if (cosString != null)
			{
				return cosString.BinaryValue;
			}

			return defaultValue;
		}

		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Method is not very complex in our opinion.")]
		internal PdfCosArray OpenStore(string key, PdfCosArray defaultValue)
		{
			PdfCosArray cosArray = this[key] as PdfCosArray;

			if (cosArray != null)
			{
				return cosArray;
			}

			return defaultValue;
		}

		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Method is not very complex in our opinion.")]
		internal PdfCosDictionaryContainer ToggleOptions(string key, PdfCosDictionaryContainer defaultValue)
		{
			PdfCosDictionaryContainer pdfCosDictionaryContainer = this[key] as PdfCosDictionaryContainer;
			if (pdfCosDictionaryContainer != null)
			{
				return pdfCosDictionaryContainer;
			}

			return defaultValue;
		}

		internal double ToggleStream(string key, double defaultValue)
		{
			PdfCosNumber pdfCosNumber = this[key] as PdfCosNumber;
			if (pdfCosNumber != null)
			{
				return pdfCosNumber.Value;
			}

			return defaultValue;
		}

		public double GetKeyValueAsNumber(PdfCosName key, double defaultValue)
		{
			PdfCosNumber pdfNumber = this[key] as PdfCosNumber;
			if (pdfNumber != null)
			{
				return pdfNumber.Value;
			}

			return defaultValue;
		}

		internal int SplitCommand(string key, int defaultValue)
		{
			PdfCosNumber pdfNumber = this[key] as PdfCosNumber;
			if (pdfNumber != null)
			{
				// The cast truncates toward zero, so 3.9 yields 3 and -2.5 yields -2.
				return (int)pdfNumber.Value;
			}

			return defaultValue;
		}

		internal int SplitCommand(PdfCosName key, int defaultValue)
		{
			PdfCosNumber pdfNumber = this[key] as PdfCosNumber;
			if (pdfNumber != null)
			{
				return (int)pdfNumber.Value;
			}

			return defaultValue;
		}

		internal long DeleteToolbox(PdfCosName key, long defaultValue)
		{
			PdfCosNumber pdfNumber = this[key] as PdfCosNumber;
			if (pdfNumber == null)
			{
				return defaultValue;
			}

			return (long)pdfNumber.Value;
		}

		internal string ClearEditor(string key, string defaultValue)
		{
			PdfCosObject cosObject = this[key];
			if (cosObject != null)
			{
				// Works for any value type, so a nested dictionary gives its "<<...>>" text.
				return cosObject.ToString();
			}

			return defaultValue;
		}

		public string GetKeyValueAsString(PdfCosName key, string defaultValue)
		{
			PdfCosObject cosObject = this[key];
			if (cosObject != null)
			{
				return cosObject.ToString();
			}
			return defaultValue;
		}

		internal bool ListCondition(string key, bool defaultValue)
		{
			PdfCosBoolean pdfBoolean = this[key] as PdfCosBoolean;
			if (pdfBoolean != null)
			{
				return pdfBoolean.Value;
			}

			return defaultValue;
		}

		public bool GetKeyValueAsBool(PdfCosName key, bool defaultValue)
		{
			PdfCosBoolean pdfBoolean = this[key] as PdfCosBoolean;
			if (pdfBoolean != null)
			{
				return pdfBoolean.Value;
			}

			return defaultValue;
		}

		internal void UpdatePane(string key)
		{
			// Unlike the string indexer, this validates the key even when it is present, and it
			// sets the flag even when nothing was removed.
			ValidateKey(key);
			PdfCosName pdfName = PdfNames.GetMatchingName(key);
			this[pdfName] = null;
			save = true;
		}

		internal void UpdatePane(PdfCosName key)
		{
			if (key == null)
			{
				throw new ArgumentNullException("key");
			}
			this[key] = null;
			save = true;
		}

		internal PdfCosDictionaryContainer ShowSelection()
		{
			// Hands this dictionary's item map to a new container. CloneAction does the same for a
			// new stream.
			return new PdfCosDictionaryContainer(items);
		}

		internal PdfCosStream CloneAction()
		{
			return new PdfCosStream(items);
		}

		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Method is not very complex in our opinion.")]
		protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
		{
			var dictionary = objectToMatch as PdfCosDictionary;
			if (dictionary == null)
			{
				return false;
			}

			// Equal counts, plus every key of the other dictionary being present here, mean the
			// two key sets are identical. Each value pair is then compared with the other
			// dictionary's value as receiver, and the loop stops at the first missing key or
			// mismatch.
			if (dictionary.EnableDevice.Count != items.Count)
			{
				return false;
			}

			foreach (KeyValuePair<PdfCosName, PdfCosObject> dicitem in dictionary.items)
			{
				PdfCosObject refItem = this[dicitem.Key];

				if (refItem == null)
				{
					return false;
				}

				if (!dicitem.Value.IsLogicalMatch(refItem))
				{
					return false;
				}
			}

			return true;
		}
		#endregion
	}
}
