/*
 * Turns the operators of a PDF content stream into a flat list of visual objects: paths, images,
 * shadings, text runs and form groups. Each object is stamped with a new matrix built from the
 * current transform, and with the clip, alpha, overprint values, marked-content id and
 * optional-content group in effect. The base parser calls HandleOperator once per operator.
 * Path-construction operators collect items in currentPath until a painting, clipping or end-path
 * operator turns them into an object. Text operators go to a second parser, BookmarkInvoker, whose
 * output is drained after each show-text operator. Form XObjects are parsed by a nested
 * ViewCollection, whose results are either wrapped into one form object or appended directly,
 * depending on the context table.
 */
using System;
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.OptionalContent;
using MivaFen.Graphics.Operators;
using MivaFen.Imaging;

namespace MivaFen.Wpf
{
	/// <summary>
	/// A PdfContentParser subclass with its own path buffer, text parser and optional-content
	/// stack; callers read the results through EditDirectory after parsing.
	/// </summary>
	internal class ViewCollection : PdfContentParser
	{
		/// <summary>
		/// Constructor for top-level parsing: starts from a new default graphics state and pushes
		/// null as the base optional-content group, so OpenAssembly yields null until a
		/// marked-content sequence names a group.
		/// </summary>
		internal ViewCollection(PdfContentStreamContainer contentStream, int markedContentId, byte[] buffer) : this(new PdfGraphicsState(), contentStream, markedContentId, null, buffer)
		{
		}

		/// <summary>
		/// Called directly for nested form parsing, where the caller passes its own transformed
		/// state and the enclosing optional-content group so that children inherit both.
		/// </summary>
		internal ViewCollection(PdfGraphicsState initialState, PdfContentStreamContainer contentStream, int markedContentId, PdfOptionalContentBase optionalContent, byte[] buffer) : base(contentStream, initialState, buffer)
		{
			this.visualObjects = new List<PdfVisualObject>();
			// The text parser is built over the same stream, initial state, marked-content id and
			// buffer; it is handed the live graphics state again before each operator forwarded to
			// it.
			this.textParser = new BookmarkInvoker(contentStream, initialState, markedContentId, buffer);
			this.currentPath = new List<PdfPathItem>();
			this.markedContentId = markedContentId;
			// Depth starts at 0 even when a real markedContentId is passed in; it only starts
			// counting at the next property-list marked-content operator.
			this.markedContentDepth = 0;
			this.optionalContentStack = new Stack<PdfOptionalContentBase>();
			// Balanced content never pops this base entry, so the stack normally keeps at least
			// one element; that element may be null.
			this.optionalContentStack.Push(optionalContent);
		}

		/// <summary>
		/// Current optional-content group: the top of the stack, or null when the stack is empty.
		/// An extra end-marked-content operator can pop the base entry, which is why the count is
		/// checked.
		/// </summary>
		internal PdfOptionalContentBase OpenAssembly
		{
			get
			{
				PdfOptionalContentBase result = null;
				if (this.optionalContentStack.Count > 0)
				{
					result = this.optionalContentStack.Peek();
				}
				return result;
			}
		}

		/// <summary>
		/// Visual objects collected so far, in content order. This is the live list, and a parent
		/// parser reads it after ParseContent returns.
		/// </summary>
		internal List<PdfVisualObject> EditDirectory
		{
			get
			{
				return this.visualObjects;
			}
		}

