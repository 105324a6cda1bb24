/*
 * Turns a PDF content stream into a flat list of visual objects (paths, clips, images, shadings,
 * text runs and form groups) that later drawing code can consume. The base parser calls
 * HandleOperator once per operator, and each call works on the graphics state at the top of the
 * inherited stack. Path segments collect in user space until a painting or clipping operator maps
 * them through the CTM and emits one object. Marked content and optional content groups are
 * tracked on a stack, and their current values are stamped on every emitted object. Form XObjects
 * are parsed by a nested instance that shares the list of forms currently being parsed, which
 * stops a form from recursing into itself.
 */
using System;
using System.Collections.Generic;

using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.OptionalContent;
using MivaFen.Imaging;

namespace MivaFen.Wpf
{
	/// <summary>
	/// Operators it does not recognise fall through HandleOperator without effect; text operators
	/// are partly delegated to a BuilderList that shares this instance's graphics state and drawing
	/// context.
	/// </summary>
	internal class ViewFactory : PdfContentParser
	{
		/// <summary>
		/// Top-level entry point: starts from a fresh graphics state with no enclosing optional
		/// content group; pageNumber becomes the initial marked-content identifier that is stamped
		/// on emitted objects.
		/// </summary>
		internal ViewFactory(PdfContentStreamContainer contentStreamContainer, int pageNumber, byte[] contents)
			: this(new PdfGraphicsState(), contentStreamContainer, pageNumber, null, contents)
		{
		}

		/// <summary>
		/// Used directly for nested form XObjects, so the caller can hand down its transformed
		/// graphics state, its current identifier and its optional content group.
		/// </summary>
		internal ViewFactory(PdfGraphicsState graphicsState, PdfContentStreamContainer contentStreamContainer, int pageIndex, PdfOptionalContentBase markedContent, byte[] contents)
			: base(contentStreamContainer, graphicsState, contents)
		{
			m_visualObjects = new List<PdfVisualObject>();
			m_textParser = new BuilderList(contentStreamContainer, graphicsState, pageIndex, contents);
			m_currentPathItems = new List<PdfPathItem>();
			m_pageIndex = pageIndex;
			m_markedContentDepth = 0;
			// The stack is seeded with markedContent, which may be null, so an EMC with no
			// matching BDC or BMC pops this seed and leaves the stack empty instead of failing.
			m_currentMarkedContentGroup = new Stack<PdfOptionalContentBase>();
			m_currentMarkedContentGroup.Push(markedContent);
			// Replaced with the parent's list when this instance parses a nested form, so the
			// whole chain of nested forms shares a single list.
			m_activeForms = new List<PdfCosStream>();
		}

