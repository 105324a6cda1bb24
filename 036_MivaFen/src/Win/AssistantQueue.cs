/*
 * Walks a PDF content stream one operator at a time and turns the painting operators into a list
 * of visual objects: paths, clipping paths, images, shadings, text runs and, optionally, grouped
 * form XObjects. Each object records the graphics state, marked-content id and optional content
 * group in force when it was painted. Path-building operators only collect items in
 * currentPathItems. A later painting or clipping operator maps those items through the CTM into
 * one visual object and, except for clipping, starts a new path. Text operators go to a
 * PathService instance, whose produced runs are drained after every show operator. Form XObjects
 * are parsed by a nested instance of this class that inherits the state, marked-content id and
 * group, and its results are merged back.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using MivaFen;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.File;
using MivaFen.Fonts;
using MivaFen.Fonts.TrueType;
using MivaFen.Fonts.Type1;
using MivaFen.Functions;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.OptionalContent;
using MivaFen.Graphics.OutputIntent;
using MivaFen.Imaging;
namespace MivaFen.Win
{
	/// <summary>
	/// Output builds up in FormatControl across every operator handled. Nothing here clears
	/// visualObjects, so a new instance is needed whenever a separate list is wanted.
	/// </summary>
	internal class AssistantQueue : PdfContentParser
	{
		/// <summary>
		/// The bottom entry is the group passed to the constructor, which may be null. Each BDC or
		/// BMC pushes and each EMC pops, so the top is the group that applies to objects painted
		/// now.
		/// </summary>
		private Stack<PdfOptionalContentBase> optionalContentStack;
		/// <summary>
		/// Receives BDC, Tf and the show operators on this parser's behalf. The text runs it
		/// produces are read back from its ProcessMenuItem list.
		/// </summary>
		private PathService textService;
		/// <summary>
		/// Items are stored in user space exactly as the operators wrote them. They are only
		/// transformed when a painting operator uses them, so a cm issued before painting still
		/// takes effect.
		/// </summary>
		private List<PdfPathItem> currentPathItems;
		/// <summary>
		/// Output list, appended in painting order and exposed through FormatControl.
		/// </summary>
		private List<PdfVisualObject> visualObjects;
		/// <summary>
		/// markedContentId is -1 while no MCID applies. markedContentDepth counts the
		/// marked-content sequences opened since the id was taken, so the id is dropped only by the
		/// EMC that closes the last of them. Example: a form started with id 5 has depth 1; an
		/// inner BDC raises it to 2, its EMC returns it to 1, and id 5 remains in force.
		/// </summary>
		private int markedContentId = -1, markedContentDepth = 0;
		/// <summary>
		/// Used for a top-level stream: it starts from a new graphics state and has no inherited
		/// optional content group.
		/// </summary>
		internal AssistantQueue(PdfContentStreamContainer container, int markedContentIdentifier, byte[] buffer) : this(new MivaFen.Graphics.PdfGraphicsState(), container, markedContentIdentifier, null, buffer)
		{
		}
		/// <summary>
		/// Used directly for nested forms. An identifier other than -1 starts the depth at 1, so
		/// the inherited id survives EMC operators that are balanced inside the form. The optional
		/// content group is pushed even when it is null, so the stack always starts with one entry.
		/// </summary>
		internal AssistantQueue(MivaFen.Graphics.PdfGraphicsState state, PdfContentStreamContainer container, int markedContentIdentifier, MivaFen.Graphics.OptionalContent.PdfOptionalContentBase optionalContent, byte[] buffer) : base(container, state, buffer)
		{
			visualObjects = new List<PdfVisualObject>();
			textService = new PathService(container, state, markedContentIdentifier, buffer);
			currentPathItems = new List<PdfPathItem>();
			markedContentId = markedContentIdentifier;
			markedContentDepth = markedContentIdentifier != -1 ? 1 : 0;
			optionalContentStack = new Stack<MivaFen.Graphics.OptionalContent.PdfOptionalContentBase>();
			optionalContentStack.Push(optionalContent);
		}
		/// <summary>
		/// Returns the top of the optional content stack. It is null when the inherited group was
		/// null or when more EMC than begin operators have emptied the stack.
		/// </summary>
		internal MivaFen.Graphics.OptionalContent.PdfOptionalContentBase UncheckForm
		{
			get
			{
				MivaFen.Graphics.OptionalContent.PdfOptionalContentBase optionalContent = null;
				if (optionalContentStack.Count > 0) {
					optionalContent = (MivaFen.Graphics.OptionalContent.PdfOptionalContentBase)optionalContentStack.Peek();
				}
				return optionalContent;
			}
		}
		/// <summary>
		/// Returns the live list itself, not a copy, so callers see objects added by later parsing.
		/// </summary>
		internal List<PdfVisualObject> FormatControl
		{
			get
			{
				return visualObjects;
			}
		}
		#region PdfContentParser override
		/// <summary>
		/// Dispatches one operator. Operators with no branch here, and XObjects whose subtype is
		/// neither Image nor Form, produce no visual object.
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			// The context is expected to be a ClientInvoker. Its ListFile is the resource owner
			// used for every named lookup below, and the text service is handed the same context
			// on each call.
			ClientInvoker invoker = context as ClientInvoker;
			textService.Context = invoker;
			// Top of the graphics state stack on entry. After q, later operators read the pushed
			// copy, and Q discards their changes by popping it.
			MivaFen.Graphics.PdfGraphicsState state = graphicsState.Peek();
			// For BDC, the first operand is the tag and the second is either an inline property
			// dictionary or the name of a properties resource.
			if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList) {
				bool isOptionalContent = false;
				MivaFen.Graphics.OptionalContent.PdfOptionalContentBase optionalContent = UncheckForm;
				if (objectOperands.Count > 0) {
					PdfCosName tagName = objectOperands[0] as PdfCosName;
					isOptionalContent = (tagName != null && tagName.Value == "OC");
				}
				if (objectOperands.Count > 1) {
					PdfCosDictionary properties = objectOperands[1] as PdfCosDictionary;
					if (properties != null) {
						// An MCID from the property list is adopted only when no id is active, so
						// an outer or inherited id takes precedence over nested ones.
						int mcid = properties.ConnectFile(PdfNames.MCID, -1);
						if (mcid != -1 && markedContentId == -1) {
							markedContentId = mcid;
						}
					}
					PdfCosName propertiesName = objectOperands[1] as PdfCosName;
					// Only a named property list under the OC tag switches the group. Any other
					// BDC pushes the current group again, so the matching EMC still pops the right
					// entry.
					if (propertiesName != null && isOptionalContent) {
						string resourceName = propertiesName.Value;
						optionalContent = contentStreamContainer.FreeDatabase(resourceName);
					}
				}
				// The depth grows only while an id is active, whether it was just adopted here or
				// inherited from the caller.
				if (markedContentId != -1) {
					markedContentDepth++;
				}
				optionalContentStack.Push(optionalContent);
				// The text service also sees BDC, after first being given the current state.
				textService.AddCommand(state);
				textService.HandleOperator(op, doubleOperands, objectOperands, ancestors);
			}
			else if (op == PdfContentStreamOperatorType.BeginMarkedContent) {
				// BMC carries no MCID. It only deepens a sequence that is already active and
				// repeats the current group so that the following EMC stays balanced.
				if (markedContentDepth > 0) {
					markedContentDepth++;
				}
				optionalContentStack.Push(UncheckForm);
			}
			else if (op == PdfContentStreamOperatorType.EndMarkedContent) {
				if (markedContentDepth > 0) {
					markedContentDepth--;
				}
				// The id is released once every sequence opened since it was taken is closed.
				// Example: a BDC with MCID 3 at depth 0 makes the depth 1; its EMC brings the
				// depth back to 0 and the id to -1.
				if (markedContentDepth == 0) {
					markedContentId = -1;
				}
				// The pop is guarded, so an unmatched EMC leaves the stack empty instead of
				// throwing, and UncheckForm then returns null.
				if (optionalContentStack.Count > 0) {
					MivaFen.Graphics.OptionalContent.PdfOptionalContentBase prev = optionalContentStack.Pop();
				}
			}
			else if (op == PdfContentStreamOperatorType.SaveGraphicsState) {
				// q pushes a new state built from the current one, so changes made until the
				// matching Q land on it.
				MivaFen.Graphics.PdfGraphicsState current = new MivaFen.Graphics.PdfGraphicsState();
				current.UpdateFromGraphicsState(state);
				graphicsState.Push(current);
			}
			else if (op == PdfContentStreamOperatorType.RestoreGraphicsState) {
				// Q pops the top state. The previous state becomes current again, including the
				// clip held in its own ListPartition.
				MivaFen.Graphics.PdfGraphicsState current = graphicsState.Pop();
			}
			else if (op == PdfContentStreamOperatorType.SetGraphicsState) {
				PdfCosName extGStateName = objectOperands[0] as PdfCosName;
				// The ExtGState resource name is recorded first and is copied into ProcessResource
				// of every later visual object, even when the resource cannot be found.
				state.AddAction = extGStateName.Value;
				// Every key below falls back to the current value, so entries missing from the
				// dictionary leave the state unchanged.
				PdfCosDictionary extGStateDictionary = (PdfContentStreamContainer.EditBitmap(invoker.ListFile, PdfNames.ExtGState, extGStateName)) as PdfCosDictionary;
				if (extGStateDictionary != null) {
					//Line Width
					state.LineWidth = extGStateDictionary.GetKeyValueAsNumber(PdfNames.LW, state.LineWidth);
					//Line Cap
					state.LineCap = (PdfLineCap)(int) extGStateDictionary.GetKeyValueAsNumber(PdfNames.LC, (int) state.LineCap);
					//Line Join
					state.LineJoin = (PdfLineJoin)(int) extGStateDictionary.GetKeyValueAsNumber(PdfNames.LJ, (int) state.LineJoin);
					//Miter Limit
					state.MiterLimit = extGStateDictionary.GetKeyValueAsNumber(PdfNames.ML, state.MiterLimit);
					//Alpha
					state.FillAlpha = extGStateDictionary.GetKeyValueAsNumber(PdfNames.ca, state.FillAlpha);
					state.StrokeAlpha = extGStateDictionary.GetKeyValueAsNumber(PdfNames.CA, state.StrokeAlpha);
					//Overprint
					state.FillOverprint = extGStateDictionary.GetKeyValueAsBool(PdfNames.op, state.FillOverprint);
					state.StrokeOverprint = extGStateDictionary.GetKeyValueAsBool(PdfNames.OP, state.StrokeOverprint);
					// OPM is read as an integer with the current mode as its default.
					state.OverprintMode = extGStateDictionary.ConnectFile(PdfNames.OPM, state.OverprintMode);
					//Blend Mode
					try {
						// The name is read with its leading slash, stripped, then matched to
						// PdfBlendMode ignoring case; the default "/Normal" becomes "Normal".
						// Enum.Parse throws on a name that matches no member, and the empty catch
						// then keeps the previous blend mode.
						string blendModeName = extGStateDictionary.GetKeyValueAsString(PdfNames.BM, "/Normal");
						state.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), blendModeName.Substring(1), true);
					}
					catch {
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.ConcatenateMatrix) {
				HandleConcatenateMatrix(state, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineWidth) {
				HandleSetLineWidth(state, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineCap) {
				HandleSetLineCap(state, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineJoin) {
				HandleSetLineJoin(state, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineDashPattern) {
				HandleSetLineDashPattern(state, doubleOperands, objectOperands);
			}
			else if (op == PdfContentStreamOperatorType.MoveTo || op == PdfContentStreamOperatorType.LineTo) {
				// For every path operator here, coordinates are read from doubleOperands starting
				// at index 1.
				PdfPathItem item = new PdfPathItem(op == PdfContentStreamOperatorType.MoveTo ? PdfPathItemType.MoveTo : PdfPathItemType.LineTo);
				item.Points = new PdfPoint[] {new PdfPoint(doubleOperands[1], doubleOperands[2])};
				currentPathItems.Add(item);
			}
			else if (op == PdfContentStreamOperatorType.CCurveTo) {
				PdfPathItem item = new PdfPathItem(PdfPathItemType.CCurveTo);
				item.Points = new PdfPoint[] {new PdfPoint(doubleOperands[1], doubleOperands[2]), new PdfPoint(doubleOperands[3], doubleOperands[4]), new PdfPoint(doubleOperands[5], doubleOperands[6])};
				currentPathItems.Add(item);
			}
			else if (op == PdfContentStreamOperatorType.VCurveTo || op == PdfContentStreamOperatorType.YCurveTo) {
				// v and y store only their two explicit points. The item type tells the consumer
				// which control point is implied.
				PdfPathItem item = new PdfPathItem(op == PdfContentStreamOperatorType.VCurveTo ? PdfPathItemType.VCurveTo : PdfPathItemType.YCurveTo);
				item.Points = new PdfPoint[] {new PdfPoint(doubleOperands[1], doubleOperands[2]), new PdfPoint(doubleOperands[3], doubleOperands[4])};
				currentPathItems.Add(item);
			}
			else if (op == PdfContentStreamOperatorType.Rectangle) {
				PdfPathItem item = new PdfPathItem(PdfPathItemType.Rectangle);
				// The rectangle is stored as two opposite corners. Operands 10, 20, 30 and 40 in
				// positions 1 to 4 give (10,20) and (40,60).
				item.Points = new PdfPoint[] {new PdfPoint(doubleOperands[1], doubleOperands[2]), new PdfPoint(doubleOperands[1] + doubleOperands[3], doubleOperands[2] + doubleOperands[4])};
				currentPathItems.Add(item);
			}
			else if (op == PdfContentStreamOperatorType.CloseSubpath) {
				PdfPathItem item = new PdfPathItem(PdfPathItemType.CloseSubpath);
				currentPathItems.Add(item);
			}
			else if (op == PdfContentStreamOperatorType.Stroke) {
				AddStrokePath(state);
			}
			else if (op == PdfContentStreamOperatorType.CloseStroke) {
				// The close is added as an item before painting, so the stroked outline includes
				// the closing segment.
				PdfPathItem item = new PdfPathItem(PdfPathItemType.CloseSubpath);
				currentPathItems.Add(item);
				AddStrokePath(state);
			}
			else if (op == PdfContentStreamOperatorType.FillNonZero || op == PdfContentStreamOperatorType.FillNonZero2 || op == PdfContentStreamOperatorType.FillOddEven) {
				AddFillPath(state, op);
			}
			else if (op == PdfContentStreamOperatorType.FillNonZeroStroke || op == PdfContentStreamOperatorType.FillEvenOddStroke) {
				AddFillStrokePath(state, op);
			}
			else if (op == PdfContentStreamOperatorType.CloseFillNonZeroStroke || op == PdfContentStreamOperatorType.CloseFillEvenOddStroke) {
				// Close-fill-stroke variants add the closing item first, then paint with both pen
				// and brush.
				PdfPathItem item = new PdfPathItem(PdfPathItemType.CloseSubpath);
				currentPathItems.Add(item);
				AddFillStrokePath(state, op);
			}
			else if (op == PdfContentStreamOperatorType.EndPath) {
				AddEndPath(state);
			}
			else if (op == PdfContentStreamOperatorType.SetClipNonZero || op == PdfContentStreamOperatorType.SetClipEvenOdd) {
				// The clip is recorded, but the path items are kept. A following paint operator
				// therefore fills or strokes the same items, and a following n discards them.
				AddClippingPath(state, op);
			}
			else if (op == PdfContentStreamOperatorType.DisplayXObject) {
				PdfCosName xobjectName = objectOperands[0] as PdfCosName;
				// The name is looked up under XObject in the current resource owner. Anything that
				// is not a stream, including a missing entry, is ignored.
				PdfCosStream xobject = (PdfContentStreamContainer.EditBitmap(invoker.ListFile, PdfNames.XObject, xobjectName)) as PdfCosStream;
				if (xobject != null) {
					string subtype = xobject.CloneRegistry(PdfNames.Subtype, "");
					if (subtype == "/Image") {
						PdfVisualImage visibleImage;
						// IncreaseControl decides whether pixel data is decoded now. Otherwise the
						// image object carries only the metadata set below.
						if (invoker.IncreaseControl) {
							visibleImage = PdfImageDecoder.Decode(xobject, false, true, false, null);
						}
						else {
							visibleImage = new PdfVisualImage();
						}
						visibleImage.CosStream = xobject;
						visibleImage.ImageID = xobjectName.Value;
						// An image occupies the unit square of its own space, so mapping the four
						// corners through the CTM gives its placement on the page.
						PdfPoint[] imageCorners = new PdfPoint[] {new PdfPoint(0, 0), new PdfPoint(1, 0), new PdfPoint(1, 1), new PdfPoint(0, 1)};
						state.CTM.TransformPoints(imageCorners);
						visibleImage.ImageCorners = imageCorners;
						visibleImage.Width = xobject.ConnectFile(PdfNames.Width, 0);
						visibleImage.Height = xobject.ConnectFile(PdfNames.Height, 0);
						// Resolution is pixels per displayed unit times 72; for example, Width 300
						// over a DisplayWidth of 144 gives 150. A zero display size leaves the DPI
						// unset rather than dividing by zero.
						if (visibleImage.DisplayWidth != 0) {
							visibleImage.DpiX = visibleImage.Width * 72 / visibleImage.DisplayWidth;
						}
						if (visibleImage.DisplayHeight != 0) {
							visibleImage.DpiY = visibleImage.Height * 72 / visibleImage.DisplayHeight;
						}
						visibleImage.BitsPerComponent = xobject.ConnectFile(PdfNames.BitsPerComponent, 0);
						// The colour space is built only when the stream declares one; otherwise
						// the image keeps whatever the decoder or the default set.
						if (xobject[PdfNames.ColorSpace] != null) {
							visibleImage.ColorSpace = MivaFen.Graphics.PdfColorSpace.CreateFromCosColorSpace(xobject[PdfNames.ColorSpace]);
						}
						PdfVisualObject visualImage = new PdfImageVisualObject(visibleImage, contentStreamContainer);
						visualImage.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
						visualImage.GraphicsState = new PdfVisualObjectGraphicsState();
						visualImage.GraphicsState.ClippingPath = state.ListPartition;
						visualImage.GraphicsState.FillAlpha = state.FillAlpha;
						visualImage.GraphicsState.StrokeAlpha = state.StrokeAlpha;
						visualImage.GraphicsState.FillOverprint = state.FillOverprint;
						visualImage.GraphicsState.StrokeOverprint = state.StrokeOverprint;
						visualImage.GraphicsState.OverprintMode = state.OverprintMode;
						visualImage.GraphicsState.ProcessResource = state.AddAction;
						visualImage.MarkedContentIdentifier = markedContentId;
						visualImage.OptionalContentGroup = UncheckForm;
						visualObjects.Add(visualImage);
					}
					else if (subtype == "/Form") {
						// Recursion guard: a form already being parsed higher up the chain is
						// skipped entirely, so a form that draws itself produces nothing instead
						// of recursing without end.
						if (ancestors.Contains(xobject)) {
							return;
						}
						ancestors.Add(xobject);
						// When Matrix is present, the form matrix is multiplied into a state
						// obtained from PdfGraphicsState.Create, and the local state variable is
						// reassigned to it. The grouped form object built below therefore uses the
						// combined CTM. Without Matrix, the nested parser receives the caller's
						// state object itself.
						PdfCosArray matrix = xobject[PdfNames.Matrix] as PdfCosArray;
						MivaFen.Graphics.PdfMatrix originalMatrix;
						if (matrix != null) {
							originalMatrix = new MivaFen.Graphics.PdfMatrix(matrix.ListPartition());
							state = MivaFen.Graphics.PdfGraphicsState.Create(state);
							state.CTM.Multiply(originalMatrix);
						}
						// The nested parser inherits the active marked-content id and the current
						// optional content group, and uses the same work buffer.
						AssistantQueue formParser = new AssistantQueue(state, new MivaFen.Graphics.PdfFormXObject(xobject), markedContentId, UncheckForm, workBuffer);
						// While the form is parsed, it becomes the resource owner used for
						// lookups, and its Parent entry points at the previous owner. Afterwards
						// Parent is cleared and the previous owner restored.
						xobject[PdfNames.Parent] = invoker.ListFile;
						PdfCosDictionary curDict = invoker.ListFile;
						invoker.ListFile = xobject;
						formParser.Context = invoker;
						formParser.ParseContent(xobject.DecodedStream, true, true, ancestors);
						xobject[PdfNames.Parent] = null;
						invoker.ListFile = curDict;
						// Removing the form once it is parsed blocks only nesting, so the same
						// form can still be drawn again later on the page.
						ancestors.Remove(xobject);
						// OrderOptions keeps the form as one grouped object holding its children.
						// Otherwise the children are appended one by one, as if drawn directly in
						// this stream.
						if (invoker.OrderOptions) {
							PdfPoint[] formCorners = null;
							double left = 0, top = 0, right = 0, bottom = 0;
							PdfCosArray bbox = xobject[PdfNames.BBox] as PdfCosArray;
							if (bbox != null) {
								double[] bboxValues = bbox.ListPartition();
								// BBox may list its corners in either order, so min and max
								// normalise it; here "top" holds the smaller y. Example: [100 50 0
								// 0] gives left 0, top 0, right 100 and bottom 50, so Width is 100
								// and Height 50. Without a BBox the corners stay null and both
								// sizes are 0.
								left = Math.Min(bboxValues[0], bboxValues[2]);
								top = Math.Min(bboxValues[1], bboxValues[3]);
								right = Math.Max(bboxValues[0], bboxValues[2]);
								bottom = Math.Max(bboxValues[1], bboxValues[3]);
								formCorners = new PdfPoint[] {new PdfPoint(left, top), new PdfPoint(right, top), new PdfPoint(right, bottom), new PdfPoint(left, bottom)};
								// Only the corners are mapped to the page; Width and Height below
								// stay in the form's own BBox units.
								state.CTM.TransformPoints(formCorners);
							}
							List<PdfVisualObject> innerFormVectors = new List<PdfVisualObject>();
							for (int i = 0; i < formParser.FormatControl.Count; i++) {
								innerFormVectors.Add((PdfVisualObject)formParser.FormatControl[i]);
							}
							PdfFormXObjectVisualObject formXObject = new PdfFormXObjectVisualObject(contentStreamContainer);
							formXObject.FormXObjectID = xobjectName.Value;
							formXObject.VisualObjects = new PdfVisualObjectCollection(innerFormVectors);
							formXObject.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
							formXObject.GraphicsState = new PdfVisualObjectGraphicsState();
							formXObject.GraphicsState.FillAlpha = state.FillAlpha;
							formXObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
							formXObject.GraphicsState.ClippingPath = state.ListPartition;
							formXObject.GraphicsState.FillOverprint = state.FillOverprint;
							formXObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
							formXObject.GraphicsState.OverprintMode = state.OverprintMode;
							formXObject.GraphicsState.ProcessResource = state.AddAction;
							formXObject.FormXObjectCorners = formCorners;
							formXObject.Width = right - left;
							formXObject.Height = bottom - top;
							PdfCosDictionary transparencyGroup = xobject[PdfNames.Group] as PdfCosDictionary;
							if (transparencyGroup != null) {
								// A Group dictionary on the form is converted and attached so the
								// grouped object keeps its transparency group settings.
								formXObject.TransparencyGroup = PdfGroupXObject.SortTeltanex(transparencyGroup);
							}
							formXObject.MarkedContentIdentifier = markedContentId;
							formXObject.OptionalContentGroup = UncheckForm;
							visualObjects.Add(formXObject);
						}
						else {
							// Flattened case: the children already carry their own CTM, clip, id
							// and group, taken from the state inside the form.
							for (int i = 0; i < formParser.FormatControl.Count; i++) {
								visualObjects.Add(formParser.FormatControl[i]);
							}
						}
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginImage) {
				// Inline image: the parameter dictionary is read from the work buffer through the
				// base parser's syncObjectHeader. Inline images have no resource name, so ImageID
				// stays null.
				PdfCosDictionary infoDictionary = syncObjectHeader.ProcessResource(workBuffer, 0, 0);
				PdfVisualImage visibleImage = new PdfVisualImage();
				visibleImage.ImageID = null;
				PdfPoint[] imageCorners = new PdfPoint[] {new PdfPoint(0, 0), new PdfPoint(1, 0), new PdfPoint(1, 1), new PdfPoint(0, 1)};
				state.CTM.TransformPoints(imageCorners);
				visibleImage.ImageCorners = imageCorners;
				visibleImage.Width = infoDictionary.ConnectFile(PdfNames.Width, 0);
				// Inline dictionaries may use the abbreviated keys, so W and H are tried when the
				// full key yields 0.
				if (visibleImage.Width == 0) {
					visibleImage.Width = infoDictionary.ConnectFile(PdfNames.W, 0);
				}
				visibleImage.Height = infoDictionary.ConnectFile(PdfNames.Height, 0);
				if (visibleImage.Height == 0) {
					visibleImage.Height = infoDictionary.ConnectFile(PdfNames.H, 0);
				}
				if (visibleImage.DisplayWidth != 0) {
					visibleImage.DpiX = visibleImage.Width * 72 / visibleImage.DisplayWidth;
				}
				if (visibleImage.DisplayHeight != 0) {
					visibleImage.DpiY = visibleImage.Height * 72 / visibleImage.DisplayHeight;
				}
				// HandleInlineImage receives a container wrapping the current resource owner. When
				// it returns null, the image keeps only its corners, size and DPI.
				PdfVisualImage inlineImage = HandleInlineImage(new PdfContentStreamContainer(((invoker.ListFile) as PdfCosDictionaryContainer)), infoDictionary, invoker.IncreaseControl, null);
				if (inlineImage != null) {
					visibleImage.ImageStream = inlineImage.ImageStream;
					visibleImage.ColorSpace = inlineImage.ColorSpace;
					visibleImage.BitsPerComponent = inlineImage.BitsPerComponent;
				}
				PdfVisualObject visualImage = new PdfImageVisualObject(visibleImage, contentStreamContainer);
				visualImage.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
				visualImage.GraphicsState = new PdfVisualObjectGraphicsState();
				visualImage.GraphicsState.ClippingPath = state.ListPartition;
				visualImage.GraphicsState.FillAlpha = state.FillAlpha;
				visualImage.GraphicsState.StrokeAlpha = state.StrokeAlpha;
				visualImage.GraphicsState.FillOverprint = state.FillOverprint;
				visualImage.GraphicsState.StrokeOverprint = state.StrokeOverprint;
				visualImage.GraphicsState.OverprintMode = state.OverprintMode;
				visualImage.GraphicsState.ProcessResource = state.AddAction;
				visualImage.MarkedContentIdentifier = markedContentId;
				visualImage.OptionalContentGroup = UncheckForm;
				visualObjects.Add(visualImage);
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace) {
				HandleSetStrokeColorSpace(state, invoker.ListFile, objectOperands[0] as PdfCosName);
			}
			else if (op == PdfContentStreamOperatorType.SetFillColorSpace) {
				HandleSetFillColorSpace(state, invoker.ListFile, objectOperands[0] as PdfCosName);
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColor) {
				HandleSetStrokeColor(state, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColorN) {
				// For SCN, the numeric components are applied first. In a Pattern colour space, a
				// name operand then replaces the colour space with a PdfPatternColorSpace built
				// from the named Pattern resource, or wrapping null when that resource is missing.
				// The name is stored on both the state and the colour space.
				HandleSetStrokeColor(state, doubleOperands);
				if (objectOperands.Count > 0) {
					if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern) {
						PdfPattern pattern = null;
						PdfCosName patternName = objectOperands[0] as PdfCosName;
						PdfCosDictionary patternDictionary = PdfContentStreamContainer.EditBitmap(invoker.ListFile, PdfNames.Pattern, patternName) as PdfCosDictionary;
						if (patternDictionary != null) {
							pattern = PdfPattern.CloneStore(patternDictionary);
						}
						state.StrokePatternColorID = patternName.Value;
						state.StrokeColorSpace = new PdfPatternColorSpace(pattern);
						state.StrokeColorSpace.ListFile = patternName.Value;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.SetFillColor) {
				HandleSetFillColor(state, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetFillColorN) {
				// Same handling as SCN, applied to the fill colour.
				HandleSetFillColor(state, doubleOperands);
				if (objectOperands.Count > 0) {
					if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern) {
						PdfPattern pattern = null;
						PdfCosName patternName = objectOperands[0] as PdfCosName;
						PdfCosDictionary patternDictionary = PdfContentStreamContainer.EditBitmap(invoker.ListFile, PdfNames.Pattern, patternName) as PdfCosDictionary;
						if (patternDictionary != null) {
							pattern = PdfPattern.CloneStore(patternDictionary);
						}
						state.FillPatternColorID = patternName.Value;
						state.FillColorSpace = new PdfPatternColorSpace(pattern);
						state.FillColorSpace.ListFile = patternName.Value;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.SetRgbStroke) {
				HandleSetRgbStroke(state, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetRgbFill) {
				HandleSetRgbFill(state, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetCmykStroke) {
				HandleSetCmykStroke(state, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetCmykFill) {
				HandleSetCmykFill(state, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetGrayStroke) {
				HandleSetGrayStroke(state, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetGrayFill) {
				HandleSetGrayFill(state, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetShading) {
				// sh paints a shading with no path. It becomes its own visual object, positioned
				// by the current CTM and limited by the current clip.
				if (objectOperands.Count > 0) {
					PdfCosName shadingName = objectOperands[0] as PdfCosName;
					PdfCosDictionaryContainer shadingDictionary = PdfContentStreamContainer.EditBitmap(invoker.ListFile, PdfNames.Shading, shadingName) as PdfCosDictionaryContainer;
					if (shadingDictionary != null) {
						PdfShading shading = PdfShading.ProcessResource(shadingDictionary);
						PdfShadingVisualObject shadingVisualObject = new PdfShadingVisualObject(contentStreamContainer);
						shadingVisualObject.Shading = shading;
						shadingVisualObject.ShadingID = shadingName.Value;
						shadingVisualObject.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
						shadingVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
						shadingVisualObject.GraphicsState.ClippingPath = state.ListPartition;
						shadingVisualObject.GraphicsState.FillAlpha = state.FillAlpha;
						shadingVisualObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
						shadingVisualObject.GraphicsState.FillOverprint = state.FillOverprint;
						shadingVisualObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
						shadingVisualObject.GraphicsState.OverprintMode = state.OverprintMode;
						shadingVisualObject.GraphicsState.ProcessResource = state.AddAction;
						shadingVisualObject.MarkedContentIdentifier = markedContentId;
						shadingVisualObject.OptionalContentGroup = UncheckForm;
						visualObjects.Add(shadingVisualObject);
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginText) {
				// Text state operators only update the graphics state. Text objects are produced
				// by the show operators below.
				HandleBeginText(state);
			}
			else if (op == PdfContentStreamOperatorType.SetTextMatrix) {
				HandleSetTextMatrix(state, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.MoveTextPosition) {
				HandleMoveTextPosition(state, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading) {
				HandleMoveTextPositionSetLeading(state, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.MoveStartNextTextLine) {
				HandleMoveStartNextTextLine(state);
			}
			else if (op == PdfContentStreamOperatorType.SetCharacterSpacing) {
				HandleSetCharacterSpacing(state, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetWordSpacing) {
				HandleSetWordSpacing(state, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetTextHorizontalScaling) {
				HandleSetTextHorizontalScaling(state, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetTextLeading) {
				HandleSetTextLeading(state, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetTextRendering) {
				HandleSetTextRendering(state, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetTextRise) {
				HandleSetTextRise(state, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetTextFontAndSize) {
				// Font selection is delegated to the text service, which first receives the
				// current state. The FontDictionary and FontDictionaryID copied into each text
				// object are read from that same state.
				textService.AddCommand(state);
				textService.HandleOperator(op, doubleOperands, objectOperands, ancestors);
			}
			else if (op == PdfContentStreamOperatorType.ShowText || op == PdfContentStreamOperatorType.ShowText2 || op == PdfContentStreamOperatorType.ShowText3 || op == PdfContentStreamOperatorType.ShowText4) {
				// The text service turns the show operator into runs collected in ProcessMenuItem.
				// Each run becomes a text object carrying the CTM, text matrix and spacing in
				// force now. The list is cleared afterwards so the next show operator does not
				// emit the same runs again.
				textService.AddCommand(state);
				textService.HandleOperator(op, doubleOperands, objectOperands, ancestors);
				for (int i = 0; i < textService.ProcessMenuItem.Count; i++) {
					PdfTextVisualObject textVisualObject = new PdfTextVisualObject(textService.ProcessMenuItem[i], contentStreamContainer);
					textVisualObject.RenderingMode = state.TextRenderingMode;
					textVisualObject.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
					textVisualObject.TextMatrix = new MivaFen.Graphics.PdfMatrix(state.Tm);
					textVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
					textVisualObject.GraphicsState.ClippingPath = state.ListPartition;
					textVisualObject.GraphicsState.FillAlpha = state.FillAlpha;
					textVisualObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
					textVisualObject.GraphicsState.FillOverprint = state.FillOverprint;
					textVisualObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
					textVisualObject.GraphicsState.OverprintMode = state.OverprintMode;
					textVisualObject.GraphicsState.ProcessResource = state.AddAction;
					textVisualObject.CharacterSpacing = state.CharacterSpacing;
					textVisualObject.WordSpacing = state.WordSpacing;
					textVisualObject.HorizontalScaling = state.HorizontalScaling;
					textVisualObject.TextLeading = state.TextLeading;
					textVisualObject.TextRise = state.TextRise;
					textVisualObject.FormatOutline = state.FontDictionary;
					textVisualObject.AddVector = state.FontDictionaryID;
					textVisualObject.MarkedContentIdentifier = markedContentId;
					textVisualObject.OptionalContentGroup = UncheckForm;
					visualObjects.Add(textVisualObject);
				}
				textService.ProcessMenuItem.Clear();
			}
		}
		#endregion
		/// <summary>
		/// Builds the stroke pen from the stroke colour space and the line width. In a Pattern
		/// space, the converted colour is cast with "as", so the pen gets null if the conversion
		/// returns another type. Cap, join, dash pattern and dash phase are then copied from the
		/// state.
		/// </summary>
		private void ApplyPen(MivaFen.Graphics.PdfGraphicsState state, PdfPathVisualObject pathVisualObject)
		{
			if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern) {
				pathVisualObject.Pen = new PdfPatternPen(state.StrokeColorSpace.OrderOptions(state.StrokeColor) as PdfPatternColor, state.LineWidth);
			}
			else {
				pathVisualObject.Pen = new MivaFen.Graphics.PdfPen(state.StrokeColorSpace.OrderOptions(state.StrokeColor), state.LineWidth);
			}
			pathVisualObject.Pen.LineCap = state.LineCap;
			pathVisualObject.Pen.LineJoin = state.LineJoin;
			pathVisualObject.Pen.DashPattern = state.DashPattern;
			pathVisualObject.Pen.DashOffset = state.DashPhase;
		}
		/// <summary>
		/// Produces the page-space path used for painting. Each stored item is rebuilt through the
		/// PdfPathItem copy constructor and its points replaced by their CTM images. Items without
		/// points, such as CloseSubpath, pass through unchanged. The CTM used is the one in force
		/// at paint time, not when the points were added.
		/// </summary>
		private List<PdfPathItem> TransformPathItems(MivaFen.Graphics.PdfGraphicsState state)
		{
			List<PdfPathItem> pathItems = new List<PdfPathItem>();
			for (int i = 0; i < currentPathItems.Count; i++) {
				PdfPathItem newItem = new PdfPathItem(currentPathItems[i]);
				if (newItem.Points != null) {
					for (int p = 0; p < newItem.Points.Length; p++) {
						newItem.Points[p] = state.CTM.TransformPoint(newItem.Points[p]);
					}
				}
				pathItems.Add(newItem);
			}
			return pathItems;
		}
		/// <summary>
		/// Stroke only: the object gets a pen and no brush. The accumulated path is then replaced
		/// by a new empty list so the next path starts clean.
		/// </summary>
		private void AddStrokePath(MivaFen.Graphics.PdfGraphicsState state)
		{
			List<PdfPathItem> pathItems = TransformPathItems(state);
			PdfPathVisualObject pathVisualObject = new PdfPathVisualObject(contentStreamContainer);
			pathVisualObject.PathItems = new PdfPathItemCollection(pathItems);
			ApplyPen(state, pathVisualObject);
			pathVisualObject.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
			pathVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
			pathVisualObject.GraphicsState.ClippingPath = state.ListPartition;
			pathVisualObject.GraphicsState.FillAlpha = state.FillAlpha;
			pathVisualObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
			pathVisualObject.GraphicsState.FillOverprint = state.FillOverprint;
			pathVisualObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
			pathVisualObject.GraphicsState.OverprintMode = state.OverprintMode;
			pathVisualObject.GraphicsState.ProcessResource = state.AddAction;
			pathVisualObject.MarkedContentIdentifier = markedContentId;
			pathVisualObject.OptionalContentGroup = UncheckForm;
			visualObjects.Add(pathVisualObject);
			currentPathItems = new List<PdfPathItem>();
		}
		/// <summary>
		/// Fill only: the object gets a brush and no pen. FillOddEven maps to Alternate (even-odd);
		/// the other fill operators map to Winding (non-zero).
		/// </summary>
		private void AddFillPath(MivaFen.Graphics.PdfGraphicsState state, PdfContentStreamOperatorType op)
		{
			List<PdfPathItem> pathItems = TransformPathItems(state);
			PdfPathVisualObject pathVisualObject = new PdfPathVisualObject(contentStreamContainer);
			pathVisualObject.PathItems = new PdfPathItemCollection(pathItems);
			pathVisualObject.FillMode = op == PdfContentStreamOperatorType.FillOddEven ? PdfFillMode.Alternate : PdfFillMode.Winding;
			if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern) {
				pathVisualObject.Brush = new PdfPatternBrush(state.FillColorSpace.OrderOptions(state.FillColor) as PdfPatternColor);
			}
			else {
				pathVisualObject.Brush = new PdfBrush(state.FillColorSpace.OrderOptions(state.FillColor));
			}
			pathVisualObject.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
			pathVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
			pathVisualObject.GraphicsState.ClippingPath = state.ListPartition;
			pathVisualObject.GraphicsState.FillAlpha = state.FillAlpha;
			pathVisualObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
			pathVisualObject.GraphicsState.FillOverprint = state.FillOverprint;
			pathVisualObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
			pathVisualObject.GraphicsState.OverprintMode = state.OverprintMode;
			pathVisualObject.GraphicsState.ProcessResource = state.AddAction;
			pathVisualObject.MarkedContentIdentifier = markedContentId;
			pathVisualObject.OptionalContentGroup = UncheckForm;
			visualObjects.Add(pathVisualObject);
			currentPathItems = new List<PdfPathItem>();
		}
		/// <summary>
		/// Fill and stroke: the object gets both pen and brush. The even-odd test covers both the
		/// plain and the closing forms of the operator.
		/// </summary>
		private void AddFillStrokePath(MivaFen.Graphics.PdfGraphicsState state, PdfContentStreamOperatorType op)
		{
			List<PdfPathItem> pathItems = TransformPathItems(state);
			PdfPathVisualObject pathVisualObject = new PdfPathVisualObject(contentStreamContainer);
			pathVisualObject.PathItems = new PdfPathItemCollection(pathItems);
			pathVisualObject.FillMode = (op == PdfContentStreamOperatorType.FillEvenOddStroke || op == PdfContentStreamOperatorType.CloseFillEvenOddStroke) ? PdfFillMode.Alternate : PdfFillMode.Winding;
			ApplyPen(state, pathVisualObject);
			if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern) {
				pathVisualObject.Brush = new PdfPatternBrush(state.FillColorSpace.OrderOptions(state.FillColor) as PdfPatternColor);
			}
			else {
				pathVisualObject.Brush = new PdfBrush(state.FillColorSpace.OrderOptions(state.FillColor));
			}
			pathVisualObject.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
			pathVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
			pathVisualObject.GraphicsState.ClippingPath = state.ListPartition;
			pathVisualObject.GraphicsState.FillAlpha = state.FillAlpha;
			pathVisualObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
			pathVisualObject.GraphicsState.FillOverprint = state.FillOverprint;
			pathVisualObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
			pathVisualObject.GraphicsState.OverprintMode = state.OverprintMode;
			pathVisualObject.GraphicsState.ProcessResource = state.AddAction;
			pathVisualObject.MarkedContentIdentifier = markedContentId;
			pathVisualObject.OptionalContentGroup = UncheckForm;
			visualObjects.Add(pathVisualObject);
			currentPathItems = new List<PdfPathItem>();
		}
		/// <summary>
		/// Adds the clip as its own object flagged IsClippingPath, with no pen or brush. Its own
		/// ClippingPath is the clip in force before it, because the state is updated only at the
		/// end. Every later object painted under this state then carries this object as its clip.
		/// currentPathItems is deliberately left intact for the paint or n that follows.
		/// </summary>
		private void AddClippingPath(MivaFen.Graphics.PdfGraphicsState state, PdfContentStreamOperatorType op)
		{
			List<PdfPathItem> pathItems = TransformPathItems(state);
			PdfPathVisualObject pathVisualObject = new PdfPathVisualObject(contentStreamContainer);
			pathVisualObject.PathItems = new PdfPathItemCollection(pathItems);
			pathVisualObject.FillMode = op == PdfContentStreamOperatorType.SetClipEvenOdd ? PdfFillMode.Alternate : PdfFillMode.Winding;
			pathVisualObject.IsClippingPath = true;
			pathVisualObject.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
			pathVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
			pathVisualObject.GraphicsState.ClippingPath = state.ListPartition;
			pathVisualObject.GraphicsState.FillAlpha = state.FillAlpha;
			pathVisualObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
			pathVisualObject.GraphicsState.FillOverprint = state.FillOverprint;
			pathVisualObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
			pathVisualObject.GraphicsState.OverprintMode = state.OverprintMode;
			pathVisualObject.GraphicsState.ProcessResource = state.AddAction;
			pathVisualObject.MarkedContentIdentifier = markedContentId;
			pathVisualObject.OptionalContentGroup = UncheckForm;
			visualObjects.Add(pathVisualObject);
			state.ListPartition = pathVisualObject;
		}
		/// <summary>
		/// n ends a path without painting, and an empty path adds nothing. When the most recent
		/// output object is a clipping path, as after W n, the items are dropped so that no second
		/// copy of the clip geometry is recorded. Otherwise the path is still recorded, with no pen
		/// or brush.
		/// </summary>
		private void AddEndPath(MivaFen.Graphics.PdfGraphicsState state)
		{
			if (currentPathItems.Count == 0) {
				return;
			}
			PdfPathVisualObject pathVisualObject = null;
			if (visualObjects.Count > 0) {
				pathVisualObject = visualObjects[visualObjects.Count - 1] as PdfPathVisualObject;
				if (pathVisualObject != null) {
					if (pathVisualObject.IsClippingPath) {
						currentPathItems = new List<PdfPathItem>();
						return;
					}
				}
			}
			List<PdfPathItem> pathItems = TransformPathItems(state);
			pathVisualObject = new PdfPathVisualObject(contentStreamContainer);
			pathVisualObject.PathItems = new PdfPathItemCollection(pathItems);
			pathVisualObject.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
			pathVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
			pathVisualObject.GraphicsState.ClippingPath = state.ListPartition;
			pathVisualObject.GraphicsState.FillAlpha = state.FillAlpha;
			pathVisualObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
			pathVisualObject.GraphicsState.FillOverprint = state.FillOverprint;
			pathVisualObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
			pathVisualObject.GraphicsState.OverprintMode = state.OverprintMode;
			pathVisualObject.GraphicsState.ProcessResource = state.AddAction;
			pathVisualObject.MarkedContentIdentifier = markedContentId;
			pathVisualObject.OptionalContentGroup = UncheckForm;
			visualObjects.Add(pathVisualObject);
			currentPathItems = new List<PdfPathItem>();
		}
	}
}
