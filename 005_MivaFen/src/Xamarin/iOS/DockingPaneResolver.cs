/*
 * Feeds each operator of a PDF content stream to a page content analysis object. Some operators
 * are also paired with the visual object that a page serializer builds for the same operator. The
 * constructor creates that serializer only when the analysis asks for extended operator
 * information. When it exists, HandleOperator hands every operator to it before the switch runs,
 * so the serializer's DisconnectToolbar already holds its result; for path-painting, clipping,
 * text-showing and image operators the first entry is taken and the collection cleared before the
 * matching Analyze call. Numeric operands arrive with their count in slot 0 and their values from
 * slot 1 on, and named resources are resolved through the parser's content stream container.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Content;
using MivaFen.Content.Analyzers;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;

namespace MivaFen.Xamarin.iOS;

/// <summary>
/// Parser subclass whose only output is calls on the analysis object; parsing and operand
/// collection come from PdfContentParser, and this class only routes each decoded operator.
/// </summary>
internal class DockingPaneResolver : PdfContentParser
{
	/// <summary>
	/// Null unless the analysis enables extended operator information; every "outputHandle != null"
	/// branch below depends on this.
	/// </summary>
	private PageSerializer outputHandle;

	/// <summary>
	/// Analysis object that receives one Analyze call per recognised operator; it is shared with
	/// the caller, which passed it in.
	/// </summary>
	private PdfPageContentAnalysis timerMap;

	/// <summary>
	/// The stream container and byte buffer go to the base parser and, when needed, to the
	/// serializer as well, so both read the same content.
	/// </summary>
	internal DockingPaneResolver(PdfContentStreamContainer sessionCount, PdfPageContentAnalysis activePath, byte[] filterInitialized) : base(sessionCount, filterInitialized)
	{
		timerMap = activePath;
		// Building the serializer is what switches on visual objects; without it every Analyze
		// call receives null in place of a visual object.
		if (activePath.EnableExtendedOperatorInformation)
		{
			outputHandle = new PageSerializer(sessionCount, -1, filterInitialized);
			// The serializer resolves references through the container's own
			// ContentStreamContainer and uses these settings for every object it produces.
			outputHandle.Context = new NodeSettings(null)
			{
				ResolveReference = sessionCount.ContentStreamContainer,
				ShowBitmap = false,
				OpenView = true
			};
		}
	}

	/// <summary>
	/// Runs once per operator as the base parser reads the stream; doubleOperands[0] holds how many
	/// numeric operands follow, and ancestors is passed on untouched to the analysis calls that
	/// take it.
	/// </summary>
	public override void HandleOperator(PdfContentStreamOperatorType operatorType, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
	{
		// Must run before the switch: the path, text and image cases read the object this call has
		// just added to DisconnectToolbar.
		if (outputHandle != null)
		{
			outputHandle.HandleOperator(operatorType, doubleOperands, objectOperands, ancestors);
		}
		// These stay null when there is no serializer, and that null is what the analysis receives
		// in that mode.
		PdfPathVisualObject pdfPathVisualObject = null;
		PdfTextVisualObject pdfTextVisualObject = null;
		PdfImageVisualObject pdfImageVisualObject = null;
		switch (operatorType)
		{
		case PdfContentStreamOperatorType.BeginText:
			timerMap.AnalyzeBeginTextOperator();
			break;
		case PdfContentStreamOperatorType.EndText:
			timerMap.AnalyzeEndTextOperator();
			break;
		case PdfContentStreamOperatorType.BeginCompatibilitySection:
			timerMap.AnalyzeBeginCompatibilitySectionOperator();
			break;
		case PdfContentStreamOperatorType.EndCompatibilitySection:
			timerMap.AnalyzeEndCompatibilitySectionOperator();
			break;
		case PdfContentStreamOperatorType.CloseSubpath:
			timerMap.AnalyzeCloseSubpathOperator();
			break;
		case PdfContentStreamOperatorType.SaveGraphicsState:
			timerMap.AnalyzeSaveGraphicsStateOperator();
			break;
		case PdfContentStreamOperatorType.RestoreGraphicsState:
			timerMap.AnalyzeRestoreGraphicsStateOperator();
			break;
		case PdfContentStreamOperatorType.MoveStartNextTextLine:
			timerMap.AnalyzeMoveStartNextTextLineOperator();
			break;
		case PdfContentStreamOperatorType.EndMarkedContent:
			timerMap.AnalyzeEndMarkedContentOperator();
			break;
		case PdfContentStreamOperatorType.FillNonZeroStroke:
			if (outputHandle != null)
			{
				// Takes the single object the serializer produced for this operator; the "as" cast
				// yields null if that object is not a path. Clearing keeps the collection holding
				// only the next operator's result, so index 0 is always the current one.
				pdfPathVisualObject = outputHandle.DisconnectToolbar[0] as PdfPathVisualObject;
				outputHandle.DisconnectToolbar.Clear();
			}
			timerMap.AnalyzeFillNonZeroStrokeOperator(pdfPathVisualObject);
			break;
		case PdfContentStreamOperatorType.FillEvenOddStroke:
			if (outputHandle != null)
			{
				pdfPathVisualObject = outputHandle.DisconnectToolbar[0] as PdfPathVisualObject;
				outputHandle.DisconnectToolbar.Clear();
			}
			timerMap.AnalyzeFillEvenOddStrokeOperator(pdfPathVisualObject);
			break;
		case PdfContentStreamOperatorType.CloseFillNonZeroStroke:
			if (outputHandle != null)
			{
				pdfPathVisualObject = outputHandle.DisconnectToolbar[0] as PdfPathVisualObject;
				outputHandle.DisconnectToolbar.Clear();
			}
			timerMap.AnalyzeCloseFillNonZeroStrokeOperator(pdfPathVisualObject);
			break;
		case PdfContentStreamOperatorType.CloseFillEvenOddStroke:
			if (outputHandle != null)
			{
				pdfPathVisualObject = outputHandle.DisconnectToolbar[0] as PdfPathVisualObject;
				outputHandle.DisconnectToolbar.Clear();
			}
			timerMap.AnalyzeCloseFillEvenOddStrokeOperator(pdfPathVisualObject);
			break;
		case PdfContentStreamOperatorType.FillNonZero:
			if (outputHandle != null)
			{
				pdfPathVisualObject = outputHandle.DisconnectToolbar[0] as PdfPathVisualObject;
				outputHandle.DisconnectToolbar.Clear();
			}
			timerMap.AnalyzeFillNonZeroOperator(pdfPathVisualObject);
			break;
		case PdfContentStreamOperatorType.FillNonZero2:
			if (outputHandle != null)
			{
				pdfPathVisualObject = outputHandle.DisconnectToolbar[0] as PdfPathVisualObject;
				outputHandle.DisconnectToolbar.Clear();
			}
			timerMap.AnalyzeFillNonZero2Operator(pdfPathVisualObject);
			break;
		case PdfContentStreamOperatorType.Stroke:
			if (outputHandle != null)
			{
				pdfPathVisualObject = outputHandle.DisconnectToolbar[0] as PdfPathVisualObject;
				outputHandle.DisconnectToolbar.Clear();
			}
			timerMap.AnalyzeStrokeOperator(pdfPathVisualObject);
			break;
		case PdfContentStreamOperatorType.CloseStroke:
			if (outputHandle != null)
			{
				pdfPathVisualObject = outputHandle.DisconnectToolbar[0] as PdfPathVisualObject;
				outputHandle.DisconnectToolbar.Clear();
			}
			timerMap.AnalyzeCloseStrokeOperator(pdfPathVisualObject);
			break;
		case PdfContentStreamOperatorType.EndPath:
			if (outputHandle != null)
			{
				pdfPathVisualObject = outputHandle.DisconnectToolbar[0] as PdfPathVisualObject;
				outputHandle.DisconnectToolbar.Clear();
			}
			timerMap.AnalyzeEndPathOperator(pdfPathVisualObject);
			break;
		case PdfContentStreamOperatorType.SetClipNonZero:
			if (outputHandle != null)
			{
				pdfPathVisualObject = outputHandle.DisconnectToolbar[0] as PdfPathVisualObject;
				outputHandle.DisconnectToolbar.Clear();
			}
			timerMap.AnalyzeSetClipNonZeroOperator(pdfPathVisualObject);
			break;
		case PdfContentStreamOperatorType.SetClipEvenOdd:
			if (outputHandle != null)
			{
				pdfPathVisualObject = outputHandle.DisconnectToolbar[0] as PdfPathVisualObject;
				outputHandle.DisconnectToolbar.Clear();
			}
			timerMap.AnalyzeSetClipEvenOddOperator(pdfPathVisualObject);
			break;
		case PdfContentStreamOperatorType.ConcatenateMatrix:
			// The six matrix numbers are read from slots 1 to 6 in stream order; slot 0 is the
			// count.
			timerMap.AnalyzeConcatenateMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
			break;
		case PdfContentStreamOperatorType.SetGrayFill:
			timerMap.AnalyzeSetGrayFillOperator(doubleOperands[1]);
			break;
		case PdfContentStreamOperatorType.SetGrayStroke:
			timerMap.AnalyzeSetGrayStrokeOperator(doubleOperands[1]);
			break;
		case PdfContentStreamOperatorType.SetRgbStroke:
			timerMap.AnalyzeSetRgbStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
			break;
		case PdfContentStreamOperatorType.SetCmykFill:
			timerMap.AnalyzeSetCmykFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
			break;
		case PdfContentStreamOperatorType.SetCmykStroke:
			timerMap.AnalyzeSetCmykStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
			break;
		case PdfContentStreamOperatorType.SetMiterLimit:
			timerMap.AnalyzeSetMiterLimitOperator(doubleOperands[1]);
			break;
		case PdfContentStreamOperatorType.SetFlatnessTolerance:
			timerMap.AnalyzeSetFlatnessToleranceOperator(doubleOperands[1]);
			break;
		case PdfContentStreamOperatorType.SetLineJoin:
			// The cast truncates toward zero, so a stream value of 1.7 reaches the analysis as
			// join style 1; line cap and text rendering modes are cast the same way.
			timerMap.AnalyzeSetLineJoinOperator((int)doubleOperands[1]);
			break;
		case PdfContentStreamOperatorType.SetLineCap:
			timerMap.AnalyzeSetLineCapOperator((int)doubleOperands[1]);
			break;
		case PdfContentStreamOperatorType.SetLineWidth:
			timerMap.AnalyzeSetLineWidthOperator(doubleOperands[1]);
			break;
		case PdfContentStreamOperatorType.SetLineDashPattern:
		{
			PdfCosArray pdfCosArray2 = null;
			// When the operator has no object operand, or the first one is not an array, the
			// analysis gets a null dash array and only the numeric phase from slot 1.
			if (objectOperands.Count > 0)
			{
				pdfCosArray2 = objectOperands[0] as PdfCosArray;
			}
			// SaveTextFile turns the COS array into plain numbers.
			double[] writeTextFile = pdfCosArray2?.SaveTextFile();
			timerMap.AnalyzeSetLineDashPatternOperator(writeTextFile, doubleOperands[1]);
			break;
		}
		case PdfContentStreamOperatorType.MoveTo:
			timerMap.AnalyzeMoveToOperator(doubleOperands[1], doubleOperands[2]);
			break;
		case PdfContentStreamOperatorType.LineTo:
			timerMap.AnalyzeLineToOperator(doubleOperands[1], doubleOperands[2]);
			break;
		case PdfContentStreamOperatorType.CCurveTo:
			timerMap.AnalyzeCCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
			break;
		case PdfContentStreamOperatorType.YCurveTo:
			timerMap.AnalyzeYCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
			break;
		case PdfContentStreamOperatorType.VCurveTo:
			timerMap.AnalyzeVCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
			break;
		case PdfContentStreamOperatorType.SetFillColor:
		{
			// The count in slot 0 sets the component count: for "0.2 0.4 0.6 sc" doubleOperands is
			// [3, 0.2, 0.4, 0.6], so array4 becomes [0.2, 0.4, 0.6].
			double[] array4 = new double[(int)doubleOperands[0]];
			System.Array.Copy(doubleOperands, 1, array4, 0, array4.Length);
			timerMap.AnalyzeSetFillColorOperator(array4);
			break;
		}
		case PdfContentStreamOperatorType.SetStrokeColor:
		{
			double[] array3 = new double[(int)doubleOperands[0]];
			System.Array.Copy(doubleOperands, 1, array3, 0, array3.Length);
			timerMap.AnalyzeSetStrokeColorOperator(array3);
			break;
		}
		case PdfContentStreamOperatorType.SetFillColorSpace:
		{
			PdfCosName pdfCosName23 = null;
			PdfCosObject pdfCosObject8 = null;
			if (objectOperands.Count > 0)
			{
				pdfCosName23 = objectOperands[0] as PdfCosName;
				// The name is looked up in the resources first.
				pdfCosObject8 = (context as PdfContentStreamContainer).GetColorSpaceResource(pdfCosName23);
				if (pdfCosObject8 == null)
				{
					// Without a resource entry, the bare name itself becomes the color space
					// object, so the factory below still receives something to build from.
					pdfCosObject8 = pdfCosName23;
				}
			}
			// With no object operand both arguments are null, and CreateFromCosColorSpace is
			// called with null.
			timerMap.AnalyzeSetFillColorSpaceOperator(pdfCosName23, PdfColorSpace.CreateFromCosColorSpace(pdfCosObject8));
			break;
		}
		case PdfContentStreamOperatorType.SetStrokeColorSpace:
		{
			PdfCosName pdfCosName21 = null;
			PdfCosObject pdfCosObject7 = null;
			if (objectOperands.Count > 0)
			{
				pdfCosName21 = objectOperands[0] as PdfCosName;
				// Same lookup and fallback to the bare name as the fill color space case above.
				pdfCosObject7 = (context as PdfContentStreamContainer).GetColorSpaceResource(pdfCosName21);
				if (pdfCosObject7 == null)
				{
					pdfCosObject7 = pdfCosName21;
				}
			}
			timerMap.AnalyzeSetStrokeColorSpaceOperator(pdfCosName21, PdfColorSpace.CreateFromCosColorSpace(pdfCosObject7));
			break;
		}
		case PdfContentStreamOperatorType.SetCharacterSpacing:
			timerMap.AnalyzeSetCharacterSpacingOperator(doubleOperands[1]);
			break;
		case PdfContentStreamOperatorType.SetWordSpacing:
			timerMap.AnalyzeSetWordSpacingOperator(doubleOperands[1]);
			break;
		case PdfContentStreamOperatorType.SetTextHorizontalScaling:
			timerMap.AnalyzeSetTextHorizontalScalingOperator(doubleOperands[1]);
			break;
		case PdfContentStreamOperatorType.SetTextRise:
			timerMap.AnalyzeSetTextRiseOperator(doubleOperands[1]);
			break;
		case PdfContentStreamOperatorType.SetTextLeading:
			timerMap.AnalyzeSetTextLeadingOperator(doubleOperands[1]);
			break;
		case PdfContentStreamOperatorType.SetTextRendering:
			timerMap.AnalyzeSetTextRenderingOperator((int)doubleOperands[1]);
			break;
		case PdfContentStreamOperatorType.MoveTextPosition:
			timerMap.AnalyzeMoveTextPositionOperator(doubleOperands[1], doubleOperands[2]);
			break;
		case PdfContentStreamOperatorType.MoveTextPositionSetLeading:
			timerMap.AnalyzeMoveTextPositionSetLeadingOperator(doubleOperands[1], doubleOperands[2]);
			break;
		case PdfContentStreamOperatorType.SetTextMatrix:
			timerMap.AnalyzeSetTextMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
			break;
		case PdfContentStreamOperatorType.SetTextFontAndSize:
		{
			PdfCosName pdfCosName10 = null;
			PdfCosDictionary pdfCosDictionary6 = null;
			if (objectOperands.Count > 0)
			{
				pdfCosName10 = objectOperands[0] as PdfCosName;
				// The font dictionary comes from the resources by name; it stays null when there
				// is no object operand.
				pdfCosDictionary6 = (context as PdfContentStreamContainer).GetFontResource(pdfCosName10);
			}
			double size = 0.0;
			// A zero count means no numeric operand was parsed, so the size falls back to 0.0
			// instead of reading slot 1.
			if (doubleOperands[0] > 0.0)
			{
				size = doubleOperands[1];
			}
			timerMap.AnalyzeSetTextFontAndSizeOperator(pdfCosName10, size, pdfCosDictionary6);
			break;
		}
		case PdfContentStreamOperatorType.ShowText:
		{
			PdfCosString pdfCosString10 = null;
			if (objectOperands.Count > 0)
			{
				pdfCosString10 = objectOperands[0] as PdfCosString;
			}
			// The text-showing cases take their visual object the same way the path cases do, but
			// cast it to a text object.
			if (outputHandle != null)
			{
				pdfTextVisualObject = outputHandle.DisconnectToolbar[0] as PdfTextVisualObject;
				outputHandle.DisconnectToolbar.Clear();
			}
			timerMap.AnalyzeShowTextOperator(pdfCosString10, pdfTextVisualObject);
			break;
		}
		case PdfContentStreamOperatorType.ShowText2:
		{
			PdfCosArray pdfCosArray6 = null;
			if (objectOperands.Count > 0)
			{
				pdfCosArray6 = objectOperands[0] as PdfCosArray;
			}
			if (outputHandle != null)
			{
				pdfTextVisualObject = outputHandle.DisconnectToolbar[0] as PdfTextVisualObject;
				outputHandle.DisconnectToolbar.Clear();
			}
			timerMap.AnalyzeShowText2Operator(pdfCosArray6, pdfTextVisualObject);
			break;
		}
		case PdfContentStreamOperatorType.ShowText3:
		{
			PdfCosString pdfCosString6 = null;
			if (objectOperands.Count > 0)
			{
				pdfCosString6 = objectOperands[0] as PdfCosString;
			}
			if (outputHandle != null)
			{
				pdfTextVisualObject = outputHandle.DisconnectToolbar[0] as PdfTextVisualObject;
				outputHandle.DisconnectToolbar.Clear();
			}
			timerMap.AnalyzeShowText3Operator(pdfCosString6, pdfTextVisualObject);
			break;
		}
		case PdfContentStreamOperatorType.ShowText4:
		{
			PdfCosString pdfCosString4 = null;
			if (objectOperands.Count > 0)
			{
				pdfCosString4 = objectOperands[0] as PdfCosString;
			}
			if (outputHandle != null)
			{
				pdfTextVisualObject = outputHandle.DisconnectToolbar[0] as PdfTextVisualObject;
				outputHandle.DisconnectToolbar.Clear();
			}
			// The string comes from the object operands, and the two numbers come from slots 1 and
			// 2.
			timerMap.AnalyzeShowText4Operator(pdfCosString4, doubleOperands[1], doubleOperands[2], pdfTextVisualObject);
			break;
		}
		case PdfContentStreamOperatorType.DefineMarkedContentPropertyList:
		{
			PdfCosName pdfCosName8 = null;
			if (objectOperands.Count > 0)
			{
				pdfCosName8 = objectOperands[0] as PdfCosName;
			}
			// Reads the property dictionary from the second object operand, so it expects two
			// object operands; a second operand that is not a dictionary arrives as null.
			timerMap.AnalyzeDefineMarkedContentPropertyListOperator(pdfCosName8, objectOperands[1] as PdfCosDictionary);
			break;
		}
		case PdfContentStreamOperatorType.DefineMarkedContent:
		{
			PdfCosName pdfCosName6 = null;
			if (objectOperands.Count > 0)
			{
				pdfCosName6 = objectOperands[0] as PdfCosName;
			}
			timerMap.AnalyzeDefineMarkedContentOperator(pdfCosName6);
			break;
		}
		case PdfContentStreamOperatorType.FillOddEven:
			if (outputHandle != null)
			{
				pdfPathVisualObject = outputHandle.DisconnectToolbar[0] as PdfPathVisualObject;
				outputHandle.DisconnectToolbar.Clear();
			}
			timerMap.AnalyzeFillOddEvenOperator(pdfPathVisualObject);
			break;
		case PdfContentStreamOperatorType.BeginImage:
			// With a serializer, the serializer has already decoded the inline image, and the
			// analysis receives that image's COS stream together with the visual object.
			if (outputHandle != null)
			{
				pdfImageVisualObject = outputHandle.DisconnectToolbar[0] as PdfImageVisualObject;
				outputHandle.DisconnectToolbar.Clear();
				timerMap.AnalyzeBeginImageOperator(pdfImageVisualObject.Image.CosStream, pdfImageVisualObject);
			}
			else
			{
				// Without a serializer, the inline image dictionary is read from the parser's
				// buffer, and the image is built from it here by HandleInlineImage.
				PdfCosDictionary pdfCosDictionary7 = nameMap.LoadDialog(workBuffer, 0L, 0);
				PdfCosObject pdfCosObject25 = pdfCosDictionary7[PdfNames.CS];
				PdfVisualImage pdfVisualImage2 = HandleInlineImage(context as PdfContentStreamContainer, pdfCosDictionary7, true, null);
				PdfCosObject pdfCosObject27 = pdfCosDictionary7[PdfNames.ColorSpace];
				byte[] array10 = new byte[pdfVisualImage2.ImageStream.Length];
				MemoryStream destination = new MemoryStream(array10);
				pdfVisualImage2.ImageStream.WriteTo(destination);
				if (pdfVisualImage2.IsImageMask)
				{
					for (int l = 0; l < array10.Length; l++)
					{
						array10[l] = (byte)(~array10[l]);
					}
				}
				// The dictionary handed to the analysis carries no Filter entry.
				pdfCosDictionary7[PdfNames.Filter] = null;
				timerMap.AnalyzeBeginImageOperator(pdfCosDictionary7, null);
			}
			break;
		case PdfContentStreamOperatorType.DisplayXObject:
		{
			// Resolves the XObject by name; if it is missing or not a stream, the variable is null
			// and the else branch below runs.
			PdfCosName pdfCosName4 = objectOperands[0] as PdfCosName;
			PdfCosStream pdfCosStream2 = (context as PdfContentStreamContainer).GetXObjectResource(pdfCosName4) as PdfCosStream;
			if (pdfCosStream2 != null)
			{
				// The stream's entry fetched with the key from PaneToken.SplitClient(439) is
				// compared with the value from PaneToken.SplitClient(12840). A match sends the
				// stream down the image path; any other value is treated as a form.
				if (pdfCosStream2.BatchBuildMenuItem(PaneToken.SplitClient(439), null) == PaneToken.SplitClient(12840))
				{
					if (outputHandle != null)
					{
						pdfImageVisualObject = outputHandle.DisconnectToolbar[0] as PdfImageVisualObject;
						outputHandle.DisconnectToolbar.Clear();
					}
					// In image mode, the visual object is taken only when the serializer is
					// present.
					timerMap.AnalyzeDisplayImageXObjectOperator(pdfCosName4, pdfCosStream2, pdfImageVisualObject);
				}
				else
				{
					// A form is reported first, and then passed together with the ancestors set to
					// timerMap.SplitClient.
					timerMap.AnalyzeDisplayFormXObjectOperator(pdfCosName4, pdfCosStream2);
					timerMap.SplitClient(pdfCosStream2, ancestors);
				}
			}
			else
			{
				// An unresolved name is still reported through the image call, with a null stream
				// and a null visual object.
				timerMap.AnalyzeDisplayImageXObjectOperator(pdfCosName4, pdfCosStream2, pdfImageVisualObject);
			}
			break;
		}
		case PdfContentStreamOperatorType.BeginMarkedContentPropertyList:
		{
			PdfCosName pdfCosName2 = null;
			if (objectOperands.Count > 0)
			{
				pdfCosName2 = objectOperands[0] as PdfCosName;
			}
			// Expects the property dictionary as the second object operand, as
			// DefineMarkedContentPropertyList does.
			timerMap.AnalyzeBeginMarkedContentPropertyListOperator(pdfCosName2, objectOperands[1] as PdfCosDictionary);
			break;
		}
		case PdfContentStreamOperatorType.BeginMarkedContent:
		{
			PdfCosName pdfCosName = null;
			if (objectOperands.Count > 0)
			{
				pdfCosName = objectOperands[0] as PdfCosName;
			}
			timerMap.AnalyzeBeginMarkedContentOperator(pdfCosName);
			break;
		}
		case PdfContentStreamOperatorType.SetShading:
		{
			PdfCosName pdfCosName3 = null;
			PdfCosDictionary pdfCosDictionary2 = null;
			if (objectOperands.Count > 0)
			{
				pdfCosName3 = objectOperands[0] as PdfCosName;
				// The shading dictionary is resolved by name and may be null when the resource is
				// absent.
				pdfCosDictionary2 = (context as PdfContentStreamContainer).GetShadingResource(pdfCosName3);
			}
			timerMap.AnalyzeSetShadingOperator(pdfCosName3, pdfCosDictionary2);
			break;
		}
		case PdfContentStreamOperatorType.SetGraphicsState:
		{
			PdfCosName pdfCosName9 = null;
			PdfCosDictionary pdfCosDictionary4 = null;
			if (objectOperands.Count > 0)
			{
				pdfCosName9 = objectOperands[0] as PdfCosName;
				// The resource is kept only if it is a PdfCosDictionaryContainer; anything else
				// reaches the analysis as null.
				pdfCosDictionary4 = (context as PdfContentStreamContainer).GetGraphicsStateResource(pdfCosName9) as PdfCosDictionaryContainer;
			}
			timerMap.AnalyzeSetGraphicsStateOperator(pdfCosName9, pdfCosDictionary4);
			break;
		}
		case PdfContentStreamOperatorType.SetRenderingIntent:
		{
			PdfCosName pdfCosName22 = null;
			if (objectOperands.Count > 0)
			{
				pdfCosName22 = objectOperands[0] as PdfCosName;
			}
			timerMap.AnalyzeSetRenderingIntentOperator(pdfCosName22);
			break;
		}
		case PdfContentStreamOperatorType.SetType3GlyphWidth:
			timerMap.AnalyzeSetType3GlyphWidthOperator(doubleOperands[1], doubleOperands[2]);
			break;
		case PdfContentStreamOperatorType.SetType3GlyphWidthAndBoundingBox:
			// Six numbers from slots 1 to 6, in stream order.
			timerMap.AnalyzeSetType3GlyphWidthAndBoundingBoxOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
			break;
		case PdfContentStreamOperatorType.SetRgbFill:
			timerMap.AnalyzeSetRgbFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
			break;
		case PdfContentStreamOperatorType.Rectangle:
			timerMap.AnalyzeRectangleOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
			break;
		case PdfContentStreamOperatorType.SetFillColorN:
		{
			double[] array2 = null;
			// Components are copied only when some numbers were given. For "/P1 scn" the count is
			// 0, so array2 stays null and only the pattern name is passed; for "0.5 /P1 scn"
			// array2 becomes [0.5].
			if (doubleOperands[0] > 0.0)
			{
				array2 = new double[(int)doubleOperands[0]];
				System.Array.Copy(doubleOperands, 1, array2, 0, array2.Length);
			}
			PdfCosName pdfCosName15 = null;
			PdfCosDictionary pdfCosDictionary5 = null;
			if (objectOperands.Count > 0)
			{
				pdfCosName15 = objectOperands[0] as PdfCosName;
				// The name is also tried as a pattern resource; a null result just skips the
				// follow-up call below.
				pdfCosDictionary5 = (context as PdfContentStreamContainer).GetPatternResource(pdfCosName15);
			}
			timerMap.AnalyzeSetFillColorNOperator(array2, pdfCosName15);
			// A resolved pattern is handed to UncheckTemplate together with ancestors, after the
			// color call has been recorded.
			if (pdfCosDictionary5 != null)
			{
				timerMap.UncheckTemplate(pdfCosDictionary5, ancestors);
			}
			break;
		}
		case PdfContentStreamOperatorType.SetStrokeColorN:
		{
			double[] array = null;
			if (doubleOperands[0] > 0.0)
			{
				// Same rules as SetFillColorN: numbers only when slot 0 is positive, and the
				// pattern lookup only when there is an object operand.
				array = new double[(int)doubleOperands[0]];
				System.Array.Copy(doubleOperands, 1, array, 0, array.Length);
			}
			PdfCosName pdfCosName7 = null;
			PdfCosDictionary pdfCosDictionary3 = null;
			if (objectOperands.Count > 0)
			{
				pdfCosName7 = objectOperands[0] as PdfCosName;
				pdfCosDictionary3 = (context as PdfContentStreamContainer).GetPatternResource(pdfCosName7);
			}
			timerMap.AnalyzeSetStrokeColorNOperator(array, pdfCosName7);
			// Only a resolved stroke pattern triggers UncheckTemplate; an unknown name stops at
			// the color call.
			if (pdfCosDictionary3 != null)
			{
				timerMap.UncheckTemplate(pdfCosDictionary3, ancestors);
			}
			break;
		}
		}
	}
}
