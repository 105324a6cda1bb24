/*
 * Turns a PDF page or form content stream into a flat list of visual objects: paths, clips,
 * images, shadings, text runs and, optionally, nested form groups. ParseContent in the base class
 * feeds each operator to HandleOperator. That method keeps the graphics-state stack, the pending
 * path in lastMessage, the marked-content id and depth, and a stack of optional-content groups.
 * Every object it emits copies the current CTM, alpha, overprint, clip, ExtGState name,
 * marked-content id and optional-content group. Text operators go to a PageInvoker that shares the
 * same state. Form XObjects are parsed by a nested ActivityEditor, which shares openForms so a
 * form already being parsed is not entered again.
 */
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

namespace MivaFen.Win
{
	/// <summary>
	/// Each instance owns its output list, read through UncheckDockingPane after parsing. A form
	/// XObject gets its own instance, whose results are then merged into or wrapped by the parent's
	/// list.
	/// </summary>
	internal class ActivityEditor : PdfContentParser
	{
		/// <summary>
		/// Stack of optional-content groups, one entry per open marked-content section plus the
		/// initial entry from the constructor. Its top is the group stamped on every emitted
		/// object.
		/// </summary>
		Stack<PdfOptionalContentBase> previousKeywords;
		/// <summary>
		/// Text handler that receives BDC, font and show-text operators; the text items it produces
		/// are collected from its RebuildDialog list after each show-text operator.
		/// </summary>
		PageInvoker uriHandle;
		/// <summary>
		/// Path items of the path under construction, still in user-space coordinates. A painting
		/// operator turns them into an object; clip and end-path operators work on them too.
		/// </summary>
		List<PdfPathItem> lastMessage;
		/// <summary>
		/// Output list of visual objects in content-stream order.
		/// </summary>
		List<PdfVisualObject> firstFont;
		/// <summary>
		/// Marked-content id applied to emitted objects, or -1 when none is active; a nested form
		/// parser starts with its parent's value.
		/// </summary>
		int lineMap;
		/// <summary>
		/// Nesting depth of marked-content sections counted since lineMap was taken from a BDC;
		/// reaching 0 on EMC clears lineMap back to -1.
		/// </summary>
		int valuesHeader;
		/// <summary>
		/// Form streams being parsed on the current chain of nested forms, compared by reference; a
		/// nested parser is given the same list instance so the check spans all levels.
		/// </summary>
		List<PdfCosStream> openForms = new List<PdfCosStream>();

		/// <summary>
		/// Top-level constructor: starts from a fresh graphics state and pushes null as the initial
		/// optional-content group, so objects outside any OC section carry no group.
		/// </summary>
		internal ActivityEditor(PdfContentStreamContainer reasonToken, int syncObjectLength, byte[] previousGenerator)
			: this(new PdfGraphicsState(), reasonToken, syncObjectLength, null, previousGenerator)
		{

		}

		/// <summary>
		/// The PageInvoker is built over the same container, graphics state and buffer as the base
		/// parser, so text positioning and the state seen here stay aligned.
		/// </summary>
		internal ActivityEditor(PdfGraphicsState reasonToken, PdfContentStreamContainer syncObjectLength, int previousGenerator, PdfOptionalContentBase activeOutput, byte[] rootReason) : base(syncObjectLength, reasonToken, rootReason)
		{
			firstFont = new List<PdfVisualObject>();
			uriHandle = new PageInvoker(syncObjectLength, reasonToken, previousGenerator, rootReason);
			lastMessage = new List<PdfPathItem>();
			lineMap = previousGenerator;
			valuesHeader = 0;
			previousKeywords = new Stack<PdfOptionalContentBase>();
			// The initial group sits at the bottom of the stack, so objects in a nested form
			// inherit the group active where the form was drawn.
			previousKeywords.Push(activeOutput);
		}

		/// <summary>
		/// Current optional-content group: the top of previousKeywords, or null once the stack has
		/// been emptied by more EMC operators than were opened.
		/// </summary>
		internal PdfOptionalContentBase CloneXmlFile
		{
			get
			{
				PdfOptionalContentBase incidentGenerator = null;

				if (previousKeywords.Count > 0)
				{
					incidentGenerator = previousKeywords.Peek();
				}

				return incidentGenerator;
			}
		}

		/// <summary>
		/// The visual objects collected so far; the parent parser reads it after a nested form has
		/// been parsed.
		/// </summary>
		internal List<PdfVisualObject> UncheckDockingPane
		{
			get
			{
				return firstFont;
			}
		}

