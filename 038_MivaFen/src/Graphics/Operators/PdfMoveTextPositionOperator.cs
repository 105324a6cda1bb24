/*
 * Holds the tx and ty offsets of a move-text-position operator, with no range check on either
 * value.
 */
using System.IO;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics.Operators;

public class PdfMoveTextPositionOperator : PdfContentStreamOperator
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

	public PdfMoveTextPositionOperator()
		: base(PdfContentStreamOperatorType.MoveTextPosition)
	{
	}

	public PdfMoveTextPositionOperator(double tx, double ty)
		: base(PdfContentStreamOperatorType.MoveTextPosition)
	{
		this.tx = tx;
		this.ty = ty;
	}

	internal override void ClearOutline(Stream stream)
	{
		// The operands go out first, in tx, ty order, before the base output.
		Resource.ExtractWindow(stream, new double[2] { tx, ty });
		base.ClearOutline(stream);
	}
}
