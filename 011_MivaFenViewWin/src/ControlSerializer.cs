/*
 * Converts a string into one of four preset PdfPageDisplayLayout instances and offers those
 * presets as the fixed list of standard values. ConvertFrom puts the incoming text into a
 * PartitionSet and takes the first preset whose ToString text equals it. When no preset matches,
 * the value goes to the base TypeConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using MivaFen.View.Layouts;

namespace MivaFen.View.Win
{
	/// <summary>
	/// Defines a type converter from string values representation to their corresponding <see cref="PdfPageDisplayLayout"/>.
	/// </summary>
	internal class ControlSerializer : TypeConverter
	{
		/// <summary>
		/// ConvertFrom returns these instances themselves, so every conversion of the same text
		/// yields the same layout object.
		/// </summary>
		private PdfPageDisplayLayout[] validatedField = new PdfPageDisplayLayout[]
			{
				new PdfColumnBasedPageDisplayLayout(0),
				new PdfColumnBasedPageDisplayLayout(1),
				new PdfRowBasedPageDisplayLayout(),
				new PdfFixedGridPageDisplayLayout()
			};

		public override bool CanConvertFrom (ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType == typeof(string))
				return true;

			return base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertFrom (ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			PartitionSet largeGroup = new PartitionSet();
			largeGroup.chosenData = value as string;
			
			// The match uses string ==, which is ordinal and case-sensitive. A non-string value
			// becomes null here, and FirstOrDefault yields null when nothing matches.
			PdfPageDisplayLayout formInput = validatedField.Where(largeGroup.HideConnection).FirstOrDefault();
			
			if (formInput != null)
				return formInput;

			return base.ConvertFrom(context, culture, value);
		}

		public override bool GetStandardValuesSupported (ITypeDescriptorContext context)
		{
			return true;
		}

		public override bool GetStandardValuesExclusive (ITypeDescriptorContext context)
		{
			// Exclusive means the designer offers only the four presets and does not accept free
			// text.
			return true;
		}

		public override StandardValuesCollection GetStandardValues (ITypeDescriptorContext context)
		{
			return new StandardValuesCollection(validatedField);
		}

		/// <summary>
		/// Provides access to inner items.
		/// </summary>
		private sealed class PartitionSet
		{
			// - Fields --------------------------

			public string chosenData;

			// - Methods -------------------------

			internal bool HideConnection(PdfPageDisplayLayout chosenName)
			{
				return chosenName.ToString() == chosenData;
			}
		}
	}
}
