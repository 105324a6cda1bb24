/*
 * Represents the operator that sets a rendering intent given as a name. The setter rejects null,
 * but the constructors do not. ClearOutline writes the name through Resource.DetachQueue, a space
 * byte and the base output, and skips all output when the name is null.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics.Operators;

public class PdfSetRenderingIntentOperator : PdfContentStreamOperator
{
	private PdfCosName renderingIntent;

	public PdfCosName RenderingIntent
	{
		get
		{
			return renderingIntent;
		}
		set
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}
			renderingIntent = value;
		}
	}

	public PdfSetRenderingIntentOperator()
		: base(PdfContentStreamOperatorType.SetRenderingIntent)
	{
	}

	public PdfSetRenderingIntentOperator(PdfCosName renderingIntent)
		: base(PdfContentStreamOperatorType.SetRenderingIntent)
	{
		this.renderingIntent = renderingIntent;
	}

	internal override void ClearOutline(Stream stream)
	{
		if (renderingIntent != null)
		{
			Resource.DetachQueue(stream, renderingIntent.Value);
			stream.WriteByte(32);
			base.ClearOutline(stream);
		}
	}
}
