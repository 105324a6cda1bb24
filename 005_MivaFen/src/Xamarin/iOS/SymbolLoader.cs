/*
 * Walks a PDF content stream one operator at a time and turns paths, images, shadings, text runs
 * and form XObjects into a flat list of visual objects. Each object carries a snapshot of the CTM,
 * clipping path, alpha and overprint settings, marked-content identifier and optional-content
 * group in force when it was painted. HandleOperator changes the graphics-state stack inherited
 * from PdfContentParser in place. It collects path segments in m_pathItems until a painting
 * operator turns them into a path object, and it passes font and show-text operators to a
 * TemplateSet whose glyphs it then wraps. Form XObjects are parsed by a nested SymbolLoader that
 * shares the same page container and ancestor set; its results are either grouped in one form
 * object or appended directly.
 */
namespace MivaFen.Xamarin.iOS
{
	using System;
	using System.Collections.Generic;
	using MivaFen;
	using MivaFen.Content;
	using MivaFen.Core;
	using MivaFen.Core.Cos;
	using MivaFen.Graphics;
	using MivaFen.Graphics.Operators;
	using MivaFen.Graphics.OptionalContent;
	using MivaFen.Imaging;

	/// <summary>
	/// Subclass of PdfContentParser whose override receives each decoded operator; the counters,
	/// stacks and lists below carry state from one operator to the next within a parse.
	/// </summary>
	internal class SymbolLoader : PdfContentParser
	{
		/// <summary>
		/// Optional-content stack: it is seeded with the group handed in by the caller, pushed by
		/// every begin-marked-content operator and popped by every end operator, so its top is the
		/// group stamped on each emitted object.
		/// </summary>
		private Stack<PdfOptionalContentBase> m_oct;
		/// <summary>
		/// Text handler that also receives the marked-content-with-properties, font and show-text
		/// operators; after a show-text operator its GlyphObjects are drained into text visual
		/// objects.
		/// </summary>
		private TemplateSet m_ts;
		/// <summary>
		/// Segments of the current path in untransformed user-space coordinates, collected since
		/// the last painting operator; painting methods replace it with a fresh list, while
		/// ClipPath leaves it for the operator that follows.
		/// </summary>
		private List<PdfPathItem> m_pathItems;
		/// <summary>
		/// Visual objects emitted so far, in content-stream order; PageObjects exposes this same
		/// list.
		/// </summary>
		private List<PdfVisualObject> m_results;
		/// <summary>
		/// Identifier stamped on emitted objects, where -1 means none; while it is -1 the first
		/// MCID seen is adopted, and it is reset to -1 when the nesting depth returns to zero.
		/// </summary>
		private int m_MarkedContentIdentifier;
		/// <summary>
		/// Depth of marked-content sections opened while an identifier is active; it tells when an
		/// end operator closes the identified section.
		/// </summary>
		private int m_isMarkedContent;

		/// <summary>
		/// Top-level entry point: starts from a new graphics state and a null optional-content
		/// group.
		/// </summary>
		internal SymbolLoader(PdfContentStreamContainer __PdfContentStreamContainer, int argMarkedContentIdentifier, byte[] argLanguage)
			: this(new PdfGraphicsState(), __PdfContentStreamContainer, argMarkedContentIdentifier, null, argLanguage)
		{
		}

		/// <summary>
		/// Full constructor, also used for nested form parsing. The TemplateSet gets the same
		/// container, state, identifier and language. The optional-content stack starts with argioc
		/// even when it is null, so CurrentOptionalContent returns that value until a
		/// marked-content operator pushes another.
		/// </summary>
		internal SymbolLoader(PdfGraphicsState argGraphicsState, PdfContentStreamContainer __PdfContentStreamContainer, int argMarkedContentIdentifier, PdfOptionalContentBase argioc, byte[] argLanguage)
			: base(__PdfContentStreamContainer, argGraphicsState, argLanguage)
		{
			this.m_results = new List<PdfVisualObject>();
			this.m_ts = new TemplateSet(__PdfContentStreamContainer, argGraphicsState, argMarkedContentIdentifier, argLanguage);
			this.m_pathItems = new List<PdfPathItem>();
			this.m_MarkedContentIdentifier = argMarkedContentIdentifier;
			this.m_isMarkedContent = 0;
			this.m_oct = new Stack<PdfOptionalContentBase>();
			this.m_oct.Push(argioc);
		}

		/// <summary>
		/// Top of the optional-content stack, or null once more end operators than begin operators
		/// have emptied it.
		/// </summary>
		internal PdfOptionalContentBase CurrentOptionalContent
		{
			get
			{
				PdfOptionalContentBase ioc = null;
				if (this.m_oct.Count > 0)
				{
					ioc = this.m_oct.Peek();
				}
				return ioc;
			}
		}

		/// <summary>
		/// Returns the live list, not a copy; a parent loader reads it by index after a nested
		/// parse.
		/// </summary>
		internal List<PdfVisualObject> PageObjects
		{
			get
			{
				return this.m_results;
			}
		}

