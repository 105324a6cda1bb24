/*
 * Applies PDF content-stream operators that change colour, transform and line style to the top
 * graphics state, then turns that state into the brush and pen set on each text fragment.
 * PathService handles these operators itself and passes every other operator to its base class.
 * Colour-space names are looked up in the resource dictionary held by a DirectoryCollection, which
 * the inherited context must be. That object also holds two dictionaries keyed by COS dictionary,
 * and CleanDialog clears them together with the resource dictionary.
 */
using System;
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;

namespace MivaFen.Win
{
	internal class PathService : ActionHelper
	{
		public PathService(byte[] reasonSet) : base(reasonSet)
		{
		}

		internal PathService(PdfContentStreamContainer reasonSet, PdfGraphicsState wrapperSet, int queryID, byte[] containerHeader) : base(reasonSet, wrapperSet, queryID, containerHeader)
		{
		}

		/// <summary>
		/// An operator that fails validation is dropped without any change. The handlers write into
		/// the state returned by Peek, which is the top of the stack.
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			if (!IsValidOperator(op, doubleOperands, objectOperands)) { return; }

			// The colour-space branches need context to be a DirectoryCollection. If it is another
			// type, the as-cast gives null and reading ListFile throws.
			DirectoryCollection resources = context as DirectoryCollection;
			PdfGraphicsState current = graphicsState.Peek();

			if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
			{
				// If the first operand is not a name, the as-cast passes null to the handler
				// instead of throwing.
				HandleSetStrokeColorSpace(current, resources.ListFile, objectOperands[0] as PdfCosName);
				return;
			}

			if (op == PdfContentStreamOperatorType.SetFillColorSpace)
			{
				HandleSetFillColorSpace(current, resources.ListFile, objectOperands[0] as PdfCosName);
				return;
			}

			// SC and SCN share one handler, and only the numeric operands reach it, so any name
			// operand in objectOperands is not passed on.
			if (op == PdfContentStreamOperatorType.SetStrokeColor || op == PdfContentStreamOperatorType.SetStrokeColorN)
			{
				HandleSetStrokeColor(current, doubleOperands);
				return;
			}

			if (op == PdfContentStreamOperatorType.SetFillColor || op == PdfContentStreamOperatorType.SetFillColorN)
			{
				HandleSetFillColor(current, doubleOperands);
				return;
			}

			if (op == PdfContentStreamOperatorType.SetRgbStroke)
			{
				HandleSetRgbStroke(current, doubleOperands);
				return;
			}

			if (op == PdfContentStreamOperatorType.SetRgbFill)
			{
				HandleSetRgbFill(current, doubleOperands);
				return;
			}

			if (op == PdfContentStreamOperatorType.SetCmykStroke)
			{
				HandleSetCmykStroke(current, doubleOperands);
				return;
			}

			if (op == PdfContentStreamOperatorType.SetCmykFill)
			{
				HandleSetCmykFill(current, doubleOperands);
				return;
			}

			if (op == PdfContentStreamOperatorType.SetGrayStroke)
			{
				HandleSetGrayStroke(current, doubleOperands);
				return;
			}

			if (op == PdfContentStreamOperatorType.SetGrayFill)
			{
				HandleSetGrayFill(current, doubleOperands);
				return;
			}

			if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
			{
				HandleConcatenateMatrix(current, doubleOperands);
				return;
			}

			if (op == PdfContentStreamOperatorType.SetLineWidth)
			{
				HandleSetLineWidth(current, doubleOperands);
				return;
			}

			if (op == PdfContentStreamOperatorType.SetLineCap)
			{
				HandleSetLineCap(current, doubleOperands);
				return;
			}

			if (op == PdfContentStreamOperatorType.SetLineJoin)
			{
				HandleSetLineJoin(current, doubleOperands);
				return;
			}

			// Any operator not matched above, including every text and path operator, is left to
			// the base class.
			base.HandleOperator(op, doubleOperands, objectOperands, ancestors);
		}

