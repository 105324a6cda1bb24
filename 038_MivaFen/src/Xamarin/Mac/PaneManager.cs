/*
 * Wraps a media clip dictionary and exposes its name, content type and data as properties.
 * ActivityContext stores this dictionary under its C key.
 */
using MivaFen.Core.Cos;
using MivaFen.Core.Security;

namespace MivaFen.Xamarin.Mac
{
	internal class PaneManager
	{
		PdfCosDictionaryContainer clipDictionary;
		DriveTable mediaData;

		/// <summary>
		/// A new clip is typed MCD and gets a P dictionary whose TF entry is the string TRANS.
		/// </summary>
		internal PaneManager()
		{
			this.clipDictionary = new PdfCosDictionaryContainer();

			this.clipDictionary[PdfNames.S] = PdfNames.MCD;
			PdfCosDictionary permissions = new PdfCosDictionary();

			permissions[PdfNames.TF] = new PdfCosString("TRANS");

			this.clipDictionary[PdfNames.P] = permissions;
		}

		internal PdfCosDictionaryContainer SelectTeltanex
		{
			get { return this.clipDictionary; }
			set { this.clipDictionary = value; }
		}

		internal string ProcessTeltanex
		{
			get { return (string)this.clipDictionary.UncheckMenu(PdfNames.N, ""); }

			set { this.clipDictionary[PdfNames.N] = new PdfCosString(value); }
		}

		public string RemoveLine
		{
			get { return (string)this.clipDictionary.UncheckMenu(PdfNames.CT, ""); }

			set { this.clipDictionary[PdfNames.CT] = new PdfCosString(value); }
		}

		internal DriveTable UnregisterLine
		{
			get
			{
				return this.mediaData;
			}
			set
			{
				this.mediaData = value;

				// The DriveTable's SelectTeltanex object goes under D, and null stores null there
				// instead.
				if (this.mediaData != null)
				{
					this.clipDictionary[PdfNames.D] = this.mediaData.SelectTeltanex;
				}
				else
				{
					this.clipDictionary[PdfNames.D] = null;
				}
			}
		}
	}
}
