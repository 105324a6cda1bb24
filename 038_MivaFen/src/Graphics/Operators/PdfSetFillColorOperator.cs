/*
 * Holds the component array of a set-fill-color operator and passes it whole to
 * Resource.ExtractWindow before the base output.
 */
using System;
using System.IO;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics.Operators;

public class PdfSetFillColorOperator : PdfContentStreamOperator
{
	private double[] colorComponents;

	public double[] ColorComponents
	{
		get
		{
			return colorComponents;
		}
		set
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}
			colorComponents = value;
		}
	}

	public PdfSetFillColorOperator()
		: base(PdfContentStreamOperatorType.SetFillColor)
	{
	}

	public PdfSetFillColorOperator(double[] colorComponents)
		: base(PdfContentStreamOperatorType.SetFillColor)
	{
		// The setter rejects null, but this constructor stores the array as given, and the default
		// constructor leaves it null.
		this.colorComponents = colorComponents;
	}

	internal override void ClearOutline(Stream stream)
	{
		Resource.ExtractWindow(stream, colorComponents);
		base.ClearOutline(stream);
	}
}
