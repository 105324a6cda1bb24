using System;
using System.Collections.Generic;

using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Forms
{
	/// <summary>
	/// Represents the signature field lock dictionary that has fields that shall be locked in the document. A value of null within a field lock dictionary has the same effect as setting Action key to All.
	/// </summary>
	public class PdfSignatureLockFieldAction
	{
		PdfCosDictionary mainDictionary;

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfSignatureLockFieldAction"/> class.
		/// </summary>
		public PdfSignatureLockFieldAction()
			: this(new PdfCosDictionaryContainer())
		{
			// A new lock action locks all fields by default.
			mainDictionary[PdfNames.Type] = PdfNames.SigFieldLock;
			mainDictionary[PdfNames.Action] = PdfNames.All;
			// P is written as 1 here and never read back by this class.
			mainDictionary[PdfNames.P] = new PdfCosNumber(1);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfSignatureLockFieldAction"/> class.
		/// </summary>
		/// <param name="mainDictionary">The main dictionary.</param>
		internal PdfSignatureLockFieldAction(PdfCosDictionary mainDictionary)
		{
			this.mainDictionary = mainDictionary;
		}

		/// <summary>
		/// Gets the COS dictionary associated with <see cref="PdfSignatureLockFieldAction"/> object.
		/// </summary>
		/// <returns>The COS dictionary associated with <see cref="PdfSignatureLockFieldAction"/> object.</returns>
		public PdfCosDictionary CosDictionary
		{
			get
			{
				return mainDictionary;
			}
		}
		
		/// <summary>
		/// Gets or sets a value that determines how the fields should be treated when the document is modified.
		/// </summary>
		/// <returns>A value that determines how the fields should be treated when the document is modified.</returns>
		public PdfSignatureLockType SignatureLockType
		{
			get
			{
				PdfSignatureLockType actionType = PdfSignatureLockType.All;

				// Unknown or missing Action names fall back to All, and the getter never throws on
				// bad data.
				string action = mainDictionary.ReplaceContext(PdfNames.Action, "All");

				if (action == "All")
				{
					actionType = PdfSignatureLockType.All;
				}
				else if (action == "Exclude")
				{
					actionType = PdfSignatureLockType.Exclude;
				}
				else if (action == "Include")
				{
					actionType = PdfSignatureLockType.Include;
				}

				return actionType;
			}
			set
			{
				// The enum member name is written as-is, so All, Include and Exclude must keep
				// names that are valid PDF Action values.
				mainDictionary[PdfNames.Action] = new PdfCosName("" + value.ToString());
			}
		}
		
		/// <summary>
		/// Gets or sets an array of text strings naming form fields. The meaning of the array shall be determined by the value of the Action key.
		/// </summary>
		/// <returns>An array of text strings naming form fields.</returns>
		public string[] Fields
		{
			get
			{
				List<string> fieldsList = new List<string>();

				PdfCosArray fields = mainDictionary[PdfNames.Fields] as PdfCosArray;

				if (fields != null)
				{
					// Each entry is read as a string by index; the order stays as stored.
					for (int i = 0; i < fields.Length; i++)
					{
						fieldsList.Add(fields.GetElementAsString(i));
					}
				}

				return fieldsList.ToArray();
			}
			set
			{
				// A null array removes the Fields key, which is different from setting an empty
				// array.
				if (value == null)
				{
					mainDictionary[PdfNames.Fields] = null;
					return;
				}

				PdfCosArray fields = new PdfCosArray();

				for (int i = 0; i < value.Length; i++)
				{
					fields.Add(new PdfCosString(value[i]));
				}

				mainDictionary[PdfNames.Fields] = fields;
			}
		}
	}
}
