/*
 * Walks the operators of a PDF content stream and turns them into a list of visual objects: paths,
 * images, shadings, text runs and form containers. Each object carries a snapshot of the graphics
 * state, the active marked-content identifier and the current optional-content group. Path
 * construction operators collect pending items in user space; painting, clipping and end-path
 * operators transform them through the CTM and emit one path object. Text operators are forwarded
 * to a LineList helper that shares the context and the current graphics state, and its finished
 * runs are wrapped as text objects. Form XObjects are parsed by a new instance of this class that
 * inherits the identifier, the group and the transformed state, and its results are either wrapped
 * or merged into this instance's list.
 */
#pragma warning disable 1591

namespace MivaFen.Xamarin.Android
{
	using System;
	using System.Collections.Generic;
	using MivaFen;
	using MivaFen.Core;
	using MivaFen.Content;
	using MivaFen.Graphics;
	using MivaFen.Graphics.OptionalContent;
	using MivaFen.Graphics.Operators;
	using MivaFen.Core.Cos;
	using MivaFen.Imaging;

	/// <summary>
	/// Subclass of PdfContentParser whose HandleOperator receives each parsed operator. Results are
	/// read through CheckPartition after parsing, as the form branch does with its nested parser.
	/// </summary>
	internal class WindowSettings : PdfContentParser
	{
		/// <summary>
		/// Starts a top-level parse with a fresh graphics state and no inherited optional-content
		/// group, so null is pushed as the bottom of the group stack. The integer is the inherited
		/// marked-content identifier, -1 for none.
		/// </summary>
		internal WindowSettings (PdfContentStreamContainer versionCache, int currentHandler, byte[] activeTimer) : this (new PdfGraphicsState (), versionCache, currentHandler, null, activeTimer) { }

		/// <summary>
		/// Used directly for form XObjects. The caller passes its current graphics state, its
		/// marked-content identifier and group, and its byte buffer, so content inside the form is
		/// attributed the same way as the operator that drew it.
		/// </summary>
		internal WindowSettings (PdfGraphicsState versionCache, PdfContentStreamContainer currentHandler, int activeTimer, PdfOptionalContentBase optionsCount, byte[] sessionSet) : base (currentHandler, versionCache, sessionSet)
		{
			this.outputPosition = new List<PdfVisualObject> ();
			// The text handler gets the same container, state, identifier and buffer. Its Context
			// and current state are refreshed before each operator forwarded to it in
			// HandleOperator.
			this.lockAvailable = new LineList (currentHandler, versionCache, activeTimer, sessionSet);
			this.activeFilter = new List<PdfPathItem> ();
			// -1 means no marked-content identifier is active. Any other value is stamped on every
			// visual object emitted until the depth count falls to zero.
			this.childCaption = activeTimer;
			// Nesting depth of marked-content sections opened since the identifier was captured.
			// An inherited identifier counts as one open section. When the depth falls back to
			// zero, the identifier is cleared.
			this.filterHandle = (activeTimer != -1) ? 1 : 0;

			this.reasonHeader = new Stack<PdfOptionalContentBase> ();
			// The inherited group, possibly null, sits at the bottom so that ListXmlFile reports
			// it for content outside any marked-content section of this stream.
			this.reasonHeader.Push (optionsCount);
		}

		/// <summary>
		/// Current optional-content group: the top of the stack, or null when the stack is empty or
		/// the top entry is null.
		/// </summary>
		internal PdfOptionalContentBase ListXmlFile {
			get {
				PdfOptionalContentBase result = null;

				if (this.reasonHeader.Count > 0) {
					result = this.reasonHeader.Peek ();
				}

				return result;
			}
		}

		/// <summary>
		/// Returns the live list, not a snapshot. The form branch of HandleOperator reads a nested
		/// parser's list this way after that parse ends.
		/// </summary>
		internal List<PdfVisualObject> CheckPartition {
			get { return this.outputPosition; }
		}

