/*
 * Walks a PDF content stream one operator at a time and turns painting operators into a flat list
 * of visual objects: paths, clipping paths, images, shadings, text and form groups. Each object
 * carries a snapshot of the graphics state, the active marked-content id and the active optional
 * content group. Path-building operators add items to a pending list, and a later painting or
 * clipping operator turns that list into a path object. Marked-content begins and text operators
 * are passed to a StoreLoader helper, whose text items are collected after each show-text
 * operator. Form XObjects are parsed by a nested instance that shares the settings context and the
 * ancestor set, and the results are read through GenerateDockingPane.
 */
namespace MivaFen.Win
{
	using System;
	using System.Collections.Generic;
	using MivaFen.Content;
	using MivaFen.Core;
	using MivaFen.Core.Cos;
	using MivaFen.Graphics;
	using MivaFen.Graphics.Operators;
	using MivaFen.Graphics.OptionalContent;
	using MivaFen.Imaging;

	internal class XmlFileEditor: PdfContentParser
	{
		/// <summary>
		/// Stack of optional content groups. It holds one entry per open marked-content sequence,
		/// on top of the entry given at construction, which may be null. ChangeDrive reads the top
		/// entry.
		/// </summary>
		private Stack<PdfOptionalContentBase> fontHandle;
		/// <summary>
		/// Text helper built with the same container, state, marked-content id and buffer. Before
		/// each forwarded operator it receives the settings context and the current graphics state.
		/// It leaves the text items it produces in DeleteVector.
		/// </summary>
		private StoreLoader optionsDisposed;
		/// <summary>
		/// Path items gathered since the last painting operator, kept in the coordinates the
		/// operators gave. CheckToolbox builds CTM-transformed copies of them when the path is
		/// painted.
		/// </summary>
		private List<PdfPathItem> parentContainer;
		private List<PdfVisualObject> wrapper;
		/// <summary>
		/// Active marked-content id, or -1 when none is active. It is stamped onto every visual
		/// object emitted.
		/// </summary>
		private int previousVariable;
		/// <summary>
		/// Depth of marked-content sequences opened while an id is active. When an EMC brings it
		/// back to zero, the id is cleared to -1.
		/// </summary>
		private int lockPosition;

		/// <summary>
		/// Starts a top-level parse with a fresh graphics state and no optional content group.
		/// lastPath is the starting marked-content id, or -1 for none.
		/// </summary>
		internal XmlFileEditor(PdfContentStreamContainer lastFont, int lastPath, byte[] wrapperCount) : this(new PdfGraphicsState(), lastFont, lastPath, null, wrapperCount)
		{
		}

		/// <summary>
		/// Used directly by the Form XObject branch. wrapperCount is the inherited marked-content
		/// id and propStoreHeader is the inherited optional content group.
		/// </summary>
		internal XmlFileEditor(PdfGraphicsState lastFont, PdfContentStreamContainer lastPath, int wrapperCount, PdfOptionalContentBase propStoreHeader, byte[] handlerHandle) : base(lastPath, lastFont, handlerHandle)
		{
			this.wrapper = new List<PdfVisualObject>();
			this.optionsDisposed = new StoreLoader(lastPath, lastFont, wrapperCount, handlerHandle);
			this.parentContainer = new List<PdfPathItem>();
			this.previousVariable = wrapperCount;
			// An inherited id starts the depth at 1. Balanced BMC/EMC pairs inside the form then
			// only move the depth between 1 and higher, so they never clear the inherited id.
			this.lockPosition = (wrapperCount != -1) ? 1 : 0;

			this.fontHandle = new Stack<PdfOptionalContentBase>();
			// The bottom entry is the inherited group, possibly null. It is what ChangeDrive
			// returns outside any marked content.
			this.fontHandle.Push(propStoreHeader);
		}

		/// <summary>
		/// Returns the top of the group stack, or null once the stack is empty. The stack can empty
		/// when EMC operators outnumber the begins, counting the bottom entry.
		/// </summary>
		internal PdfOptionalContentBase ChangeDrive
		{
			get
			{
				PdfOptionalContentBase result = null;

				if (this.fontHandle.Count > 0)
				{
					result = this.fontHandle.Peek();
				}

				return result;
			}
		}

		internal List<PdfVisualObject> GenerateDockingPane
		{
			get
			{
				return this.wrapper;
			}
		}

		/// <summary>
		/// Dispatches on the operator type. State operators change the top graphics state in place.
		/// Painting operators append to the output list. Operators not listed here are ignored.
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			// The same XmlFileSettings instance is handed to the helper on every call. Forwarded
			// operators therefore resolve resources through the same EditDatabase used here.
			XmlFileSettings forItem = this.context as XmlFileSettings;
			this.optionsDisposed.Context = forItem;
			// The top of the base parser's graphics-state stack. Every state operator below edits
			// this object directly.
			PdfGraphicsState editor = this.graphicsState.Peek();

