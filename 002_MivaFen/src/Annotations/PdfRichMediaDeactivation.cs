/*
 * Wraps a RichMedia deactivation dictionary, either a new one with an explicit-deactivation
 * condition or an existing one adopted unchanged, and maps its /Condition name to and from the
 * deactivation enum.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
	/// <summary>
	/// Represents a PDF RichMedia deactivation entry.
	/// </summary>
	public class PdfRichMediaDeactivation
	{
		private PdfCosDictionary cosDictionary;

		/// <summary>
		/// Initializes a new instance of the PdfRichMediaDeactivation class.
		/// </summary>
		public PdfRichMediaDeactivation()
		{
			cosDictionary = new PdfCosDictionary();
			cosDictionary[PdfNames.Condition] = PdfNames.XD;
			cosDictionary[PdfNames.Type] = PdfNames.RichMediaDeactivation;
		}

		/// <summary>
		/// Adds no keys to the adopted dictionary, so /Condition and /Type may be absent.
		/// </summary>
		internal PdfRichMediaDeactivation(PdfCosDictionary cosDictionary)
		{
			this.cosDictionary = cosDictionary;
		}

		internal PdfCosDictionary CosDictionary
		{
			get
			{
				return cosDictionary;
			}
		}

		/// <summary>
		/// Gets or sets the deactivation condition for the deactivation entry.
		/// </summary>
		public PdfRichMediaDeactivationCondition DeactivationCondition
		{
			get
			{
				PdfRichMediaDeactivationCondition condition = PdfRichMediaDeactivationCondition.ExplicitDeactivation;
				// A missing /Condition reads as /XD, and names other than /XD, /PC and /PI also
				// yield ExplicitDeactivation.
				string conditionName = cosDictionary.GetKeyValueAsString("/Condition", @"/XD");
				switch (conditionName)
				{
					case @"/XD":
						condition = PdfRichMediaDeactivationCondition.ExplicitDeactivation;
						break;
					case @"/PC":
						condition = PdfRichMediaDeactivationCondition.PageClose;
						break;
					case @"/PI":
						condition = PdfRichMediaDeactivationCondition.PageInvisible;
						break;
				}
				return condition;
			}
			set
			{
				// An enum value outside the three cases writes nothing and keeps the previous
				// condition.
				switch (value)
				{
					case PdfRichMediaDeactivationCondition.ExplicitDeactivation:
						cosDictionary[PdfNames.Condition] = PdfNames.XD;
						break;
					case PdfRichMediaDeactivationCondition.PageClose:
						cosDictionary[PdfNames.Condition] = PdfNames.PC;
						break;
					case PdfRichMediaDeactivationCondition.PageInvisible:
						cosDictionary[PdfNames.Condition] = PdfNames.PI;
						break;
				}
			}
		}
	}
}