		/// <summary>
		/// Dispatches one operator. state is the top of the graphics-state stack, read once on
		/// entry, so the setters below change that entry in place and a later restore discards
		/// those changes. Operators not listed here add nothing.
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			// The context is cast again on every call and handed to the text parser, so both
			// parsers resolve resources against the same table. contextTable.SaveQueue acts as the
			// current resource dictionary in the lookups below.
			AssemblyTable contextTable = this.context as AssemblyTable;
			this.textParser.Context = contextTable;
			PdfGraphicsState state = this.graphicsState.Peek();
			// Property-list marked content: decides whether this sequence carries an
			// optional-content group, adopts an MCID if none is active, and pushes the group in
			// effect for the sequence.
			if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
			{
				bool isOptionalContent = false;
				PdfOptionalContentBase optionalContent = this.OpenAssembly;
				if (objectOperands.Count > 0)
				{
					PdfCosName tagName = objectOperands[0] as PdfCosName;
					// The first operand is the tag. Only a tag equal to the name returned by
					// MemoryInfo.BatchBuildMethod(456564) makes a named second operand count as an
					// optional-content reference.
					isOptionalContent = (tagName != null && tagName.Value == MemoryInfo.BatchBuildMethod(456564));
				}
				if (objectOperands.Count > 1)
				{
					PdfCosDictionary properties = objectOperands[1] as PdfCosDictionary;
					if (properties != null)
					{
						// An inline property dictionary may carry an MCID, with -1 as the fallback
						// when the key is absent. An MCID is adopted only when none is active, so
						// an outer id wins over nested ones.
						int mcid = properties.AddQueue(PdfNames.MCID, -1);
						if (mcid != -1 && this.markedContentId == -1)
						{
							this.markedContentId = mcid;
						}
					}
					// A named property list is resolved through the content stream container only
					// for the optional-content tag; otherwise the group inherited from the
					// enclosing sequence is pushed again.
					PdfCosName propertiesName = objectOperands[1] as PdfCosName;
					if (propertiesName != null & isOptionalContent)
					{
						string value = propertiesName.Value;
						optionalContent = this.contentStreamContainer.RebuildOptions(value);
					}
				}
				// The depth counter only runs while an id is active. For example, id 5 adopted
				// here from depth 0 gives depth 1; the matching end operator returns it to 0 and
				// clears the id.
				if (this.markedContentId != -1)
				{
					this.markedContentDepth++;
				}
				// Pushed in every case, even when the group is unchanged, so the pop in the
				// end-marked-content branch stays balanced.
				this.optionalContentStack.Push(optionalContent);
				// The text parser gets the synced state and the same operator, so it tracks marked
				// content on its own.
				this.textParser.DeleteTextFile(state);
				this.textParser.HandleOperator(op, doubleOperands, objectOperands, ancestors);
			}
			else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
			{
				// Plain marked content has no property list, so depth grows only inside an active
				// id. The current group is pushed again so the matching end pops back to the same
				// value.
				if (this.markedContentDepth > 0)
				{
					this.markedContentDepth++;
				}
				this.optionalContentStack.Push(this.OpenAssembly);
			}
			else if (op == PdfContentStreamOperatorType.EndMarkedContent)
			{
				// Example: a property-list sequence with id 7 gives depth 1, and a plain sequence
				// nested inside raises it to 2. Two end operators bring it back to 0, which resets
				// the id to -1.
				if (this.markedContentDepth > 0)
				{
					this.markedContentDepth--;
				}
				if (this.markedContentDepth == 0)
				{
					this.markedContentId = -1;
				}
				if (this.optionalContentStack.Count > 0)
				{
					this.optionalContentStack.Pop();
				}
			}
			else if (op == PdfContentStreamOperatorType.SaveGraphicsState)
			{
				// The save operator pushes a fresh state filled from the current one. Later calls
				// peek this new top, so their changes disappear on the matching restore.
				PdfGraphicsState pdfGraphicsState = new PdfGraphicsState();
				pdfGraphicsState.UpdateFromGraphicsState(state);
				this.graphicsState.Push(pdfGraphicsState);
			}
			else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
			{
				// Restoring also drops any clip installed since the save, because AddClippingPath
				// stores the clip on the state that is popped here.
				this.graphicsState.Pop();
			}
			else if (op == PdfContentStreamOperatorType.SetGraphicsState)
			{
				// Records the resource name on the state as JoinForm, which is later copied into
				// each object's CheckBuilder. The dictionary is then looked up under the ExtGState
				// resource category.
				PdfCosName stateName = objectOperands[0] as PdfCosName;
				state.JoinForm = stateName.Value;
				PdfCosDictionary extGState = PdfContentStreamContainer.DeleteDialog((contextTable.SaveQueue as PdfCosDictionary), PdfNames.ExtGState, stateName) as PdfCosDictionary;
				if (extGState != null)
				{
					// Each entry falls back to the value already in the state, so keys missing
					// from the dictionary leave those settings unchanged.
					state.LineWidth = extGState.GetKeyValueAsNumber(PdfNames.LW, state.LineWidth);
					// Numeric cap and join values are truncated to int before the enum cast; for
					// example, 1.0 becomes enum member 1.
					state.LineCap = (PdfLineCap)((int)extGState.GetKeyValueAsNumber(PdfNames.LC, (double)((int)state.LineCap)));
					state.LineJoin = (PdfLineJoin)((int)extGState.GetKeyValueAsNumber(PdfNames.LJ, (double)((int)state.LineJoin)));
					state.MiterLimit = extGState.GetKeyValueAsNumber(PdfNames.ML, state.MiterLimit);
					state.FillAlpha = extGState.GetKeyValueAsNumber(PdfNames.ca, state.FillAlpha);
					state.StrokeAlpha = extGState.GetKeyValueAsNumber(PdfNames.CA, state.StrokeAlpha);
					state.FillOverprint = extGState.GetKeyValueAsBool(PdfNames.op, state.FillOverprint);
					state.StrokeOverprint = extGState.GetKeyValueAsBool(PdfNames.OP, state.StrokeOverprint);
					state.OverprintMode = extGState.AddQueue(PdfNames.OPM, state.OverprintMode);
					try
					{
						// The first character of the blend-mode string is dropped before a
						// case-insensitive enum parse. A missing key uses the default string from
						// MemoryInfo.BatchBuildMethod(21390). Any parse failure is swallowed, and
						// the previous BlendMode stays.
						string blendMode = extGState.GetKeyValueAsString(PdfNames.BM, MemoryInfo.BatchBuildMethod(21390));
						state.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), blendMode.Substring(1), true);
					}
					catch
					{
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
			{
				// Matrix, line width, cap, join and dash changes are handled by base-class helpers
				// that write into state.
				this.HandleConcatenateMatrix(state, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineWidth)
			{
				this.HandleSetLineWidth(state, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineCap)
			{
				this.HandleSetLineCap(state, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineJoin)
			{
				this.HandleSetLineJoin(state, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineDashPattern)
			{
				this.HandleSetLineDashPattern(state, doubleOperands, objectOperands);
			}
			else if (op == PdfContentStreamOperatorType.MoveTo || op == PdfContentStreamOperatorType.LineTo)
			{
				// This class reads path operands from index 1 onward. Points are stored in user
				// space; the CTM is applied only when the path is painted.
				PdfPathItem pdfPathItem = new PdfPathItem(((op == PdfContentStreamOperatorType.MoveTo) ? PdfPathItemType.MoveTo : PdfPathItemType.LineTo));
				pdfPathItem.Points = new PdfPoint[]
				{
					new PdfPoint(doubleOperands[1], doubleOperands[2])
				};
				this.currentPath.Add(pdfPathItem);
			}
			else if (op == PdfContentStreamOperatorType.CCurveTo)
			{
				PdfPathItem pdfPathItem2 = new PdfPathItem(PdfPathItemType.CCurveTo);
				// A full curve stores two control points and the end point, in operand order.
				pdfPathItem2.Points = new PdfPoint[]
				{
					new PdfPoint(doubleOperands[1], doubleOperands[2]),
					new PdfPoint(doubleOperands[3], doubleOperands[4]),
					new PdfPoint(doubleOperands[5], doubleOperands[6])
				};
				this.currentPath.Add(pdfPathItem2);
			}
			else if (op == PdfContentStreamOperatorType.VCurveTo || op == PdfContentStreamOperatorType.YCurveTo)
			{
				// The two short curve forms carry only two points; the item type records which
				// control point is implied.
				PdfPathItem pdfPathItem3 = new PdfPathItem((op == PdfContentStreamOperatorType.VCurveTo) ? PdfPathItemType.VCurveTo : PdfPathItemType.YCurveTo);
				pdfPathItem3.Points = new PdfPoint[]
				{
					new PdfPoint(doubleOperands[1], doubleOperands[2]),
					new PdfPoint(doubleOperands[3], doubleOperands[4])
				};
				this.currentPath.Add(pdfPathItem3);
			}
			else if (op == PdfContentStreamOperatorType.Rectangle)
			{
				// A rectangle is stored as two corners: the origin, and the origin plus the size.
				// For example, operands 10 20 30 40 give (10,20) and (40,60). A negative width or
				// height puts the second corner left of or below the origin.
				PdfPathItem pdfPathItem4 = new PdfPathItem(PdfPathItemType.Rectangle);
				pdfPathItem4.Points = new PdfPoint[]
				{
					new PdfPoint(doubleOperands[1], doubleOperands[2]),
					new PdfPoint(doubleOperands[1] + doubleOperands[3], doubleOperands[2] + doubleOperands[4])
				};
				this.currentPath.Add(pdfPathItem4);
			}
			else if (op == PdfContentStreamOperatorType.CloseSubpath)
			{
				PdfPathItem item = new PdfPathItem(PdfPathItemType.CloseSubpath);
				this.currentPath.Add(item);
			}
			else if (op == PdfContentStreamOperatorType.Stroke)
			{
				// Each painting operator turns the buffered path into one visual object and starts
				// a new, empty buffer.
				this.AddStrokedPath(state);
			}
			else if (op == PdfContentStreamOperatorType.CloseStroke)
			{
				// The close variants append a CloseSubpath item before painting, producing the
				// same object as an explicit close followed by the plain operator.
				PdfPathItem pdfPathItem5 = new PdfPathItem(PdfPathItemType.CloseSubpath);
				this.currentPath.Add(pdfPathItem5);
				this.AddStrokedPath(state);
			}
			else if (op == PdfContentStreamOperatorType.FillNonZero || op == PdfContentStreamOperatorType.FillNonZero2 || op == PdfContentStreamOperatorType.FillOddEven)
			{
				// All three fill operators share this branch; AddFilledPath maps only FillOddEven
				// to even-odd.
				this.AddFilledPath(state, op);
			}
			else if (op == PdfContentStreamOperatorType.FillNonZeroStroke || op == PdfContentStreamOperatorType.FillEvenOddStroke)
			{
				this.AddFilledStrokedPath(state, op);
			}
			else if (op == PdfContentStreamOperatorType.CloseFillNonZeroStroke || op == PdfContentStreamOperatorType.CloseFillEvenOddStroke)
			{
				PdfPathItem pdfPathItem6 = new PdfPathItem(PdfPathItemType.CloseSubpath);
				this.currentPath.Add(pdfPathItem6);
				this.AddFilledStrokedPath(state, op);
			}
			else if (op == PdfContentStreamOperatorType.EndPath)
			{
				// When the end-path operator follows a clip operator, the buffered path is
				// discarded because the clip object already holds it; see AddEndedPath.
				this.AddEndedPath(state);
			}
			else if (op == PdfContentStreamOperatorType.SetClipNonZero || op == PdfContentStreamOperatorType.SetClipEvenOdd)
			{
				// Clip operators record the clip at once but keep the path buffered, so the
				// painting or end-path operator that follows still sees it.
				this.AddClippingPath(state, op);
			}
			else if (op == PdfContentStreamOperatorType.DisplayXObject)
			{
				// Resolves the named XObject under the XObject resources; a name that does not
				// resolve to a stream adds nothing.
				PdfCosName xobjectName = objectOperands[0] as PdfCosName;
				PdfCosStream xobject = PdfContentStreamContainer.DeleteDialog(contextTable.SaveQueue, PdfNames.XObject, xobjectName) as PdfCosStream;
				if (xobject != null)
				{
					// The subtype is compared against two names from MemoryInfo.BatchBuildMethod:
					// one selects the image branch and the other the form branch. Any other
					// subtype adds nothing.
					string subtype = xobject.DetachIcon(MemoryInfo.BatchBuildMethod(510), "");
					if (subtype == MemoryInfo.BatchBuildMethod(13389))
					{
						// Pixel data is decoded only when the context's BuildPartition flag is
						// set. Otherwise an empty image object still carries geometry and
						// metadata.
						PdfVisualImage image = contextTable.BuildPartition ? PdfImageDecoder.Decode(xobject, false, true, false, null) : new PdfVisualImage();
						image.CosStream = xobject;
						image.ImageID = xobjectName.Value;
						// The image occupies the unit square in user space, so mapping its four
						// corners through the CTM gives its placed corners. For example, a CTM
						// scaling by 200 and 100 and translating by (50,60) yields (50,60),
						// (250,60), (250,160) and (50,160).
						PdfPoint[] imageCorners = new PdfPoint[]
						{
							new PdfPoint(0.0, 0.0),
							new PdfPoint(1.0, 0.0),
							new PdfPoint(1.0, 1.0),
							new PdfPoint(0.0, 1.0)
						};
						state.CTM.TransformPoints(imageCorners);
						image.ImageCorners = imageCorners;
						image.Width = xobject.AddQueue(PdfNames.Width, 0);
						image.Height = xobject.AddQueue(PdfNames.Height, 0);
						// DPI is pixels per 72 units of displayed size, computed after
						// ImageCorners is set. For example, 600 pixels over a display width of 144
						// gives 300. A zero display size leaves the DPI unset.
						if (image.DisplayWidth != 0.0)
						{
							image.DpiX = (double)image.Width * 72.0 / image.DisplayWidth;
						}
						if (image.DisplayHeight != 0.0)
						{
							image.DpiY = (double)image.Height * 72.0 / image.DisplayHeight;
						}
						image.BitsPerComponent = xobject.AddQueue(PdfNames.BitsPerComponent, 0);
						// The color space is built only when the stream declares one.
						if (xobject[PdfNames.ColorSpace] != null)
						{
							image.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(xobject[PdfNames.ColorSpace]);
						}
						PdfVisualObject pdfVisualObject = new PdfImageVisualObject(image, this.contentStreamContainer);
						pdfVisualObject.CTM = new PdfMatrix(state.CTM);
						pdfVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
						// Each object captures the current clip, alpha, overprint values and
						// ExtGState name, plus the active marked-content id and group.
						pdfVisualObject.GraphicsState.ClippingPath = state.CloneView;
						pdfVisualObject.GraphicsState.FillAlpha = state.FillAlpha;
						pdfVisualObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
						pdfVisualObject.GraphicsState.FillOverprint = state.FillOverprint;
						pdfVisualObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
						pdfVisualObject.GraphicsState.OverprintMode = state.OverprintMode;
						pdfVisualObject.GraphicsState.CheckBuilder = state.JoinForm;
						pdfVisualObject.MarkedContentIdentifier = this.markedContentId;
						pdfVisualObject.OptionalContentGroup = this.OpenAssembly;
						this.visualObjects.Add(pdfVisualObject);
					}
					else if (subtype == MemoryInfo.BatchBuildMethod(14802))
					{
						// ancestors holds the forms being parsed along the current chain, so a
						// form that draws itself is skipped instead of recursing without end. The
						// form is added before parsing and removed after, so sibling uses of the
						// same form still parse.
						if (ancestors.Contains(xobject))
						{
							return;
						}
						ancestors.Add(xobject);
						// A form Matrix is multiplied into the CTM of the state returned by
						// PdfGraphicsState.Create. The local variable is rebound, so the form's
						// children and the form object below both use the combined transform.
						PdfCosArray matrixArray = xobject[PdfNames.Matrix] as PdfCosArray;
						if (matrixArray != null)
						{
							PdfMatrix matrix = new PdfMatrix(matrixArray.CloneView());
							state = PdfGraphicsState.Create(state);
							state.CTM.Multiply(matrix);
						}
						// The nested parser inherits the current marked-content id and group, so
						// objects inside the form carry them.
						ViewCollection formParser = new ViewCollection(state, new PdfFormXObject(xobject), this.markedContentId, this.OpenAssembly, this.workBuffer);
						// During the nested parse, the form stream becomes the current resource
						// dictionary, with its Parent key pointing at the enclosing resources.
						// Both are restored afterwards, and Parent is cleared.
						xobject[PdfNames.Parent] = contextTable.SaveQueue;
						PdfCosDictionary parentResources = contextTable.SaveQueue;
						contextTable.SaveQueue = xobject;
						formParser.Context = contextTable;
						formParser.ParseContent(xobject.DecodedStream, true, true, ancestors);
						xobject[PdfNames.Parent] = null;
						contextTable.SaveQueue = parentResources;
						ancestors.Remove(xobject);
						// With EnableContext set, the children are wrapped in one form object;
						// otherwise they are appended directly to this list in their original
						// order.
						if (contextTable.EnableContext)
						{
							PdfPoint[] corners = null;
							double minX = 0.0;
							double minY = 0.0;
							double maxX = 0.0;
							double maxY = 0.0;
							// BBox values are normalized, so the order of the corner pairs in the
							// array does not matter. For example, [100 50 0 0] gives min (0,0),
							// max (100,50), width 100 and height 50. Without a BBox, the corners
							// stay null and the width and height are 0.
							PdfCosArray bboxArray = xobject[PdfNames.BBox] as PdfCosArray;
							if (bboxArray != null)
							{
								double[] bbox = bboxArray.CloneView();
								minX = Math.Min(bbox[0], bbox[2]);
								minY = Math.Min(bbox[1], bbox[3]);
								maxX = Math.Max(bbox[0], bbox[2]);
								maxY = Math.Max(bbox[1], bbox[3]);
								corners = new PdfPoint[]
								{
									new PdfPoint(minX, minY),
									new PdfPoint(maxX, minY),
									new PdfPoint(maxX, maxY),
									new PdfPoint(minX, maxY)
								};
								// The corners are mapped to placed coordinates, while Width and
								// Height stay in form space.
								state.CTM.TransformPoints(corners);
							}
							List<PdfVisualObject> formObjects = new List<PdfVisualObject>();
							// The children are copied into a new list, so the wrapper does not
							// hold the nested parser's list itself.
							for (int i = 0; i < formParser.EditDirectory.Count; i++)
							{
								formObjects.Add(formParser.EditDirectory[i]);
							}
							PdfFormXObjectVisualObject pdfFormXObjectVisualObject = new PdfFormXObjectVisualObject(this.contentStreamContainer);
							pdfFormXObjectVisualObject.FormXObjectID = xobjectName.Value;
							pdfFormXObjectVisualObject.VisualObjects = new PdfVisualObjectCollection(formObjects);
							pdfFormXObjectVisualObject.CTM = new PdfMatrix(state.CTM);
							pdfFormXObjectVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
							pdfFormXObjectVisualObject.GraphicsState.FillAlpha = state.FillAlpha;
							pdfFormXObjectVisualObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
							pdfFormXObjectVisualObject.GraphicsState.ClippingPath = state.CloneView;
							pdfFormXObjectVisualObject.GraphicsState.FillOverprint = state.FillOverprint;
							pdfFormXObjectVisualObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
							pdfFormXObjectVisualObject.GraphicsState.OverprintMode = state.OverprintMode;
							pdfFormXObjectVisualObject.GraphicsState.CheckBuilder = state.JoinForm;
							pdfFormXObjectVisualObject.FormXObjectCorners = corners;
							pdfFormXObjectVisualObject.Width = (maxX - minX);
							pdfFormXObjectVisualObject.Height = (maxY - minY);
							// A Group dictionary is converted with PdfGroupXObject.GenerateIcon
							// and attached as the transparency group.
							PdfCosDictionary group = xobject[PdfNames.Group] as PdfCosDictionary;
							if (group != null)
							{
								pdfFormXObjectVisualObject.TransparencyGroup = PdfGroupXObject.GenerateIcon(group);
							}
							pdfFormXObjectVisualObject.MarkedContentIdentifier = this.markedContentId;
							pdfFormXObjectVisualObject.OptionalContentGroup = this.OpenAssembly;
							this.visualObjects.Add(pdfFormXObjectVisualObject);
						}
						else
						{
							for (int i = 0; i < formParser.EditDirectory.Count; i++)
							{
								this.visualObjects.Add(formParser.EditDirectory[i]);
							}
						}
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginImage)
			{
				// Inline image: the dictionary is read through the parser's output list using
				// workBuffer. The image has no resource name, so ImageID is null.
				PdfCosDictionary inlineImageDictionary = this.outputList.CheckBuilder(this.workBuffer, 0L, 0);
				PdfVisualImage inlineImage = new PdfVisualImage();
				inlineImage.ImageID = null;
				PdfPoint[] inlineCorners = new PdfPoint[]
				{
					new PdfPoint(0.0, 0.0),
					new PdfPoint(1.0, 0.0),
					new PdfPoint(1.0, 1.0),
					new PdfPoint(0.0, 1.0)
				};
				state.CTM.TransformPoints(inlineCorners);
				inlineImage.ImageCorners = inlineCorners;
				// Each dimension is looked up under one key and, when that yields 0, under a
				// second key. Both fall back to 0.
				inlineImage.Width = inlineImageDictionary.AddQueue(MemoryInfo.BatchBuildMethod(24812), 0);
				if (inlineImage.Width == 0)
				{
					inlineImage.Width = inlineImageDictionary.AddQueue(MemoryInfo.BatchBuildMethod(13692), 0);
				}
				inlineImage.Height = inlineImageDictionary.AddQueue(MemoryInfo.BatchBuildMethod(24825), 0);
				if (inlineImage.Height == 0)
				{
					inlineImage.Height = inlineImageDictionary.AddQueue(MemoryInfo.BatchBuildMethod(26062), 0);
				}
				if (inlineImage.DisplayWidth != 0.0)
				{
					inlineImage.DpiX = (double)inlineImage.Width * 72.0 / inlineImage.DisplayWidth;
				}
				if (inlineImage.DisplayHeight != 0.0)
				{
					inlineImage.DpiY = (double)inlineImage.Height * 72.0 / inlineImage.DisplayHeight;
				}
				// Decoding runs against the current resource dictionary. When it returns null, the
				// image keeps only its geometry, size and DPI.
				PdfVisualImage decodedImage = this.HandleInlineImage(new PdfContentStreamContainer(contextTable.SaveQueue as PdfCosDictionaryContainer), inlineImageDictionary, contextTable.BuildPartition, null);
				if (decodedImage != null)
				{
					inlineImage.ImageStream = decodedImage.ImageStream;
					inlineImage.ColorSpace = decodedImage.ColorSpace;
					inlineImage.BitsPerComponent = decodedImage.BitsPerComponent;
				}
				PdfVisualObject pdfVisualObject2 = new PdfImageVisualObject(inlineImage, this.contentStreamContainer);
				pdfVisualObject2.CTM = new PdfMatrix(state.CTM);
				pdfVisualObject2.GraphicsState = new PdfVisualObjectGraphicsState();
				pdfVisualObject2.GraphicsState.ClippingPath = state.CloneView;
				pdfVisualObject2.GraphicsState.FillAlpha = state.FillAlpha;
				pdfVisualObject2.GraphicsState.StrokeAlpha = state.StrokeAlpha;
				pdfVisualObject2.GraphicsState.FillOverprint = state.FillOverprint;
				pdfVisualObject2.GraphicsState.StrokeOverprint = state.StrokeOverprint;
				pdfVisualObject2.GraphicsState.OverprintMode = state.OverprintMode;
				pdfVisualObject2.GraphicsState.CheckBuilder = state.JoinForm;
				pdfVisualObject2.MarkedContentIdentifier = this.markedContentId;
				pdfVisualObject2.OptionalContentGroup = this.OpenAssembly;
				this.visualObjects.Add(pdfVisualObject2);
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
			{
				// Color-space names are resolved against the current resources by base-class
				// helpers.
				this.HandleSetStrokeColorSpace(state, contextTable.SaveQueue, (objectOperands[0] as PdfCosName));
			}
			else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
			{
				this.HandleSetFillColorSpace(state, contextTable.SaveQueue, (objectOperands[0] as PdfCosName));
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColor)
			{
				this.HandleSetStrokeColor(state, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColorN)
			{
				// Sets the component values first. Then, when a name operand is present and the
				// space is already Pattern, the space is replaced by a pattern space built from
				// the named pattern. A name that does not resolve still replaces the space, with a
				// null pattern.
				this.HandleSetStrokeColor(state, doubleOperands);
				if (objectOperands.Count > 0)
				{
					if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
					{
						PdfPattern strokePattern = null;
						PdfCosName patternName = objectOperands[0] as PdfCosName;
						PdfCosDictionary patternDictionary = PdfContentStreamContainer.DeleteDialog((contextTable.SaveQueue as PdfCosDictionary), PdfNames.Pattern, patternName) as PdfCosDictionary;
						if (patternDictionary != null)
						{
							strokePattern = PdfPattern.AttachEmulator(patternDictionary);
						}
						// The pattern name is stored both on the state and on the new color space.
						state.StrokePatternColorID = patternName.Value;
						state.StrokeColorSpace = new PdfPatternColorSpace(strokePattern);
						state.StrokeColorSpace.CopyDevice = patternName.Value;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.SetFillColor)
			{
				this.HandleSetFillColor(state, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetFillColorN)
			{
				this.HandleSetFillColor(state, doubleOperands);
				if (objectOperands.Count > 0)
				{
					if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
					{
						PdfPattern fillPattern = null;
						PdfCosName patternName = objectOperands[0] as PdfCosName;
						PdfCosDictionary patternDictionary = PdfContentStreamContainer.DeleteDialog((contextTable.SaveQueue as PdfCosDictionary), PdfNames.Pattern, patternName) as PdfCosDictionary;
						if (patternDictionary != null)
						{
							fillPattern = PdfPattern.AttachEmulator(patternDictionary);
						}
						state.FillPatternColorID = patternName.Value;
						state.FillColorSpace = new PdfPatternColorSpace(fillPattern);
						state.FillColorSpace.CopyDevice = patternName.Value;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.SetRgbStroke)
			{
				this.HandleSetRgbStroke(state, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetRgbFill)
			{
				this.HandleSetRgbFill(state, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetCmykStroke)
			{
				this.HandleSetCmykStroke(state, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetCmykFill)
			{
				this.HandleSetCmykFill(state, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetGrayStroke)
			{
				this.HandleSetGrayStroke(state, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetGrayFill)
			{
				this.HandleSetGrayFill(state, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetShading)
			{
				// A shading is painted directly: it becomes one object with the current CTM and
				// clip, independent of the path buffer. A missing name operand or an unresolved
				// shading adds nothing.
				if (objectOperands.Count > 0)
				{
					PdfCosName shadingName = objectOperands[0] as PdfCosName;
					PdfCosDictionaryContainer shadingDictionary = PdfContentStreamContainer.DeleteDialog(contextTable.SaveQueue, PdfNames.Shading, shadingName) as PdfCosDictionaryContainer;
					if (shadingDictionary != null)
					{
						PdfShading pdfShading = PdfShading.CheckBuilder(shadingDictionary);
						PdfShadingVisualObject pdfShadingVisualObject = new PdfShadingVisualObject(this.contentStreamContainer);
						pdfShadingVisualObject.Shading = pdfShading;
						pdfShadingVisualObject.ShadingID = shadingName.Value;
						pdfShadingVisualObject.CTM = new PdfMatrix(state.CTM);
						pdfShadingVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
						pdfShadingVisualObject.GraphicsState.ClippingPath = state.CloneView;
						pdfShadingVisualObject.GraphicsState.FillAlpha = state.FillAlpha;
						pdfShadingVisualObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
						pdfShadingVisualObject.GraphicsState.FillOverprint = state.FillOverprint;
						pdfShadingVisualObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
						pdfShadingVisualObject.GraphicsState.OverprintMode = state.OverprintMode;
						pdfShadingVisualObject.GraphicsState.CheckBuilder = state.JoinForm;
						pdfShadingVisualObject.MarkedContentIdentifier = this.markedContentId;
						pdfShadingVisualObject.OptionalContentGroup = this.OpenAssembly;
						this.visualObjects.Add(pdfShadingVisualObject);
						return;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginText)
			{
				// Text-state operators are applied to the shared state by base-class helpers; the
				// text parser sees them through the state synced before each forwarded operator.
				this.HandleBeginText(state);
			}
			else if (op == PdfContentStreamOperatorType.SetTextMatrix)
			{
				this.HandleSetTextMatrix(state, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.MoveTextPosition)
			{
				this.HandleMoveTextPosition(state, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
			{
				this.HandleMoveTextPositionSetLeading(state, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.MoveStartNextTextLine)
			{
				this.HandleMoveStartNextTextLine(state);
			}
			else if (op == PdfContentStreamOperatorType.SetCharacterSpacing)
			{
				this.HandleSetCharacterSpacing(state, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetWordSpacing)
			{
				this.HandleSetWordSpacing(state, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetTextHorizontalScaling)
			{
				this.HandleSetTextHorizontalScaling(state, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetTextLeading)
			{
				this.HandleSetTextLeading(state, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetTextRendering)
			{
				this.HandleSetTextRendering(state, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetTextRise)
			{
				this.HandleSetTextRise(state, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
			{
				// Font selection is forwarded with the synced state; the state's FontDictionary
				// and FontDictionaryID are later copied onto each text object.
				this.textParser.DeleteTextFile(state);
				this.textParser.HandleOperator(op, doubleOperands, objectOperands, ancestors);
			}
			else if (op == PdfContentStreamOperatorType.ShowText || op == PdfContentStreamOperatorType.ShowText2 || op == PdfContentStreamOperatorType.ShowText3 || op == PdfContentStreamOperatorType.ShowText4)
			{
				// Each show operator yields zero or more items in EditIcon. Each item becomes one
				// text object carrying the CTM, the text matrix and the text-state values as they
				// are now.
				this.textParser.DeleteTextFile(state);
				this.textParser.HandleOperator(op, doubleOperands, objectOperands, ancestors);
				for (int i = 0; i < this.textParser.EditIcon.Count; i++)
				{
					PdfTextVisualObject pdfTextVisualObject = new PdfTextVisualObject(this.textParser.EditIcon[i], this.contentStreamContainer);
					pdfTextVisualObject.RenderingMode = state.TextRenderingMode;
					pdfTextVisualObject.CTM = new PdfMatrix(state.CTM);
					pdfTextVisualObject.TextMatrix = new PdfMatrix(state.Tm);
					pdfTextVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
					pdfTextVisualObject.GraphicsState.ClippingPath = state.CloneView;
					pdfTextVisualObject.GraphicsState.FillAlpha = state.FillAlpha;
					pdfTextVisualObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
					pdfTextVisualObject.GraphicsState.FillOverprint = state.FillOverprint;
					pdfTextVisualObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
					pdfTextVisualObject.GraphicsState.OverprintMode = state.OverprintMode;
					pdfTextVisualObject.GraphicsState.CheckBuilder = state.JoinForm;
					pdfTextVisualObject.CharacterSpacing = state.CharacterSpacing;
					pdfTextVisualObject.WordSpacing = state.WordSpacing;
					pdfTextVisualObject.HorizontalScaling = state.HorizontalScaling;
					pdfTextVisualObject.TextLeading = state.TextLeading;
					pdfTextVisualObject.TextRise = state.TextRise;
					pdfTextVisualObject.UnregisterTreeNode = state.FontDictionary;
					pdfTextVisualObject.ResolveSolution = state.FontDictionaryID;
					pdfTextVisualObject.MarkedContentIdentifier = this.markedContentId;
					pdfTextVisualObject.OptionalContentGroup = this.OpenAssembly;
					this.visualObjects.Add(pdfTextVisualObject);
				}
				// The list is cleared after draining, so the next show operator does not emit the
				// same items again.
				this.textParser.EditIcon.Clear();
			}
		}

		/// <summary>
		/// Builds the pen from the stroke color space. A pattern space gives a PdfPatternPen from
		/// the color cast to PdfPatternColor; other spaces give a PdfPen. Cap, join and dash
		/// settings are then copied from the state.
		/// </summary>
		private void SetPen(PdfGraphicsState state, PdfPathVisualObject pathObject)
		{
			if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
			{
				pathObject.Pen = new PdfPatternPen(state.StrokeColorSpace.HideDialog(state.StrokeColor) as PdfPatternColor, state.LineWidth);
			}
			else
			{
				pathObject.Pen = new PdfPen(state.StrokeColorSpace.HideDialog(state.StrokeColor), state.LineWidth);
			}
			pathObject.Pen.LineCap = state.LineCap;
			pathObject.Pen.LineJoin = state.LineJoin;
			pathObject.Pen.DashPattern = state.DashPattern;
			pathObject.Pen.DashOffset = state.DashPhase;
		}

		/// <summary>
		/// Returns new path items built with the PdfPathItem copy constructor, each point mapped
		/// through the CTM. Items without points, such as CloseSubpath, are added as copies with
		/// nothing to map. The buffer itself is not cleared here.
		/// </summary>
		private List<PdfPathItem> TransformPath(PdfGraphicsState state)
		{
			List<PdfPathItem> list = new List<PdfPathItem>();
			for (int i = 0; i < this.currentPath.Count; i++)
			{
				PdfPathItem pdfPathItem = new PdfPathItem(this.currentPath[i]);
				if (pdfPathItem.Points != null)
				{
					for (int j = 0; j < pdfPathItem.Points.Length; j++)
					{
						pdfPathItem.Points[j] = state.CTM.TransformPoint(pdfPathItem.Points[j]);
					}
				}
				list.Add(pdfPathItem);
			}
			return list;
		}

		/// <summary>
		/// Stroke-only object: it gets a pen and no brush. The buffer is replaced afterwards, so
		/// the next path starts empty.
		/// </summary>
		private void AddStrokedPath(PdfGraphicsState state)
		{
			List<PdfPathItem> pathItems = this.TransformPath(state);
			PdfPathVisualObject pdfPathVisualObject = new PdfPathVisualObject(this.contentStreamContainer);
			pdfPathVisualObject.PathItems = new PdfPathItemCollection(pathItems);
			this.SetPen(state, pdfPathVisualObject);
			pdfPathVisualObject.CTM = new PdfMatrix(state.CTM);
			pdfPathVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
			pdfPathVisualObject.GraphicsState.ClippingPath = state.CloneView;
			pdfPathVisualObject.GraphicsState.FillAlpha = state.FillAlpha;
			pdfPathVisualObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
			pdfPathVisualObject.GraphicsState.FillOverprint = state.FillOverprint;
			pdfPathVisualObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
			pdfPathVisualObject.GraphicsState.OverprintMode = state.OverprintMode;
			pdfPathVisualObject.GraphicsState.CheckBuilder = state.JoinForm;
			pdfPathVisualObject.MarkedContentIdentifier = this.markedContentId;
			pdfPathVisualObject.OptionalContentGroup = this.OpenAssembly;
			this.visualObjects.Add(pdfPathVisualObject);
			this.currentPath = new List<PdfPathItem>();
		}

		private void AddFilledPath(PdfGraphicsState state, PdfContentStreamOperatorType operatorType)
		{
			List<PdfPathItem> pathItems = this.TransformPath(state);
			PdfPathVisualObject pdfPathVisualObject = new PdfPathVisualObject(this.contentStreamContainer);
			pdfPathVisualObject.PathItems = new PdfPathItemCollection(pathItems);
			// Only FillOddEven selects even-odd; the other fill operators routed here use
			// non-zero.
			pdfPathVisualObject.FillMode = ((operatorType == PdfContentStreamOperatorType.FillOddEven) ? PdfFillMode.EvenOdd : PdfFillMode.NonZero);
			// Pattern fills get a PdfPatternBrush from the color cast to PdfPatternColor; other
			// spaces get a plain PdfBrush.
			if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
			{
				pdfPathVisualObject.Brush = new PdfPatternBrush(state.FillColorSpace.HideDialog(state.FillColor) as PdfPatternColor);
			}
			else
			{
				pdfPathVisualObject.Brush = new PdfBrush(state.FillColorSpace.HideDialog(state.FillColor));
			}
			pdfPathVisualObject.CTM = new PdfMatrix(state.CTM);
			pdfPathVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
			pdfPathVisualObject.GraphicsState.ClippingPath = state.CloneView;
			pdfPathVisualObject.GraphicsState.FillAlpha = state.FillAlpha;
			pdfPathVisualObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
			pdfPathVisualObject.GraphicsState.FillOverprint = state.FillOverprint;
			pdfPathVisualObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
			pdfPathVisualObject.GraphicsState.OverprintMode = state.OverprintMode;
			pdfPathVisualObject.GraphicsState.CheckBuilder = state.JoinForm;
			pdfPathVisualObject.MarkedContentIdentifier = this.markedContentId;
			pdfPathVisualObject.OptionalContentGroup = this.OpenAssembly;
			this.visualObjects.Add(pdfPathVisualObject);
			this.currentPath = new List<PdfPathItem>();
		}

		private void AddFilledStrokedPath(PdfGraphicsState state, PdfContentStreamOperatorType operatorType)
		{
			List<PdfPathItem> pathItems = this.TransformPath(state);
			PdfPathVisualObject pdfPathVisualObject = new PdfPathVisualObject(this.contentStreamContainer);
			pdfPathVisualObject.PathItems = new PdfPathItemCollection(pathItems);
			// Both even-odd fill-and-stroke operators, with or without close, select even-odd; all
			// others use non-zero.
			pdfPathVisualObject.FillMode = ((operatorType != PdfContentStreamOperatorType.FillEvenOddStroke && operatorType != PdfContentStreamOperatorType.CloseFillEvenOddStroke) ? PdfFillMode.NonZero : PdfFillMode.EvenOdd);
			this.SetPen(state, pdfPathVisualObject);
			if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
			{
				pdfPathVisualObject.Brush = new PdfPatternBrush(state.FillColorSpace.HideDialog(state.FillColor) as PdfPatternColor);
			}
			else
			{
				pdfPathVisualObject.Brush = new PdfBrush(state.FillColorSpace.HideDialog(state.FillColor));
			}
			pdfPathVisualObject.CTM = new PdfMatrix(state.CTM);
			pdfPathVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
			pdfPathVisualObject.GraphicsState.ClippingPath = state.CloneView;
			pdfPathVisualObject.GraphicsState.FillAlpha = state.FillAlpha;
			pdfPathVisualObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
			pdfPathVisualObject.GraphicsState.FillOverprint = state.FillOverprint;
			pdfPathVisualObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
			pdfPathVisualObject.GraphicsState.OverprintMode = state.OverprintMode;
			pdfPathVisualObject.GraphicsState.CheckBuilder = state.JoinForm;
			pdfPathVisualObject.MarkedContentIdentifier = this.markedContentId;
			pdfPathVisualObject.OptionalContentGroup = this.OpenAssembly;
			this.visualObjects.Add(pdfPathVisualObject);
			this.currentPath = new List<PdfPathItem>();
		}

		/// <summary>
		/// Records the clip as a path object flagged IsClippingPath. Its own ClippingPath is the
		/// previous clip, so clips form a chain. The buffer is left intact for the painting or
		/// end-path operator that follows.
		/// </summary>
		private void AddClippingPath(PdfGraphicsState state, PdfContentStreamOperatorType operatorType)
		{
			List<PdfPathItem> pathItems = this.TransformPath(state);
			PdfPathVisualObject pdfPathVisualObject = new PdfPathVisualObject(this.contentStreamContainer);
			pdfPathVisualObject.PathItems = new PdfPathItemCollection(pathItems);
			pdfPathVisualObject.FillMode = ((operatorType != PdfContentStreamOperatorType.SetClipEvenOdd) ? PdfFillMode.NonZero : PdfFillMode.EvenOdd);
			pdfPathVisualObject.IsClippingPath = true;
			pdfPathVisualObject.CTM = new PdfMatrix(state.CTM);
			pdfPathVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
			pdfPathVisualObject.GraphicsState.ClippingPath = state.CloneView;
			pdfPathVisualObject.GraphicsState.FillAlpha = state.FillAlpha;
			pdfPathVisualObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
			pdfPathVisualObject.GraphicsState.FillOverprint = state.FillOverprint;
			pdfPathVisualObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
			pdfPathVisualObject.GraphicsState.OverprintMode = state.OverprintMode;
			pdfPathVisualObject.GraphicsState.CheckBuilder = state.JoinForm;
			pdfPathVisualObject.MarkedContentIdentifier = this.markedContentId;
			pdfPathVisualObject.OptionalContentGroup = this.OpenAssembly;
			this.visualObjects.Add(pdfPathVisualObject);
			// Storing the clip on the current state makes every later object capture it. Because
			// state is the top of the graphics-state stack, a restore brings back the earlier
			// clip.
			state.CloneView = pdfPathVisualObject;
		}

		/// <summary>
		/// Ends a path without painting; an empty buffer does nothing. If the last recorded object
		/// is a clip, the buffer is only cleared, since that clip already holds this path.
		/// </summary>
		private void AddEndedPath(PdfGraphicsState state)
		{
			if (this.currentPath.Count != 0)
			{
				PdfPathVisualObject pdfPathVisualObject = null;
				if (this.visualObjects.Count > 0)
				{
					pdfPathVisualObject = (this.visualObjects[this.visualObjects.Count - 1] as PdfPathVisualObject);
					if (pdfPathVisualObject != null && pdfPathVisualObject.IsClippingPath)
					{
						this.currentPath = new List<PdfPathItem>();
						return;
					}
				}
				// Otherwise the path is kept as an object with neither pen nor brush.
				List<PdfPathItem> pathItems = this.TransformPath(state);
				pdfPathVisualObject = new PdfPathVisualObject(this.contentStreamContainer);
				pdfPathVisualObject.PathItems = new PdfPathItemCollection(pathItems);
				pdfPathVisualObject.CTM = new PdfMatrix(state.CTM);
				pdfPathVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
				pdfPathVisualObject.GraphicsState.ClippingPath = state.CloneView;
				pdfPathVisualObject.GraphicsState.FillAlpha = state.FillAlpha;
				pdfPathVisualObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
				pdfPathVisualObject.GraphicsState.FillOverprint = state.FillOverprint;
				pdfPathVisualObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
				pdfPathVisualObject.GraphicsState.OverprintMode = state.OverprintMode;
				pdfPathVisualObject.GraphicsState.CheckBuilder = state.JoinForm;
				pdfPathVisualObject.MarkedContentIdentifier = this.markedContentId;
				pdfPathVisualObject.OptionalContentGroup = this.OpenAssembly;
				this.visualObjects.Add(pdfPathVisualObject);
				this.currentPath = new List<PdfPathItem>();
			}
		}

		/// <summary>
		/// Optional-content groups of the nested marked-content sequences; the top entry is applied
		/// to new objects.
		/// </summary>
		private Stack<PdfOptionalContentBase> optionalContentStack;

		/// <summary>
		/// Secondary parser for text and marked-content operators; it is given the current state
		/// through DeleteTextFile before each forwarded operator.
		/// </summary>
		private BookmarkInvoker textParser;

		/// <summary>
		/// User-space path items collected since the last painting, clip or end-path operator.
		/// </summary>
		private List<PdfPathItem> currentPath;

		private List<PdfVisualObject> visualObjects;

		/// <summary>
		/// Active marked-content id, or -1 when none is active.
		/// </summary>
		private int markedContentId;

		/// <summary>
		/// Marked-content nesting depth since the id became active; the id is reset when the depth
		/// returns to 0.
		/// </summary>
		private int markedContentDepth;
	}
}
