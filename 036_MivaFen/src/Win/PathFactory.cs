/*
 * Walks a PDF content stream one operator at a time and turns its painting operators into a flat
 * list of visual objects (paths, clips, images, shadings, text and forms), exposed through
 * DeployStream. Path-building operators collect untransformed items in currentPath; the stroke,
 * fill, clip and end-path operators push those points through the current CTM, wrap them in a path
 * object and start a new path. Text operators go to a BitmapFactory that is handed the current
 * graphics state before each call, and its decoded results become text objects. Form XObjects are
 * parsed by a child PathFactory that shares the resource context, the work buffer and the
 * openForms list. Every emitted object records the CTM, alpha, overprint, clipping path,
 * marked-content id and the top optional content group in force when it was produced.
 */
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.OptionalContent;
using MivaFen.Graphics.Text;
using MivaFen.Imaging;
using System;
namespace MivaFen.Win
{
	internal class PathFactory : PdfContentParser
	{
		/// <summary>
		/// The top entry is the optional content group given to each emitted object. The
		/// constructor pushes the initial group, even when it is null. Each begin-marked-content
		/// operator pushes one entry and each end-marked-content operator pops one.
		/// </summary>
		private Stack<PdfOptionalContentBase> optionalContentStack;

		/// <summary>
		/// Receives font and text-showing operators after ExitWindow has handed it the current
		/// graphics state. Its SearchPartition collects results that HandleOperator turns into text
		/// objects and then clears.
		/// </summary>
		private BitmapFactory textParser;

		/// <summary>
		/// Path items in the coordinates the operators supplied. Paint and end-path operators
		/// replace this with a new list. Clip operators leave it in place, so the following paint
		/// or end-path operator sees the same items.
		/// </summary>
		private List<PdfPathItem> currentPath;

		/// <summary>
		/// Output list, filled in content-stream order. A nested form's objects are either spliced
		/// into it or wrapped in one form object.
		/// </summary>
		private List<PdfVisualObject> visualObjects;

		/// <summary>
		/// -1 means no marked-content id is active. It is seeded from the constructor argument and
		/// takes an MCID value only while it is -1, so an inner MCID never overrides an outer one.
		/// </summary>
		private int markedContentId;

		/// <summary>
		/// Nesting count of marked-content sections opened while an id is active. Example: BDC with
		/// MCID 5 gives id 5 and depth 1, a BMC gives depth 2, EMC gives 1, and a second EMC gives
		/// 0, which resets the id to -1. An EMC that arrives when the depth is already 0 still
		/// clears the id, including one passed to the constructor.
		/// </summary>
		private int markedContentDepth;

		/// <summary>
		/// Form streams currently being parsed along the chain of nested factories. The same list
		/// instance is handed to each child, so a form that is already open is found by reference
		/// and not entered again.
		/// </summary>
		private List<PdfCosStream> openForms;

		/// <summary>
		/// Returns the top of the optional content stack, or null once unbalanced
		/// end-marked-content operators have emptied the stack.
		/// </summary>
		internal PdfOptionalContentBase ReduceDomain
		{
			get
			{
				PdfOptionalContentBase result = null;
				if (optionalContentStack.Count > 0)
				{
					result = optionalContentStack.Peek();
				}
				return result;
			}
		}

		/// <summary>
		/// Returns the live output list rather than a snapshot, so later operators keep adding to
		/// what a caller holds.
		/// </summary>
		internal List<PdfVisualObject> DeployStream
		{
			get
			{
				return visualObjects;
			}
		}

		/// <summary>
		/// Top-level entry point: it starts from a fresh graphics state and has no enclosing
		/// optional content group.
		/// </summary>
		internal PathFactory(PdfContentStreamContainer container, int contentId, byte[] buffer)
			: this(new PdfGraphicsState(), container, contentId, null, buffer)
		{
		}

