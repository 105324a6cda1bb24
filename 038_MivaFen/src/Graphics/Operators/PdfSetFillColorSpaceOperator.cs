/*
 * Represents the operator that selects a fill color space by name, optionally carrying the
 * PdfColorSpace object for it. ClearOutline writes the name, a space byte and the base output.
 * When a different color space was assigned through the ColorSpace setter, it also records that
 * object's RegisterCondition under the name in the container's Resources ColorSpace dictionary.
 * Both dictionaries are created if they are missing.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics.Operators;

public class PdfSetFillColorSpaceOperator : PdfContentStreamOperator
{
	private PdfCosName colorSpaceId;

	private bool colorSpaceChanged;

	private PdfColorSpace colorSpace;

	public PdfCosName ColorSpaceID
	{
		get
		{
			return colorSpaceId;
		}
		set
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}
			colorSpaceId = value;
		}
	}

	public PdfColorSpace ColorSpace
	{
		get
		{
			return colorSpace;
		}
		set
		{
			// The flag compares references. Assigning a different instance sets it, and assigning
			// the same instance again clears it. The internal constructor assigns the field
			// directly and never sets it.
			colorSpaceChanged = (object)value != colorSpace;
			colorSpace = value;
		}
	}

	public PdfSetFillColorSpaceOperator()
		: base(PdfContentStreamOperatorType.SetFillColorSpace)
	{
	}

	public PdfSetFillColorSpaceOperator(PdfCosName colorSpaceID)
		: base(PdfContentStreamOperatorType.SetFillColorSpace)
	{
		colorSpaceId = colorSpaceID;
	}

	internal PdfSetFillColorSpaceOperator(PdfCosName colorSpaceID, PdfColorSpace colorSpace)
		: this(colorSpaceID)
	{
		this.colorSpace = colorSpace;
	}

	internal override void ClearOutline(Stream stream)
	{
		if (colorSpaceId != null)
		{
			Resource.DetachQueue(stream, colorSpaceId.Value);
			stream.WriteByte(32);
			base.ClearOutline(stream);
			if (colorSpaceChanged && colorSpace != null && Context != null)
			{
				if (Context.ContentStreamContainer[PdfNames.Resources] is not PdfCosDictionary pdfCosDictionary)
				{
					pdfCosDictionary = new PdfCosDictionary();
					Context.ContentStreamContainer[PdfNames.Resources] = pdfCosDictionary;
				}
				if (pdfCosDictionary[PdfNames.ColorSpace] is not PdfCosDictionary pdfCosDictionary2)
				{
					pdfCosDictionary2 = new PdfCosDictionary();
					pdfCosDictionary[PdfNames.ColorSpace] = pdfCosDictionary2;
				}
				// While the flag stays set this entry is rewritten on every call, because nothing
				// here clears the flag.
				pdfCosDictionary2[colorSpaceId] = colorSpace.RegisterCondition;
			}
		}
	}
}
