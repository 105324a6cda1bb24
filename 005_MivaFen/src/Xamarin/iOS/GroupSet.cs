/*
 * Turns a PDF content stream into a flat list of visual objects: paths, images, shadings, text
 * fragments and form XObjects. The base parser calls HandleOperator once per operator, and each
 * call reads the top of the inherited graphics-state stack. State operators update that entry;
 * painting operators copy its current values into a new object appended to visualObjects. Path
 * segments build up in currentPath as given and are mapped through the CTM only when a paint, clip
 * or end-path operator emits them. Text operators are forwarded to a FormFactory instance, and
 * form XObjects are parsed by a child GroupSet whose objects are either wrapped or copied into
 * this one, while marked-content and optional-content nesting is tracked and stamped on each
 * object this class creates.
 */
namespace MivaFen.Xamarin.iOS
{
	/// <summary>
	/// Uses context, graphicsState, contentStreamContainer, workBuffer and cancelDisposed, which
	/// are not declared here and come from PdfContentParser. One instance handles one stream, and
	/// its output is read through InsertPage once parsing has finished.
	/// </summary>
	class GroupSet : MivaFen.Content.PdfContentParser
	{
		/// <summary>
		/// Holds the optional-content group in force at each marked-content nesting level. The
		/// constructor pushes the inherited group, which may be null; BeginMarkedContent and
		/// BeginMarkedContentPropertyList push; EndMarkedContent pops; ToggleSolution reads the
		/// top.
		/// </summary>
		private System.Collections.Generic.Stack<MivaFen.Graphics.OptionalContent.PdfOptionalContentBase> optionalContentStack;

		/// <summary>
		/// Receives the property-list and text operators. The text fragments it collects in
		/// AllocateConfig are turned into text objects after each show-text operator.
		/// </summary>
		private FormFactory textParser;

		/// <summary>
		/// Segments of the path under construction, kept in the coordinates the operators gave.
		/// TransformCurrentPath maps them through the CTM at paint time, and every emitting method
		/// except AddClippingPath replaces the list afterwards.
		/// </summary>
		private System.Collections.Generic.List<MivaFen.Content.PdfPathItem> currentPath;

		/// <summary>
		/// Output of this parser in content-stream order, returned by InsertPage. A parent GroupSet
		/// reads it after parsing a form XObject.
		/// </summary>
		private System.Collections.Generic.List<MivaFen.Content.PdfVisualObject> visualObjects;

		/// <summary>
		/// Marked-content identifier stamped on emitted objects, with -1 meaning none. Once set, an
		/// inner section does not replace it, and it returns to -1 when markedContentDepth falls to
		/// zero at an EndMarkedContent.
		/// </summary>
		private int markedContentId;

		/// <summary>
		/// Count of open sections since markedContentId was set; it only grows while an identifier
		/// is active, so the matching end can clear the identifier. Example: id -1, depth 0; a
		/// property-list begin with MCID 5 gives id 5, depth 1; BeginMarkedContent gives depth 2;
		/// two ends give depth 1, then 0 with id -1.
		/// </summary>
		private int markedContentDepth;

		/// <summary>
		/// Starts from a fresh PdfGraphicsState with no optional-content group.
		/// </summary>
		internal GroupSet(PdfContentStreamContainer container, int markedContentIdentifier, byte[] buffer) : this(new MivaFen.Graphics.PdfGraphicsState(), container, markedContentIdentifier, null, buffer)
		{
		}

		/// <summary>
		/// Used directly for form XObjects so that a child starts from the parent's state,
		/// identifier and group. An identifier other than -1 starts at depth 1, so the child's ends
		/// only clear it if they outnumber its begins. The FormFactory is built from the same
		/// container, state, identifier and buffer.
		/// </summary>
		internal GroupSet(MivaFen.Graphics.PdfGraphicsState initialState, PdfContentStreamContainer container, int markedContentIdentifier, MivaFen.Graphics.OptionalContent.PdfOptionalContentBase optionalContent, byte[] buffer) : base(container, initialState, buffer)
		{
			visualObjects = new System.Collections.Generic.List<MivaFen.Content.PdfVisualObject>();
			textParser = new FormFactory(container, initialState, markedContentIdentifier, buffer);
			currentPath = new System.Collections.Generic.List<MivaFen.Content.PdfPathItem>();
			markedContentId = markedContentIdentifier;
			markedContentDepth = (markedContentIdentifier != -1) ? 1 : 0;
			optionalContentStack = new System.Collections.Generic.Stack<MivaFen.Graphics.OptionalContent.PdfOptionalContentBase>();
			// The inherited group sits at the bottom, so ToggleSolution returns it until a begin
			// pushes another. An unmatched end can pop it, after which ToggleSolution returns
			// null.
			optionalContentStack.Push(optionalContent);
		}

		/// <summary>
		/// Returns the top of optionalContentStack, or null when the stack is empty. It is read at
		/// emission time, so each object records the group in force when it was painted.
		/// </summary>
		internal MivaFen.Graphics.OptionalContent.PdfOptionalContentBase ToggleSolution
		{
			get
			{
				MivaFen.Graphics.OptionalContent.PdfOptionalContentBase current = null;
				if (optionalContentStack.Count > 0)
				{
					current = optionalContentStack.Peek();
				}
				return current;
			}
		}

		/// <summary>
		/// Returns the list field itself rather than a copy; the form-XObject branch reads it from
		/// the child parser.
		/// </summary>
		internal System.Collections.Generic.List<MivaFen.Content.PdfVisualObject> InsertPage
		{
			get
			{
				return visualObjects;
			}
		}

