/*
 * Represents a content-stream operator that draws an image XObject by name. It can also carry the
 * raw image stream and a visual object, both supplied through the internal constructor. The Image
 * getter decodes the stream on first read with PdfImageDecoder.GeneratePlugin and keeps the
 * result; with no stream it returns null. ClearOutline writes the name, a space byte and the base
 * output, or nothing when no name is set.
 */
using System;
using System.IO;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Imaging;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics.Operators;

public class PdfDisplayImageXObjectOperator : PdfContentStreamOperator
{
	private PdfCosStream imageStream;

	private PdfCosName imageId;

	private PdfImageVisualObject imageVisualObject;

	private PdfVisualImage image;

	public PdfCosName ImageID
	{
		get
		{
			return imageId;
		}
		set
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}
			imageId = value;
		}
	}

	public PdfImageVisualObject ImageVisualObject => imageVisualObject;

	public PdfVisualImage Image
	{
		get
		{
			if (image == null && imageStream != null)
			{
				image = PdfImageDecoder.GeneratePlugin(imageStream);
			}
			return image;
		}
	}

	public PdfDisplayImageXObjectOperator()
		: base(PdfContentStreamOperatorType.DisplayXObject)
	{
	}

	/// <summary>
	/// Passes null for both the stream and the visual object, so Image and ImageVisualObject stay
	/// null for operators built this way.
	/// </summary>
	public PdfDisplayImageXObjectOperator(PdfCosName imageID)
		: this(imageID, null, null)
	{
	}

	internal PdfDisplayImageXObjectOperator(PdfCosName imageID, PdfCosStream stream, PdfImageVisualObject visualObject)
		: base(PdfContentStreamOperatorType.DisplayXObject)
	{
		imageId = imageID;
		imageStream = stream;
		imageVisualObject = visualObject;
	}

	internal override void ClearOutline(Stream stream)
	{
		if (imageId != null)
		{
			Resource.DetachQueue(stream, imageId.Value);
			stream.WriteByte(32);
			base.ClearOutline(stream);
		}
	}
}
