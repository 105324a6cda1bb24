/*
 * Walks a PDF content stream operator by operator and turns each painting operator into a visual
 * object (path, image, shading, text run or form group) in a list that callers read through
 * ExtractRegistry. Graphics state lives on the base class stack, and state operators change its
 * top entry in place. Path construction operators collect segments in dataInstance until a paint,
 * clip or end-path operator maps them through the CTM and emits one object. Font and text-showing
 * operators go to the helper text parser, and each text fragment it returns is wrapped here. Form
 * XObjects are parsed by a nested instance that shares the context, the ancestors set and the work
 * buffer; the current marked-content id and optional-content group are stamped on every object.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics;
using MivaFen.Content;
using MivaFen.Graphics.OptionalContent;
using MivaFen.Imaging;

namespace MivaFen.Xamarin.iOS
{
	/// <summary>
	/// Parses page content and contents of internal objects.
	/// </summary>
	internal class SelectionCollection : PdfContentParser
	{
		/// <summary>
		/// Helper that handles marked-content and text operators; it receives the context and the
		/// current graphics state before every call, and its CopyXmlFile list holds the text
		/// fragments that ShowText turns into objects.
		/// </summary>
		private MemoryEventArgs textParser;
		/// <summary>
		/// Segments of the path under construction, kept in the coordinates given by the operators;
		/// a paint or end-path operator consumes them and starts a new list, and a clip operator
		/// leaves them for the operator that follows.
		/// </summary>
		private List<PdfPathItem> dataInstance;
		/// <summary>
		/// MCID stamped on every object emitted; -1 means no marked-content sequence with an MCID
		/// is open.
		/// </summary>
		private int markedContentIdentifier;
		/// <summary>
		/// Depth of marked-content nesting counted while an MCID is active; when EndMarkedContent
		/// brings it back to 0, the MCID is cleared.
		/// </summary>
		private int beginMarkedContentOMMCCount;
		/// <summary>
		/// Optional-content groups by nesting level; the bottom entry is the group passed in
		/// (possibly null), and each begin operator pushes one entry that the matching end operator
		/// pops.
		/// </summary>
		private Stack<PdfOptionalContentBase> oc;
		/// <summary>
		/// Objects emitted so far, in content-stream order; nested forms either add their children
		/// here or add one group object that holds them.
		/// </summary>
		private List<PdfVisualObject> visualObjects;

		/// <summary>
		/// Starts a top-level parse with a fresh graphics state and no optional-content group.
		/// </summary>
		internal SelectionCollection(PdfContentStreamContainer container, int markedContentId, byte[] buffer)
			:this(new PdfGraphicsState(), container, markedContentId, null, buffer)
		{
		}

		/// <summary>
		/// Used by the other constructor and for nested forms, where the caller's state, MCID and
		/// optional-content group carry into the form's content; the text parser receives the same
		/// state, MCID and buffer.
		/// </summary>
		internal SelectionCollection(PdfGraphicsState state, PdfContentStreamContainer container, int markedContentId, PdfOptionalContentBase optionalContent, byte[] buffer)
			:base(container, state, buffer)
		{
			this.visualObjects = new List<PdfVisualObject>();

			textParser = new MemoryEventArgs(container, state, markedContentId, buffer);
			dataInstance = new List<PdfPathItem>();

			markedContentIdentifier = markedContentId;

			beginMarkedContentOMMCCount = 0;
			this.oc = new Stack<PdfOptionalContentBase>();
			// Seeding the stack means ReplaceRegistry returns the inherited group (or null) before
			// any marked content opens.
			oc.Push(optionalContent);
		}

		/// <summary>
		/// Returns the group on top of the optional-content stack, or null when the stack is empty.
		/// </summary>
		internal PdfOptionalContentBase ReplaceRegistry
		{
			get
			{
				PdfOptionalContentBase result = null;

				if (oc.Count > 0)
				{
					result = oc.Peek();
				}

				return result;
			}
		}

		/// <summary>
		/// Returns the live list, so objects added later by this parser show up in a list obtained
		/// earlier.
		/// </summary>
		internal List<PdfVisualObject> ExtractRegistry
		{
			get
			{
				return visualObjects;
			}
		}

		/// <summary>
		/// Handles content stream operator.
		/// </summary>
		/// <param name="op">Content stream operator.</param>
		/// <param name="doubleOperands">Double operands for content stream operator.</param>
		/// <param name="objectOperands">Object operands for content stream operator.</param>
		public override void HandleOperator(
			PdfContentStreamOperatorType op,
			double[] doubleOperands,
			List<PdfCosObject> objectOperands
			, HashSet<PdfCosDictionary> ancestors
			)
		{
			// Resource lookups, image decoding and form grouping below depend on this context; the
			// `as` cast gives null when the context is another type.
			DeploymentResolver currentPageRevision = context as DeploymentResolver;

			textParser.Context = currentPageRevision;

			// Handlers below modify this top state in place, so a RestoreGraphicsState pop
			// discards everything they set since the matching save.
			PdfGraphicsState currentGraphicsState = graphicsState.Peek();

			// BDC: the tag operand decides whether a named property list is an optional-content
			// reference, and an inline property dictionary may supply an MCID.
			if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
			{
				bool isOCMCEnabled = false;
				PdfOptionalContentBase currentOptionalContent = ReplaceRegistry;

				if (objectOperands.Count > 0)
				{
					PdfCosName operand = objectOperands[0] as PdfCosName;
					isOCMCEnabled = operand != null && operand.Value == PdfNames.OC;
				}

				if (objectOperands.Count > 1)
				{
					PdfCosDictionary properties = objectOperands[1] as PdfCosDictionary;

					if (properties != null)
					{
						// A missing MCID reads as -1, and an MCID already in force is kept, so a
						// nested BDC never replaces the outer id.
						int mcid = properties.DisposeFile(PdfNames.MCID, -1);

						if (mcid != -1 && markedContentIdentifier == -1)
						{
							markedContentIdentifier = mcid;
						}
					}

					// Only a named property list can resolve to an optional-content group, and
					// only when the tag is /OC; otherwise the group in force stays current.
					PdfCosName propertiesID = objectOperands[1] as PdfCosName;

					if (propertiesID != null && isOCMCEnabled)
					{
						string propertiesName = propertiesID.Value;
						currentOptionalContent = contentStreamContainer.FreeTemplate(propertiesName);
					}
				}

				// Counting starts only once an MCID is set. Trace: BDC with MCID 5 sets the id and
				// count to 1, a nested BMC makes 2, and two EMCs take it to 1 and then 0, which
				// clears the id.
				if (markedContentIdentifier != -1)
				{
					beginMarkedContentOMMCCount++;
				}

				// Pushed on every BDC, even when the group did not change, so the matching EMC pop
				// leaves the stack balanced.
				oc.Push(currentOptionalContent);

				textParser.SplitAddin(currentGraphicsState);
				textParser.HandleOperator(op, doubleOperands, objectOperands
						, ancestors);
			}
			else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
			{
				// BMC adds depth only inside an MCID sequence, so its EMC does not close the outer
				// sequence too early.
				if (beginMarkedContentOMMCCount > 0)
				{
					beginMarkedContentOMMCCount++;
				}

				// Re-pushes the current group so the matching EMC pop restores the same one.
				oc.Push(this.ReplaceRegistry);
			}
			else if (op == PdfContentStreamOperatorType.EndMarkedContent)
			{
				if (beginMarkedContentOMMCCount > 0)
				{
					beginMarkedContentOMMCCount--;
				}

				// When the counter is already 0 (no MCID sequence open), EMC also resets the id to
				// -1, including an id inherited through the constructor.
				if (beginMarkedContentOMMCCount == 0)
				{
					markedContentIdentifier = -1;
				}

				if (oc.Count > 0)
				{
					PdfOptionalContentBase ocmc = oc.Pop();
				}
			}
			else if (op == PdfContentStreamOperatorType.SaveGraphicsState)
			{
				// The new top starts as a copy of the current state's values, so changes until the
				// matching restore touch only it.
				PdfGraphicsState nextGraphicsState = new PdfGraphicsState();
				nextGraphicsState.UpdateFromGraphicsState(currentGraphicsState);
				graphicsState.Push(nextGraphicsState);
			}
			else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
			{
				PdfGraphicsState oldGraphicsState = graphicsState.Pop();
			}
			else if (op == PdfContentStreamOperatorType.SetGraphicsState)
			{
				// gs: the resource name is kept on the state and copied into each object's
				// SortQueue; the dictionary is then looked up in the ExtGState resources of the
				// current container.
				PdfCosName extGStateID = objectOperands[0] as PdfCosName;
				currentGraphicsState.CleanConfig = extGStateID.Value;

				PdfCosDictionary extGStateDictionary = PdfContentStreamContainer.PublishProject(currentPageRevision.RebuildSymbol, PdfNames.ExtGState, extGStateID) as PdfCosDictionary;

				if (extGStateDictionary != null)
				{
					// Each entry falls back to the state's current value, so a key absent from the
					// dictionary leaves that setting unchanged.
					currentGraphicsState.LineWidth = extGStateDictionary.GetKeyValueAsNumber(PdfNames.LW, currentGraphicsState.LineWidth);
					currentGraphicsState.LineCap = (PdfLineCap)(int)extGStateDictionary.GetKeyValueAsNumber(PdfNames.LC, (int)currentGraphicsState.LineCap);
					currentGraphicsState.LineJoin = (PdfLineJoin)(int)extGStateDictionary.GetKeyValueAsNumber(PdfNames.LJ, (int)currentGraphicsState.LineJoin);
					currentGraphicsState.MiterLimit = extGStateDictionary.GetKeyValueAsNumber(PdfNames.ML, currentGraphicsState.MiterLimit);
					currentGraphicsState.FillAlpha = extGStateDictionary.GetKeyValueAsNumber(PdfNames.ca, currentGraphicsState.FillAlpha);
					currentGraphicsState.StrokeAlpha = extGStateDictionary.GetKeyValueAsNumber(PdfNames.CA, currentGraphicsState.StrokeAlpha);
					currentGraphicsState.FillOverprint = extGStateDictionary.GetKeyValueAsBool(PdfNames.op, currentGraphicsState.FillOverprint);
					currentGraphicsState.StrokeOverprint = extGStateDictionary.GetKeyValueAsBool(PdfNames.OP, currentGraphicsState.StrokeOverprint);
					currentGraphicsState.OverprintMode = extGStateDictionary.DisposeFile(PdfNames.OPM, currentGraphicsState.OverprintMode);

					// The first character of the name is dropped before a case-insensitive
					// Enum.Parse, so a value read as /Multiply is matched as Multiply; a name the
					// enum lacks leaves the previous blend mode in place.
					try
					{
						string blendModeName = extGStateDictionary.GetKeyValueAsString(PdfNames.BM, PdfDefaults.BlendMode);
						currentGraphicsState.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), blendModeName.Substring(1), true);
					}
					catch
					{
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
			{
				HandleConcatenateMatrix(currentGraphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineWidth)
			{
				HandleSetLineWidth(currentGraphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineCap)
			{
				HandleSetLineCap(currentGraphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineJoin)
			{
				HandleSetLineJoin(currentGraphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineDashPattern)
			{
				HandleSetLineDashPattern(currentGraphicsState, doubleOperands, objectOperands);
			}
			else if (op == PdfContentStreamOperatorType.MoveTo || op == PdfContentStreamOperatorType.LineTo)
			{
				PdfPathItem pathItem = new PdfPathItem(op == PdfContentStreamOperatorType.MoveTo ? PdfPathItemType.MoveTo : PdfPathItemType.LineTo);
				pathItem.Points = new PdfPoint[] { new PdfPoint(doubleOperands[1], doubleOperands[2]) };
				dataInstance.Add(pathItem);
			}
			else if (op == PdfContentStreamOperatorType.CCurveTo)
			{
				PdfPathItem pathItem = new PdfPathItem(PdfPathItemType.CCurveTo);
				pathItem.Points = new PdfPoint[] { new PdfPoint(doubleOperands[1], doubleOperands[2]), new PdfPoint(doubleOperands[3], doubleOperands[4]), new PdfPoint(doubleOperands[5], doubleOperands[6]) };
				dataInstance.Add(pathItem);
			}
			else if (op == PdfContentStreamOperatorType.VCurveTo || op == PdfContentStreamOperatorType.YCurveTo)
			{
				PdfPathItem pathItem = new PdfPathItem(op == PdfContentStreamOperatorType.VCurveTo ? PdfPathItemType.VCurveTo : PdfPathItemType.YCurveTo);
				pathItem.Points = new PdfPoint[] { new PdfPoint(doubleOperands[1], doubleOperands[2]), new PdfPoint(doubleOperands[3], doubleOperands[4]) };
				dataInstance.Add(pathItem);
			}
			else if (op == PdfContentStreamOperatorType.Rectangle)
			{
				PdfPathItem pathItem = new PdfPathItem(PdfPathItemType.Rectangle);
				pathItem.Points = new PdfPoint[] { new PdfPoint(doubleOperands[1], doubleOperands[2]), new PdfPoint(doubleOperands[1] + doubleOperands[3], doubleOperands[2] + doubleOperands[4]) };
				dataInstance.Add(pathItem);
			}
			else if (op == PdfContentStreamOperatorType.CloseSubpath)
			{
				PdfPathItem pathItem = new PdfPathItem(PdfPathItemType.CloseSubpath);
				dataInstance.Add(pathItem);
			}
			else if (op == PdfContentStreamOperatorType.Stroke)
			{
				AddStrokedPath(currentGraphicsState);
			}
			else if (op == PdfContentStreamOperatorType.CloseStroke)
			{
				PdfPathItem pathItem = new PdfPathItem(PdfPathItemType.CloseSubpath);
				dataInstance.Add(pathItem);
				AddStrokedPath(currentGraphicsState);
			}
			else if (op == PdfContentStreamOperatorType.FillNonZero || op == PdfContentStreamOperatorType.FillNonZero2 || op == PdfContentStreamOperatorType.FillOddEven)
			{
				AddFilledPath(currentGraphicsState, op);
			}
			else if (op == PdfContentStreamOperatorType.FillNonZeroStroke || op == PdfContentStreamOperatorType.FillEvenOddStroke)
			{
				AddFilledStrokedPath(currentGraphicsState, op);
			}
			else if (op == PdfContentStreamOperatorType.CloseFillNonZeroStroke || op == PdfContentStreamOperatorType.CloseFillEvenOddStroke)
			{
				PdfPathItem pathItem = new PdfPathItem(PdfPathItemType.CloseSubpath);
				dataInstance.Add(pathItem);
				AddFilledStrokedPath(currentGraphicsState, op);
			}
			else if (op == PdfContentStreamOperatorType.EndPath)
			{
				// Operator n: it only emits an object when the path is not just the target of a
				// clip.
				HandleEndPath(currentGraphicsState);
			}
			else if (op == PdfContentStreamOperatorType.SetClipNonZero || op == PdfContentStreamOperatorType.SetClipEvenOdd)
			{
				// The pending path is not cleared here, so the n or paint operator that follows in
				// W n or W f still sees it.
				AddClippingPath(currentGraphicsState, op);
			}
			else if (op == PdfContentStreamOperatorType.DisplayXObject)
			{
				PdfCosName operand = objectOperands[0] as PdfCosName;
				PdfCosStream xObject = PdfContentStreamContainer.PublishProject(currentPageRevision.RebuildSymbol, PdfNames.XObject, operand) as PdfCosStream;

				if (xObject != null)
				{
					string subType = xObject.ExtractLine(PdfNames.Subtype, "");

					if (subType == PdfNames.Image)
					{
						// Pixel data is decoded only when the context's TestIcon flag is set;
						// otherwise an empty image carries the stream and metadata.
						PdfVisualImage imageFromXObject = currentPageRevision.TestIcon ? PdfImageDecoder.Decode(xObject, false, true, false, null) : new PdfVisualImage();
						imageFromXObject.CosStream = xObject;
						imageFromXObject.ImageID = operand.Value;

						// Images occupy the unit square in their own space, so its corners mapped
						// through the CTM are the placed corners. Trace: a CTM scaling by 200,100
						// and moving by 50,60 gives (50,60), (250,60), (250,160), (50,160).
						var imageCorners = new PdfPoint[]
						{
								new PdfPoint(0, 0),
								new PdfPoint(1, 0),
								new PdfPoint(1, 1),
								new PdfPoint(0, 1)
						};

						currentGraphicsState.CTM.TransformPoints(imageCorners);
						imageFromXObject.ImageCorners = imageCorners;
						imageFromXObject.Width = xObject.DisposeFile(PdfNames.Width, 0);
						imageFromXObject.Height = xObject.DisposeFile(PdfNames.Height, 0);

						// DPI is pixels per 72 units of display size. Trace: 600 pixels over a
						// DisplayWidth of 144 gives 600*72/144 = 300; a zero display size leaves
						// DPI unset.
						if (imageFromXObject.DisplayWidth != 0)
						{
							imageFromXObject.DpiX = imageFromXObject.Width * 72 / imageFromXObject.DisplayWidth;
						}

						if (imageFromXObject.DisplayHeight != 0)
						{
							imageFromXObject.DpiY = imageFromXObject.Height * 72 / imageFromXObject.DisplayHeight;
						}

						imageFromXObject.BitsPerComponent = xObject.DisposeFile(PdfNames.BitsPerComponent, 0);

						if (xObject[PdfNames.ColorSpace] != null)
						{
							imageFromXObject.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(xObject[PdfNames.ColorSpace]);
						}

						PdfVisualObject visualObject = new PdfImageVisualObject(imageFromXObject, contentStreamContainer);
						visualObject.CTM = new PdfMatrix(currentGraphicsState.CTM);
						visualObject.GraphicsState = new PdfVisualObjectGraphicsState();
						visualObject.GraphicsState.ClippingPath = currentGraphicsState.ListDialog;
						visualObject.GraphicsState.FillAlpha = currentGraphicsState.FillAlpha;
						visualObject.GraphicsState.StrokeAlpha = currentGraphicsState.StrokeAlpha;
						visualObject.GraphicsState.FillOverprint = currentGraphicsState.FillOverprint;
						visualObject.GraphicsState.StrokeOverprint = currentGraphicsState.StrokeOverprint;
						visualObject.GraphicsState.OverprintMode = currentGraphicsState.OverprintMode;
						visualObject.GraphicsState.SortQueue = currentGraphicsState.CleanConfig;
						visualObject.MarkedContentIdentifier = markedContentIdentifier;
						visualObject.OptionalContentGroup = this.ReplaceRegistry;

						this.visualObjects.Add(visualObject);
					}
					else if (subType == PdfNames.Form)
					{
						// A form already being parsed higher up the chain is skipped, which stops
						// a form that draws itself, directly or through others, from recursing
						// without end.
						if (ancestors.Contains(xObject))
						{
							return;
						}

						bool xObjectAdded = ancestors.Add(xObject);
						// When the form has a Matrix, a state from PdfGraphicsState.Create gets it
						// multiplied into its CTM, and that state is used for the nested parse and
						// for the group object below.
						PdfCosArray matrix = xObject[PdfNames.Matrix] as PdfCosArray;

						if (matrix != null)
						{
							PdfMatrix xObjectMatrix = new PdfMatrix(matrix.UpdateEditor());
							currentGraphicsState = PdfGraphicsState.Create(currentGraphicsState);
							currentGraphicsState.CTM.Multiply(xObjectMatrix);
						}

						// The nested parser inherits the current MCID and optional-content group,
						// so the form's objects carry them unless its own marked content changes
						// them.
						SelectionCollection xObjectParser = new SelectionCollection(currentGraphicsState, new PdfFormXObject(xObject), markedContentIdentifier, this.ReplaceRegistry, workBuffer);
						// For the nested parse the form becomes the resource container, and Parent
						// is set to the outer container; both are undone right after, in reverse,
						// so lookups after this operator see the original resources again.
						xObject[PdfNames.Parent] = currentPageRevision.RebuildSymbol;

						PdfCosDictionary oldCosDictionaryContainer = currentPageRevision.RebuildSymbol;
						currentPageRevision.RebuildSymbol = xObject;

						xObjectParser.Context = context;
						xObjectParser.ParseContent(xObject.DecodedStream, true, true
							, ancestors);

						xObject[PdfNames.Parent] = null;
						currentPageRevision.RebuildSymbol = oldCosDictionaryContainer;
						// Removing the form after its parse blocks only cycles; drawing the same
						// form again later in this stream still works.
						bool xObjectRemoved = ancestors.Remove(xObject);

						// With DisposeTextFile set, the form's objects are wrapped in one group
						// object; otherwise they are added directly to this list.
						if (currentPageRevision.DisposeTextFile)
						{
							PdfPoint[] formXObjectCorners = null;
							double minX = 0, minY = 0, maxX = 0, maxY = 0;

							PdfCosArray bbox = xObject[PdfNames.BBox] as PdfCosArray;

							if (bbox != null)
							{
								double[] bboxvals = bbox.UpdateEditor();
								// BBox values are normalised with min and max. Trace: [100 200 0
								// 0] gives min (0,0) and max (100,200), so width 100 and height
								// 200; without a BBox the corners stay null and the size is 0 by
								// 0.
								minX = Math.Min(bboxvals[0], bboxvals[2]);
								minY = Math.Min(bboxvals[1], bboxvals[3]);
								maxX = Math.Max(bboxvals[0], bboxvals[2]);
								maxY = Math.Max(bboxvals[1], bboxvals[3]);

								formXObjectCorners = new PdfPoint[]
								{
									new PdfPoint(minX, minY),
									new PdfPoint(maxX, minY),
									new PdfPoint(maxX, maxY),
									new PdfPoint(minX, maxY)
								};

								// Corners go through the state used for the nested parse, which
								// includes the form Matrix when there is one.
								currentGraphicsState.CTM.TransformPoints(formXObjectCorners);

							}

							List<PdfVisualObject> visualObjects = new List<PdfVisualObject>();

							for (int i = 0; i < xObjectParser.ExtractRegistry.Count; i++)
							{
								visualObjects.Add(xObjectParser.ExtractRegistry[i]);
							}

							PdfFormXObjectVisualObject formXObjectVisualObject = new PdfFormXObjectVisualObject(contentStreamContainer);
							formXObjectVisualObject.FormXObjectID = operand.Value;
							formXObjectVisualObject.VisualObjects = new PdfVisualObjectCollection(visualObjects);
							formXObjectVisualObject.CTM = new PdfMatrix(currentGraphicsState.CTM);
							formXObjectVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
							formXObjectVisualObject.GraphicsState.FillAlpha = currentGraphicsState.FillAlpha;
							formXObjectVisualObject.GraphicsState.StrokeAlpha = currentGraphicsState.StrokeAlpha;
							formXObjectVisualObject.GraphicsState.ClippingPath = currentGraphicsState.ListDialog;
							formXObjectVisualObject.GraphicsState.FillOverprint = currentGraphicsState.FillOverprint;
							formXObjectVisualObject.GraphicsState.StrokeOverprint = currentGraphicsState.StrokeOverprint;
							formXObjectVisualObject.GraphicsState.OverprintMode = currentGraphicsState.OverprintMode;
							formXObjectVisualObject.GraphicsState.SortQueue = currentGraphicsState.CleanConfig;
							formXObjectVisualObject.FormXObjectCorners = formXObjectCorners;
							formXObjectVisualObject.Width = maxX - minX;
							formXObjectVisualObject.Height = maxY - minY;

							PdfCosDictionary group = xObject[PdfNames.Group] as PdfCosDictionary;

							if (group != null)
							{
								formXObjectVisualObject.TransparencyGroup = PdfGroupXObject.AttachNode(group);
							}

							formXObjectVisualObject.MarkedContentIdentifier = markedContentIdentifier;
							formXObjectVisualObject.OptionalContentGroup = this.ReplaceRegistry;

							this.visualObjects.Add(formXObjectVisualObject);
						}
						else
						{
							for (int i = 0; i < xObjectParser.ExtractRegistry.Count; i++)
							{
								this.visualObjects.Add(xObjectParser.ExtractRegistry[i]);
							}
						}
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginImage)
			{
				// BI: the inline image dictionary is read from the work buffer; when nothing is
				// returned, an empty dictionary makes every lookup below fall back to its default.
				PdfCosDictionary imageDictionary = dataList.SortQueue(workBuffer, 0L, 0) ?? new PdfCosDictionary();

				PdfVisualImage imageFromContentStream = new PdfVisualImage();
				// Inline images have no resource name, so ImageID stays null, unlike XObject
				// images, which carry their name.
				imageFromContentStream.ImageID = null;

				var imageCorners = new PdfPoint[]
				{
					new PdfPoint(0, 0),
					new PdfPoint(1, 0),
					new PdfPoint(1, 1),
					new PdfPoint(0, 1)
				};

				currentGraphicsState.CTM.TransformPoints(imageCorners);
				imageFromContentStream.ImageCorners = imageCorners;
				// Width is read first under the key built by DiskService.ShowVector and, when that
				// yields 0, under the short key W; Height falls back to H the same way.
				imageFromContentStream.Width = imageDictionary.DisposeFile(DiskService.ShowVector(25679), 0);

				if (imageFromContentStream.Width == 0)
				{
					imageFromContentStream.Width = imageDictionary.DisposeFile(PdfNames.W, 0);
				}

				imageFromContentStream.Height = imageDictionary.DisposeFile(PdfNames.Height, 0);

				if (imageFromContentStream.Height == 0)
				{
					imageFromContentStream.Height = imageDictionary.DisposeFile(PdfNames.H, 0);
				}

				if (imageFromContentStream.DisplayWidth != 0)
				{
					imageFromContentStream.DpiX = imageFromContentStream.Width * 72 / imageFromContentStream.DisplayWidth;
				}

				if (imageFromContentStream.DisplayHeight != 0)
				{
					imageFromContentStream.DpiY = imageFromContentStream.Height * 72 / imageFromContentStream.DisplayHeight;
				}

				// Decoding gets a container built on the current resource dictionary; its stream,
				// color space and bits per component are copied only when it returns an image.
				PdfVisualImage inlineImage = HandleInlineImage(new PdfContentStreamContainer(currentPageRevision.RebuildSymbol as PdfCosDictionaryContainer), imageDictionary, currentPageRevision.TestIcon, null);

				if (inlineImage != null)
				{
					imageFromContentStream.ImageStream = inlineImage.ImageStream;
					imageFromContentStream.ColorSpace = inlineImage.ColorSpace;
					imageFromContentStream.BitsPerComponent = inlineImage.BitsPerComponent;
				}

				PdfVisualObject visualObject = new PdfImageVisualObject(imageFromContentStream, contentStreamContainer);
				visualObject.CTM = new PdfMatrix(currentGraphicsState.CTM);
				visualObject.GraphicsState = new PdfVisualObjectGraphicsState();
				visualObject.GraphicsState.ClippingPath = currentGraphicsState.ListDialog;
				visualObject.GraphicsState.FillAlpha = currentGraphicsState.FillAlpha;
				visualObject.GraphicsState.StrokeAlpha = currentGraphicsState.StrokeAlpha;
				visualObject.GraphicsState.FillOverprint = currentGraphicsState.FillOverprint;
				visualObject.GraphicsState.StrokeOverprint = currentGraphicsState.StrokeOverprint;
				visualObject.GraphicsState.OverprintMode = currentGraphicsState.OverprintMode;
				visualObject.GraphicsState.SortQueue = currentGraphicsState.CleanConfig;
				visualObject.MarkedContentIdentifier = markedContentIdentifier;
				visualObject.OptionalContentGroup = this.ReplaceRegistry;

				this.visualObjects.Add(visualObject);
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
			{
				// Color space operators resolve named spaces against the current container's
				// resources.
				HandleSetStrokeColorSpace(currentGraphicsState, currentPageRevision.RebuildSymbol, objectOperands[0] as PdfCosName);
			}
			else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
			{
				HandleSetFillColorSpace(currentGraphicsState, currentPageRevision.RebuildSymbol, objectOperands[0] as PdfCosName);
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColor)
			{
				HandleSetStrokeColor(currentGraphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColorN)
			{
				HandleSetStrokeColor(currentGraphicsState, doubleOperands);

				if (objectOperands.Count > 0)
				{
					if (currentGraphicsState.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
					{
						PdfPattern PdfPattern = null;
						PdfCosName operand = objectOperands[0] as PdfCosName;
						PdfCosDictionary PdfPatternDictionary = PdfContentStreamContainer.PublishProject(currentPageRevision.RebuildSymbol, PdfNames.Pattern, operand) as PdfCosDictionary;

						if (PdfPatternDictionary != null)
						{
							// A missing pattern resource leaves PdfPattern null, and the pattern
							// color space is still installed with that null pattern and the name.
							PdfPattern = PdfPattern.AttachNode(PdfPatternDictionary);
						}

						currentGraphicsState.StrokePatternColorID = operand.Value;
						currentGraphicsState.StrokeColorSpace = new PdfPatternColorSpace(PdfPattern);
						currentGraphicsState.StrokeColorSpace.FindMenuItem = operand.Value;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.SetFillColor)
			{
				HandleSetFillColor(currentGraphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetFillColorN)
			{
				HandleSetFillColor(currentGraphicsState, doubleOperands);

				if (objectOperands.Count > 0)
				{
					if (currentGraphicsState.FillColorSpace.Type == PdfColorSpaceType.Pattern)
					{
						PdfPattern PdfPattern = null;
						PdfCosName operand = objectOperands[0] as PdfCosName;
						PdfCosDictionary PdfPatternDictionary = PdfContentStreamContainer.PublishProject(currentPageRevision.RebuildSymbol, PdfNames.Pattern, operand) as PdfCosDictionary;

						if (PdfPatternDictionary != null)
						{
							PdfPattern = PdfPattern.AttachNode(PdfPatternDictionary);
						}

						currentGraphicsState.FillPatternColorID = operand.Value;
						currentGraphicsState.FillColorSpace = new PdfPatternColorSpace(PdfPattern);
						currentGraphicsState.FillColorSpace.FindMenuItem = operand.Value;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.SetRgbStroke)
			{
				HandleSetRgbStroke(currentGraphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetRgbFill)
			{
				HandleSetRgbFill(currentGraphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetCmykStroke)
			{
				HandleSetCmykStroke(currentGraphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetCmykFill)
			{
				HandleSetCmykFill(currentGraphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetGrayStroke)
			{
				HandleSetGrayStroke(currentGraphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetGrayFill)
			{
				HandleSetGrayFill(currentGraphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetShading)
			{
				// sh: paints a shading resource directly; a missing operand or resource adds
				// nothing.
				if (objectOperands.Count > 0)
				{
					PdfCosName operand = objectOperands[0] as PdfCosName;
					PdfCosDictionaryContainer shadingDictionaryFromPageResources = PdfContentStreamContainer.PublishProject(currentPageRevision.RebuildSymbol, PdfNames.Shading, operand) as PdfCosDictionaryContainer;

					if (shadingDictionaryFromPageResources != null)
					{
						// The object snapshots the CTM, clip and transparency settings in force
						// now, like the other emitted objects.
						PdfShading shading = PdfShading.SortQueue(shadingDictionaryFromPageResources);
						PdfShadingVisualObject shadingVisualObject = new PdfShadingVisualObject(contentStreamContainer);
						shadingVisualObject.Shading = shading;
						shadingVisualObject.ShadingID = operand.Value;
						shadingVisualObject.CTM = new PdfMatrix(currentGraphicsState.CTM);
						shadingVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
						shadingVisualObject.GraphicsState.ClippingPath = currentGraphicsState.ListDialog;
						shadingVisualObject.GraphicsState.FillAlpha = currentGraphicsState.FillAlpha;
						shadingVisualObject.GraphicsState.StrokeAlpha = currentGraphicsState.StrokeAlpha;
						shadingVisualObject.GraphicsState.FillOverprint = currentGraphicsState.FillOverprint;
						shadingVisualObject.GraphicsState.StrokeOverprint = currentGraphicsState.StrokeOverprint;
						shadingVisualObject.GraphicsState.OverprintMode = currentGraphicsState.OverprintMode;
						shadingVisualObject.GraphicsState.SortQueue = currentGraphicsState.CleanConfig;
						shadingVisualObject.MarkedContentIdentifier = markedContentIdentifier;
						shadingVisualObject.OptionalContentGroup = this.ReplaceRegistry;

						this.visualObjects.Add(shadingVisualObject);
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginText)
			{
				HandleBeginText(currentGraphicsState);
			}
			else if (op == PdfContentStreamOperatorType.SetTextMatrix)
			{
				HandleSetTextMatrix(currentGraphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.MoveTextPosition)
			{
				HandleMoveTextPosition(currentGraphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
			{
				HandleMoveTextPositionSetLeading(currentGraphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.MoveStartNextTextLine)
			{
				HandleMoveStartNextTextLine(currentGraphicsState);
			}
			else if (op == PdfContentStreamOperatorType.SetCharacterSpacing)
			{
				HandleSetCharacterSpacing(currentGraphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetWordSpacing)
			{
				HandleSetWordSpacing(currentGraphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetTextHorizontalScaling)
			{
				HandleSetTextHorizontalScaling(currentGraphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetTextLeading)
			{
				HandleSetTextLeading(currentGraphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetTextRendering)
			{
				HandleSetTextRendering(currentGraphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetTextRise)
			{
				HandleSetTextRise(currentGraphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
			{
				// Font selection only updates the text parser, which keeps the font; no object is
				// emitted.
				textParser.SplitAddin(currentGraphicsState);
				textParser.HandleOperator(op, doubleOperands, objectOperands
						, ancestors);
			}
			else if (op == PdfContentStreamOperatorType.ShowText || op == PdfContentStreamOperatorType.ShowText2 || op == PdfContentStreamOperatorType.ShowText3 || op == PdfContentStreamOperatorType.ShowText4)
			{
				// The text parser gets the current state before the operator, so the fragments it
				// produces reflect the current font, matrices and spacing.
				textParser.SplitAddin(currentGraphicsState);
				textParser.HandleOperator(op, doubleOperands, objectOperands
							, ancestors);

				// Each fragment becomes its own object with the text matrix, spacing, rise, font
				// dictionary and font resource name copied from the state.
				for (int i = 0; i < textParser.CopyXmlFile.Count; i++)
				{
					PdfTextVisualObject textVisualObject = new PdfTextVisualObject(textParser.CopyXmlFile[i], contentStreamContainer);
					textVisualObject.RenderingMode = currentGraphicsState.TextRenderingMode;
					textVisualObject.CTM = new PdfMatrix(currentGraphicsState.CTM);
					textVisualObject.TextMatrix = new PdfMatrix(currentGraphicsState.Tm);
					textVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
					textVisualObject.GraphicsState.ClippingPath = currentGraphicsState.ListDialog;
					textVisualObject.GraphicsState.FillAlpha = currentGraphicsState.FillAlpha;
					textVisualObject.GraphicsState.StrokeAlpha = currentGraphicsState.StrokeAlpha;
					textVisualObject.GraphicsState.FillOverprint = currentGraphicsState.FillOverprint;
					textVisualObject.GraphicsState.StrokeOverprint = currentGraphicsState.StrokeOverprint;
					textVisualObject.GraphicsState.OverprintMode = currentGraphicsState.OverprintMode;
					textVisualObject.GraphicsState.SortQueue = currentGraphicsState.CleanConfig;
					textVisualObject.CharacterSpacing = currentGraphicsState.CharacterSpacing;
					textVisualObject.WordSpacing = currentGraphicsState.WordSpacing;
					textVisualObject.HorizontalScaling = currentGraphicsState.HorizontalScaling;
					textVisualObject.TextLeading = currentGraphicsState.TextLeading;
					textVisualObject.TextRise = currentGraphicsState.TextRise;
					textVisualObject.RegisterWindow = currentGraphicsState.FontDictionary;
					textVisualObject.QuoteTextFile = currentGraphicsState.FontDictionaryID;
					textVisualObject.MarkedContentIdentifier = markedContentIdentifier;
					textVisualObject.OptionalContentGroup = this.ReplaceRegistry;

					this.visualObjects.Add(textVisualObject);
				}

				// Clearing keeps the next show operator from emitting these fragments again.
				textParser.CopyXmlFile.Clear();
			}
		}

		/// <summary>
		/// Builds the stroke pen from the state; with a Pattern stroke space the converted color is
		/// cast to PdfPatternColor and a pattern pen is used, otherwise a solid pen; cap, join and
		/// dash follow the state.
		/// </summary>
		private void ApplyPen(PdfGraphicsState state, PdfPathVisualObject pathObject)
		{
			if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
			{
				pathObject.Pen = new PdfPatternPen(state.StrokeColorSpace.DisconnectDialog(state.StrokeColor) as PdfPatternColor, state.LineWidth);
			}
			else
			{
				pathObject.Pen = new PdfPen(state.StrokeColorSpace.DisconnectDialog(state.StrokeColor), state.LineWidth);
			}

			pathObject.Pen.LineCap = state.LineCap;
			pathObject.Pen.LineJoin = state.LineJoin;
			pathObject.Pen.DashPattern = state.DashPattern;
			pathObject.Pen.DashOffset = state.DashPhase;
		}

		/// <summary>
		/// Maps the pending path into device space using the CTM at paint time: each item is
		/// rebuilt through its copy constructor and each point is transformed; items without
		/// points, such as CloseSubpath, pass through. The pending list itself is left for the
		/// caller to replace.
		/// </summary>
		private List<PdfPathItem> TransformPathItems(PdfGraphicsState state)
		{
			List<PdfPathItem> pdfPathItems = new List<PdfPathItem>();

			for (int i = 0; i < dataInstance.Count; i++)
			{
				PdfPathItem pdfPathItem = new PdfPathItem(dataInstance[i]);

				if (pdfPathItem.Points != null)
				{
					for (int j = 0; j < pdfPathItem.Points.Length; j++)
					{
						pdfPathItem.Points[j] = state.CTM.TransformPoint(pdfPathItem.Points[j]);
					}
				}

				pdfPathItems.Add(pdfPathItem);
			}

			return pdfPathItems;
		}

		/// <summary>
		/// Emits an unfilled path with only a pen, then starts a new pending path.
		/// </summary>
		private void AddStrokedPath(PdfGraphicsState cp)
		{
			List<PdfPathItem> pdfPathItems = TransformPathItems(cp);
			PdfPathVisualObject pdfPathVisualObject = new PdfPathVisualObject(contentStreamContainer);
			pdfPathVisualObject.PathItems = new PdfPathItemCollection(pdfPathItems);
			ApplyPen(cp, pdfPathVisualObject);
			pdfPathVisualObject.CTM = new PdfMatrix(cp.CTM);
			pdfPathVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
			pdfPathVisualObject.GraphicsState.ClippingPath = cp.ListDialog;
			pdfPathVisualObject.GraphicsState.FillAlpha = cp.FillAlpha;
			pdfPathVisualObject.GraphicsState.StrokeAlpha = cp.StrokeAlpha;
			pdfPathVisualObject.GraphicsState.FillOverprint = cp.FillOverprint;
			pdfPathVisualObject.GraphicsState.StrokeOverprint = cp.StrokeOverprint;
			pdfPathVisualObject.GraphicsState.OverprintMode = cp.OverprintMode;
			pdfPathVisualObject.GraphicsState.SortQueue = cp.CleanConfig;
			pdfPathVisualObject.MarkedContentIdentifier = markedContentIdentifier;
			pdfPathVisualObject.OptionalContentGroup = this.ReplaceRegistry;

			this.visualObjects.Add(pdfPathVisualObject);
			dataInstance = new List<PdfPathItem>();
		}

		private void AddFilledPath(PdfGraphicsState cp, PdfContentStreamOperatorType op)
		{
			List<PdfPathItem> pdfPathItems = TransformPathItems(cp);
			PdfPathVisualObject pdfPathVisualObject = new PdfPathVisualObject(contentStreamContainer);
			pdfPathVisualObject.PathItems = new PdfPathItemCollection(pdfPathItems);
			// Only f* selects Alternate (even-odd); f and F select Winding.
			pdfPathVisualObject.FillMode = (op != PdfContentStreamOperatorType.FillOddEven) ? PdfFillMode.Winding : PdfFillMode.Alternate;

			if (cp.FillColorSpace.Type == PdfColorSpaceType.Pattern)
			{
				pdfPathVisualObject.Brush = new PdfPatternBrush(cp.FillColorSpace.DisconnectDialog(cp.FillColor) as PdfPatternColor);
			}
			else
			{
				pdfPathVisualObject.Brush = new PdfBrush(cp.FillColorSpace.DisconnectDialog(cp.FillColor));
			}

			pdfPathVisualObject.CTM = new PdfMatrix(cp.CTM);
			pdfPathVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
			pdfPathVisualObject.GraphicsState.ClippingPath = cp.ListDialog;
			pdfPathVisualObject.GraphicsState.FillAlpha = cp.FillAlpha;
			pdfPathVisualObject.GraphicsState.StrokeAlpha = cp.StrokeAlpha;
			pdfPathVisualObject.GraphicsState.FillOverprint = cp.FillOverprint;
			pdfPathVisualObject.GraphicsState.StrokeOverprint = cp.StrokeOverprint;
			pdfPathVisualObject.GraphicsState.OverprintMode = cp.OverprintMode;
			pdfPathVisualObject.GraphicsState.SortQueue = cp.CleanConfig;
			pdfPathVisualObject.MarkedContentIdentifier = markedContentIdentifier;
			pdfPathVisualObject.OptionalContentGroup = this.ReplaceRegistry;

			this.visualObjects.Add(pdfPathVisualObject);
			dataInstance = new List<PdfPathItem>();
		}

		/// <summary>
		/// Emits one path object with both a brush and a pen; the fill rule follows the operator.
		/// </summary>
		private void AddFilledStrokedPath(PdfGraphicsState cp, PdfContentStreamOperatorType op)
		{
			List<PdfPathItem> pdfPathItems = TransformPathItems(cp);
			PdfPathVisualObject pdfPathVisualObject = new PdfPathVisualObject(contentStreamContainer);
			pdfPathVisualObject.PathItems = new PdfPathItemCollection(pdfPathItems);
			// Both even-odd variants of fill-and-stroke get Alternate. The nonzero variants,
			// closing or not, fall through to Winding.
			pdfPathVisualObject.FillMode = (op != PdfContentStreamOperatorType.FillEvenOddStroke && op != PdfContentStreamOperatorType.CloseFillEvenOddStroke) ? PdfFillMode.Winding : PdfFillMode.Alternate;
			ApplyPen(cp, pdfPathVisualObject);

			if (cp.FillColorSpace.Type == PdfColorSpaceType.Pattern)
			{
				pdfPathVisualObject.Brush = new PdfPatternBrush(cp.FillColorSpace.DisconnectDialog(cp.FillColor) as PdfPatternColor);
			}
			else
			{
				pdfPathVisualObject.Brush = new PdfBrush(cp.FillColorSpace.DisconnectDialog(cp.FillColor));
			}

			pdfPathVisualObject.CTM = new PdfMatrix(cp.CTM);
			pdfPathVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
			pdfPathVisualObject.GraphicsState.ClippingPath = cp.ListDialog;
			pdfPathVisualObject.GraphicsState.FillAlpha = cp.FillAlpha;
			pdfPathVisualObject.GraphicsState.StrokeAlpha = cp.StrokeAlpha;
			pdfPathVisualObject.GraphicsState.FillOverprint = cp.FillOverprint;
			pdfPathVisualObject.GraphicsState.StrokeOverprint = cp.StrokeOverprint;
			pdfPathVisualObject.GraphicsState.OverprintMode = cp.OverprintMode;
			pdfPathVisualObject.GraphicsState.SortQueue = cp.CleanConfig;
			pdfPathVisualObject.MarkedContentIdentifier = markedContentIdentifier;
			pdfPathVisualObject.OptionalContentGroup = this.ReplaceRegistry;

			this.visualObjects.Add(pdfPathVisualObject);
			dataInstance = new List<PdfPathItem>();
		}

		/// <summary>
		/// Emits the clip as a path object marked IsClippingPath and makes it the state's current
		/// clip, so every later object in this state refers to it until the state is restored.
		/// </summary>
		private void AddClippingPath(PdfGraphicsState cp, PdfContentStreamOperatorType op)
		{
			List<PdfPathItem> pdfPathItems = TransformPathItems(cp);
			PdfPathVisualObject pdfPathVisualObject = new PdfPathVisualObject(contentStreamContainer);
			pdfPathVisualObject.PathItems = new PdfPathItemCollection(pdfPathItems);
			pdfPathVisualObject.FillMode = (op != PdfContentStreamOperatorType.SetClipEvenOdd) ? PdfFillMode.Winding : PdfFillMode.Alternate;
			pdfPathVisualObject.IsClippingPath = true;
			pdfPathVisualObject.CTM = new PdfMatrix(cp.CTM);
			pdfPathVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
			// Read before the state's clip is replaced below, so the new clip object records the
			// clip that was in force before it.
			pdfPathVisualObject.GraphicsState.ClippingPath = cp.ListDialog;
			pdfPathVisualObject.GraphicsState.FillAlpha = cp.FillAlpha;
			pdfPathVisualObject.GraphicsState.StrokeAlpha = cp.StrokeAlpha;
			pdfPathVisualObject.GraphicsState.FillOverprint = cp.FillOverprint;
			pdfPathVisualObject.GraphicsState.StrokeOverprint = cp.StrokeOverprint;
			pdfPathVisualObject.GraphicsState.OverprintMode = cp.OverprintMode;
			pdfPathVisualObject.GraphicsState.SortQueue = cp.CleanConfig;
			pdfPathVisualObject.MarkedContentIdentifier = markedContentIdentifier;
			pdfPathVisualObject.OptionalContentGroup = this.ReplaceRegistry;

			this.visualObjects.Add(pdfPathVisualObject);
			cp.ListDialog = pdfPathVisualObject;
		}

		/// <summary>
		/// Handles n: an empty pending path emits nothing.
		/// </summary>
		private void HandleEndPath(PdfGraphicsState cg)
		{
			if (dataInstance.Count == 0)
			{
				return;
			}

			PdfPathVisualObject pdfPathVisualObject = null;

			if (this.visualObjects.Count > 0)
			{
				// When the last emitted object is a clipping path, as in W n, the path already
				// became the clip, so it is discarded rather than emitted twice.
				pdfPathVisualObject = this.visualObjects[this.visualObjects.Count - 1] as PdfPathVisualObject;

				if (pdfPathVisualObject != null)
				{
					if (pdfPathVisualObject.IsClippingPath)
					{
						dataInstance = new List<PdfPathItem>();
						return;
					}
				}
			}

			// Otherwise the path is emitted with neither pen nor brush, so later code still sees
			// it, and the pending list is reset.
			List<PdfPathItem> pdfPathItems = TransformPathItems(cg);
			pdfPathVisualObject = new PdfPathVisualObject(contentStreamContainer);
			pdfPathVisualObject.PathItems = new PdfPathItemCollection(pdfPathItems);
			pdfPathVisualObject.CTM = new PdfMatrix(cg.CTM);
			pdfPathVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
			pdfPathVisualObject.GraphicsState.ClippingPath = cg.ListDialog;
			pdfPathVisualObject.GraphicsState.FillAlpha = cg.FillAlpha;
			pdfPathVisualObject.GraphicsState.StrokeAlpha = cg.StrokeAlpha;
			pdfPathVisualObject.GraphicsState.FillOverprint = cg.FillOverprint;
			pdfPathVisualObject.GraphicsState.StrokeOverprint = cg.StrokeOverprint;
			pdfPathVisualObject.GraphicsState.OverprintMode = cg.OverprintMode;
			pdfPathVisualObject.GraphicsState.SortQueue = cg.CleanConfig;
			pdfPathVisualObject.MarkedContentIdentifier = markedContentIdentifier;
			pdfPathVisualObject.OptionalContentGroup = this.ReplaceRegistry;

			this.visualObjects.Add(pdfPathVisualObject);
			dataInstance = new List<PdfPathItem>();
		}
	}
}
