/*
 * Represents a content-stream operator that draws a form XObject chosen by name. The form is found
 * lazily by searching resource dictionaries, starting at the current content container and moving
 * up through its Parent chain. The FormXObject getter caches the first matching stream, wrapped as
 * a PdfFormXObject, so after a hit the search does not run again. A miss returns null and is
 * retried on the next read. ClearOutline passes the name's Value to Resource.DetachQueue, writes a
 * space byte, then runs the base output; it writes nothing when no name is set.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics.Operators;

public class PdfDisplayFormXObjectOperator : PdfContentStreamOperator
{
	private PdfCosName formXObjectId;

	private PdfFormXObject formXObject;

	public PdfCosName FormXObjectID
	{
		get
		{
			return formXObjectId;
		}
		set
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}
			formXObjectId = value;
		}
	}

	public PdfFormXObject FormXObject
	{
		get
		{
			if (formXObject == null)
			{
				bool flag = true;
				// The search starts at Context.ContentStreamContainer.
				PdfCosDictionary pdfCosDictionary = Context.ContentStreamContainer;
				while (flag)
				{
					PdfCosDictionary pdfCosDictionary2 = pdfCosDictionary[PdfNames.Resources] as PdfCosDictionary;
					// Climbs Parent links until it finds a dictionary with a Resources entry.
					// Reaching the top clears flag and leaves pdfCosDictionary null, which the
					// check below relies on to avoid climbing further.
					while (flag && pdfCosDictionary2 == null)
					{
						pdfCosDictionary = pdfCosDictionary[PdfNames.Parent] as PdfCosDictionary;
						if (pdfCosDictionary == null)
						{
							flag = false;
						}
						else
						{
							pdfCosDictionary2 = pdfCosDictionary[PdfNames.Resources] as PdfCosDictionary;
						}
					}
					if (pdfCosDictionary2 != null)
					{
						PdfCosDictionary pdfCosDictionary3 = pdfCosDictionary2[PdfNames.XObject] as PdfCosDictionary;
						if (pdfCosDictionary3 != null)
						{
							PdfCosStream pdfCosStream = pdfCosDictionary3[formXObjectId] as PdfCosStream;
							if (pdfCosStream != null)
							{
								formXObject = new PdfFormXObject(pdfCosStream);
								flag = false;
							}
						}
					}
					// When this level has no matching XObject stream, the search moves one level
					// up. For example, a page whose resources lack the name tries its parent's
					// resources next.
					if (formXObject == null && pdfCosDictionary != null)
					{
						pdfCosDictionary = pdfCosDictionary[PdfNames.Parent] as PdfCosDictionary;
						flag = pdfCosDictionary != null;
					}
				}
			}
			return formXObject;
		}
		set
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}
			formXObject = value;
		}
	}

	public PdfDisplayFormXObjectOperator()
		: base(PdfContentStreamOperatorType.DisplayXObject)
	{
	}

	public PdfDisplayFormXObjectOperator(PdfCosName formXObjectID)
		: base(PdfContentStreamOperatorType.DisplayXObject)
	{
		formXObjectId = formXObjectID;
	}

	internal override void ClearOutline(Stream stream)
	{
		if (formXObjectId != null)
		{
			Resource.DetachQueue(stream, formXObjectId.Value);
			stream.WriteByte(32);
			base.ClearOutline(stream);
		}
	}
}
