/*
 * Wraps a media clip data dictionary. It builds a default dictionary with a parameter
 * sub-dictionary and exposes string entries and a file specification whose dictionary is stored
 * under D.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Wpf
{
	/// <summary>
	/// Represents a media clip data object.
	/// </summary>
	internal class FormFactory
	{
		internal FormFactory()
		{
			this.dictionary = new MivaFen.Core.Cos.PdfCosDictionaryContainer();

			this.dictionary[MivaFen.Core.PdfNames.S] = MivaFen.Core.PdfNames.MCD;

			// A new clip already carries the subtype and a P dictionary holding one TF string
			// before any setter runs.
			MivaFen.Core.Cos.PdfCosDictionary parameterDictionary = new MivaFen.Core.Cos.PdfCosDictionary();
			parameterDictionary[MivaFen.Core.PdfNames.TF] = new MivaFen.Core.Cos.PdfCosString(MivaFen.FunctionContext.SearchEditor(26416));

			this.dictionary[MivaFen.Core.PdfNames.P] = parameterDictionary;
		}


		private MivaFen.Core.Cos.PdfCosDictionaryContainer dictionary;


		internal MivaFen.Core.Cos.PdfCosDictionaryContainer SortAddin
		{
			get { return this.dictionary; }
			// Replacing the dictionary does not copy the current file specification into it, so
			// ShowCondition and D can then disagree.
			set { this.dictionary = value; }
		}


		internal string CopyAddin
		{
			get { return this.dictionary.ReduceStore(MivaFen.FunctionContext.SearchEditor(15867), ""); }
			set { this.dictionary[MivaFen.Core.PdfNames.N] = new MivaFen.Core.Cos.PdfCosString(value); }
		}


		public string ProcessSelection
		{
			get { return this.dictionary.ReduceStore(MivaFen.FunctionContext.SearchEditor(26409), ""); }
			set { this.dictionary[MivaFen.Core.PdfNames.CT] = new MivaFen.Core.Cos.PdfCosString(value); }
		}


		private XmlFileType fileSpecification;


		internal XmlFileType ShowCondition
		{
			get { return this.fileSpecification; }
			set
			{
				// There is no change check, so every assignment rewrites D, with null when no
				// specification is given.
				this.fileSpecification = value;

				if (this.fileSpecification != null)
				{
					this.dictionary[MivaFen.Core.PdfNames.D] = this.fileSpecification.SortAddin;
				}
				else
				{
					this.dictionary[MivaFen.Core.PdfNames.D] = null;
				}
			}
		}
	}
}
