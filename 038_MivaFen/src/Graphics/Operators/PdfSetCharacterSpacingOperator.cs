/*
 * Holds the single operand of the set-character-spacing operator. The value is not range-checked,
 * so negative spacing is kept as given. ClearOutline wraps it in a one-element array for
 * Resource.ExtractWindow before the base output.
 */
using System.IO;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics.Operators;

public class PdfSetCharacterSpacingOperator : PdfContentStreamOperator
{
	private double characterSpacing;

	public double CharacterSpacing
	{
		get
		{
			return characterSpacing;
		}
		set
		{
			characterSpacing = value;
		}
	}

	public PdfSetCharacterSpacingOperator()
		: base(PdfContentStreamOperatorType.SetCharacterSpacing)
	{
	}

	public PdfSetCharacterSpacingOperator(double characterSpacing)
		: base(PdfContentStreamOperatorType.SetCharacterSpacing)
	{
		this.characterSpacing = characterSpacing;
	}

	internal override void ClearOutline(Stream stream)
	{
		Resource.ExtractWindow(stream, new double[1] { characterSpacing });
		base.ClearOutline(stream);
	}
}