		/// <summary>
		/// Dispatches one operator. Numeric operands are read starting at index 1 of
		/// doubleOperands, so each length check requires one more entry than the points read.
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			// Context is expected to be a PdfPageContainer: its PageDictionary is the resource
			// scope for every lookup below, and the form branch swaps it out for the duration of a
			// nested parse.
			PdfPageContainer container = this.Context as PdfPageContainer;
			this.m_ts.Context = container;
			// The top of the inherited stack is changed directly by the setters below, so changes
			// last until a RestoreGraphicsState pops it.
			PdfGraphicsState graphicsState = this.graphicsState.Peek();
			if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
			{
				// An optional-content group is resolved only when the tag operand is the name OC
				// and the second operand is a name; otherwise the current group is pushed again so
				// the matching end operator still pops exactly one entry.
				bool isocProperties = false;
				PdfOptionalContentBase oc = this.CurrentOptionalContent;
				if (objectOperands.Count > 0)
				{
					PdfCosName tagName = objectOperands[0] as PdfCosName;
					isocProperties = (tagName != null) && (tagName.Value == "OC");
				}
				if (objectOperands.Count > 1)
				{
					PdfCosDictionary props = objectOperands[1] as PdfCosDictionary;
					if (props != null)
					{
						// An MCID in an inline property dictionary is adopted only while no
						// identifier is active, so an outer identifier, including one passed in
						// from a parent form, wins over nested ones.
						int mcid = props.GetKeyValueAsInt(PdfNames.MCID, -1);
						if (mcid != -1 && this.m_MarkedContentIdentifier == -1)
						{
							this.m_MarkedContentIdentifier = mcid;
						}
					}
					PdfCosName oc_ref = objectOperands[1] as PdfCosName;
					if (oc_ref != null && isocProperties)
					{
						string ocresid = oc_ref.Value;
						oc = this.contentStreamContainer.GetPropertyResource(ocresid);
					}
				}
				// Depth counting starts only once an identifier is active. For example, a section
				// with MCID 5 sets the depth to 1, a nested plain BeginMarkedContent raises it to
				// 2, and two end operators bring it back to 0 and reset the identifier to -1.
				if (this.m_MarkedContentIdentifier != -1)
				{
					++this.m_isMarkedContent;
				}
				this.m_oct.Push(oc);
				this.m_ts.SetGraphicsState(graphicsState);
				this.m_ts.HandleOperator(op, doubleOperands, objectOperands, ancestors);
				return;
			}
			else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
			{
				// Plain marked content has no MCID, so it only deepens a section that is already
				// identified; the current group is pushed again to keep the stack balanced with
				// EndMarkedContent.
				if (this.m_isMarkedContent > 0)
				{
					++this.m_isMarkedContent;
				}
				this.m_oct.Push(this.CurrentOptionalContent);
				return;
			}
			else if (op == PdfContentStreamOperatorType.EndMarkedContent)
			{
				if (this.m_isMarkedContent > 0)
				{
					--this.m_isMarkedContent;
				}
				// This also runs when the depth was already zero, so an end operator outside any
				// counted section clears an identifier received through the constructor.
				if (this.m_isMarkedContent == 0)
				{
					this.m_MarkedContentIdentifier = -1;
				}
				// The guard keeps an unbalanced end operator from popping an empty stack.
				if (this.m_oct.Count > 0)
				{
					PdfOptionalContentBase oc = this.m_oct.Pop();
				}
			}
			else if (op == PdfContentStreamOperatorType.SaveGraphicsState)
			{
				// A new state filled from the current one becomes the new top, so later changes
				// leave the saved state underneath untouched.
				PdfGraphicsState clone = new PdfGraphicsState();
				clone.UpdateFromGraphicsState(graphicsState);
				this.graphicsState.Push(clone);
			}
			else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
			{
				// The bottom state is never popped, so an extra restore operator is ignored rather
				// than emptying the stack.
				if (this.graphicsState.Count > 1)
				{
					PdfGraphicsState pgs = this.graphicsState.Pop();
				}
			}
			else if (op == PdfContentStreamOperatorType.SetGraphicsState)
			{
				// A missing operand, or one that is not a name, leaves the state unchanged.
				PdfCosName resName = objectOperands.Count > 0 ? objectOperands[0] as PdfCosName : null;
				if (resName == null)
				{
					return;
				}
				// The reference name is recorded even when the ExtGState resource cannot be found.
				graphicsState.GraphicStateRef = resName.Value;
				PdfCosDictionary egsDictionary = PdfContentStreamContainer.FindResource((this.Context as PdfPageContainer).PageDictionary, PdfNames.ExtGState, resName) as PdfCosDictionary;
				if (egsDictionary != null)
				{
					// Each entry is read with the current value as its default, so keys absent
					// from the dictionary leave that setting unchanged.
					graphicsState.LineWidth = egsDictionary.GetKeyValueAsNumber(PdfNames.LW, graphicsState.LineWidth);
					// LC and LJ are read as numbers, truncated to int and cast to the enums.
					graphicsState.LineCap = (PdfLineCap)(int)egsDictionary.GetKeyValueAsNumber(PdfNames.LC, (int)graphicsState.LineCap);
					graphicsState.LineJoin = (PdfLineJoin)(int)egsDictionary.GetKeyValueAsNumber(PdfNames.LJ, (int)graphicsState.LineJoin);
					graphicsState.MiterLimit = egsDictionary.GetKeyValueAsNumber(PdfNames.ML, graphicsState.MiterLimit);
					graphicsState.FillAlpha = egsDictionary.GetKeyValueAsNumber(PdfNames.ca, graphicsState.FillAlpha);
					graphicsState.StrokeAlpha = egsDictionary.GetKeyValueAsNumber(PdfNames.CA, graphicsState.StrokeAlpha);
					graphicsState.FillOverprint = egsDictionary.GetKeyValueAsBool(PdfNames.op, graphicsState.FillOverprint);
					graphicsState.StrokeOverprint = egsDictionary.GetKeyValueAsBool(PdfNames.OP, graphicsState.StrokeOverprint);
					graphicsState.OverprintMode = egsDictionary.GetKeyValueAsInt(PdfNames.OPM, graphicsState.OverprintMode);
					// The string's first character is dropped before a case-insensitive
					// Enum.Parse; any exception is swallowed, and BlendMode then keeps its
					// previous value.
					try
					{
						string bm = egsDictionary.GetKeyValueAsString(PdfNames.BM, "Normal");
						graphicsState.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), bm.Substring(1), true);
					}
					catch
					{
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
			{
				this.HandleConcatenateMatrix(graphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineWidth)
			{
				this.HandleSetLineWidth(graphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineCap)
			{
				this.HandleSetLineCap(graphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineJoin)
			{
				this.HandleSetLineJoin(graphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineDashPattern)
			{
				this.HandleSetLineDashPattern(graphicsState, doubleOperands, objectOperands);
			}
			else if (op == PdfContentStreamOperatorType.MoveTo || op == PdfContentStreamOperatorType.LineTo)
			{
				// Path operators store raw user-space points; they are mapped through the CTM when
				// the path is painted, using the CTM current at that moment.
				if (doubleOperands == null || doubleOperands.Length < 3)
				{
					return;
				}
				// MoveTo and LineTo share one branch and differ only in item type; each carries
				// one point.
				PdfPathItem item = new PdfPathItem(op == PdfContentStreamOperatorType.MoveTo ? PdfPathItemType.MoveTo : PdfPathItemType.LineTo);
				item.Points = new PdfPoint[] { new PdfPoint(doubleOperands[1], doubleOperands[2]) };
				this.m_pathItems.Add(item);
			}
			else if (op == PdfContentStreamOperatorType.CCurveTo)
			{
				if (doubleOperands == null || doubleOperands.Length < 7)
				{
					return;
				}
				PdfPathItem item = new PdfPathItem(PdfPathItemType.CCurveTo);
				// Two control points followed by the end point, in operand order.
				item.Points = new PdfPoint[] { new PdfPoint(doubleOperands[1], doubleOperands[2]), new PdfPoint(doubleOperands[3], doubleOperands[4]), new PdfPoint(doubleOperands[5], doubleOperands[6]) };
				this.m_pathItems.Add(item);
			}
			else if (op == PdfContentStreamOperatorType.VCurveTo || op == PdfContentStreamOperatorType.YCurveTo)
			{
				if (doubleOperands == null || doubleOperands.Length < 5)
				{
					return;
				}
				// The shorthand curves carry two points; which control point is implied is left to
				// the item type.
				PdfPathItem item = new PdfPathItem(op == PdfContentStreamOperatorType.VCurveTo ? PdfPathItemType.VCurveTo : PdfPathItemType.YCurveTo);
				item.Points = new PdfPoint[] { new PdfPoint(doubleOperands[1], doubleOperands[2]), new PdfPoint(doubleOperands[3], doubleOperands[4]) };
				this.m_pathItems.Add(item);
			}
			else if (op == PdfContentStreamOperatorType.Rectangle)
			{
				if (doubleOperands == null || doubleOperands.Length < 5)
				{
					return;
				}
				PdfPathItem item = new PdfPathItem(PdfPathItemType.Rectangle);
				// Stored as two corners, the origin and the origin plus the size; for x 10, y 20,
				// width 30 and height 40 the points are (10,20) and (40,60).
				item.Points = new PdfPoint[] { new PdfPoint(doubleOperands[1], doubleOperands[2]), new PdfPoint(doubleOperands[1] + doubleOperands[3], doubleOperands[2] + doubleOperands[4]) };
				this.m_pathItems.Add(item);
			}
			else if (op == PdfContentStreamOperatorType.CloseSubpath)
			{
				PdfPathItem item = new PdfPathItem(PdfPathItemType.CloseSubpath);
				this.m_pathItems.Add(item);
			}
			else if (op == PdfContentStreamOperatorType.Stroke)
			{
				this.StrokePath(graphicsState);
			}
			else if (op == PdfContentStreamOperatorType.CloseStroke)
			{
				// Closing variants append a CloseSubpath item before painting, so the emitted path
				// ends with it.
				PdfPathItem item = new PdfPathItem(PdfPathItemType.CloseSubpath);
				this.m_pathItems.Add(item);
				this.StrokePath(graphicsState);
			}
			else if (op == PdfContentStreamOperatorType.FillNonZero || op == PdfContentStreamOperatorType.FillNonZero2 || op == PdfContentStreamOperatorType.FillOddEven)
			{
				// All three fill operators go to FillPath, which chooses the fill rule from op.
				this.FillPath(graphicsState, op);
			}
			else if (op == PdfContentStreamOperatorType.FillNonZeroStroke || op == PdfContentStreamOperatorType.FillEvenOddStroke)
			{
				this.FillStrokePath(graphicsState, op);
			}
			else if (op == PdfContentStreamOperatorType.CloseFillNonZeroStroke || op == PdfContentStreamOperatorType.CloseFillEvenOddStroke)
			{
				PdfPathItem item = new PdfPathItem(PdfPathItemType.CloseSubpath);
				this.m_pathItems.Add(item);
				this.FillStrokePath(graphicsState, op);
			}
			else if (op == PdfContentStreamOperatorType.EndPath)
			{
				this.EndPath(graphicsState);
			}
			else if (op == PdfContentStreamOperatorType.SetClipNonZero || op == PdfContentStreamOperatorType.SetClipEvenOdd)
			{
				// Clipping does not consume the path; the following EndPath or painting operator
				// sees the same items.
				this.ClipPath(graphicsState, op);
			}
			else if (op == PdfContentStreamOperatorType.DisplayXObject)
			{
				// If the operand is missing or is not a name, nothing is drawn.
				PdfCosName xobjResName = objectOperands.Count > 0 ? objectOperands[0] as PdfCosName : null;
				if (xobjResName == null)
				{
					return;
				}
				PdfCosObject xObject = PdfContentStreamContainer.FindResource(container.PageDictionary, PdfNames.XObject, xobjResName);
				PdfCosStream xObjectStream = xObject as PdfCosStream;
				// Resources that are not streams, and streams whose subtype is neither /Image nor
				// /Form, add nothing.
				if (xObjectStream != null)
				{
					string subtypeName = xObjectStream.GetKeyValueAsName(PdfNames.Subtype, string.Empty);
					if (subtypeName == "/Image")
					{
						// Pixel data is decoded here only when the container reports CapExceeded;
						// otherwise an empty PdfVisualImage carries just the metadata set below.
						PdfVisualImage imageObject = container.CapExceeded ? PdfImageDecoder.Decode(xObjectStream, false, true, false, null) : new PdfVisualImage();
						imageObject.CosStream = xObjectStream;
						imageObject.ImageID = xobjResName.Value;
						// An image fills the unit square of its own space, so mapping the four
						// unit corners through the CTM gives its placement. With CTM [200 0 0 100
						// 50 60] the corners become (50,60), (250,60), (250,160) and (50,160).
						PdfPoint[] points = new PdfPoint[] { new PdfPoint(0, 0), new PdfPoint(1, 0), new PdfPoint(1, 1), new PdfPoint(0, 1) };
						graphicsState.CTM.TransformPoints(points);
						imageObject.ImageCorners = points;
						imageObject.Width = xObjectStream.GetKeyValueAsInt(PdfNames.Width, 0);
						imageObject.Height = xObjectStream.GetKeyValueAsInt(PdfNames.Height, 0);
						// Resolution is pixels per 72 units of display size; for example, width
						// 300 over display width 150 gives 144. A zero display size skips the
						// division.
						if (imageObject.DisplayWidth != 0)
						{
							imageObject.DpiX = imageObject.Width * 72 / imageObject.DisplayWidth;
						}
						if (imageObject.DisplayHeight != 0)
						{
							imageObject.DpiY = imageObject.Height * 72 / imageObject.DisplayHeight;
						}
						imageObject.BitsPerComponent = xObjectStream.GetKeyValueAsInt(PdfNames.BitsPerComponent, 0);
						// The color space is set only when the stream has a ColorSpace entry.
						if (xObjectStream[PdfNames.ColorSpace] != null)
						{
							imageObject.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(xObjectStream[PdfNames.ColorSpace]);
						}
						PdfVisualObject visualObject = new PdfImageVisualObject(imageObject, this.contentStreamContainer);
						visualObject.CTM = new PdfMatrix(graphicsState.CTM);
						visualObject.GraphicsState = new PdfVisualObjectGraphicsState();
						visualObject.GraphicsState.ClippingPath = graphicsState.ClippingPath;
						visualObject.GraphicsState.FillAlpha = graphicsState.FillAlpha;
						visualObject.GraphicsState.StrokeAlpha = graphicsState.StrokeAlpha;
						visualObject.GraphicsState.FillOverprint = graphicsState.FillOverprint;
						visualObject.GraphicsState.StrokeOverprint = graphicsState.StrokeOverprint;
						visualObject.GraphicsState.OverprintMode = graphicsState.OverprintMode;
						visualObject.GraphicsState.GraphicStateRef = graphicsState.GraphicStateRef;
						visualObject.MarkedContentIdentifier = this.m_MarkedContentIdentifier;
						visualObject.OptionalContentGroup = this.CurrentOptionalContent;
						this.m_results.Add(visualObject);
					}
					else if (subtypeName == "/Form")
					{
						PdfCosStream formXObject = xObjectStream;
						// The ancestors set holds the forms currently open on this nesting path;
						// drawing one of them again would recurse without end, so it is skipped.
						if (ancestors.Contains(formXObject))
						{
							return;
						}
						else
						{
							ancestors.Add(formXObject);
							// The form's Matrix is multiplied into the CTM of the state returned
							// by PdfGraphicsState.Create; both the nested parse and the corner
							// calculation below use that state.
							PdfCosArray lap = formXObject[PdfNames.Matrix] as PdfCosArray;
							if (lap != null)
							{
								PdfMatrix m = new PdfMatrix(lap.ToDoubleArray());
								graphicsState = PdfGraphicsState.Create(graphicsState);
								graphicsState.CTM.Multiply(m);
							}
							// The nested loader inherits the current identifier and
							// optional-content group, so objects inside the form are tagged as if
							// they appeared here; this.workBuffer is passed as its language
							// argument.
							SymbolLoader handler = new SymbolLoader(graphicsState, new PdfFormXObject(formXObject), this.m_MarkedContentIdentifier, this.CurrentOptionalContent, this.workBuffer);
							// For the nested parse the form becomes the container's
							// PageDictionary, so resource lookups inside it use the form's
							// dictionary, and its Parent entry points to the outer dictionary.
							// Once parsing returns, Parent is set to null and PageDictionary is
							// restored.
							formXObject[PdfNames.Parent] = container.PageDictionary;
							PdfCosDictionary parent = container.PageDictionary;
							container.PageDictionary = formXObject;
							handler.Context = container;
							handler.ParseContent(formXObject.DecodedStream, true, true, ancestors);
							formXObject[PdfNames.Parent] = null;
							container.PageDictionary = parent;
							// Removing the form after its parse lets the same form be drawn again
							// elsewhere on the page, as long as it is not nested inside itself.
							bool r = ancestors.Remove(formXObject);
							// When Complete is set, the form's objects are grouped under one form
							// object; otherwise they are appended flat to this loader's results.
							if (container.Complete)
							{
								PdfPoint[] formXObjectCorners = null;
								double minX = 0;
								double minY = 0;
								double maxX = 0;
								double maxY = 0;
								// Without a BBox the corners stay null and the width and height
								// are 0. With BBox [100 50 0 0], the min/max ordering gives
								// corners from (0,0) to (100,50), so Width is 100 and Height is
								// 50.
								PdfCosArray bbox = formXObject[PdfNames.BBox] as PdfCosArray;
								if (bbox != null)
								{
									double[] b = bbox.ToDoubleArray();
									minX = Math.Min(b[0], b[2]);
									minY = Math.Min(b[1], b[3]);
									maxX = Math.Max(b[0], b[2]);
									maxY = Math.Max(b[1], b[3]);
									formXObjectCorners = new PdfPoint[] { new PdfPoint(minX, minY), new PdfPoint(maxX, minY), new PdfPoint(maxX, maxY), new PdfPoint(minX, maxY) };
									graphicsState.CTM.TransformPoints(formXObjectCorners);
								}
								// The children are copied into a new list, so the collection does
								// not hold the nested loader's own list.
								List<PdfVisualObject> fxos = new List<PdfVisualObject>();
								for (int i = 0; i < handler.PageObjects.Count; i++)
								{
									fxos.Add(handler.PageObjects[i]);
								}
								PdfFormXObjectVisualObject fxo = new PdfFormXObjectVisualObject(contentStreamContainer);
								fxo.FormXObjectID = xobjResName.Value;
								fxo.VisualObjects = new PdfVisualObjectCollection(fxos);
								fxo.CTM = new PdfMatrix(graphicsState.CTM);
								fxo.GraphicsState = new PdfVisualObjectGraphicsState();
								fxo.GraphicsState.FillAlpha = graphicsState.FillAlpha;
								fxo.GraphicsState.StrokeAlpha = graphicsState.StrokeAlpha;
								fxo.GraphicsState.ClippingPath = graphicsState.ClippingPath;
								fxo.GraphicsState.FillOverprint = graphicsState.FillOverprint;
								fxo.GraphicsState.StrokeOverprint = graphicsState.StrokeOverprint;
								fxo.GraphicsState.OverprintMode = graphicsState.OverprintMode;
								fxo.GraphicsState.GraphicStateRef = graphicsState.GraphicStateRef;
								fxo.FormXObjectCorners = formXObjectCorners;
								fxo.Width = maxX - minX;
								fxo.Height = maxY - minY;
								// A transparency group is attached only when the form has a Group
								// dictionary.
								PdfCosDictionary transparencyGroupCosDictionary = formXObject[PdfNames.Group] as PdfCosDictionary;
								if (transparencyGroupCosDictionary != null)
								{
									fxo.TransparencyGroup = PdfGroupXObject.CreateFromCosDictionary(transparencyGroupCosDictionary);
								}
								fxo.MarkedContentIdentifier = this.m_MarkedContentIdentifier;
								fxo.OptionalContentGroup = this.CurrentOptionalContent;
								this.m_results.Add(fxo);
							}
							else
							{
								// In flat mode, children keep the CTM, identifier and group they
								// received in the nested parse.
								for (int i = 0; i < handler.PageObjects.Count; i++)
								{
									this.m_results.Add(handler.PageObjects[i]);
								}
							}
						}
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginImage)
			{
				// The inline image dictionary is decoded from the parser's work buffer.
				PdfCosDictionary inlineImageDict = this.inlineDictionaryDecoder.Decode(this.workBuffer, 0, 0);
				PdfVisualImage imageObject = new PdfVisualImage();
				imageObject.ImageID = null;
				PdfPoint[] points = new PdfPoint[] { new PdfPoint(0, 0), new PdfPoint(1, 0), new PdfPoint(1, 1), new PdfPoint(0, 1) };
				graphicsState.CTM.TransformPoints(points);
				imageObject.ImageCorners = points;
				// Inline images may use abbreviated keys, so W and H are tried when Width and
				// Height give 0.
				imageObject.Width = inlineImageDict.GetKeyValueAsInt(PdfNames.Width, 0);
				if (imageObject.Width == 0)
				{
					imageObject.Width = inlineImageDict.GetKeyValueAsInt(PdfNames.W, 0);
				}
				imageObject.Height = inlineImageDict.GetKeyValueAsInt(PdfNames.Height, 0);
				if (imageObject.Height == 0)
				{
					imageObject.Height = inlineImageDict.GetKeyValueAsInt(PdfNames.H, 0);
				}
				if (imageObject.DisplayWidth != 0)
				{
					imageObject.DpiX = imageObject.Width * 72 / imageObject.DisplayWidth;
				}
				if (imageObject.DisplayHeight != 0)
				{
					imageObject.DpiY = imageObject.Height * 72 / imageObject.DisplayHeight;
				}
				// The decoded stream, color space and bit depth are copied only when
				// HandleInlineImage returns an image; otherwise the object keeps only its size and
				// placement.
				PdfVisualImage inlineImage = this.HandleInlineImage(new PdfContentStreamContainer(container.PageDictionary as PdfCosDictionaryContainer), inlineImageDict, container.CapExceeded, null);
				if (inlineImage != null)
				{
					imageObject.ImageStream = inlineImage.ImageStream;
					imageObject.ColorSpace = inlineImage.ColorSpace;
					imageObject.BitsPerComponent = inlineImage.BitsPerComponent;
				}
				PdfVisualObject visualObject = new PdfImageVisualObject(imageObject, this.contentStreamContainer);
				visualObject.CTM = new PdfMatrix(graphicsState.CTM);
				visualObject.GraphicsState = new PdfVisualObjectGraphicsState();
				visualObject.GraphicsState.ClippingPath = graphicsState.ClippingPath;
				visualObject.GraphicsState.FillAlpha = graphicsState.FillAlpha;
				visualObject.GraphicsState.StrokeAlpha = graphicsState.StrokeAlpha;
				visualObject.GraphicsState.FillOverprint = graphicsState.FillOverprint;
				visualObject.GraphicsState.StrokeOverprint = graphicsState.StrokeOverprint;
				visualObject.GraphicsState.OverprintMode = graphicsState.OverprintMode;
				visualObject.GraphicsState.GraphicStateRef = graphicsState.GraphicStateRef;
				visualObject.MarkedContentIdentifier = this.m_MarkedContentIdentifier;
				visualObject.OptionalContentGroup = this.CurrentOptionalContent;
				this.m_results.Add(visualObject);
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
			{
				if (objectOperands.Count > 0)
				{
					// The color space name is resolved against the current PageDictionary, which
					// is the form's dictionary during a nested parse.
					this.HandleSetStrokeColorSpace(graphicsState, container.PageDictionary, objectOperands[0] as PdfCosName);
				}
			}
			else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
			{
				if (objectOperands.Count > 0)
				{
					this.HandleSetFillColorSpace(graphicsState, container.PageDictionary, objectOperands[0] as PdfCosName);
				}
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColor)
			{
				this.HandleSetStrokeColor(graphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColorN)
			{
				// Numeric components are applied first; a name operand then selects a pattern, but
				// only when the stroke color space is already Pattern.
				this.HandleSetStrokeColor(graphicsState, doubleOperands);
				if (objectOperands.Count > 0)
				{
					if (graphicsState.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
					{
						PdfPattern pattern = null;
						PdfCosName patternResName = objectOperands[0] as PdfCosName;
						// A missing pattern resource still installs a pattern color space, built
						// with a null pattern, and records the resource name as its ID.
						PdfCosDictionary patternDictionary = PdfContentStreamContainer.FindResource((this.Context as PdfPageContainer).PageDictionary, PdfNames.Pattern, patternResName) as PdfCosDictionary;
						if (patternDictionary != null)
						{
							pattern = PdfPattern.CreateFromCosDictionary(patternDictionary);
						}
						graphicsState.StrokePatternColorID = patternResName.Value;
						graphicsState.StrokeColorSpace = new PdfPatternColorSpace(pattern);
						graphicsState.StrokeColorSpace.ContainerID = patternResName.Value;
						return;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.SetFillColor)
			{
				this.HandleSetFillColor(graphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetFillColorN)
			{
				// Same flow as the stroke variant, applied to the fill color space and fill
				// pattern ID.
				this.HandleSetFillColor(graphicsState, doubleOperands);
				if (objectOperands.Count > 0)
				{
					if (graphicsState.FillColorSpace.Type == PdfColorSpaceType.Pattern)
					{
						PdfPattern pattern = null;
						PdfCosName patternResName = objectOperands[0] as PdfCosName;
						PdfCosDictionary patternDictionary = PdfContentStreamContainer.FindResource((this.Context as PdfPageContainer).PageDictionary, PdfNames.Pattern, patternResName) as PdfCosDictionary;
						if (patternDictionary != null)
						{
							pattern = PdfPattern.CreateFromCosDictionary(patternDictionary);
						}
						graphicsState.FillPatternColorID = patternResName.Value;
						graphicsState.FillColorSpace = new PdfPatternColorSpace(pattern);
						graphicsState.FillColorSpace.ContainerID = patternResName.Value;
						return;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.SetRgbStroke)
			{
				this.HandleSetRgbStroke(graphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetRgbFill)
			{
				this.HandleSetRgbFill(graphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetCmykStroke)
			{
				this.HandleSetCmykStroke(graphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetCmykFill)
			{
				this.HandleSetCmykFill(graphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetGrayStroke)
			{
				this.HandleSetGrayStroke(graphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetGrayFill)
			{
				this.HandleSetGrayFill(graphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetShading)
			{
				// Each shading operator produces one object; an unresolved resource adds nothing.
				if (objectOperands.Count > 0)
				{
					PdfCosName shadingResName = objectOperands[0] as PdfCosName;
					PdfCosDictionaryContainer shadingContainer = PdfContentStreamContainer.FindResource(container.PageDictionary, PdfNames.Shading, shadingResName) as PdfCosDictionaryContainer;
					if (shadingContainer != null)
					{
						PdfShading shading = PdfShading.CreateFromCosDictionary(shadingContainer);
						PdfShadingVisualObject visualObject = new PdfShadingVisualObject(contentStreamContainer);
						visualObject.Shading = shading;
						visualObject.ShadingID = shadingResName.Value;
						visualObject.CTM = new PdfMatrix(graphicsState.CTM);
						visualObject.GraphicsState = new PdfVisualObjectGraphicsState();
						visualObject.GraphicsState.ClippingPath = graphicsState.ClippingPath;
						visualObject.GraphicsState.FillAlpha = graphicsState.FillAlpha;
						visualObject.GraphicsState.StrokeAlpha = graphicsState.StrokeAlpha;
						visualObject.GraphicsState.FillOverprint = graphicsState.FillOverprint;
						visualObject.GraphicsState.StrokeOverprint = graphicsState.StrokeOverprint;
						visualObject.GraphicsState.OverprintMode = graphicsState.OverprintMode;
						visualObject.GraphicsState.GraphicStateRef = graphicsState.GraphicStateRef;
						visualObject.MarkedContentIdentifier = this.m_MarkedContentIdentifier;
						visualObject.OptionalContentGroup = this.CurrentOptionalContent;
						this.m_results.Add(visualObject);
						return;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginText)
			{
				this.HandleBeginText(graphicsState);
			}
			else if (op == PdfContentStreamOperatorType.SetTextMatrix)
			{
				this.HandleSetTextMatrix(graphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.MoveTextPosition)
			{
				this.HandleMoveTextPosition(graphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
			{
				this.HandleMoveTextPositionSetLeading(graphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.MoveStartNextTextLine)
			{
				this.HandleMoveStartNextTextLine(graphicsState);
			}
			else if (op == PdfContentStreamOperatorType.SetCharacterSpacing)
			{
				this.HandleSetCharacterSpacing(graphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetWordSpacing)
			{
				this.HandleSetWordSpacing(graphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetTextHorizontalScaling)
			{
				this.HandleSetTextHorizontalScaling(graphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetTextLeading)
			{
				this.HandleSetTextLeading(graphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetTextRendering)
			{
				this.HandleSetTextRendering(graphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetTextRise)
			{
				this.HandleSetTextRise(graphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
			{
				// Font selection is handled by the TemplateSet with the current state; the
				// show-text branch below depends on it.
				this.m_ts.SetGraphicsState(graphicsState);
				this.m_ts.HandleOperator(op, doubleOperands, objectOperands, ancestors);
			}
			else if (op == PdfContentStreamOperatorType.ShowText ||
				op == PdfContentStreamOperatorType.ShowText2 ||
				op == PdfContentStreamOperatorType.ShowText3 ||
				op == PdfContentStreamOperatorType.ShowText4)
			{
				this.m_ts.SetGraphicsState(graphicsState);
				this.m_ts.HandleOperator(op, doubleOperands, objectOperands, ancestors);
				// Each glyph object becomes a text object that snapshots the CTM, text matrix,
				// text parameters and font as they stand at this operator.
				for (int i = 0; i < this.m_ts.GlyphObjects.Count; i++)
				{
					PdfTextVisualObject visualObject = new PdfTextVisualObject(this.m_ts.GlyphObjects[i], this.contentStreamContainer);
					visualObject.RenderingMode = graphicsState.TextRenderingMode;
					visualObject.CTM = new PdfMatrix(graphicsState.CTM);
					visualObject.TextMatrix = new PdfMatrix(graphicsState.Tm);
					visualObject.GraphicsState = new PdfVisualObjectGraphicsState();
					visualObject.GraphicsState.ClippingPath = graphicsState.ClippingPath;
					visualObject.GraphicsState.FillAlpha = graphicsState.FillAlpha;
					visualObject.GraphicsState.StrokeAlpha = graphicsState.StrokeAlpha;
					visualObject.GraphicsState.FillOverprint = graphicsState.FillOverprint;
					visualObject.GraphicsState.StrokeOverprint = graphicsState.StrokeOverprint;
					visualObject.GraphicsState.OverprintMode = graphicsState.OverprintMode;
					visualObject.GraphicsState.GraphicStateRef = graphicsState.GraphicStateRef;
					visualObject.CharacterSpacing = graphicsState.CharacterSpacing;
					visualObject.WordSpacing = graphicsState.WordSpacing;
					visualObject.HorizontalScaling = graphicsState.HorizontalScaling;
					visualObject.TextLeading = graphicsState.TextLeading;
					visualObject.TextRise = graphicsState.TextRise;
					visualObject.FontDictionary = graphicsState.FontDictionary;
					visualObject.FontDictionaryID = graphicsState.FontDictionaryID;
					visualObject.MarkedContentIdentifier = this.m_MarkedContentIdentifier;
					visualObject.OptionalContentGroup = this.CurrentOptionalContent;
					this.m_results.Add(visualObject);
				}
				// Clearing stops the next show-text operator from emitting these glyphs again.
				this.m_ts.GlyphObjects.Clear();
			}
		}

		/// <summary>
		/// Builds the pen from the stroke state: a pattern pen when the stroke space is Pattern and
		/// a solid pen otherwise, then copies cap, join, dash array and dash phase.
		/// </summary>
		private void HandleStroke(PdfGraphicsState graphicsState, PdfPathVisualObject pathVisualObject)
		{
			if (graphicsState.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
			{
				pathVisualObject.Pen = new PdfPatternPen(graphicsState.StrokeColorSpace.CreateColor(graphicsState.StrokeColor) as PdfPatternColor, graphicsState.LineWidth);
			}
			else
			{
				pathVisualObject.Pen = new PdfPen(graphicsState.StrokeColorSpace.CreateColor(graphicsState.StrokeColor), graphicsState.LineWidth);
			}
			pathVisualObject.Pen.LineCap = graphicsState.LineCap;
			pathVisualObject.Pen.LineJoin = graphicsState.LineJoin;
			pathVisualObject.Pen.DashPattern = graphicsState.DashPattern;
			pathVisualObject.Pen.DashOffset = graphicsState.DashPhase;
		}

		/// <summary>
		/// Returns copies of the pending items, made with the PdfPathItem copy constructor, with
		/// each point replaced by its CTM-mapped value; items without points, such as CloseSubpath,
		/// are copied as they are.
		/// </summary>
		private List<PdfPathItem> TransformPoints(PdfGraphicsState graphicsState)
		{
			List<PdfPathItem> l = new List<PdfPathItem>();
			for (int i = 0; i < this.m_pathItems.Count; i++)
			{
				PdfPathItem item = new PdfPathItem(this.m_pathItems[i]);
				if (item.Points != null)
				{
					for (int j = 0; j < item.Points.Length; j++)
					{
						item.Points[j] = graphicsState.CTM.TransformPoint(item.Points[j]);
					}
				}
				l.Add(item);
			}
			return l;
		}

		/// <summary>
		/// Stroke-only object: it gets a pen but no brush, and then the pending path is started
		/// afresh.
		/// </summary>
		private void StrokePath(PdfGraphicsState graphicsState)
		{
			List<PdfPathItem> l = this.TransformPoints(graphicsState);
			PdfPathVisualObject pathVisualObject = new PdfPathVisualObject(this.contentStreamContainer);
			pathVisualObject.PathItems = new PdfPathItemCollection(l);
			this.HandleStroke(graphicsState, pathVisualObject);
			pathVisualObject.CTM = new PdfMatrix(graphicsState.CTM);
			pathVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
			pathVisualObject.GraphicsState.ClippingPath = graphicsState.ClippingPath;
			pathVisualObject.GraphicsState.FillAlpha = graphicsState.FillAlpha;
			pathVisualObject.GraphicsState.StrokeAlpha = graphicsState.StrokeAlpha;
			pathVisualObject.GraphicsState.FillOverprint = graphicsState.FillOverprint;
			pathVisualObject.GraphicsState.StrokeOverprint = graphicsState.StrokeOverprint;
			pathVisualObject.GraphicsState.OverprintMode = graphicsState.OverprintMode;
			pathVisualObject.GraphicsState.GraphicStateRef = graphicsState.GraphicStateRef;
			pathVisualObject.MarkedContentIdentifier = this.m_MarkedContentIdentifier;
			pathVisualObject.OptionalContentGroup = this.CurrentOptionalContent;
			this.m_results.Add(pathVisualObject);
			// A painting operator ends the current path, so the next path operator starts a new
			// one.
			this.m_pathItems = new List<PdfPathItem>();
		}

		private void FillPath(PdfGraphicsState graphicsState, PdfContentStreamOperatorType op)
		{
			List<PdfPathItem> l = this.TransformPoints(graphicsState);
			PdfPathVisualObject pathVisualObject = new PdfPathVisualObject(this.contentStreamContainer);
			pathVisualObject.PathItems = new PdfPathItemCollection(l);
			// Only FillOddEven selects EvenOdd; FillNonZero and FillNonZero2 both use NonZero.
			pathVisualObject.FillMode = op == PdfContentStreamOperatorType.FillOddEven ? PdfFillMode.EvenOdd : PdfFillMode.NonZero;
			if (graphicsState.FillColorSpace.Type == PdfColorSpaceType.Pattern)
			{
				pathVisualObject.Brush = new PdfPatternBrush(graphicsState.FillColorSpace.CreateColor(graphicsState.FillColor) as PdfPatternColor);
			}
			else
			{
				pathVisualObject.Brush = new PdfBrush(graphicsState.FillColorSpace.CreateColor(graphicsState.FillColor));
			}
			pathVisualObject.CTM = new PdfMatrix(graphicsState.CTM);
			pathVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
			pathVisualObject.GraphicsState.ClippingPath = graphicsState.ClippingPath;
			pathVisualObject.GraphicsState.FillAlpha = graphicsState.FillAlpha;
			pathVisualObject.GraphicsState.StrokeAlpha = graphicsState.StrokeAlpha;
			pathVisualObject.GraphicsState.FillOverprint = graphicsState.FillOverprint;
			pathVisualObject.GraphicsState.StrokeOverprint = graphicsState.StrokeOverprint;
			pathVisualObject.GraphicsState.OverprintMode = graphicsState.OverprintMode;
			pathVisualObject.GraphicsState.GraphicStateRef = graphicsState.GraphicStateRef;
			pathVisualObject.MarkedContentIdentifier = this.m_MarkedContentIdentifier;
			pathVisualObject.OptionalContentGroup = this.CurrentOptionalContent;
			this.m_results.Add(pathVisualObject);
			this.m_pathItems = new List<PdfPathItem>();
		}

		private void FillStrokePath(PdfGraphicsState graphicsState, PdfContentStreamOperatorType op)
		{
			List<PdfPathItem> l = this.TransformPoints(graphicsState);
			PdfPathVisualObject pathVisualObject = new PdfPathVisualObject(this.contentStreamContainer);
			pathVisualObject.PathItems = new PdfPathItemCollection(l);
			// EvenOdd is chosen only when op is FillEvenOddStroke; every other op reaching here
			// gives NonZero.
			pathVisualObject.FillMode = op == PdfContentStreamOperatorType.FillEvenOddStroke ? PdfFillMode.EvenOdd : PdfFillMode.NonZero;
			// The pen is set first and the brush after, so the object carries both.
			this.HandleStroke(graphicsState, pathVisualObject);
			if (graphicsState.FillColorSpace.Type == PdfColorSpaceType.Pattern)
			{
				pathVisualObject.Brush = new PdfPatternBrush(graphicsState.FillColorSpace.CreateColor(graphicsState.FillColor) as PdfPatternColor);
			}
			else
			{
				pathVisualObject.Brush = new PdfBrush(graphicsState.FillColorSpace.CreateColor(graphicsState.FillColor));
			}
			pathVisualObject.CTM = new PdfMatrix(graphicsState.CTM);
			pathVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
			pathVisualObject.GraphicsState.ClippingPath = graphicsState.ClippingPath;
			pathVisualObject.GraphicsState.FillAlpha = graphicsState.FillAlpha;
			pathVisualObject.GraphicsState.StrokeAlpha = graphicsState.StrokeAlpha;
			pathVisualObject.GraphicsState.FillOverprint = graphicsState.FillOverprint;
			pathVisualObject.GraphicsState.StrokeOverprint = graphicsState.StrokeOverprint;
			pathVisualObject.GraphicsState.OverprintMode = graphicsState.OverprintMode;
			pathVisualObject.GraphicsState.GraphicStateRef = graphicsState.GraphicStateRef;
			pathVisualObject.MarkedContentIdentifier = this.m_MarkedContentIdentifier;
			pathVisualObject.OptionalContentGroup = this.CurrentOptionalContent;
			this.m_results.Add(pathVisualObject);
			this.m_pathItems = new List<PdfPathItem>();
		}

		private void ClipPath(PdfGraphicsState graphicsState, PdfContentStreamOperatorType op)
		{
			List<PdfPathItem> l = this.TransformPoints(graphicsState);
			PdfPathVisualObject pathVisualObject = new PdfPathVisualObject(this.contentStreamContainer);
			pathVisualObject.PathItems = new PdfPathItemCollection(l);
			// The clip object stores its own fill rule and is flagged with IsClippingPath; its
			// GraphicsState still refers to the clip that was active before it.
			pathVisualObject.FillMode = op == PdfContentStreamOperatorType.SetClipEvenOdd ? PdfFillMode.EvenOdd : PdfFillMode.NonZero;
			pathVisualObject.IsClippingPath = true;
			pathVisualObject.CTM = new PdfMatrix(graphicsState.CTM);
			pathVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
			pathVisualObject.GraphicsState.ClippingPath = graphicsState.ClippingPath;
			pathVisualObject.GraphicsState.FillAlpha = graphicsState.FillAlpha;
			pathVisualObject.GraphicsState.StrokeAlpha = graphicsState.StrokeAlpha;
			pathVisualObject.GraphicsState.FillOverprint = graphicsState.FillOverprint;
			pathVisualObject.GraphicsState.StrokeOverprint = graphicsState.StrokeOverprint;
			pathVisualObject.GraphicsState.OverprintMode = graphicsState.OverprintMode;
			pathVisualObject.GraphicsState.GraphicStateRef = graphicsState.GraphicStateRef;
			pathVisualObject.MarkedContentIdentifier = this.m_MarkedContentIdentifier;
			pathVisualObject.OptionalContentGroup = this.CurrentOptionalContent;
			this.m_results.Add(pathVisualObject);
			// Objects emitted from now on refer to this path as their clip, until a restore pops
			// this state and exposes the older clip beneath it.
			graphicsState.ClippingPath = pathVisualObject;
		}

		private void EndPath(PdfGraphicsState graphicsState)
		{
			// With an empty path there is nothing to end.
			if (this.m_pathItems.Count == 0)
			{
				return;
			}
			PdfPathVisualObject pathVisualObject = null;
			// A path just used for clipping was already emitted as a clip object, so end-path only
			// discards the segments; the check looks at the last result, whatever produced it.
			if (this.m_results.Count > 0)
			{
				pathVisualObject = this.m_results[this.m_results.Count - 1] as PdfPathVisualObject;
				if (pathVisualObject != null && pathVisualObject.IsClippingPath)
				{
					//current path used for clipping path don't create path visual object
					this.m_pathItems = new List<PdfPathItem>();
					return;
				}
			}
			// Otherwise the path is emitted with neither pen nor brush and then cleared.
			List<PdfPathItem> l = this.TransformPoints(graphicsState);
			pathVisualObject = new PdfPathVisualObject(this.contentStreamContainer);
			pathVisualObject.PathItems = new PdfPathItemCollection(l);
			pathVisualObject.CTM = new PdfMatrix(graphicsState.CTM);
			pathVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
			pathVisualObject.GraphicsState.ClippingPath = graphicsState.ClippingPath;
			pathVisualObject.GraphicsState.FillAlpha = graphicsState.FillAlpha;
			pathVisualObject.GraphicsState.StrokeAlpha = graphicsState.StrokeAlpha;
			pathVisualObject.GraphicsState.FillOverprint = graphicsState.FillOverprint;
			pathVisualObject.GraphicsState.StrokeOverprint = graphicsState.StrokeOverprint;
			pathVisualObject.GraphicsState.OverprintMode = graphicsState.OverprintMode;
			pathVisualObject.GraphicsState.GraphicStateRef = graphicsState.GraphicStateRef;
			pathVisualObject.MarkedContentIdentifier = this.m_MarkedContentIdentifier;
			pathVisualObject.OptionalContentGroup = this.CurrentOptionalContent;
			this.m_results.Add(pathVisualObject);
			this.m_pathItems = new List<PdfPathItem>();
		}
	}
}
