using MivaFen.Core;
using MivaFen.Core.Cos;
using System;
using System.Linq;
using System.Collections.Generic;

namespace MivaFen.Forms
{
	/// <summary>
	/// Represents the property that determines which signature field will be locked after this filed is signed.
	/// </summary>
	public class PdfSignatureLockFieldAction
	{
		private PdfCosDictionary dictionary;

		/// <summary>
		/// Initializes new instance of <see cref="PdfSignatureLockFieldAction" /> class.
		/// </summary>
		public PdfSignatureLockFieldAction()
			: this(new PdfCosDictionaryContainer())
		{
			dictionary[PdfNames.Type] = PdfNames.SigFieldLock;
			dictionary[PdfNames.Action] = PdfNames.All;
		}

		internal PdfSignatureLockFieldAction(PdfCosDictionary dictionary)
		{
			this.dictionary = dictionary;
		}

		internal PdfCosDictionary Dictionary
		{
			get
			{
				return this.dictionary;
			}
		}

		/// <summary>
		/// Gets or sets type of signature lock.
		/// </summary>
		public PdfSignatureLockType SignatureLockType
		{
			get
			{
				// A missing or unrecognized action reads as All.
				PdfSignatureLockType lockType = PdfSignatureLockType.All;
				string value = this.dictionary.GetKeyValueAsString(PdfNames.Action, "/All");
				if (value == "/All")
					lockType = PdfSignatureLockType.All;
				else if (value == "/Exclude")
					lockType = PdfSignatureLockType.Exclude;
				else if (value == "/Include")
					lockType = PdfSignatureLockType.Include;
				return lockType;
			}

			set
			{
				// The enum name becomes the PDF name, so enum member names must match the PDF
				// action names, e.g. Exclude gives /Exclude.
				this.dictionary[PdfNames.Action] = new PdfCosName("/" + value.ToString());
			}
		}

		/// <summary>
		/// Gets or sets field names to be locked by signature lock.
		/// </summary>
		public string[] Fields
		{
			get
			{
				List<string> l = new List<string>();
				PdfCosArray fields = this.dictionary[PdfNames.Fields] as PdfCosArray;
				if (fields != null)
				{
					for (int i = 0; i < fields.Length; i++)
					{
						l.Add(fields.GetElementAsString(i));
					}
				}
				return l.ToArray();
			}

			set
			{
				// Null removes the Fields entry, while an empty array writes an empty list.
				if (value == null)
				{
					this.dictionary[PdfNames.Fields] = null;
					return;
				}

				PdfCosArray fieldsArray = new PdfCosArray();
				for (int i = 0; i < value.Length; i++)
				{
					fieldsArray.Add(new PdfCosString(value[i]));
				}

				this.dictionary[PdfNames.Fields] = fieldsArray;
			}
		}
	}
}