		/// <summary>
		/// Dispatches one content-stream operator. State operators change the top graphics state in
		/// place, path-construction operators add to lastMessage, and painting, image, shading and
		/// text operators append finished objects to firstFont. Unknown operators are ignored.
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
		{
			// The context is re-read on every call because form handling swaps its NavigateToolbar
			// resources while a nested form is parsed.
			PathList previousMethod = context as PathList;

			uriHandle.Context = previousMethod;


			// The top of the stack is changed directly by the state operators below;
			// SaveGraphicsState pushes a copy so a later RestoreGraphicsState discards those
			// changes.
			PdfGraphicsState myState = graphicsState.Peek();

			// BDC: takes an MCID if none is active, increases the depth, pushes the
			// optional-content group for this section, and also passes the operator on to the text
			// handler.
			if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
			{
				bool isOptionalContentGroup = false;

				// Without an /OC tag and a named property list, the section inherits the enclosing
				// group, so the stack still gets exactly one entry per BDC.
				PdfOptionalContentBase AppendText = CloneXmlFile;

				if (objectOperands.Count > 0)
				{
					PdfCosName valueFrame = objectOperands[0] as PdfCosName;
					isOptionalContentGroup = valueFrame != null && valueFrame.Value == "OC";
				} // if (objectOperands.Count > 0)

				if (objectOperands.Count > 1)
				{
					PdfCosDictionary cosPropertiesDict = objectOperands[1] as PdfCosDictionary;

					if (cosPropertiesDict != null)
					{
						// The MCID is read with -1 as the fallback. It is adopted only when no id
						// is already active, so an inner BDC cannot override an outer one.
						int newMarkerdContentId = cosPropertiesDict.CleanMenu(PdfNames.MCID, -1);

						if (newMarkerdContentId != -1 && lineMap == -1)
						{
							lineMap = newMarkerdContentId;
						}
					} // if (cosPropertiesDict != null)

					PdfCosName valueDict = objectOperands[1] as PdfCosName;

					if (valueDict != null && isOptionalContentGroup)
					{
						string cosName = valueDict.Value;
						// For a tag of OC with a name operand such as /oc1, the name is resolved
						// through the container into the group used for this section.
						AppendText = contentStreamContainer.ResolveBitmap(cosName);
					}
				}

				// Depth counts only while an MCID is active. Example: BDC with MCID 5 gives
				// lineMap 5 and depth 1; an inner BMC gives 2; EMC gives 1; a final EMC gives 0
				// and resets lineMap to -1.
				if (lineMap != -1)
				{
					valuesHeader++;
				}

				previousKeywords.Push(AppendText);

				// The text handler is given the current state before every operator forwarded to
				// it.
				uriHandle.UncheckEmulator(myState);
				uriHandle.HandleOperator(op, doubleOperands, objectOperands);

				return;
			}
			else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
			{
				// BMC adds to the depth only while an MCID is active, so its EMC does not end the
				// MCID section early.
				if (valuesHeader > 0)
				{
					valuesHeader++;
				}

				// BMC has no property list, so it re-pushes the current group to keep pushes and
				// EMC pops balanced.
				previousKeywords.Push(CloneXmlFile);
				return;
			}
			else if (op == PdfContentStreamOperatorType.EndMarkedContent)
			{
				if (valuesHeader > 0)
				{
					valuesHeader--;
				}

				// Once the depth is back at zero the MCID section has ended, and later objects get
				// -1.
				if (valuesHeader == 0)
				{
					lineMap = -1;
				}

				// The stack is popped only when it has entries, so extra EMC operators do not
				// throw and CloneXmlFile then yields null.
				if (previousKeywords.Count > 0)
				{
					previousKeywords.Pop();
				}
			}
			else
			if (op == PdfContentStreamOperatorType.SaveGraphicsState)
			{
				// q: the new top starts as a copy of the current state's values, so later changes
				// affect only the new top.
				PdfGraphicsState allState = new PdfGraphicsState();
				allState.UpdateFromGraphicsState(myState);
				graphicsState.Push(allState);
			}
			else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
			{
				graphicsState.Pop();
			}
			else if (op == PdfContentStreamOperatorType.SetGraphicsState)
			{
				// gs: the ExtGState resource name is kept on the state and copied to each emitted
				// object through SaveAspect.
				PdfCosName valueQueue = objectOperands[0] as PdfCosName;

				myState.QuoteBitmap = valueQueue.Value;

				// The dictionary is looked up in the current resources; when it is not found, only
				// the name above changes.
				PdfCosDictionary graphicStateDictionary = PdfContentStreamContainer.OrderEmulator(previousMethod.NavigateToolbar, PdfNames.ExtGState, valueQueue) as PdfCosDictionary;

				if (graphicStateDictionary != null)
				{
					// Each entry uses the current value as its default, so keys missing from the
					// dictionary leave that part of the state as it is.
					myState.LineWidth = graphicStateDictionary.GetKeyValueAsNumber(PdfNames.LW, myState.LineWidth);
					myState.LineCap = (PdfLineCap)graphicStateDictionary.GetKeyValueAsNumber(PdfNames.LC, (int)myState.LineCap);
					myState.LineJoin = (PdfLineJoin)graphicStateDictionary.GetKeyValueAsNumber(PdfNames.LJ, (int)myState.LineJoin);
					myState.MiterLimit = graphicStateDictionary.GetKeyValueAsNumber(PdfNames.ML, myState.MiterLimit);
					myState.FillAlpha = graphicStateDictionary.GetKeyValueAsNumber(PdfNames.ca, myState.FillAlpha);
					myState.StrokeAlpha = graphicStateDictionary.GetKeyValueAsNumber(PdfNames.CA, myState.StrokeAlpha);
					myState.FillOverprint = graphicStateDictionary.GetKeyValueAsBool(PdfNames.op, myState.FillOverprint);
					myState.StrokeOverprint = graphicStateDictionary.GetKeyValueAsBool(PdfNames.OP, myState.StrokeOverprint);
					myState.OverprintMode = graphicStateDictionary.CleanMenu(PdfNames.OPM, myState.OverprintMode);

					try
					{
						// A blend mode such as "/Multiply" has its leading slash removed and is
						// matched to the enum ignoring case. Any parse failure is swallowed and
						// the previous blend mode stays.
						string gsb = graphicStateDictionary.GetKeyValueAsString(PdfNames.BM, "/Normal");
						myState.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), gsb.Substring(1), true);
					}
					catch
					{

					}
				}
			}
			else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
			{
				HandleConcatenateMatrix(myState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineWidth)
			{
				HandleSetLineWidth(myState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineCap)
			{
				HandleSetLineCap(myState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineJoin)
			{
				HandleSetLineJoin(myState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineDashPattern)
			{
				HandleSetLineDashPattern(myState, doubleOperands, objectOperands);
			}
			else if (op == PdfContentStreamOperatorType.MoveTo || op == PdfContentStreamOperatorType.LineTo)
			{
				// m and l each store one point; the coordinates stay in user space until the path
				// is painted.
				PdfPathItem lineItem = new PdfPathItem(op == PdfContentStreamOperatorType.MoveTo ? PdfPathItemType.MoveTo : PdfPathItemType.LineTo);
				lineItem.Points = new PdfPoint[1] { new PdfPoint(doubleOperands[1], doubleOperands[2]) };
				lastMessage.Add(lineItem);
			}
			else if (op == PdfContentStreamOperatorType.CCurveTo)
			{
				PdfPathItem curveItem = new PdfPathItem(PdfPathItemType.CCurveTo);
				curveItem.Points = new PdfPoint[3] { new PdfPoint(doubleOperands[1], doubleOperands[2]), new PdfPoint(doubleOperands[3], doubleOperands[4]), new PdfPoint(doubleOperands[5], doubleOperands[6]) };
				lastMessage.Add(curveItem);
			}
			else if (op == PdfContentStreamOperatorType.VCurveTo || op == PdfContentStreamOperatorType.YCurveTo)
			{
				PdfPathItem shortCurveItem = new PdfPathItem(op == PdfContentStreamOperatorType.VCurveTo ? PdfPathItemType.VCurveTo : PdfPathItemType.YCurveTo);
				shortCurveItem.Points = new PdfPoint[2] { new PdfPoint(doubleOperands[1], doubleOperands[2]), new PdfPoint(doubleOperands[3], doubleOperands[4]) };
				lastMessage.Add(shortCurveItem);
			}
			else if (op == PdfContentStreamOperatorType.Rectangle)
			{
				PdfPathItem rectangleItem = new PdfPathItem(PdfPathItemType.Rectangle);
				// Rectangles are stored as two corners, the origin and the opposite corner.
				// Example: operands 10, 20, 30, 40 give (10,20) and (40,60).
				rectangleItem.Points = new PdfPoint[2] { new PdfPoint(doubleOperands[1], doubleOperands[2]), new PdfPoint(doubleOperands[1] + doubleOperands[3], doubleOperands[2] + doubleOperands[4]) };
				lastMessage.Add(rectangleItem);
			}
			else if (op == PdfContentStreamOperatorType.CloseSubpath)
			{
				PdfPathItem closeItem = new PdfPathItem(PdfPathItemType.CloseSubpath);
				lastMessage.Add(closeItem);
			}
			else if (op == PdfContentStreamOperatorType.Stroke)
			{
				// S: the pending path becomes a stroked object and lastMessage starts over.
				SearchCommand(myState);
			}
			else if (op == PdfContentStreamOperatorType.CloseStroke)
			{
				// s closes the current subpath before stroking, so a CloseSubpath item is added to
				// the path that SearchCommand then copies.
				PdfPathItem closeItem = new PdfPathItem(PdfPathItemType.CloseSubpath);
				lastMessage.Add(closeItem);
				SearchCommand(myState);
			}
			else if (op == PdfContentStreamOperatorType.FillNonZero || op == PdfContentStreamOperatorType.FillNonZero2 || op == PdfContentStreamOperatorType.FillOddEven)
			{
				// All three plain fill operators go through ToggleIcon; only FillOddEven selects
				// the even-odd rule there.
				ToggleIcon(myState, op);
			}
			else if (op == PdfContentStreamOperatorType.FillNonZeroStroke || op == PdfContentStreamOperatorType.FillEvenOddStroke)
			{
				CopyDrive(myState, op);
			}
			else if (op == PdfContentStreamOperatorType.CloseFillNonZeroStroke || op == PdfContentStreamOperatorType.CloseFillEvenOddStroke)
			{
				// b and b* close the subpath first, then fill and stroke it in the same way as B
				// and B*.
				PdfPathItem closeItem = new PdfPathItem(PdfPathItemType.CloseSubpath);
				lastMessage.Add(closeItem);
				CopyDrive(myState, op);
			}
			else if (op == PdfContentStreamOperatorType.EndPath)
			{
				// n ends a path without painting. BuildForm either drops it after a clip or keeps
				// it as an unpainted path object.
				BuildForm(myState);
			}
			else if (op == PdfContentStreamOperatorType.SetClipNonZero || op == PdfContentStreamOperatorType.SetClipEvenOdd)
			{
				// W and W* emit a clip object and set it as the state's clip, but keep lastMessage
				// so the painting or n operator that follows still sees the path.
				UpdateBuilder(myState, op);
			}
			else if (op == PdfContentStreamOperatorType.DisplayXObject)
			{
				PdfCosName includedSelections = objectOperands[0] as PdfCosName;

				// The XObject is looked up by name in the current resources; any subtype other
				// than Image or Form is ignored.
				PdfCosStream xObjectStream = PdfContentStreamContainer.OrderEmulator(previousMethod.NavigateToolbar, PdfNames.XObject, includedSelections) as PdfCosStream;

				if (xObjectStream != null)
				{
					string subtype = xObjectStream.UnregisterQueue("Subtype", "");

					if (subtype == "Image")
					{
						// Pixel data is decoded only when the context's EditDisk flag is set.
						// Otherwise an empty image still records geometry, size and colour space.
						PdfVisualImage visualImage = previousMethod.EditDisk ? PdfImageDecoder.Decode(xObjectStream, false, true, false, null) : new PdfVisualImage();

						visualImage.ImageID = includedSelections.Value;

						// An image occupies the unit square of its user space, so mapping these
						// four corners through the CTM gives where it lands on the page.
						PdfPoint[] imageCorners = new PdfPoint[]{new PdfPoint(0, 0),
							new PdfPoint(1, 0),
							new PdfPoint(1, 1),
							new PdfPoint(0, 1)};

						myState.CTM.TransformPoints(imageCorners);

						visualImage.ImageCorners = imageCorners;
						visualImage.Width = xObjectStream.CleanMenu(PdfNames.Width, 0);
						visualImage.Height = xObjectStream.CleanMenu(PdfNames.Height, 0);

						// Effective resolution is pixels per 72 units of displayed size. Example:
						// a 600-pixel-wide image with a DisplayWidth of 144 gives 600 * 72 / 144 =
						// 300. A zero display size leaves the DPI unset.
						if (visualImage.DisplayWidth != 0)
						{
							visualImage.DpiX = (visualImage.Width * 72 / visualImage.DisplayWidth);
						}

						if (visualImage.DisplayHeight != 0)
						{
							visualImage.DpiY = (visualImage.Height * 72 / visualImage.DisplayHeight);
						}

						visualImage.BitsPerComponent = xObjectStream.CleanMenu(PdfNames.BitsPerComponent, 0);

						// The colour space is set only when the stream has one, which is not
						// always the case for images.
						if (xObjectStream[PdfNames.ColorSpace] != null)
						{
							visualImage.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(xObjectStream[PdfNames.ColorSpace]);
						}

						PdfVisualObject imageObject = new PdfImageVisualObject(visualImage, contentStreamContainer);

						// The image object keeps a separate matrix built from the current CTM, so
						// later cm operators do not change it.
						imageObject.CTM = new PdfMatrix(myState.CTM);
						imageObject.GraphicsState = new PdfVisualObjectGraphicsState();
						imageObject.GraphicsState.ClippingPath = myState.DeleteSolution;
						imageObject.GraphicsState.FillAlpha = myState.FillAlpha;
						imageObject.GraphicsState.StrokeAlpha = myState.StrokeAlpha;
						imageObject.GraphicsState.FillOverprint = myState.FillOverprint;
						imageObject.GraphicsState.StrokeOverprint = myState.StrokeOverprint;
						imageObject.GraphicsState.OverprintMode = myState.OverprintMode;
						imageObject.GraphicsState.SaveAspect = myState.QuoteBitmap;
						imageObject.MarkedContentIdentifier = lineMap;
						imageObject.OptionalContentGroup = CloneXmlFile;


						firstFont.Add(imageObject);
					}
					else
					if (subtype == "Form" && !openForms.Exists(delegate(PdfCosStream openForm) { return ReferenceEquals(openForm, xObjectStream); }))
					{
						// Form branch: a form already on the openForms chain is skipped by object
						// identity, so a form that draws itself directly or indirectly does not
						// recurse forever.
						PdfCosArray matrixArray = xObjectStream[PdfNames.Matrix] as PdfCosArray;

						PdfMatrix formMatrix;

						// When the form has a /Matrix, it is multiplied into the CTM taken from
						// PdfGraphicsState.Create. That CTM is used both by the nested parser and
						// for the bounding-box corners and matrix recorded below.
						if (matrixArray != null)
						{
							formMatrix = new PdfMatrix(matrixArray.ExitCommand());

							myState = PdfGraphicsState.Create(myState);
							myState.CTM.Multiply(formMatrix);
						}

						// The nested parser inherits the state, the current MCID, the current
						// optional-content group and the shared work buffer.
						ActivityEditor formParser = new ActivityEditor(myState, new PdfFormXObject(xObjectStream), lineMap, CloneXmlFile, workBuffer);
						// Sharing the list instance lets the nested parser see every form that is
						// open above it.
						formParser.openForms = openForms;

						// While the form is parsed, its /Parent entry points at the enclosing
						// resources and the context's resources are switched to the form stream.
						// Both are set back after parsing.
						xObjectStream[PdfNames.Parent] = previousMethod.NavigateToolbar;

						PdfCosDictionary parentResources = previousMethod.NavigateToolbar;

						previousMethod.NavigateToolbar = xObjectStream;

						formParser.Context = previousMethod;
						// Add before parsing and remove the last entry in finally, so the list
						// behaves as a stack of open forms even when parsing throws.
						openForms.Add(xObjectStream);
						try
						{
							formParser.ParseContent(xObjectStream.DecodedStream, true, true);
						}
						finally
						{
							openForms.RemoveAt(openForms.Count - 1);
						}

						xObjectStream[PdfNames.Parent] = null;

						previousMethod.NavigateToolbar = parentResources;

						// With BatchBuildDisk set, the form's objects are wrapped in one form
						// object. Otherwise they are added to this parser's list as they are.
						if (previousMethod.BatchBuildDisk)
						{
							PdfPoint[] formCorners = null;
							double left = 0;
							double bottom = 0;
							double right = 0;
							double top = 0;
							PdfCosArray boundingBox = xObjectStream[PdfNames.BBox] as PdfCosArray;

							if (boundingBox != null)
							{
								double[] bounds = boundingBox.ExitCommand();

								// The BBox is normalised whatever order its corners are in.
								// Example: [100 50 0 0] gives left 0, bottom 0, right 100, top 50,
								// so Width is 100 and Height is 50.
								left = Math.Min(bounds[0], bounds[2]);
								bottom = Math.Min(bounds[1], bounds[3]);
								right = Math.Max(bounds[0], bounds[2]);
								top = Math.Max(bounds[1], bounds[3]);

								formCorners = new PdfPoint[] { new PdfPoint(left, bottom), new PdfPoint(right, bottom), new PdfPoint(right, top), new PdfPoint(left, top) };

								// The corners are mapped to page space through the CTM that
								// already includes the form matrix. Without a BBox the corners
								// stay null and the size stays 0 by 0.
								myState.CTM.TransformPoints(formCorners);
							}

							List<PdfVisualObject> formObjects = new List<PdfVisualObject>();

							int formIndex = 0;
							// Children are copied into a new list so the form object gets its own
							// collection.
							while (formIndex < formParser.UncheckDockingPane.Count)
							{
								formObjects.Add(formParser.UncheckDockingPane[formIndex]);
								formIndex++;
							}

							PdfFormXObjectVisualObject formObject = new PdfFormXObjectVisualObject(contentStreamContainer);

							formObject.FormXObjectID = includedSelections.Value;
							formObject.VisualObjects = new PdfVisualObjectCollection(formObjects);

							formObject.CTM = new PdfMatrix(myState.CTM);
							formObject.GraphicsState = new PdfVisualObjectGraphicsState();
							formObject.GraphicsState.FillAlpha = myState.FillAlpha;
							formObject.GraphicsState.StrokeAlpha = myState.StrokeAlpha;
							formObject.GraphicsState.ClippingPath = myState.DeleteSolution;
							formObject.GraphicsState.FillOverprint = myState.FillOverprint;
							formObject.GraphicsState.StrokeOverprint = myState.StrokeOverprint;
							formObject.GraphicsState.OverprintMode = myState.OverprintMode;
							formObject.GraphicsState.SaveAspect = myState.QuoteBitmap;
							formObject.FormXObjectCorners = formCorners;
							formObject.Width = right - left;
							formObject.Height = top - bottom;

							// A /Group dictionary marks a transparency group and is turned into
							// the form's TransparencyGroup; forms without one keep the default.
							PdfCosDictionary groupDictionary = xObjectStream[PdfNames.Group] as PdfCosDictionary;

							if (groupDictionary != null)
							{
                                formObject.TransparencyGroup = PdfGroupXObject.AttachActivity(groupDictionary);
							}

							formObject.MarkedContentIdentifier = lineMap;
							formObject.OptionalContentGroup = CloneXmlFile;


							firstFont.Add(formObject);
						}
						else
						{
							// Flattened case: the form's objects are appended in order, each
							// already carrying the CTM, clip and marked-content data it got inside
							// the form.
							int objectIndex = 0;
							while (objectIndex < formParser.UncheckDockingPane.Count)
							{
								firstFont.Add(formParser.UncheckDockingPane[objectIndex]);
								objectIndex++;
							}
						}
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginImage)
			{
				// BI: the inline image dictionary is read from the work buffer through
				// addressCache, and then handled like an XObject image but without a resource
				// name.
				PdfCosDictionary inlineImageDictionary = addressCache.SaveAspect(workBuffer, 0, 0);

				PdfVisualImage inlineImage = new PdfVisualImage();

				inlineImage.ImageID = null;

				PdfPoint[] inlineCorners = new PdfPoint[] { new PdfPoint(0, 0), new PdfPoint(1, 0), new PdfPoint(1, 1), new PdfPoint(0, 1) };

				// As with XObject images, the unit square mapped by the CTM gives the image's
				// corners on the page.
				myState.CTM.TransformPoints(inlineCorners);

				inlineImage.ImageCorners = inlineCorners;
				// The Width2 key is tried first and Width is used only when it yields 0; Height is
				// handled the same way.
				inlineImage.Width = inlineImageDictionary.CleanMenu(PdfNames.Width2, 0);

				if (inlineImage.Width == 0)
				{
					inlineImage.Width = inlineImageDictionary.CleanMenu(PdfNames.Width, 0);
				}

				inlineImage.Height = inlineImageDictionary.CleanMenu(PdfNames.Height2, 0);

				if (inlineImage.Height == 0)
				{
					inlineImage.Height = inlineImageDictionary.CleanMenu(PdfNames.Height, 0);
				}

				if (inlineImage.DisplayWidth != 0)
				{
					inlineImage.DpiX = (inlineImage.Width * 72 / inlineImage.DisplayWidth);
				}

				if (inlineImage.DisplayHeight != 0)
				{
					inlineImage.DpiY = (inlineImage.Height * 72 / inlineImage.DisplayHeight);
				}

				// Image data is decoded against the current resources, wrapped in a new container,
				// with EditDisk passed through as for XObject images.
				PdfVisualImage decodedImage = HandleInlineImage(new PdfContentStreamContainer(previousMethod.NavigateToolbar as PdfCosDictionaryContainer), inlineImageDictionary, previousMethod.EditDisk, null);

				// When decoding returns null, the image keeps its geometry but has no stream,
				// colour space or bit depth.
				if (decodedImage != null)
				{
					inlineImage.ImageStream = decodedImage.ImageStream;
					inlineImage.ColorSpace = decodedImage.ColorSpace;
					inlineImage.BitsPerComponent = decodedImage.BitsPerComponent;
				}

				PdfVisualObject inlineObject = new PdfImageVisualObject(inlineImage, contentStreamContainer);

				inlineObject.CTM = new PdfMatrix(myState.CTM);
				inlineObject.GraphicsState = new PdfVisualObjectGraphicsState();
				inlineObject.GraphicsState.ClippingPath = myState.DeleteSolution;
				inlineObject.GraphicsState.FillAlpha = myState.FillAlpha;
				inlineObject.GraphicsState.StrokeAlpha = myState.StrokeAlpha;
				inlineObject.GraphicsState.FillOverprint = myState.FillOverprint;
				inlineObject.GraphicsState.StrokeOverprint = myState.StrokeOverprint;
				inlineObject.GraphicsState.OverprintMode = myState.OverprintMode;
				inlineObject.GraphicsState.SaveAspect = myState.QuoteBitmap;
				inlineObject.MarkedContentIdentifier = lineMap;
				inlineObject.OptionalContentGroup = CloneXmlFile;


				firstFont.Add(inlineObject);
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
			{
				// The colour-space name is resolved against the current resources; a missing or
				// non-name operand reaches the handler as null.
				HandleSetStrokeColorSpace(myState, previousMethod.NavigateToolbar, objectOperands[0] as PdfCosName);
			}
			else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
			{
				HandleSetFillColorSpace(myState, previousMethod.NavigateToolbar, objectOperands[0] as PdfCosName);
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColor)
			{
				HandleSetStrokeColor(myState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColorN)
			{
				// After the colour components are set, a name operand under a Pattern colour space
				// selects the pattern resource.
				HandleSetStrokeColor(myState, doubleOperands);

				if (objectOperands.Count > 0)
				{
					if (myState.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
					{
						PdfPattern strokePattern = null;

						PdfCosName patternName = objectOperands[0]as PdfCosName;
						PdfCosDictionary patternDictionary = PdfContentStreamContainer.OrderEmulator(previousMethod.NavigateToolbar, PdfNames.Pattern, patternName)as PdfCosDictionary;

						if (patternDictionary != null)
						{
							// If the pattern dictionary is not found, a pattern colour space is
							// still installed, with a null pattern; the name is recorded either
							// way.
							strokePattern = PdfPattern.InsertDialog(patternDictionary);
						}

						myState.StrokePatternColorID = patternName.Value;
						myState.StrokeColorSpace = new PdfPatternColorSpace(strokePattern);
						myState.StrokeColorSpace.NavigateConnection = patternName.Value;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.SetFillColor)
			{
				HandleSetFillColor(myState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetFillColorN)
			{
				// Same steps as the stroke branch above, applied to the fill colour space and
				// pattern.
				HandleSetFillColor(myState, doubleOperands);

				if (objectOperands.Count > 0)
				{
					if (myState.FillColorSpace.Type == PdfColorSpaceType.Pattern)
					{
						PdfPattern fillPattern = null;

						PdfCosName patternName = objectOperands[0]as PdfCosName;
						PdfCosDictionary patternDictionary = PdfContentStreamContainer.OrderEmulator(previousMethod.NavigateToolbar, PdfNames.Pattern, patternName)as PdfCosDictionary;

						if (patternDictionary != null)
						{
							fillPattern = PdfPattern.InsertDialog(patternDictionary);
						}

						myState.FillPatternColorID = patternName.Value;
						myState.FillColorSpace = new PdfPatternColorSpace(fillPattern);
						myState.FillColorSpace.NavigateConnection = patternName.Value;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.SetRgbStroke)
			{
				HandleSetRgbStroke(myState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetRgbFill)
			{
				HandleSetRgbFill(myState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetCmykStroke)
			{
				HandleSetCmykStroke(myState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetCmykFill)
			{
				HandleSetCmykFill(myState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetGrayStroke)
			{
				HandleSetGrayStroke(myState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetGrayFill)
			{
				HandleSetGrayFill(myState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetShading)
			{
				if (objectOperands.Count > 0)
				{
					PdfCosName shadingName = objectOperands[0] as PdfCosName;
					// sh paints a named shading directly. Nothing is emitted when the name does
					// not resolve to a shading resource.
					PdfCosDictionaryContainer shadingContainer = PdfContentStreamContainer.OrderEmulator(previousMethod.NavigateToolbar, PdfNames.Shading, shadingName) as PdfCosDictionaryContainer;

					if (shadingContainer != null)
					{
						PdfShading shading = PdfShading.SaveAspect(shadingContainer);

						// The shading object takes the CTM, clip and other state values at the
						// moment sh runs.
						PdfShadingVisualObject shadingObject = new PdfShadingVisualObject(contentStreamContainer);
						shadingObject.Shading = shading;
						shadingObject.ShadingID = shadingName.Value;

						shadingObject.CTM = new PdfMatrix(myState.CTM);
						shadingObject.GraphicsState = new PdfVisualObjectGraphicsState();
						shadingObject.GraphicsState.ClippingPath = myState.DeleteSolution;
						shadingObject.GraphicsState.FillAlpha = myState.FillAlpha;
						shadingObject.GraphicsState.StrokeAlpha = myState.StrokeAlpha;
						shadingObject.GraphicsState.FillOverprint = myState.FillOverprint;
						shadingObject.GraphicsState.StrokeOverprint = myState.StrokeOverprint;
						shadingObject.GraphicsState.OverprintMode = myState.OverprintMode;
						shadingObject.GraphicsState.SaveAspect = myState.QuoteBitmap;
						shadingObject.MarkedContentIdentifier = lineMap;
						shadingObject.OptionalContentGroup = CloneXmlFile;


						firstFont.Add(shadingObject);
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginText)
			{
				// Text-state operators only update the graphics state; objects are created only by
				// the show-text operators.
				HandleBeginText(myState);
			}
			else if (op == PdfContentStreamOperatorType.SetTextMatrix)
			{
				HandleSetTextMatrix(myState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.MoveTextPosition)
			{
				HandleMoveTextPosition(myState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
			{
				HandleMoveTextPositionSetLeading(myState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.MoveStartNextTextLine)
			{
				HandleMoveStartNextTextLine(myState);
			}
			else if (op == PdfContentStreamOperatorType.SetCharacterSpacing)
			{
				HandleSetCharacterSpacing(myState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetWordSpacing)
			{
				HandleSetWordSpacing(myState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetTextHorizontalScaling)
			{
				HandleSetTextHorizontalScaling(myState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetTextLeading)
			{
				HandleSetTextLeading(myState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetTextRendering)
			{
				HandleSetTextRendering(myState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetTextRise)
			{
				HandleSetTextRise(myState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
			{
				// Tf goes to the text handler, which uses it to set the font for later text.
				uriHandle.UncheckEmulator(myState);
				uriHandle.HandleOperator(op, doubleOperands, objectOperands);
			}
			else if (op == PdfContentStreamOperatorType.ShowText || op == PdfContentStreamOperatorType.ShowText2 || op == PdfContentStreamOperatorType.ShowText3 || op == PdfContentStreamOperatorType.ShowText4)
			{
				// The text handler is given the current state, then the operator, and collects the
				// text items it produces in RebuildDialog.
				uriHandle.UncheckEmulator(myState);
				uriHandle.HandleOperator(op, doubleOperands, objectOperands);

				int textIndex = 0;
				// Each text item becomes one object that records the CTM, text matrix, spacing,
				// scaling, leading, rise and font as they stand after the operator.
				while (textIndex < uriHandle.RebuildDialog.Count)
				{
					PdfTextVisualObject textObject = new PdfTextVisualObject(uriHandle.RebuildDialog[textIndex], contentStreamContainer);


					textObject.RenderingMode = myState.TextRenderingMode;
					textObject.CTM = new PdfMatrix(myState.CTM);
					textObject.TextMatrix = new PdfMatrix(myState.Tm);
					textObject.GraphicsState = new PdfVisualObjectGraphicsState();
					textObject.GraphicsState.ClippingPath = myState.DeleteSolution;
					textObject.GraphicsState.FillAlpha = myState.FillAlpha;
					textObject.GraphicsState.StrokeAlpha = myState.StrokeAlpha;
					textObject.GraphicsState.FillOverprint = myState.FillOverprint;
					textObject.GraphicsState.StrokeOverprint = myState.StrokeOverprint;
					textObject.GraphicsState.OverprintMode = myState.OverprintMode;
					textObject.GraphicsState.SaveAspect = myState.QuoteBitmap;
					textObject.CharacterSpacing = myState.CharacterSpacing;
					textObject.WordSpacing = myState.WordSpacing;
					textObject.HorizontalScaling = myState.HorizontalScaling;
					textObject.TextLeading = myState.TextLeading;
					textObject.TextRise = myState.TextRise;
					textObject.ProcessSelection = myState.FontDictionary;
					textObject.CloseOutline = myState.FontDictionaryID;
					textObject.MarkedContentIdentifier = lineMap;
					textObject.OptionalContentGroup = CloneXmlFile;


					firstFont.Add(textObject);

					textIndex++;
				}

				// The handler's list is cleared so the next show-text operator does not emit these
				// items again.
				uriHandle.RebuildDialog.Clear();
			}
		}

		/// <summary>
		/// Builds the stroke pen from the state: a pattern pen when the stroke colour space is
		/// Pattern, otherwise a plain pen. Either way it carries the line width, cap, join, dash
		/// pattern and dash phase.
		/// </summary>
		private void ReplaceDeployment(PdfGraphicsState reasonToken, PdfPathVisualObject syncObjectLength)
		{
			// In the Pattern case the colour from NavigateToolbar is cast with as to
			// PdfPatternColor, so a result of any other type reaches the pattern pen as null.
			if (reasonToken.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
			{
				syncObjectLength.Pen = new PdfPatternPen(reasonToken.StrokeColorSpace.NavigateToolbar(reasonToken.StrokeColor)as PdfPatternColor, reasonToken.LineWidth);
			}
			else
			{
				syncObjectLength.Pen = new PdfPen(reasonToken.StrokeColorSpace.NavigateToolbar(reasonToken.StrokeColor), reasonToken.LineWidth);
			}

			syncObjectLength.Pen.LineCap = reasonToken.LineCap;
			syncObjectLength.Pen.LineJoin = reasonToken.LineJoin;
			syncObjectLength.Pen.DashPattern = reasonToken.DashPattern;
			syncObjectLength.Pen.DashOffset = reasonToken.DashPhase;
		}

		/// <summary>
		/// Returns a new list that rebuilds each pending path item with its points mapped through
		/// the CTM in effect when the path is painted, giving page-space coordinates. Items without
		/// points, such as CloseSubpath, are copied unchanged.
		/// </summary>
		private List<PdfPathItem> DisconnectAspect(PdfGraphicsState reasonToken)
		{
			List<PdfPathItem> genComparator = new List<PdfPathItem>();

			int frVariable = 0;
			while (frVariable < lastMessage.Count)
			{
				PdfPathItem leChild = new PdfPathItem(lastMessage[frVariable]);

				if (leChild.Points != null)
				{
					for (int letter = 0; letter < leChild.Points.Length; letter++)
					{
						leChild.Points[letter] = reasonToken.CTM.TransformPoint(leChild.Points[letter]);
					}
				}

				genComparator.Add(leChild);

				frVariable++;
			}

			return genComparator;
		}

		/// <summary>
		/// S and s: wraps the transformed path in a stroked path object with a pen and no brush,
		/// then starts a new empty path.
		/// </summary>
		private void SearchCommand(PdfGraphicsState reasonToken)
		{
			List<PdfPathItem> genComparator = DisconnectAspect(reasonToken);

			PdfPathVisualObject strokeObject = new PdfPathVisualObject(contentStreamContainer);

			strokeObject.PathItems = new PdfPathItemCollection(genComparator);
			ReplaceDeployment(reasonToken, strokeObject);

			strokeObject.CTM = new PdfMatrix(reasonToken.CTM);
			strokeObject.GraphicsState = new PdfVisualObjectGraphicsState();
			strokeObject.GraphicsState.ClippingPath = reasonToken.DeleteSolution;
			strokeObject.GraphicsState.FillAlpha = reasonToken.FillAlpha;
			strokeObject.GraphicsState.StrokeAlpha = reasonToken.StrokeAlpha;
			strokeObject.GraphicsState.FillOverprint = reasonToken.FillOverprint;
			strokeObject.GraphicsState.StrokeOverprint = reasonToken.StrokeOverprint;
			strokeObject.GraphicsState.OverprintMode = reasonToken.OverprintMode;
			strokeObject.GraphicsState.SaveAspect = reasonToken.QuoteBitmap;
			strokeObject.MarkedContentIdentifier = lineMap;
			strokeObject.OptionalContentGroup = CloneXmlFile;


			firstFont.Add(strokeObject);

			// A new list is started so the next path does not continue from the one just painted.
			lastMessage = new List<PdfPathItem>();
		}

		/// <summary>
		/// Plain fill: the transformed path gets a brush and no pen, and the path is cleared.
		/// </summary>
		private void ToggleIcon(PdfGraphicsState reasonToken, PdfContentStreamOperatorType syncObjectLength)
		{
			List<PdfPathItem> genComparator = DisconnectAspect(reasonToken);

			PdfPathVisualObject fillObject = new PdfPathVisualObject(contentStreamContainer);

			fillObject.PathItems = new PdfPathItemCollection(genComparator);

			// Only FillOddEven selects the even-odd rule; both nonzero fill operators fall through
			// to FillNonZero.
			fillObject.FillMode = syncObjectLength == PdfContentStreamOperatorType.FillOddEven ? PdfFillMode.FillOddEven : PdfFillMode.FillNonZero;

			// As with the pen, a Pattern fill colour space gives a pattern brush from the colour
			// cast to PdfPatternColor; other spaces give a plain brush.
			if (reasonToken.FillColorSpace.Type == PdfColorSpaceType.Pattern)
			{
				fillObject.Brush = new PdfPatternBrush(reasonToken.FillColorSpace.NavigateToolbar(reasonToken.FillColor)as PdfPatternColor);
			}
			else
			{
				fillObject.Brush = new PdfBrush(reasonToken.FillColorSpace.NavigateToolbar(reasonToken.FillColor));
			}

			fillObject.CTM = new PdfMatrix(reasonToken.CTM);
			fillObject.GraphicsState = new PdfVisualObjectGraphicsState();
			fillObject.GraphicsState.ClippingPath = reasonToken.DeleteSolution;
			fillObject.GraphicsState.FillAlpha = reasonToken.FillAlpha;
			fillObject.GraphicsState.StrokeAlpha = reasonToken.StrokeAlpha;
			fillObject.GraphicsState.FillOverprint = reasonToken.FillOverprint;
			fillObject.GraphicsState.StrokeOverprint = reasonToken.StrokeOverprint;
			fillObject.GraphicsState.OverprintMode = reasonToken.OverprintMode;
			fillObject.GraphicsState.SaveAspect = reasonToken.QuoteBitmap;
			fillObject.MarkedContentIdentifier = lineMap;
			fillObject.OptionalContentGroup = CloneXmlFile;


			firstFont.Add(fillObject);

			lastMessage = new List<PdfPathItem>();
		}

		/// <summary>
		/// Fill and stroke: one path object carrying both the pen and the brush, so the path is not
		/// emitted twice.
		/// </summary>
		private void CopyDrive(PdfGraphicsState reasonToken, PdfContentStreamOperatorType syncObjectLength)
		{
			List<PdfPathItem> genComparator = DisconnectAspect(reasonToken);

			PdfPathVisualObject fillStrokeObject = new PdfPathVisualObject(contentStreamContainer);

			fillStrokeObject.PathItems = new PdfPathItemCollection(genComparator);
			// Both the B* and the b* operators select the even-odd rule; the two nonzero variants
			// give FillNonZero.
			fillStrokeObject.FillMode = (syncObjectLength == PdfContentStreamOperatorType.FillEvenOddStroke || syncObjectLength == PdfContentStreamOperatorType.CloseFillEvenOddStroke) ? PdfFillMode.FillOddEven : PdfFillMode.FillNonZero;
			ReplaceDeployment(reasonToken, fillStrokeObject);

			if (reasonToken.FillColorSpace.Type == PdfColorSpaceType.Pattern)
			{
				fillStrokeObject.Brush = new PdfPatternBrush(reasonToken.FillColorSpace.NavigateToolbar(reasonToken.FillColor)as PdfPatternColor);
			}
			else
			{
				fillStrokeObject.Brush = new PdfBrush(reasonToken.FillColorSpace.NavigateToolbar(reasonToken.FillColor));
			}

			fillStrokeObject.CTM = new PdfMatrix(reasonToken.CTM);
			fillStrokeObject.GraphicsState = new PdfVisualObjectGraphicsState();
			fillStrokeObject.GraphicsState.ClippingPath = reasonToken.DeleteSolution;
			fillStrokeObject.GraphicsState.FillAlpha = reasonToken.FillAlpha;
			fillStrokeObject.GraphicsState.StrokeAlpha = reasonToken.StrokeAlpha;
			fillStrokeObject.GraphicsState.FillOverprint = reasonToken.FillOverprint;
			fillStrokeObject.GraphicsState.StrokeOverprint = reasonToken.StrokeOverprint;
			fillStrokeObject.GraphicsState.OverprintMode = reasonToken.OverprintMode;
			fillStrokeObject.GraphicsState.SaveAspect = reasonToken.QuoteBitmap;
			fillStrokeObject.MarkedContentIdentifier = lineMap;
			fillStrokeObject.OptionalContentGroup = CloneXmlFile;


			firstFont.Add(fillStrokeObject);

			lastMessage = new List<PdfPathItem>();
		}

		/// <summary>
		/// W and W*: records the transformed path as a clip object in the output and as the state's
		/// clip, which later objects copy into their ClippingPath.
		/// </summary>
		private void UpdateBuilder(PdfGraphicsState reasonToken, PdfContentStreamOperatorType syncObjectLength)
		{
			List<PdfPathItem> genComparator = DisconnectAspect(reasonToken);

			PdfPathVisualObject clipObject = new PdfPathVisualObject(contentStreamContainer);

			clipObject.PathItems = new PdfPathItemCollection(genComparator);
			clipObject.FillMode = syncObjectLength == PdfContentStreamOperatorType.SetClipEvenOdd ? PdfFillMode.FillOddEven : PdfFillMode.FillNonZero;
			clipObject.IsClippingPath = true;
			clipObject.CTM = new PdfMatrix(reasonToken.CTM);
			clipObject.GraphicsState = new PdfVisualObjectGraphicsState();
			// The clip object's own ClippingPath is the clip that was in force before, so each
			// clip refers to the clip it narrows.
			clipObject.GraphicsState.ClippingPath = reasonToken.DeleteSolution;
			clipObject.GraphicsState.FillAlpha = reasonToken.FillAlpha;
			clipObject.GraphicsState.StrokeAlpha = reasonToken.StrokeAlpha;
			clipObject.GraphicsState.FillOverprint = reasonToken.FillOverprint;
			clipObject.GraphicsState.StrokeOverprint = reasonToken.StrokeOverprint;
			clipObject.GraphicsState.OverprintMode = reasonToken.OverprintMode;
			clipObject.GraphicsState.SaveAspect = reasonToken.QuoteBitmap;
			clipObject.MarkedContentIdentifier = lineMap;
			clipObject.OptionalContentGroup = CloneXmlFile;


			firstFont.Add(clipObject);

			// The clip is set on the state object on top of the stack, so popping that entry with
			// Q returns to whatever clip the state beneath it holds.
			reasonToken.DeleteSolution = clipObject;
		}

		/// <summary>
		/// n: after a clip, the path that was kept for it is simply dropped. Otherwise a path with
		/// no pen and no brush is recorded, and the pending path is cleared in both cases.
		/// </summary>
		private void BuildForm(PdfGraphicsState reasonToken)
		{
			// An n with no pending path emits nothing.
			if (lastMessage.Count == 0)
			{
				return;
			}

			PdfPathVisualObject pathObject = null;

			if (firstFont.Count > 0)
			{
				pathObject = firstFont[firstFont.Count - 1] as PdfPathVisualObject;

				if (pathObject != null)
				{
					// When the last object emitted is a clip, this n belongs to a W n pair. The
					// clip object already holds the path, so adding it again would duplicate it.
					if (pathObject.IsClippingPath)
					{
						lastMessage = new List<PdfPathItem>();
						return;
					}
				}
			}

			// Outside a clip, the path is kept as an unpainted object with its state, so its
			// geometry is still reported.
			List<PdfPathItem> genComparator = DisconnectAspect(reasonToken);

			pathObject = new PdfPathVisualObject(contentStreamContainer);

			pathObject.PathItems = new PdfPathItemCollection(genComparator);
			pathObject.CTM = new PdfMatrix(reasonToken.CTM);
			pathObject.GraphicsState = new PdfVisualObjectGraphicsState();
			pathObject.GraphicsState.ClippingPath = reasonToken.DeleteSolution;
			pathObject.GraphicsState.FillAlpha = reasonToken.FillAlpha;
			pathObject.GraphicsState.StrokeAlpha = reasonToken.StrokeAlpha;
			pathObject.GraphicsState.FillOverprint = reasonToken.FillOverprint;
			pathObject.GraphicsState.StrokeOverprint = reasonToken.StrokeOverprint;
			pathObject.GraphicsState.OverprintMode = reasonToken.OverprintMode;
			pathObject.GraphicsState.SaveAspect = reasonToken.QuoteBitmap;
			pathObject.MarkedContentIdentifier = lineMap;
			pathObject.OptionalContentGroup = CloneXmlFile;


			firstFont.Add(pathObject);

			lastMessage = new List<PdfPathItem>();
		}
	}
}