			// BDC. It may start a marked-content id, a new optional content group, or both, and
			// then always pushes a group entry so the matching EMC has something to pop.
			if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
			{
				bool flag = false;
				PdfOptionalContentBase optClient = this.ChangeDrive;

				// The first operand is the tag. Only the tag OC lets a name in the second operand
				// pick an optional content group.
				if (objectOperands.Count > 0)
				{
					PdfCosName propertyTag = objectOperands[0] as PdfCosName;
					flag = (propertyTag != null) && (propertyTag.Value == "OC");
				}

				if (objectOperands.Count > 1)
				{
					PdfCosDictionary assignedDictionary = objectOperands[1] as PdfCosDictionary;

					if (assignedDictionary != null)
					{
						// An inline property dictionary may carry MCID. It becomes active only
						// when no outer id is active, so a nested id never replaces the enclosing
						// one.
						int MCID = assignedDictionary.SplitCommand(PdfNames.MCID, -1);

						if ((MCID != -1) && (this.previousVariable == -1))
						{
							this.previousVariable = MCID;
						}
					}

					PdfCosName propListName = objectOperands[1] as PdfCosName;

					// The group name is resolved through the container's ToggleAssistant. Without
					// an OC tag or a name operand, the enclosing group is pushed again.
					if (propListName != null && flag)
					{
						string displayId = propListName.Value;
						optClient = this.contentStreamContainer.ToggleAssistant(displayId);
					}
				}

				// Example: starting from -1, a BDC with MCID 7 sets the id to 7 and the depth from
				// 0 to 1. An inner BMC raises the depth to 2. Two EMCs bring it back to 0 and
				// reset the id to -1.
				if (this.previousVariable != -1)
				{
					this.lockPosition++;
				}

				this.fontHandle.Push(optClient);

				// The helper gets the current state before it sees the BDC, so its own
				// marked-content handling works from the same state.
				this.optionsDisposed.DeployWindow(editor);
				this.optionsDisposed.HandleOperator(op, doubleOperands, objectOperands, ancestors);
			}
			else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
			{
				// BMC raises the depth only while an id is active. It pushes the current group
				// again so the matching EMC pops an entry without changing the active group.
				if (this.lockPosition > 0)
				{
					this.lockPosition++;
				}

				this.fontHandle.Push(this.ChangeDrive);
			}
			else if (op == PdfContentStreamOperatorType.EndMarkedContent)
			{
				// EMC undoes one level. Once the depth is zero the id is cleared. The stack is
				// popped only when it has entries, so extra EMCs leave it empty rather than
				// throwing.
				if (this.lockPosition > 0)
				{
					this.lockPosition--;
				}

				if (this.lockPosition == 0)
				{
					this.previousVariable = -1;
				}

				if (this.fontHandle.Count > 0)
				{
					this.fontHandle.Pop();
				}
			}
			else if (op == PdfContentStreamOperatorType.SaveGraphicsState)
			{
				// q pushes a new state initialised from the current one. Later changes then affect
				// only the new top until Q removes it.
				PdfGraphicsState iinterfaces = new PdfGraphicsState();
				iinterfaces.UpdateFromGraphicsState(editor);

				this.graphicsState.Push(iinterfaces);
			}
			else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
			{
				// Q drops the top state. The next operator's editor is the state beneath it.
				PdfGraphicsState screen = this.graphicsState.Pop();
			}
			else if (op == PdfContentStreamOperatorType.SetGraphicsState)
			{
				// gs records the resource name on the state and then looks it up in the ExtGState
				// resources. An unresolved name changes nothing else.
				PdfCosName propListName = objectOperands[0] as PdfCosName;
				editor.UnregisterDomain = propListName.Value;

				PdfCosDictionary extGState = PdfContentStreamContainer.FormatCondition(
					(this.context as XmlFileSettings).EditDatabase, PdfNames.ExtGState, propListName) as PdfCosDictionary;

				if (extGState != null)
				{
					// Each key falls back to the current value when it is absent, so a partial
					// ExtGState overrides only the entries it contains.
					editor.LineWidth = extGState.GetKeyValueAsNumber(PdfNames.LW, editor.LineWidth);
					editor.LineCap = (PdfLineCap)extGState.GetKeyValueAsNumber(PdfNames.LC, (int)editor.LineCap);
					editor.LineJoin = (PdfLineJoin)extGState.GetKeyValueAsNumber(PdfNames.LJ, (int)editor.LineJoin);
					editor.MiterLimit = extGState.GetKeyValueAsNumber(PdfNames.ML, editor.MiterLimit);

					editor.FillAlpha = extGState.GetKeyValueAsNumber(PdfNames.ca, editor.FillAlpha);
					editor.StrokeAlpha = extGState.GetKeyValueAsNumber(PdfNames.CA, editor.StrokeAlpha);

					editor.FillOverprint = extGState.GetKeyValueAsBool(PdfNames.op, editor.FillOverprint);
					editor.StrokeOverprint = extGState.GetKeyValueAsBool(PdfNames.OP, editor.StrokeOverprint);

					editor.OverprintMode = extGState.SplitCommand(PdfNames.OPM, editor.OverprintMode);

					try
					{
						// BM arrives as a name such as "/Multiply". Dropping the first character
						// gives "Multiply", which is parsed case-insensitively into the enum. If
						// the parse throws, BlendMode keeps its previous value.
						string blendMode = extGState.GetKeyValueAsString(PdfNames.BM, "/Normal");
						editor.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), blendMode.Substring(1), true);
					}
					catch
					{
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
			{
				this.HandleConcatenateMatrix(editor, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineWidth)
			{
				this.HandleSetLineWidth(editor, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineCap)
			{
				this.HandleSetLineCap(editor, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineJoin)
			{
				this.HandleSetLineJoin(editor, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineDashPattern)
			{
				this.HandleSetLineDashPattern(editor, doubleOperands, objectOperands);
			}
			else if ((op == PdfContentStreamOperatorType.MoveTo) || (op == PdfContentStreamOperatorType.LineTo))
			{
				// m and l store one point each. The coordinates are read from doubleOperands
				// indices 1 and 2, not 0 and 1.
				PdfPathItem internalString = new PdfPathItem((op == PdfContentStreamOperatorType.MoveTo) ? PdfPathItemType.MoveTo : PdfPathItemType.Line);
				internalString.Points = new PdfPoint[] {
					new PdfPoint(doubleOperands[1], doubleOperands[2])
				};
				this.parentContainer.Add(internalString);
			}
			else if (op == PdfContentStreamOperatorType.CCurveTo)
			{
				// c stores three points: two control points and the end point, from operand
				// indices 1 to 6.
				PdfPathItem internalString = new PdfPathItem(PdfPathItemType.CCurveTo);
				internalString.Points = new PdfPoint[] {
					new PdfPoint(doubleOperands[1], doubleOperands[2]),
					new PdfPoint(doubleOperands[3], doubleOperands[4]),
					new PdfPoint(doubleOperands[5], doubleOperands[6])
				};
				this.parentContainer.Add(internalString);
			}
			else if ((op == PdfContentStreamOperatorType.VCurveTo) || (op == PdfContentStreamOperatorType.YCurveTo))
			{
				// v and y store two points each. The item type records which control point the
				// operator leaves implicit.
				PdfPathItem internalString = new PdfPathItem((op == PdfContentStreamOperatorType.VCurveTo) ? PdfPathItemType.VCurveTo : PdfPathItemType.YCurveTo);
				internalString.Points = new PdfPoint[] {
					new PdfPoint(doubleOperands[1], doubleOperands[2]),
					new PdfPoint(doubleOperands[3], doubleOperands[4])
				};
				this.parentContainer.Add(internalString);
			}
			else if (op == PdfContentStreamOperatorType.Rectangle)
			{
				// re is stored as two opposite corners. Example: operands 10 20 30 40 give (10,20)
				// and (40,60).
				PdfPathItem internalString = new PdfPathItem(PdfPathItemType.Rectangle);

				internalString.Points = new PdfPoint[] {
					new PdfPoint(doubleOperands[1], doubleOperands[2]),
					new PdfPoint(doubleOperands[1] + doubleOperands[3], doubleOperands[2] + doubleOperands[4])
				};

				this.parentContainer.Add(internalString);
			}
			else if (op == PdfContentStreamOperatorType.CloseSubpath)
			{
				PdfPathItem internalString = new PdfPathItem(PdfPathItemType.CloseSubpath);
				this.parentContainer.Add(internalString);
			}
			else if (op == PdfContentStreamOperatorType.Stroke)
			{
				this.SplitXmlFile(editor);
			}
			else if (op == PdfContentStreamOperatorType.CloseStroke)
			{
				// s closes the subpath before stroking, so the stroked path ends with a
				// CloseSubpath item.
				PdfPathItem xss = new PdfPathItem(PdfPathItemType.CloseSubpath);
				this.parentContainer.Add(xss);
				this.SplitXmlFile(editor);
			}
			else if ((op == PdfContentStreamOperatorType.FillNonZero) || (op == PdfContentStreamOperatorType.FillNonZero2) || (op == PdfContentStreamOperatorType.FillOddEven))
			{
				// f, F and f* fill without stroking.
				this.FreeConfig(editor, op);
			}
			else if ((op == PdfContentStreamOperatorType.FillNonZeroStroke) || (op == PdfContentStreamOperatorType.FillEvenOddStroke))
			{
				// B and B* both fill and stroke the pending path.
				this.ExitEditor(editor, op);
			}
			else if ((op == PdfContentStreamOperatorType.CloseFillNonZeroStroke) || (op == PdfContentStreamOperatorType.CloseFillEvenOddStroke))
			{
				// b and b* close the subpath first, then fill and stroke it.
				PdfPathItem ialog = new PdfPathItem(PdfPathItemType.CloseSubpath);
				this.parentContainer.Add(ialog);
				this.ExitEditor(editor, op);
			}
			else if (op == PdfContentStreamOperatorType.EndPath)
			{
				// n ends the path without painting it. See ConnectPane for how it interacts with a
				// preceding clip.
				this.ConnectPane(editor);
			}
			else if ((op == PdfContentStreamOperatorType.SetClipNonZero) || (op == PdfContentStreamOperatorType.SetClipEvenOdd))
			{
				// W and W* emit a clipping path and make it the current clip. The pending items
				// stay in place for the operator that follows.
				this.HideAction(editor, op);
			}
			else if (op == PdfContentStreamOperatorType.DisplayXObject)
			{
				PdfCosName xObjectName = objectOperands[0] as PdfCosName;

				PdfCosStream xObjectStream =
					PdfContentStreamContainer.FormatCondition(forItem.EditDatabase, PdfNames.XObject, xObjectName) as PdfCosStream;

				if (xObjectStream != null)
				{
					// The Subtype is read with an empty default. Subtypes other than Image and
					// Form produce no object.
					string subType = xObjectStream.ClearEditor("Subtype", "");

					if (subType == "Image")
					{
						// ConnectMemory decides whether pixel data is decoded now. Otherwise an
						// empty PdfVisualImage holds only the metadata set below.
						PdfVisualImage extImg = forItem.ConnectMemory ?
							PdfImageDecoder.Decode(xObjectStream, false, true, false, null) : new PdfVisualImage();
						extImg.CosStream = xObjectStream;
						extImg.ImageID = xObjectName.Value;
						// Image space is the unit square. Passing its corners through the CTM
						// gives the four page-space corners of the placed image.
						PdfPoint[] absArea = {
											 new PdfPoint(0, 0),
											 new PdfPoint(1, 0),
											 new PdfPoint(1, 1),
											 new PdfPoint(0, 1)
										 };
						editor.CTM.TransformPoints(absArea);
						extImg.ImageCorners = absArea;
						extImg.Width = xObjectStream.SplitCommand(PdfNames.Width, 0);
						extImg.Height = xObjectStream.SplitCommand(PdfNames.Height, 0);

						// DPI is pixels times 72 divided by the display size. Example: Width 300
						// shown over a DisplayWidth of 72 gives 300. A display size of zero leaves
						// DPI unset.
						if (extImg.DisplayWidth != 0)
						{
							extImg.DpiX = (extImg.Width * 72) / extImg.DisplayWidth;
						}

						if (extImg.DisplayHeight != 0)
						{
							extImg.DpiY = (extImg.Height * 72) / extImg.DisplayHeight;
						}

						extImg.BitsPerComponent = xObjectStream.SplitCommand(PdfNames.BitsPerComponent, 0);

						if (xObjectStream[PdfNames.ColorSpace] != null)
						{
							extImg.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(xObjectStream[PdfNames.ColorSpace]);
						}

						PdfVisualObject fileWorksDirectory = new PdfImageVisualObject(extImg, this.contentStreamContainer);

						fileWorksDirectory.CTM = new PdfMatrix(editor.CTM);
						fileWorksDirectory.GraphicsState = new PdfVisualObjectGraphicsState();
						fileWorksDirectory.GraphicsState.ClippingPath = editor.ExtractCommand;
						fileWorksDirectory.GraphicsState.FillAlpha = editor.FillAlpha;
						fileWorksDirectory.GraphicsState.StrokeAlpha = editor.StrokeAlpha;
						fileWorksDirectory.GraphicsState.FillOverprint = editor.FillOverprint;
						fileWorksDirectory.GraphicsState.StrokeOverprint = editor.StrokeOverprint;
						fileWorksDirectory.GraphicsState.OverprintMode = editor.OverprintMode;
						fileWorksDirectory.GraphicsState.FindTemplate = editor.UnregisterDomain;
						fileWorksDirectory.MarkedContentIdentifier = this.previousVariable;
						fileWorksDirectory.OptionalContentGroup = this.ChangeDrive;

						this.wrapper.Add(fileWorksDirectory);
					}
					else if (subType == "Form")
					{
						// ancestors holds the forms being parsed on the current nesting chain. A
						// form already in it is skipped entirely, which stops a form from drawing
						// itself recursively.
						if (ancestors.Contains(xObjectStream))
						{
							return;
						}

						ancestors.Add(xObjectStream);

						// When the form has a Matrix, editor is replaced by the state returned
						// from PdfGraphicsState.Create and multiplied by that matrix. The rest of
						// this branch then uses the combined CTM.
						PdfCosArray formMatrix = xObjectStream[PdfNames.Matrix] as PdfCosArray;

						if (formMatrix != null)
						{
							PdfMatrix onMouse = new PdfMatrix(formMatrix.ExtractCommand());
							editor = PdfGraphicsState.Create(editor);
							editor.CTM.Multiply(onMouse);
						}

						// The nested parser inherits the combined state, the active marked-content
						// id, the active group and the shared work buffer.
						XmlFileEditor sessionContext = new XmlFileEditor(editor, new PdfFormXObject(xObjectStream), this.previousVariable, this.ChangeDrive, this.workBuffer);

						// Patch for some PDFs
						xObjectStream[PdfNames.Parent] = forItem.EditDatabase;
						// While the nested parse runs, the form stream acts as EditDatabase and
						// its Parent points at the outer resources. Both are put back afterwards,
						// before the form leaves the ancestor set.
						PdfCosDictionary oldDoc = forItem.EditDatabase;
						forItem.EditDatabase = xObjectStream;

						sessionContext.Context = forItem;
						sessionContext.ParseContent(xObjectStream.DecodedStream, true, true, ancestors);

						xObjectStream[PdfNames.Parent] = null;
						forItem.EditDatabase = oldDoc;
						// End patch
						ancestors.Remove(xObjectStream);

						// When ChangePlugin is set, the form's objects are wrapped in one form
						// object. Otherwise they are appended directly to this list.
						if (forItem.ChangePlugin)
						{
							PdfPoint[] testPath = null;
							double localID = 0;
							double localIndex = 0;
							double topPath = 0;
							double maxPath = 0;
							PdfCosArray cosfbBoundingBox = xObjectStream[PdfNames.BBox] as PdfCosArray;

							// The BBox is normalised with Min and Max. Example: [100 0 0 50] gives
							// x from 0 to 100 and y from 0 to 50, so Width is 100 and Height is
							// 50. Without a BBox the corners stay null and the size is zero.
							if (cosfbBoundingBox != null)
							{
								double[] arrfbBoundingBox = cosfbBoundingBox.ExtractCommand();
								localID = Math.Min(arrfbBoundingBox[0], arrfbBoundingBox[2]);
								localIndex = Math.Min(arrfbBoundingBox[1], arrfbBoundingBox[3]);
								topPath = Math.Max(arrfbBoundingBox[0], arrfbBoundingBox[2]);
								maxPath = Math.Max(arrfbBoundingBox[1], arrfbBoundingBox[3]);

								testPath = new PdfPoint[] {
									new PdfPoint(localID, localIndex),
									new PdfPoint(topPath, localIndex),
									new PdfPoint(topPath, maxPath),
									new PdfPoint(localID, maxPath)
								};

								editor.CTM.TransformPoints(testPath);
							}

							// The child objects are copied into a new list, so the wrapper does
							// not hold the nested parser's list itself.
							List<PdfVisualObject> childVOs = new List<PdfVisualObject>();

							for (int i = 0; i < sessionContext.GenerateDockingPane.Count; i++)
							{
								childVOs.Add(sessionContext.GenerateDockingPane[i]);
							}

							PdfFormXObjectVisualObject selectionMin = new PdfFormXObjectVisualObject(this.contentStreamContainer);

							selectionMin.FormXObjectID = xObjectName.Value;
							selectionMin.VisualObjects = new PdfVisualObjectCollection(childVOs);
							selectionMin.CTM = new PdfMatrix(editor.CTM);
							selectionMin.GraphicsState = new PdfVisualObjectGraphicsState();
							selectionMin.GraphicsState.FillAlpha = editor.FillAlpha;
							selectionMin.GraphicsState.StrokeAlpha = editor.StrokeAlpha;
							selectionMin.GraphicsState.ClippingPath = editor.ExtractCommand;
							selectionMin.GraphicsState.FillOverprint = editor.FillOverprint;
							selectionMin.GraphicsState.StrokeOverprint = editor.StrokeOverprint;
							selectionMin.GraphicsState.OverprintMode = editor.OverprintMode;
							selectionMin.GraphicsState.FindTemplate = editor.UnregisterDomain;
							selectionMin.FormXObjectCorners = testPath;
							selectionMin.Width = topPath - localID;
							selectionMin.Height = maxPath - localIndex;

							// A Group entry becomes the wrapper's transparency group.
							PdfCosDictionary group = xObjectStream[PdfNames.Group] as PdfCosDictionary;

							if (group != null)
							{
								selectionMin.TransparencyGroup = PdfGroupXObject.RegisterClient(group);
							}

							selectionMin.MarkedContentIdentifier = this.previousVariable;
							selectionMin.OptionalContentGroup = this.ChangeDrive;

							this.wrapper.Add(selectionMin);
						}
						else
						{
							for (int i = 0; i < sessionContext.GenerateDockingPane.Count; i++)
							{
								this.wrapper.Add(sessionContext.GenerateDockingPane[i]);
							}
						}
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginImage)
			{
				// BI reads the inline image dictionary from the work buffer through the token
				// reader.
				PdfCosDictionary cosImageDictionary = this.containerToken.FindTemplate(this.workBuffer, 0, 0);

				PdfVisualImage extImg = new PdfVisualImage();
				extImg.ImageID = null;
				PdfPoint[] absArea = {
									 new PdfPoint(0, 0),
									 new PdfPoint(1, 0),
									 new PdfPoint(1, 1),
									 new PdfPoint(0, 1)
								 };
				editor.CTM.TransformPoints(absArea);
				extImg.ImageCorners = absArea;
				// Width falls back to the abbreviated key W when Width is absent or zero. Height
				// falls back to H the same way.
				extImg.Width = cosImageDictionary.SplitCommand(PdfNames.Width, 0);

				if (extImg.Width == 0)
				{
					extImg.Width = cosImageDictionary.SplitCommand(PdfNames.W, 0);
				}

				extImg.Height = cosImageDictionary.SplitCommand(PdfNames.Height, 0);

				if (extImg.Height == 0)
				{
					extImg.Height = cosImageDictionary.SplitCommand(PdfNames.H, 0);
				}

				// The same pixels-times-72 DPI rule as for XObject images.
				if (extImg.DisplayWidth != 0)
				{
					extImg.DpiX = (extImg.Width * 72) / extImg.DisplayWidth;
				}

				if (extImg.DisplayHeight != 0)
				{
					extImg.DpiY = (extImg.Height * 72) / extImg.DisplayHeight;
				}

				// The inline data is decoded against a container built from the current resources.
				// If no image comes back, the object carries only its geometry and size.
				PdfVisualImage decInlineImg = this.HandleInlineImage(new PdfContentStreamContainer(forItem.EditDatabase as PdfCosDictionaryContainer),
					cosImageDictionary, forItem.ConnectMemory, null);

				if (decInlineImg != null)
				{
					extImg.ImageStream = decInlineImg.ImageStream;
					extImg.ColorSpace = decInlineImg.ColorSpace;
					extImg.BitsPerComponent = decInlineImg.BitsPerComponent;
				}

				PdfVisualObject rootPaneId = new PdfImageVisualObject(extImg, this.contentStreamContainer);

				rootPaneId.CTM = new PdfMatrix(editor.CTM);
				rootPaneId.GraphicsState = new PdfVisualObjectGraphicsState();
				rootPaneId.GraphicsState.ClippingPath = editor.ExtractCommand;
				rootPaneId.GraphicsState.FillAlpha = editor.FillAlpha;
				rootPaneId.GraphicsState.StrokeAlpha = editor.StrokeAlpha;
				rootPaneId.GraphicsState.FillOverprint = editor.FillOverprint;
				rootPaneId.GraphicsState.StrokeOverprint = editor.StrokeOverprint;
				rootPaneId.GraphicsState.OverprintMode = editor.OverprintMode;
				rootPaneId.GraphicsState.FindTemplate = editor.UnregisterDomain;
				rootPaneId.MarkedContentIdentifier = this.previousVariable;
				rootPaneId.OptionalContentGroup = this.ChangeDrive;

				this.wrapper.Add(rootPaneId);
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
			{
				this.HandleSetStrokeColorSpace(editor, forItem.EditDatabase, objectOperands[0] as PdfCosName);
			}
			else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
			{
				this.HandleSetFillColorSpace(editor, forItem.EditDatabase, objectOperands[0] as PdfCosName);
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColor)
			{
				this.HandleSetStrokeColor(editor, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColorN)
			{
				// SCN sets the components first. When the stroke space is Pattern and a name
				// operand is present, the name is looked up in the Pattern resources. An
				// unresolved name still installs a PdfPatternColorSpace, holding a null pattern,
				// and records the name.
				this.HandleSetStrokeColor(editor, doubleOperands);

				if (objectOperands.Count > 0)
				{
					if (editor.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
					{
						PdfPattern pattern = null;

						PdfCosName strokePatternColorID = objectOperands[0] as PdfCosName;

						PdfCosDictionary cosPatternDictionary =
							PdfContentStreamContainer.FormatCondition((this.context as XmlFileSettings).EditDatabase, PdfNames.Pattern, strokePatternColorID) as PdfCosDictionary;

						if (cosPatternDictionary != null)
						{
							pattern = PdfPattern.OrderDockingPane(cosPatternDictionary);
						}

						editor.StrokePatternColorID = strokePatternColorID.Value;
						editor.StrokeColorSpace = new PdfPatternColorSpace(pattern);
						editor.StrokeColorSpace.EditDatabase = strokePatternColorID.Value;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.SetFillColor)
			{
				this.HandleSetFillColor(editor, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetFillColorN)
			{
				// The fill counterpart of SCN. It follows the same lookup and the same
				// null-pattern outcome.
				this.HandleSetFillColor(editor, doubleOperands);

				if (objectOperands.Count > 0)
				{
					if (editor.FillColorSpace.Type == PdfColorSpaceType.Pattern)
					{
						PdfPattern pattern = null;
						PdfCosName fillPatternColorID = objectOperands[0] as PdfCosName;

						PdfCosDictionary cosPatternDictionary =
							PdfContentStreamContainer.FormatCondition((this.context as XmlFileSettings).EditDatabase, PdfNames.Pattern, fillPatternColorID) as PdfCosDictionary;

						if (cosPatternDictionary != null)
						{
							pattern = PdfPattern.OrderDockingPane(cosPatternDictionary);
						}

						editor.FillPatternColorID = fillPatternColorID.Value;
						editor.FillColorSpace = new PdfPatternColorSpace(pattern);
						editor.FillColorSpace.EditDatabase = fillPatternColorID.Value;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.SetRgbStroke)
			{
				this.HandleSetRgbStroke(editor, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetRgbFill)
			{
				this.HandleSetRgbFill(editor, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetCmykStroke)
			{
				this.HandleSetCmykStroke(editor, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetCmykFill)
			{
				this.HandleSetCmykFill(editor, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetGrayStroke)
			{
				this.HandleSetGrayStroke(editor, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetGrayFill)
			{
				this.HandleSetGrayFill(editor, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetShading)
			{
				// sh emits a shading object resolved from the Shading resources. A missing operand
				// or an unresolved name emits nothing.
				if (objectOperands.Count > 0)
				{
					PdfCosName cosShadingName = objectOperands[0] as PdfCosName;

					PdfCosDictionaryContainer cosShadingContainer =
						PdfContentStreamContainer.FormatCondition(forItem.EditDatabase, PdfNames.Shading, cosShadingName) as PdfCosDictionaryContainer;

					if (cosShadingContainer != null)
					{
						PdfShading extShading = PdfShading.FindTemplate(cosShadingContainer);

						PdfShadingVisualObject fileWorksDirectory = new PdfShadingVisualObject(this.contentStreamContainer);

						fileWorksDirectory.Shading = extShading;
						fileWorksDirectory.ShadingID = cosShadingName.Value;
						fileWorksDirectory.CTM = new PdfMatrix(editor.CTM);
						fileWorksDirectory.GraphicsState = new PdfVisualObjectGraphicsState();
						fileWorksDirectory.GraphicsState.ClippingPath = editor.ExtractCommand;
						fileWorksDirectory.GraphicsState.FillAlpha = editor.FillAlpha;
						fileWorksDirectory.GraphicsState.StrokeAlpha = editor.StrokeAlpha;
						fileWorksDirectory.GraphicsState.FillOverprint = editor.FillOverprint;
						fileWorksDirectory.GraphicsState.StrokeOverprint = editor.StrokeOverprint;
						fileWorksDirectory.GraphicsState.OverprintMode = editor.OverprintMode;
						fileWorksDirectory.GraphicsState.FindTemplate = editor.UnregisterDomain;
						fileWorksDirectory.MarkedContentIdentifier = this.previousVariable;
						fileWorksDirectory.OptionalContentGroup = this.ChangeDrive;

						this.wrapper.Add(fileWorksDirectory);
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginText)
			{
				this.HandleBeginText(editor);
			}
			else if (op == PdfContentStreamOperatorType.SetTextMatrix)
			{
				this.HandleSetTextMatrix(editor, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.MoveTextPosition)
			{
				this.HandleMoveTextPosition(editor, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
			{
				this.HandleMoveTextPositionSetLeading(editor, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.MoveStartNextTextLine)
			{
				this.HandleMoveStartNextTextLine(editor);
			}
			else if (op == PdfContentStreamOperatorType.SetCharacterSpacing)
			{
				this.HandleSetCharacterSpacing(editor, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetWordSpacing)
			{
				this.HandleSetWordSpacing(editor, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetTextHorizontalScaling)
			{
				this.HandleSetTextHorizontalScaling(editor, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetTextLeading)
			{
				this.HandleSetTextLeading(editor, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetTextRendering)
			{
				this.HandleSetTextRendering(editor, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetTextRise)
			{
				this.HandleSetTextRise(editor, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
			{
				// Tf only updates the helper. No visual object is produced until a show-text
				// operator.
				this.optionsDisposed.DeployWindow(editor);
				this.optionsDisposed.HandleOperator(op, doubleOperands, objectOperands, ancestors);
			}
			else if ((op == PdfContentStreamOperatorType.ShowText) || (op == PdfContentStreamOperatorType.ShowText2) ||
				(op == PdfContentStreamOperatorType.ShowText3) || (op == PdfContentStreamOperatorType.ShowText4))
			{
				// To create visual objects
				this.optionsDisposed.DeployWindow(editor);
				// The helper turns the shown string into items in DeleteVector. Each item becomes
				// a text object with the current state, text matrix, spacing and font dictionary.
				this.optionsDisposed.HandleOperator(op, doubleOperands, objectOperands, ancestors);

				for (int i = 0; i < this.optionsDisposed.DeleteVector.Count; i++)
				{
					PdfTextVisualObject w = new PdfTextVisualObject(this.optionsDisposed.DeleteVector[i], this.contentStreamContainer);
					w.RenderingMode = editor.TextRenderingMode;
					w.CTM = new PdfMatrix(editor.CTM);
					w.TextMatrix = new PdfMatrix(editor.Tm);
					w.GraphicsState = new PdfVisualObjectGraphicsState();
					w.GraphicsState.ClippingPath = editor.ExtractCommand;
					w.GraphicsState.FillAlpha = editor.FillAlpha;
					w.GraphicsState.StrokeAlpha = editor.StrokeAlpha;
					w.GraphicsState.FillOverprint = editor.FillOverprint;
					w.GraphicsState.StrokeOverprint = editor.StrokeOverprint;
					w.GraphicsState.OverprintMode = editor.OverprintMode;
					w.GraphicsState.FindTemplate = editor.UnregisterDomain;
					w.CharacterSpacing = editor.CharacterSpacing;
					w.WordSpacing = editor.WordSpacing;
					w.HorizontalScaling = editor.HorizontalScaling;
					w.TextLeading = editor.TextLeading;
					w.TextRise = editor.TextRise;
					w.AttachSolution = editor.FontDictionary;
					w.ListComponent = editor.FontDictionaryID;
					w.MarkedContentIdentifier = this.previousVariable;
					w.OptionalContentGroup = this.ChangeDrive;

					this.wrapper.Add(w);
				}

				// Clearing the vector stops the next show-text operator from emitting these items
				// again.
				this.optionsDisposed.DeleteVector.Clear();
			}
		}

		/// <summary>
		/// Builds the stroke pen from the stroke color through its color space's ChangePlugin. A
		/// Pattern space gives a PdfPatternPen. Width, cap, join, dash array and phase come from
		/// the state.
		/// </summary>
		private void PrintBuilder(PdfGraphicsState lastFont, PdfPathVisualObject lastPath)
		{
			if (lastFont.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
			{
				lastPath.Pen = new PdfPatternPen(
					lastFont.StrokeColorSpace.ChangePlugin(lastFont.StrokeColor) as PdfPatternColor, lastFont.LineWidth);
			}
			else
			{
				lastPath.Pen = new PdfPen(
					lastFont.StrokeColorSpace.ChangePlugin(lastFont.StrokeColor), lastFont.LineWidth);
			}

			lastPath.Pen.LineCap = lastFont.LineCap;
			lastPath.Pen.LineJoin = lastFont.LineJoin;
			lastPath.Pen.DashPattern = lastFont.DashPattern;
			lastPath.Pen.DashOffset = lastFont.DashPhase;
		}

		/// <summary>
		/// Returns new PdfPathItem copies of the pending items, with every point passed through the
		/// CTM of the given state. Items without points, such as CloseSubpath, are copied
		/// unchanged. The pending list itself is left for the caller to reset.
		/// </summary>
		private List<PdfPathItem> CheckToolbox(PdfGraphicsState lastFont)
		{
			List<PdfPathItem> accessRights = new List<PdfPathItem>();

			for (int i = 0; i < this.parentContainer.Count; i++)
			{
				PdfPathItem internalString = new PdfPathItem(this.parentContainer[i]);

				if (internalString.Points != null)
				{
					for (int sItr = 0; sItr < internalString.Points.Length; sItr++)
					{
						internalString.Points[sItr] = lastFont.CTM.TransformPoint(internalString.Points[sItr]);
					}
				}

				accessRights.Add(internalString);
			}

			return accessRights;
		}

		/// <summary>
		/// Emits a stroke-only path with a pen and no brush. The pending list is then replaced so
		/// the next path starts empty.
		/// </summary>
		private void SplitXmlFile(PdfGraphicsState lastFont)
		{
			List<PdfPathItem> accessRights = this.CheckToolbox(lastFont);

			PdfPathVisualObject fileWorksDirectory = new PdfPathVisualObject(this.contentStreamContainer);

			fileWorksDirectory.PathItems = new PdfPathItemCollection(accessRights);

			this.PrintBuilder(lastFont, fileWorksDirectory);

			fileWorksDirectory.CTM = new PdfMatrix(lastFont.CTM);
			fileWorksDirectory.GraphicsState = new PdfVisualObjectGraphicsState();
			fileWorksDirectory.GraphicsState.ClippingPath = lastFont.ExtractCommand;
			fileWorksDirectory.GraphicsState.FillAlpha = lastFont.FillAlpha;
			fileWorksDirectory.GraphicsState.StrokeAlpha = lastFont.StrokeAlpha;
			fileWorksDirectory.GraphicsState.FillOverprint = lastFont.FillOverprint;
			fileWorksDirectory.GraphicsState.StrokeOverprint = lastFont.StrokeOverprint;
			fileWorksDirectory.GraphicsState.OverprintMode = lastFont.OverprintMode;
			fileWorksDirectory.GraphicsState.FindTemplate = lastFont.UnregisterDomain;
			fileWorksDirectory.MarkedContentIdentifier = this.previousVariable;
			fileWorksDirectory.OptionalContentGroup = this.ChangeDrive;

			this.wrapper.Add(fileWorksDirectory);
			this.parentContainer = new List<PdfPathItem>();
		}

		/// <summary>
		/// Emits a fill-only path. f* gives even-odd filling, while f and F give nonzero. A Pattern
		/// fill space gives a PdfPatternBrush.
		/// </summary>
		private void FreeConfig(PdfGraphicsState lastFont, PdfContentStreamOperatorType lastPath)
		{
			List<PdfPathItem> accessRights = this.CheckToolbox(lastFont);

			PdfPathVisualObject fileWorksDirectory = new PdfPathVisualObject(this.contentStreamContainer);

			fileWorksDirectory.PathItems = new PdfPathItemCollection(accessRights);
			fileWorksDirectory.FillMode = (PdfContentStreamOperatorType.FillOddEven == lastPath) ? PdfFillMode.OddEven : PdfFillMode.NonZero;

			if (lastFont.FillColorSpace.Type == PdfColorSpaceType.Pattern)
			{
				fileWorksDirectory.Brush = new PdfPatternBrush(
					lastFont.FillColorSpace.ChangePlugin(lastFont.FillColor) as PdfPatternColor);
			}
			else
			{
				fileWorksDirectory.Brush = new PdfBrush(lastFont.FillColorSpace.ChangePlugin(lastFont.FillColor));
			}

			fileWorksDirectory.CTM = new PdfMatrix(lastFont.CTM);
			fileWorksDirectory.GraphicsState = new PdfVisualObjectGraphicsState();
			fileWorksDirectory.GraphicsState.ClippingPath = lastFont.ExtractCommand;
			fileWorksDirectory.GraphicsState.FillAlpha = lastFont.FillAlpha;
			fileWorksDirectory.GraphicsState.StrokeAlpha = lastFont.StrokeAlpha;
			fileWorksDirectory.GraphicsState.FillOverprint = lastFont.FillOverprint;
			fileWorksDirectory.GraphicsState.StrokeOverprint = lastFont.StrokeOverprint;
			fileWorksDirectory.GraphicsState.OverprintMode = lastFont.OverprintMode;
			fileWorksDirectory.GraphicsState.FindTemplate = lastFont.UnregisterDomain;
			fileWorksDirectory.MarkedContentIdentifier = this.previousVariable;
			fileWorksDirectory.OptionalContentGroup = this.ChangeDrive;

			this.wrapper.Add(fileWorksDirectory);
			this.parentContainer = new List<PdfPathItem>();
		}

		/// <summary>
		/// Emits a path with both pen and brush. B* and b* give even-odd filling, the other two
		/// nonzero.
		/// </summary>
		private void ExitEditor(PdfGraphicsState lastFont, PdfContentStreamOperatorType lastPath)
		{
			List<PdfPathItem> accessRights = this.CheckToolbox(lastFont);

			PdfPathVisualObject fileWorksDirectory = new PdfPathVisualObject(this.contentStreamContainer);

			fileWorksDirectory.PathItems = new PdfPathItemCollection(accessRights);
			fileWorksDirectory.FillMode = ((PdfContentStreamOperatorType.FillEvenOddStroke == lastPath) || (PdfContentStreamOperatorType.CloseFillEvenOddStroke == lastPath)) ? PdfFillMode.OddEven : PdfFillMode.NonZero;

			this.PrintBuilder(lastFont, fileWorksDirectory);

			if (lastFont.FillColorSpace.Type == PdfColorSpaceType.Pattern)
			{
				fileWorksDirectory.Brush = new PdfPatternBrush(
					lastFont.FillColorSpace.ChangePlugin(lastFont.FillColor) as PdfPatternColor);
			}
			else
			{
				fileWorksDirectory.Brush = new PdfBrush(lastFont.FillColorSpace.ChangePlugin(lastFont.FillColor));
			}

			fileWorksDirectory.CTM = new PdfMatrix(lastFont.CTM);
			fileWorksDirectory.GraphicsState = new PdfVisualObjectGraphicsState();
			fileWorksDirectory.GraphicsState.ClippingPath = lastFont.ExtractCommand;
			fileWorksDirectory.GraphicsState.FillAlpha = lastFont.FillAlpha;
			fileWorksDirectory.GraphicsState.StrokeAlpha = lastFont.StrokeAlpha;
			fileWorksDirectory.GraphicsState.FillOverprint = lastFont.FillOverprint;
			fileWorksDirectory.GraphicsState.StrokeOverprint = lastFont.StrokeOverprint;
			fileWorksDirectory.GraphicsState.OverprintMode = lastFont.OverprintMode;
			fileWorksDirectory.GraphicsState.FindTemplate = lastFont.UnregisterDomain;
			fileWorksDirectory.MarkedContentIdentifier = this.previousVariable;
			fileWorksDirectory.OptionalContentGroup = this.ChangeDrive;

			this.wrapper.Add(fileWorksDirectory);
			this.parentContainer = new List<PdfPathItem>();
		}

		/// <summary>
		/// Builds a clip object whose own ClippingPath is the previous clip, then makes it the
		/// state's current clip, so successive clips form a chain. The pending items are kept so
		/// the painting operator after W can use them.
		/// </summary>
		private void HideAction(PdfGraphicsState lastFont, PdfContentStreamOperatorType lastPath)
		{
			List<PdfPathItem> accessRights = this.CheckToolbox(lastFont);

			PdfPathVisualObject fileWorksDirectory = new PdfPathVisualObject(this.contentStreamContainer);

			fileWorksDirectory.PathItems = new PdfPathItemCollection(accessRights);
			fileWorksDirectory.FillMode = (PdfContentStreamOperatorType.SetClipEvenOdd == lastPath) ? PdfFillMode.OddEven : PdfFillMode.NonZero;
			fileWorksDirectory.IsClippingPath = true;
			fileWorksDirectory.CTM = new PdfMatrix(lastFont.CTM);
			fileWorksDirectory.GraphicsState = new PdfVisualObjectGraphicsState();
			fileWorksDirectory.GraphicsState.ClippingPath = lastFont.ExtractCommand;
			fileWorksDirectory.GraphicsState.FillAlpha = lastFont.FillAlpha;
			fileWorksDirectory.GraphicsState.StrokeAlpha = lastFont.StrokeAlpha;
			fileWorksDirectory.GraphicsState.FillOverprint = lastFont.FillOverprint;
			fileWorksDirectory.GraphicsState.StrokeOverprint = lastFont.StrokeOverprint;
			fileWorksDirectory.GraphicsState.OverprintMode = lastFont.OverprintMode;
			fileWorksDirectory.GraphicsState.FindTemplate = lastFont.UnregisterDomain;
			fileWorksDirectory.MarkedContentIdentifier = this.previousVariable;
			fileWorksDirectory.OptionalContentGroup = this.ChangeDrive;

			this.wrapper.Add(fileWorksDirectory);

			lastFont.ExtractCommand = fileWorksDirectory;
		}

		/// <summary>
		/// Handles n. With no pending items it does nothing.
		/// </summary>
		private void ConnectPane(PdfGraphicsState lastFont)
		{
			if (this.parentContainer.Count == 0)
			{
				return;
			}

			PdfPathVisualObject selectionMax = null;

			if (this.wrapper.Count > 0)
			{
				selectionMax = this.wrapper[(this.wrapper.Count - 1)] as PdfPathVisualObject;

				// After W n, the last emitted object is the clip built from these same items. They
				// are dropped so the path is not emitted a second time.
				if (selectionMax != null && selectionMax.IsClippingPath)
				{
					this.parentContainer = new List<PdfPathItem>();
					return;
				}
			}

			// In every other case the pending path becomes an object with neither pen nor brush.
			List<PdfPathItem> accessRights = this.CheckToolbox(lastFont);

			selectionMax = new PdfPathVisualObject(this.contentStreamContainer);
			selectionMax.PathItems = new PdfPathItemCollection(accessRights);
			selectionMax.CTM = new PdfMatrix(lastFont.CTM);
			selectionMax.GraphicsState = new PdfVisualObjectGraphicsState();
			selectionMax.GraphicsState.ClippingPath = lastFont.ExtractCommand;
			selectionMax.GraphicsState.FillAlpha = lastFont.FillAlpha;
			selectionMax.GraphicsState.StrokeAlpha = lastFont.StrokeAlpha;
			selectionMax.GraphicsState.FillOverprint = lastFont.FillOverprint;
			selectionMax.GraphicsState.StrokeOverprint = lastFont.StrokeOverprint;
			selectionMax.GraphicsState.OverprintMode = lastFont.OverprintMode;
			selectionMax.GraphicsState.FindTemplate = lastFont.UnregisterDomain;
			selectionMax.MarkedContentIdentifier = this.previousVariable;
			selectionMax.OptionalContentGroup = this.ChangeDrive;

			this.wrapper.Add(selectionMax);
			this.parentContainer = new List<PdfPathItem>();
		}
	}
}