		/// <summary>
		/// Fill modes get a brush and stroke modes get a pen. The fill-and-stroke modes get both,
		/// and modes in neither group get nothing. For example, FillStrokeText with a Pattern fill
		/// space and an RGB stroke space yields a PdfPatternBrush and a plain PdfPen. If a colour
		/// space or colour is null, that property is left as it was.
		/// </summary>
		protected override void BuildPlugin(PdfTextFragment textSnippet, PdfGraphicsState current)
		{
			if (current.TextRenderingMode == PdfTextRenderingMode.FillText || current.TextRenderingMode == PdfTextRenderingMode.FillAndClipText || current.TextRenderingMode == PdfTextRenderingMode.FillStrokeText || current.TextRenderingMode == PdfTextRenderingMode.FillStrokeAndClipText)
			{
				if (current.FillColorSpace != null)
				{
					if (current.FillColor != null)
					{
						if (current.FillColorSpace.Type == PdfColorSpaceType.Pattern)
						{
							// If the converted colour is not a PdfPatternColor, the as-cast gives
							// null to the brush.
							textSnippet.Brush = new PdfPatternBrush(current.FillColorSpace.OrderOptions(current.FillColor) as PdfPatternColor);
						}
						else
						{
							textSnippet.Brush = new PdfBrush(current.FillColorSpace.OrderOptions(current.FillColor));
						}
					}
				}
			}

			if (current.TextRenderingMode == PdfTextRenderingMode.StrokeText || current.TextRenderingMode == PdfTextRenderingMode.StrokeAndClipText || current.TextRenderingMode == PdfTextRenderingMode.FillStrokeText || current.TextRenderingMode == PdfTextRenderingMode.FillStrokeAndClipText)
			{
				if (current.StrokeColorSpace != null)
				{
					if (current.StrokeColor != null)
					{
						if (current.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
						{
							textSnippet.Pen = new PdfPatternPen(current.StrokeColorSpace.OrderOptions(current.StrokeColor) as PdfPatternColor, current.LineWidth);
						}
						else
						{
							textSnippet.Pen = new PdfPen(current.StrokeColorSpace.OrderOptions(current.StrokeColor), current.LineWidth);
						}

						// Cap and join are copied after either kind of pen is built, so both kinds
						// match the graphics state.
						textSnippet.Pen.LineCap = current.LineCap;
						textSnippet.Pen.LineJoin = current.LineJoin;
					}
				}
			}
		}
	}

	internal class DirectoryCollection
	{
		private PdfCosDictionary colorToken;
		private Dictionary<PdfCosDictionary, DeploymentContext> nodeSet;
		private Dictionary<PdfCosDictionary, PdfFontMetrics> variableLength;
		private PdfEncodingCollection keywordsSet;
		private PdfTextExtractionContext containerToken;

		/// <summary>
		/// ListClient starts out null until a caller assigns it.
		/// </summary>
		internal DirectoryCollection(PdfCosDictionary reasonSet)
		{
			colorToken = reasonSet;
			nodeSet = new Dictionary<PdfCosDictionary, DeploymentContext>();
			variableLength = new Dictionary<PdfCosDictionary, PdfFontMetrics>();
			containerToken = new PdfTextExtractionContext();
		}

		internal PdfCosDictionary ListFile
		{
			get { return colorToken; }
			set { colorToken = value; }
		}

		internal Dictionary<PdfCosDictionary, DeploymentContext> ResolveConfig
		{
			get { return nodeSet; }
		}

		internal Dictionary<PdfCosDictionary, PdfFontMetrics> FormatDisk
		{
			get { return variableLength; }
		}

		internal PdfEncodingCollection ListClient
		{
			get { return keywordsSet; }
			set { keywordsSet = value; }
		}

		internal PdfTextExtractionContext ResolveTeltanex
		{
			get { return containerToken; }
			set { containerToken = value; }
		}

		/// <summary>
		/// Only the two dictionaries and the resource dictionary are reset. The encoding collection
		/// and the text extraction context are kept.
		/// </summary>
		internal void CleanDialog()
		{
			nodeSet.Clear();
			variableLength.Clear();
			colorToken = null;
		}
	}
}
