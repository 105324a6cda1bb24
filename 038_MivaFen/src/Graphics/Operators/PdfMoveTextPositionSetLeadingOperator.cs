/*
 * Holds the tx and ty operands of the operator that moves the text position and sets leading. It
 * has the same shape and output as the plain move-text-position operator and differs only in the
 * operator type passed to the base.
 */
using System.IO;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics.Operators;

public class PdfMoveTextPositionSetLeadingOperator : PdfContentStreamOperator
{
	private double tx;

	private double ty;

	public double TX
	{
		get
		{
			return tx;
		}
		set
		{
			tx = value;
		}
	}

	public double TY
	{
		get
		{
			return ty;
		}
		set
		{
			ty = value;
		}
	}

	public PdfMoveTextPositionSetLeadingOperator()
		: base(PdfContentStreamOperatorType.MoveTextPositionSetLeading)
	{
	}

	public PdfMoveTextPositionSetLeadingOperator(double tx, double ty)
		: base(PdfContentStreamOperatorType.MoveTextPositionSetLeading)
	{
		this.tx = tx;
		this.ty = ty;
	}

	internal override void ClearOutline(Stream stream)
	{
		// Writes tx then ty through Resource.ExtractWindow, ahead of the base output.
		Resource.ExtractWindow(stream, new double[2] { tx, ty });
		base.ClearOutline(stream);
	}
}
