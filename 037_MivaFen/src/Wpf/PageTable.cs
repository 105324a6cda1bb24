/*
 * Builds and edits a PDF dictionary with subtype MCD, starting with a P sub-dictionary that holds
 * a TF string. Two properties store strings under N and CT, and ListBitmap keeps a ToolbarResolver
 * while mirroring its dictionary under D.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Wpf
{
	internal class PageTable
	{
		/// <summary>
		/// Each instance starts with its own new dictionary. The NavigateForm setter can replace
		/// it, and later writes then go to the new one.
		/// </summary>
		internal PageTable()
		{
			this.width = new PdfCosDictionaryContainer();
			this.width[PdfNames.S] = PdfNames.MCD;
			PdfCosDictionary pdfCosDictionary = new PdfCosDictionary();
			pdfCosDictionary[PdfNames.TF] = new PdfCosString(CommanselneNoer.TestPartition(26416));
			this.width[PdfNames.P] = pdfCosDictionary;
		}

		internal PdfCosDictionaryContainer NavigateForm
		{
			get
			{
				return this.width;
			}
			set
			{
				this.width = value;
			}
		}

		internal string ConnectOptions
		{
			get
			{
				return this.width.ShowPath(CommanselneNoer.TestPartition(15867), "");
			}
			set
			{
				this.width[PdfNames.N] = new PdfCosString(value);
			}
		}

		public string SortBookmark
		{
			get
			{
				return this.width.ShowPath(CommanselneNoer.TestPartition(26409), "");
			}
			set
			{
				this.width[PdfNames.CT] = new PdfCosString(value);
			}
		}

		internal ToolbarResolver ListBitmap
		{
			get
			{
				return this.cos;
			}
			// Assigning null writes null under D instead of keeping the previous resolver's
			// dictionary.
			set
			{
				this.cos = value;
				if (this.cos != null)
				{
					this.width[PdfNames.D] = this.cos.NavigateForm;
					return;
				}
				this.width[PdfNames.D] = null;
			}
		}

		private PdfCosDictionaryContainer width;

		private ToolbarResolver cos;
	}
}
