/*
 * Wraps a dictionary that holds a file name, a description and an EF dictionary. EF is wrapped in
 * a TreeNodeStream, and every setter writes its change straight back into the wrapped dictionary.
 */
using System;

namespace MivaFen.Inspector
{
	internal class XmlFileToken
	{
		private PdfLowLevelDictionary dictionary;
		private TreeNodeStream embeddedFiles;

		/// <summary>
		/// Chains first to the dictionary constructor with a new PdfBookmarks, and only afterwards
		/// sets Type to Outlines.
		/// </summary>
		internal XmlFileToken()
			: this(new PdfBookmarks())
		{
			this.dictionary[PdfName.Type] = PdfName.Outlines;
		}

		internal XmlFileToken(PdfLowLevelDictionary dictionary)
		{
			this.dictionary = dictionary;

			PdfLowLevelDictionary embeddedFilesDictionary = dictionary[PdfName.EF] as PdfLowLevelDictionary;

			if (embeddedFilesDictionary != null)
			{
				this.embeddedFiles = new TreeNodeStream(embeddedFilesDictionary);
			}
		}

		internal PdfLowLevelDictionary HideSolution
		{
			get
			{
				return this.dictionary;
			}
		}

		internal string OrderPackage
		{
			get
			{
				// UF is preferred. F is read only when UF is absent, and "" is returned when both
				// are missing.
				string fileName = this.dictionary.PrintResource("UF", null);

				if (fileName == null)
				{
					fileName = this.dictionary.PrintResource("F", "");
				}

				return fileName;
			}

			set
			{
				// Null and empty names throw. A valid name is written to both F and UF, so either
				// read path returns it.
				if (string.IsNullOrEmpty(value) == true)
				{
					throw new ArgumentNullException("The PdfLowLevelString Value Property must not be null or empty string.");
				}

				this.dictionary[PdfName.F] = new PdfLowLevelString(value);
				this.dictionary[PdfName.UF] = new PdfLowLevelString(value);
			}
		}

		internal string Publish
		{
			get
			{
				return this.dictionary.PrintResource("Desc", "");
			}
			set
			{
				// A null description stores null for Desc rather than an empty string.
				if (value != null)
				{
					this.dictionary[PdfName.Desc] = new PdfLowLevelString(value);
				}
				else
				{
					this.dictionary[PdfName.Desc] = null;
				}
			}
		}

		internal TreeNodeStream ReduceAspect
		{
			get
			{
				return this.embeddedFiles;
			}
			// Stores the TreeNodeStream's dictionary in EF, or null when the value is cleared.
			set
			{
				this.embeddedFiles = value;

				if (this.embeddedFiles != null)
				{
					this.dictionary[PdfName.EF] = this.embeddedFiles.HideSolution;
				}
				else
				{
					this.dictionary[PdfName.EF] = null;
				}
			}
		}
	}
}