		public override void HandleOperator (PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			// The context set on this parser. Its SplitXmlFile is the resource dictionary against
			// which named resources are resolved, and it is swapped while a form is parsed.
			ActionEventArgs contextArgs = (context as ActionEventArgs);

			this.lockAvailable.Context = contextArgs;

			// The local shadows the base stack. Operators below change the top state in place, and
			// the q branch pushes a new state so Q can drop those changes.
			PdfGraphicsState graphicsState = this.graphicsState.Peek ();

			if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList) {
				// A property-list name only selects an optional-content group when the first
				// operand matches the tag compared below; otherwise the enclosing group is pushed
				// again.
				bool handlesOcmdTypes = false;
				PdfOptionalContentBase optionalContentDictionary = this.ListXmlFile;

				if (objectOperands.Count > 0) {
					PdfCosName nameObject = (objectOperands [0] as PdfCosName);

					handlesOcmdTypes = (nameObject != null) && (nameObject.Value == TextFileStack.ShowDomain (455170));
				}

				if (objectOperands.Count > 1) {
					PdfCosDictionary propertyListDictionary = (objectOperands [1] as PdfCosDictionary);

					if (propertyListDictionary != null) {
						// An inline property dictionary may carry an identifier, but it is taken
						// only if none is active, so the outermost section wins. Example: a
						// section with identifier 3 enclosing one with identifier 5 leaves
						// childCaption at 3 for both.
						int markedContentID = propertyListDictionary.NavigateXmlFile (PdfNames.MCID, -1);

						if ((markedContentID != -1) && (this.childCaption == -1)) {
							this.childCaption = markedContentID;
						}
					}

					// When the second operand is a name rather than a dictionary and the tag
					// matched, the name is resolved through the content stream container. The
					// result of ExitDialog replaces the inherited group for this section.
					PdfCosName propertyReference = (objectOperands [1] as PdfCosName);

					if (propertyReference != null) {
						if (handlesOcmdTypes) {
							string propertyName = propertyReference.Value;

							optionalContentDictionary = this.contentStreamContainer.ExitDialog (propertyName);
						}
					}
				}

				// Depth grows only while an identifier is active, including one captured just
				// above. Example: starting at -1 and depth 0, a section with identifier 7 gives
				// depth 1 and a nested BMC gives 2. Two EMC operators then bring it back to 0 and
				// clear the identifier.
				if (this.childCaption != -1) {
					this.filterHandle++;
				}

				// One entry is pushed per BDC. The pop in the EMC branch removes it and restores
				// the enclosing group.
				this.reasonHeader.Push (optionalContentDictionary);
				this.lockAvailable.JoinTreeNode (graphicsState);
				this.lockAvailable.HandleOperator (op, doubleOperands, objectOperands, ancestors);
			} else if (op == PdfContentStreamOperatorType.BeginMarkedContent) {
				if (this.filterHandle > 0) {
					this.filterHandle++;
				}

				// Pushing the current group again keeps the stack balanced. The EMC that closes
				// this section pops this entry and leaves the enclosing group on top.
				this.reasonHeader.Push (this.ListXmlFile);
			} else if (op == PdfContentStreamOperatorType.EndMarkedContent) {
				// Depth is not decremented below zero. An unmatched EMC with no active identifier
				// therefore leaves it at 0 and just sets the identifier to -1 again.
				if (this.filterHandle > 0) {
					this.filterHandle--;
				}

				if (this.filterHandle == 0) {
					this.childCaption = -1;
				}

				// The pop is guarded, so an extra EMC can remove the inherited bottom entry, after
				// which ListXmlFile returns null.
				if (this.reasonHeader.Count > 0) {
					PdfOptionalContentBase optionalContentDictionary = this.reasonHeader.Pop ();
				}
			} else if (op == PdfContentStreamOperatorType.SaveGraphicsState) {
				// The new state is filled from the current one and pushed. Later operators work on
				// the new top while the state below stays on the stack for Q.
				PdfGraphicsState newGraphicsState = new PdfGraphicsState ();

				newGraphicsState.UpdateFromGraphicsState (graphicsState);
				this.graphicsState.Push (newGraphicsState);
			} else if (op == PdfContentStreamOperatorType.RestoreGraphicsState) {
				// The bottom state is never popped, so an unbalanced Q leaves the parser with its
				// initial state rather than an empty stack.
				if (this.graphicsState.Count > 1) {
					PdfGraphicsState restoredState = this.graphicsState.Pop ();
				}
			} else if (op == PdfContentStreamOperatorType.SetGraphicsState) {
				PdfCosName graphicsStateProperty = (objectOperands [0] as PdfCosName);

				// The resource name is kept on the state and copied into each emitted object's
				// UpdateQueue.
				graphicsState.AllocateProcess = graphicsStateProperty.Value;

				// The named dictionary is looked up in the resources of the current context. If
				// the result is not a dictionary, only the name above changes.
				PdfCosDictionary graphicsDictionary = (PdfContentStreamContainer.EditImage (contextArgs.SplitXmlFile, PdfNames.ExtGState, graphicsStateProperty) as PdfCosDictionary);

				if (graphicsDictionary != null) {
					// Each entry falls back to the state's current value, so a dictionary that
					// sets one parameter leaves the others as they were.
					graphicsState.LineWidth = graphicsDictionary.GetKeyValueAsNumber (PdfNames.LW, graphicsState.LineWidth);
					graphicsState.LineCap = (PdfLineCap)(int)graphicsDictionary.GetKeyValueAsNumber (PdfNames.LC, (int)graphicsState.LineCap);
					graphicsState.LineJoin = (PdfLineJoin)(int)graphicsDictionary.GetKeyValueAsNumber (PdfNames.LJ, (int)graphicsState.LineJoin);
					graphicsState.MiterLimit = graphicsDictionary.GetKeyValueAsNumber (PdfNames.ML, graphicsState.MiterLimit);
					graphicsState.FillAlpha = graphicsDictionary.GetKeyValueAsNumber (PdfNames.ca, graphicsState.FillAlpha);
					graphicsState.StrokeAlpha = graphicsDictionary.GetKeyValueAsNumber (PdfNames.CA, graphicsState.StrokeAlpha);
					graphicsState.FillOverprint = graphicsDictionary.GetKeyValueAsBool (PdfNames.op, graphicsState.FillOverprint);
					graphicsState.StrokeOverprint = graphicsDictionary.GetKeyValueAsBool (PdfNames.OP, graphicsState.StrokeOverprint);
					graphicsState.OverprintMode = graphicsDictionary.NavigateXmlFile (PdfNames.OPM, graphicsState.OverprintMode);

					try {
						// The blend mode string loses its first character and is matched to
						// PdfBlendMode ignoring case. Any exception is swallowed, such as an
						// unknown name or an empty string that Substring rejects, and the blend
						// mode then stays unchanged.
						string blendModeString = graphicsDictionary.GetKeyValueAsString (PdfNames.BM, TextFileStack.ShowDomain (21390));

						graphicsState.BlendMode = (PdfBlendMode)Enum.Parse (typeof (PdfBlendMode), blendModeString.Substring (1), true);
					} catch {
					}
				}
			} else if (op == PdfContentStreamOperatorType.ConcatenateMatrix) {
				this.HandleConcatenateMatrix (graphicsState, doubleOperands);
			} else if (op == PdfContentStreamOperatorType.SetLineWidth) {
				this.HandleSetLineWidth (graphicsState, doubleOperands);
			} else if (op == PdfContentStreamOperatorType.SetLineCap) {
				this.HandleSetLineCap (graphicsState, doubleOperands);
			} else if (op == PdfContentStreamOperatorType.SetLineJoin) {
				this.HandleSetLineJoin (graphicsState, doubleOperands);
			} else if (op == PdfContentStreamOperatorType.SetLineDashPattern) {
				this.HandleSetLineDashPattern (graphicsState, doubleOperands, objectOperands);
			} else if ((op == PdfContentStreamOperatorType.MoveTo) || (op == PdfContentStreamOperatorType.LineTo)) {
				// Path operators only record items. Operands are read from index 1 onward, and the
				// points stay in user space until a painting operator transforms them.
				PdfPathItem pathItem = new PdfPathItem ((op == PdfContentStreamOperatorType.MoveTo) ? PdfPathItemType.MoveTo : PdfPathItemType.LineTo);

				pathItem.Points = new PdfPoint[] { new PdfPoint (doubleOperands [1], doubleOperands [2]) };

				this.activeFilter.Add (pathItem);
			} else if (op == PdfContentStreamOperatorType.CCurveTo) {
				PdfPathItem pathItem = new PdfPathItem (PdfPathItemType.CCurveTo);

				pathItem.Points = new PdfPoint[] { new PdfPoint (doubleOperands [1], doubleOperands [2]), new PdfPoint (doubleOperands [3], doubleOperands [4]), new PdfPoint (doubleOperands [5], doubleOperands [6]) };

				this.activeFilter.Add (pathItem);
			} else if ((op == PdfContentStreamOperatorType.VCurveTo) || (op == PdfContentStreamOperatorType.YCurveTo)) {
				PdfPathItem pathItem = new PdfPathItem ((op == PdfContentStreamOperatorType.VCurveTo) ? PdfPathItemType.VCurveTo : PdfPathItemType.YCurveTo);

				pathItem.Points = new PdfPoint[] { new PdfPoint (doubleOperands [1], doubleOperands [2]), new PdfPoint (doubleOperands [3], doubleOperands [4]) };

				this.activeFilter.Add (pathItem);
			} else if (op == PdfContentStreamOperatorType.Rectangle) {
				PdfPathItem pathItem = new PdfPathItem (PdfPathItemType.Rectangle);

				// The second point is the opposite corner, origin plus size. Example: operands 10,
				// 20, 30, 40 give points (10, 20) and (40, 60).
				pathItem.Points = new PdfPoint[] { new PdfPoint (doubleOperands [1], doubleOperands [2]), new PdfPoint (doubleOperands [1] + doubleOperands [3], doubleOperands [2] + doubleOperands [4]) };

				this.activeFilter.Add (pathItem);
			} else if (op == PdfContentStreamOperatorType.CloseSubpath) {
				PdfPathItem pathItem = new PdfPathItem (PdfPathItemType.CloseSubpath);

				this.activeFilter.Add (pathItem);
			} else if (op == PdfContentStreamOperatorType.Stroke) {
				// Stroke emits the pending path with a pen and no brush, then starts a new pending
				// list.
				this.TestRegistry (graphicsState);
			} else if (op == PdfContentStreamOperatorType.CloseStroke) {
				// Close-and-stroke appends a close item first so the emitted path ends closed.
				PdfPathItem pathItem = new PdfPathItem (PdfPathItemType.CloseSubpath);

				this.activeFilter.Add (pathItem);

				this.TestRegistry (graphicsState);
			} else if ((op == PdfContentStreamOperatorType.FillNonZero) || (op == PdfContentStreamOperatorType.FillNonZero2) || (op == PdfContentStreamOperatorType.FillOddEven)) {
				// All three fill operators go to NavigateStream, which picks even-odd only for
				// FillOddEven.
				this.NavigateStream (graphicsState, op);
			} else if ((op == PdfContentStreamOperatorType.FillNonZeroStroke) || (op == PdfContentStreamOperatorType.FillEvenOddStroke)) {
				this.SortContext (graphicsState, op);
			} else if ((op == PdfContentStreamOperatorType.CloseFillNonZeroStroke) || (op == PdfContentStreamOperatorType.CloseFillEvenOddStroke)) {
				// As with close-and-stroke, the close item has to be appended before SortContext
				// transforms the pending list, or the emitted path would miss it.
				PdfPathItem pathItem = new PdfPathItem (PdfPathItemType.CloseSubpath);

				this.activeFilter.Add (pathItem);
				this.SortContext (graphicsState, op);
			} else if (op == PdfContentStreamOperatorType.EndPath) {
				// End-path emits an unpainted path, or only discards the pending items when the
				// last emitted object is a clip.
				this.SaveDeployment (graphicsState);
			} else if ((op == PdfContentStreamOperatorType.SetClipNonZero) || (op == PdfContentStreamOperatorType.SetClipEvenOdd)) {
				// Clipping does not clear the pending items; the painting or end-path operator
				// that follows uses them.
				this.AllocateView (graphicsState, op);
			} else if (op == PdfContentStreamOperatorType.DisplayXObject) {
				// The operand is the XObject's resource name, resolved in the current resources.
				// Anything that does not come back as a stream is ignored.
				PdfCosName xObjectReference = (objectOperands [0] as PdfCosName);
				PdfCosStream xObject = (PdfContentStreamContainer.EditImage (contextArgs.SplitXmlFile, PdfNames.XObject, xObjectReference) as PdfCosStream);

				if (xObject != null) {
					// The subtype is compared against two tags, one handled as an image and one as
					// a form. Any other value emits nothing.
					string subtypeName = xObject.DetachStub (TextFileStack.ShowDomain (439), "");

					if (subtypeName == TextFileStack.ShowDomain (12840)) {
						// Pixel data is decoded only when the context asks for it. Otherwise an
						// empty image carries the metadata set below.
						PdfVisualImage image = contextArgs.SortClient ? PdfImageDecoder.Decode (xObject, false, true, false, null) : new PdfVisualImage ();

						image.CosStream = xObject;
						image.ImageID = xObjectReference.Value;

						// An image is painted into the unit square of user space, so transforming
						// its four corners through the CTM gives the image's outline.
						PdfPoint[] imageCorners = new PdfPoint[] { new PdfPoint (0, 0), new PdfPoint (1, 0), new PdfPoint (1, 1), new PdfPoint (0, 1) };

						graphicsState.CTM.TransformPoints (imageCorners);
						image.ImageCorners = imageCorners;

						image.Width = xObject.NavigateXmlFile (PdfNames.Width, 0);
						image.Height = xObject.NavigateXmlFile (PdfNames.Height, 0);

						// Resolution is pixels per 72 units of displayed size. Example: Width 300
						// shown at DisplayWidth 150 gives DpiX 300 * 72 / 150 = 144. A zero
						// display size leaves the DPI as it was.
						if (image.DisplayWidth != 0) {
							image.DpiX = image.Width * 72 / image.DisplayWidth;
						}

						if (image.DisplayHeight != 0) {
							image.DpiY = image.Height * 72 / image.DisplayHeight;
						}

						image.BitsPerComponent = xObject.NavigateXmlFile (PdfNames.BitsPerComponent, 0);

						// The color space is set only when the stream has an entry for it;
						// otherwise the image keeps whatever it already had.
						if (xObject [PdfNames.ColorSpace] != null) {
							image.ColorSpace = PdfColorSpace.CreateFromCosColorSpace (xObject [PdfNames.ColorSpace]);
						}

						PdfVisualObject obj = new PdfImageVisualObject (image, this.contentStreamContainer);

						// This order repeats for each kind of emitted object: a new matrix from
						// the CTM, then a fresh graphics-state record filled from the current
						// state, then the identifier and the group.
						obj.CTM = new PdfMatrix (graphicsState.CTM);
						obj.GraphicsState = new PdfVisualObjectGraphicsState ();
						obj.GraphicsState.ClippingPath = graphicsState.RemoveNetwork;
						obj.GraphicsState.FillAlpha = graphicsState.FillAlpha;
						obj.GraphicsState.StrokeAlpha = graphicsState.StrokeAlpha;
						obj.GraphicsState.FillOverprint = graphicsState.FillOverprint;
						obj.GraphicsState.StrokeOverprint = graphicsState.StrokeOverprint;
						obj.GraphicsState.OverprintMode = graphicsState.OverprintMode;
						obj.GraphicsState.UpdateQueue = graphicsState.AllocateProcess;
						obj.MarkedContentIdentifier = this.childCaption;
						obj.OptionalContentGroup = this.ListXmlFile;

						this.outputPosition.Add (obj);
					} else if (subtypeName == TextFileStack.ShowDomain (14871)) {
						// A form that is already being parsed further up the chain is skipped.
						// This stops a form that draws itself, directly or through others, from
						// recursing without end.
						if (ancestors.Contains (xObject)) {
							return;
						}

						// ancestors is shared with the nested parse, and the form is removed from
						// it afterwards. Only the chain of forms currently open is blocked, so the
						// same form can still be drawn again later in the stream.
						bool added = ancestors.Add (xObject);

						PdfCosArray matrixArray = (xObject [PdfNames.Matrix] as PdfCosArray);

						// The form matrix is multiplied into the CTM of the state returned by
						// PdfGraphicsState.Create. The local variable now refers to that state, so
						// both the nested parse and the form object built below use the combined
						// matrix.
						if (matrixArray != null) {
							PdfMatrix formMatrix = new PdfMatrix (matrixArray.RemoveNetwork ());

							graphicsState = PdfGraphicsState.Create (graphicsState);
							graphicsState.CTM.Multiply (formMatrix);
						}

						// The nested parser inherits the current identifier and group, so objects
						// inside the form count as part of the section that drew it.
						WindowSettings formContentParser = new WindowSettings (graphicsState, new PdfFormXObject (xObject), this.childCaption, this.ListXmlFile, this.workBuffer);

						// Before parsing, the form's Parent points at the resource dictionary in
						// use and the context switches to the form. Both are undone afterwards so
						// later operators here resolve names against the original resources.
						xObject [PdfNames.Parent] = contextArgs.SplitXmlFile;

						PdfCosDictionary previousXObject = contextArgs.SplitXmlFile;

						contextArgs.SplitXmlFile = xObject;
						formContentParser.Context = contextArgs;

						// Passing ancestors on lets the cycle check work across any depth of
						// nested forms.
						formContentParser.ParseContent (xObject.DecodedStream, true, true, ancestors);

						xObject [PdfNames.Parent] = null;
						contextArgs.SplitXmlFile = previousXObject;

						ancestors.Remove (xObject);

						// When the context asks for it, the form's objects are grouped under one
						// form object. Otherwise they are appended to this list in their original
						// order.
						if (contextArgs.PrintTreeNode) {
							PdfPoint[] formCorners = null;
							double minX = 0, minY = 0;
							double maxX = 0, maxY = 0;

							PdfCosArray boundingBoxArray = (xObject [PdfNames.BBox] as PdfCosArray);

							if (boundingBoxArray != null) {
								double[] boundingBoxNumbers = boundingBoxArray.RemoveNetwork ();

								// Min and max make the box independent of corner order. Example:
								// BBox [100 50 0 0] gives corners from (0, 0) to (100, 50), Width
								// 100 and Height 50. Without a BBox the corners stay null and the
								// size is 0 by 0.
								minX = Math.Min (boundingBoxNumbers [0], boundingBoxNumbers [2]);
								minY = Math.Min (boundingBoxNumbers [1], boundingBoxNumbers [3]);
								maxX = Math.Max (boundingBoxNumbers [0], boundingBoxNumbers [2]);
								maxY = Math.Max (boundingBoxNumbers [1], boundingBoxNumbers [3]);

								formCorners = new PdfPoint[] { new PdfPoint (minX, minY), new PdfPoint (maxX, minY), new PdfPoint (maxX, maxY), new PdfPoint (minX, maxY) };

								// The corners go through the CTM that already includes the form
								// matrix.
								graphicsState.CTM.TransformPoints (formCorners);
							}

							List<PdfVisualObject> visualObjects = new List<PdfVisualObject> ();

							// The children are gathered into a new list before being wrapped in
							// the collection.
							for (int i = 0; i < formContentParser.CheckPartition.Count; i++) {
								visualObjects.Add (formContentParser.CheckPartition [i]);
							}

							PdfFormXObjectVisualObject formVisualObject = new PdfFormXObjectVisualObject (this.contentStreamContainer);

							formVisualObject.FormXObjectID = xObjectReference.Value;
							formVisualObject.VisualObjects = new PdfVisualObjectCollection (visualObjects);
							formVisualObject.CTM = new PdfMatrix (graphicsState.CTM);
							formVisualObject.GraphicsState = new PdfVisualObjectGraphicsState ();
							formVisualObject.GraphicsState.FillAlpha = graphicsState.FillAlpha;
							formVisualObject.GraphicsState.StrokeAlpha = graphicsState.StrokeAlpha;
							formVisualObject.GraphicsState.ClippingPath = graphicsState.RemoveNetwork;
							formVisualObject.GraphicsState.FillOverprint = graphicsState.FillOverprint;
							formVisualObject.GraphicsState.StrokeOverprint = graphicsState.StrokeOverprint;
							formVisualObject.GraphicsState.OverprintMode = graphicsState.OverprintMode;
							formVisualObject.GraphicsState.UpdateQueue = graphicsState.AllocateProcess;
							formVisualObject.FormXObjectCorners = formCorners;
							formVisualObject.Width = maxX - minX;
							formVisualObject.Height = maxY - minY;

							// A group dictionary on the form is turned into transparency group
							// data through PdfGroupXObject.JoinImage.
							PdfCosDictionary xObjectGroup = (xObject [PdfNames.Group] as PdfCosDictionary);

							if (xObjectGroup != null) {
								formVisualObject.TransparencyGroup = PdfGroupXObject.JoinImage (xObjectGroup);
							}

							formVisualObject.MarkedContentIdentifier = this.childCaption;
							formVisualObject.OptionalContentGroup = this.ListXmlFile;

							this.outputPosition.Add (formVisualObject);
						} else {
							for (int i = 0; i < formContentParser.CheckPartition.Count; i++) {
								this.outputPosition.Add (formContentParser.CheckPartition [i]);
							}
						}
					}
				}
			} else if (op == PdfContentStreamOperatorType.BeginImage) {
				// The inline image's property dictionary comes from valuesEnabled, given the work
				// buffer. An inline image has no resource name, so its ID is null.
				PdfCosDictionary inlineImageProperties = this.valuesEnabled.PrintDockingPane (this.workBuffer, 0, 0);
				PdfVisualImage inlineImage = new PdfVisualImage ();

				inlineImage.ImageID = null;

				PdfPoint[] imageCorners = new PdfPoint[] { new PdfPoint (0, 0), new PdfPoint (1, 0), new PdfPoint (1, 1), new PdfPoint (0, 1) };

				graphicsState.CTM.TransformPoints (imageCorners);
				inlineImage.ImageCorners = imageCorners;
				// Width is looked up under one key and, if that gives 0, under a second key.
				// Height is found the same way below.
				inlineImage.Width = inlineImageProperties.NavigateXmlFile (TextFileStack.ShowDomain (25026), 0);

				if (inlineImage.Width == 0) {
					inlineImage.Width = inlineImageProperties.NavigateXmlFile (TextFileStack.ShowDomain (13143), 0);
				}

				inlineImage.Height = inlineImageProperties.NavigateXmlFile (TextFileStack.ShowDomain (25039), 0);

				if (inlineImage.Height == 0) {
					inlineImage.Height = inlineImageProperties.NavigateXmlFile (TextFileStack.ShowDomain (25777), 0);
				}

				if (inlineImage.DisplayWidth != 0) {
					inlineImage.DpiX = inlineImage.Width * 72 / inlineImage.DisplayWidth;
				}

				if (inlineImage.DisplayHeight != 0) {
					inlineImage.DpiY = inlineImage.Height * 72 / inlineImage.DisplayHeight;
				}

				// Inline image data is handled against a container wrapping the current resources.
				// Only the stream, color space and bit depth are taken from the result, and
				// nothing is taken when it is null.
				PdfContentStreamContainer inlineImageParent = new PdfContentStreamContainer (contextArgs.SplitXmlFile as PdfCosDictionaryContainer);
				PdfVisualImage parsedInlineImage = this.HandleInlineImage (inlineImageParent, inlineImageProperties, contextArgs.SortClient, null);

				if (parsedInlineImage != null) {
					inlineImage.ImageStream = parsedInlineImage.ImageStream;
					inlineImage.ColorSpace = parsedInlineImage.ColorSpace;
					inlineImage.BitsPerComponent = parsedInlineImage.BitsPerComponent;
				}

				PdfVisualObject obj = new PdfImageVisualObject (inlineImage, this.contentStreamContainer);

				// Like an XObject image, the inline image is recorded with a CTM snapshot and the
				// current state values.
				obj.CTM = new PdfMatrix (graphicsState.CTM);
				obj.GraphicsState = new PdfVisualObjectGraphicsState ();
				obj.GraphicsState.ClippingPath = graphicsState.RemoveNetwork;
				obj.GraphicsState.FillAlpha = graphicsState.FillAlpha;
				obj.GraphicsState.StrokeAlpha = graphicsState.StrokeAlpha;
				obj.GraphicsState.FillOverprint = graphicsState.FillOverprint;
				obj.GraphicsState.StrokeOverprint = graphicsState.StrokeOverprint;
				obj.GraphicsState.OverprintMode = graphicsState.OverprintMode;
				obj.GraphicsState.UpdateQueue = graphicsState.AllocateProcess;
				obj.MarkedContentIdentifier = this.childCaption;
				obj.OptionalContentGroup = this.ListXmlFile;

				this.outputPosition.Add (obj);
			} else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace) {
				// Color space operators take the name operand and resolve it against the current
				// resources.
				this.HandleSetStrokeColorSpace (graphicsState, contextArgs.SplitXmlFile, (objectOperands [0] as PdfCosName));
			} else if (op == PdfContentStreamOperatorType.SetFillColorSpace) {
				this.HandleSetFillColorSpace (graphicsState, contextArgs.SplitXmlFile, (objectOperands [0] as PdfCosName));
			} else if (op == PdfContentStreamOperatorType.SetStrokeColor) {
				this.HandleSetStrokeColor (graphicsState, doubleOperands);
			} else if (op == PdfContentStreamOperatorType.SetStrokeColorN) {
				// The components are applied first. When the stroke color space is a pattern space
				// and a name operand is present, the name is resolved to a pattern and the color
				// space is replaced by a pattern color space wrapping it.
				this.HandleSetStrokeColor (graphicsState, doubleOperands);

				if ((objectOperands.Count > 0) && (graphicsState.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)) {
					PdfPattern strokePattern = null;
					PdfCosName patternReference = (objectOperands [0] as PdfCosName);
					PdfCosDictionary patternDictionary = (PdfContentStreamContainer.EditImage (contextArgs.SplitXmlFile, PdfNames.Pattern, patternReference) as PdfCosDictionary);

					if (patternDictionary != null) {
						// A pattern name that does not resolve to a dictionary leaves the pattern
						// null, and the pattern color space is still built with that null.
						strokePattern = PdfPattern.ReduceOutline (patternDictionary);
					}

					graphicsState.StrokePatternColorID = patternReference.Value;
					graphicsState.StrokeColorSpace = new PdfPatternColorSpace (strokePattern);
					graphicsState.StrokeColorSpace.CleanMethod = patternReference.Value;
				}
			} else if (op == PdfContentStreamOperatorType.SetFillColor) {
				this.HandleSetFillColor (graphicsState, doubleOperands);
			} else if (op == PdfContentStreamOperatorType.SetFillColorN) {
				// The fill variant works the same way as the stroke one above, on the fill color
				// space.
				this.HandleSetFillColor (graphicsState, doubleOperands);

				if ((objectOperands.Count > 0) && (graphicsState.FillColorSpace.Type == PdfColorSpaceType.Pattern)) {
					PdfPattern fillPattern = null;
					PdfCosName patternReference = (objectOperands [0] as PdfCosName);
					PdfCosDictionary patternDictionary = (PdfContentStreamContainer.EditImage (contextArgs.SplitXmlFile, PdfNames.Pattern, patternReference) as PdfCosDictionary);

					if (patternDictionary != null) {
						fillPattern = PdfPattern.ReduceOutline (patternDictionary);
					}

					graphicsState.FillPatternColorID = patternReference.Value;
					graphicsState.FillColorSpace = new PdfPatternColorSpace (fillPattern);
					graphicsState.FillColorSpace.CleanMethod = patternReference.Value;
				}
			} else if (op == PdfContentStreamOperatorType.SetRgbStroke) {
				this.HandleSetRgbStroke (graphicsState, doubleOperands);
			} else if (op == PdfContentStreamOperatorType.SetRgbFill) {
				this.HandleSetRgbFill (graphicsState, doubleOperands);
			} else if (op == PdfContentStreamOperatorType.SetCmykStroke) {
				this.HandleSetCmykStroke (graphicsState, doubleOperands);
			} else if (op == PdfContentStreamOperatorType.SetCmykFill) {
				this.HandleSetCmykFill (graphicsState, doubleOperands);
			} else if (op == PdfContentStreamOperatorType.SetGrayStroke) {
				this.HandleSetGrayStroke (graphicsState, doubleOperands);
			} else if (op == PdfContentStreamOperatorType.SetGrayFill) {
				this.HandleSetGrayFill (graphicsState, doubleOperands);
			} else if (op == PdfContentStreamOperatorType.SetShading) {
				// A shading operand is resolved in the current resources and, if found, painted as
				// one shading object with the current state. It neither uses nor clears the
				// pending path.
				if (objectOperands.Count > 0) {
					PdfCosName shadingReference = (objectOperands [0] as PdfCosName);
					PdfCosDictionaryContainer shadingDictionary = (PdfContentStreamContainer.EditImage (contextArgs.SplitXmlFile, PdfNames.Shading, shadingReference) as PdfCosDictionaryContainer);

					if (shadingDictionary != null) {
						PdfShading shading = PdfShading.UpdateQueue (shadingDictionary);
						PdfVisualObject obj = new PdfShadingVisualObject (this.contentStreamContainer);

						(obj as PdfShadingVisualObject).Shading = shading;
						(obj as PdfShadingVisualObject).ShadingID = shadingReference.Value;
						obj.CTM = new PdfMatrix (graphicsState.CTM);
						obj.GraphicsState = new PdfVisualObjectGraphicsState ();
						obj.GraphicsState.ClippingPath = graphicsState.RemoveNetwork;
						obj.GraphicsState.FillAlpha = graphicsState.FillAlpha;
						obj.GraphicsState.StrokeAlpha = graphicsState.StrokeAlpha;
						obj.GraphicsState.FillOverprint = graphicsState.FillOverprint;
						obj.GraphicsState.StrokeOverprint = graphicsState.StrokeOverprint;
						obj.GraphicsState.OverprintMode = graphicsState.OverprintMode;
						obj.GraphicsState.UpdateQueue = graphicsState.AllocateProcess;
						obj.MarkedContentIdentifier = this.childCaption;
						obj.OptionalContentGroup = this.ListXmlFile;

						this.outputPosition.Add (obj);
					}
				}
			} else if (op == PdfContentStreamOperatorType.BeginText) {
				// Text positioning and spacing operators are applied to the current graphics state
				// by the Handle methods and emit no objects here.
				this.HandleBeginText (graphicsState);
			} else if (op == PdfContentStreamOperatorType.SetTextMatrix) {
				this.HandleSetTextMatrix (graphicsState, doubleOperands);
			} else if (op == PdfContentStreamOperatorType.MoveTextPosition) {
				this.HandleMoveTextPosition (graphicsState, doubleOperands);
			} else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading) {
				this.HandleMoveTextPositionSetLeading (graphicsState, doubleOperands);
			} else if (op == PdfContentStreamOperatorType.MoveStartNextTextLine) {
				this.HandleMoveStartNextTextLine (graphicsState);
			} else if (op == PdfContentStreamOperatorType.SetCharacterSpacing) {
				this.HandleSetCharacterSpacing (graphicsState, doubleOperands);
			} else if (op == PdfContentStreamOperatorType.SetWordSpacing) {
				this.HandleSetWordSpacing (graphicsState, doubleOperands);
			} else if (op == PdfContentStreamOperatorType.SetTextHorizontalScaling) {
				this.HandleSetTextHorizontalScaling (graphicsState, doubleOperands);
			} else if (op == PdfContentStreamOperatorType.SetTextLeading) {
				this.HandleSetTextLeading (graphicsState, doubleOperands);
			} else if (op == PdfContentStreamOperatorType.SetTextRendering) {
				this.HandleSetTextRendering (graphicsState, doubleOperands);
			} else if (op == PdfContentStreamOperatorType.SetTextRise) {
				this.HandleSetTextRise (graphicsState, doubleOperands);
			} else if (op == PdfContentStreamOperatorType.SetTextFontAndSize) {
				// Before an operator reaches the text handler, the handler is given the current
				// graphics state, so it works from the state in effect at that point.
				this.lockAvailable.JoinTreeNode (graphicsState);
				this.lockAvailable.HandleOperator (op, doubleOperands, objectOperands, ancestors);
			} else if ((op == PdfContentStreamOperatorType.ShowText) || (op == PdfContentStreamOperatorType.ShowText2) || (op == PdfContentStreamOperatorType.ShowText3) || (op == PdfContentStreamOperatorType.ShowText4)) {
				this.lockAvailable.JoinTreeNode (graphicsState);
				this.lockAvailable.HandleOperator (op, doubleOperands, objectOperands, ancestors);

				// Each run the text handler produced for this operator becomes a text object
				// carrying a snapshot of the state, text matrix, spacing and font.
				for (int i = 0; i < this.lockAvailable.DeleteDomain.Count; i++) {
					PdfTextVisualObject obj = new PdfTextVisualObject (this.lockAvailable.DeleteDomain [i], this.contentStreamContainer);

					obj.RenderingMode = graphicsState.TextRenderingMode;
					obj.CTM = new PdfMatrix (graphicsState.CTM);
					obj.TextMatrix = new PdfMatrix (graphicsState.Tm);
					obj.GraphicsState = new PdfVisualObjectGraphicsState ();
					obj.GraphicsState.ClippingPath = graphicsState.RemoveNetwork;
					obj.GraphicsState.FillAlpha = graphicsState.FillAlpha;
					obj.GraphicsState.StrokeAlpha = graphicsState.StrokeAlpha;
					obj.GraphicsState.FillOverprint = graphicsState.FillOverprint;
					obj.GraphicsState.StrokeOverprint = graphicsState.StrokeOverprint;
					obj.GraphicsState.OverprintMode = graphicsState.OverprintMode;
					obj.GraphicsState.UpdateQueue = graphicsState.AllocateProcess;
					obj.CharacterSpacing = graphicsState.CharacterSpacing;
					obj.WordSpacing = graphicsState.WordSpacing;
					obj.HorizontalScaling = graphicsState.HorizontalScaling;
					obj.TextLeading = graphicsState.TextLeading;
					obj.TextRise = graphicsState.TextRise;
					obj.FreeTreeNode = graphicsState.FontDictionary;
					obj.UncheckActivator = graphicsState.FontDictionaryID;
					obj.MarkedContentIdentifier = this.childCaption;
					obj.OptionalContentGroup = this.ListXmlFile;

					this.outputPosition.Add (obj);
				}

				// Clearing the runs stops the next show operator from emitting them again.
				this.lockAvailable.DeleteDomain.Clear ();
			}
		}

		/// <summary>
		/// Builds the pen from the stroke color and line settings. A pattern stroke color space
		/// yields a PdfPatternPen, with the resolved color cast to PdfPatternColor.
		/// </summary>
		private void ViewMenu (PdfGraphicsState versionCache, PdfPathVisualObject currentHandler)
		{
			if (versionCache.StrokeColorSpace.Type == PdfColorSpaceType.Pattern) {
				currentHandler.Pen = new PdfPatternPen (versionCache.StrokeColorSpace.SortResource (versionCache.StrokeColor) as PdfPatternColor, versionCache.LineWidth);
			} else {
				currentHandler.Pen = new PdfPen (versionCache.StrokeColorSpace.SortResource (versionCache.StrokeColor), versionCache.LineWidth);
			}

			currentHandler.Pen.LineCap = versionCache.LineCap;
			currentHandler.Pen.LineJoin = versionCache.LineJoin;
			currentHandler.Pen.DashPattern = versionCache.DashPattern;
			currentHandler.Pen.DashOffset = versionCache.DashPhase;
		}

		/// <summary>
		/// Builds the list handed to a path object: one new PdfPathItem per pending item, in order,
		/// with each point mapped through the CTM. Items without points, such as close items, carry
		/// none.
		/// </summary>
		private List<PdfPathItem> JoinPane (PdfGraphicsState versionCache)
		{
			List<PdfPathItem> items = new List<PdfPathItem> ();

			for (int i = 0; i < this.activeFilter.Count; i++) {
				PdfPathItem pathItem = new PdfPathItem (this.activeFilter [i]);

				if (pathItem.Points != null) {
					for (int j = 0; j < pathItem.Points.Length; j++) {
						pathItem.Points [j] = versionCache.CTM.TransformPoint (pathItem.Points [j]);
					}
				}

				items.Add (pathItem);
			}

			return items;
		}

		/// <summary>
		/// Emits the pending path as a stroked object with the current state, then resets the
		/// pending list by assigning a new one.
		/// </summary>
		private void TestRegistry (PdfGraphicsState versionCache)
		{
			List<PdfPathItem> pathItems = this.JoinPane (versionCache);
			PdfPathVisualObject pathVisualObject = new PdfPathVisualObject (this.contentStreamContainer);

			pathVisualObject.PathItems = new PdfPathItemCollection (pathItems);
			this.ViewMenu (versionCache, pathVisualObject);
			pathVisualObject.CTM = new PdfMatrix (versionCache.CTM);
			pathVisualObject.GraphicsState = new PdfVisualObjectGraphicsState ();
			pathVisualObject.GraphicsState.ClippingPath = versionCache.RemoveNetwork;
			pathVisualObject.GraphicsState.FillAlpha = versionCache.FillAlpha;
			pathVisualObject.GraphicsState.StrokeAlpha = versionCache.StrokeAlpha;
			pathVisualObject.GraphicsState.FillOverprint = versionCache.FillOverprint;
			pathVisualObject.GraphicsState.StrokeOverprint = versionCache.StrokeOverprint;
			pathVisualObject.GraphicsState.OverprintMode = versionCache.OverprintMode;
			pathVisualObject.GraphicsState.UpdateQueue = versionCache.AllocateProcess;
			pathVisualObject.MarkedContentIdentifier = this.childCaption;
			pathVisualObject.OptionalContentGroup = this.ListXmlFile;

			this.outputPosition.Add (pathVisualObject);

			this.activeFilter = new List<PdfPathItem> ();
		}

		/// <summary>
		/// Emits the pending path as a filled object with a brush from the fill color. FillOddEven
		/// selects the even-odd rule and the two non-zero operators select winding.
		/// </summary>
		private void NavigateStream (PdfGraphicsState versionCache, PdfContentStreamOperatorType currentHandler)
		{
			List<PdfPathItem> pathItems = this.JoinPane (versionCache);
			PdfPathVisualObject pathVisualObject = new PdfPathVisualObject (this.contentStreamContainer);

			pathVisualObject.PathItems = new PdfPathItemCollection (pathItems);
			pathVisualObject.FillMode = (currentHandler == PdfContentStreamOperatorType.FillOddEven) ? PdfFillMode.EvenOdd : PdfFillMode.Winding;

			if (versionCache.FillColorSpace.Type == PdfColorSpaceType.Pattern) {
				pathVisualObject.Brush = new PdfPatternBrush (versionCache.FillColorSpace.SortResource (versionCache.FillColor) as PdfPatternColor);
			} else {
				pathVisualObject.Brush = new PdfBrush (versionCache.FillColorSpace.SortResource (versionCache.FillColor));
			}

			pathVisualObject.CTM = new PdfMatrix (versionCache.CTM);
			pathVisualObject.GraphicsState = new PdfVisualObjectGraphicsState ();
			pathVisualObject.GraphicsState.ClippingPath = versionCache.RemoveNetwork;
			pathVisualObject.GraphicsState.FillAlpha = versionCache.FillAlpha;
			pathVisualObject.GraphicsState.StrokeAlpha = versionCache.StrokeAlpha;
			pathVisualObject.GraphicsState.FillOverprint = versionCache.FillOverprint;
			pathVisualObject.GraphicsState.StrokeOverprint = versionCache.StrokeOverprint;
			pathVisualObject.GraphicsState.OverprintMode = versionCache.OverprintMode;
			pathVisualObject.GraphicsState.UpdateQueue = versionCache.AllocateProcess;
			pathVisualObject.MarkedContentIdentifier = this.childCaption;
			pathVisualObject.OptionalContentGroup = this.ListXmlFile;

			this.outputPosition.Add (pathVisualObject);

			this.activeFilter = new List<PdfPathItem> ();
		}

		/// <summary>
		/// Emits the pending path with both a pen and a brush. The two even-odd operators choose
		/// the even-odd rule and the others choose winding.
		/// </summary>
		private void SortContext (PdfGraphicsState versionCache, PdfContentStreamOperatorType currentHandler)
		{
			List<PdfPathItem> pathItems = this.JoinPane (versionCache);
			PdfPathVisualObject pathVisualObject = new PdfPathVisualObject (this.contentStreamContainer);

			pathVisualObject.PathItems = new PdfPathItemCollection (pathItems);
			pathVisualObject.FillMode = ((currentHandler == PdfContentStreamOperatorType.FillEvenOddStroke) || (currentHandler == PdfContentStreamOperatorType.CloseFillEvenOddStroke)) ? PdfFillMode.EvenOdd : PdfFillMode.Winding;
			this.ViewMenu (versionCache, pathVisualObject);

			if (versionCache.FillColorSpace.Type == PdfColorSpaceType.Pattern) {
				pathVisualObject.Brush = new PdfPatternBrush (versionCache.FillColorSpace.SortResource (versionCache.FillColor) as PdfPatternColor);
			} else {
				pathVisualObject.Brush = new PdfBrush (versionCache.FillColorSpace.SortResource (versionCache.FillColor));
			}

			pathVisualObject.CTM = new PdfMatrix (versionCache.CTM);
			pathVisualObject.GraphicsState = new PdfVisualObjectGraphicsState ();
			pathVisualObject.GraphicsState.ClippingPath = versionCache.RemoveNetwork;
			pathVisualObject.GraphicsState.FillAlpha = versionCache.FillAlpha;
			pathVisualObject.GraphicsState.StrokeAlpha = versionCache.StrokeAlpha;
			pathVisualObject.GraphicsState.FillOverprint = versionCache.FillOverprint;
			pathVisualObject.GraphicsState.StrokeOverprint = versionCache.StrokeOverprint;
			pathVisualObject.GraphicsState.OverprintMode = versionCache.OverprintMode;
			pathVisualObject.GraphicsState.UpdateQueue = versionCache.AllocateProcess;
			pathVisualObject.MarkedContentIdentifier = this.childCaption;
			pathVisualObject.OptionalContentGroup = this.ListXmlFile;

			this.outputPosition.Add (pathVisualObject);

			this.activeFilter = new List<PdfPathItem> ();
		}

		/// <summary>
		/// Emits the pending path as a clipping object and makes it the clipping path of the
		/// current state, so objects emitted afterwards reference it. The pending items are kept
		/// for the painting or end-path operator that follows.
		/// </summary>
		private void AllocateView (PdfGraphicsState versionCache, PdfContentStreamOperatorType currentHandler)
		{
			List<PdfPathItem> pathItems = this.JoinPane (versionCache);
			PdfPathVisualObject pathVisualObject = new PdfPathVisualObject (this.contentStreamContainer);

			pathVisualObject.PathItems = new PdfPathItemCollection (pathItems);
			pathVisualObject.FillMode = (currentHandler == PdfContentStreamOperatorType.SetClipEvenOdd) ? PdfFillMode.EvenOdd : PdfFillMode.Winding;
			pathVisualObject.IsClippingPath = true;
			pathVisualObject.CTM = new PdfMatrix (versionCache.CTM);
			pathVisualObject.GraphicsState = new PdfVisualObjectGraphicsState ();
			pathVisualObject.GraphicsState.ClippingPath = versionCache.RemoveNetwork;
			pathVisualObject.GraphicsState.FillAlpha = versionCache.FillAlpha;
			pathVisualObject.GraphicsState.StrokeAlpha = versionCache.StrokeAlpha;
			pathVisualObject.GraphicsState.FillOverprint = versionCache.FillOverprint;
			pathVisualObject.GraphicsState.StrokeOverprint = versionCache.StrokeOverprint;
			pathVisualObject.GraphicsState.OverprintMode = versionCache.OverprintMode;
			pathVisualObject.GraphicsState.UpdateQueue = versionCache.AllocateProcess;
			pathVisualObject.MarkedContentIdentifier = this.childCaption;
			pathVisualObject.OptionalContentGroup = this.ListXmlFile;

			this.outputPosition.Add (pathVisualObject);

			// Only the top state changes. A later Q that pops it returns to the state below, which
			// this assignment did not touch.
			versionCache.RemoveNetwork = pathVisualObject;
		}

		/// <summary>
		/// Handles end-path, and does nothing when no items are pending. If the last emitted object
		/// is a clipping path, the pending items are discarded without emitting anything, so "re W
		/// n" yields one clip object and no extra path. Otherwise an unpainted path with no pen or
		/// brush is emitted.
		/// </summary>
		private void SaveDeployment (PdfGraphicsState versionCache)
		{
			if (this.activeFilter.Count == 0) {
				return;
			}

			PdfPathVisualObject pathVisualObject = null;

			if (this.outputPosition.Count > 0) {
				pathVisualObject = (this.outputPosition [this.outputPosition.Count - 1] as PdfPathVisualObject);

				if (pathVisualObject != null) {
					if (pathVisualObject.IsClippingPath)
					{
						this.activeFilter = new List<PdfPathItem>();
						return;
					}
				}
			}

			List<PdfPathItem> pathItems = this.JoinPane (versionCache);

			pathVisualObject = new PdfPathVisualObject (this.contentStreamContainer);
			pathVisualObject.PathItems = new PdfPathItemCollection (pathItems);
			pathVisualObject.CTM = new PdfMatrix (versionCache.CTM);
			pathVisualObject.GraphicsState = new PdfVisualObjectGraphicsState ();
			pathVisualObject.GraphicsState.ClippingPath = versionCache.RemoveNetwork;
			pathVisualObject.GraphicsState.FillAlpha = versionCache.FillAlpha;
			pathVisualObject.GraphicsState.StrokeAlpha = versionCache.StrokeAlpha;
			pathVisualObject.GraphicsState.FillOverprint = versionCache.FillOverprint;
			pathVisualObject.GraphicsState.StrokeOverprint = versionCache.StrokeOverprint;
			pathVisualObject.GraphicsState.OverprintMode = versionCache.OverprintMode;
			pathVisualObject.GraphicsState.UpdateQueue = versionCache.AllocateProcess;
			pathVisualObject.MarkedContentIdentifier = this.childCaption;
			pathVisualObject.OptionalContentGroup = this.ListXmlFile;

			this.outputPosition.Add (pathVisualObject);

			this.activeFilter = new List<PdfPathItem> ();
		}

		/// <summary>
		/// Stack of optional-content groups, one entry per open marked-content section above the
		/// inherited bottom entry.
		/// </summary>
		private Stack<PdfOptionalContentBase> reasonHeader;
		/// <summary>
		/// Helper for font and text-showing operators. HandleOperator reads the runs it produces
		/// from DeleteDomain.
		/// </summary>
		private LineList lockAvailable;
		/// <summary>
		/// Pending path items in user space, collected by path operators and consumed by painting
		/// or end-path operators.
		/// </summary>
		private List<PdfPathItem> activeFilter;
		/// <summary>
		/// Visual objects emitted by this parser, in content-stream order.
		/// </summary>
		private List<PdfVisualObject> outputPosition;
		/// <summary>
		/// Marked-content identifier in effect, -1 for none.
		/// </summary>
		private int childCaption;
		private int filterHandle;
	}
}

#pragma warning restore 1591
