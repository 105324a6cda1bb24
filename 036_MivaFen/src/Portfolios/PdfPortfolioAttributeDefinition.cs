using System;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Win;

namespace MivaFen.Portfolios;

/// <summary>
/// Represents the properties and display options for a portfolio attribute definition.
/// </summary>
public class PdfPortfolioAttributeDefinition
{
	private readonly PdfCosDictionary dictionary;
	/// <summary>
	/// Type maps to and from this table by position, so the entry order must match the enum values;
	/// reordering breaks stored subtypes.
	/// </summary>
	private static readonly string[] subtypeNames = {ActivatorEditor.ConnectActivity(1222), ActivatorEditor.ConnectActivity(23570), ActivatorEditor.ConnectActivity(15867), ActivatorEditor.ConnectActivity(648), ActivatorEditor.ConnectActivity(1144), ActivatorEditor.ConnectActivity(941), ActivatorEditor.ConnectActivity(914), ActivatorEditor.ConnectActivity(25056)};

	/// <summary>
	/// Initializes a new instance of the <see cref="PdfPortfolioAttributeDefinition"/> class.
	/// </summary>
	public PdfPortfolioAttributeDefinition()
	{
		dictionary = new PdfCosDictionary();
		dictionary[PdfNames.Type] = PdfNames.CollectionField;
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="PdfPortfolioAttributeDefinition"/> class.
	/// </summary>
	/// <param name="dictionary">The source dictionary.</param>
	internal PdfPortfolioAttributeDefinition(PdfCosDictionary dictionary)
	{
		this.dictionary = dictionary;
	}

	internal PdfCosDictionary RegisterClient
	{
		get
		{
			return dictionary;
		}
	}

	/// <summary>
	/// Gets and sets the standard field type.
	/// </summary>
	public PdfPortfolioAttributeDefinitionType Type
	{
		get
		{
			var type = PdfPortfolioAttributeDefinitionType.NoType;
			// A missing subtype gives NoType; a subtype not in the table makes Array.IndexOf
			// return -1, which is cast to the enum as it is.
			string subtype = dictionary.ClearEditor(ActivatorEditor.ConnectActivity(1103), null);
			if (subtype != null)
			{
				type = (PdfPortfolioAttributeDefinitionType) Array.IndexOf(subtypeNames, subtype);
			}

			return type;
		}
		set
		{
			// Only negative values are rejected here; a value past the end of the table throws
			// IndexOutOfRangeException on the next line.
			if ((int) value < 0)
			{
				throw new ArgumentOutOfRangeException(ActivatorEditor.ConnectActivity(1267), ActivatorEditor.ConnectActivity(24908));
			}

			string subtype = subtypeNames[(int) value];
			dictionary[PdfNames.Subtype] = PdfNames.GetMatchingName(subtype);
		}
	}

	/// <summary>
	/// Gets and sets the name of the field.
	/// </summary>
	public string Name
	{
		get
		{
			return dictionary.ClearEditor(ActivatorEditor.ConnectActivity(15867), null);
		}
		set
		{
			// Empty names are rejected as well as null, both with ArgumentNullException.
			if (value == null || value.Length == 0)
			{
				throw new ArgumentNullException(ActivatorEditor.ConnectActivity(1155), ActivatorEditor.ConnectActivity(24987));
			}

			dictionary[PdfNames.N] = new PdfCosString(value);
		}
	}

	/// <summary>
	/// Gets and sets the order of the field.
	/// </summary>
	public int Order
	{
		get
		{
			// A missing order entry reads as 0.
			return dictionary.SplitCommand(ActivatorEditor.ConnectActivity(13336), 0);
		}
		set
		{
			dictionary[PdfNames.O] = new PdfCosNumber(value);
		}
	}

	/// <summary>
	/// Gets and sets if column is visible in the UI.
	/// </summary>
	public bool Visible
	{
		get
		{
			// A missing entry reads as true, so a column is shown unless it is explicitly hidden.
			return dictionary.ListCondition(ActivatorEditor.ConnectActivity(25046), true);
		}
		set
		{
			dictionary[PdfNames.V] = new PdfCosBoolean(value);
		}
	}

	/// <summary>
	/// Determines if field is editable in the UI.
	/// </summary>
	public bool Editable
	{
		get
		{
			// Like Visible, a missing entry means editable.
			return dictionary.ListCondition(ActivatorEditor.ConnectActivity(25051), true);
		}
		set
		{
			dictionary[PdfNames.E] = new PdfCosBoolean(value);
		}
	}
}
