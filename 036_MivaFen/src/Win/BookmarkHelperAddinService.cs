/*
 * Walks a PDF content stream through the PdfContentParser callback and records three colour flags.
 * The flags are set by the RGB, CMYK and gray colour operators, or by colour-space operands that
 * match looked-up names. XObjects drawn by the stream that pass a subtype comparison are parsed by
 * a fresh instance, and its flags are OR-ed into this one. For inline images, the underlying
 * stream is read byte by byte until the end marker.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics.Operators;
using System.Collections.Generic;

namespace MivaFen.Win
{
	internal class BookmarkHelperAddinService : PdfContentParser
	{
		/// <summary>
		/// Each flag starts false and only ever turns true, so a later operator or nested XObject
		/// can never clear it.
		/// </summary>
		bool usesRgb;
		bool usesCmyk;
		bool usesGray;

		/// <summary>
		/// Exposes usesRgb. The next two properties expose usesCmyk and usesGray the same way, and
		/// the XObject branch reads them from the nested handler after its parse.
		/// </summary>
		internal bool ProcessMenu
		{
			get
			{
				return this.usesRgb;
			}
		}

		internal bool QuoteStore
		{
			get
			{
				return this.usesCmyk;
			}
		}

		internal bool JoinTextFile
		{
			get
			{
				return this.usesGray;
			}
		}
		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
		{
			// The name operand is resolved against the current context's resources. Only when the
			// entry read with one looked-up key equals another looked-up string is the XObject's
			// content parsed.
			if (op == PdfContentStreamOperatorType.DisplayXObject)
			{
				var xObjectName = objectOperands[0] as PdfCosName;
				var xObject = FindXObjectInResources(context as PdfCosDictionary, xObjectName);
				if (xObject != null)
				{
                	string subtype = xObject.OpenDrive(VectorSiteAddinService.EditPlugin(775), "");
                	if (subtype == VectorSiteAddinService.EditPlugin(1206))
					{
						var handler = new BookmarkHelperAddinService();
						// Parent points at the current context only for the duration of the nested
						// parse and is set to null afterwards; the nested handler's flags are then
						// merged with OR.
						xObject[PdfNames.Parent] = context as PdfCosDictionary;
						handler.Context = xObject;
						handler.ParseContent(xObject.DecodedStream, false, true);
						xObject[PdfNames.Parent] = null;
						this.usesRgb = this.usesRgb || handler.ProcessMenu;
						this.usesCmyk = this.usesCmyk || handler.QuoteStore;
						this.usesGray = this.usesGray || handler.JoinTextFile;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginImage)
			{
				var header = timerCount.EditNetwork(workBuffer, 0L, 0);
				int input = timerCount.DisconnectForm.ReadByte();
				// A CR followed by LF is consumed as one line break before the scan starts.
				if (input == 0x0D)
				{
					if (timerCount.DisconnectForm.Peek() == 0x0A)
					{
						input = timerCount.DisconnectForm.ReadByte();
					}
				}
				// Looks for bytes 0x45 then 0x49 (ASCII E, I). The pair ends the loop only when
				// the following byte passes ActivatorDictionaryAddinService.EditPlugin and the
				// byte before it passes the same test or is 0x3E. A preceding 0x7E leaves the
				// method at once, and end of stream (-1) also ends the loop.
				int previousInput = 0x00;
				while (input != -1)
				{
					if (input == 0x45)
					{
						input = timerCount.DisconnectForm.ReadByte();
						if (input == 0x49)
						{
							if (ActivatorDictionaryAddinService.EditPlugin(timerCount.DisconnectForm.Peek()))
							{
								if (ActivatorDictionaryAddinService.EditPlugin(previousInput) || previousInput == 0x3e)
								{
									break;
								}
								else if (previousInput == 0x7e)
								{
									return;
								}
							}
						}
					}
					previousInput = input;
					input = timerCount.DisconnectForm.ReadByte();
				}
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
			{
				// The operand is compared with three looked-up names and a match sets the matching
				// flag; the fill branch below applies the same test.
				PdfCosName strokeColorSpaceName = objectOperands[0] as PdfCosName;
				this.usesRgb = this.usesRgb || strokeColorSpaceName.Value == VectorSiteAddinService.EditPlugin(3571);
				this.usesCmyk = this.usesCmyk || strokeColorSpaceName.Value == VectorSiteAddinService.EditPlugin(3592);
				this.usesGray = this.usesGray || strokeColorSpaceName.Value == VectorSiteAddinService.EditPlugin(3615);
			}
			else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
			{
				PdfCosName fillColorSpaceName = objectOperands[0] as PdfCosName;
				this.usesRgb = this.usesRgb || fillColorSpaceName.Value == VectorSiteAddinService.EditPlugin(3571);
				this.usesCmyk = this.usesCmyk || fillColorSpaceName.Value == VectorSiteAddinService.EditPlugin(3592);
				this.usesGray = this.usesGray || fillColorSpaceName.Value == VectorSiteAddinService.EditPlugin(3615);
			}
			else if (op == PdfContentStreamOperatorType.SetRgbStroke || op == PdfContentStreamOperatorType.SetRgbFill)
			{
				this.usesRgb = true;
			}
			else if (op == PdfContentStreamOperatorType.SetCmykStroke || op == PdfContentStreamOperatorType.SetCmykFill)
			{
				this.usesCmyk = true;
			}
			else if (op == PdfContentStreamOperatorType.SetGrayStroke || op == PdfContentStreamOperatorType.SetGrayFill)
			{
				this.usesGray = true;
			}

		}
	}
}