		/// <summary>
		/// Used directly for nested forms, which pass their parent's state, marked-content id,
		/// group and buffer. The text parser is built on the same container, state and buffer, so
		/// both parsers start from one graphics state.
		/// </summary>
		internal PathFactory(PdfGraphicsState state, PdfContentStreamContainer container, int contentId, PdfOptionalContentBase optionalContent, byte[] buffer)
			: base(container, state, buffer)
		{
			visualObjects = new List<PdfVisualObject>();
			textParser = new BitmapFactory(container, state, contentId, buffer);
			currentPath = new List<PdfPathItem>();
			markedContentId = contentId;
			markedContentDepth = 0;
			optionalContentStack = new Stack<PdfOptionalContentBase>();
			optionalContentStack.Push(optionalContent);
			openForms = new List<PdfCosStream>();
		}

		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
		{
			// The text parser is re-bound on each call so that it resolves fonts through the same
			// ResourceDictionary. A nested form temporarily changes that dictionary's SavePath.
			ResourceDictionary resourceDictionary = context as ResourceDictionary;
			textParser.Context = resourceDictionary;
			// Setters below change the state on top of the stack in place, so a later
			// RestoreGraphicsState that pops it discards those changes.
			PdfGraphicsState pdfGraphicsState = graphicsState.Peek();
			if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
			{
				// The flag is set only when the tag operand is the name that
				// DiskSite.RebuildWindow returns. Only then can a name property operand select an
				// optional content group. In every other case the current group is inherited.
				bool flag = false;
				PdfOptionalContentBase pdfOptionalContentBase = ReduceDomain;
				if (objectOperands.Count > 0)
				{
					PdfCosName pdfCosName = objectOperands[0] as PdfCosName;
					flag = (pdfCosName != null && pdfCosName.Value == DiskSite.RebuildWindow(418973));
				}
				if (objectOperands.Count > 1)
				{
					PdfCosDictionary pdfCosDictionary = objectOperands[1] as PdfCosDictionary;
					if (pdfCosDictionary != null)
					{
						// Reads the MCID with -1 as the fallback. The value is adopted only when
						// no id is active, so nested sections keep the outer id.
						int num = pdfCosDictionary.SortPlugin(PdfNames.MCID, -1);
						if (num != -1 && markedContentId == -1)
						{
							markedContentId = num;
						}
					}
					PdfCosName pdfCosName2 = objectOperands[1] as PdfCosName;
					if (pdfCosName2 != null & flag)
					{
						string value = pdfCosName2.Value;
						// Resolves the named property through the container into the group that
						// applies until the matching end-marked-content operator.
						pdfOptionalContentBase = contentStreamContainer.ShowIcon(value);
					}
				}
				// Depth counts only sections opened while an id exists. A BDC without an MCID
				// outside any id'd section therefore leaves the depth at 0.
				if (markedContentId != -1)
				{
					markedContentDepth++;
				}
				optionalContentStack.Push(pdfOptionalContentBase);
				// The text parser also sees BDC, after it has been given the current state.
				textParser.ExitWindow(pdfGraphicsState);
				textParser.HandleOperator(op, doubleOperands, objectOperands);
			}
			else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
			{
				// A plain BMC deepens the count only inside an id'd section, so its matching EMC
				// does not end the outer section early. It pushes the current group again so that
				// the EMC pop restores it unchanged.
				if (markedContentDepth > 0)
				{
					markedContentDepth++;
				}
				optionalContentStack.Push(ReduceDomain);
			}
			else if (op == PdfContentStreamOperatorType.EndMarkedContent)
			{
				if (markedContentDepth > 0)
				{
					markedContentDepth--;
				}
				if (markedContentDepth == 0)
				{
					markedContentId = -1;
				}
				// The count guard keeps extra EMCs from throwing. Once the stack is empty,
				// ReduceDomain yields null.
				if (optionalContentStack.Count > 0)
				{
					optionalContentStack.Pop();
				}
			}
			else if (op == PdfContentStreamOperatorType.SaveGraphicsState)
			{
				// Pushes a copy of the current state, so changes made after this operator are
				// dropped when RestoreGraphicsState pops it.
				PdfGraphicsState pdfGraphicsState2 = new PdfGraphicsState();
				pdfGraphicsState2.UpdateFromGraphicsState(pdfGraphicsState);
				graphicsState.Push(pdfGraphicsState2);
			}
			else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
			{
				graphicsState.Pop();
			}
			else if (op == PdfContentStreamOperatorType.SetGraphicsState)
			{
				PdfCosName pdfCosName3 = objectOperands[0] as PdfCosName;
				// The ExtGState name is kept on the state and later copied into each object's
				// ReplaceFunction.
				pdfGraphicsState.ToggleSymbol = pdfCosName3.Value;
				PdfCosDictionary pdfCosDictionary2 = PdfContentStreamContainer.EnableComponent((context as ResourceDictionary).SavePath, PdfNames.ExtGState, pdfCosName3) as PdfCosDictionary;
				// Each parameter falls back to the value already in the state, so keys missing
				// from the dictionary leave settings unchanged.
				if (pdfCosDictionary2 != null)
				{
					pdfGraphicsState.LineWidth = pdfCosDictionary2.GetKeyValueAsNumber(PdfNames.LW, pdfGraphicsState.LineWidth);
					// Numeric values are truncated to int before being cast to the enum, for
					// example 1.0 becomes 1.
					pdfGraphicsState.LineCap = (PdfLineCap)(int)pdfCosDictionary2.GetKeyValueAsNumber(PdfNames.LC, (int)pdfGraphicsState.LineCap);
					pdfGraphicsState.LineJoin = (PdfLineJoin)(int)pdfCosDictionary2.GetKeyValueAsNumber(PdfNames.LJ, (int)pdfGraphicsState.LineJoin);
					pdfGraphicsState.MiterLimit = pdfCosDictionary2.GetKeyValueAsNumber(PdfNames.ML, pdfGraphicsState.MiterLimit);
					pdfGraphicsState.FillAlpha = pdfCosDictionary2.GetKeyValueAsNumber(PdfNames.ca, pdfGraphicsState.FillAlpha);
					pdfGraphicsState.StrokeAlpha = pdfCosDictionary2.GetKeyValueAsNumber(PdfNames.CA, pdfGraphicsState.StrokeAlpha);
					pdfGraphicsState.FillOverprint = pdfCosDictionary2.GetKeyValueAsBool(PdfNames.op, pdfGraphicsState.FillOverprint);
					pdfGraphicsState.StrokeOverprint = pdfCosDictionary2.GetKeyValueAsBool(PdfNames.OP, pdfGraphicsState.StrokeOverprint);
					pdfGraphicsState.OverprintMode = pdfCosDictionary2.SortPlugin(PdfNames.OPM, pdfGraphicsState.OverprintMode);
					try
					{
						string keyValueAsString = pdfCosDictionary2.GetKeyValueAsString(PdfNames.BM, DiskSite.RebuildWindow(20964));
						// The first character is dropped before a case-insensitive Enum.Parse. Any
						// failure, such as an unknown name, leaves the blend mode unchanged.
						pdfGraphicsState.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), keyValueAsString.Substring(1), true);
					}
					catch
					{
					}
				}
			}
			else
			{
				if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
				{
					// The plain state-setting operators are delegated to base-class handlers and
					// produce no output.
					HandleConcatenateMatrix(pdfGraphicsState, doubleOperands);
					return;
				}
				if (op == PdfContentStreamOperatorType.SetLineWidth)
				{
					HandleSetLineWidth(pdfGraphicsState, doubleOperands);
					return;
				}
				if (op == PdfContentStreamOperatorType.SetLineCap)
				{
					HandleSetLineCap(pdfGraphicsState, doubleOperands);
					return;
				}
				if (op == PdfContentStreamOperatorType.SetLineJoin)
				{
					HandleSetLineJoin(pdfGraphicsState, doubleOperands);
					return;
				}
				if (op == PdfContentStreamOperatorType.SetLineDashPattern)
				{
					HandleSetLineDashPattern(pdfGraphicsState, doubleOperands, objectOperands);
					return;
				}
				if (op == PdfContentStreamOperatorType.MoveTo || op == PdfContentStreamOperatorType.LineTo)
				{
					// Coordinates are read from doubleOperands[1] and [2]; index 0 is not read
					// here. Points stay untransformed until a paint operator applies the CTM.
					PdfPathItem pdfPathItem = new PdfPathItem((op == PdfContentStreamOperatorType.MoveTo) ? PdfPathItemType.MoveTo : PdfPathItemType.LineTo);
					pdfPathItem.Points = new PdfPoint[]
					{
						new PdfPoint(doubleOperands[1], doubleOperands[2])
					};
					currentPath.Add(pdfPathItem);
					return;
				}
				if (op == PdfContentStreamOperatorType.CCurveTo)
				{
					PdfPathItem pdfPathItem2 = new PdfPathItem(PdfPathItemType.CCurveTo);
					pdfPathItem2.Points = new PdfPoint[]
					{
						new PdfPoint(doubleOperands[1], doubleOperands[2]),
						new PdfPoint(doubleOperands[3], doubleOperands[4]),
						new PdfPoint(doubleOperands[5], doubleOperands[6])
					};
					currentPath.Add(pdfPathItem2);
					return;
				}
				if (op == PdfContentStreamOperatorType.VCurveTo || op == PdfContentStreamOperatorType.YCurveTo)
				{
					// These curve forms store two points and the item type records which variant
					// was used.
					PdfPathItem pdfPathItem3 = new PdfPathItem((op == PdfContentStreamOperatorType.VCurveTo) ? PdfPathItemType.VCurveTo : PdfPathItemType.YCurveTo);
					pdfPathItem3.Points = new PdfPoint[]
					{
						new PdfPoint(doubleOperands[1], doubleOperands[2]),
						new PdfPoint(doubleOperands[3], doubleOperands[4])
					};
					currentPath.Add(pdfPathItem3);
					return;
				}
				if (op == PdfContentStreamOperatorType.Rectangle)
				{
					// Stored as two corners, the origin and origin plus size. For example, 10 20
					// 30 40 re gives (10,20) and (40,60). A negative width puts the second corner
					// to the left of the first.
					PdfPathItem pdfPathItem4 = new PdfPathItem(PdfPathItemType.Rectangle);
					pdfPathItem4.Points = new PdfPoint[]
					{
						new PdfPoint(doubleOperands[1], doubleOperands[2]),
						new PdfPoint(doubleOperands[1] + doubleOperands[3], doubleOperands[2] + doubleOperands[4])
					};
					currentPath.Add(pdfPathItem4);
					return;
				}
				if (op == PdfContentStreamOperatorType.CloseSubpath)
				{
					PdfPathItem item = new PdfPathItem(PdfPathItemType.CloseSubpath);
					currentPath.Add(item);
					return;
				}
				if (op == PdfContentStreamOperatorType.Stroke)
				{
					StrokePath(pdfGraphicsState);
					return;
				}
				if (op == PdfContentStreamOperatorType.CloseStroke)
				{
					// Close-and-stroke adds a CloseSubpath item and then strokes the path.
					PdfPathItem item2 = new PdfPathItem(PdfPathItemType.CloseSubpath);
					currentPath.Add(item2);
					StrokePath(pdfGraphicsState);
					return;
				}
				if (op == PdfContentStreamOperatorType.FillNonZero || op == PdfContentStreamOperatorType.FillNonZero2 || op == PdfContentStreamOperatorType.FillOddEven)
				{
					// FillPath treats only FillOddEven as even-odd. The other two fill operators
					// fill non-zero.
					FillPath(pdfGraphicsState, op);
					return;
				}
				if (op == PdfContentStreamOperatorType.FillNonZeroStroke || op == PdfContentStreamOperatorType.FillEvenOddStroke)
				{
					FillStrokePath(pdfGraphicsState, op);
					return;
				}
				if (op == PdfContentStreamOperatorType.CloseFillNonZeroStroke || op == PdfContentStreamOperatorType.CloseFillEvenOddStroke)
				{
					// The close variants add a CloseSubpath item before the combined fill and
					// stroke.
					PdfPathItem item3 = new PdfPathItem(PdfPathItemType.CloseSubpath);
					currentPath.Add(item3);
					FillStrokePath(pdfGraphicsState, op);
					return;
				}
				if (op == PdfContentStreamOperatorType.EndPath)
				{
					EndPath(pdfGraphicsState);
					return;
				}
				if (op == PdfContentStreamOperatorType.SetClipNonZero || op == PdfContentStreamOperatorType.SetClipEvenOdd)
				{
					// Emits the clip object at once and keeps currentPath, so a following paint or
					// end-path operator uses the same items.
					SetClippingPath(pdfGraphicsState, op);
					return;
				}
				if (op == PdfContentStreamOperatorType.DisplayXObject)
				{
					PdfCosName pdfCosName4 = objectOperands[0] as PdfCosName;
					// Resolves the named XObject through the current resource dictionary. The
					// subtype string chooses between the image branch and the form branch, and any
					// other subtype is ignored.
					PdfCosStream pdfCosStream = PdfContentStreamContainer.EnableComponent(resourceDictionary.SavePath, PdfNames.XObject, pdfCosName4) as PdfCosStream;
					if (pdfCosStream != null)
					{
						string subtype = pdfCosStream.BatchBuildCommand(DiskSite.RebuildWindow(1103), "");
						if (subtype == DiskSite.RebuildWindow(13389))
						{
							// Pixel data is decoded only when SplitSolution is set. Otherwise the
							// image carries only the metadata and geometry filled in below.
							PdfVisualImage pdfVisualImage = resourceDictionary.SplitSolution ? PdfImageDecoder.Decode(pdfCosStream, false, true, false, null) : new PdfVisualImage();
							pdfVisualImage.ImageID = pdfCosName4.Value;
							// An image occupies the unit square in user space, so its on-page
							// corners are the unit square mapped through the CTM. Example: a CTM
							// that scales by 200×100 and translates by (50,60) gives (50,60),
							// (250,60), (250,160) and (50,160).
							PdfPoint[] imageCorners = new PdfPoint[]
							{
								new PdfPoint(0.0, 0.0),
								new PdfPoint(1.0, 0.0),
								new PdfPoint(1.0, 1.0),
								new PdfPoint(0.0, 1.0)
							};
							pdfGraphicsState.CTM.TransformPoints(imageCorners);
							pdfVisualImage.ImageCorners = imageCorners;
							pdfVisualImage.Width = pdfCosStream.SortPlugin(PdfNames.Width, 0);
							pdfVisualImage.Height = pdfCosStream.SortPlugin(PdfNames.Height, 0);
							// Effective resolution is pixels times 72 divided by display size. For
							// example, 400 pixels shown 200 units wide gives 144 DPI. A zero
							// display size leaves the DPI unset rather than dividing by zero.
							if (pdfVisualImage.DisplayWidth != 0.0)
							{
								pdfVisualImage.DpiX = pdfVisualImage.Width * 72 / pdfVisualImage.DisplayWidth;
							}
							if (pdfVisualImage.DisplayHeight != 0.0)
							{
								pdfVisualImage.DpiY = pdfVisualImage.Height * 72 / pdfVisualImage.DisplayHeight;
							}
							pdfVisualImage.BitsPerComponent = pdfCosStream.SortPlugin(PdfNames.BitsPerComponent, 0);
							if (pdfCosStream[PdfNames.ColorSpace] != null)
							{
								pdfVisualImage.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(pdfCosStream[PdfNames.ColorSpace]);
							}
							PdfVisualObject pdfVisualObject = new PdfImageVisualObject(pdfVisualImage, contentStreamContainer);
							pdfVisualObject.CTM = new PdfMatrix(pdfGraphicsState.CTM);
							pdfVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
							pdfVisualObject.GraphicsState.ClippingPath = pdfGraphicsState.ConnectDatabase;
							pdfVisualObject.GraphicsState.FillAlpha = pdfGraphicsState.FillAlpha;
							pdfVisualObject.GraphicsState.StrokeAlpha = pdfGraphicsState.StrokeAlpha;
							pdfVisualObject.GraphicsState.FillOverprint = pdfGraphicsState.FillOverprint;
							pdfVisualObject.GraphicsState.StrokeOverprint = pdfGraphicsState.StrokeOverprint;
							pdfVisualObject.GraphicsState.OverprintMode = pdfGraphicsState.OverprintMode;
							pdfVisualObject.GraphicsState.ReplaceFunction = pdfGraphicsState.ToggleSymbol;
							pdfVisualObject.MarkedContentIdentifier = markedContentId;
							pdfVisualObject.OptionalContentGroup = ReduceDomain;
							visualObjects.Add(pdfVisualObject);
						}
						else if (subtype == DiskSite.RebuildWindow(14472) && !openForms.Exists(f => object.ReferenceEquals(f, pdfCosStream)))
						{
							PdfCosArray pdfCosArray = pdfCosStream[PdfNames.Matrix] as PdfCosArray;
							if (pdfCosArray != null)
							{
								// The form's Matrix is multiplied into the CTM of the state
								// returned by PdfGraphicsState.Create. From here on,
								// pdfGraphicsState refers to that state, so the child parser and
								// the form object's CTM below both include the form matrix.
								PdfMatrix ctm = new PdfMatrix(pdfCosArray.TestAssembly());
								pdfGraphicsState = PdfGraphicsState.Create(pdfGraphicsState);
								pdfGraphicsState.CTM.Multiply(ctm);
							}
							// The child starts with the current marked-content id and group and
							// reuses the same work buffer.
							PathFactory pathFactory = new PathFactory(pdfGraphicsState, new PdfFormXObject(pdfCosStream), markedContentId, ReduceDomain, workBuffer);
							// While the child parses, resource lookups start from the form stream,
							// and its Parent entry points to the enclosing resources. Both
							// settings are put back after the parse.
							pdfCosStream[PdfNames.Parent] = resourceDictionary.SavePath;
							PdfCosDictionary savePath = resourceDictionary.SavePath;
							resourceDictionary.SavePath = pdfCosStream;
							pathFactory.Context = resourceDictionary;
							// Sharing the list lets every level of nesting see all forms that are
							// open.
							pathFactory.openForms = openForms;
							openForms.Add(pdfCosStream);
							try
							{
								pathFactory.ParseContent(pdfCosStream.DecodedStream, true, true);
							}
							finally
							{
								// Removes this form's entry even if parsing throws, so the shared
								// list stays matched to the recursion depth.
								openForms.RemoveAt(openForms.Count - 1);
							}
							pdfCosStream[PdfNames.Parent] = null;
							resourceDictionary.SavePath = savePath;
							// ToggleDeployment selects nesting: the child's objects are wrapped in
							// one form object. Otherwise they are spliced directly into this list.
							if (resourceDictionary.ToggleDeployment)
							{
								PdfPoint[] formCorners = null;
								double minX = 0.0;
								double minY = 0.0;
								double maxX = 0.0;
								double maxY = 0.0;
								PdfCosArray pdfCosArray2 = pdfCosStream[PdfNames.BBox] as PdfCosArray;
								if (pdfCosArray2 != null)
								{
									// The BBox is normalised with Min and Max, so reversed
									// coordinates still work. For example, [100 50 0 0] gives a
									// minimum of (0,0), a maximum of (100,50), a width of 100 and
									// a height of 50. Without a BBox the corners stay null and the
									// width and height stay 0.
									double[] array = pdfCosArray2.TestAssembly();
									minX = Math.Min(array[0], array[2]);
									minY = Math.Min(array[1], array[3]);
									maxX = Math.Max(array[0], array[2]);
									maxY = Math.Max(array[1], array[3]);
									formCorners = new PdfPoint[]
									{
										new PdfPoint(minX, minY),
										new PdfPoint(maxX, minY),
										new PdfPoint(maxX, maxY),
										new PdfPoint(minX, maxY)
									};
									pdfGraphicsState.CTM.TransformPoints(formCorners);
								}
								List<PdfVisualObject> list = new List<PdfVisualObject>();
								// The child's objects are copied into a new list before being
								// handed to the collection.
								for (int i = 0; i < pathFactory.DeployStream.Count; i++)
								{
									list.Add(pathFactory.DeployStream[i]);
								}
								PdfFormXObjectVisualObject pdfFormXObjectVisualObject = new PdfFormXObjectVisualObject(contentStreamContainer);
								pdfFormXObjectVisualObject.FormXObjectID = pdfCosName4.Value;
								pdfFormXObjectVisualObject.VisualObjects = new PdfVisualObjectCollection(list);
								pdfFormXObjectVisualObject.CTM = new PdfMatrix(pdfGraphicsState.CTM);
								pdfFormXObjectVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
								pdfFormXObjectVisualObject.GraphicsState.FillAlpha = pdfGraphicsState.FillAlpha;
								pdfFormXObjectVisualObject.GraphicsState.StrokeAlpha = pdfGraphicsState.StrokeAlpha;
								pdfFormXObjectVisualObject.GraphicsState.ClippingPath = pdfGraphicsState.ConnectDatabase;
								pdfFormXObjectVisualObject.GraphicsState.FillOverprint = pdfGraphicsState.FillOverprint;
								pdfFormXObjectVisualObject.GraphicsState.StrokeOverprint = pdfGraphicsState.StrokeOverprint;
								pdfFormXObjectVisualObject.GraphicsState.OverprintMode = pdfGraphicsState.OverprintMode;
								pdfFormXObjectVisualObject.GraphicsState.ReplaceFunction = pdfGraphicsState.ToggleSymbol;
								pdfFormXObjectVisualObject.FormXObjectCorners = formCorners;
								pdfFormXObjectVisualObject.Width = maxX - minX;
								pdfFormXObjectVisualObject.Height = maxY - minY;
								PdfCosDictionary pdfCosDictionary3 = pdfCosStream[PdfNames.Group] as PdfCosDictionary;
								if (pdfCosDictionary3 != null)
								{
									pdfFormXObjectVisualObject.TransparencyGroup = PdfGroupXObject.SaveDialog(pdfCosDictionary3);
								}
								pdfFormXObjectVisualObject.MarkedContentIdentifier = markedContentId;
								pdfFormXObjectVisualObject.OptionalContentGroup = ReduceDomain;
								visualObjects.Add(pdfFormXObjectVisualObject);
							}
							else
							{
								for (int j = 0; j < pathFactory.DeployStream.Count; j++)
								{
									visualObjects.Add(pathFactory.DeployStream[j]);
								}
							}
						}
					}
				}
				else if (op == PdfContentStreamOperatorType.BeginImage)
				{
					// The inline image dictionary is parsed from the start of the work buffer. The
					// image has no resource name, so ImageID stays null.
					PdfCosDictionary pdfCosDictionary4 = wrapperPosition.ReplaceFunction(workBuffer, 0L, 0);
					PdfVisualImage pdfVisualImage2 = new PdfVisualImage();
					pdfVisualImage2.ImageID = null;
					PdfPoint[] inlineImageCorners = new PdfPoint[]
					{
						new PdfPoint(0.0, 0.0),
						new PdfPoint(1.0, 0.0),
						new PdfPoint(1.0, 1.0),
						new PdfPoint(0.0, 1.0)
					};
					pdfGraphicsState.CTM.TransformPoints(inlineImageCorners);
					pdfVisualImage2.ImageCorners = inlineImageCorners;
					// Two keys are tried for each dimension, and the second is read only when the
					// first gives 0.
					pdfVisualImage2.Width = pdfCosDictionary4.SortPlugin(DiskSite.RebuildWindow(25757), 0);
					if (pdfVisualImage2.Width == 0)
					{
						pdfVisualImage2.Width = pdfCosDictionary4.SortPlugin(DiskSite.RebuildWindow(13678), 0);
					}
					pdfVisualImage2.Height = pdfCosDictionary4.SortPlugin(DiskSite.RebuildWindow(25770), 0);
					if (pdfVisualImage2.Height == 0)
					{
						pdfVisualImage2.Height = pdfCosDictionary4.SortPlugin(DiskSite.RebuildWindow(24287), 0);
					}
					if (pdfVisualImage2.DisplayWidth != 0.0)
					{
						pdfVisualImage2.DpiX = pdfVisualImage2.Width * 72 / pdfVisualImage2.DisplayWidth;
					}
					if (pdfVisualImage2.DisplayHeight != 0.0)
					{
						pdfVisualImage2.DpiY = pdfVisualImage2.Height * 72 / pdfVisualImage2.DisplayHeight;
					}
					// Image data and colour information come from HandleInlineImage, using a
					// container built on the current resources. If it returns null, the image
					// keeps only its geometry and size.
					PdfVisualImage pdfVisualImage3 = HandleInlineImage(new PdfContentStreamContainer(resourceDictionary.SavePath as PdfCosDictionaryContainer), pdfCosDictionary4, resourceDictionary.SplitSolution, null);
					if (pdfVisualImage3 != null)
					{
						pdfVisualImage2.ImageStream = pdfVisualImage3.ImageStream;
						pdfVisualImage2.ColorSpace = pdfVisualImage3.ColorSpace;
						pdfVisualImage2.BitsPerComponent = pdfVisualImage3.BitsPerComponent;
					}
					PdfVisualObject pdfVisualObject2 = new PdfImageVisualObject(pdfVisualImage2, contentStreamContainer);
					pdfVisualObject2.CTM = new PdfMatrix(pdfGraphicsState.CTM);
					pdfVisualObject2.GraphicsState = new PdfVisualObjectGraphicsState();
					pdfVisualObject2.GraphicsState.ClippingPath = pdfGraphicsState.ConnectDatabase;
					pdfVisualObject2.GraphicsState.FillAlpha = pdfGraphicsState.FillAlpha;
					pdfVisualObject2.GraphicsState.StrokeAlpha = pdfGraphicsState.StrokeAlpha;
					pdfVisualObject2.GraphicsState.FillOverprint = pdfGraphicsState.FillOverprint;
					pdfVisualObject2.GraphicsState.StrokeOverprint = pdfGraphicsState.StrokeOverprint;
					pdfVisualObject2.GraphicsState.OverprintMode = pdfGraphicsState.OverprintMode;
					pdfVisualObject2.GraphicsState.ReplaceFunction = pdfGraphicsState.ToggleSymbol;
					pdfVisualObject2.MarkedContentIdentifier = markedContentId;
					pdfVisualObject2.OptionalContentGroup = ReduceDomain;
					visualObjects.Add(pdfVisualObject2);
				}
				else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
				{
					HandleSetStrokeColorSpace(pdfGraphicsState, resourceDictionary.SavePath, objectOperands[0] as PdfCosName);
				}
				else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
				{
					HandleSetFillColorSpace(pdfGraphicsState, resourceDictionary.SavePath, objectOperands[0] as PdfCosName);
				}
				else if (op == PdfContentStreamOperatorType.SetStrokeColor)
				{
					HandleSetStrokeColor(pdfGraphicsState, doubleOperands);
				}
				else if (op == PdfContentStreamOperatorType.SetStrokeColorN)
				{
					HandleSetStrokeColor(pdfGraphicsState, doubleOperands);
					// Pattern handling runs only when a name operand is present and the stroke
					// colour space is already Pattern. A pattern resource that is missing still
					// installs a pattern colour space, with a null pattern, and records the name.
					if (objectOperands.Count > 0 && pdfGraphicsState.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
					{
						PdfPattern pdfPattern = null;
						PdfCosName pdfCosName5 = objectOperands[0] as PdfCosName;
						PdfCosDictionary pdfCosDictionary5 = PdfContentStreamContainer.EnableComponent((context as ResourceDictionary).SavePath, PdfNames.Pattern, pdfCosName5) as PdfCosDictionary;
						if (pdfCosDictionary5 != null)
						{
							pdfPattern = PdfPattern.DetachPackage(pdfCosDictionary5);
						}
						pdfGraphicsState.StrokePatternColorID = pdfCosName5.Value;
						pdfGraphicsState.StrokeColorSpace = new PdfPatternColorSpace(pdfPattern);
						pdfGraphicsState.StrokeColorSpace.RegisterProject = pdfCosName5.Value;
					}
				}
				else if (op == PdfContentStreamOperatorType.SetFillColor)
				{
					HandleSetFillColor(pdfGraphicsState, doubleOperands);
				}
				else if (op == PdfContentStreamOperatorType.SetFillColorN)
				{
					HandleSetFillColor(pdfGraphicsState, doubleOperands);
					// This mirrors the stroke case for the fill colour, including the null pattern
					// when the resource is missing.
					if (objectOperands.Count > 0 && pdfGraphicsState.FillColorSpace.Type == PdfColorSpaceType.Pattern)
					{
						PdfPattern pdfPattern2 = null;
						PdfCosName pdfCosName6 = objectOperands[0] as PdfCosName;
						PdfCosDictionary pdfCosDictionary6 = PdfContentStreamContainer.EnableComponent((context as ResourceDictionary).SavePath, PdfNames.Pattern, pdfCosName6) as PdfCosDictionary;
						if (pdfCosDictionary6 != null)
						{
							pdfPattern2 = PdfPattern.DetachPackage(pdfCosDictionary6);
						}
						pdfGraphicsState.FillPatternColorID = pdfCosName6.Value;
						pdfGraphicsState.FillColorSpace = new PdfPatternColorSpace(pdfPattern2);
						pdfGraphicsState.FillColorSpace.RegisterProject = pdfCosName6.Value;
					}
				}
				else if (op == PdfContentStreamOperatorType.SetRgbStroke)
				{
					HandleSetRgbStroke(pdfGraphicsState, doubleOperands);
				}
				else if (op == PdfContentStreamOperatorType.SetRgbFill)
				{
					HandleSetRgbFill(pdfGraphicsState, doubleOperands);
				}
				else if (op == PdfContentStreamOperatorType.SetCmykStroke)
				{
					HandleSetCmykStroke(pdfGraphicsState, doubleOperands);
				}
				else if (op == PdfContentStreamOperatorType.SetCmykFill)
				{
					HandleSetCmykFill(pdfGraphicsState, doubleOperands);
				}
				else if (op == PdfContentStreamOperatorType.SetGrayStroke)
				{
					HandleSetGrayStroke(pdfGraphicsState, doubleOperands);
				}
				else if (op == PdfContentStreamOperatorType.SetGrayFill)
				{
					HandleSetGrayFill(pdfGraphicsState, doubleOperands);
				}
				else
				{
					if (op == PdfContentStreamOperatorType.SetShading)
					{
						// sh paints a shading directly. It is emitted as its own object with no
						// path, clipped only by the current clipping path.
						if (objectOperands.Count > 0)
						{
							PdfCosName pdfCosName7 = objectOperands[0] as PdfCosName;
							PdfCosDictionaryContainer pdfCosDictionaryContainer = PdfContentStreamContainer.EnableComponent(resourceDictionary.SavePath, PdfNames.Shading, pdfCosName7) as PdfCosDictionaryContainer;
							if (pdfCosDictionaryContainer != null)
							{
								PdfShading pdfShading = PdfShading.ReplaceFunction(pdfCosDictionaryContainer);
								PdfShadingVisualObject pdfShadingVisualObject = new PdfShadingVisualObject(contentStreamContainer);
								pdfShadingVisualObject.Shading = pdfShading;
								pdfShadingVisualObject.ShadingID = pdfCosName7.Value;
								pdfShadingVisualObject.CTM = new PdfMatrix(pdfGraphicsState.CTM);
								pdfShadingVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
								pdfShadingVisualObject.GraphicsState.ClippingPath = pdfGraphicsState.ConnectDatabase;
								pdfShadingVisualObject.GraphicsState.FillAlpha = pdfGraphicsState.FillAlpha;
								pdfShadingVisualObject.GraphicsState.StrokeAlpha = pdfGraphicsState.StrokeAlpha;
								pdfShadingVisualObject.GraphicsState.FillOverprint = pdfGraphicsState.FillOverprint;
								pdfShadingVisualObject.GraphicsState.StrokeOverprint = pdfGraphicsState.StrokeOverprint;
								pdfShadingVisualObject.GraphicsState.OverprintMode = pdfGraphicsState.OverprintMode;
								pdfShadingVisualObject.GraphicsState.ReplaceFunction = pdfGraphicsState.ToggleSymbol;
								pdfShadingVisualObject.MarkedContentIdentifier = markedContentId;
								pdfShadingVisualObject.OptionalContentGroup = ReduceDomain;
								visualObjects.Add(pdfShadingVisualObject);
							}
						}
					}
					else if (op == PdfContentStreamOperatorType.BeginText)
					{
						HandleBeginText(pdfGraphicsState);
					}
					else if (op == PdfContentStreamOperatorType.SetTextMatrix)
					{
						HandleSetTextMatrix(pdfGraphicsState, doubleOperands);
					}
					else if (op == PdfContentStreamOperatorType.MoveTextPosition)
					{
						HandleMoveTextPosition(pdfGraphicsState, doubleOperands);
					}
					else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
					{
						HandleMoveTextPositionSetLeading(pdfGraphicsState, doubleOperands);
					}
					else if (op == PdfContentStreamOperatorType.MoveStartNextTextLine)
					{
						HandleMoveStartNextTextLine(pdfGraphicsState);
					}
					else if (op == PdfContentStreamOperatorType.SetCharacterSpacing)
					{
						HandleSetCharacterSpacing(pdfGraphicsState, doubleOperands);
					}
					else if (op == PdfContentStreamOperatorType.SetWordSpacing)
					{
						HandleSetWordSpacing(pdfGraphicsState, doubleOperands);
					}
					else if (op == PdfContentStreamOperatorType.SetTextHorizontalScaling)
					{
						HandleSetTextHorizontalScaling(pdfGraphicsState, doubleOperands);
					}
					else if (op == PdfContentStreamOperatorType.SetTextLeading)
					{
						HandleSetTextLeading(pdfGraphicsState, doubleOperands);
					}
					else if (op == PdfContentStreamOperatorType.SetTextRendering)
					{
						HandleSetTextRendering(pdfGraphicsState, doubleOperands);
					}
					else if (op == PdfContentStreamOperatorType.SetTextRise)
					{
						HandleSetTextRise(pdfGraphicsState, doubleOperands);
					}
					else
					{
						if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
						{
							// The font operator changes only the text parser's state. It returns
							// before the show-text handling below.
							textParser.ExitWindow(pdfGraphicsState);
							textParser.HandleOperator(op, doubleOperands, objectOperands);
							return;
						}
						// Any operator not matched above is ignored.
						if (op != PdfContentStreamOperatorType.ShowText && op != PdfContentStreamOperatorType.ShowText2 && op != PdfContentStreamOperatorType.ShowText3 && op != PdfContentStreamOperatorType.ShowText4)
						{
							return;
						}
						textParser.ExitWindow(pdfGraphicsState);
						textParser.HandleOperator(op, doubleOperands, objectOperands);
						// Each decoded run becomes one text object that records the text state,
						// the CTM and the text matrix as they are after the text parser has
						// handled the operator.
						for (int k = 0; k < textParser.SearchPartition.Count; k++)
						{
							PdfTextVisualObject pdfTextVisualObject = new PdfTextVisualObject(textParser.SearchPartition[k], contentStreamContainer);
							pdfTextVisualObject.RenderingMode = pdfGraphicsState.TextRenderingMode;
							pdfTextVisualObject.CTM = new PdfMatrix(pdfGraphicsState.CTM);
							pdfTextVisualObject.TextMatrix = new PdfMatrix(pdfGraphicsState.Tm);
							pdfTextVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
							pdfTextVisualObject.GraphicsState.ClippingPath = pdfGraphicsState.ConnectDatabase;
							pdfTextVisualObject.GraphicsState.FillAlpha = pdfGraphicsState.FillAlpha;
							pdfTextVisualObject.GraphicsState.StrokeAlpha = pdfGraphicsState.StrokeAlpha;
							pdfTextVisualObject.GraphicsState.FillOverprint = pdfGraphicsState.FillOverprint;
							pdfTextVisualObject.GraphicsState.StrokeOverprint = pdfGraphicsState.StrokeOverprint;
							pdfTextVisualObject.GraphicsState.OverprintMode = pdfGraphicsState.OverprintMode;
							pdfTextVisualObject.GraphicsState.ReplaceFunction = pdfGraphicsState.ToggleSymbol;
							pdfTextVisualObject.CharacterSpacing = pdfGraphicsState.CharacterSpacing;
							pdfTextVisualObject.WordSpacing = pdfGraphicsState.WordSpacing;
							pdfTextVisualObject.HorizontalScaling = pdfGraphicsState.HorizontalScaling;
							pdfTextVisualObject.TextLeading = pdfGraphicsState.TextLeading;
							pdfTextVisualObject.TextRise = pdfGraphicsState.TextRise;
							pdfTextVisualObject.DeleteDevice = pdfGraphicsState.FontDictionary;
							pdfTextVisualObject.InsertProject = pdfGraphicsState.FontDictionaryID;
							pdfTextVisualObject.MarkedContentIdentifier = markedContentId;
							pdfTextVisualObject.OptionalContentGroup = ReduceDomain;
							visualObjects.Add(pdfTextVisualObject);
						}
						// Clearing the results keeps the next show-text operator from emitting
						// these runs again.
						textParser.SearchPartition.Clear();
					}
				}
			}
		}

