/*
 * Represents the operator that applies a named graphics-state resource. The setter rejects null,
 * while the constructors accept it. ClearOutline writes the name, a space byte and then the base
 * output, and writes nothing at all when the name is null.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics.Operators;

public class PdfSetGraphicsStateOperator : PdfContentStreamOperator
{
	private PdfCosName graphicsStateId;

	public PdfCosName GraphicsStateID
	{
		get
		{
			return graphicsStateId;
		}
		set
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}
			graphicsStateId = value;
		}
	}

	public PdfSetGraphicsStateOperator()
		: base(PdfContentStreamOperatorType.SetGraphicsState)
	{
	}

	public PdfSetGraphicsStateOperator(PdfCosName graphicsStateID)
		: base(PdfContentStreamOperatorType.SetGraphicsState)
	{
		graphicsStateId = graphicsStateID;
	}

	internal override void ClearOutline(Stream stream)
	{
		if (graphicsStateId != null)
		{
			Resource.DetachQueue(stream, graphicsStateId.Value);
			stream.WriteByte(32);
			base.ClearOutline(stream);
		}
	}
}
