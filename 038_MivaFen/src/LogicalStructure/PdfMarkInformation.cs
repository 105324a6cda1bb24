/*
 * Wraps a mark-information dictionary as three boolean flags stored under Marked, UserProperties
 * and Suspects, each read with false as the default when its key is missing. A setter always
 * writes an explicit boolean, so assigning false adds the key rather than removing it.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.LogicalStructure
{
	public class PdfMarkInformation
	{
        private PdfCosDictionary cosDictionary;


        public PdfMarkInformation()
		{
            this.cosDictionary = new PdfCosDictionary();
		}

        internal PdfMarkInformation(PdfCosDictionary cosDictionary)
		{
            this.cosDictionary = cosDictionary;
		}

		#region Internal Methods

        internal PdfCosDictionary CosData
		{
			get
			{
                return this.cosDictionary;
			}
		}
		#endregion

		#region Public Properties

		public bool IsTaggedPdf
		{
			get
			{
                // Because a missing key reads as false, a new instance reports IsTaggedPdf as
                // false until it is set.
                return this.cosDictionary.GetKeyValueAsBool(PdfNames.Marked, false);
			}
			set
			{
                this.cosDictionary[PdfNames.Marked] = new PdfCosBoolean(value);
			}
		}

		public bool HasUserProperties
		{
			get
			{
                return this.cosDictionary.GetKeyValueAsBool(PdfNames.UserProperties, false);
			}
			set
			{
                this.cosDictionary[PdfNames.UserProperties] = new PdfCosBoolean(value);
			}
		}

		public bool HasTagSuspects
		{
			get
			{
                return this.cosDictionary.GetKeyValueAsBool(PdfNames.Suspects, false);
			}
			set
			{
                this.cosDictionary[PdfNames.Suspects] = new PdfCosBoolean(value);
			}
		}
		#endregion
	}
}