		private void SetPen(PdfGraphicsState state, PdfPathVisualObject pathObject)
		{
			// A pattern stroke colour space gets a pattern pen built from the colour cast to
			// PdfPatternColor. Any other colour space gets a plain pen in the converted colour.
			// Both pens take the same width, cap, join and dash settings from the state.
			if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
			{
				pathObject.Pen = new PdfPatternPen(state.StrokeColorSpace.SavePath(state.StrokeColor) as PdfPatternColor, state.LineWidth);
			}
			else
			{
				pathObject.Pen = new PdfPen(state.StrokeColorSpace.SavePath(state.StrokeColor), state.LineWidth);
			}
			pathObject.Pen.LineCap = state.LineCap;
			pathObject.Pen.LineJoin = state.LineJoin;
			pathObject.Pen.DashPattern = state.DashPattern;
			pathObject.Pen.DashOffset = state.DashPhase;
		}

		private List<PdfPathItem> TransformCurrentPath(PdfGraphicsState state)
		{
			// Each new item is built from the stored one, and its points are replaced by their
			// CTM-transformed values. Items without points, such as CloseSubpath, pass through.
			// Example: with a CTM that translates by (10,0), MoveTo (5,5) becomes (15,5).
			List<PdfPathItem> list = new List<PdfPathItem>();
			for (int i = 0; i < currentPath.Count; i++)
			{
				PdfPathItem pdfPathItem = new PdfPathItem(currentPath[i]);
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

		private void StrokePath(PdfGraphicsState state)
		{
			// Emits the path as a stroke-only object with a pen and no brush, then starts an empty
			// path.
			List<PdfPathItem> items = TransformCurrentPath(state);
			PdfPathVisualObject pdfPathVisualObject = new PdfPathVisualObject(contentStreamContainer);
			pdfPathVisualObject.PathItems = new PdfPathItemCollection(items);
			SetPen(state, pdfPathVisualObject);
			pdfPathVisualObject.CTM = new PdfMatrix(state.CTM);
			pdfPathVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
			pdfPathVisualObject.GraphicsState.ClippingPath = state.ConnectDatabase;
			pdfPathVisualObject.GraphicsState.FillAlpha = state.FillAlpha;
			pdfPathVisualObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
			pdfPathVisualObject.GraphicsState.FillOverprint = state.FillOverprint;
			pdfPathVisualObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
			pdfPathVisualObject.GraphicsState.OverprintMode = state.OverprintMode;
			pdfPathVisualObject.GraphicsState.ReplaceFunction = state.ToggleSymbol;
			pdfPathVisualObject.MarkedContentIdentifier = markedContentId;
			pdfPathVisualObject.OptionalContentGroup = ReduceDomain;
			visualObjects.Add(pdfPathVisualObject);
			currentPath = new List<PdfPathItem>();
		}

		private void FillPath(PdfGraphicsState state, PdfContentStreamOperatorType fillOperator)
		{
			List<PdfPathItem> items = TransformCurrentPath(state);
			PdfPathVisualObject pdfPathVisualObject = new PdfPathVisualObject(contentStreamContainer);
			pdfPathVisualObject.PathItems = new PdfPathItemCollection(items);
			// Only FillOddEven produces even-odd filling. The other two fill operators both fill
			// non-zero.
			pdfPathVisualObject.FillMode = ((fillOperator == PdfContentStreamOperatorType.FillOddEven) ? PdfFillMode.OddEven : PdfFillMode.NonZero);
			// A pattern fill colour space gets a pattern brush built from the colour cast to
			// PdfPatternColor. Any other colour space gets a plain brush.
			if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
			{
				pdfPathVisualObject.Brush = new PdfPatternBrush(state.FillColorSpace.SavePath(state.FillColor) as PdfPatternColor);
			}
			else
			{
				pdfPathVisualObject.Brush = new PdfBrush(state.FillColorSpace.SavePath(state.FillColor));
			}
			pdfPathVisualObject.CTM = new PdfMatrix(state.CTM);
			pdfPathVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
			pdfPathVisualObject.GraphicsState.ClippingPath = state.ConnectDatabase;
			pdfPathVisualObject.GraphicsState.FillAlpha = state.FillAlpha;
			pdfPathVisualObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
			pdfPathVisualObject.GraphicsState.FillOverprint = state.FillOverprint;
			pdfPathVisualObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
			pdfPathVisualObject.GraphicsState.OverprintMode = state.OverprintMode;
			pdfPathVisualObject.GraphicsState.ReplaceFunction = state.ToggleSymbol;
			pdfPathVisualObject.MarkedContentIdentifier = markedContentId;
			pdfPathVisualObject.OptionalContentGroup = ReduceDomain;
			visualObjects.Add(pdfPathVisualObject);
			currentPath = new List<PdfPathItem>();
		}

		/// <summary>
		/// FillEvenOddStroke and CloseFillEvenOddStroke fill with OddEven. Any other operator,
		/// including the non-zero close variant, fills with NonZero.
		/// </summary>
		private void FillStrokePath(PdfGraphicsState state, PdfContentStreamOperatorType fillOperator)
		{
			List<PdfPathItem> items = TransformCurrentPath(state);
			PdfPathVisualObject pdfPathVisualObject = new PdfPathVisualObject(contentStreamContainer);
			pdfPathVisualObject.PathItems = new PdfPathItemCollection(items);
			PdfFillMode fillMode;
			if (fillOperator != PdfContentStreamOperatorType.FillEvenOddStroke && fillOperator != PdfContentStreamOperatorType.CloseFillEvenOddStroke)
			{
				fillMode = PdfFillMode.NonZero;
			}
			else
			{
				fillMode = PdfFillMode.OddEven;
			}
			pdfPathVisualObject.FillMode = fillMode;
			// The object gets both a pen and a brush, so it is stroked and filled in a single
			// object.
			SetPen(state, pdfPathVisualObject);
			if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
			{
				pdfPathVisualObject.Brush = new PdfPatternBrush(state.FillColorSpace.SavePath(state.FillColor) as PdfPatternColor);
			}
			else
			{
				pdfPathVisualObject.Brush = new PdfBrush(state.FillColorSpace.SavePath(state.FillColor));
			}
			pdfPathVisualObject.CTM = new PdfMatrix(state.CTM);
			pdfPathVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
			pdfPathVisualObject.GraphicsState.ClippingPath = state.ConnectDatabase;
			pdfPathVisualObject.GraphicsState.FillAlpha = state.FillAlpha;
			pdfPathVisualObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
			pdfPathVisualObject.GraphicsState.FillOverprint = state.FillOverprint;
			pdfPathVisualObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
			pdfPathVisualObject.GraphicsState.OverprintMode = state.OverprintMode;
			pdfPathVisualObject.GraphicsState.ReplaceFunction = state.ToggleSymbol;
			pdfPathVisualObject.MarkedContentIdentifier = markedContentId;
			pdfPathVisualObject.OptionalContentGroup = ReduceDomain;
			visualObjects.Add(pdfPathVisualObject);
			currentPath = new List<PdfPathItem>();
		}

		private void SetClippingPath(PdfGraphicsState state, PdfContentStreamOperatorType clipOperator)
		{
			List<PdfPathItem> items = TransformCurrentPath(state);
			PdfPathVisualObject pdfPathVisualObject = new PdfPathVisualObject(contentStreamContainer);
			pdfPathVisualObject.PathItems = new PdfPathItemCollection(items);
			PdfFillMode fillMode;
			// Only SetClipEvenOdd clips even-odd.
			if (clipOperator != PdfContentStreamOperatorType.SetClipEvenOdd)
			{
				fillMode = PdfFillMode.NonZero;
			}
			else
			{
				fillMode = PdfFillMode.OddEven;
			}
			pdfPathVisualObject.FillMode = fillMode;
			pdfPathVisualObject.IsClippingPath = true;
			pdfPathVisualObject.CTM = new PdfMatrix(state.CTM);
			pdfPathVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
			// The clip object itself records the clip that was in force before it. The state's
			// clip is replaced only after the object is added.
			pdfPathVisualObject.GraphicsState.ClippingPath = state.ConnectDatabase;
			pdfPathVisualObject.GraphicsState.FillAlpha = state.FillAlpha;
			pdfPathVisualObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
			pdfPathVisualObject.GraphicsState.FillOverprint = state.FillOverprint;
			pdfPathVisualObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
			pdfPathVisualObject.GraphicsState.OverprintMode = state.OverprintMode;
			pdfPathVisualObject.GraphicsState.ReplaceFunction = state.ToggleSymbol;
			pdfPathVisualObject.MarkedContentIdentifier = markedContentId;
			pdfPathVisualObject.OptionalContentGroup = ReduceDomain;
			visualObjects.Add(pdfPathVisualObject);
			// The new clip is stored on the current state, so objects emitted while this state is
			// on top carry it as their ClippingPath.
			state.ConnectDatabase = pdfPathVisualObject;
		}

		private void EndPath(PdfGraphicsState state)
		{
			// An empty path produces nothing.
			if (currentPath.Count != 0)
			{
				PdfPathVisualObject pdfPathVisualObject = null;
				if (visualObjects.Count > 0)
				{
					// Only the most recently emitted object is checked. If it is a clip, the path
					// has already been recorded by the clip operator, so a clip followed by
					// end-path yields one object and the path is discarded.
					pdfPathVisualObject = (visualObjects[visualObjects.Count - 1] as PdfPathVisualObject);
					if (pdfPathVisualObject != null)
					{
						if (pdfPathVisualObject.IsClippingPath)
						{
							currentPath = new List<PdfPathItem>();
							return;
						}
					}
				}
				List<PdfPathItem> items = TransformCurrentPath(state);
				// Any other path ended this way is still emitted, with no pen and no brush.
				pdfPathVisualObject = new PdfPathVisualObject(contentStreamContainer);
				pdfPathVisualObject.PathItems = new PdfPathItemCollection(items);
				pdfPathVisualObject.CTM = new PdfMatrix(state.CTM);
				pdfPathVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
				pdfPathVisualObject.GraphicsState.ClippingPath = state.ConnectDatabase;
				pdfPathVisualObject.GraphicsState.FillAlpha = state.FillAlpha;
				pdfPathVisualObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
				pdfPathVisualObject.GraphicsState.FillOverprint = state.FillOverprint;
				pdfPathVisualObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
				pdfPathVisualObject.GraphicsState.OverprintMode = state.OverprintMode;
				pdfPathVisualObject.GraphicsState.ReplaceFunction = state.ToggleSymbol;
				pdfPathVisualObject.MarkedContentIdentifier = markedContentId;
				pdfPathVisualObject.OptionalContentGroup = ReduceDomain;
				visualObjects.Add(pdfPathVisualObject);
				currentPath = new List<PdfPathItem>();
			}
		}
	}
}
