/*
 * Wraps a PDF file specification dictionary, tagged Filespec when newly built, and reads and
 * writes its file name, description and embedded-file entries directly in that dictionary. The
 * wrapping constructor also wraps an existing EF dictionary in a FunctionResolver, which the
 * ChangeNode property then keeps in step with the dictionary.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.FileSpecification;

namespace MivaFen.Xamarin.Mac
{
	/// <summary>
	/// Represents a file specification dictionary.
	/// </summary>
	internal class MenuDictionary
	{
		private PdfCosDictionary dictionary;
		/// <summary>
		/// Stays null when the wrapped dictionary has no EF dictionary, until ChangeNode is
		/// assigned.
		/// </summary>
		private FunctionResolver embeddedFiles;

		#region Constructors

		internal MenuDictionary() : this(new PdfCosDictionaryContainer())
		{
			dictionary[PdfNames.Type] = PdfNames.Filespec;
		}

		internal MenuDictionary(PdfCosDictionary dictionary)
		{
			this.dictionary = dictionary;
			PdfCosDictionary eFDictionary = dictionary[PdfNames.EF] as PdfCosDictionary;
			if (eFDictionary != null)
			{
				embeddedFiles = new FunctionResolver(eFDictionary);
			}
		}
		#endregion

		#region Internal Properties

		internal PdfCosDictionary ExtractWindow
		{
			get
			{
				return dictionary;
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets a file specification.
		/// </summary>
		internal string JoinPlugin
		{
			get
			{
				string result = dictionary.AddDomain("UF", null);
				// A null UF lookup falls back to F, with an empty string as its default.
				if (result == null)
				{
					result = dictionary.AddDomain("F", "");
				}
				return result;
			}
			set
			{
				if (string.IsNullOrEmpty(value))
				{
					throw new ArgumentNullException("value");
				}
				// Both entries get the same value, so the getter returns it whichever entry it
				// finds first.
				dictionary[PdfNames.F] = new PdfCosString(value);
				dictionary[PdfNames.UF] = new PdfCosString(value);
			}
		}

		/// <summary>
		/// Gets or sets human-readable description.
		/// </summary>
		internal string PrintDockingPane
		{
			get
			{
				return dictionary.AddDomain("Desc", "");
			}
			set
			{
				if (value != null)
				{
					dictionary[PdfNames.Desc] = new PdfCosString(value);
				}
				else
				{
					dictionary[PdfNames.Desc] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the embedded files.
		/// </summary>
		internal FunctionResolver ChangeNode
		{
			get
			{
				return embeddedFiles;
			}
			set
			{
				// The field and the EF entry are set together so the getter and the dictionary
				// agree.
				embeddedFiles = value;
				if (embeddedFiles != null)
				{
					dictionary[PdfNames.EF] = embeddedFiles.ExtractWindow;
				}
				else
				{
					dictionary[PdfNames.EF] = null;
				}
			}
		}
		#endregion
	}
}
