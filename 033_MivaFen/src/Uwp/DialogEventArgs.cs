/*
 * Walks the operators of a page or form content stream and turns painting operators into visual
 * objects for paths, images, shadings, forms and text. The base parser calls HandleOperator once
 * per operator with the graphics state stack it owns. Path construction operators collect
 * untransformed items in _path, and each painting or clipping operator maps them through the
 * current CTM into one visual object. Font and text-showing operators, plus BDC, are passed to a
 * second extractor, which is given the current state first, and its TestPartition entries are
 * wrapped as text objects. Form XObjects are parsed by a nested instance that shares the ancestors
 * set, and every object is stamped with the active marked-content identifier and optional content
 * group.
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

#pragma warning disable 1573 // Parameter has no matching param tag in the XML comment (but other parameters do)

namespace MivaFen.Uwp
{
	/// <summary>
	/// Represents graphics extractor. 
	/// </summary>
	internal class DialogEventArgs : PdfContentParser
	{
		#region Private Fields

		/// <summary>
		/// Stack of optional content groups, one entry per open BMC/BDC plus the entry pushed by
		/// the constructor (which may be null). EMC pops it, and CurrentOptionalContentGroup reads
		/// its top.
		/// </summary>
		private Stack<PdfOptionalContentBase> _ocgStack;
		/// <summary>
		/// Helper extractor that gets BDC, Tf and the text-showing operators. It is built with the
		/// same container, initial state, identifier and work buffer as this instance, and its
		/// Context is refreshed on every HandleOperator call.
		/// </summary>
		private ActivatorToken _colorSpaceExtractor;
		/// <summary>
		/// Path items as given by the operands, before any transform. Every painting handler and
		/// HandleEndPath replace the list with a new one. HandleSetClip keeps it, so the following
		/// n or paint operator still sees the clip path.
		/// </summary>
		private List<PdfPathItem> _path;
		private List<PdfVisualObject> _visualObjects;
		/// <summary>
		/// Marked-content identifier copied onto every visual object. The value -1 means none is
		/// active.
		/// </summary>
		private int _markedContentIdentifier;
		/// <summary>
		/// Depth of marked-content nesting counted from where the identifier was set. When EMC
		/// brings it back to 0, the identifier is reset to -1.
		/// </summary>
		private int _markedContentLevel;

		#endregion Private Fields

		#region Public Constructors

		/// <summary>
		/// Creates new instance of graphics extractor.
		/// </summary>
		/// <param name="parent">Parent resource instance.</param>
		/// <param name="len">Initial marked content identifier.</param>
		/// <param name="workBuffer">Document working buffer.</param>
		internal DialogEventArgs(PdfContentStreamContainer parent, int len, byte[] workBuffer)
			: this(new PdfGraphicsState(), parent, len, null, workBuffer)
		{
		}

		/// <summary>
		/// Creates new instance of graphics extractor.
		/// </summary>
		/// <param name="content">Parent resource instance.</param>
		/// <param name="len">Initial marked content identifier.</param>
		/// <param name="workBuffer">Document working buffer.</param>
		internal DialogEventArgs(PdfGraphicsState currentGraphicsState, PdfContentStreamContainer content, int len, PdfOptionalContentBase oc, byte[] workBuffer)
			: base(content, currentGraphicsState, workBuffer)
		{
			_visualObjects = new List<PdfVisualObject>();
			_colorSpaceExtractor = new ActivatorToken(content, currentGraphicsState, len, workBuffer);
			_path = new List<PdfPathItem>();
			_markedContentIdentifier = len;
			// An inherited identifier (len other than -1) starts at depth 1. A balanced BMC/EMC
			// pair inside a nested form then goes 1→2→1, never reaching 0, so the identifier
			// passed in from the caller lasts for the whole stream.
			_markedContentLevel = (len != -1) ? 1 : 0;
			_ocgStack = new Stack<PdfOptionalContentBase>();
			// Pushing the inherited group, even a null one, means EMC operators that match the
			// stream's own BMC/BDC never pop the caller's group.
			_ocgStack.Push(oc);
		}

		#endregion Public Constructors

		#region Internal Properties

		/// <summary>
		/// Gets current optional content group.
		/// </summary>
		internal PdfOptionalContentBase CurrentOptionalContentGroup
		{
			// Returns the top of the stack without removing it, or null when extra EMC operators
			// have emptied the stack.
			get
			{
				PdfOptionalContentBase oc = null;
				if (_ocgStack.Count > 0)
				{
					oc = _ocgStack.Peek();
				}
				return oc;
			}
		}

		/// <summary>
		/// Gets extracted visual objects collection.
		/// </summary>
		internal List<PdfVisualObject> VisualObjects => _visualObjects;

		#endregion Internal Properties

		#region Public Methods

		/// <summary>
		/// Executes action for specified operator.
		/// </summary>
		/// <param name="op">Operator.</param>
		/// <param name="doubleOperands">Numeric operator operands.</param>
		/// <param name="objectOperands">Object operator operands.</param>
		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			// The helper's Context is reset on every call, so it resolves resources against the
			// same object as this instance, including the form dictionary swapped in while a
			// nested form is parsed.
			ComponentStream content = context as ComponentStream;

			_colorSpaceExtractor.Context = content;

			// Most branches change this top state in place. Changes made after a q therefore apply
			// only to the pushed copy.
			PdfGraphicsState gs = graphicsState.Peek();

			// BDC: the first operand is the tag and the second is either an inline property
			// dictionary or a name. A name is resolved to an optional content group only when the
			// tag is /OC.
			if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
			{
				bool oc = false;
				PdfOptionalContentBase current_oc = this.CurrentOptionalContentGroup;
				if (objectOperands.Count > 0)
				{
					PdfCosName name = objectOperands[0] as PdfCosName;
					oc = name != null && name.Value == "/OC";
				}
				if (objectOperands.Count > 1)
				{
					PdfCosDictionary markedContentProperty = objectOperands[1] as PdfCosDictionary;
					if (markedContentProperty != null)
					{
						int mcid = markedContentProperty.ReduceView(PdfNames.MCID, -1);
						// An MCID is adopted only when none is active, so nested BDCs keep the
						// outer one. For example, with outer MCID 3 and inner MCID 7, objects
						// inside both are still stamped 3.
						if (mcid != -1 && _markedContentIdentifier == -1)
						{
							_markedContentIdentifier = mcid;
						}
					}
					PdfCosName ocgName = objectOperands[1] as PdfCosName;
					if (ocgName != null && oc)
					{
						string oc_name = ocgName.Value;
						current_oc = contentStreamContainer.BatchBuildDevice(oc_name);
					}
				}
				// Depth is counted only while an identifier is active. Marked content opened
				// before any MCID leaves the level at 0.
				if (_markedContentIdentifier != -1)
				{
					_markedContentLevel++;
				}
				// Every BDC pushes exactly one entry, the inherited group when no /OC name was
				// resolved, so the matching EMC pops the right entry.
				_ocgStack.Push(current_oc);
				_colorSpaceExtractor.UnregisterSolution(gs);
				_colorSpaceExtractor.HandleOperator(op, doubleOperands, objectOperands, ancestors);
				return;
			}
			else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
			{
				// BMC never sets an identifier. It only deepens an active one and pushes a copy of
				// the current group so its EMC stays balanced.
				if (_markedContentLevel > 0)
				{
					_markedContentLevel++;
				}
				_ocgStack.Push(this.CurrentOptionalContentGroup);
				return;
			}
			else if (op == PdfContentStreamOperatorType.EndMarkedContent)
			{
				// Example: a BDC with MCID 5 raises the level from 0 to 1, and its EMC lowers it
				// to 0, which clears the identifier. The popped group is discarded, because the
				// getter reads the new top.
				if (_markedContentLevel > 0)
				{
					_markedContentLevel--;
				}
				if (_markedContentLevel == 0)
				{
					_markedContentIdentifier = -1;
				}
				if (_ocgStack.Count > 0)
				{
					PdfOptionalContentBase oc = _ocgStack.Pop();
				}
				return;
			}
			else if (op == PdfContentStreamOperatorType.SaveGraphicsState)
			{
				// q pushes a new state filled from the current one by UpdateFromGraphicsState.
				// Later operators change only this copy until the matching Q.
				PdfGraphicsState gs_new = new PdfGraphicsState();
				gs_new.UpdateFromGraphicsState(gs);
				graphicsState.Push(gs_new);
				return;
			}
			else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
			{
				// The bottom state is never popped, so an unbalanced Q leaves graphicsState.Peek
				// valid for the next operator.
				if (graphicsState.Count > 1)
				{
					PdfGraphicsState restored_gs = graphicsState.Pop();
				}
				return;
			}
			else if (op == PdfContentStreamOperatorType.SetGraphicsState)
			{
				// The ExtGState name is kept on the state as EditBitmap and copied later into each
				// visual object's FreeQueue.
				PdfCosName gsName = objectOperands[0] as PdfCosName;
				gs.EditBitmap = gsName.Value;

				PdfCosDictionary extGState = PdfContentStreamContainer.UpdatePackage(content.OrderPage, PdfNames.ExtGState, gsName) as PdfCosDictionary;
				if (extGState != null)
				{
					// Each key is read with the current value as its default, so keys missing from
					// the ExtGState leave the state unchanged.
					gs.LineWidth = extGState.GetKeyValueAsNumber(PdfNames.LW, gs.LineWidth);
					gs.LineCap = (PdfLineCap)(int)extGState.GetKeyValueAsNumber(PdfNames.LC, (double)gs.LineCap);
					gs.LineJoin = (PdfLineJoin)(int)extGState.GetKeyValueAsNumber(PdfNames.LJ, (double)gs.LineJoin);
					gs.MiterLimit = extGState.GetKeyValueAsNumber(PdfNames.ML, gs.MiterLimit);
					gs.FillAlpha = extGState.GetKeyValueAsNumber(PdfNames.ca, gs.FillAlpha);
					gs.StrokeAlpha = extGState.GetKeyValueAsNumber(PdfNames.CA, gs.StrokeAlpha);
					gs.FillOverprint = extGState.GetKeyValueAsBool(PdfNames.op, gs.FillOverprint);
					gs.StrokeOverprint = extGState.GetKeyValueAsBool(PdfNames.OP, gs.StrokeOverprint);
					gs.OverprintMode = extGState.ReduceView(PdfNames.OPM, gs.OverprintMode);
					// A BM value such as "/Multiply" loses its leading slash through Substring(1)
					// and is parsed case-insensitively. Any exception keeps the previous blend
					// mode. This branch has no return, but nothing follows it in the method.
					try
					{
						string bmvalue = extGState.GetKeyValueAsString(PdfNames.BM, "/Normal");
						gs.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), bmvalue.Substring(1), true);
					}
					catch{}
				}

			}
			else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
			{
				HandleConcatenateMatrix(gs, doubleOperands);
				return;
			}
			else if (op == PdfContentStreamOperatorType.SetLineWidth)
			{
				HandleSetLineWidth(gs, doubleOperands);
				return;
			}
			else if (op == PdfContentStreamOperatorType.SetLineCap)
			{
				HandleSetLineCap(gs, doubleOperands);
				return;
			}
			else if (op == PdfContentStreamOperatorType.SetLineJoin)
			{
				HandleSetLineJoin(gs, doubleOperands);
				return;
			}
			else if (op == PdfContentStreamOperatorType.SetLineDashPattern)
			{
				HandleSetLineDashPattern(gs, doubleOperands, objectOperands);
				return;
			}
			else if (op == PdfContentStreamOperatorType.MoveTo || op == PdfContentStreamOperatorType.LineTo)
			{
				// Coordinates are read from index 1 onward, so m and l need at least three
				// entries. Shorter or null operand arrays drop the operator silently.
				if (doubleOperands == null || doubleOperands.Length < 3)
				{
					return;
				}
				PdfPathItem item = new PdfPathItem(op == PdfContentStreamOperatorType.MoveTo ? PdfPathItemType.MoveTo : PdfPathItemType.LineTo);
				item.Points = new PdfPoint[] { new PdfPoint(doubleOperands[1], doubleOperands[2]) };
				_path.Add(item);
				return;
			}
			else if (op == PdfContentStreamOperatorType.CCurveTo)
			{
				// c carries three points, that is six coordinates at indices 1 to 6.
				if (doubleOperands == null || doubleOperands.Length < 7)
				{
					return;
				}
				PdfPathItem item = new PdfPathItem(PdfPathItemType.CCurveTo);
				item.Points = new PdfPoint[] { new PdfPoint(doubleOperands[1], doubleOperands[2]), new PdfPoint(doubleOperands[3], doubleOperands[4]), new PdfPoint(doubleOperands[5], doubleOperands[6]) };
				_path.Add(item);
				return;
			}
			else if (op == PdfContentStreamOperatorType.VCurveTo || op == PdfContentStreamOperatorType.YCurveTo)
			{
				// v and y carry two points. The item type keeps which one it was, so the missing
				// control point can be told apart later.
				if (doubleOperands == null || doubleOperands.Length < 5)
				{
					return;
				}
				PdfPathItem item = new PdfPathItem(op == PdfContentStreamOperatorType.VCurveTo ? PdfPathItemType.VCurveTo : PdfPathItemType.YCurveTo);
				item.Points = new PdfPoint[] { new PdfPoint(doubleOperands[1], doubleOperands[2]), new PdfPoint(doubleOperands[3], doubleOperands[4]) };
				_path.Add(item);
				return;
			}
			else if (op == PdfContentStreamOperatorType.Rectangle)
			{
				// A rectangle is stored as two opposite corners. For example, x=10, y=20, w=30,
				// h=40 gives (10,20) and (40,60), and a negative width puts the second corner to
				// the left.
				if (doubleOperands == null || doubleOperands.Length < 5)
				{
					return;
				}
				PdfPathItem item = new PdfPathItem(PdfPathItemType.Rectangle);
				item.Points = new PdfPoint[] { new PdfPoint(doubleOperands[1], doubleOperands[2]), new PdfPoint(doubleOperands[1] + doubleOperands[3], doubleOperands[2] + doubleOperands[4]) };
				_path.Add(item);
				return;
			}
			else if (op == PdfContentStreamOperatorType.CloseSubpath)
			{
				// The close marker has no points. CTM copies it without change because its Points
				// is null.
				PdfPathItem item = new PdfPathItem(PdfPathItemType.CloseSubpath);
				_path.Add(item);
				return;
			}
			else if (op == PdfContentStreamOperatorType.Stroke)
			{
				HandleStroke(gs);
				return;
			}
			else if (op == PdfContentStreamOperatorType.CloseStroke)
			{
				// s is handled as h followed by S.
				PdfPathItem item = new PdfPathItem(PdfPathItemType.CloseSubpath);
				_path.Add(item);
				HandleStroke(gs);
				return;
			}
			else if (op == PdfContentStreamOperatorType.FillNonZero || op == PdfContentStreamOperatorType.FillNonZero2 || op == PdfContentStreamOperatorType.FillOddEven)
			{
				// The nonzero-winding fill variants and f* share HandleFill, which picks odd-even
				// only for FillOddEven.
				HandleFill(gs, op);
				return;
			}
			else if (op == PdfContentStreamOperatorType.FillNonZeroStroke || op == PdfContentStreamOperatorType.FillEvenOddStroke)
			{
				HandleFillStroke(gs, op);
				return;
			}
			else if (op == PdfContentStreamOperatorType.CloseFillNonZeroStroke || op == PdfContentStreamOperatorType.CloseFillEvenOddStroke)
			{
				// b and b* append a close marker before the combined fill and stroke.
				PdfPathItem item = new PdfPathItem(PdfPathItemType.CloseSubpath);
				_path.Add(item);
				HandleFillStroke(gs, op);
				return;
			}
			else if (op == PdfContentStreamOperatorType.EndPath)
			{
				HandleEndPath(gs);
				return;
			}
			else if (op == PdfContentStreamOperatorType.SetClipNonZero || op == PdfContentStreamOperatorType.SetClipEvenOdd)
			{
				// W and W* record the clip at once but keep the path buffer. A following n then
				// discards it, and a paint operator reuses it.
				HandleSetClip(gs, op);
				return;
			}
			else if (op == PdfContentStreamOperatorType.DisplayXObject)
			{
				PdfCosName xObjectName = objectOperands[0] as PdfCosName;
				// The XObject name is resolved through UpdatePackage against content.OrderPage,
				// which during a nested form parse is the form's own dictionary.
				PdfCosStream xObject = PdfContentStreamContainer.UpdatePackage(content.OrderPage, PdfNames.XObject, xObjectName) as PdfCosStream;
				if (xObject != null)
				{
					string subType = xObject.ExitReference("/Subtype", "");
					if (subType == "/Image")
					{
						// Pixel data is decoded only when OrderDevice is set. Otherwise an empty
						// PdfVisualImage carries just the metadata filled in below.
						PdfVisualImage image = content.OrderDevice ? PdfImageDecoder.Decode(xObject, false, true, false, null) : new PdfVisualImage();
						image.CosStream = xObject;
						image.ImageID = xObjectName.Value;
						// The unit square mapped through the CTM gives the image's four corners on
						// the page.
						PdfPoint[] corners = new PdfPoint[] { new PdfPoint(0, 0), new PdfPoint(1, 0), new PdfPoint(1, 1), new PdfPoint(0, 1) };
						gs.CTM.TransformPoints(corners);
						image.ImageCorners = corners;
						image.Width = xObject.ReduceView(PdfNames.Width, 0);
						image.Height = xObject.ReduceView(PdfNames.Height, 0);
						// Resolution is pixels times 72 divided by the display size. For example,
						// 300 pixels shown across 144 units gives 150. A zero display size leaves
						// DpiX or DpiY unset rather than dividing by zero.
						if (image.DisplayWidth != 0)
						{
							image.DpiX = (image.Width * 72) / image.DisplayWidth;
						}
						if (image.DisplayHeight != 0)
						{
							image.DpiY = (image.Height * 72) / image.DisplayHeight;
						}
						image.BitsPerComponent = xObject.ReduceView(PdfNames.BitsPerComponent, 0);
						if (xObject[PdfNames.ColorSpace] != null)
						{
							image.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(xObject[PdfNames.ColorSpace]);
						}
						// The image object snapshots the CTM and records the current clipping
						// object (gs.ChangeIcon), alphas, overprint settings and ExtGState name.
						PdfVisualObject vo = new PdfImageVisualObject(image, contentStreamContainer);
						vo.CTM = new PdfMatrix(gs.CTM);
						vo.GraphicsState = new PdfVisualObjectGraphicsState();
						vo.GraphicsState.ClippingPath = gs.ChangeIcon;
						vo.GraphicsState.FillAlpha = gs.FillAlpha;
						vo.GraphicsState.StrokeAlpha = gs.StrokeAlpha;
						vo.GraphicsState.FillOverprint = gs.FillOverprint;
						vo.GraphicsState.StrokeOverprint = gs.StrokeOverprint;
						vo.GraphicsState.OverprintMode = gs.OverprintMode;
						vo.GraphicsState.FreeQueue = gs.EditBitmap;
						vo.MarkedContentIdentifier = _markedContentIdentifier;
						vo.OptionalContentGroup = this.CurrentOptionalContentGroup;
						_visualObjects.Add(vo);
						return;
					}
					else if (subType == "/Form")
					{
						// A form already being parsed further up the chain is skipped. This stops
						// a form that draws itself, directly or through others, from recursing
						// without end.
						if (ancestors.Contains(xObject))
						{
							return;
						}
						// added records whether this call put the form into the set, so only this
						// call removes it after parsing.
						bool added = ancestors.Add(xObject);
						// The form's /Matrix is multiplied into the CTM of the state returned by
						// PdfGraphicsState.Create(gs). That state is what the nested parse and the
						// form's bounding corners use.
						PdfCosArray pdfMatrix = xObject[PdfNames.Matrix] as PdfCosArray;
						if (pdfMatrix != null)
						{
							PdfMatrix m = new PdfMatrix(pdfMatrix.ChangeIcon());
							gs = PdfGraphicsState.Create(gs);
							gs.CTM.Multiply(m);
						}
						// The nested instance inherits the active identifier and optional content
						// group, so objects inside the form are tagged like the Do operator that
						// drew it.
						DialogEventArgs extractor = new DialogEventArgs(gs, new PdfFormXObject(xObject), _markedContentIdentifier, this.CurrentOptionalContentGroup, workBuffer);
						// While the form is parsed, its Parent is set to the current dictionary
						// and content.OrderPage points to the form, so resource lookups go to the
						// form first. The previous dictionary is saved before the switch and both
						// are restored afterward.
						xObject[PdfNames.Parent] = content.OrderPage;
						PdfCosDictionary parent = content.OrderPage;
						content.OrderPage = xObject;
						extractor.Context = content;
						extractor.ParseContent(xObject.DecodedStream, true, true, ancestors);
						xObject[PdfNames.Parent] = null;
						content.OrderPage = parent;
						if (added)
						{
							ancestors.Remove(xObject);
						}
						// With SelectEmulator set, the form's objects are kept grouped under one
						// form visual object. Otherwise they are appended to this list directly.
						if (content.SelectEmulator)
						{
							PdfPoint[] corners = null;
							double minx = 0;
							double miny = 0;
							double maxx = 0;
							double maxy = 0;
							// BBox corners are sorted with Min and Max, so [100 50 0 0] gives min
							// (0,0), max (100,50), width 100 and height 50. Without a usable BBox
							// the corners stay null and the size is 0 by 0.
							PdfCosArray bbox = xObject[PdfNames.BBox] as PdfCosArray;
							if (bbox != null)
							{
								double[] bboxArray = bbox.ChangeIcon();
								if (bboxArray != null && bboxArray.Length >= 4)
								{
									minx = Math.Min(bboxArray[0], bboxArray[2]);
									miny = Math.Min(bboxArray[1], bboxArray[3]);
									maxx = Math.Max(bboxArray[0], bboxArray[2]);
									maxy = Math.Max(bboxArray[1], bboxArray[3]);
									corners = new PdfPoint[] { new PdfPoint(minx, miny), new PdfPoint(maxx, miny), new PdfPoint(maxx, maxy), new PdfPoint(minx, maxy) };
									gs.CTM.TransformPoints(corners);
								}
							}

							// The children are copied into a new list before being wrapped in the
							// form object's collection.
							List<PdfVisualObject> visualObjects = new List<PdfVisualObject>();
							for (int i = 0; i < extractor.VisualObjects.Count; i++)
							{
								visualObjects.Add(extractor.VisualObjects[i]);
							}
							PdfFormXObjectVisualObject vo = new PdfFormXObjectVisualObject(contentStreamContainer);
							vo.FormXObjectID = xObjectName.Value;
							vo.VisualObjects = new PdfVisualObjectCollection(visualObjects);
							vo.CTM = new PdfMatrix(gs.CTM);
							vo.GraphicsState = new PdfVisualObjectGraphicsState();
							vo.GraphicsState.FillAlpha = gs.FillAlpha;
							vo.GraphicsState.StrokeAlpha = gs.StrokeAlpha;
							vo.GraphicsState.ClippingPath = gs.ChangeIcon;
							vo.GraphicsState.FillOverprint = gs.FillOverprint;
							vo.GraphicsState.StrokeOverprint = gs.StrokeOverprint;
							vo.GraphicsState.OverprintMode = gs.OverprintMode;
							vo.GraphicsState.FreeQueue = gs.EditBitmap;
							vo.FormXObjectCorners = corners;
							vo.Width = maxx - minx;
							vo.Height = maxy - miny;
							PdfCosDictionary group = xObject[PdfNames.Group] as PdfCosDictionary;
							if (group != null)
							{
								// A /Group dictionary on the form becomes the object's
								// TransparencyGroup through PdfGroupXObject.IncreaseFunction.
								vo.TransparencyGroup = PdfGroupXObject.IncreaseFunction(group);
							}
							vo.MarkedContentIdentifier = _markedContentIdentifier;
							vo.OptionalContentGroup = this.CurrentOptionalContentGroup;
							_visualObjects.Add(vo);
						}
						else
						{
							for (int i = 0; i < extractor.VisualObjects.Count; i++)
							{
								_visualObjects.Add(extractor.VisualObjects[i]);
							}
						}
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginImage)
			{
				// Inline images have no resource name, so ImageID stays null. The attribute
				// dictionary comes from valuesToken.FreeQueue using the shared work buffer.
				PdfCosDictionary imageAttributes = valuesToken.FreeQueue(workBuffer, 0L, 0);
				PdfVisualImage image = new PdfVisualImage();
				image.ImageID = null;
				PdfPoint[] corners = new PdfPoint[] { new PdfPoint(0, 0), new PdfPoint(1, 0), new PdfPoint(1, 1), new PdfPoint(0, 1) };
				gs.CTM.TransformPoints(corners);
				image.ImageCorners = corners;
				image.Width = imageAttributes.ReduceView("/Width", 0);
				// Inline dictionaries may use the short keys /W and /H. These are tried only when
				// the long key gives 0.
				if (image.Width == 0)
				{
					image.Width = imageAttributes.ReduceView("/W", 0);
				}
				image.Height = imageAttributes.ReduceView("/Height", 0);
				if (image.Height == 0)
				{
					image.Height = imageAttributes.ReduceView("/H", 0);
				}
				if (image.DisplayWidth != 0)
				{
					image.DpiX = (image.Width * 72) / image.DisplayWidth;
				}
				if (image.DisplayHeight != 0)
				{
					image.DpiY = (image.Height * 72) / image.DisplayHeight;
				}
				// HandleInlineImage gets a container over the current resource dictionary. When it
				// returns null, the image keeps only its geometry and size, with no stream or
				// color space.
				PdfVisualImage img = HandleInlineImage(new PdfContentStreamContainer(content.OrderPage as PdfCosDictionaryContainer), imageAttributes, content.OrderDevice, null);
				if (img != null)
				{
					image.ImageStream = img.ImageStream;
					image.ColorSpace = img.ColorSpace;
					image.BitsPerComponent = img.BitsPerComponent;
				}
				PdfVisualObject vo = new PdfImageVisualObject(image, contentStreamContainer);
				vo.CTM = new PdfMatrix(gs.CTM);
				vo.GraphicsState = new PdfVisualObjectGraphicsState();
				vo.GraphicsState.ClippingPath = gs.ChangeIcon;
				vo.GraphicsState.FillAlpha = gs.FillAlpha;
				vo.GraphicsState.StrokeAlpha = gs.StrokeAlpha;
				vo.GraphicsState.FillOverprint = gs.FillOverprint;
				vo.GraphicsState.StrokeOverprint = gs.StrokeOverprint;
				vo.GraphicsState.OverprintMode = gs.OverprintMode;
				vo.GraphicsState.FreeQueue = gs.EditBitmap;
				vo.MarkedContentIdentifier = _markedContentIdentifier;
				vo.OptionalContentGroup = this.CurrentOptionalContentGroup;
				_visualObjects.Add(vo);
				return;
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
			{
				// Color space names are resolved against content.OrderPage, so inside a form they
				// use the form's resources.
				HandleSetStrokeColorSpace(gs, content.OrderPage, objectOperands[0] as PdfCosName);
				return;
			}
			else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
			{
				HandleSetFillColorSpace(gs, content.OrderPage, objectOperands[0] as PdfCosName);
				return;
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColor)
			{
				HandleSetStrokeColor(gs, doubleOperands);
				return;
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColorN)
			{
				// SCN first sets the numeric components. When the stroke space is Pattern, the
				// name operand is looked up and the space is replaced by a PdfPatternColorSpace
				// built from it, with p left null if the lookup fails.
				HandleSetStrokeColor(gs, doubleOperands);
				if (objectOperands.Count > 0 && gs.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
				{
					PdfPattern p = null;
					PdfCosName patterName = objectOperands[0] as PdfCosName;
					PdfCosDictionary pattern = PdfContentStreamContainer.UpdatePackage(content.OrderPage, PdfNames.Pattern, patterName) as PdfCosDictionary;
					if (pattern != null)
					{
						p = PdfPattern.DisconnectProject(pattern);
					}
					gs.StrokePatternColorID = patterName.Value;
					gs.StrokeColorSpace = new PdfPatternColorSpace(p);
					gs.StrokeColorSpace.BuildActivator = patterName.Value;
					return;
				}
			}
			else if (op == PdfContentStreamOperatorType.SetFillColor)
			{
				HandleSetFillColor(gs, doubleOperands);
				return;
			}
			else if (op == PdfContentStreamOperatorType.SetFillColorN)
			{
				HandleSetFillColor(gs, doubleOperands);
				// The fill side mirrors SCN: the pattern name becomes FillPatternColorID and the
				// BuildActivator of the new pattern color space.
				if (objectOperands.Count > 0)
				{
					if (gs.FillColorSpace.Type == PdfColorSpaceType.Pattern)
					{
						PdfPattern p = null;
						PdfCosName patterName = objectOperands[0] as PdfCosName;
						PdfCosDictionary pattern = PdfContentStreamContainer.UpdatePackage(content.OrderPage, PdfNames.Pattern, patterName) as PdfCosDictionary;
						if (pattern != null)
						{
							p = PdfPattern.DisconnectProject(pattern);
						}
						gs.FillPatternColorID = patterName.Value;
						gs.FillColorSpace = new PdfPatternColorSpace(p);
						gs.FillColorSpace.BuildActivator = patterName.Value;
						return;
					}
				}
			}

			else if (op == PdfContentStreamOperatorType.SetRgbStroke)
			{
				HandleSetRgbStroke(gs, doubleOperands);
				return;
			}
			else if (op == PdfContentStreamOperatorType.SetRgbFill)
			{
				HandleSetRgbFill(gs, doubleOperands);
				return;
			}
			else if (op == PdfContentStreamOperatorType.SetCmykStroke)
			{
				HandleSetCmykStroke(gs, doubleOperands);
				return;
			}
			else if (op == PdfContentStreamOperatorType.SetCmykFill)
			{
				HandleSetCmykFill(gs, doubleOperands);
				return;
			}
			else if (op == PdfContentStreamOperatorType.SetGrayStroke)
			{
				HandleSetGrayStroke(gs, doubleOperands);
				return;
			}
			else if (op == PdfContentStreamOperatorType.SetGrayFill)
			{
				HandleSetGrayFill(gs, doubleOperands);
				return;
			}
			else if (op == PdfContentStreamOperatorType.SetShading)
			{
				// sh paints a shading directly, with no path. A name that does not resolve
				// produces no object.
				if (objectOperands.Count > 0)
				{
					PdfCosName shadingName = objectOperands[0] as PdfCosName;
					PdfCosDictionaryContainer shading = PdfContentStreamContainer.UpdatePackage(content.OrderPage, PdfNames.Shading, shadingName) as PdfCosDictionaryContainer;
					if (shading != null)
					{
						PdfShading s = PdfShading.FreeQueue(shading);
						PdfShadingVisualObject vo = new PdfShadingVisualObject(contentStreamContainer);
						vo.Shading = s;
						vo.ShadingID = shadingName.Value;
						vo.CTM = new PdfMatrix(gs.CTM);
						vo.GraphicsState = new PdfVisualObjectGraphicsState();
						vo.GraphicsState.ClippingPath = gs.ChangeIcon;
						vo.GraphicsState.FillAlpha = gs.FillAlpha;
						vo.GraphicsState.StrokeAlpha = gs.StrokeAlpha;
						vo.GraphicsState.FillOverprint = gs.FillOverprint;
						vo.GraphicsState.StrokeOverprint = gs.StrokeOverprint;
						vo.GraphicsState.OverprintMode = gs.OverprintMode;
						vo.GraphicsState.FreeQueue = gs.EditBitmap;
						vo.MarkedContentIdentifier = _markedContentIdentifier;
						vo.OptionalContentGroup = this.CurrentOptionalContentGroup;
						_visualObjects.Add(vo);
						return;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginText)
			{
				HandleBeginText(gs);
				return;
			}
			else if (op == PdfContentStreamOperatorType.SetTextMatrix)
			{
				HandleSetTextMatrix(gs, doubleOperands);
				return;
			}
			else if (op == PdfContentStreamOperatorType.MoveTextPosition)
			{
				HandleMoveTextPosition(gs, doubleOperands);
				return;
			}
			else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
			{
				HandleMoveTextPositionSetLeading(gs, doubleOperands);
				return;
			}
			else if (op == PdfContentStreamOperatorType.MoveStartNextTextLine)
			{
				HandleMoveStartNextTextLine(gs);
				return;
			}
			else if (op == PdfContentStreamOperatorType.SetCharacterSpacing)
			{
				HandleSetCharacterSpacing(gs, doubleOperands);
				return;
			}
			else if (op == PdfContentStreamOperatorType.SetWordSpacing)
			{
				HandleSetWordSpacing(gs, doubleOperands);
				return;
			}
			else if (op == PdfContentStreamOperatorType.SetTextHorizontalScaling)
			{
				HandleSetTextHorizontalScaling(gs, doubleOperands);
				return;
			}
			else if (op == PdfContentStreamOperatorType.SetTextLeading)
			{
				HandleSetTextLeading(gs, doubleOperands);
				return;
			}
			else if (op == PdfContentStreamOperatorType.SetTextRendering)
			{
				HandleSetTextRendering(gs, doubleOperands);
				return;
			}
			else if (op == PdfContentStreamOperatorType.SetTextRise)
			{
				HandleSetTextRise(gs, doubleOperands);
				return;
			}
			else if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
			{
				// Font selection is handled only by the helper, after UnregisterSolution is called
				// with the current state.
				_colorSpaceExtractor.UnregisterSolution(gs);
				_colorSpaceExtractor.HandleOperator(op, doubleOperands, objectOperands, ancestors);
				return;
			}
			else if (op == PdfContentStreamOperatorType.ShowText || op == PdfContentStreamOperatorType.ShowText2 ||
					op == PdfContentStreamOperatorType.ShowText3 || op == PdfContentStreamOperatorType.ShowText4)
			{
				// The helper adds entries to TestPartition for the shown text. Each entry becomes
				// a text object with copies of the CTM and text matrix and the current spacing,
				// scaling, leading, rise and font settings.
				_colorSpaceExtractor.UnregisterSolution(gs);
				_colorSpaceExtractor.HandleOperator(op, doubleOperands, objectOperands, ancestors);
				for (int i = 0; i < _colorSpaceExtractor.TestPartition.Count; i++)
				{
					PdfTextVisualObject vo = new PdfTextVisualObject(_colorSpaceExtractor.TestPartition[i], contentStreamContainer);
					vo.RenderingMode = gs.TextRenderingMode;
					vo.CTM = new PdfMatrix(gs.CTM);
					vo.TextMatrix = new PdfMatrix(gs.Tm);
					vo.GraphicsState = new PdfVisualObjectGraphicsState();
					vo.GraphicsState.ClippingPath = gs.ChangeIcon;
					vo.GraphicsState.FillAlpha = gs.FillAlpha;
					vo.GraphicsState.StrokeAlpha = gs.StrokeAlpha;
					vo.GraphicsState.FillOverprint = gs.FillOverprint;
					vo.GraphicsState.StrokeOverprint = gs.StrokeOverprint;
					vo.GraphicsState.OverprintMode = gs.OverprintMode;
					vo.GraphicsState.FreeQueue = gs.EditBitmap;
					vo.CharacterSpacing = gs.CharacterSpacing;
					vo.WordSpacing = gs.WordSpacing;
					vo.HorizontalScaling = gs.HorizontalScaling;
					vo.TextLeading = gs.TextLeading;
					vo.TextRise = gs.TextRise;
					vo.SortPackage = gs.FontDictionary;
					vo.ConnectAspect = gs.FontDictionaryID;
					vo.MarkedContentIdentifier = _markedContentIdentifier;
					vo.OptionalContentGroup = this.CurrentOptionalContentGroup;
					_visualObjects.Add(vo);
				}
				// The list is cleared so the next show operator does not emit these entries again.
				_colorSpaceExtractor.TestPartition.Clear();

			}
		}

		#endregion Public Methods

		#region Private Methods

		/// <summary>
		/// Pattern stroke spaces get a PdfPatternPen from the color returned by SearchPlugin, and
		/// other spaces get a plain PdfPen. Both take the line width, cap, join, dash pattern and
		/// phase from the state.
		/// </summary>
		private void CreatePen(PdfGraphicsState gs, PdfPathVisualObject vo)
		{
			if (gs.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
			{
				vo.Pen = new PdfPatternPen(gs.StrokeColorSpace.SearchPlugin(gs.StrokeColor) as PdfPatternColor, gs.LineWidth);
			}
			else
			{
				vo.Pen = new PdfPen(gs.StrokeColorSpace.SearchPlugin(gs.StrokeColor), gs.LineWidth);
			}
			vo.Pen.LineCap = gs.LineCap;
			vo.Pen.LineJoin = gs.LineJoin;
			vo.Pen.DashPattern = gs.DashPattern;
			vo.Pen.DashOffset = gs.DashPhase;
		}

		/// <summary>
		/// Builds a new list with one PdfPathItem per buffered item, with each point replaced by
		/// its image under the CTM at paint time. For example, under a CTM that scales by 2, the
		/// point (10,20) becomes (20,40). _path itself is not cleared here, so callers reset it.
		/// </summary>
		private List<PdfPathItem> CTM(PdfGraphicsState gs)
		{
			List<PdfPathItem> path = new List<PdfPathItem>();
			for (int i = 0; i < _path.Count; i++)
			{
				PdfPathItem item = new PdfPathItem(_path[i]);
				if (item.Points != null)
				{
					for (int k = 0; k < item.Points.Length; k++)
					{
						item.Points[k] = gs.CTM.TransformPoint(item.Points[k]);
					}
				}
				path.Add(item);
			}
			return path;
		}

		/// <summary>
		/// Creates a stroked path object using the pen from CreatePen, then starts a new buffer so
		/// the next path begins empty.
		/// </summary>
		private void HandleStroke(PdfGraphicsState gs)
		{
			List<PdfPathItem> path = CTM(gs);
			PdfPathVisualObject vo = new PdfPathVisualObject(contentStreamContainer);
			vo.PathItems = new PdfPathItemCollection(path);
			CreatePen(gs, vo);
			vo.CTM = new PdfMatrix(gs.CTM);
			vo.GraphicsState = new PdfVisualObjectGraphicsState();
			vo.GraphicsState.ClippingPath = gs.ChangeIcon;
			vo.GraphicsState.FillAlpha = gs.FillAlpha;
			vo.GraphicsState.StrokeAlpha = gs.StrokeAlpha;
			vo.GraphicsState.FillOverprint = gs.FillOverprint;
			vo.GraphicsState.StrokeOverprint = gs.StrokeOverprint;
			vo.GraphicsState.OverprintMode = gs.OverprintMode;
			vo.GraphicsState.FreeQueue = gs.EditBitmap;
			vo.MarkedContentIdentifier = _markedContentIdentifier;
			vo.OptionalContentGroup = this.CurrentOptionalContentGroup;
			_visualObjects.Add(vo);
			_path = new List<PdfPathItem>();
		}

		/// <summary>
		/// f* gives the odd-even rule and f or F the nonzero rule. Pattern fill spaces get a
		/// PdfPatternBrush, and other spaces get a plain PdfBrush.
		/// </summary>
		private void HandleFill(PdfGraphicsState gs, PdfContentStreamOperatorType op)
		{
			List<PdfPathItem> path = CTM(gs);
			PdfPathVisualObject vo = new PdfPathVisualObject(contentStreamContainer);
			vo.PathItems = new PdfPathItemCollection(path);
			vo.FillMode = (op == PdfContentStreamOperatorType.FillOddEven) ? PdfFillMode.OddEvenRule : PdfFillMode.NonZeroWindingRule;
			if (gs.FillColorSpace.Type == PdfColorSpaceType.Pattern)
			{
				vo.Brush = new PdfPatternBrush(gs.FillColorSpace.SearchPlugin(gs.FillColor) as PdfPatternColor);
			}
			else
			{
				vo.Brush = new PdfBrush(gs.FillColorSpace.SearchPlugin(gs.FillColor));
			}
			vo.CTM = new PdfMatrix(gs.CTM);
			vo.GraphicsState = new PdfVisualObjectGraphicsState();
			vo.GraphicsState.ClippingPath = gs.ChangeIcon;
			vo.GraphicsState.FillAlpha = gs.FillAlpha;
			vo.GraphicsState.StrokeAlpha = gs.StrokeAlpha;
			vo.GraphicsState.FillOverprint = gs.FillOverprint;
			vo.GraphicsState.StrokeOverprint = gs.StrokeOverprint;
			vo.GraphicsState.OverprintMode = gs.OverprintMode;
			vo.GraphicsState.FreeQueue = gs.EditBitmap;
			vo.MarkedContentIdentifier = _markedContentIdentifier;
			vo.OptionalContentGroup = this.CurrentOptionalContentGroup;
			_visualObjects.Add(vo);
			_path = new List<PdfPathItem>();
		}

		/// <summary>
		/// B* and b* give the odd-even rule and B and b the nonzero rule. The object gets both a
		/// pen and a brush.
		/// </summary>
		private void HandleFillStroke(PdfGraphicsState gs, PdfContentStreamOperatorType op)
		{
			List<PdfPathItem> path = CTM(gs);
			PdfPathVisualObject vo = new PdfPathVisualObject(contentStreamContainer);
			vo.PathItems = new PdfPathItemCollection(path);
			vo.FillMode = (op == PdfContentStreamOperatorType.FillEvenOddStroke || op == PdfContentStreamOperatorType.CloseFillEvenOddStroke) ? PdfFillMode.OddEvenRule : PdfFillMode.NonZeroWindingRule;
			CreatePen(gs, vo);
			if (gs.FillColorSpace.Type == PdfColorSpaceType.Pattern)
			{
				vo.Brush = new PdfPatternBrush(gs.FillColorSpace.SearchPlugin(gs.FillColor) as PdfPatternColor);
			}
			else
			{
				vo.Brush = new PdfBrush(gs.FillColorSpace.SearchPlugin(gs.FillColor));
			}
			vo.CTM = new PdfMatrix(gs.CTM);
			vo.GraphicsState = new PdfVisualObjectGraphicsState();
			vo.GraphicsState.ClippingPath = gs.ChangeIcon;
			vo.GraphicsState.FillAlpha = gs.FillAlpha;
			vo.GraphicsState.StrokeAlpha = gs.StrokeAlpha;
			vo.GraphicsState.FillOverprint = gs.FillOverprint;
			vo.GraphicsState.StrokeOverprint = gs.StrokeOverprint;
			vo.GraphicsState.OverprintMode = gs.OverprintMode;
			vo.GraphicsState.FreeQueue = gs.EditBitmap;
			vo.MarkedContentIdentifier = _markedContentIdentifier;
			vo.OptionalContentGroup = this.CurrentOptionalContentGroup;
			_visualObjects.Add(vo);
			_path = new List<PdfPathItem>();
		}

		/// <summary>
		/// The new clipping object takes the previous clip as its own ClippingPath and then becomes
		/// the state's clip. This forms a chain that later objects reference through gs.ChangeIcon.
		/// </summary>
		private void HandleSetClip(PdfGraphicsState gs, PdfContentStreamOperatorType op)
		{
			List<PdfPathItem> path = CTM(gs);
			PdfPathVisualObject vo = new PdfPathVisualObject(contentStreamContainer);
			vo.PathItems = new PdfPathItemCollection(path);
			vo.FillMode = (op == PdfContentStreamOperatorType.SetClipEvenOdd) ? PdfFillMode.OddEvenRule : PdfFillMode.NonZeroWindingRule;
			vo.IsClippingPath = true;
			vo.CTM = new PdfMatrix(gs.CTM);
			vo.GraphicsState = new PdfVisualObjectGraphicsState();
			vo.GraphicsState.ClippingPath = gs.ChangeIcon;
			vo.GraphicsState.FillAlpha = gs.FillAlpha;
			vo.GraphicsState.StrokeAlpha = gs.StrokeAlpha;
			vo.GraphicsState.FillOverprint = gs.FillOverprint;
			vo.GraphicsState.StrokeOverprint = gs.StrokeOverprint;
			vo.GraphicsState.OverprintMode = gs.OverprintMode;
			vo.GraphicsState.FreeQueue = gs.EditBitmap;
			vo.MarkedContentIdentifier = _markedContentIdentifier;
			vo.OptionalContentGroup = this.CurrentOptionalContentGroup;
			_visualObjects.Add(vo);
			gs.ChangeIcon = vo;
		}

		/// <summary>
		/// An empty buffer does nothing. After W or W*, the most recent object is a clipping path
		/// and n only drops the buffer. The check looks at the last object only, not at whether it
		/// came from this path.
		/// </summary>
		private void HandleEndPath(PdfGraphicsState gs)
		{
			if (_path.Count == 0)
			{
				return;
			}
			PdfPathVisualObject lastClipping = null;
			if (_visualObjects.Count > 0)
			{
				lastClipping = _visualObjects[_visualObjects.Count - 1] as PdfPathVisualObject;
				if (lastClipping != null && lastClipping.IsClippingPath)
				{
					_path = new List<PdfPathItem>();
					return;
				}
			}
			// Otherwise the unpainted path is still recorded as a path object with no pen or
			// brush, and the buffer is reset.
			List<PdfPathItem> path = CTM(gs);
			lastClipping = new PdfPathVisualObject(contentStreamContainer);
			lastClipping.PathItems = new PdfPathItemCollection(path);
			lastClipping.CTM = new PdfMatrix(gs.CTM);
			lastClipping.GraphicsState = new PdfVisualObjectGraphicsState();
			lastClipping.GraphicsState.ClippingPath = gs.ChangeIcon;
			lastClipping.GraphicsState.FillAlpha = gs.FillAlpha;
			lastClipping.GraphicsState.StrokeAlpha = gs.StrokeAlpha;
			lastClipping.GraphicsState.FillOverprint = gs.FillOverprint;
			lastClipping.GraphicsState.StrokeOverprint = gs.StrokeOverprint;
			lastClipping.GraphicsState.OverprintMode = gs.OverprintMode;
			lastClipping.GraphicsState.FreeQueue = gs.EditBitmap;
			lastClipping.MarkedContentIdentifier = _markedContentIdentifier;
			lastClipping.OptionalContentGroup = this.CurrentOptionalContentGroup;
			_visualObjects.Add(lastClipping);
			_path = new List<PdfPathItem>();
		}

		#endregion Private Methods
	}
}
