/*
 * Turns a content stream into an ordered list of visual objects: paths, clips, images, shadings,
 * text runs and, when the loader asks for it, wrapped form XObjects. The base parser calls
 * HandleOperator once per operator. State operators change the graphics state on top of the stack,
 * and path construction operators append untransformed items to a pending list. Painting,
 * clipping, image, shading and text-show operators take a snapshot of the current state into a new
 * object added to the output list. A current MCID with a nesting depth and a stack of optional
 * content entries are stamped on each created object, and form XObjects are parsed by a nested
 * instance that shares the loader context and an ancestor set.
 */
namespace MivaFen.Mono
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using MivaFen;
	using MivaFen.Content;
	using MivaFen.Content.Shadings;
	using MivaFen.Core;
	using MivaFen.Core.Cos;
	using MivaFen.Core.Encryption;
	using MivaFen.Core.Json;
	using MivaFen.Core.Security;
	using MivaFen.FormFilling;
	using MivaFen.Graphics;
	using MivaFen.Graphics.Operators;
	using MivaFen.Graphics.OptionalContent;
	using MivaFen.Imaging;

	/// <summary>
	/// Parses a content stream and collects the visual objects it paints.
	/// </summary>
	class ControlStack : PdfContentParser
	{
		/// <summary>
		/// Stack of optional content entries whose top is the group stamped on new objects. The
		/// constructor seeds it with one entry, BMC and BDC each push one and EMC pops one, so
		/// balanced marked content always leaves the seed at the bottom.
		/// </summary>
		private Stack<PdfOptionalContentBase> currentContainer;

		/// <summary>
		/// Text helper built over the same container, starting state, MCID and work buffer. BDC, Tf
		/// and the text-show operators are forwarded to it, and the runs it collects in ProcessIcon
		/// are turned into text visual objects by this class.
		/// </summary>
		private FormSettings rootMessage;

		/// <summary>
		/// Path item list
		/// </summary>
		private List<PdfPathItem> namesAvailable;

		/// <summary>
		/// Output list in painting order, exposed through EnableMethod. A nested form instance's
		/// list is either wrapped into a single form object or copied entry by entry into its
		/// parent's list.
		/// </summary>
		private List<PdfVisualObject> firstPath;

		/// <summary>
		/// Current marked content identifier.
		/// </summary>
		private int generatorDisposed;

		/// <summary>
		/// Nesting depth of the current marked content sequence.
		/// </summary>
		private int keywordsToken;

		/// <summary>
		/// Initializes a new instance of the <see cref="ControlStack"/> class.
		/// </summary>
		/// <param name="rootPath">Content stream objects container.</param>
		/// <param name="captionCollection">The marked content identifier.</param>
		/// <param name="addressHeader">The work buffer.</param>
		internal ControlStack(PdfContentStreamContainer rootPath, int captionCollection, byte[] addressHeader)
			: this(new PdfGraphicsState(), rootPath, captionCollection, null, addressHeader)
		{

		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ControlStack"/> class.
		/// </summary>
		/// <param name="rootPath">The initial graphics state.</param>
		/// <param name="captionCollection">Content stream objects container.</param>
		/// <param name="addressHeader">The marked content identifier.</param>
		/// <param name="lockHandle">The optional content.</param>
		/// <param name="nextWrapper">The work buffer.</param>
		internal ControlStack(PdfGraphicsState rootPath, PdfContentStreamContainer captionCollection, int addressHeader, PdfOptionalContentBase lockHandle, byte[] nextWrapper)
			: base(captionCollection, rootPath, nextWrapper)
		{
			this.firstPath = new List<PdfVisualObject>();
			// The helper's Context is not set here; HandleOperator reassigns it at the start of
			// every operator.
			this.rootMessage = new FormSettings(captionCollection, rootPath, addressHeader, nextWrapper);
			this.namesAvailable = new List<PdfPathItem>();
			// The MCID is taken from the caller so that objects inside a form keep the identifier
			// that was active where the form was drawn. Depth starts at zero because this stream
			// has opened no marked content sequence yet.
			this.generatorDisposed = addressHeader;
			this.keywordsToken = 0;
			this.currentContainer = new Stack<PdfOptionalContentBase>();
			// The seed entry may be null, in which case CloseRegistry yields null until a BDC with
			// the OC tag pushes a group. Nested form instances pass the parent's current entry
			// here.
			this.currentContainer.Push(lockHandle);
		}

		/// <summary>
		/// Returns the current optional content tag.
		/// </summary>
		internal PdfOptionalContentBase CloseRegistry
		{
			get
			{
				// Null is returned instead of throwing when the stack is empty, which happens once
				// EMC operators outnumber the BMC and BDC operators plus the seed entry.
				PdfOptionalContentBase result = null;
				if (this.currentContainer.Count > 0)
				{
					result = this.currentContainer.Peek();
				}

				return result;
			}
		}

		/// <summary>
		/// Returns the live field rather than a copy, so the caller sees objects added by later
		/// operators.
		/// </summary>
		internal List<PdfVisualObject> EnableMethod
		{
			get
			{
				return this.firstPath;
			}
		}

		/// <summary>
		/// Handles instruction operators presented in the visual object parser.
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			// The context is cast again on every call so the text helper works against the same
			// loader as this parser. Resource lookups below read processor.PrintFile, which a form
			// XObject swaps for the duration of its nested parse.
			ControlLoader processor = this.context as ControlLoader;
			this.rootMessage.Context = processor;

			// The top state is peeked, not popped. The handlers below change it in place, so a
			// change lasts until the Q that pops this state.
			PdfGraphicsState graphicsState = this.graphicsState.Peek();

			// BDC: the tag and the properties operand decide whether the sequence is optional
			// content, whether it supplies an MCID, and which optional content entry is pushed.
			if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
			{
				bool bInsertTeltanex = false;
				PdfOptionalContentBase ctx = this.CloseRegistry;
				if (objectOperands.Count > 0)
				{
					PdfCosName opTag = objectOperands[0] as PdfCosName;
					// Only the OC tag lets a named properties operand become an optional content
					// entry; any other tag still pushes the inherited entry.
					if (opTag != null && opTag.Value == "OC")
					{
						bInsertTeltanex = true;
					}
				}

				if (objectOperands.Count > 1)
				{
					PdfCosDictionary opProperties = objectOperands[1] as PdfCosDictionary;
					if (opProperties != null)
					{
						// An inline properties dictionary may carry an MCID; -1 is returned when
						// the key is absent.
						int treeObserver = opProperties.ExtractSymbol(PdfNames.MCID, -1);
						if (treeObserver != -1)
						{
							// The outer MCID wins: while one is active, an inner sequence's MCID
							// is ignored. Example: BDC with MCID 3 followed by a nested BDC with
							// MCID 8 leaves the identifier at 3.
							if (this.generatorDisposed == -1)
							{
								this.generatorDisposed = treeObserver;
							}
						}
					}

					PdfCosName opPropertiesList = objectOperands[1] as PdfCosName;
					if (opPropertiesList != null && bInsertTeltanex)
					{
						string strPosition = opPropertiesList.Value;
						// With the OC tag, the container turns the properties name into the
						// optional content entry that replaces the inherited one on the push
						// below.
						ctx = this.contentStreamContainer.AddTreeNode(strPosition);
					}
				}

				// Depth counts only while an MCID is active, so EMC can tell when the outermost
				// identified sequence closes. Example: MCID -1, a BDC with MCID 5 gives depth 1, a
				// nested BMC raises it to 2, and two EMCs bring it back to 0 and reset the MCID to
				// -1.
				if (this.generatorDisposed != -1)
				{
					this.keywordsToken++;
				}

				// Every BDC pushes exactly one entry, even when it is not optional content, so
				// that the matching EMC pops this entry and not an outer one.
				this.currentContainer.Push(ctx);
				// SplitMenu hands the current state to the text helper before each forwarded
				// operator; the Tf and text-show branches use the same pair of calls.
				this.rootMessage.SplitMenu(graphicsState);
				this.rootMessage.HandleOperator(op, doubleOperands, objectOperands, ancestors);
			}
			else
			{
				if (op == PdfContentStreamOperatorType.BeginMarkedContent)
				{
					// BMC carries no properties, so it never starts an MCID. It deepens the count
					// only inside an identified sequence, so the EMC that closes it does not end
					// the outer sequence early.
					if (this.keywordsToken > 0)
					{
						this.keywordsToken++;
					}

					// Re-pushing the current entry keeps the stack balanced with the coming EMC
					// while leaving the active optional content unchanged.
					this.currentContainer.Push(this.CloseRegistry);
				}
				else
				{
					if (op == PdfContentStreamOperatorType.EndMarkedContent)
					{
						// The guard keeps depth at zero when EMCs are unmatched, so it never goes
						// negative.
						if (this.keywordsToken > 0)
						{
							this.keywordsToken--;
						}

						// At depth zero the MCID is cleared, including one inherited through the
						// constructor. Example: an instance started with MCID 7 and depth 0 loses
						// it at its first EMC. Likewise, a BDC without MCID raises depth to 1, and
						// its EMC leaves -1 for the objects that follow.
						if (this.keywordsToken == 0)
						{
							this.generatorDisposed = -1;
						}

						// The count check stops an unmatched EMC from throwing on an empty stack;
						// the popped entry is not used.
						if (this.currentContainer.Count > 0)
						{
							PdfOptionalContentBase ocDscr = this.currentContainer.Pop();
						}
					}
					else
					{
						if (op == PdfContentStreamOperatorType.SaveGraphicsState)
						{
							// q: a new state filled from the current one via
							// UpdateFromGraphicsState is pushed. Later operators change the pushed
							// state, and Q pops it to return to the one below.
							PdfGraphicsState newGraphicsState = new PdfGraphicsState();
							newGraphicsState.UpdateFromGraphicsState(graphicsState);
							this.graphicsState.Push(newGraphicsState);
						}
						else
						{
							if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
							{
								// Q: the popped state is dropped, and whatever was below it
								// becomes the top for the next operator.
								PdfGraphicsState popGraphicsState = this.graphicsState.Pop();
							}
							else
							{
								if (op == PdfContentStreamOperatorType.SetGraphicsState)
								{
									// gs: the resource name is stored on the state before the
									// lookup, so objects record which ExtGState was named even
									// when the dictionary is not found.
									PdfCosName dictname = objectOperands[0] as PdfCosName;
									graphicsState.UncheckReference = dictname.Value;
									PdfCosDictionary gsDictionary = PdfContentStreamContainer.CloneDomain((this.context as ControlLoader).PrintFile, PdfNames.ExtGState, dictname) as PdfCosDictionary;
									if (gsDictionary != null)
									{
										// Each key falls back to the state's current value, so an
										// ExtGState that omits a key leaves that setting
										// unchanged. The ca and op keys set fill alpha and fill
										// overprint; CA and OP set the stroke ones.
										graphicsState.LineWidth = gsDictionary.GetKeyValueAsNumber(PdfNames.LW, graphicsState.LineWidth);
										graphicsState.LineCap = (PdfLineCap)gsDictionary.GetKeyValueAsNumber(PdfNames.LC, (int)graphicsState.LineCap);
										graphicsState.LineJoin = (PdfLineJoin)gsDictionary.GetKeyValueAsNumber(PdfNames.LJ, (int)graphicsState.LineJoin);
										graphicsState.MiterLimit = gsDictionary.GetKeyValueAsNumber(PdfNames.ML, graphicsState.MiterLimit);
										graphicsState.FillAlpha = gsDictionary.GetKeyValueAsNumber(PdfNames.ca, graphicsState.FillAlpha);
										graphicsState.StrokeAlpha = gsDictionary.GetKeyValueAsNumber(PdfNames.CA, graphicsState.StrokeAlpha);
										graphicsState.FillOverprint = gsDictionary.GetKeyValueAsBool(PdfNames.op, graphicsState.FillOverprint);
										graphicsState.StrokeOverprint = gsDictionary.GetKeyValueAsBool(PdfNames.OP, graphicsState.StrokeOverprint);
										graphicsState.OverprintMode = gsDictionary.ExtractSymbol(PdfNames.OPM, graphicsState.OverprintMode);

										try
										{
											// BM defaults to /Normal. Substring(1) drops the
											// leading slash and the parse ignores case, so
											// /Multiply maps to a Multiply member. Any failure is
											// swallowed by the empty catch, leaving the previous
											// blend mode in place.
											string bmName = gsDictionary.GetKeyValueAsString(PdfNames.BM, "/Normal");
											graphicsState.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), bmName.Substring(1), true);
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
										// cm and the line style operators go to inherited handlers
										// that update the top state in place.
										this.HandleConcatenateMatrix(graphicsState, doubleOperands);
									}
									else
									{
										if (op == PdfContentStreamOperatorType.SetLineWidth)
										{
											this.HandleSetLineWidth(graphicsState, doubleOperands);
										}
										else
										{
											if (op == PdfContentStreamOperatorType.SetLineCap)
											{
												this.HandleSetLineCap(graphicsState, doubleOperands);
											}
											else
											{
												if (op == PdfContentStreamOperatorType.SetLineJoin)
												{
													this.HandleSetLineJoin(graphicsState, doubleOperands);
												}
												else
												{
													if (op == PdfContentStreamOperatorType.SetLineDashPattern)
													{
														this.HandleSetLineDashPattern(graphicsState, doubleOperands, objectOperands);
													}
													else
													{
														// Path construction: points are stored exactly as
														// given and transformed by the CTM only when the
														// path is painted, so a cm between construction and
														// painting affects the whole path. Operands are read
														// from index 1 onward.
														if (op == PdfContentStreamOperatorType.MoveTo || op == PdfContentStreamOperatorType.LineTo)
														{
															// MoveTo and LineTo share this branch and differ
															// only in the item type.
															PdfPathItem pathItem = new PdfPathItem(op == PdfContentStreamOperatorType.MoveTo ? PdfPathItemType.MoveTo : PdfPathItemType.LineTo);
															pathItem.Points = new PdfPoint[] { new PdfPoint(doubleOperands[1], doubleOperands[2]) };
															this.namesAvailable.Add(pathItem);
														}
														else
														{
															if (op == PdfContentStreamOperatorType.CCurveTo)
															{
																PdfPathItem pathItem = new PdfPathItem(PdfPathItemType.CCurveTo);
																// c stores its two control points and its end point,
																// taken from six operands in order.
																pathItem.Points = new PdfPoint[] { new PdfPoint(doubleOperands[1], doubleOperands[2]), new PdfPoint(doubleOperands[3], doubleOperands[4]), new PdfPoint(doubleOperands[5], doubleOperands[6]) };
																this.namesAvailable.Add(pathItem);
															}
															else
															{
																if (op == PdfContentStreamOperatorType.VCurveTo || op == PdfContentStreamOperatorType.YCurveTo)
																{
																	PdfPathItem pathItem = new PdfPathItem(op == PdfContentStreamOperatorType.VCurveTo ? PdfPathItemType.VCurveTo : PdfPathItemType.YCurveTo);
																	// v and y store only two points; the item type tells
																	// them apart.
																	pathItem.Points = new PdfPoint[] { new PdfPoint(doubleOperands[1], doubleOperands[2]), new PdfPoint(doubleOperands[3], doubleOperands[4]) };
																	this.namesAvailable.Add(pathItem);
																}
																else
																{
																	if (op == PdfContentStreamOperatorType.Rectangle)
																	{
																		PdfPathItem pathItem = new PdfPathItem(PdfPathItemType.Rectangle);
																		// re is stored as two opposite corners rather than
																		// four points. Example: operands 10, 20, 30, 40 give
																		// the points (10, 20) and (40, 60).
																		pathItem.Points = new PdfPoint[] { new PdfPoint(doubleOperands[1], doubleOperands[2]), new PdfPoint(doubleOperands[1] + doubleOperands[3], doubleOperands[2] + doubleOperands[4]) };
																		this.namesAvailable.Add(pathItem);
																	}
																	else
																	{
																		if (op == PdfContentStreamOperatorType.CloseSubpath)
																		{
																			// h adds an item without assigning points;
																			// SplitPlugin passes items with null points through
																			// unchanged.
																			PdfPathItem pathItem = new PdfPathItem(PdfPathItemType.CloseSubpath);
																			this.namesAvailable.Add(pathItem);
																		}
																		else
																		{
																			if (op == PdfContentStreamOperatorType.Stroke)
																			{
																				// S: builds a stroked path object from the pending
																				// items and empties the list.
																				this.HideSolution(graphicsState);
																			}
																			else
																			{
																				if (op == PdfContentStreamOperatorType.CloseStroke)
																				{
																					// s appends the same close item that h would before
																					// stroking.
																					PdfPathItem pathItem = new PdfPathItem(PdfPathItemType.CloseSubpath);
																					this.namesAvailable.Add(pathItem);
																					this.HideSolution(graphicsState);
																				}
																				else
																				{
																					// The three fill operators share one handler, which
																					// chooses the fill rule from the operator.
																					if (op == PdfContentStreamOperatorType.FillNonZero || op == PdfContentStreamOperatorType.FillNonZero2 || op == PdfContentStreamOperatorType.FillOddEven)
																					{
																						this.PublishWindow(graphicsState, op);
																					}
																					else
																					{
																						// B and B* produce one object that carries both a
																						// brush and a pen.
																						if (op == PdfContentStreamOperatorType.FillNonZeroStroke || op == PdfContentStreamOperatorType.FillEvenOddStroke)
																						{
																							this.NavigateDisk(graphicsState, op);
																						}
																						else
																						{
																							if (op == PdfContentStreamOperatorType.CloseFillNonZeroStroke || op == PdfContentStreamOperatorType.CloseFillEvenOddStroke)
																							{
																								// b and b* close the subpath first, then fill and
																								// stroke like B and B*.
																								PdfPathItem pathItem = new PdfPathItem(PdfPathItemType.CloseSubpath);
																								this.namesAvailable.Add(pathItem);
																								this.NavigateDisk(graphicsState, op);
																							}
																							else
																							{
																								if (op == PdfContentStreamOperatorType.EndPath)
																								{
																									// n normally records an unpainted path, but right
																									// after a clip it only drops the pending items.
																									this.ExtractServer(graphicsState);
																								}
																								else
																								{
																									if (op == PdfContentStreamOperatorType.SetClipNonZero || op == PdfContentStreamOperatorType.SetClipEvenOdd)
																									{
																										// W and W* are acted on when they arrive, before the
																										// painting operator that follows them, and they
																										// leave the pending items in place for that operator
																										// to use.
																										this.UncheckStub(graphicsState, op);
																									}
																									else
																									{
																										if (op == PdfContentStreamOperatorType.DisplayXObject)
																										{
																											// Do: the XObject is looked up by name in the
																											// resources reached from the loader's current
																											// container.
																											PdfCosName formXObjectId = objectOperands[0] as PdfCosName;
																											PdfCosStream xObject = PdfContentStreamContainer.CloneDomain(processor.PrintFile, PdfNames.XObject, formXObjectId) as PdfCosStream;

																											if (xObject != null)
																											{
																												// Subtype is compared with its leading slash. An
																												// XObject without Subtype yields an empty string,
																												// matches neither branch and produces nothing.
																												string xObjectSubType = xObject.FormatFunction(PdfNames.Subtype, string.Empty);

																												if (xObjectSubType == "/Image")
																												{
																													// Image data is decoded only when the loader's
																													// CleanIcon flag is set; otherwise an empty image
																													// object still receives the geometry and dictionary
																													// values below.
																													PdfVisualImage pdfImage = processor.CleanIcon ? PdfImageDecoder.Decode(xObject, false, true, false, null) : new PdfVisualImage();
																													pdfImage.CosStream = xObject;
																													pdfImage.ImageID = formXObjectId.Value;
																													// Image space is the unit square, so transforming
																													// its corners by the CTM gives the image's
																													// placement. Example: a CTM scaling by 200 and 100
																													// and translating by 50, 60 gives (50, 60), (250,
																													// 60), (250, 160), (50, 160).
																													PdfPoint[] pdfImageCorners = new PdfPoint[] { new PdfPoint(0, 0), new PdfPoint(1, 0), new PdfPoint(1, 1), new PdfPoint(0, 1) };
																													graphicsState.CTM.TransformPoints(pdfImageCorners);
																													pdfImage.ImageCorners = pdfImageCorners;
																													pdfImage.Width = xObject.ExtractSymbol(PdfNames.Width, 0);
																													pdfImage.Height = xObject.ExtractSymbol(PdfNames.Height, 0);

																													// DPI is pixels per 72 units of displayed size, and
																													// the zero checks avoid dividing by a zero display
																													// size. Example: 600 pixels shown 144 units wide
																													// gives 600 * 72 / 144 = 300.
																													if (pdfImage.DisplayWidth != 0)
																													{
																														pdfImage.DpiX = pdfImage.Width * 72 / pdfImage.DisplayWidth;
																													}

																													if (pdfImage.DisplayHeight != 0)
																													{
																														pdfImage.DpiY = pdfImage.Height * 72 / pdfImage.DisplayHeight;
																													}

																													pdfImage.BitsPerComponent = xObject.ExtractSymbol(PdfNames.BitsPerComponent, 0);

																													// The colour space is left unset when the dictionary
																													// has no ColorSpace entry.
																													if (xObject[PdfNames.ColorSpace] != null)
																													{
																														pdfImage.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(xObject[PdfNames.ColorSpace]);
																													}

																													PdfVisualObject visualImage = new PdfImageVisualObject(pdfImage, this.contentStreamContainer);
																													// Each object gets a new matrix built from the CTM,
																													// plus the alpha, overprint, clip and ExtGState name
																													// in force now. Later changes to the state therefore
																													// do not alter the values already recorded on the
																													// object.
																													visualImage.CTM = new PdfMatrix(graphicsState.CTM);
																													visualImage.GraphicsState = new PdfVisualObjectGraphicsState();
																													visualImage.GraphicsState.ClippingPath = graphicsState.CloneProject;
																													visualImage.GraphicsState.FillAlpha = graphicsState.FillAlpha;
																													visualImage.GraphicsState.StrokeAlpha = graphicsState.StrokeAlpha;
																													visualImage.GraphicsState.FillOverprint = graphicsState.FillOverprint;
																													visualImage.GraphicsState.StrokeOverprint = graphicsState.StrokeOverprint;
																													visualImage.GraphicsState.OverprintMode = graphicsState.OverprintMode;
																													visualImage.GraphicsState.NavigateImage = graphicsState.UncheckReference;
																													visualImage.MarkedContentIdentifier = this.generatorDisposed;
																													visualImage.OptionalContentGroup = this.CloseRegistry;
																													this.firstPath.Add(visualImage);
																												}
																												else
																												{
																													if (xObjectSubType == "/Form")
																													{
																														// A form already on the ancestor chain is skipped.
																														// This stops a form that draws itself, directly or
																														// through other forms, from recursing without end.
																														if (ancestors.Contains(xObject))
																														{
																															return;
																														}

																														bool bAdded = ancestors.Add(xObject);

																														// The form's Matrix is applied on top of the current
																														// CTM. The local variable is rebound to the state
																														// returned by Create, so the Multiply, the nested
																														// parser and the wrapper below all use that state;
																														// without a Matrix the current state is used as is.
																														PdfCosArray matrixArray = xObject[PdfNames.Matrix] as PdfCosArray;

																														if (matrixArray != null)
																														{
																															PdfMatrix pdfMatrix = new PdfMatrix(matrixArray.ExitPage());
																															graphicsState = PdfGraphicsState.Create(graphicsState);
																															graphicsState.CTM.Multiply(pdfMatrix);
																														}

																														// The nested parser inherits this instance's MCID,
																														// current optional content entry and work buffer, so
																														// objects inside the form are stamped as if they had
																														// been drawn here.
																														ControlStack processorContent = new ControlStack(graphicsState, new PdfFormXObject(xObject), this.generatorDisposed, this.CloseRegistry, this.workBuffer);

																														// During the nested parse the form becomes the
																														// loader's current container, with Parent pointing
																														// at the previous one, so names inside the form
																														// resolve against the form. Both changes are undone
																														// afterwards so that later operators in this stream
																														// resolve against the outer container again.
																														xObject[PdfNames.Parent] = processor.PrintFile;
																														PdfCosDictionaryContainer prevPrintFile = processor.PrintFile;
																														processor.PrintFile = xObject;
																														processorContent.Context = processor;
																														processorContent.ParseContent(xObject.DecodedStream, true, true, ancestors);
																														xObject[PdfNames.Parent] = null;
																														processor.PrintFile = prevPrintFile;
																														// Removing the form after its parse lets sibling
																														// occurrences of the same form be drawn; only forms
																														// still being parsed count as ancestors.
																														ancestors.Remove(xObject);

																														// With PrintQueue set, the form's objects are
																														// wrapped in one form object; otherwise they are
																														// appended to this list in their own order.
																														if (processor.PrintQueue)
																														{
																															PdfPoint[] cornersTrasformed = null;

																															double minX = 0;
																															double minY = 0;
																															double maxX = 0;
																															double maxY = 0;
																															// BBox corners may come in any order, so Min and Max
																															// normalise them before the four corners are
																															// transformed. Example: BBox [100 50 0 0] gives
																															// corners from (0, 0) to (100, 50), Width 100 and
																															// Height 50. Without a BBox the corners stay null
																															// and the size is zero.
																															PdfCosArray formCornersArray = xObject[PdfNames.BBox] as PdfCosArray;
																															if (formCornersArray != null)
																															{
																																double[] formCorners = formCornersArray.ExitPage();

																																minX = Math.Min(formCorners[0], formCorners[2]);
																																minY = Math.Min(formCorners[1], formCorners[3]);
																																maxX = Math.Max(formCorners[0], formCorners[2]);
																																maxY = Math.Max(formCorners[1], formCorners[3]);

																																cornersTrasformed = new PdfPoint[] { new PdfPoint(minX, minY), new PdfPoint(maxX, minY), new PdfPoint(maxX, maxY), new PdfPoint(minX, maxY) };
																																// The corners use the CTM with the form Matrix
																																// applied, while Width and Height below stay in form
																																// space.
																																graphicsState.CTM.TransformPoints(cornersTrasformed);
																															}

																															List<PdfVisualObject> visualElements = new List<PdfVisualObject>();

																															// The child objects are copied into a fresh list
																															// before wrapping, so the wrapper's collection is
																															// separate from the nested parser's list.
																															for (int pathIdx = 0; pathIdx < processorContent.EnableMethod.Count; pathIdx++)
																															{
																																visualElements.Add(processorContent.EnableMethod[pathIdx]);
																															}

																															PdfFormXObjectVisualObject visualForm = new PdfFormXObjectVisualObject(this.contentStreamContainer);

																															visualForm.FormXObjectID = formXObjectId.Value;
																															visualForm.VisualObjects = new PdfVisualObjectCollection(visualElements);
																															visualForm.CTM = new PdfMatrix(graphicsState.CTM);
																															visualForm.GraphicsState = new PdfVisualObjectGraphicsState();
																															visualForm.GraphicsState.FillAlpha = graphicsState.FillAlpha;
																															visualForm.GraphicsState.StrokeAlpha = graphicsState.StrokeAlpha;
																															visualForm.GraphicsState.ClippingPath = graphicsState.CloneProject;
																															visualForm.GraphicsState.FillOverprint = graphicsState.FillOverprint;
																															visualForm.GraphicsState.StrokeOverprint = graphicsState.StrokeOverprint;
																															visualForm.GraphicsState.OverprintMode = graphicsState.OverprintMode;
																															visualForm.GraphicsState.NavigateImage = graphicsState.UncheckReference;

																															visualForm.FormXObjectCorners = cornersTrasformed;
																															visualForm.Width = maxX - minX;
																															visualForm.Height = maxY - minY;

																															// A Group entry is parsed into the transparency
																															// group only when it is present as a dictionary.
																															PdfCosDictionary groupDictionary = xObject[PdfNames.Group] as PdfCosDictionary;

																															if (groupDictionary != null)
																															{
																																visualForm.TransparencyGroup = PdfGroupXObject.FindCommand(groupDictionary);
																															}

																															visualForm.MarkedContentIdentifier = this.generatorDisposed;
																															visualForm.OptionalContentGroup = this.CloseRegistry;
																															this.firstPath.Add(visualForm);
																														}
																														else
																														{
																															for (int j = 0; j < processorContent.EnableMethod.Count; j++)
																															{
																																this.firstPath.Add(processorContent.EnableMethod[j]);
																															}
																														}
																													}
																												}
																											}
																										}
																										else
																										{
																											if (op == PdfContentStreamOperatorType.BeginImage)
																											{
																												// BI: the inline image dictionary is read through
																												// queryList from the work buffer.
																												PdfCosDictionary inlineImageDictionary = this.queryList.NavigateImage(this.workBuffer, 0, 0);
																												PdfVisualImage pdfImage = new PdfVisualImage();
																												// ImageID is null because an inline image has no
																												// XObject resource name.
																												pdfImage.ImageID = null;
																												PdfPoint[] pdfImageCorners = new PdfPoint[] { new PdfPoint(0, 0), new PdfPoint(1, 0), new PdfPoint(1, 1), new PdfPoint(0, 1) };
																												graphicsState.CTM.TransformPoints(pdfImageCorners);
																												pdfImage.ImageCorners = pdfImageCorners;
																												// The abbreviated key is tried first, and the full
																												// key is read only when the short one yields 0.
																												// Example: a dictionary with /Width 64 and no /W
																												// gives a width of 64.
																												pdfImage.Width = inlineImageDictionary.ExtractSymbol("/W", 0);

																												if (pdfImage.Width == 0)
																												{
																													pdfImage.Width = inlineImageDictionary.ExtractSymbol("/Width", 0);
																												}

																												pdfImage.Height = inlineImageDictionary.ExtractSymbol("/H", 0);

																												if (pdfImage.Height == 0)
																												{
																													pdfImage.Height = inlineImageDictionary.ExtractSymbol("/Height", 0);
																												}

																												if (pdfImage.DisplayWidth != 0)
																												{
																													pdfImage.DpiX = pdfImage.Width * 72 / pdfImage.DisplayWidth;
																												}

																												if (pdfImage.DisplayHeight != 0)
																												{
																													pdfImage.DpiY = pdfImage.Height * 72 / pdfImage.DisplayHeight;
																												}

																												// The inherited HandleInlineImage works against a
																												// container over the current resources. When it
																												// returns null, the image keeps only its geometry
																												// and size.
																												PdfVisualImage inlineImage = this.HandleInlineImage(new PdfContentStreamContainer(processor.PrintFile as PdfCosDictionaryContainer), inlineImageDictionary, processor.CleanIcon, null);
																												if (inlineImage != null)
																												{
																													pdfImage.ImageStream = inlineImage.ImageStream;
																													pdfImage.ColorSpace = inlineImage.ColorSpace;
																													pdfImage.BitsPerComponent = inlineImage.BitsPerComponent;
																												}

																												PdfVisualObject visualImage = new PdfImageVisualObject(pdfImage, this.contentStreamContainer);
																												visualImage.CTM = new PdfMatrix(graphicsState.CTM);
																												visualImage.GraphicsState = new PdfVisualObjectGraphicsState();
																												visualImage.GraphicsState.ClippingPath = graphicsState.CloneProject;
																												visualImage.GraphicsState.FillAlpha = graphicsState.FillAlpha;
																												visualImage.GraphicsState.StrokeAlpha = graphicsState.StrokeAlpha;
																												visualImage.GraphicsState.FillOverprint = graphicsState.FillOverprint;
																												visualImage.GraphicsState.StrokeOverprint = graphicsState.StrokeOverprint;
																												visualImage.GraphicsState.OverprintMode = graphicsState.OverprintMode;
																												visualImage.GraphicsState.NavigateImage = graphicsState.UncheckReference;
																												visualImage.MarkedContentIdentifier = this.generatorDisposed;
																												visualImage.OptionalContentGroup = this.CloseRegistry;
																												this.firstPath.Add(visualImage);
																											}
																											else
																											{
																												if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
																												{
																													// Colour space operators are delegated with the
																													// current container, so named spaces resolve against
																													// the resources in use right now.
																													HandleSetStrokeColorSpace(graphicsState, processor.PrintFile, objectOperands[0] as PdfCosName);
																												}
																												else
																												{
																													if (op == PdfContentStreamOperatorType.SetFillColorSpace)
																													{
																														HandleSetFillColorSpace(graphicsState, processor.PrintFile, objectOperands[0] as PdfCosName);
																													}
																													else
																													{
																														if (op == PdfContentStreamOperatorType.SetStrokeColor)
																														{
																															HandleSetStrokeColor(graphicsState, doubleOperands);
																														}
																														else
																														{
																															if (op == PdfContentStreamOperatorType.SetStrokeColorN)
																															{
																																// SCN first sets the numeric components. A name
																																// operand then matters only when the stroke space is
																																// already Pattern, and it replaces the space with a
																																// pattern space built from that named Pattern
																																// resource.
																																HandleSetStrokeColor(graphicsState, doubleOperands);

																																if (objectOperands.Count > 0)
																																{
																																	if (graphicsState.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
																																	{
																																		PdfPattern pattern = null;
																																		PdfCosName strokePatternName = objectOperands[0] as PdfCosName;
																																		PdfCosDictionary strokePatternDictionary = PdfContentStreamContainer.CloneDomain((this.context as ControlLoader).PrintFile, PdfNames.Pattern, strokePatternName) as PdfCosDictionary;

																																		// A missing Pattern resource leaves pattern null,
																																		// yet the pattern space and its name are still set
																																		// on the state.
																																		if (strokePatternDictionary != null)
																																		{
																																			pattern = PdfPattern.ProcessDrive(strokePatternDictionary);
																																		}

																																		graphicsState.StrokePatternColorID = strokePatternName.Value;

																																		graphicsState.StrokeColorSpace = new PdfPatternColorSpace(pattern);
																																		graphicsState.StrokeColorSpace.InsertTeltanex = strokePatternName.Value;
																																	}
																																}
																															}
																															else
																															{
																																if (op == PdfContentStreamOperatorType.SetFillColor)
																																{
																																	HandleSetFillColor(graphicsState, doubleOperands);
																																}
																																else
																																{
																																	if (op == PdfContentStreamOperatorType.SetFillColorN)
																																	{
																																		// scn mirrors SCN for the fill side, updating
																																		// FillPatternColorID and FillColorSpace instead.
																																		HandleSetFillColor(graphicsState, doubleOperands);

																																		if (objectOperands.Count > 0)
																																		{
																																			if (graphicsState.FillColorSpace.Type == PdfColorSpaceType.Pattern)
																																			{
																																				PdfPattern pattern = null;
																																				PdfCosName fillPatternName = objectOperands[0] as PdfCosName;
																																				PdfCosDictionary fillPatternDictionary = PdfContentStreamContainer.CloneDomain((this.context as ControlLoader).PrintFile, PdfNames.Pattern, fillPatternName) as PdfCosDictionary;

																																				if (fillPatternDictionary != null)
																																				{
																																					pattern = PdfPattern.ProcessDrive(fillPatternDictionary);
																																				}

																																				graphicsState.FillPatternColorID = fillPatternName.Value;

																																				graphicsState.FillColorSpace = new PdfPatternColorSpace(pattern);
																																				graphicsState.FillColorSpace.InsertTeltanex = fillPatternName.Value;
																																			}
																																		}
																																	}
																																	else
																																	{
																																		if (op == PdfContentStreamOperatorType.SetRgbStroke)
																																		{
																																			// The device colour operators set the space and the
																																			// components together through inherited handlers.
																																			this.HandleSetRgbStroke(graphicsState, doubleOperands);
																																		}
																																		else
																																		{
																																			if (op == PdfContentStreamOperatorType.SetRgbFill)
																																			{
																																				this.HandleSetRgbFill(graphicsState, doubleOperands);
																																			}
																																			else
																																			{
																																				if (op == PdfContentStreamOperatorType.SetCmykStroke)
																																				{
																																					this.HandleSetCmykStroke(graphicsState, doubleOperands);
																																				}
																																				else
																																				{
																																					if (op == PdfContentStreamOperatorType.SetCmykFill)
																																					{
																																						this.HandleSetCmykFill(graphicsState, doubleOperands);
																																					}
																																					else
																																					{
																																						if (op == PdfContentStreamOperatorType.SetGrayStroke)
																																						{
																																							this.HandleSetGrayStroke(graphicsState, doubleOperands);
																																						}
																																						else
																																						{
																																							if (op == PdfContentStreamOperatorType.SetGrayFill)
																																							{
																																								this.HandleSetGrayFill(graphicsState, doubleOperands);
																																							}
																																							else
																																							{
																																								if (op == PdfContentStreamOperatorType.SetShading)
																																								{
																																									// sh paints without a path, so the shading object is
																																									// limited only by the current clip. Nothing is
																																									// recorded when the resource lookup returns null.
																																									if (objectOperands.Count > 0)
																																									{
																																										PdfCosName shadingName = objectOperands[0] as PdfCosName;
																																										PdfCosDictionaryContainer shadingDictionary = PdfContentStreamContainer.CloneDomain(processor.PrintFile, PdfNames.Shading, shadingName) as PdfCosDictionaryContainer;

																																										if (shadingDictionary != null)
																																										{
																																											PdfShading shading = PdfShading.NavigateImage(shadingDictionary);
																																											PdfShadingVisualObject pdfShading = new PdfShadingVisualObject(this.contentStreamContainer);
																																											pdfShading.Shading = shading;
																																											pdfShading.ShadingID = shadingName.Value;
																																											pdfShading.CTM = new PdfMatrix(graphicsState.CTM);
																																											pdfShading.GraphicsState = new PdfVisualObjectGraphicsState();
																																											pdfShading.GraphicsState.ClippingPath = graphicsState.CloneProject;
																																											pdfShading.GraphicsState.FillAlpha = graphicsState.FillAlpha;
																																											pdfShading.GraphicsState.StrokeAlpha = graphicsState.StrokeAlpha;
																																											pdfShading.GraphicsState.FillOverprint = graphicsState.FillOverprint;
																																											pdfShading.GraphicsState.StrokeOverprint = graphicsState.StrokeOverprint;
																																											pdfShading.GraphicsState.OverprintMode = graphicsState.OverprintMode;
																																											pdfShading.GraphicsState.NavigateImage = graphicsState.UncheckReference;
																																											pdfShading.MarkedContentIdentifier = this.generatorDisposed;
																																											pdfShading.OptionalContentGroup = this.CloseRegistry;
																																											this.firstPath.Add(pdfShading);
																																										}
																																									}
																																								}
																																								else
																																								{
																																									if (op == PdfContentStreamOperatorType.BeginText)
																																									{
																																										// Text positioning and text state operators only
																																										// update the top state; their values are copied onto
																																										// each text object when text is shown.
																																										this.HandleBeginText(graphicsState);
																																									}
																																									else
																																									{
																																										if (op == PdfContentStreamOperatorType.SetTextMatrix)
																																										{
																																											this.HandleSetTextMatrix(graphicsState, doubleOperands);
																																										}
																																										else
																																										{
																																											if (op == PdfContentStreamOperatorType.MoveTextPosition)
																																											{
																																												this.HandleMoveTextPosition(graphicsState, doubleOperands);
																																											}
																																											else
																																											{
																																												if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
																																												{
																																													this.HandleMoveTextPositionSetLeading(graphicsState, doubleOperands);
																																												}
																																												else
																																												{
																																													if (op == PdfContentStreamOperatorType.MoveStartNextTextLine)
																																													{
																																														this.HandleMoveStartNextTextLine(graphicsState);
																																													}
																																													else
																																													{
																																														if (op == PdfContentStreamOperatorType.SetCharacterSpacing)
																																														{
																																															this.HandleSetCharacterSpacing(graphicsState, doubleOperands);
																																														}
																																														else
																																														{
																																															if (op == PdfContentStreamOperatorType.SetWordSpacing)
																																															{
																																																this.HandleSetWordSpacing(graphicsState, doubleOperands);
																																															}
																																															else
																																															{
																																																if (op == PdfContentStreamOperatorType.SetTextHorizontalScaling)
																																																{
																																																	this.HandleSetTextHorizontalScaling(graphicsState, doubleOperands);
																																																}
																																																else
																																																{
																																																	if (op == PdfContentStreamOperatorType.SetTextLeading)
																																																	{
																																																		this.HandleSetTextLeading(graphicsState, doubleOperands);
																																																	}
																																																	else
																																																	{
																																																		if (op == PdfContentStreamOperatorType.SetTextRendering)
																																																		{
																																																			this.HandleSetTextRendering(graphicsState, doubleOperands);
																																																		}
																																																		else
																																																		{
																																																			if (op == PdfContentStreamOperatorType.SetTextRise)
																																																			{
																																																				this.HandleSetTextRise(graphicsState, doubleOperands);
																																																			}
																																																			else
																																																			{
																																																				if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
																																																				{
																																																					// Tf is forwarded to the text helper rather than
																																																					// handled here. The state's FontDictionary and
																																																					// FontDictionaryID are read later, when text is
																																																					// shown.
																																																					this.rootMessage.SplitMenu(graphicsState);
																																																					this.rootMessage.HandleOperator(op, doubleOperands, objectOperands, ancestors);
																																																				}
																																																				else
																																																				{
																																																					// The four show operators are forwarded. Each run
																																																					// the helper leaves in ProcessIcon becomes one text
																																																					// object carrying the CTM, the text matrix and the
																																																					// text state in force now.
																																																					if (op == PdfContentStreamOperatorType.ShowText || op == PdfContentStreamOperatorType.ShowText2 || op == PdfContentStreamOperatorType.ShowText3 || op == PdfContentStreamOperatorType.ShowText4)
																																																					{
																																																						this.rootMessage.SplitMenu(graphicsState);
																																																						this.rootMessage.HandleOperator(op, doubleOperands, objectOperands, ancestors);

																																																						for (int j = 0; j < this.rootMessage.ProcessIcon.Count; j++)
																																																						{
																																																							PdfTextVisualObject visualObject = new PdfTextVisualObject(this.rootMessage.ProcessIcon[j], this.contentStreamContainer);
																																																							visualObject.RenderingMode = graphicsState.TextRenderingMode;
																																																							visualObject.CTM = new PdfMatrix(graphicsState.CTM);
																																																							visualObject.TextMatrix = new PdfMatrix(graphicsState.Tm);
																																																							visualObject.GraphicsState = new PdfVisualObjectGraphicsState();
																																																							visualObject.GraphicsState.ClippingPath = graphicsState.CloneProject;
																																																							visualObject.GraphicsState.FillAlpha = graphicsState.FillAlpha;
																																																							visualObject.GraphicsState.StrokeAlpha = graphicsState.StrokeAlpha;
																																																							visualObject.GraphicsState.FillOverprint = graphicsState.FillOverprint;
																																																							visualObject.GraphicsState.StrokeOverprint = graphicsState.StrokeOverprint;
																																																							visualObject.GraphicsState.OverprintMode = graphicsState.OverprintMode;
																																																							visualObject.GraphicsState.NavigateImage = graphicsState.UncheckReference;
																																																							visualObject.CharacterSpacing = graphicsState.CharacterSpacing;
																																																							visualObject.WordSpacing = graphicsState.WordSpacing;
																																																							visualObject.HorizontalScaling = graphicsState.HorizontalScaling;
																																																							visualObject.TextLeading = graphicsState.TextLeading;
																																																							visualObject.TextRise = graphicsState.TextRise;
																																																							visualObject.AllocateTreeNode = graphicsState.FontDictionary;
																																																							visualObject.UpdateDirectory = graphicsState.FontDictionaryID;
																																																							visualObject.MarkedContentIdentifier = this.generatorDisposed;
																																																							visualObject.OptionalContentGroup = this.CloseRegistry;

																																																							this.firstPath.Add(visualObject);
																																																						}

																																																						// Clearing the helper's run list stops the same runs
																																																						// from being emitted again at the next show
																																																						// operator.
																																																						this.rootMessage.ProcessIcon.Clear();
																																																					}
																																																				}
																																																			}
																																																		}
																																																	}
																																																}
																																															}
																																														}
																																													}
																																												}
																																											}
																																										}
																																									}
																																								}
																																							}
																																						}
																																					}
																																				}
																																			}
																																		}
																																	}
																																}
																															}
																														}
																													}
																												}
																											}
																										}
																									}
																								}
																							}
																						}
																					}
																				}
																			}
																		}
																	}
																}
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Assigns the stroking pen described by the graphics state to the path visual object.
		/// </summary>
		/// <param name="rootPath">Graphical state.</param>
		/// <param name="captionCollection">The path visual object</param>
		private void ViewPath(PdfGraphicsState rootPath, PdfPathVisualObject captionCollection)
		{
			// A Pattern stroke space needs a pattern pen built from the pattern colour returned by
			// UpdateNetwork; any other space gets a plain pen with the converted colour. Width,
			// cap, join, dash pattern and dash phase are then copied from the state.
			if (rootPath.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
			{
				captionCollection.Pen = new PdfPatternPen((rootPath.StrokeColorSpace.UpdateNetwork(rootPath.StrokeColor) as PdfPatternColor), rootPath.LineWidth);
			}
			else
			{
				captionCollection.Pen = new PdfPen(rootPath.StrokeColorSpace.UpdateNetwork(rootPath.StrokeColor), rootPath.LineWidth);
			}

			captionCollection.Pen.LineCap = rootPath.LineCap;
			captionCollection.Pen.LineJoin = rootPath.LineJoin;
			captionCollection.Pen.DashPattern = rootPath.DashPattern;
			captionCollection.Pen.DashOffset = rootPath.DashPhase;
		}

		/// <summary>
		/// Transforms the current path item list with the CTM.
		/// </summary>
		/// <param name="rootPath">Graphics state with CTM</param>
		/// <returns>A list of transformed PdfPathItem</returns>
		private List<PdfPathItem> SplitPlugin(PdfGraphicsState rootPath)
		{
			// Builds a new list in which each pending item is rebuilt with the PdfPathItem
			// constructor and its points replaced by CTM-transformed ones. Items without points
			// pass through. Example: with a CTM scaling by 2, a stored point (10, 20) becomes (20,
			// 40).
			List<PdfPathItem> result = new List<PdfPathItem>();

			for (int i = 0; i < this.namesAvailable.Count; i++)
			{
				PdfPathItem pItem = new PdfPathItem(this.namesAvailable[i]);

				if (pItem.Points != null)
				{
					for (int j = 0; j < pItem.Points.Length; j++)
					{
						pItem.Points[j] = rootPath.CTM.TransformPoint(pItem.Points[j]);
					}
				}

				result.Add(pItem);
			}

			return result;
		}

		/// <summary>
		/// Process path painting operator "S" - Stroke the path.
		/// </summary>
		private void HideSolution(PdfGraphicsState rootPath)
		{
			// The path is transformed with the CTM in force at S, not the one in force at
			// construction, and only a pen is assigned to the object.
			List<PdfPathItem> transformedPathItems = this.SplitPlugin(rootPath);

			PdfPathVisualObject pathVisualObject = new PdfPathVisualObject(this.contentStreamContainer);
			pathVisualObject.PathItems = new PdfPathItemCollection(transformedPathItems);
			this.ViewPath(rootPath, pathVisualObject);

			pathVisualObject.CTM = new PdfMatrix(rootPath.CTM);
			pathVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
			pathVisualObject.GraphicsState.ClippingPath = rootPath.CloneProject;
			pathVisualObject.GraphicsState.FillAlpha = rootPath.FillAlpha;
			pathVisualObject.GraphicsState.StrokeAlpha = rootPath.StrokeAlpha;
			pathVisualObject.GraphicsState.FillOverprint = rootPath.FillOverprint;
			pathVisualObject.GraphicsState.StrokeOverprint = rootPath.StrokeOverprint;
			pathVisualObject.GraphicsState.OverprintMode = rootPath.OverprintMode;
			pathVisualObject.GraphicsState.NavigateImage = rootPath.UncheckReference;
			pathVisualObject.MarkedContentIdentifier = this.generatorDisposed;
			pathVisualObject.OptionalContentGroup = this.CloseRegistry;
			this.firstPath.Add(pathVisualObject);

			// Resetting the pending list makes the next path start empty; otherwise the next
			// painting operator would repaint these segments.
			this.namesAvailable = new List<PdfPathItem>();
		}

		/// <summary>
		/// Process path painting operator "f","f*","F" - Fill the path
		/// </summary>
		/// <param name="rootPath">Graphics state</param>
		/// <param name="captionCollection">Path painting operator</param>
		private void PublishWindow(PdfGraphicsState rootPath, PdfContentStreamOperatorType captionCollection)
		{
			List<PdfPathItem> transformedPathItems = this.SplitPlugin(rootPath);

			PdfPathVisualObject pathVisualObject = new PdfPathVisualObject(this.contentStreamContainer);
			pathVisualObject.PathItems = new PdfPathItemCollection(transformedPathItems);
			// Only f* selects even-odd; a fill object gets a brush and no pen.
			pathVisualObject.FillMode = captionCollection == PdfContentStreamOperatorType.FillOddEven ? PdfFillMode.EvenOdd : PdfFillMode.Nonzero;

			if (rootPath.FillColorSpace.Type == PdfColorSpaceType.Pattern)
			{
				// A Pattern fill space needs a pattern brush around the converted pattern colour;
				// any other space gets a plain brush.
				pathVisualObject.Brush = new PdfPatternBrush(rootPath.FillColorSpace.UpdateNetwork(rootPath.FillColor) as PdfPatternColor);
			}
			else
			{
				pathVisualObject.Brush = new PdfBrush(rootPath.FillColorSpace.UpdateNetwork(rootPath.FillColor));
			}

			pathVisualObject.CTM = new PdfMatrix(rootPath.CTM);
			pathVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
			pathVisualObject.GraphicsState.ClippingPath = rootPath.CloneProject;
			pathVisualObject.GraphicsState.FillAlpha = rootPath.FillAlpha;
			pathVisualObject.GraphicsState.StrokeAlpha = rootPath.StrokeAlpha;
			pathVisualObject.GraphicsState.FillOverprint = rootPath.FillOverprint;
			pathVisualObject.GraphicsState.StrokeOverprint = rootPath.StrokeOverprint;
			pathVisualObject.GraphicsState.OverprintMode = rootPath.OverprintMode;
			pathVisualObject.GraphicsState.NavigateImage = rootPath.UncheckReference;
			pathVisualObject.MarkedContentIdentifier = this.generatorDisposed;
			pathVisualObject.OptionalContentGroup = this.CloseRegistry;
			this.firstPath.Add(pathVisualObject);

			this.namesAvailable = new List<PdfPathItem>();
		}

		/// <summary>
		/// Process path painting operator operators "B", "B*" - Fill and stroke the path
		/// </summary>
		/// <param name="rootPath">Graphics state</param>
		/// <param name="captionCollection">Path painting operator</param>
		private void NavigateDisk(PdfGraphicsState rootPath, PdfContentStreamOperatorType captionCollection)
		{
			List<PdfPathItem> transformedPathItems = this.SplitPlugin(rootPath);

			PdfPathVisualObject pathVisualObject = new PdfPathVisualObject(this.contentStreamContainer);
			pathVisualObject.PathItems = new PdfPathItemCollection(transformedPathItems);
			// b* is also matched because it reaches this handler after its close item has been
			// added, so both B* and b* select even-odd.
			pathVisualObject.FillMode = (captionCollection == PdfContentStreamOperatorType.FillEvenOddStroke || captionCollection == PdfContentStreamOperatorType.CloseFillEvenOddStroke) ? PdfFillMode.EvenOdd : PdfFillMode.Nonzero;
			this.ViewPath(rootPath, pathVisualObject);

			if (rootPath.FillColorSpace.Type == PdfColorSpaceType.Pattern)
			{
				pathVisualObject.Brush = new PdfPatternBrush(rootPath.FillColorSpace.UpdateNetwork(rootPath.FillColor) as PdfPatternColor);
			}
			else
			{
				pathVisualObject.Brush = new PdfBrush(rootPath.FillColorSpace.UpdateNetwork(rootPath.FillColor));
			}

			pathVisualObject.CTM = new PdfMatrix(rootPath.CTM);
			pathVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
			pathVisualObject.GraphicsState.ClippingPath = rootPath.CloneProject;
			pathVisualObject.GraphicsState.FillAlpha = rootPath.FillAlpha;
			pathVisualObject.GraphicsState.StrokeAlpha = rootPath.StrokeAlpha;
			pathVisualObject.GraphicsState.FillOverprint = rootPath.FillOverprint;
			pathVisualObject.GraphicsState.StrokeOverprint = rootPath.StrokeOverprint;
			pathVisualObject.GraphicsState.OverprintMode = rootPath.OverprintMode;
			pathVisualObject.GraphicsState.NavigateImage = rootPath.UncheckReference;
			pathVisualObject.MarkedContentIdentifier = this.generatorDisposed;
			pathVisualObject.OptionalContentGroup = this.CloseRegistry;
			this.firstPath.Add(pathVisualObject);

			this.namesAvailable = new List<PdfPathItem>();
		}

		/// <summary>
		/// Process path clipping operators "W", "W*" - When followed immediately by path painting operators "n", "f", "f*", "S" or "s"
		/// convert the path to a clipping path and replaces the current clipping path with the intersection of the current clipping path and
		/// the new clipping path.
		/// </summary>
		private void UncheckStub(PdfGraphicsState rootPath, PdfContentStreamOperatorType captionCollection)
		{
			// The clip is added to the output like a path and flagged as clipping, with the
			// operator choosing the fill rule for its interior.
			List<PdfPathItem> transformedPathItems = this.SplitPlugin(rootPath);

			PdfPathVisualObject pathVisualObject = new PdfPathVisualObject(this.contentStreamContainer);
			pathVisualObject.PathItems = new PdfPathItemCollection(transformedPathItems);
			pathVisualObject.FillMode = captionCollection == PdfContentStreamOperatorType.SetClipEvenOdd ? PdfFillMode.EvenOdd : PdfFillMode.Nonzero;
			pathVisualObject.IsClippingPath = true;
			pathVisualObject.CTM = new PdfMatrix(rootPath.CTM);
			pathVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
			// ClippingPath is read before the assignment below, so the new clip object points to
			// the previous clip and clips chain outward.
			pathVisualObject.GraphicsState.ClippingPath = rootPath.CloneProject;
			pathVisualObject.GraphicsState.FillAlpha = rootPath.FillAlpha;
			pathVisualObject.GraphicsState.StrokeAlpha = rootPath.StrokeAlpha;
			pathVisualObject.GraphicsState.FillOverprint = rootPath.FillOverprint;
			pathVisualObject.GraphicsState.StrokeOverprint = rootPath.StrokeOverprint;
			pathVisualObject.GraphicsState.OverprintMode = rootPath.OverprintMode;
			pathVisualObject.GraphicsState.NavigateImage = rootPath.UncheckReference;
			pathVisualObject.MarkedContentIdentifier = this.generatorDisposed;
			pathVisualObject.OptionalContentGroup = this.CloseRegistry;
			this.firstPath.Add(pathVisualObject);

			// Storing the clip on the top state makes every later object under this state carry it
			// until Q pops the state. The pending items are kept for the painting operator that
			// follows W.
			rootPath.CloneProject = pathVisualObject;
		}

		/// <summary>
		/// Process path painting operators "n" - end the path without filling or stroking it (This method is called when a path clipping operator is closed)
		/// </summary>
		private void ExtractServer(PdfGraphicsState rootPath)
		{
			// n with no pending items does nothing.
			if (this.namesAvailable.Count == 0)
			{
				return;
			}

			PdfPathVisualObject lastPathVObj = null;

			if (this.firstPath.Count > 0)
			{
				// When the last collected object is a clip, this n ends a W n pair. The items are
				// already recorded as the clip, so they are only dropped here.
				lastPathVObj = this.firstPath[this.firstPath.Count - 1] as PdfPathVisualObject;
				if (lastPathVObj != null)
				{
					if (lastPathVObj.IsClippingPath)
					{
						this.namesAvailable = new List<PdfPathItem>();
						return;
					}
				}
			}

			// Otherwise the path is kept as an object with neither pen nor brush, so its geometry
			// is still recorded.
			List<PdfPathItem> transformedPathItems = this.SplitPlugin(rootPath);

			lastPathVObj = new PdfPathVisualObject(this.contentStreamContainer);
			lastPathVObj.PathItems = new PdfPathItemCollection(transformedPathItems);
			lastPathVObj.CTM = new PdfMatrix(rootPath.CTM);
			lastPathVObj.GraphicsState = new PdfVisualObjectGraphicsState();
			lastPathVObj.GraphicsState.ClippingPath = rootPath.CloneProject;
			lastPathVObj.GraphicsState.FillAlpha = rootPath.FillAlpha;
			lastPathVObj.GraphicsState.StrokeAlpha = rootPath.StrokeAlpha;
			lastPathVObj.GraphicsState.FillOverprint = rootPath.FillOverprint;
			lastPathVObj.GraphicsState.StrokeOverprint = rootPath.StrokeOverprint;
			lastPathVObj.GraphicsState.OverprintMode = rootPath.OverprintMode;
			lastPathVObj.GraphicsState.NavigateImage = rootPath.UncheckReference;
			lastPathVObj.MarkedContentIdentifier = this.generatorDisposed;
			lastPathVObj.OptionalContentGroup = this.CloseRegistry;
			this.firstPath.Add(lastPathVObj);

			this.namesAvailable = new List<PdfPathItem>();
		}
	}
}
