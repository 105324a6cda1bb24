/*
 * Wraps a RichMedia activation dictionary. The public constructor builds a new dictionary with an
 * explicit-activation condition and a presentation sub-dictionary. The internal constructor adopts
 * an existing dictionary as it is. The setters write straight into that dictionary.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
	/// <summary>
	/// Represents a PDF RichMedia activation entry.
	/// </summary>
	public class PdfRichMediaActivation
	{
		private PdfCosDictionary cosDictionary;
		private PdfRichMediaConfiguration configuration;

		/// <summary>
		/// Initializes a new instance of the PdfRichMediaActivation class.
		/// </summary>
		public PdfRichMediaActivation()
		{
			var presentationDictionary = new PdfCosDictionary();
			presentationDictionary[PdfNames.NavigationPane] = PdfCosBoolean.False;
			presentationDictionary[PdfNames.PassContextClick] = PdfCosBoolean.False;
			presentationDictionary[PdfNames.Toolbar] = PdfCosBoolean.False;
			presentationDictionary[PdfNames.Transparent] = PdfCosBoolean.False;
			presentationDictionary[PdfNames.Style] = PdfNames.Embedded;

			cosDictionary = new PdfCosDictionary();
			cosDictionary[PdfNames.Condition] = PdfNames.XA;
			cosDictionary[PdfNames.Presentation] = presentationDictionary;
			cosDictionary[PdfNames.Type] = PdfNames.RichMediaActivation;
		}

		/// <summary>
		/// Adopts the given dictionary without adding any keys. The configuration field stays null
		/// even if the dictionary already has a /Configuration entry.
		/// </summary>
		internal PdfRichMediaActivation(PdfCosDictionary cosDictionary)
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
		/// Gets or sets the activation condition for the activation entry.
		/// </summary>
		public PdfRichMediaActivationCondition ActivationCondition
		{
			get
			{
				PdfRichMediaActivationCondition condition = PdfRichMediaActivationCondition.ExplicitActivation;
				// A missing /Condition reads as /XA, and any name other than the three handled
				// also falls back to ExplicitActivation.
				string conditionName = cosDictionary.GetKeyValueAsString("/Condition", @"/XA");
				switch (conditionName)
				{
					case @"/XA":
						condition = PdfRichMediaActivationCondition.ExplicitActivation;
						break;
					case @"/PO":
						condition = PdfRichMediaActivationCondition.PageOpen;
						break;
					case @"/PV":
						condition = PdfRichMediaActivationCondition.PageVisible;
						break;
				}
				return condition;
			}
			set
			{
				// An enum value outside these three cases leaves /Condition unchanged.
				switch (value)
				{
					case PdfRichMediaActivationCondition.ExplicitActivation:
						cosDictionary[PdfNames.Condition] = PdfNames.XA;
						break;
					case PdfRichMediaActivationCondition.PageOpen:
						cosDictionary[PdfNames.Condition] = PdfNames.PO;
						break;
					case PdfRichMediaActivationCondition.PageVisible:
						cosDictionary[PdfNames.Condition] = PdfNames.PV;
						break;
				}
			}
		}

		/// <summary>
		/// Gets or sets the configuration to be activated.
		/// </summary>
		public PdfRichMediaConfiguration Configuration
		{
			// Returns only what was last assigned through this property, not a configuration
			// parsed from the dictionary.
			get
			{
				return configuration;
			}
			set
			{
				configuration = value;
				// Null is written into the /Configuration entry itself, which keeps the dictionary
				// in step with the field.
				cosDictionary[PdfNames.Configuration] = (configuration == null ? null : configuration.CosDictionary);
			}
		}
	}
}