		/// <summary>
		/// Dispatches one operator through a chain of comparisons. Most branches return once
		/// handled. Some fall through to the end with nothing more done: SetGraphicsState, an end
		/// with an empty group stack, SetStrokeColorN or SetFillColorN without a pattern,
		/// SetShading with no resolvable shading, and XObjects that emit nothing.
		/// </summary>
		public override void HandleOperator(MivaFen.Graphics.Operators.PdfContentStreamOperatorType op, double[] doubleOperands, System.Collections.Generic.List<MivaFen.Core.Cos.PdfCosObject> objectOperands, System.Collections.Generic.HashSet<MivaFen.Core.Cos.PdfCosDictionary> ancestors)
		{
			// The context is cast to StubTable on every call and handed to textParser, so both
			// parsers resolve resources against the same context.
			StubTable parseContext = context as StubTable;
			textParser.Context = parseContext;
			// state is the top entry of graphicsState, so property assignments below change that
			// stack entry directly. Only the form-XObject branch rebinds the local variable.
			MivaFen.Graphics.PdfGraphicsState state = graphicsState.Peek();
			// Property-list begin: decides whether the section selects an optional-content group,
			// adopts its MCID if none is active, pushes the group and forwards the operator to
			// textParser.
			if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
			{
				bool isOptionalContent = false;
				// Defaults to the group already in force, so a section that names no group
				// inherits the enclosing one.
				MivaFen.Graphics.OptionalContent.PdfOptionalContentBase optionalContent = ToggleSolution;
				if (objectOperands.Count > 0)
				{
					MivaFen.Core.Cos.PdfCosName tag = objectOperands[0] as MivaFen.Core.Cos.PdfCosName;
					// The first operand is the tag. Only a name equal to the resolved string marks
					// the section as optional content.
					isOptionalContent = tag != null && tag.Value == SelectionResolver.NavigateProcess(455170);
				}
				if (objectOperands.Count > 1)
				{
					MivaFen.Core.Cos.PdfCosDictionary properties = objectOperands[1] as MivaFen.Core.Cos.PdfCosDictionary;
					MivaFen.Core.Cos.PdfCosName propertiesName;
					if (properties != null)
					{
						// The MCID comes only from an inline property dictionary, with -1 as the
						// fallback when the key is absent. An outer identifier wins, so nested
						// sections keep the outermost MCID.
						int mcid = properties.ListActivator(MivaFen.Core.PdfNames.MCID, -1);
						if (mcid != -1 && markedContentId == -1)
						{
							markedContentId = mcid;
						}
					}
					// A named properties operand is looked up through the container only when the
					// tag matched. A dictionary operand never changes the group.
					propertiesName = objectOperands[1] as MivaFen.Core.Cos.PdfCosName;
					if (propertiesName != null & isOptionalContent)
					{
						string groupName = propertiesName.Value;
						optionalContent = contentStreamContainer.CheckToolbar(groupName);
					}
				}
				// Depth counts only while an identifier is set. A section with no MCID outside any
				// marked section leaves depth at 0, so its end finds nothing to clear.
				if (markedContentId != -1)
				{
					markedContentDepth++;
				}
				// Pushed even when unchanged, keeping one stack entry per open section for the
				// matching end to pop.
				optionalContentStack.Push(optionalContent);
				// CopyVector(state) comes before every operator forwarded to textParser, here and
				// in the text branches.
				textParser.CopyVector(state);
				textParser.HandleOperator(op, doubleOperands, objectOperands, ancestors);
				return;
			}
			// A plain begin never carries an MCID. It only deepens an active section and repeats
			// the current group on the stack.
			if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.BeginMarkedContent)
			{
				if (markedContentDepth > 0)
				{
					markedContentDepth++;
				}
				optionalContentStack.Push(ToggleSolution);
				return;
			}
			// Undoes one begin of either kind. Depth stops at zero, and reaching zero clears the
			// identifier.
			if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.EndMarkedContent)
			{
				if (markedContentDepth > 0)
				{
					markedContentDepth--;
				}
				if (markedContentDepth == 0)
				{
					markedContentId = -1;
				}
				// When the stack is already empty, nothing is popped and the method falls through
				// to its end.
				if (optionalContentStack.Count > 0)
				{
					optionalContentStack.Pop();
					return;
				}
			}
			else
			{
				// Pushes a new state initialised from the current one. Later operators then modify
				// this new top entry, and RestoreGraphicsState pops it to return to the saved
				// entry.
				if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SaveGraphicsState)
				{
					MivaFen.Graphics.PdfGraphicsState newState = new MivaFen.Graphics.PdfGraphicsState();
					newState.UpdateFromGraphicsState(state);
					graphicsState.Push(newState);
					return;
				}
				if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.RestoreGraphicsState)
				{
					graphicsState.Pop();
					return;
				}
				if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetGraphicsState)
				{
					// Records the resource name in TestPackage, then looks the name up under
					// ExtGState in the current resources.
					MivaFen.Core.Cos.PdfCosName gsName = objectOperands[0] as MivaFen.Core.Cos.PdfCosName;
					state.TestPackage = gsName.Value;
					MivaFen.Core.Cos.PdfCosDictionary extGState = PdfContentStreamContainer.CheckFunction((context as StubTable).ChangeResource, MivaFen.Core.PdfNames.ExtGState, gsName) as MivaFen.Core.Cos.PdfCosDictionary;
					if (extGState != null)
					{
						state.LineWidth = extGState.GetKeyValueAsNumber(MivaFen.Core.PdfNames.LW, state.LineWidth);
						state.LineCap = (MivaFen.Graphics.PdfLineCap)(int)extGState.GetKeyValueAsNumber(MivaFen.Core.PdfNames.LC, (int)state.LineCap);
						state.LineJoin = (MivaFen.Graphics.PdfLineJoin)(int)extGState.GetKeyValueAsNumber(MivaFen.Core.PdfNames.LJ, (int)state.LineJoin);
						state.MiterLimit = extGState.GetKeyValueAsNumber(MivaFen.Core.PdfNames.ML, state.MiterLimit);
						state.FillAlpha = extGState.GetKeyValueAsNumber(MivaFen.Core.PdfNames.ca, state.FillAlpha);
						state.StrokeAlpha = extGState.GetKeyValueAsNumber(MivaFen.Core.PdfNames.CA, state.StrokeAlpha);
						state.FillOverprint = extGState.GetKeyValueAsBool(MivaFen.Core.PdfNames.op, state.FillOverprint);
						state.StrokeOverprint = extGState.GetKeyValueAsBool(MivaFen.Core.PdfNames.OP, state.StrokeOverprint);
						state.OverprintMode = extGState.ListActivator(MivaFen.Core.PdfNames.OPM, state.OverprintMode);
						// The blend-mode string drops its first character and is parsed
						// case-insensitively into PdfBlendMode. Any exception is caught and
						// BlendMode keeps its value; the resolved default is used when the key is
						// absent.
						try
						{
							string blendMode = extGState.GetKeyValueAsString(MivaFen.Core.PdfNames.BM, SelectionResolver.NavigateProcess(15236));
							state.BlendMode = (MivaFen.Graphics.PdfBlendMode)System.Enum.Parse(typeof(MivaFen.Graphics.PdfBlendMode), blendMode.Substring(1), true);
						}
						catch
						{
						}
					}
				}
				else
				{
					// The CTM and line-style operators go to base-class helpers with the same
					// state entry.
					if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.ConcatenateMatrix)
					{
						HandleConcatenateMatrix(state, doubleOperands);
						return;
					}
					if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetLineWidth)
					{
						HandleSetLineWidth(state, doubleOperands);
						return;
					}
					if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetLineCap)
					{
						HandleSetLineCap(state, doubleOperands);
						return;
					}
					if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetLineJoin)
					{
						HandleSetLineJoin(state, doubleOperands);
						return;
					}
					if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetLineDashPattern)
					{
						HandleSetLineDashPattern(state, doubleOperands, objectOperands);
						return;
					}
					// Coordinates are read from index 1 on and stored untransformed. The CTM is
					// applied when the path is painted.
					if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.MoveTo || op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.LineTo)
					{
						MivaFen.Content.PdfPathItem lineItem = new MivaFen.Content.PdfPathItem((op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.MoveTo) ? MivaFen.Content.PdfPathItemType.MoveTo : MivaFen.Content.PdfPathItemType.LineTo);
						lineItem.Points = new MivaFen.Graphics.PdfPoint[]
						{
							new MivaFen.Graphics.PdfPoint(doubleOperands[1], doubleOperands[2])
						};
						currentPath.Add(lineItem);
						return;
					}
					// Stores three points in operand order.
					if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.CCurveTo)
					{
						MivaFen.Content.PdfPathItem curveItem = new MivaFen.Content.PdfPathItem(MivaFen.Content.PdfPathItemType.CCurveTo);
						curveItem.Points = new MivaFen.Graphics.PdfPoint[]
						{
							new MivaFen.Graphics.PdfPoint(doubleOperands[1], doubleOperands[2]),
							new MivaFen.Graphics.PdfPoint(doubleOperands[3], doubleOperands[4]),
							new MivaFen.Graphics.PdfPoint(doubleOperands[5], doubleOperands[6])
						};
						currentPath.Add(curveItem);
						return;
					}
					// Stores two points; how they are used is left to the PdfPathItemType value.
					if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.VCurveTo || op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.YCurveTo)
					{
						MivaFen.Content.PdfPathItem shortCurveItem = new MivaFen.Content.PdfPathItem((op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.VCurveTo) ? MivaFen.Content.PdfPathItemType.VCurveTo : MivaFen.Content.PdfPathItemType.YCurveTo);
						shortCurveItem.Points = new MivaFen.Graphics.PdfPoint[]
						{
							new MivaFen.Graphics.PdfPoint(doubleOperands[1], doubleOperands[2]),
							new MivaFen.Graphics.PdfPoint(doubleOperands[3], doubleOperands[4])
						};
						currentPath.Add(shortCurveItem);
						return;
					}
					// The rectangle is stored as two opposite corners, the second being origin
					// plus size. Example: operands 10, 20, 30, 40 at indices 1 to 4 give (10, 20)
					// and (40, 60). A negative width or height puts the second corner left of or
					// below the first.
					if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.Rectangle)
					{
						MivaFen.Content.PdfPathItem rectangleItem = new MivaFen.Content.PdfPathItem(MivaFen.Content.PdfPathItemType.Rectangle);
						rectangleItem.Points = new MivaFen.Graphics.PdfPoint[]
						{
							new MivaFen.Graphics.PdfPoint(doubleOperands[1], doubleOperands[2]),
							new MivaFen.Graphics.PdfPoint(doubleOperands[1] + doubleOperands[3], doubleOperands[2] + doubleOperands[4])
						};
						currentPath.Add(rectangleItem);
						return;
					}
					if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.CloseSubpath)
					{
						MivaFen.Content.PdfPathItem closeItem = new MivaFen.Content.PdfPathItem(MivaFen.Content.PdfPathItemType.CloseSubpath);
						currentPath.Add(closeItem);
						return;
					}
					// Painting operators emit the accumulated path. Their closing variants first
					// append a CloseSubpath item.
					if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.Stroke)
					{
						AddStrokePath(state);
						return;
					}
					if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.CloseStroke)
					{
						MivaFen.Content.PdfPathItem closeStrokeItem = new MivaFen.Content.PdfPathItem(MivaFen.Content.PdfPathItemType.CloseSubpath);
						currentPath.Add(closeStrokeItem);
						AddStrokePath(state);
						return;
					}
					// FillNonZero and FillNonZero2 both map to NonZero inside AddFillPath; only
					// FillOddEven yields EvenOdd.
					if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.FillNonZero || op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.FillNonZero2 || op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.FillOddEven)
					{
						AddFillPath(state, op);
						return;
					}
					if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.FillNonZeroStroke || op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.FillEvenOddStroke)
					{
						AddFillStrokePath(state, op);
						return;
					}
					if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.CloseFillNonZeroStroke || op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.CloseFillEvenOddStroke)
					{
						MivaFen.Content.PdfPathItem closeFillStrokeItem = new MivaFen.Content.PdfPathItem(MivaFen.Content.PdfPathItemType.CloseSubpath);
						currentPath.Add(closeFillStrokeItem);
						AddFillStrokePath(state, op);
						return;
					}
					if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.EndPath)
					{
						EndCurrentPath(state);
						return;
					}
					// Emits a clipping object and makes it the state's clip without clearing the
					// path, so the following paint or end-path operator still sees the segments.
					if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetClipNonZero || op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetClipEvenOdd)
					{
						AddClippingPath(state, op);
						return;
					}
					if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.DisplayXObject)
					{
						// The name is resolved under XObject in the current resources. A missing
						// entry, or one that is not a stream, emits nothing.
						MivaFen.Core.Cos.PdfCosName xObjectName = objectOperands[0] as MivaFen.Core.Cos.PdfCosName;
						MivaFen.Core.Cos.PdfCosStream xObjectStream = PdfContentStreamContainer.CheckFunction(parseContext.ChangeResource, MivaFen.Core.PdfNames.XObject, xObjectName) as MivaFen.Core.Cos.PdfCosStream;
						if (xObjectStream != null)
						{
							// Subtype is compared against two resolved strings: one selects the
							// image branch, the other the form branch. A subtype matching neither
							// emits nothing.
							string subtype = xObjectStream.ReplaceContext(SelectionResolver.NavigateProcess(439), "");
							if (subtype == SelectionResolver.NavigateProcess(12840))
							{
								// Pixel data is decoded only when the context's CopyPartition flag
								// is set. Otherwise an empty PdfVisualImage carries just the
								// metadata filled in below.
								MivaFen.Content.PdfVisualImage image = parseContext.CopyPartition ? MivaFen.Imaging.PdfImageDecoder.Decode(xObjectStream, false, true, false, null) : new MivaFen.Content.PdfVisualImage();
								image.CosStream = xObjectStream;
								image.ImageID = xObjectName.Value;
								// Maps the unit square through the CTM to get the image's four
								// page corners, in the order (0,0), (1,0), (1,1), (0,1). Example:
								// a CTM that scales by 200 and 100 and translates by 50, 60 gives
								// (50,60), (250,60), (250,160), (50,160).
								MivaFen.Graphics.PdfPoint[] imageCorners = new MivaFen.Graphics.PdfPoint[]
								{
									new MivaFen.Graphics.PdfPoint(0.0, 0.0),
									new MivaFen.Graphics.PdfPoint(1.0, 0.0),
									new MivaFen.Graphics.PdfPoint(1.0, 1.0),
									new MivaFen.Graphics.PdfPoint(0.0, 1.0)
								};
								state.CTM.TransformPoints(imageCorners);
								image.ImageCorners = imageCorners;
								// A missing Width or Height reads as 0.
								image.Width = xObjectStream.ListActivator(MivaFen.Core.PdfNames.Width, 0);
								image.Height = xObjectStream.ListActivator(MivaFen.Core.PdfNames.Height, 0);
								// DPI is pixels over display size at 72 units per inch, and is
								// skipped when the display size is zero, which avoids dividing by
								// zero. Example: Width 600 over DisplayWidth 144 gives DpiX 300.
								if (image.DisplayWidth != 0.0)
								{
									image.DpiX = (double)image.Width * 72.0 / image.DisplayWidth;
								}
								if (image.DisplayHeight != 0.0)
								{
									image.DpiY = (double)image.Height * 72.0 / image.DisplayHeight;
								}
								image.BitsPerComponent = xObjectStream.ListActivator(MivaFen.Core.PdfNames.BitsPerComponent, 0);
								// ColorSpace is set only when the stream has that entry.
								if (xObjectStream[MivaFen.Core.PdfNames.ColorSpace] != null)
								{
									image.ColorSpace = MivaFen.Graphics.PdfColorSpace.CreateFromCosColorSpace(xObjectStream[MivaFen.Core.PdfNames.ColorSpace]);
								}
								// Every object built in this class copies the same set of fields:
								// a new PdfMatrix from the CTM, the clip from
								// state.PublishToolbox, both alphas, the overprint settings, the
								// TestPackage name, the marked-content identifier and the current
								// group.
								MivaFen.Content.PdfVisualObject imageObject = new MivaFen.Content.PdfImageVisualObject(image, contentStreamContainer);
								imageObject.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
								imageObject.GraphicsState = new MivaFen.Content.PdfVisualObjectGraphicsState();
								imageObject.GraphicsState.ClippingPath = state.PublishToolbox;
								imageObject.GraphicsState.FillAlpha = state.FillAlpha;
								imageObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
								imageObject.GraphicsState.FillOverprint = state.FillOverprint;
								imageObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
								imageObject.GraphicsState.OverprintMode = state.OverprintMode;
								imageObject.GraphicsState.SplitBookmark = state.TestPackage;
								imageObject.MarkedContentIdentifier = markedContentId;
								imageObject.OptionalContentGroup = ToggleSolution;
								visualObjects.Add(imageObject);
								return;
							}
							if (subtype == SelectionResolver.NavigateProcess(14871))
							{
								// Skips a form that is already being parsed further up the chain,
								// which stops a self-referencing form from recursing without end.
								// The set is shared through the recursion, and the entry is
								// removed after parsing so the same form can still appear again in
								// a sibling position.
								if (ancestors.Contains(xObjectStream))
								{
									return;
								}
								ancestors.Add(xObjectStream);
								// A form Matrix is multiplied into the state returned by
								// PdfGraphicsState.Create(state). The rest of this branch uses
								// that rebound state, including the child parser, the BBox corners
								// and the form object's CTM.
								MivaFen.Core.Cos.PdfCosArray matrixArray = xObjectStream[MivaFen.Core.PdfNames.Matrix] as MivaFen.Core.Cos.PdfCosArray;
								if (matrixArray != null)
								{
									MivaFen.Graphics.PdfMatrix formMatrix = new MivaFen.Graphics.PdfMatrix(matrixArray.PublishToolbox());
									state = MivaFen.Graphics.PdfGraphicsState.Create(state);
									state.CTM.Multiply(formMatrix);
								}
								// The child inherits the state, identifier, group and work buffer,
								// but gets its own visual-object list and path.
								GroupSet formParser = new GroupSet(state, new MivaFen.Graphics.PdfFormXObject(xObjectStream), markedContentId, ToggleSolution, workBuffer);
								// While the child parses, the form's Parent points to the caller's
								// resources and the context's resources switch to the form stream.
								// Once ParseContent returns, Parent is cleared and the saved
								// resources are put back.
								xObjectStream[MivaFen.Core.PdfNames.Parent] = parseContext.ChangeResource;
								MivaFen.Core.Cos.PdfCosDictionary savedResources = parseContext.ChangeResource;
								parseContext.ChangeResource = xObjectStream;
								formParser.Context = parseContext;
								formParser.ParseContent(xObjectStream.DecodedStream, true, true, ancestors);
								xObjectStream[MivaFen.Core.PdfNames.Parent] = null;
								parseContext.ChangeResource = savedResources;
								ancestors.Remove(xObjectStream);
								// With DisposeServer set, the child's objects are wrapped in one
								// form object. Otherwise they are appended directly to this list.
								if (parseContext.DisposeServer)
								{
									MivaFen.Graphics.PdfPoint[] formCorners = null;
									double left = 0.0;
									double bottom = 0.0;
									double right = 0.0;
									double top = 0.0;
									// BBox is normalised with Min and Max so reversed corners
									// still work, and the corners are then mapped through the CTM.
									// Example: [100, 50, 0, 0] gives left 0, bottom 0, right 100
									// and top 50, so Width is 100 and Height is 50, both taken
									// from the untransformed box. Without a BBox the corners stay
									// null and both sizes are 0.
									MivaFen.Core.Cos.PdfCosArray bboxArray = xObjectStream[MivaFen.Core.PdfNames.BBox] as MivaFen.Core.Cos.PdfCosArray;
									if (bboxArray != null)
									{
										double[] bbox = bboxArray.PublishToolbox();
										left = System.Math.Min(bbox[0], bbox[2]);
										bottom = System.Math.Min(bbox[1], bbox[3]);
										right = System.Math.Max(bbox[0], bbox[2]);
										top = System.Math.Max(bbox[1], bbox[3]);
										formCorners = new MivaFen.Graphics.PdfPoint[]
										{
											new MivaFen.Graphics.PdfPoint(left, bottom),
											new MivaFen.Graphics.PdfPoint(right, bottom),
											new MivaFen.Graphics.PdfPoint(right, top),
											new MivaFen.Graphics.PdfPoint(left, top)
										};
										state.CTM.TransformPoints(formCorners);
									}
									// Copies the references into a new list, so the form object's
									// collection is separate from the child's list.
									System.Collections.Generic.List<MivaFen.Content.PdfVisualObject> formObjects = new System.Collections.Generic.List<MivaFen.Content.PdfVisualObject>();
									for (int objectIndex = 0; objectIndex < formParser.InsertPage.Count; objectIndex++)
									{
										formObjects.Add(formParser.InsertPage[objectIndex]);
									}
									MivaFen.Content.PdfFormXObjectVisualObject formObject = new MivaFen.Content.PdfFormXObjectVisualObject(contentStreamContainer);
									formObject.FormXObjectID = xObjectName.Value;
									formObject.VisualObjects = new MivaFen.Content.PdfVisualObjectCollection(formObjects);
									formObject.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
									formObject.GraphicsState = new MivaFen.Content.PdfVisualObjectGraphicsState();
									formObject.GraphicsState.FillAlpha = state.FillAlpha;
									formObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
									formObject.GraphicsState.ClippingPath = state.PublishToolbox;
									formObject.GraphicsState.FillOverprint = state.FillOverprint;
									formObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
									formObject.GraphicsState.OverprintMode = state.OverprintMode;
									formObject.GraphicsState.SplitBookmark = state.TestPackage;
									formObject.FormXObjectCorners = formCorners;
									formObject.Width = right - left;
									formObject.Height = top - bottom;
									// A Group dictionary, when present, becomes the form's
									// TransparencyGroup.
									MivaFen.Core.Cos.PdfCosDictionary groupDictionary = xObjectStream[MivaFen.Core.PdfNames.Group] as MivaFen.Core.Cos.PdfCosDictionary;
									if (groupDictionary != null)
									{
										formObject.TransparencyGroup = MivaFen.Graphics.PdfGroupXObject.DisconnectForm(groupDictionary);
									}
									formObject.MarkedContentIdentifier = markedContentId;
									formObject.OptionalContentGroup = ToggleSolution;
									visualObjects.Add(formObject);
									return;
								}
								// In the flattened case the child's objects keep the CTM, clip,
								// identifier and group they were given inside the child parser.
								int childIndex = 0;
								while (childIndex < formParser.InsertPage.Count)
								{
									visualObjects.Add(formParser.InsertPage[childIndex]);
									childIndex++;
								}
								return;
							}
						}
					}
					else
					{
						// The inline-image dictionary is read from the work buffer by
						// cancelDisposed. The image has no resource name, so ImageID is null.
						if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.BeginImage)
						{
							MivaFen.Core.Cos.PdfCosDictionary inlineImageDictionary = cancelDisposed.SplitBookmark(workBuffer, 0L, 0);
							MivaFen.Content.PdfVisualImage inlineImage = new MivaFen.Content.PdfVisualImage();
							inlineImage.ImageID = null;
							MivaFen.Graphics.PdfPoint[] inlineCorners = new MivaFen.Graphics.PdfPoint[]
							{
								new MivaFen.Graphics.PdfPoint(0.0, 0.0),
								new MivaFen.Graphics.PdfPoint(1.0, 0.0),
								new MivaFen.Graphics.PdfPoint(1.0, 1.0),
								new MivaFen.Graphics.PdfPoint(0.0, 1.0)
							};
							state.CTM.TransformPoints(inlineCorners);
							inlineImage.ImageCorners = inlineCorners;
							// Width and Height each try one key and fall back to a second key when
							// the first yields 0.
							inlineImage.Width = inlineImageDictionary.ListActivator(SelectionResolver.NavigateProcess(25679), 0);
							if (inlineImage.Width == 0)
							{
								inlineImage.Width = inlineImageDictionary.ListActivator(SelectionResolver.NavigateProcess(13143), 0);
							}
							inlineImage.Height = inlineImageDictionary.ListActivator(SelectionResolver.NavigateProcess(25692), 0);
							if (inlineImage.Height == 0)
							{
								inlineImage.Height = inlineImageDictionary.ListActivator(SelectionResolver.NavigateProcess(26430), 0);
							}
							if (inlineImage.DisplayWidth != 0.0)
							{
								inlineImage.DpiX = (double)inlineImage.Width * 72.0 / inlineImage.DisplayWidth;
							}
							if (inlineImage.DisplayHeight != 0.0)
							{
								inlineImage.DpiY = (double)inlineImage.Height * 72.0 / inlineImage.DisplayHeight;
							}
							// Pixel data, colour space and bits per component come from
							// HandleInlineImage, resolved against the current resources and
							// honouring CopyPartition. When it returns null, those fields stay
							// unset.
							MivaFen.Content.PdfVisualImage decodedImage = HandleInlineImage(new PdfContentStreamContainer(parseContext.ChangeResource as MivaFen.Core.Cos.PdfCosDictionaryContainer), inlineImageDictionary, parseContext.CopyPartition, null);
							if (decodedImage != null)
							{
								inlineImage.ImageStream = decodedImage.ImageStream;
								inlineImage.ColorSpace = decodedImage.ColorSpace;
								inlineImage.BitsPerComponent = decodedImage.BitsPerComponent;
							}
							MivaFen.Content.PdfVisualObject inlineImageObject = new MivaFen.Content.PdfImageVisualObject(inlineImage, contentStreamContainer);
							inlineImageObject.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
							inlineImageObject.GraphicsState = new MivaFen.Content.PdfVisualObjectGraphicsState();
							inlineImageObject.GraphicsState.ClippingPath = state.PublishToolbox;
							inlineImageObject.GraphicsState.FillAlpha = state.FillAlpha;
							inlineImageObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
							inlineImageObject.GraphicsState.FillOverprint = state.FillOverprint;
							inlineImageObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
							inlineImageObject.GraphicsState.OverprintMode = state.OverprintMode;
							inlineImageObject.GraphicsState.SplitBookmark = state.TestPackage;
							inlineImageObject.MarkedContentIdentifier = markedContentId;
							inlineImageObject.OptionalContentGroup = ToggleSolution;
							visualObjects.Add(inlineImageObject);
							return;
						}
						// The colour-space operators resolve their names against the current
						// resources through base-class helpers.
						if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetStrokeColorSpace)
						{
							HandleSetStrokeColorSpace(state, parseContext.ChangeResource, objectOperands[0] as MivaFen.Core.Cos.PdfCosName);
							return;
						}
						if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetFillColorSpace)
						{
							HandleSetFillColorSpace(state, parseContext.ChangeResource, objectOperands[0] as MivaFen.Core.Cos.PdfCosName);
							return;
						}
						if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetStrokeColor)
						{
							HandleSetStrokeColor(state, doubleOperands);
							return;
						}
						// The numeric operands are applied first. When a name operand is present
						// and the stroke colour space is Pattern, the named pattern replaces the
						// colour space; otherwise the method falls through to its end.
						if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetStrokeColorN)
						{
							HandleSetStrokeColor(state, doubleOperands);
							if (objectOperands.Count > 0)
							{
								if (state.StrokeColorSpace.Type == MivaFen.Graphics.PdfColorSpaceType.Pattern)
								{
									MivaFen.Graphics.PdfPattern strokePattern = null;
									MivaFen.Core.Cos.PdfCosName strokePatternName = objectOperands[0] as MivaFen.Core.Cos.PdfCosName;
									// An unresolved name leaves strokePattern null, and a
									// PdfPatternColorSpace is still built around it. The name is
									// recorded both in StrokePatternColorID and on the colour
									// space.
									MivaFen.Core.Cos.PdfCosDictionary strokePatternDictionary = PdfContentStreamContainer.CheckFunction((context as StubTable).ChangeResource, MivaFen.Core.PdfNames.Pattern, strokePatternName) as MivaFen.Core.Cos.PdfCosDictionary;
									if (strokePatternDictionary != null)
									{
										strokePattern = MivaFen.Graphics.PdfPattern.ResolveServer(strokePatternDictionary);
									}
									state.StrokePatternColorID = strokePatternName.Value;
									state.StrokeColorSpace = new MivaFen.Graphics.PdfPatternColorSpace(strokePattern);
									state.StrokeColorSpace.ConnectDeployment = strokePatternName.Value;
									return;
								}
							}
						}
						else
						{
							if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetFillColor)
							{
								HandleSetFillColor(state, doubleOperands);
								return;
							}
							// Mirrors the stroke-side branch above for the fill colour, fill
							// pattern ID and fill colour space.
							if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetFillColorN)
							{
								HandleSetFillColor(state, doubleOperands);
								if (objectOperands.Count > 0)
								{
									if (state.FillColorSpace.Type == MivaFen.Graphics.PdfColorSpaceType.Pattern)
									{
										MivaFen.Graphics.PdfPattern fillPattern = null;
										MivaFen.Core.Cos.PdfCosName fillPatternName = objectOperands[0] as MivaFen.Core.Cos.PdfCosName;
										MivaFen.Core.Cos.PdfCosDictionary fillPatternDictionary = PdfContentStreamContainer.CheckFunction((context as StubTable).ChangeResource, MivaFen.Core.PdfNames.Pattern, fillPatternName) as MivaFen.Core.Cos.PdfCosDictionary;
										if (fillPatternDictionary != null)
										{
											fillPattern = MivaFen.Graphics.PdfPattern.ResolveServer(fillPatternDictionary);
										}
										state.FillPatternColorID = fillPatternName.Value;
										state.FillColorSpace = new MivaFen.Graphics.PdfPatternColorSpace(fillPattern);
										state.FillColorSpace.ConnectDeployment = fillPatternName.Value;
										return;
									}
								}
							}
							else
							{
								if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetRgbStroke)
								{
									HandleSetRgbStroke(state, doubleOperands);
									return;
								}
								if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetRgbFill)
								{
									HandleSetRgbFill(state, doubleOperands);
									return;
								}
								if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetCmykStroke)
								{
									HandleSetCmykStroke(state, doubleOperands);
									return;
								}
								if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetCmykFill)
								{
									HandleSetCmykFill(state, doubleOperands);
									return;
								}
								if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetGrayStroke)
								{
									HandleSetGrayStroke(state, doubleOperands);
									return;
								}
								if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetGrayFill)
								{
									HandleSetGrayFill(state, doubleOperands);
									return;
								}
								// Paints a shading over the current clip without any path. A
								// missing name or an unresolved shading emits nothing.
								if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetShading)
								{
									if (objectOperands.Count > 0)
									{
										MivaFen.Core.Cos.PdfCosName shadingName = objectOperands[0] as MivaFen.Core.Cos.PdfCosName;
										MivaFen.Core.Cos.PdfCosDictionaryContainer shadingDictionary = PdfContentStreamContainer.CheckFunction(parseContext.ChangeResource, MivaFen.Core.PdfNames.Shading, shadingName) as MivaFen.Core.Cos.PdfCosDictionaryContainer;
										if (shadingDictionary != null)
										{
											MivaFen.Graphics.PdfShading shading = MivaFen.Graphics.PdfShading.SplitBookmark(shadingDictionary);
											MivaFen.Content.PdfShadingVisualObject shadingObject = new MivaFen.Content.PdfShadingVisualObject(contentStreamContainer);
											shadingObject.Shading = shading;
											shadingObject.ShadingID = shadingName.Value;
											shadingObject.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
											shadingObject.GraphicsState = new MivaFen.Content.PdfVisualObjectGraphicsState();
											shadingObject.GraphicsState.ClippingPath = state.PublishToolbox;
											shadingObject.GraphicsState.FillAlpha = state.FillAlpha;
											shadingObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
											shadingObject.GraphicsState.FillOverprint = state.FillOverprint;
											shadingObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
											shadingObject.GraphicsState.OverprintMode = state.OverprintMode;
											shadingObject.GraphicsState.SplitBookmark = state.TestPackage;
											shadingObject.MarkedContentIdentifier = markedContentId;
											shadingObject.OptionalContentGroup = ToggleSolution;
											visualObjects.Add(shadingObject);
											return;
										}
									}
								}
								else
								{
									// Text-state operators only update the state. No object is
									// emitted until a show-text operator.
									if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.BeginText)
									{
										HandleBeginText(state);
										return;
									}
									if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetTextMatrix)
									{
										HandleSetTextMatrix(state, doubleOperands);
										return;
									}
									if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.MoveTextPosition)
									{
										HandleMoveTextPosition(state, doubleOperands);
										return;
									}
									if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.MoveTextPositionSetLeading)
									{
										HandleMoveTextPositionSetLeading(state, doubleOperands);
										return;
									}
									if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.MoveStartNextTextLine)
									{
										HandleMoveStartNextTextLine(state);
										return;
									}
									if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetCharacterSpacing)
									{
										HandleSetCharacterSpacing(state, doubleOperands);
										return;
									}
									if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetWordSpacing)
									{
										HandleSetWordSpacing(state, doubleOperands);
										return;
									}
									if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetTextHorizontalScaling)
									{
										HandleSetTextHorizontalScaling(state, doubleOperands);
										return;
									}
									if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetTextLeading)
									{
										HandleSetTextLeading(state, doubleOperands);
										return;
									}
									if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetTextRendering)
									{
										HandleSetTextRendering(state, doubleOperands);
										return;
									}
									if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetTextRise)
									{
										HandleSetTextRise(state, doubleOperands);
										return;
									}
									// The font operator is forwarded to textParser only. Emitted
									// text objects later copy FontDictionary and FontDictionaryID
									// from the state.
									if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetTextFontAndSize)
									{
										textParser.CopyVector(state);
										textParser.HandleOperator(op, doubleOperands, objectOperands, ancestors);
										return;
									}
									// textParser appends fragments to AllocateConfig, and each
									// fragment becomes one text object. Each object copies the
									// CTM, text matrix, spacing, leading, rise, rendering mode and
									// font in force at this operator.
									if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.ShowText || op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.ShowText2 || op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.ShowText3 || op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.ShowText4)
									{
										textParser.CopyVector(state);
										textParser.HandleOperator(op, doubleOperands, objectOperands, ancestors);
										int fragmentIndex = 0;
										while (fragmentIndex < textParser.AllocateConfig.Count)
										{
											MivaFen.Content.PdfTextVisualObject textObject = new MivaFen.Content.PdfTextVisualObject(textParser.AllocateConfig[fragmentIndex], contentStreamContainer);
											textObject.RenderingMode = state.TextRenderingMode;
											textObject.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
											textObject.TextMatrix = new MivaFen.Graphics.PdfMatrix(state.Tm);
											textObject.GraphicsState = new MivaFen.Content.PdfVisualObjectGraphicsState();
											textObject.GraphicsState.ClippingPath = state.PublishToolbox;
											textObject.GraphicsState.FillAlpha = state.FillAlpha;
											textObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
											textObject.GraphicsState.FillOverprint = state.FillOverprint;
											textObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
											textObject.GraphicsState.OverprintMode = state.OverprintMode;
											textObject.GraphicsState.SplitBookmark = state.TestPackage;
											textObject.CharacterSpacing = state.CharacterSpacing;
											textObject.WordSpacing = state.WordSpacing;
											textObject.HorizontalScaling = state.HorizontalScaling;
											textObject.TextLeading = state.TextLeading;
											textObject.TextRise = state.TextRise;
											textObject.RemoveCommand = state.FontDictionary;
											textObject.OpenPath = state.FontDictionaryID;
											textObject.MarkedContentIdentifier = markedContentId;
											textObject.OptionalContentGroup = ToggleSolution;
											visualObjects.Add(textObject);
											fragmentIndex++;
										}
										// Clearing the list keeps the next show-text operator from
										// emitting these fragments again.
										textParser.AllocateConfig.Clear();
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Builds the pen from the stroke colour and line width, using a PdfPatternPen when the
		/// stroke colour space is Pattern. Cap, join, dash pattern and dash phase are then copied
		/// from the state.
		/// </summary>
		private void SetPathPen(MivaFen.Graphics.PdfGraphicsState state, MivaFen.Content.PdfPathVisualObject pathObject)
		{
			if (state.StrokeColorSpace.Type == MivaFen.Graphics.PdfColorSpaceType.Pattern)
			{
				pathObject.Pen = new MivaFen.Graphics.PdfPatternPen(state.StrokeColorSpace.FreeAddin(state.StrokeColor) as MivaFen.Graphics.PdfPatternColor, state.LineWidth);
			}
			else
			{
				pathObject.Pen = new MivaFen.Graphics.PdfPen(state.StrokeColorSpace.FreeAddin(state.StrokeColor), state.LineWidth);
			}
			pathObject.Pen.LineCap = state.LineCap;
			pathObject.Pen.LineJoin = state.LineJoin;
			pathObject.Pen.DashPattern = state.DashPattern;
			pathObject.Pen.DashOffset = state.DashPhase;
		}

		/// <summary>
		/// Builds a new list by constructing an item from each stored one and replacing each of its
		/// points with CTM.TransformPoint of that point. Items whose Points is null are added
		/// without transformation.
		/// </summary>
		private System.Collections.Generic.List<MivaFen.Content.PdfPathItem> TransformCurrentPath(MivaFen.Graphics.PdfGraphicsState state)
		{
			System.Collections.Generic.List<MivaFen.Content.PdfPathItem> transformedItems = new System.Collections.Generic.List<MivaFen.Content.PdfPathItem>();
			int itemIndex = 0;
			while (itemIndex < currentPath.Count)
			{
				MivaFen.Content.PdfPathItem item = new MivaFen.Content.PdfPathItem(currentPath[itemIndex]);
				if (item.Points != null)
				{
					int pointIndex = 0;
					while (pointIndex < item.Points.Length)
					{
						// The CTM in force at paint time applies to every segment, including
						// segments added before a later CTM change.
						item.Points[pointIndex] = state.CTM.TransformPoint(item.Points[pointIndex]);
						pointIndex++;
					}
				}
				transformedItems.Add(item);
				itemIndex++;
			}
			return transformedItems;
		}

		/// <summary>
		/// Emits a stroke-only object with a pen and no brush, then starts a new empty path.
		/// </summary>
		private void AddStrokePath(MivaFen.Graphics.PdfGraphicsState state)
		{
			System.Collections.Generic.List<MivaFen.Content.PdfPathItem> pathItems = TransformCurrentPath(state);
			MivaFen.Content.PdfPathVisualObject pathObject = new MivaFen.Content.PdfPathVisualObject(contentStreamContainer);
			pathObject.PathItems = new MivaFen.Content.PdfPathItemCollection(pathItems);
			SetPathPen(state, pathObject);
			pathObject.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
			pathObject.GraphicsState = new MivaFen.Content.PdfVisualObjectGraphicsState();
			pathObject.GraphicsState.ClippingPath = state.PublishToolbox;
			pathObject.GraphicsState.FillAlpha = state.FillAlpha;
			pathObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
			pathObject.GraphicsState.FillOverprint = state.FillOverprint;
			pathObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
			pathObject.GraphicsState.OverprintMode = state.OverprintMode;
			pathObject.GraphicsState.SplitBookmark = state.TestPackage;
			pathObject.MarkedContentIdentifier = markedContentId;
			pathObject.OptionalContentGroup = ToggleSolution;
			visualObjects.Add(pathObject);
			currentPath = new System.Collections.Generic.List<MivaFen.Content.PdfPathItem>();
		}

		/// <summary>
		/// Emits a fill-only object. The brush is a PdfPatternBrush when the fill colour space is
		/// Pattern, and a PdfBrush otherwise.
		/// </summary>
		private void AddFillPath(MivaFen.Graphics.PdfGraphicsState state, MivaFen.Graphics.Operators.PdfContentStreamOperatorType operatorType)
		{
			System.Collections.Generic.List<MivaFen.Content.PdfPathItem> pathItems = TransformCurrentPath(state);
			MivaFen.Content.PdfPathVisualObject pathObject = new MivaFen.Content.PdfPathVisualObject(contentStreamContainer);
			pathObject.PathItems = new MivaFen.Content.PdfPathItemCollection(pathItems);
			pathObject.FillMode = ((operatorType == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.FillOddEven) ? MivaFen.Graphics.PdfFillMode.EvenOdd : MivaFen.Graphics.PdfFillMode.NonZero);
			if (state.FillColorSpace.Type == MivaFen.Graphics.PdfColorSpaceType.Pattern)
			{
				pathObject.Brush = new MivaFen.Graphics.PdfPatternBrush(state.FillColorSpace.FreeAddin(state.FillColor) as MivaFen.Graphics.PdfPatternColor);
			}
			else
			{
				pathObject.Brush = new MivaFen.Graphics.PdfBrush(state.FillColorSpace.FreeAddin(state.FillColor));
			}
			pathObject.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
			pathObject.GraphicsState = new MivaFen.Content.PdfVisualObjectGraphicsState();
			pathObject.GraphicsState.ClippingPath = state.PublishToolbox;
			pathObject.GraphicsState.FillAlpha = state.FillAlpha;
			pathObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
			pathObject.GraphicsState.FillOverprint = state.FillOverprint;
			pathObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
			pathObject.GraphicsState.OverprintMode = state.OverprintMode;
			pathObject.GraphicsState.SplitBookmark = state.TestPackage;
			pathObject.MarkedContentIdentifier = markedContentId;
			pathObject.OptionalContentGroup = ToggleSolution;
			visualObjects.Add(pathObject);
			currentPath = new System.Collections.Generic.List<MivaFen.Content.PdfPathItem>();
		}

		/// <summary>
		/// Emits one path object that has both a pen and a brush. Only the even-odd variants set
		/// EvenOdd.
		/// </summary>
		private void AddFillStrokePath(MivaFen.Graphics.PdfGraphicsState state, MivaFen.Graphics.Operators.PdfContentStreamOperatorType operatorType)
		{
			// Reached for the fill-and-stroke operators. For the closing forms, HandleOperator has
			// already appended CloseSubpath.
			System.Collections.Generic.List<MivaFen.Content.PdfPathItem> pathItems = TransformCurrentPath(state);
			MivaFen.Content.PdfPathVisualObject pathObject = new MivaFen.Content.PdfPathVisualObject(contentStreamContainer);
			pathObject.PathItems = new MivaFen.Content.PdfPathItemCollection(pathItems);
			pathObject.FillMode = ((operatorType == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.FillEvenOddStroke || operatorType == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.CloseFillEvenOddStroke) ? MivaFen.Graphics.PdfFillMode.EvenOdd : MivaFen.Graphics.PdfFillMode.NonZero);
			SetPathPen(state, pathObject);
			if (state.FillColorSpace.Type == MivaFen.Graphics.PdfColorSpaceType.Pattern)
			{
				pathObject.Brush = new MivaFen.Graphics.PdfPatternBrush(state.FillColorSpace.FreeAddin(state.FillColor) as MivaFen.Graphics.PdfPatternColor);
			}
			else
			{
				pathObject.Brush = new MivaFen.Graphics.PdfBrush(state.FillColorSpace.FreeAddin(state.FillColor));
			}
			pathObject.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
			pathObject.GraphicsState = new MivaFen.Content.PdfVisualObjectGraphicsState();
			pathObject.GraphicsState.ClippingPath = state.PublishToolbox;
			pathObject.GraphicsState.FillAlpha = state.FillAlpha;
			pathObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
			pathObject.GraphicsState.FillOverprint = state.FillOverprint;
			pathObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
			pathObject.GraphicsState.OverprintMode = state.OverprintMode;
			pathObject.GraphicsState.SplitBookmark = state.TestPackage;
			pathObject.MarkedContentIdentifier = markedContentId;
			pathObject.OptionalContentGroup = ToggleSolution;
			visualObjects.Add(pathObject);
			currentPath = new System.Collections.Generic.List<MivaFen.Content.PdfPathItem>();
		}

		/// <summary>
		/// Emits a path marked IsClippingPath with no pen or brush. Its own ClippingPath is the
		/// previous clip; it then becomes state.PublishToolbox, so objects emitted under this state
		/// entry carry it. currentPath is left in place for the next operator.
		/// </summary>
		private void AddClippingPath(MivaFen.Graphics.PdfGraphicsState state, MivaFen.Graphics.Operators.PdfContentStreamOperatorType operatorType)
		{
			System.Collections.Generic.List<MivaFen.Content.PdfPathItem> pathItems = TransformCurrentPath(state);
			MivaFen.Content.PdfPathVisualObject pathObject = new MivaFen.Content.PdfPathVisualObject(contentStreamContainer);
			pathObject.PathItems = new MivaFen.Content.PdfPathItemCollection(pathItems);
			pathObject.FillMode = ((operatorType == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetClipEvenOdd) ? MivaFen.Graphics.PdfFillMode.EvenOdd : MivaFen.Graphics.PdfFillMode.NonZero);
			pathObject.IsClippingPath = true;
			pathObject.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
			pathObject.GraphicsState = new MivaFen.Content.PdfVisualObjectGraphicsState();
			pathObject.GraphicsState.ClippingPath = state.PublishToolbox;
			pathObject.GraphicsState.FillAlpha = state.FillAlpha;
			pathObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
			pathObject.GraphicsState.FillOverprint = state.FillOverprint;
			pathObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
			pathObject.GraphicsState.OverprintMode = state.OverprintMode;
			pathObject.GraphicsState.SplitBookmark = state.TestPackage;
			pathObject.MarkedContentIdentifier = markedContentId;
			pathObject.OptionalContentGroup = ToggleSolution;
			visualObjects.Add(pathObject);
			state.PublishToolbox = pathObject;
		}

		/// <summary>
		/// Does nothing for an empty path. If the last emitted object is a clipping path, as after
		/// a clip followed by end-path, the path is discarded without a second object; otherwise it
		/// is emitted with neither pen nor brush. Example: rectangle, clip, end-path yields one
		/// clipping object, while rectangle then end-path yields one plain path object.
		/// </summary>
		private void EndCurrentPath(MivaFen.Graphics.PdfGraphicsState state)
		{
			if (currentPath.Count == 0)
			{
				return;
			}
			MivaFen.Content.PdfPathVisualObject pathObject = null;
			if (visualObjects.Count > 0)
			{
				pathObject = (visualObjects[visualObjects.Count - 1] as MivaFen.Content.PdfPathVisualObject);
				if (pathObject != null)
				{
					if (pathObject.IsClippingPath)
					{
						currentPath = new System.Collections.Generic.List<MivaFen.Content.PdfPathItem>();
						return;
					}
				}
			}
			System.Collections.Generic.List<MivaFen.Content.PdfPathItem> pathItems = TransformCurrentPath(state);
			pathObject = new MivaFen.Content.PdfPathVisualObject(contentStreamContainer);
			pathObject.PathItems = new MivaFen.Content.PdfPathItemCollection(pathItems);
			pathObject.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
			pathObject.GraphicsState = new MivaFen.Content.PdfVisualObjectGraphicsState();
			pathObject.GraphicsState.ClippingPath = state.PublishToolbox;
			pathObject.GraphicsState.FillAlpha = state.FillAlpha;
			pathObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
			pathObject.GraphicsState.FillOverprint = state.FillOverprint;
			pathObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
			pathObject.GraphicsState.OverprintMode = state.OverprintMode;
			pathObject.GraphicsState.SplitBookmark = state.TestPackage;
			pathObject.MarkedContentIdentifier = markedContentId;
			pathObject.OptionalContentGroup = ToggleSolution;
			visualObjects.Add(pathObject);
			currentPath = new System.Collections.Generic.List<MivaFen.Content.PdfPathItem>();
		}
	}
}