		/// <summary>
		/// Compares by reference rather than by Equals, so only the very same stream object counts
		/// as active; two distinct streams with equal content are both parsed.
		/// </summary>
		private bool IsFormActive(PdfCosStream formStream)
		{
			for (var i = 0; i < m_activeForms.Count; i++)
			{
				if (ReferenceEquals(m_activeForms[i], formStream))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns the innermost group, or null when the stack is empty or the top entry is itself
		/// null.
		/// </summary>
		internal PdfOptionalContentBase CurrentMarkedContentGroup
		{
			get
			{
				var markedContentGroup = (PdfOptionalContentBase)null;
				if (m_currentMarkedContentGroup.Count > 0)
				{
					markedContentGroup = m_currentMarkedContentGroup.Peek();
				}
				return (markedContentGroup);
			}
		}

		internal List<PdfVisualObject> VisualObjects
		{
			get { return (m_visualObjects); }
		}

		/// <summary>
		/// Dispatches on op and returns after the first matching branch. Most branches read or
		/// change graphicsState, the entry at the top of the base stack, so changes made after a q
		/// are discarded again by the matching Q.
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
		{
			var renderSurface = (context as LineDesigner);

			// The text parser is given the current context on every call, so it always uses the
			// same drawing context as this instance.
			m_textParser.Context = renderSurface;

			var graphicsState = this.graphicsState.Peek();

			// BDC: an "OC" tag with a name operand switches to the named optional content group; a
			// property dictionary with an MCID starts identifier tracking when none is active.
			if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
			{
				var trackOptional = false;
				var markedContent = CurrentMarkedContentGroup;
				if (objectOperands.Count > 0)
				{
					var tag = objectOperands[0] as PdfCosName;
					trackOptional = tag != null && tag.Value == "OC";
				}

				if (objectOperands.Count > 1)
				{
					var properties = objectOperands[1] as PdfCosDictionary;
					if (properties != null)
					{
						// A result of -1 means no MCID was found; a present MCID is adopted only
						// when no identifier is active, so an outer identifier wins over inner
						// ones.
						var markedContentIdentifier = properties.ChangeWindow(PdfNames.MCID, -1);
						if (markedContentIdentifier != -1 && m_pageIndex == -1)
						{
							m_pageIndex = markedContentIdentifier;
						}
					}

					// The second operand is tested as both a dictionary and a name; only one cast
					// can succeed, and the name is resolved only under the OC tag.
					var content = objectOperands[1] as PdfCosName;
					if (content != null && trackOptional)
					{
						var name = content.Value;
						markedContent = contentStreamContainer.ViewDevice(name);
					}
				}

				// Depth counts only the sequences opened while an identifier is active, so the
				// matching EMC can tell when that identifier's sequence has closed.
				if (m_pageIndex != -1)
				{
					m_markedContentDepth++;
				}

				// A group is pushed even when this is not an optional content BDC, by re-pushing
				// the current one, so every BDC is balanced by the pop in EMC.
				m_currentMarkedContentGroup.Push(markedContent);

				m_textParser.LoadSolution(graphicsState);
				m_textParser.HandleOperator(op, doubleOperands, objectOperands);

				return;
			}

			// BMC carries no properties, so the current group is pushed again to keep the stack
			// balanced for EMC.
			if (op == PdfContentStreamOperatorType.BeginMarkedContent)
			{
				if (m_markedContentDepth > 0)
				{
					m_markedContentDepth++;
				}

				m_currentMarkedContentGroup.Push(CurrentMarkedContentGroup);

				return;
			}

			// EMC: when the depth returns to zero the identifier is cleared to -1. Example: BDC
			// with MCID 5 (depth 1), BMC (depth 2), EMC (depth 1, id still 5), EMC (depth 0, id
			// becomes -1). At depth zero any EMC clears the identifier, including a value passed
			// to the constructor.
			if (op == PdfContentStreamOperatorType.EndMarkedContent)
			{
				if (m_markedContentDepth > 0)
				{
					m_markedContentDepth--;
				}

				if (m_markedContentDepth == 0)
				{
					m_pageIndex = -1;
				}

				if (m_currentMarkedContentGroup.Count > 0)
				{
					m_currentMarkedContentGroup.Pop();
				}

				return;
			}

			if (op == PdfContentStreamOperatorType.SaveGraphicsState)
			{
				// q pushes a copy, so later operators change the copy and Q restores the earlier
				// values by popping it.
				var state = new PdfGraphicsState();
				state.UpdateFromGraphicsState(graphicsState);
				this.graphicsState.Push(state);
				return;
			}

			if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
			{
				this.graphicsState.Pop();
				return;
			}

			// gs: applies an ExtGState resource looked up by name in the current resources; the
			// name is recorded in ChangePlugin before the lookup, so it is kept even when the
			// lookup finds nothing.
			if (op == PdfContentStreamOperatorType.SetGraphicsState)
			{
				var dictionaryName = objectOperands[0] as PdfCosName;
				graphicsState.ChangePlugin = dictionaryName.Value;
				var renderingDictionary = PdfContentStreamContainer.ListTemplate(renderSurface.CloneOptions, PdfNames.ExtGState, dictionaryName) as PdfCosDictionary;
				if (renderingDictionary != null)
				{
					graphicsState.LineWidth = renderingDictionary.GetKeyValueAsNumber(PdfNames.LW, graphicsState.LineWidth);
					graphicsState.LineCap = (PdfLineCap)renderingDictionary.GetKeyValueAsNumber(PdfNames.LC, (int)graphicsState.LineCap);
					graphicsState.LineJoin = (PdfLineJoin)renderingDictionary.GetKeyValueAsNumber(PdfNames.LJ, (int)graphicsState.LineJoin);
					graphicsState.MiterLimit = renderingDictionary.GetKeyValueAsNumber(PdfNames.ML, graphicsState.MiterLimit);
					graphicsState.FillAlpha = renderingDictionary.GetKeyValueAsNumber(PdfNames.ca, graphicsState.FillAlpha);
					graphicsState.StrokeAlpha = renderingDictionary.GetKeyValueAsNumber(PdfNames.CA, graphicsState.StrokeAlpha);
					graphicsState.FillOverprint = renderingDictionary.GetKeyValueAsBool(PdfNames.op, graphicsState.FillOverprint);
					graphicsState.StrokeOverprint = renderingDictionary.GetKeyValueAsBool(PdfNames.OP, graphicsState.StrokeOverprint);
					graphicsState.OverprintMode = renderingDictionary.ChangeWindow(PdfNames.OPM, graphicsState.OverprintMode);

					try
					{
						// A blend mode name such as "/Multiply" has its leading slash removed and
						// is parsed case-insensitively into PdfBlendMode; an unknown name or an
						// array value throws, and the empty catch leaves BlendMode unchanged.
						var blendMode = renderingDictionary.GetKeyValueAsString(PdfNames.BM, "/Normal");
						graphicsState.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), blendMode.Substring(1), true);
					}
					catch
					{
					}
				}

				return;
			}

			if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
			{
				HandleConcatenateMatrix(graphicsState, doubleOperands);
				return;
			}

			if (op == PdfContentStreamOperatorType.SetLineWidth)
			{
				HandleSetLineWidth(graphicsState, doubleOperands);
				return;
			}

			if (op == PdfContentStreamOperatorType.SetLineCap)
			{
				HandleSetLineCap(graphicsState, doubleOperands);
				return;
			}

			if (op == PdfContentStreamOperatorType.SetLineJoin)
			{
				HandleSetLineJoin(graphicsState, doubleOperands);
				return;
			}

			if (op == PdfContentStreamOperatorType.SetLineDashPattern)
			{
				HandleSetLineDashPattern(graphicsState, doubleOperands, objectOperands);
				return;
			}

			// Path construction operators only record items in user space; coordinates are read
			// from doubleOperands starting at index 1, and the CTM is applied later when the path
			// is painted.
			if (op == PdfContentStreamOperatorType.MoveTo || op == PdfContentStreamOperatorType.LineTo)
			{
				var pathItem = new PdfPathItem(op == PdfContentStreamOperatorType.MoveTo ? PdfPathItemType.MoveTo : PdfPathItemType.LineTo);
				pathItem.Points = new PdfPoint[] { new PdfPoint(doubleOperands[1], doubleOperands[2]) };
				m_currentPathItems.Add(pathItem);
				return;
			}

			if (op == PdfContentStreamOperatorType.CCurveTo)
			{
				var pathItem = new PdfPathItem(PdfPathItemType.CCurveTo);
				pathItem.Points = new PdfPoint[]
				{
					new PdfPoint(doubleOperands[1], doubleOperands[2]),
					new PdfPoint(doubleOperands[3], doubleOperands[4]),
					new PdfPoint(doubleOperands[5], doubleOperands[6])
				};
				m_currentPathItems.Add(pathItem);

				return;
			}

			if (op == PdfContentStreamOperatorType.VCurveTo || op == PdfContentStreamOperatorType.YCurveTo)
			{
				var pathItem = new PdfPathItem(op == PdfContentStreamOperatorType.VCurveTo ? PdfPathItemType.VCurveTo : PdfPathItemType.YCurveTo);
				pathItem.Points = new PdfPoint[]
				{
					new PdfPoint(doubleOperands[1], doubleOperands[2]),
					new PdfPoint(doubleOperands[3], doubleOperands[4])
				};
				m_currentPathItems.Add(pathItem);

				return;
			}

			// Stored as two corners. Example: "10 20 30 40 re" gives (10,20) and (40,60).
			if (op == PdfContentStreamOperatorType.Rectangle)
			{
				var pathItem = new PdfPathItem(PdfPathItemType.Rectangle);
				pathItem.Points = new PdfPoint[]
				{
					new PdfPoint(doubleOperands[1], doubleOperands[2]),
					new PdfPoint(doubleOperands[1] + doubleOperands[3], doubleOperands[2] + doubleOperands[4])
				};
				m_currentPathItems.Add(pathItem);

				return;
			}

			if (op == PdfContentStreamOperatorType.CloseSubpath)
			{
				var pathItem = new PdfPathItem(PdfPathItemType.CloseSubpath);
				m_currentPathItems.Add(pathItem);

				return;
			}

			if (op == PdfContentStreamOperatorType.Stroke)
			{
				AddStrokeFromCurrentPath(graphicsState);
				return;
			}

			// s, b and b* add an explicit CloseSubpath item before painting, so a close followed
			// by a paint becomes one path.
			if (op == PdfContentStreamOperatorType.CloseStroke)
			{
				var pathItem = new PdfPathItem(PdfPathItemType.CloseSubpath);
				m_currentPathItems.Add(pathItem);
				AddStrokeFromCurrentPath(graphicsState);
				return;
			}

			if (op == PdfContentStreamOperatorType.FillNonZero || op == PdfContentStreamOperatorType.FillNonZero2 || op == PdfContentStreamOperatorType.FillOddEven)
			{
				AddFillFromCurrentPath(graphicsState, op);
				return;
			}

			if (op == PdfContentStreamOperatorType.FillNonZeroStroke || op == PdfContentStreamOperatorType.FillEvenOddStroke)
			{
				AddFillAndStrokeFromCurrentPath(graphicsState, op);
				return;
			}

			if (op == PdfContentStreamOperatorType.CloseFillNonZeroStroke || op == PdfContentStreamOperatorType.CloseFillEvenOddStroke)
			{
				var pathItem = new PdfPathItem(PdfPathItemType.CloseSubpath);
				m_currentPathItems.Add(pathItem);
				AddFillAndStrokeFromCurrentPath(graphicsState, op);
				return;
			}

			// n ends the path without painting; see AddPathFromCurrentPath for how it interacts
			// with a preceding clip.
			if (op == PdfContentStreamOperatorType.EndPath)
			{
				AddPathFromCurrentPath(graphicsState);
				return;
			}

			// W and W* emit a clipping object at once, leaving the items in place for the n that
			// follows them in a content stream.
			if (op == PdfContentStreamOperatorType.SetClipNonZero || op == PdfContentStreamOperatorType.SetClipEvenOdd)
			{
				AddClippingFromCurrentPath(graphicsState, op);
				return;
			}

			if (op == PdfContentStreamOperatorType.DisplayXObject)
			{
				// Do: the name is looked up in the XObject resources of the current context; a
				// name that is not found, or a subtype other than Image or Form, emits nothing.
				var xObjectId = objectOperands[0] as PdfCosName;
				var xobjectStream = PdfContentStreamContainer.ListTemplate(renderSurface.CloneOptions, PdfNames.XObject, xObjectId) as PdfCosStream;
				if (xobjectStream != null)
				{
					var subType = xobjectStream.IncreaseStream(PdfNames.Subtype, "");
					if (subType == "/Image")
					{
						// Pixel data is decoded only when the context's JoinPage is set; otherwise
						// an empty image object carries only geometry and metadata.
						var visualImage = (renderSurface.JoinPage) ? PdfImageDecoder.Decode(xobjectStream, false, true, false, null) : new PdfVisualImage();

						visualImage.ImageID = xObjectId.Value;

						// An image occupies the unit square in its own space, so mapping these
						// corners through the CTM gives its placement on the page. Example: a CTM
						// of [200 0 0 100 50 60] maps (1,1) to (250,160).
						var points = new PdfPoint[]
						{
							new PdfPoint(0, 0),
							new PdfPoint(1, 0),
							new PdfPoint(1, 1),
							new PdfPoint(0, 1)
						};
						graphicsState.CTM.TransformPoints(points);
						visualImage.ImageCorners = points;

						visualImage.Width = xobjectStream.ChangeWindow(PdfNames.Width, 0);
						visualImage.Height = xobjectStream.ChangeWindow(PdfNames.Height, 0);
						// Effective resolution is pixels per 72 units of display size. Example:
						// Width 600 with DisplayWidth 144 gives 600 * 72 / 144 = 300. A zero
						// display size skips the division.
						if (visualImage.DisplayWidth != 0)
						{
							visualImage.DpiX = (visualImage.Width * 72) / visualImage.DisplayWidth;
						}
						if (visualImage.DisplayHeight != 0)
						{
							visualImage.DpiY = (visualImage.Height * 72) / visualImage.DisplayHeight;
						}
						visualImage.BitsPerComponent = xobjectStream.ChangeWindow(PdfNames.BitsPerComponent, 0);
						if (xobjectStream[PdfNames.ColorSpace] != null)
						{
							visualImage.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(xobjectStream[PdfNames.ColorSpace]);
						}

						PdfVisualObject visualObject = new PdfImageVisualObject(visualImage, contentStreamContainer);

						visualObject.CTM = new PdfMatrix(graphicsState.CTM);

						visualObject.GraphicsState = new PdfVisualObjectGraphicsState();
						visualObject.GraphicsState.ClippingPath = graphicsState.ConnectToolbox;
						visualObject.GraphicsState.FillAlpha = graphicsState.FillAlpha;
						visualObject.GraphicsState.StrokeAlpha = graphicsState.StrokeAlpha;
						visualObject.GraphicsState.FillOverprint = graphicsState.FillOverprint;
						visualObject.GraphicsState.StrokeOverprint = graphicsState.StrokeOverprint;
						visualObject.GraphicsState.OverprintMode = graphicsState.OverprintMode;
						visualObject.GraphicsState.ProcessMemory = graphicsState.ChangePlugin;

						visualObject.MarkedContentIdentifier = m_pageIndex;
						visualObject.OptionalContentGroup = CurrentMarkedContentGroup;

						m_visualObjects.Add(visualObject);

						return;
					}
					if (subType == "/Form")
					{
						// A form that is already being parsed further up the chain is skipped,
						// which stops a form that draws itself, directly or through other forms,
						// from recursing without end.
						if (IsFormActive(xobjectStream))
						{
							return;
						}

						// A form's /Matrix is concatenated with the CTM on the value returned by
						// PdfGraphicsState.Create, and the nested parser and the bounding box
						// corners below use that combined CTM.
						var matrix = xobjectStream[PdfNames.Matrix] as PdfCosArray;
						if (matrix != null)
						{
							var matrixTransform = new PdfMatrix(matrix.BuildConnection());
							graphicsState = PdfGraphicsState.Create(graphicsState);
							graphicsState.CTM.Multiply(matrixTransform);
						}

						// The nested instance inherits the current identifier and group, and
						// shares m_activeForms so the recursion check spans every level.
						var pageView = new ViewFactory(graphicsState, new PdfFormXObject(xobjectStream), m_pageIndex, CurrentMarkedContentGroup, workBuffer);
						pageView.m_activeForms = m_activeForms;
						// During the nested parse the form stream is used as the current resources
						// with the previous resources set as its Parent, and both are restored
						// after parsing so later operators here resolve names as before.
						xobjectStream[PdfNames.Parent] = renderSurface.CloneOptions;
						var resources = renderSurface.CloneOptions;
						renderSurface.CloneOptions = xobjectStream;

						pageView.Context = renderSurface;
						// Added just before the nested parse and removed in finally, so the list
						// stays balanced even if parsing throws.
						m_activeForms.Add(xobjectStream);
						try
						{
							pageView.ParseContent(xobjectStream.DecodedStream, true, true);
						}
						finally
						{
							m_activeForms.RemoveAt(m_activeForms.Count - 1);
						}

						xobjectStream[PdfNames.Parent] = null;
						renderSurface.CloneOptions = resources;

						// With ListPane set, the form's objects are kept together under one group
						// object; otherwise they are copied straight into this instance's list.
						if (renderSurface.ListPane)
						{
							PdfPoint[] points = null;
							var minX = 0.0;
							var minY = 0.0;
							var maxX = 0.0;
							var maxY = 0.0;
							// BBox corners are put in order first. Example: [100 50 0 0] becomes
							// min (0,0) and max (100,50), giving a width of 100 and a height of
							// 50. Without a BBox the corners stay null and both sizes are zero.
							var bbox = xobjectStream[PdfNames.BBox] as PdfCosArray;
							if (bbox != null)
							{
								var bounds = bbox.BuildConnection();
								minX = Math.Min(bounds[0], bounds[2]);
								minY = Math.Min(bounds[1], bounds[3]);
								maxX = Math.Max(bounds[0], bounds[2]);
								maxY = Math.Max(bounds[1], bounds[3]);
								points = new PdfPoint[]
								{
									new PdfPoint(minX, minY),
									new PdfPoint(maxX, minY),
									new PdfPoint(maxX, maxY),
									new PdfPoint(minX, maxY)
								};
								graphicsState.CTM.TransformPoints(points);
							}

							var visualObjects = new List<PdfVisualObject>();
							for (var i = 0; i < pageView.VisualObjects.Count; i++)
							{
								visualObjects.Add(pageView.VisualObjects[i]);
							}
							var visualObject = new PdfFormXObjectVisualObject(contentStreamContainer);
							visualObject.FormXObjectID = xObjectId.Value;
							visualObject.VisualObjects = new PdfVisualObjectCollection(visualObjects);
							visualObject.CTM = new PdfMatrix(graphicsState.CTM);
							visualObject.GraphicsState = new PdfVisualObjectGraphicsState();
							visualObject.GraphicsState.FillAlpha = graphicsState.FillAlpha;
							visualObject.GraphicsState.StrokeAlpha = graphicsState.StrokeAlpha;
							visualObject.GraphicsState.ClippingPath = graphicsState.ConnectToolbox;
							visualObject.GraphicsState.FillOverprint = graphicsState.FillOverprint;
							visualObject.GraphicsState.StrokeOverprint = graphicsState.StrokeOverprint;
							visualObject.GraphicsState.OverprintMode = graphicsState.OverprintMode;
							visualObject.GraphicsState.ProcessMemory = graphicsState.ChangePlugin;
							visualObject.FormXObjectCorners = points;
							visualObject.Width = maxX - minX;
							visualObject.Height = maxY - minY;
							var group = xobjectStream[PdfNames.Group] as PdfCosDictionary;
							if (group != null)
							{
								visualObject.TransparencyGroup = PdfGroupXObject.CloseAssistant(group);
							}

							visualObject.MarkedContentIdentifier = m_pageIndex;
							visualObject.OptionalContentGroup = CurrentMarkedContentGroup;

							m_visualObjects.Add(visualObject);
						}
						else
						{
							for (var i = 0; i < pageView.VisualObjects.Count; i++)
							{
								m_visualObjects.Add(pageView.VisualObjects[i]);
							}
						}

						return;
					}
				}
			}

			if (op == PdfContentStreamOperatorType.BeginImage)
			{
				// BI: the inline image dictionary is read through nodeLength from workBuffer
				// rather than from the operands.
				var imageDictionary = nodeLength.ExtractReference(workBuffer, 0L, 0);

				var visualImage = new PdfVisualImage();
				visualImage.ImageID = null;
				var points = new PdfPoint[]
				{
					new PdfPoint(0, 0),
					new PdfPoint(1, 0),
					new PdfPoint(1, 1),
					new PdfPoint(0, 1)
				};
				graphicsState.CTM.TransformPoints(points);
				visualImage.ImageCorners = points;

				// The abbreviated keys W and H used by inline images are tried first, and the full
				// Width and Height names are used only when those give zero.
				visualImage.Width = imageDictionary.ChangeWindow(PdfNames.W, 0);
				if (visualImage.Width == 0)
				{
					visualImage.Width = imageDictionary.ChangeWindow(PdfNames.Width, 0);
				}
				visualImage.Height = imageDictionary.ChangeWindow(PdfNames.H, 0);
				if (visualImage.Height == 0)
				{
					visualImage.Height = imageDictionary.ChangeWindow(PdfNames.Height, 0);
				}
				if (visualImage.DisplayWidth != 0)
				{
					visualImage.DpiX = (visualImage.Width * 72) / visualImage.DisplayWidth;
				}
				if (visualImage.DisplayHeight != 0)
				{
					visualImage.DpiY = (visualImage.Height * 72) / visualImage.DisplayHeight;
				}

				// The inline image is read against the current resources so named colour spaces
				// can be resolved; when it returns null the image object is still added, without
				// stream, colour space or bit depth.
				var inlineImage = HandleInlineImage(new PdfContentStreamContainer(renderSurface.CloneOptions as PdfCosDictionaryContainer), imageDictionary, renderSurface.JoinPage, null);
				if (inlineImage != null)
				{
					visualImage.ImageStream = inlineImage.ImageStream;
					visualImage.ColorSpace = inlineImage.ColorSpace;
					visualImage.BitsPerComponent = inlineImage.BitsPerComponent;
				}

				PdfVisualObject visualObject = new PdfImageVisualObject(visualImage, contentStreamContainer);

				visualObject.CTM = new PdfMatrix(graphicsState.CTM);

				visualObject.GraphicsState = new PdfVisualObjectGraphicsState();
				visualObject.GraphicsState.ClippingPath = graphicsState.ConnectToolbox;
				visualObject.GraphicsState.FillAlpha = graphicsState.FillAlpha;
				visualObject.GraphicsState.StrokeAlpha = graphicsState.StrokeAlpha;
				visualObject.GraphicsState.FillOverprint = graphicsState.FillOverprint;
				visualObject.GraphicsState.StrokeOverprint = graphicsState.StrokeOverprint;
				visualObject.GraphicsState.OverprintMode = graphicsState.OverprintMode;
				visualObject.GraphicsState.ProcessMemory = graphicsState.ChangePlugin;

				visualObject.MarkedContentIdentifier = m_pageIndex;
				visualObject.OptionalContentGroup = CurrentMarkedContentGroup;

				m_visualObjects.Add(visualObject);

				return;
			}

			if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
			{
				HandleSetStrokeColorSpace(graphicsState, renderSurface.CloneOptions, objectOperands[0] as PdfCosName);
				return;
			}

			if (op == PdfContentStreamOperatorType.SetFillColorSpace)
			{
				HandleSetFillColorSpace(graphicsState, renderSurface.CloneOptions, objectOperands[0] as PdfCosName);
				return;
			}

			if (op == PdfContentStreamOperatorType.SetStrokeColor)
			{
				HandleSetStrokeColor(graphicsState, doubleOperands);
				return;
			}

			// SCN and scn first set the numeric components, and a name operand under a Pattern
			// colour space then replaces the colour space with one bound to that pattern. If no
			// pattern dictionary is found, pattern stays null and is passed to
			// PdfPatternColorSpace unchanged.
			if (op == PdfContentStreamOperatorType.SetStrokeColorN)
			{
				HandleSetStrokeColor(graphicsState, doubleOperands);
				if (objectOperands.Count > 0 && graphicsState.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
				{
					var pattern = (PdfPattern)null;
					var patternId = objectOperands[0] as PdfCosName;
					var patternContents = PdfContentStreamContainer.ListTemplate((context as LineDesigner).CloneOptions, PdfNames.Pattern, patternId) as PdfCosDictionary;
					if (patternContents != null)
					{
						pattern = PdfPattern.LoadImage(patternContents);
					}
					graphicsState.StrokePatternColorID = patternId.Value;
					graphicsState.StrokeColorSpace = new PdfPatternColorSpace(pattern);
					graphicsState.StrokeColorSpace.DeletePlugin = patternId.Value;
				}
				return;
			}

			if (op == PdfContentStreamOperatorType.SetFillColor)
			{
				HandleSetFillColor(graphicsState, doubleOperands);
				return;
			}

			if (op == PdfContentStreamOperatorType.SetFillColorN)
			{
				HandleSetFillColor(graphicsState, doubleOperands);
				if (objectOperands.Count > 0 && graphicsState.FillColorSpace.Type == PdfColorSpaceType.Pattern)
				{
					var pattern = (PdfPattern)null;
					var patternId = objectOperands[0] as PdfCosName;
					var patternContents = PdfContentStreamContainer.ListTemplate((context as LineDesigner).CloneOptions, PdfNames.Pattern, patternId) as PdfCosDictionary;
					if (patternContents != null)
					{
						pattern = PdfPattern.LoadImage(patternContents);
					}
					graphicsState.FillPatternColorID = patternId.Value;
					graphicsState.FillColorSpace = new PdfPatternColorSpace(pattern);
					graphicsState.FillColorSpace.DeletePlugin = patternId.Value;
				}
				return;
			}

			if (op == PdfContentStreamOperatorType.SetRgbStroke)
			{
				HandleSetRgbStroke(graphicsState, doubleOperands);
				return;
			}

			if (op == PdfContentStreamOperatorType.SetRgbFill)
			{
				HandleSetRgbFill(graphicsState, doubleOperands);
				return;
			}

			if (op == PdfContentStreamOperatorType.SetCmykStroke)
			{
				HandleSetCmykStroke(graphicsState, doubleOperands);
				return;
			}

			if (op == PdfContentStreamOperatorType.SetCmykFill)
			{
				HandleSetCmykFill(graphicsState, doubleOperands);
				return;
			}

			if (op == PdfContentStreamOperatorType.SetGrayStroke)
			{
				HandleSetGrayStroke(graphicsState, doubleOperands);
				return;
			}

			if (op == PdfContentStreamOperatorType.SetGrayFill)
			{
				HandleSetGrayFill(graphicsState, doubleOperands);
				return;
			}

			// sh paints a named shading as its own object under the current CTM and clip; a
			// missing operand or an unknown name emits nothing.
			if (op == PdfContentStreamOperatorType.SetShading)
			{
				if (objectOperands.Count > 0)
				{
					var shadingId = objectOperands[0] as PdfCosName;
					var shadingDictionary = PdfContentStreamContainer.ListTemplate(renderSurface.CloneOptions, PdfNames.Shading, shadingId) as PdfCosDictionaryContainer;

					if (shadingDictionary != null)
					{
						var shading = PdfShading.ProcessMemory(shadingDictionary);

						var visualObject = new PdfShadingVisualObject(contentStreamContainer);

						visualObject.Shading = shading;
						visualObject.ShadingID = shadingId.Value;
						visualObject.CTM = new PdfMatrix(graphicsState.CTM);

						visualObject.GraphicsState = new PdfVisualObjectGraphicsState();
						visualObject.GraphicsState.ClippingPath = graphicsState.ConnectToolbox;
						visualObject.GraphicsState.FillAlpha = graphicsState.FillAlpha;
						visualObject.GraphicsState.StrokeAlpha = graphicsState.StrokeAlpha;
						visualObject.GraphicsState.FillOverprint = graphicsState.FillOverprint;
						visualObject.GraphicsState.StrokeOverprint = graphicsState.StrokeOverprint;
						visualObject.GraphicsState.OverprintMode = graphicsState.OverprintMode;
						visualObject.GraphicsState.ProcessMemory = graphicsState.ChangePlugin;

						visualObject.MarkedContentIdentifier = m_pageIndex;
						visualObject.OptionalContentGroup = CurrentMarkedContentGroup;

						m_visualObjects.Add(visualObject);

						return;
					}
				}
				return;
			}

			if (op == PdfContentStreamOperatorType.BeginText)
			{
				HandleBeginText(graphicsState);
				return;
			}

			if (op == PdfContentStreamOperatorType.SetTextMatrix)
			{
				HandleSetTextMatrix(graphicsState, doubleOperands);
				return;
			}

			if (op == PdfContentStreamOperatorType.MoveTextPosition)
			{
				HandleMoveTextPosition(graphicsState, doubleOperands);
				return;
			}

			if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
			{
				HandleMoveTextPositionSetLeading(graphicsState, doubleOperands);
				return;
			}

			if (op == PdfContentStreamOperatorType.MoveStartNextTextLine)
			{
				HandleMoveStartNextTextLine(graphicsState);
				return;
			}

			if (op == PdfContentStreamOperatorType.SetCharacterSpacing)
			{
				HandleSetCharacterSpacing(graphicsState, doubleOperands);
				return;
			}

			if (op == PdfContentStreamOperatorType.SetWordSpacing)
			{
				HandleSetWordSpacing(graphicsState, doubleOperands);
				return;
			}

			if (op == PdfContentStreamOperatorType.SetTextHorizontalScaling)
			{
				HandleSetTextHorizontalScaling(graphicsState, doubleOperands);
				return;
			}

			if (op == PdfContentStreamOperatorType.SetTextLeading)
			{
				HandleSetTextLeading(graphicsState, doubleOperands);
				return;
			}

			if (op == PdfContentStreamOperatorType.SetTextRendering)
			{
				HandleSetTextRendering(graphicsState, doubleOperands);
				return;
			}

			if (op == PdfContentStreamOperatorType.SetTextRise)
			{
				HandleSetTextRise(graphicsState, doubleOperands);
				return;
			}

			// Tf only updates the text parser's state; glyph output comes from the show operators
			// below.
			if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
			{
				m_textParser.LoadSolution(graphicsState);
				m_textParser.HandleOperator(op, doubleOperands, objectOperands);
				return;
			}

			// After the text parser handles a show operator, every entry it produced in
			// CloneResource becomes a text object carrying the state at that moment, including a
			// copy of the text matrix taken after the operator ran.
			if (op == PdfContentStreamOperatorType.ShowText || op == PdfContentStreamOperatorType.ShowText2 || op == PdfContentStreamOperatorType.ShowText3 || op == PdfContentStreamOperatorType.ShowText4)
			{
				m_textParser.LoadSolution(graphicsState);
				m_textParser.HandleOperator(op, doubleOperands, objectOperands);

				for (var i = 0; i < m_textParser.CloneResource.Count; i++)
				{
					var textVisualObject = new PdfTextVisualObject(m_textParser.CloneResource[i], contentStreamContainer);
					textVisualObject.RenderingMode = graphicsState.TextRenderingMode;
					textVisualObject.CTM = new PdfMatrix(graphicsState.CTM);
					textVisualObject.TextMatrix = new PdfMatrix(graphicsState.Tm);

					textVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
					textVisualObject.GraphicsState.ClippingPath = graphicsState.ConnectToolbox;
					textVisualObject.GraphicsState.FillAlpha = graphicsState.FillAlpha;
					textVisualObject.GraphicsState.StrokeAlpha = graphicsState.StrokeAlpha;
					textVisualObject.GraphicsState.FillOverprint = graphicsState.FillOverprint;
					textVisualObject.GraphicsState.StrokeOverprint = graphicsState.StrokeOverprint;
					textVisualObject.GraphicsState.OverprintMode = graphicsState.OverprintMode;
					textVisualObject.GraphicsState.ProcessMemory = graphicsState.ChangePlugin;

					textVisualObject.CharacterSpacing = graphicsState.CharacterSpacing;
					textVisualObject.WordSpacing = graphicsState.WordSpacing;
					textVisualObject.HorizontalScaling = graphicsState.HorizontalScaling;
					textVisualObject.TextLeading = graphicsState.TextLeading;
					textVisualObject.TextRise = graphicsState.TextRise;
					textVisualObject.RemoveSolution = graphicsState.FontDictionary;
					textVisualObject.ResolvePath = graphicsState.FontDictionaryID;

					textVisualObject.MarkedContentIdentifier = m_pageIndex;
					textVisualObject.OptionalContentGroup = CurrentMarkedContentGroup;

					m_visualObjects.Add(textVisualObject);
				}
				// Cleared so the next show operator does not emit these runs a second time.
				m_textParser.CloneResource.Clear();

				return;
			}
		}

		/// <summary>
		/// A pattern stroke colour gets a pattern pen built from the colour resolved by
		/// TestEmulator; every other colour space gets a solid pen. Cap, join and dash settings are
		/// copied from the state in both cases.
		/// </summary>
		private void ApplyStrokePen(PdfGraphicsState graphicsState, PdfPathVisualObject pathVisualObject)
		{
			if (graphicsState.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
			{
				pathVisualObject.Pen = new PdfPatternPen(graphicsState.StrokeColorSpace.TestEmulator(graphicsState.StrokeColor) as PdfPatternColor, graphicsState.LineWidth);
			}
			else
			{
				pathVisualObject.Pen = new PdfPen(graphicsState.StrokeColorSpace.TestEmulator(graphicsState.StrokeColor), graphicsState.LineWidth);
			}
			pathVisualObject.Pen.LineCap = graphicsState.LineCap;
			pathVisualObject.Pen.LineJoin = graphicsState.LineJoin;
			pathVisualObject.Pen.DashPattern = graphicsState.DashPattern;
			pathVisualObject.Pen.DashOffset = graphicsState.DashPhase;
		}

		/// <summary>
		/// Builds a new PdfPathItem from each recorded item and maps its points through the CTM
		/// current at paint time, so a cm placed between construction and painting still affects
		/// the path. A CloseSubpath has no points and is passed through as it is.
		/// </summary>
		private List<PdfPathItem> TransformCurrentPathItems(PdfGraphicsState graphicsState)
		{
			var pathItems = new List<PdfPathItem>();
			for (var i = 0; i < m_currentPathItems.Count; i++)
			{
				var pathItem = new PdfPathItem(m_currentPathItems[i]);
				if (pathItem.Points != null)
				{
					for (var j = 0; j < pathItem.Points.Length; j++)
					{
						pathItem.Points[j] = graphicsState.CTM.TransformPoint(pathItem.Points[j]);
					}
				}
				pathItems.Add(pathItem);
			}
			return (pathItems);
		}


		/// <summary>
		/// Every painting helper follows the same order: map the items, build the object, copy the
		/// CTM, clip, alpha and overprint settings, stamp the identifier and group, append the
		/// object and start a new empty path.
		/// </summary>
		private void AddStrokeFromCurrentPath(PdfGraphicsState graphicsState)
		{
			var pathItems = TransformCurrentPathItems(graphicsState);

			var strokePath = new PdfPathVisualObject(contentStreamContainer);
			strokePath.PathItems = new PdfPathItemCollection(pathItems);
			ApplyStrokePen(graphicsState, strokePath);
			strokePath.CTM = new PdfMatrix(graphicsState.CTM);

			strokePath.GraphicsState = new PdfVisualObjectGraphicsState();
			strokePath.GraphicsState.ClippingPath = graphicsState.ConnectToolbox;
			strokePath.GraphicsState.FillAlpha = graphicsState.FillAlpha;
			strokePath.GraphicsState.StrokeAlpha = graphicsState.StrokeAlpha;
			strokePath.GraphicsState.FillOverprint = graphicsState.FillOverprint;
			strokePath.GraphicsState.StrokeOverprint = graphicsState.StrokeOverprint;
			strokePath.GraphicsState.OverprintMode = graphicsState.OverprintMode;
			strokePath.GraphicsState.ProcessMemory = graphicsState.ChangePlugin;

			strokePath.MarkedContentIdentifier = m_pageIndex;
			strokePath.OptionalContentGroup = CurrentMarkedContentGroup;

			m_visualObjects.Add(strokePath);

			m_currentPathItems = new List<PdfPathItem>();
		}

		private void AddFillFromCurrentPath(PdfGraphicsState graphicsState, PdfContentStreamOperatorType type)
		{
			var pathItems = TransformCurrentPathItems(graphicsState);
			var fillPath = new PdfPathVisualObject(contentStreamContainer);
			fillPath.PathItems = new PdfPathItemCollection(pathItems);
			// Only f* selects even-odd; f and F both use nonzero winding.
			fillPath.FillMode = (type == PdfContentStreamOperatorType.FillOddEven) ? PdfFillMode.EvenOdd : PdfFillMode.NonZero;

			if (graphicsState.FillColorSpace.Type == PdfColorSpaceType.Pattern)
			{
				fillPath.Brush = new PdfPatternBrush(graphicsState.FillColorSpace.TestEmulator(graphicsState.FillColor) as PdfPatternColor);
			}
			else
			{
				fillPath.Brush = new PdfBrush(graphicsState.FillColorSpace.TestEmulator(graphicsState.FillColor));
			}
			fillPath.CTM = new PdfMatrix(graphicsState.CTM);

			fillPath.GraphicsState = new PdfVisualObjectGraphicsState();
			fillPath.GraphicsState.ClippingPath = graphicsState.ConnectToolbox;
			fillPath.GraphicsState.FillAlpha = graphicsState.FillAlpha;
			fillPath.GraphicsState.StrokeAlpha = graphicsState.StrokeAlpha;
			fillPath.GraphicsState.FillOverprint = graphicsState.FillOverprint;
			fillPath.GraphicsState.StrokeOverprint = graphicsState.StrokeOverprint;
			fillPath.GraphicsState.OverprintMode = graphicsState.OverprintMode;
			fillPath.GraphicsState.ProcessMemory = graphicsState.ChangePlugin;

			fillPath.MarkedContentIdentifier = m_pageIndex;
			fillPath.OptionalContentGroup = CurrentMarkedContentGroup;

			m_visualObjects.Add(fillPath);

			m_currentPathItems = new List<PdfPathItem>();
		}

		private void AddFillAndStrokeFromCurrentPath(PdfGraphicsState graphicsState, PdfContentStreamOperatorType type)
		{
			var pathItems = TransformCurrentPathItems(graphicsState);
			var fillSrokePath = new PdfPathVisualObject(contentStreamContainer);
			fillSrokePath.PathItems = new PdfPathItemCollection(pathItems);
			// B* and b* select even-odd; B and b use nonzero winding. The pen is applied before
			// the brush, and the object carries both.
			fillSrokePath.FillMode = (type == PdfContentStreamOperatorType.FillEvenOddStroke || type == PdfContentStreamOperatorType.CloseFillEvenOddStroke) ? PdfFillMode.EvenOdd : PdfFillMode.NonZero;
			ApplyStrokePen(graphicsState, fillSrokePath);
			if (graphicsState.FillColorSpace.Type == PdfColorSpaceType.Pattern)
			{
				fillSrokePath.Brush = new PdfPatternBrush(graphicsState.FillColorSpace.TestEmulator(graphicsState.FillColor) as PdfPatternColor);
			}
			else
			{
				fillSrokePath.Brush = new PdfBrush(graphicsState.FillColorSpace.TestEmulator(graphicsState.FillColor));
			}
			fillSrokePath.CTM = new PdfMatrix(graphicsState.CTM);

			fillSrokePath.GraphicsState = new PdfVisualObjectGraphicsState();
			fillSrokePath.GraphicsState.ClippingPath = graphicsState.ConnectToolbox;
			fillSrokePath.GraphicsState.FillAlpha = graphicsState.FillAlpha;
			fillSrokePath.GraphicsState.StrokeAlpha = graphicsState.StrokeAlpha;
			fillSrokePath.GraphicsState.FillOverprint = graphicsState.FillOverprint;
			fillSrokePath.GraphicsState.StrokeOverprint = graphicsState.StrokeOverprint;
			fillSrokePath.GraphicsState.OverprintMode = graphicsState.OverprintMode;
			fillSrokePath.GraphicsState.ProcessMemory = graphicsState.ChangePlugin;

			fillSrokePath.MarkedContentIdentifier = m_pageIndex;
			fillSrokePath.OptionalContentGroup = CurrentMarkedContentGroup;

			m_visualObjects.Add(fillSrokePath);

			m_currentPathItems = new List<PdfPathItem>();
		}

		/// <summary>
		/// Emits a clipping object and makes it the state's current clip, so objects emitted later
		/// reference it through ClippingPath. The setting lives on the current stack entry, so a
		/// later Q restores the previous clip. The path items are not cleared here.
		/// </summary>
		private void AddClippingFromCurrentPath(PdfGraphicsState graphicsState, PdfContentStreamOperatorType type)
		{
			var pathItems = TransformCurrentPathItems(graphicsState);
			var clipPath = new PdfPathVisualObject(contentStreamContainer);
			clipPath.PathItems = new PdfPathItemCollection(pathItems);
			clipPath.FillMode = (type == PdfContentStreamOperatorType.SetClipEvenOdd) ? PdfFillMode.EvenOdd : PdfFillMode.NonZero;
			clipPath.IsClippingPath = true;
			clipPath.CTM = new PdfMatrix(graphicsState.CTM);

			clipPath.GraphicsState = new PdfVisualObjectGraphicsState();
			clipPath.GraphicsState.ClippingPath = graphicsState.ConnectToolbox;
			clipPath.GraphicsState.FillAlpha = graphicsState.FillAlpha;
			clipPath.GraphicsState.StrokeAlpha = graphicsState.StrokeAlpha;
			clipPath.GraphicsState.FillOverprint = graphicsState.FillOverprint;
			clipPath.GraphicsState.StrokeOverprint = graphicsState.StrokeOverprint;
			clipPath.GraphicsState.OverprintMode = graphicsState.OverprintMode;
			clipPath.GraphicsState.ProcessMemory = graphicsState.ChangePlugin;

			clipPath.MarkedContentIdentifier = m_pageIndex;
			clipPath.OptionalContentGroup = CurrentMarkedContentGroup;

			m_visualObjects.Add(clipPath);

			graphicsState.ConnectToolbox = clipPath;
		}

		/// <summary>
		/// An empty path emits nothing. When the last emitted object is a clipping path, as after
		/// "W n", the items are discarded because the clip already holds them; otherwise an
		/// unpainted path object is emitted.
		/// </summary>
		private void AddPathFromCurrentPath(PdfGraphicsState graphicsState)
		{
			if (m_currentPathItems.Count == 0)
			{
				return;
			}

			var maskPath = (PdfPathVisualObject)null;
			if (m_visualObjects.Count > 0)
			{
				maskPath = m_visualObjects[m_visualObjects.Count - 1] as PdfPathVisualObject;
				if (maskPath != null && maskPath.IsClippingPath)
				{
					m_currentPathItems = new List<PdfPathItem>();
					return;
				}
			}

			var pathItems = TransformCurrentPathItems(graphicsState);
			maskPath = new PdfPathVisualObject(contentStreamContainer);
			maskPath.PathItems = new PdfPathItemCollection(pathItems);
			maskPath.CTM = new PdfMatrix(graphicsState.CTM);

			maskPath.GraphicsState = new PdfVisualObjectGraphicsState();
			maskPath.GraphicsState.ClippingPath = graphicsState.ConnectToolbox;
			maskPath.GraphicsState.FillAlpha = graphicsState.FillAlpha;
			maskPath.GraphicsState.StrokeAlpha = graphicsState.StrokeAlpha;
			maskPath.GraphicsState.FillOverprint = graphicsState.FillOverprint;
			maskPath.GraphicsState.StrokeOverprint = graphicsState.StrokeOverprint;
			maskPath.GraphicsState.OverprintMode = graphicsState.OverprintMode;
			maskPath.GraphicsState.ProcessMemory = graphicsState.ChangePlugin;

			maskPath.MarkedContentIdentifier = m_pageIndex;
			maskPath.OptionalContentGroup = CurrentMarkedContentGroup;

			m_visualObjects.Add(maskPath);

			m_currentPathItems = new List<PdfPathItem>();
		}

		/// <summary>
		/// Number of open marked-content sequences begun while an identifier was active; an
		/// identifier is cleared to -1 when this returns to zero.
		/// </summary>
		private int m_markedContentDepth;
		/// <summary>
		/// Optional content group per open marked-content level; the top entry is stamped on each
		/// emitted object.
		/// </summary>
		private Stack<PdfOptionalContentBase> m_currentMarkedContentGroup;
		private BuilderList m_textParser;
		/// <summary>
		/// User-space items of the path under construction, replaced with a new list after each
		/// paint or discarded path.
		/// </summary>
		private List<PdfPathItem> m_currentPathItems;
		/// <summary>
		/// Output of this parse, read by callers through VisualObjects and by a parent parser after
		/// a nested form.
		/// </summary>
		private List<PdfVisualObject> m_visualObjects;
		/// <summary>
		/// Marked-content identifier stamped on emitted objects; -1 means none is active.
		/// </summary>
		private int m_pageIndex;
		/// <summary>
		/// Form streams currently being parsed in this chain, in nesting order.
		/// </summary>
		private List<PdfCosStream> m_activeForms;
	}
}
