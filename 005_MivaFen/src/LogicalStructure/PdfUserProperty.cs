using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.LogicalStructure;

/// <summary>
/// Represents user property.
/// </summary>
public class PdfUserProperty
{
	/// <summary>
	/// Initializes new instance of the PdfUserProperty class.
	/// </summary>
	public PdfUserProperty()
	{
		cosDictionary = new PdfCosDictionary();
		cosDictionary[PdfNames.N] = new PdfCosString(Core.PdfStrings.UserPropertyDefaultName);
		cosDictionary[PdfNames.V] = new PdfCosString(Core.PdfStrings.UserPropertyDefaultValue);
	}
	internal PdfUserProperty(PdfCosDictionary cosDictionary)
	{
		this.cosDictionary = cosDictionary;
	}

	internal PdfCosDictionary CosDictionary => cosDictionary;

	/// <summary>
	/// Gets or sets name of the user property to identify it.
	/// </summary>
	/// <exception cref="ArgumentNullException">value argument is null or empty string.</exception>
	public string Name
	{
		get => cosDictionary.GetKeyValueAsString(PdfNames.N, null);
		set
		{
			// An empty name is rejected as well as null, so N is never an empty string.
			if (string.IsNullOrEmpty(value))
			{
				throw new ArgumentNullException(PdfStrings.NameOfUserPropertyMustBeSet);
			}

			cosDictionary[PdfNames.N] = new PdfCosString(value);
		}
	}
	/// <summary>
	/// Gets or sets value of the user property. Value can be any of 4 objects: PdfCosDictionary, PdfCosBoolean, PdfCosNumber or PdfCosString.
	/// </summary>
	public PdfCosObject Value
	{
		get => cosDictionary[PdfNames.V];
		set
		{
			// V can be changed but not removed; null throws.
			if (value == null)
			{
				throw new ArgumentNullException(PdfStrings.NameOfUserPropertyValueMustBeSet);
			}

			cosDictionary[PdfNames.V] = value;
		}
	}
	/// <summary>
	/// Gets or sets property value to be displayed in any form valid for export from tag value.
	/// </summary>
	public string FormattedValue
	{
		get => cosDictionary.GetKeyValueAsString(PdfNames.F, null);
		// Null removes F from the dictionary instead of storing an empty string.
		set => cosDictionary[PdfNames.F] = value == null ? null : new PdfCosString(value);
	}
	/// <summary>
	/// Gets or sets value to show if the property should be hidden.
	/// </summary>
	public bool Hidden
	{
		// A missing H reads as false; the setter always writes H, even for false.
		get => cosDictionary.GetKeyValueAsBool(PdfNames.H, false);
		set => cosDictionary[PdfNames.H] = new PdfCosBoolean(value);
	}

	#region Private Fields

	private PdfCosDictionary cosDictionary;

	#endregion
}
