/*
 * Interprets a PDF page content stream one operator at a time for rendering. It keeps a stack of
 * rendering graphics states, the path being built, a pending clip and an optional-content
 * visibility flag. HandleOperator updates that state and, for painting, clipping, image, shading,
 * form, pattern and text operators, passes the current path or object with the top graphics state
 * to the internal callback fields, which must be assigned before the operators that use them
 * arrive. Helper methods resolve extended graphics states, shadings, fonts and optional-content
 * groups from the container's resources, and lay out text one glyph at a time. Depending on the
 * error handling mode, problems are either added to the shared error list or thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;
using MivaFen.Imaging;

namespace MivaFen.Render.Xamarin.Android
{
	internal partial class ActivitySite : PdfContentParser
	{
		/// <summary>
		/// Value of the constructor's resources argument; it is stamped into every
		/// PdfRenderingError this instance records.
		/// </summary>
		private int rootSyncObject;

		private string filterSet;

		private Dictionary<string, PdfColorSpace> optionsInstance;
		/// <summary>
		/// Font cache keyed by the resource name given to SetFont. It is local to this instance, so
		/// each name is resolved once per interpreter.
		/// </summary>
		private Dictionary<string, object> nameCollection;
		/// <summary>
		/// Font cache keyed by the font dictionary's original object number. The caller supplies
		/// it, so fonts built here are shared with every interpreter given the same dictionary.
		/// </summary>
		private Dictionary<long, object> versionCount;

		/// <summary>
		/// Scratch buffer of 64 values that the font object's ReplaceAssistant and ConnectMenu
		/// fill; glyph layout reads entries 2, 3 and 4.
		/// </summary>
		private double[] childUrl;

		/// <summary>
		/// Pool of spare graphics state objects: PopGraphicsState pushes the popped state here and
		/// RegisterView reuses it, saving an allocation on each push.
		/// </summary>
		private Stack<PdfRenderingGraphicsState> childReason;
		/// <summary>
		/// Marked-content visibility stack, with one entry per open marked-content section, each
		/// holding the combined visibility at that depth.
		/// </summary>
		private Stack<bool> rootQuery;
		/// <summary>
		/// Current visibility. Painting, shading, XObject, inline image and text show operators do
		/// nothing while it is false. It starts true and stays true when optional content is turned
		/// off.
		/// </summary>
		private bool idPosition;
		/// <summary>
		/// Error list shared with the caller; problems are appended here and never removed.
		/// </summary>
		private List<PdfRenderingError> uriLength;

		private bool timerList = false;
		private int colorToken = 0;

		/// <summary>
		/// Optional-content names dictionary; when it is null, OrderPane treats every group as
		/// visible.
		/// </summary>
		private PdfCosDictionary categoryID;
		/// <summary>
		/// Selects which usage decides group visibility; NoOCGroups turns off all marked-content
		/// tracking.
		/// </summary>
		private PdfLayerRenderTarget logDisposed;

		/// <summary>
		/// Path under construction; path operators append to it and every painting operator resets
		/// it.
		/// </summary>
		private ExtensibleGraphicPath windowMap;
		/// <summary>
		/// Pending clip set by the clip operators. It refers to the same object as windowMap and is
		/// applied by lastOptions at the next painting operator or EndPath.
		/// </summary>
		private ExtensibleGraphicPath lockToken;
		/// <summary>
		/// Fill rule recorded together with the pending clip.
		/// </summary>
		private PdfFillMode fontMap;

		/// <summary>
		/// Exposed as ListDomain; the nested constructor seeds it from the parent state's
		/// ClipDepth.
		/// </summary>
		private int activeLine = 0;

		/// <summary>
		/// Passed to every font builder that PrintControl calls, except the Type3-style
		/// AttachControl path.
		/// </summary>
		internal PdfFontSubstitution lastSyncObject;
		/// <summary>
		/// Count of BeginText operators; each one stamps the new value into the state's
		/// CleanControl. The nested constructor continues from the parent state's value.
		/// </summary>
		private int addressSet = 0;

		/// <summary>
		/// Drawing callbacks: previousCancel strokes, nextNames fills with a given rule,
		/// sessionCollection fills and strokes, and lastOptions applies a clip path with its rule.
		/// </summary>
		internal ProcessSet previousCancel;
		internal DatabaseInfo nextNames;
		internal XmlFileLayout sessionCollection;
		internal TreeNodeTree lastOptions;
		
		/// <summary>
		/// Receives the new top state after PushGraphicsState.
		/// </summary>
		internal StreamContext addressID;
		/// <summary>
		/// Receives the state that becomes current after PopGraphicsState.
		/// </summary>
		internal TreeNodeScope firstCategory;
		/// <summary>
		/// Paints the shading built for DrawShading.
		/// </summary>
		internal ToolboxSet timerMap;
		/// <summary>
		/// Receives the state after an ExtGState has updated alpha and soft mask.
		/// </summary>
		internal QueueResolver filterAvailable;		
		/// <summary>
		/// Receives the state after an ExtGState blend mode has parsed successfully.
		/// </summary>
		internal TeltanexLayout managerMap;
		/// <summary>
		/// Draws a decoded image that is not a mask.
		/// </summary>
		internal AspectStack parentWrapper;
		/// <summary>
		/// Draws a decoded image mask.
		/// </summary>
		internal AspectStack previousUserData;		
		/// <summary>
		/// Interprets a form XObject stream, receiving the ancestors set.
		/// </summary>
		internal StubDesigner colorHeader;		
		/// <summary>
		/// Handles a tiling pattern; its third argument is true for stroke and false for fill.
		/// </summary>
		internal ConditionContext firstOutput;		
		/// <summary>
		/// Receives the state once after each text show operand has been laid out.
		/// </summary>
		internal WindowStream parentFont;
		/// <summary>
		/// Decoder context passed to PdfImageDecoder.Decode and HandleInlineImage; it stays null
		/// unless set through ListCommand.
		/// </summary>
		protected PdfImageDecoderContext versionInstance = null;
		/// <summary>
		/// Default mode: page content errors are recorded and then thrown.
		/// </summary>
		private PdfRenderingErrorHandling optionsID = PdfRenderingErrorHandling.IgnorePageContentErrors;
		/// <summary>
		/// ListDomain, DeleteOptions, ListCommand and FindXmlFile expose activeLine, addressSet,
		/// versionInstance and optionsID.
		/// </summary>
		internal int ListDomain { get { return this.activeLine; } set { this.activeLine = value; } }
		internal int DeleteOptions { get { return this.addressSet; } set { this.addressSet = value; } }
		internal PdfImageDecoderContext ListCommand { get { return this.versionInstance; } set { this.versionInstance = value; } }
		internal PdfRenderingErrorHandling FindXmlFile { get { return this.optionsID; } set { this.optionsID = value; } }
		/// <summary>
		/// Returns a state holding win_gs's values. It reuses an object from the childReason pool
		/// when one is free and allocates a new one otherwise.
		/// </summary>
		private PdfRenderingGraphicsState RegisterView(PdfRenderingGraphicsState win_gs)
		{
			PdfRenderingGraphicsState win_ret;

			if (this.childReason.Count == 0) win_ret = new PdfRenderingGraphicsState();
			else win_ret = this.childReason.Pop();

			win_ret.UpdateFromGraphicsState(win_gs);

			return win_ret;
		}

		/// <summary>
		/// Builds a top-level interpreter. The base parser's initial state is replaced by a fresh
		/// PdfRenderingGraphicsState, so every state on the stack is a rendering state; the casts
		/// in HandleOperator rely on this.
		/// </summary>
		internal ActivitySite(
			Dictionary<long, object> operators,
			int resources,
			List<PdfRenderingError> errors,
			byte[] doubleOperands,
			ExtensibleGraphicPath clipPath,
			PdfLayerRenderTarget ocTarget,
			PdfCosDictionary ocNames,
			bool objectOperands,
			int oldContext) : base(null, doubleOperands)
		{
			this.filterSet = Guid.NewGuid().ToString();

			PdfGraphicsState gs1 = this.graphicsState.Pop();
			this.graphicsState.Push(new PdfRenderingGraphicsState());

			// A caller-supplied clip path becomes the working path after FreeXmlFile; otherwise a
			// new empty path is created.
			if (clipPath == null) this.windowMap = new ExtensibleGraphicPath();
			else
			{
				this.windowMap = clipPath;
				this.windowMap.FreeXmlFile();
			}

			this.optionsInstance = new Dictionary<string, PdfColorSpace>();

			this.nameCollection = new Dictionary<string, object>();
			this.versionCount = operators;

			this.childUrl = new double[64];

			this.activeLine = 0;
			this.addressSet = 0;

			this.optionsID = PdfRenderingErrorHandling.IgnorePageContentErrors;

			this.rootSyncObject = resources;
			this.uriLength = errors;
			this.logDisposed = ocTarget;
			this.categoryID = ocNames;
			this.rootQuery = new Stack<bool>();
			this.idPosition = true;
			this.timerList = objectOperands;
			this.childReason = new Stack<PdfRenderingGraphicsState>();
			this.colorToken = oldContext;
		}

		/// <summary>
		/// Builds a nested interpreter that starts from a copy of gs. It takes gs's ClipDepth and
		/// CleanControl so that those counters continue from the parent.
		/// </summary>
		internal ActivitySite(
			PdfRenderingGraphicsState gs,
			Dictionary<long, object> operators,
			int resources,
			List<PdfRenderingError> errors,
			byte[] doubleOperands,
			ExtensibleGraphicPath clipPath,
			PdfLayerRenderTarget ocTarget,
			PdfCosDictionary ocNames,
			bool objectOperands,
			int oldContext) : base(null, gs, doubleOperands)
		{
			// The pool must exist before RegisterView runs below, because RegisterView reads its
			// Count.
			this.childReason = new Stack<PdfRenderingGraphicsState>();
			this.filterSet = Guid.NewGuid().ToString();

			PdfGraphicsState gs1 = this.graphicsState.Pop();
			this.graphicsState.Push(this.RegisterView(gs as PdfRenderingGraphicsState));

			if (clipPath == null) this.windowMap = new ExtensibleGraphicPath();
			else
			{
				this.windowMap = clipPath;
				this.windowMap.FreeXmlFile();
			}

			this.optionsInstance = new Dictionary<string, PdfColorSpace>();

			this.nameCollection = new Dictionary<string, object>();
			this.versionCount = operators;

			this.childUrl = new double[64];

			this.activeLine = gs.ClipDepth;
			this.addressSet = gs.CleanControl;

			this.optionsID = PdfRenderingErrorHandling.IgnorePageContentErrors;

			this.rootSyncObject = resources;
			this.uriLength = errors;
			this.logDisposed = ocTarget;
			this.categoryID = ocNames;
			this.rootQuery = new Stack<bool>();
			this.idPosition = true;
			this.timerList = objectOperands;
			this.colorToken = oldContext;
		}

		/// <summary>
		/// Ends the current path: it drops any pending clip and resets windowMap through
		/// ReduceTreeNode. Every painting operator and EndPath call it, whether or not anything was
		/// drawn.
		/// </summary>
		private void ConnectOutline()
		{
			this.lockToken = null;
			this.windowMap.ReduceTreeNode();
		}

		/// <summary>
		/// Dispatches one parsed operator. Numeric operands are read from index 1 of
		/// doubleOperands, and the validation message reports index 0 as the operand count. Names,
		/// arrays and strings come from objectOperands, and ancestors is passed on to pattern and
		/// form callbacks.
		/// </summary>
		public override void HandleOperator(
			PdfContentStreamOperatorType op,
			double[] doubleOperands,
			List<PdfCosObject> objectOperands,
			HashSet<PdfCosDictionary> ancestors)
		{
			#region Validate operator operands...

			// Invalid operands: the two Throw modes throw at once. Other modes record an
			// InvalidPageContentOperator error; then IgnorePageContentErrors and IgnoreAllErrors
			// throw as well, while the AndContinue modes skip only this operator.
			if (!this.IsValidOperator(op, doubleOperands, objectOperands))
			{
				string win_errMessage = string.Format("Encountered invalid operator = {0}, operand count = {1}, object operand count = {2}", op, doubleOperands[0], objectOperands.Count);

				if (this.optionsID == PdfRenderingErrorHandling.ThrowException || this.optionsID == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw new PdfInvalidPageContentException(win_errMessage);
				}

				PdfRenderingError win_err = new PdfRenderingError(this.rootSyncObject, PdfRenderingErrorType.InvalidPageContentOperator, win_errMessage);
				this.uriLength.Add(win_err);

				if (this.optionsID == PdfRenderingErrorHandling.IgnorePageContentErrors || this.optionsID == PdfRenderingErrorHandling.IgnoreAllErrors)
				{
					throw new PdfInvalidPageContentException(win_err.Message);
				}

				return;
			}

			#endregion Validate operator operands...

			#region implement additional logic with optional content group handling ...

			// Marked-content tracking runs before the main dispatch and only when optional content
			// is on. A tagged section may turn visibility off, an untagged section keeps it, and
			// the end restores it.
			if (op == PdfContentStreamOperatorType.BeginMarkedContent)
			{
				if (this.logDisposed != PdfLayerRenderTarget.NoOCGroups)
				{
					bool win_visible = true;

					// A group is looked up only when the tag is the name OC and the property is a
					// name found in the property resources. Any other operand shape, or a null
					// lookup, counts as visible.
					if (objectOperands.Count > 1)
					{
						if (objectOperands[0] is PdfCosName)
							if ((objectOperands[0] as PdfCosName).Value == "OC") //optional content

								if (objectOperands[1] is PdfCosName)
								{
									PdfCosDictionary win_cosGroup = (this.context as PdfContentStreamContainer).GetPropertyResource(objectOperands[1] as PdfCosName);
									if (win_cosGroup != null) win_visible = this.OrderPane(win_cosGroup, this.logDisposed);
								}
					}

					// What gets pushed is the combined result, so EMC restores the parent's full
					// AND chain.
					rootQuery.Push(win_visible && this.idPosition);
					// Example: an outer hidden group leaves idPosition false, so a visible inner
					// group pushes false and its content stays hidden.
					this.idPosition = win_visible && this.idPosition;
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginMarkedContent2)
			{
				if (this.logDisposed != PdfLayerRenderTarget.NoOCGroups)
				{
					// An untagged section inherits the enclosing visibility and pushes it, so the
					// matching end pops its own entry rather than the parent's.
					bool win_visible = this.rootQuery.Count > 0 ? this.rootQuery.Peek() : true;
					rootQuery.Push(win_visible);
				}
			}
			else if (op == PdfContentStreamOperatorType.EndMarkedContent)
			{
				if (this.logDisposed != PdfLayerRenderTarget.NoOCGroups)
				{
					// An end with an empty stack is tolerated. Visibility returns to the new top
					// entry, or to true at top level. Example: after hidden, visible, end, the top
					// entry is the hidden one, so idPosition becomes false again.
					if (this.rootQuery.Count > 0) { bool win_lastVisible = this.rootQuery.Pop(); }
					this.idPosition = this.rootQuery.Count > 0 ? this.rootQuery.Peek() : true;
				}
			}

			#endregion implement additional logic with optional content group handling ...

			// Pushes a copy of the current state, so later changes apply to the copy and
			// PopGraphicsState can discard them.
			if (op == PdfContentStreamOperatorType.PushGraphicsState || op == PdfContentStreamOperatorType.PushGraphicsState2)
			{
				#region Push current graphics state onto graphics state stack for future restoring (recursion)...
				
				PdfGraphicsState win_gs = this.graphicsState.Peek();
				this.graphicsState.Push(this.RegisterView(win_gs as PdfRenderingGraphicsState));

				this.addressID(this.graphicsState.Peek() as PdfRenderingGraphicsState);

				#endregion Push current graphics state onto graphics state stack for future restoring (recursion)...
			}
			else if (op == PdfContentStreamOperatorType.PopGraphicsState)
			{
				#region Pop previously pushed graphics state off stack...

				#region Reset parameters for clipping...
				
				// A clip recorded by a clip operator but not yet applied is dropped here.
				this.lockToken = null;
				
				#endregion Reset parameters for clipping...

				// The bottom state is never popped.
				if (this.graphicsState.Count > 1)
				{
					// win_gs1 and win_gs are the same object (a Peek followed by a Pop), and it
					// goes back into the pool for RegisterView to reuse.
					PdfGraphicsState win_gs1 = this.graphicsState.Peek();

					PdfGraphicsState win_gs = this.graphicsState.Pop();

					this.childReason.Push(win_gs1 as PdfRenderingGraphicsState);

					win_gs1 = this.graphicsState.Peek();

					this.firstCategory(win_gs1 as PdfRenderingGraphicsState);
				}
				else
				{
					// Too many restores follow the same mode rules as invalid operands.
					if (this.optionsID == PdfRenderingErrorHandling.ThrowException || this.optionsID == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					{
						throw new PdfInvalidPageContentException("Restored graphics state too many times");
					}
					else
					{
						PdfRenderingError win_err = new PdfRenderingError(this.rootSyncObject, PdfRenderingErrorType.TooManyGraphicsStateRestores, "Restored graphics state too many times");
						this.uriLength.Add(win_err);
						if (this.optionsID == PdfRenderingErrorHandling.IgnorePageContentErrors || this.optionsID == PdfRenderingErrorHandling.IgnoreAllErrors)
						{
							throw new PdfInvalidPageContentException(win_err.Message);
						}
					}
				}

				#endregion Pop previously pushed graphics state off stack...
			}
			else if (op == PdfContentStreamOperatorType.SetGraphicsStateParams)
			{
				// Applies the named ExtGState resource to the current state.
				PdfCosName win_gstName = objectOperands[0] as PdfCosName;
				this.DetachImage(win_gstName, this.graphicsState.Peek());
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
			{
				PdfCosName win_csName = objectOperands[0] as PdfCosName;
				// CloneDirectory and IncreaseEditor take a color space name for stroke and fill.
				// The device shorthands below call them with fixed names and then read the
				// resulting space's ColorComponentCount.
				this.CloneDirectory(win_csName);
			}
			else if (op == PdfContentStreamOperatorType.SetNonStrokeColorSpace)
			{
				PdfCosName win_csName = objectOperands[0] as PdfCosName;
				this.IncreaseEditor(win_csName);
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColor)
			{
				#region Set color for stroke space...

                // Copies exactly ColorComponentCount operands, starting at index 1; a
                // three-component space takes doubleOperands[1] to [3].
                PdfGraphicsState win_gs = this.graphicsState.Peek();
				double[] win_normalizedColor = new double[win_gs.StrokeColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, win_normalizedColor, 0, win_normalizedColor.Length);
                win_gs.StrokeColor = win_normalizedColor;

				#endregion Set color for stroke space...
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColorOrWithPattern)
			{
				#region Set color for stroke space or set pattern...

				// If no stroke color space is set, the operator is ignored.
				PdfGraphicsState win_gs = this.graphicsState.Peek();
				if (win_gs.StrokeColorSpace != null)
				{
					if (win_gs.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
					{
						// The pattern's resource name is stored as the color space ID, and the
						// pattern dictionary is looked up by that name.
						win_gs.StrokeColorSpaceID = objectOperands[0].ToString();
						PdfCosDictionary win_pattern = (this.context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
						if (win_pattern != null)
						{
							long win_patternType = (long)win_pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);

							// PatternType 1 (tiling): when PaintType is 2, four numeric operands
							// from index 1 become the color, whatever the underlying space.
							// PaintType defaults to 1, which skips this. PatternType 2 builds a
							// shading through AddNetwork. A missing PatternType reads as 0 and
							// matches neither case, and a missing pattern resource does nothing.
							if (win_patternType == 1)
							{
								long win_tilingType = (long)win_pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1);
								if (win_tilingType == 2)
								{
									double[] win_normalizedColor = new double[4];
									Array.Copy(doubleOperands, 1, win_normalizedColor, 0, win_normalizedColor.Length);
									win_gs.StrokeColor = win_normalizedColor;
								}
								this.firstOutput(win_pattern, win_gs as PdfRenderingGraphicsState, true, ancestors);
							}
							else if (win_patternType == 2)
							{
								(win_gs as PdfRenderingGraphicsState).StrokePattern = new GraphicPattern();
								(win_gs as PdfRenderingGraphicsState).StrokePattern.Shading = this.AddNetwork(win_gs, win_pattern);
							}
						}
					}
					else
					{
						// An ordinary color space behaves like SetStrokeColor.
						double[] win_normalizedColor = new double[win_gs.StrokeColorSpace.ColorComponentCount];
						Array.Copy(doubleOperands, 1, win_normalizedColor, 0, win_normalizedColor.Length);
                        win_gs.StrokeColor = win_normalizedColor;
					}
				}

				#endregion Set color for stroke space or set pattern...
			}
			else if (op == PdfContentStreamOperatorType.SetNonStrokeColor)
			{
				#region Set color for fill space...

                // Fill-side counterpart of SetStrokeColor.
                PdfGraphicsState win_gs = this.graphicsState.Peek();
				double[] win_normalizedColor = new double[win_gs.FillColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, win_normalizedColor, 0, win_normalizedColor.Length);
                win_gs.FillColor = win_normalizedColor;

				#endregion Set color for fill space...
			}
			else if (op == PdfContentStreamOperatorType.SetNonStrokeColorOrWithPattern)
			{
				#region Set color for fill space or set pattern...

				// Fill-side counterpart of the stroke pattern branch: it passes false to
				// firstOutput and sets FillPattern.
				PdfGraphicsState win_gs = this.graphicsState.Peek();
				if (win_gs.FillColorSpace != null)
				{
					if (win_gs.FillColorSpace.Type == PdfColorSpaceType.Pattern)
					{
						win_gs.FillColorSpaceID = objectOperands[0].ToString();
						PdfCosDictionary win_pattern = (this.context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
						if (win_pattern != null)
						{
							long win_patternType = (long)win_pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);

							if (win_patternType == 1)
							{
								long win_tilingType = (long)win_pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1);
								if (win_tilingType == 2)
								{
									double[] win_normalizedColor = new double[4];
									Array.Copy(doubleOperands, 1, win_normalizedColor, 0, win_normalizedColor.Length);
									win_gs.FillColor = win_normalizedColor;
								}
								this.firstOutput(win_pattern, win_gs as PdfRenderingGraphicsState, false, ancestors);
							}
							else if (win_patternType == 2)
							{
								(win_gs as PdfRenderingGraphicsState).FillPattern = new GraphicPattern();
								(win_gs as PdfRenderingGraphicsState).FillPattern.Shading = this.AddNetwork(win_gs, win_pattern);
							}
						}
					}
					else
					{
						double[] win_normalizedColor = new double[win_gs.FillColorSpace.ColorComponentCount];
						Array.Copy(doubleOperands, 1, win_normalizedColor, 0, win_normalizedColor.Length);
                        win_gs.FillColor = win_normalizedColor;
					}
				}

				#endregion Set color for fill space or set pattern...
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColorSpaceRGB)
			{
				#region Set stroke color space to DeviceRGB...

				// Example: 0.2 0.4 0.6 switches the space to DeviceRGB, whose three components
				// copy those three values.
				this.CloneDirectory(PdfNames.DeviceRGB);

                PdfGraphicsState win_gs = this.graphicsState.Peek();
				double[] win_normalizedColor = new double[win_gs.StrokeColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, win_normalizedColor, 0, win_normalizedColor.Length);
                win_gs.StrokeColor = win_normalizedColor;
				
				#endregion Set stroke color space to DeviceRGB...
			}
			else if (op == PdfContentStreamOperatorType.SetNonStrokeColorSpaceRGB)
			{
				#region Set fill color space to DeviceRGB...

                this.IncreaseEditor(PdfNames.DeviceRGB);

                PdfGraphicsState win_gs = this.graphicsState.Peek();
				double[] win_normalizedColor = new double[win_gs.FillColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, win_normalizedColor, 0, win_normalizedColor.Length);
                win_gs.FillColor = win_normalizedColor;
				
				#endregion Set fill color space to DeviceRGB...
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColorSpaceCMYK)
			{
				#region Set stroke color space to DeviceCMYK...

				// DeviceCMYK has four components, so four operands are copied.
				this.CloneDirectory(PdfNames.DeviceCMYK);

                PdfGraphicsState win_gs = this.graphicsState.Peek();
				double[] win_normalizedColor = new double[win_gs.StrokeColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, win_normalizedColor, 0, win_normalizedColor.Length);
                win_gs.StrokeColor = win_normalizedColor;
		
				#endregion Set stroke color space to DeviceCMYK...
			}
			else if (op == PdfContentStreamOperatorType.SetNonStrokeColorSpaceCMYK)
			{
				#region Set fill color space to DeviceCMYK...

                this.IncreaseEditor(PdfNames.DeviceCMYK);

                PdfGraphicsState win_gs = this.graphicsState.Peek();
				double[] win_normalizedColor = new double[win_gs.FillColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, win_normalizedColor, 0, win_normalizedColor.Length);
                win_gs.FillColor = win_normalizedColor;

				#endregion Set fill color space to DeviceCMYK...
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColorSpaceGray)
			{
				#region Set stroke color space to DeviceGray...

				// DeviceGray has one component, so only doubleOperands[1] is copied.
				this.CloneDirectory(PdfNames.DeviceGray);

                PdfGraphicsState win_gs = this.graphicsState.Peek();
				double[] win_normalizedColor = new double[win_gs.StrokeColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, win_normalizedColor, 0, win_normalizedColor.Length);
                win_gs.StrokeColor = win_normalizedColor;
		
				#endregion Set stroke color space to DeviceGray...
			}
			else if (op == PdfContentStreamOperatorType.SetNonStrokeColorSpaceGray)
			{
				#region Set fill color space to DeviceGray...

                this.IncreaseEditor(PdfNames.DeviceGray);

                PdfGraphicsState win_gs = this.graphicsState.Peek();
				double[] win_normalizedColor = new double[win_gs.FillColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, win_normalizedColor, 0, win_normalizedColor.Length);
                win_gs.FillColor = win_normalizedColor;

				#endregion Set fill color space to DeviceGray...
			}
			else if (op == PdfContentStreamOperatorType.ModifyCTM)
			{
				#region Modify current transformation matrix...
				
				// The six operands form a matrix that Multiply combines into the current state's
				// CTM in place; only PopGraphicsState returning to an earlier state undoes it.
				PdfMatrix win_newMatrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                PdfGraphicsState win_tmp = this.graphicsState.Peek();
				win_tmp.CTM.Multiply(win_newMatrix, false);
				
				#endregion Modify current transformation matrix...
			}
			else if (op == PdfContentStreamOperatorType.MoveTo)
			{
				#region Begin new subpath by moving current point to coordinates (x, y)...

				// MoveTo starts a subpath through EditNetwork, and LineTo appends a segment
				// through CloneLine.
				this.windowMap.EditNetwork(doubleOperands[1], doubleOperands[2]); //add subpaths

				#endregion Begin new subpath by moving current point to coordinates (x, y)...
			}
			else if (op == PdfContentStreamOperatorType.LineTo)
			{
				#region Append straight line segment from current point to the point (x, y)...

				this.windowMap.CloneLine(doubleOperands[1], doubleOperands[2]); //add lines

				#endregion Append straight line segment from current point to the point (x, y)...
			}
			else if (op == PdfContentStreamOperatorType.Rectangle)
			{
				#region Append rectangle to the current path as a complete subpath ...
				
				// Example: 10 20 30 40 gives corners (10,20), (40,20), (40,60) and (10,60). The
				// subpath is closed, then ShowMenu is called with the origin (10,20).
				double win_x = doubleOperands[1];
				double win_y = doubleOperands[2];
				double win_width = doubleOperands[3];
				double win_height = doubleOperands[4];

				this.windowMap.EditNetwork(win_x, win_y); //add rectangle subpaths
				this.windowMap.CloneLine(win_x + win_width, win_y);
				this.windowMap.CloneLine(win_x + win_width, win_y + win_height);
				this.windowMap.CloneLine(win_x, win_y + win_height);

				this.windowMap.CheckComponent();	//close subpath

				this.windowMap.ShowMenu(win_x, win_y);

				#endregion Append rectangle to the current path as a complete subpath ...
			}
			else if (op == PdfContentStreamOperatorType.CurveTo)
			{
				#region Append curved segment to the current path relative to current point...

				// CurveTo passes six coordinates; the two four-operand variants go to
				// BatchBuildSelection and InsertProcess.
				this.windowMap.ResolveImage(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);	//add curve arc

				#endregion  Append curved segment to the current path relative to current point...
			}
			else if (op == PdfContentStreamOperatorType.CurveToInitialPoint)
			{
				#region Append curved segment to the current path relative to initial current point...

				this.windowMap.BatchBuildSelection(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]); //add curve arc

				#endregion Append curved segment to the current path relative to initial current point...
			}
			else if (op == PdfContentStreamOperatorType.CurveTo3)
			{
				#region Append curved segment to the current path relative to final current point...

				this.windowMap.InsertProcess(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]); //add curve arc

				#endregion Append curved segment to the current path relative to final current point...
			}
			else if (op == PdfContentStreamOperatorType.CloseSubpath)
			{
				#region Close subpath by appending straight lines to the current path ...

				this.windowMap.CheckComponent(); //close subpath

				#endregion Close subpath by appending straight lines to the current path ...
			}
			else if (op == PdfContentStreamOperatorType.EndPath)
			{
				#region End path op without filling or stroking...
				
				// EndPath paints nothing but still applies a pending clip, even when idPosition is
				// false, and then resets the path.
				if (this.lockToken != null)
				{
					this.lastOptions(this.lockToken, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.fontMap, false); //clip path
					this.lockToken = null;
				}
				this.ConnectOutline();	//reset closed subpaths
				
				#endregion End path op without filling or stroking...
			}
			else if (op == PdfContentStreamOperatorType.SetLineWidth)
			{
				#region Set the line width in the graphics state...

				PdfGraphicsState win_tmp = this.graphicsState.Peek();
				win_tmp.LineWidth = doubleOperands[1];

				#endregion Set the line width in the graphics state...
			}
			else if (op == PdfContentStreamOperatorType.SetLineJoinStyle)
			{
				#region Set the line join style in the graphics state...

				PdfGraphicsState win_tmp = this.graphicsState.Peek();
				win_tmp.LineJoin = (PdfLineJoin)doubleOperands[1];

				#endregion Set the line join style in the graphics state...
			}
			else if (op == PdfContentStreamOperatorType.SetLineCapStyle)
			{
				#region Set the line cap style in the graphics state...

				PdfGraphicsState win_tmp = this.graphicsState.Peek();
				win_tmp.LineCap = (PdfLineCap)doubleOperands[1];

				#endregion Set the line cap style in the graphics state...
			}
			else if (op == PdfContentStreamOperatorType.SetLineDashPattern)
			{
				#region Set the line dash pattern in the graphics state...

				PdfGraphicsState win_tmp = this.graphicsState.Peek();
				win_tmp.DashPhase = (double)doubleOperands[1];
				win_tmp.DashPattern = PaneEditor.ListMethod(objectOperands[0] as PdfCosArray);

				#endregion Set the line dash pattern in the graphics state...
			}
			else if (op == PdfContentStreamOperatorType.Stroke)
			{
				#region Stroke the path...

				// The stroke and the pending clip are applied only while visible, with the clip
				// after the stroke. ConnectOutline then clears lockToken in every case, so a clip
				// pending while hidden is discarded.
				if (this.idPosition)
				{
					this.previousCancel(this.windowMap, this.graphicsState.Peek() as PdfRenderingGraphicsState, false);		//stroke subpaths

					if (this.lockToken != null)
					{
						this.lastOptions(this.lockToken, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.fontMap, false); //clip path
						this.lockToken = null;
					}
				}
				this.ConnectOutline();	//reset closed subpaths

				#endregion Stroke the path...
			}
			else if (op == PdfContentStreamOperatorType.CloseSubpathAndStroke)
			{
				#region Close and stroke the path...

				if (this.idPosition)
				{
					// The subpath is closed only when visible, but the path is reset either way.
					this.windowMap.CheckComponent(); //close subpath
					this.previousCancel(this.windowMap, this.graphicsState.Peek() as PdfRenderingGraphicsState, false);		//stroke subpaths

					if (this.lockToken != null)
					{
						this.lastOptions(this.lockToken, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.fontMap, false); //clip path
						this.lockToken = null;
					}
				}
				this.ConnectOutline();	//reset closed subpaths

				#endregion Close and stroke the path...
			}
			else if (op == PdfContentStreamOperatorType.FillNoZeroWinding || op == PdfContentStreamOperatorType.FillNoZeroWinding2)
			{
				#region Fill the path - nonzero winding rule...
				
				// Both nonzero-winding fill operators share this branch.
				if (this.idPosition)
				{
					this.nextNames(this.windowMap, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.NonZeroWinding, false);	//fill path using nonzero winding rule
					if (this.lockToken != null)
					{
						this.lastOptions(this.lockToken, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.fontMap, false); //clip path
						this.lockToken = null;
					}
				}
				this.ConnectOutline();	//reset closed subpaths

				#endregion .Fill the path - nonzero winding rule...
			}
			else if (op == PdfContentStreamOperatorType.FillEvenOdd)
			{
				#region Fill the path - even-odd rule...
				
				if (this.idPosition)
				{
					this.nextNames(this.windowMap, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false);  //fill path using even-odd rule
					if (this.lockToken != null)
					{
						this.lastOptions(this.lockToken, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.fontMap, false); //clip path
						this.lockToken = null;
					}
				}
				this.ConnectOutline();	//reset closed subpaths

				#endregion Fill path - even-odd rule...
			}
			else if (op == PdfContentStreamOperatorType.CloseFillStrokeNoZeroWinding)
			{
				#region Close, fill and stroke the path - nonzero winding rule...

				if (this.idPosition)
				{
					this.windowMap.CheckComponent(); //close subpath
					this.sessionCollection(this.windowMap, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.NonZeroWinding, false);	//fill with nonzero winding rule, and stroke path

					if (this.lockToken != null)
					{
						this.lastOptions(this.lockToken, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.fontMap, false); //clip path
						this.lockToken = null;
					}
				}
				this.ConnectOutline();	//reset closed subpaths

				#endregion Close, fill and stroke the path - nonzero winding rule...
			}
			else if (op == PdfContentStreamOperatorType.CloseFillStrokeEvenOdd)
			{
				#region Close, fill and stroke the path - even odd winding rule...

				if (this.idPosition)
				{
					this.windowMap.CheckComponent(); //close subpath
					this.sessionCollection(this.windowMap, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false); //fill with even-odd rule, and stroke path

					if (this.lockToken != null)
					{
						this.lastOptions(this.lockToken, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.fontMap, false); //clip path
						this.lockToken = null;
					}
				}
				this.ConnectOutline();	//reset closed subpaths

				#endregion Close, fill and stroke the path - even odd winding rule...
			}
			else if (op == PdfContentStreamOperatorType.FillStrokeNoZeroWinding)
			{
				#region Fill and stroke the path - nonzero winding rule...

				if (this.idPosition)
				{
					this.sessionCollection(this.windowMap, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.NonZeroWinding, false); //fill with nonzero winding rule, and stroke path
					if (this.lockToken != null)
					{
						this.lastOptions(this.lockToken, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.fontMap, false); //clip path
						this.lockToken = null;
					}
				}
				this.ConnectOutline();	//reset closed subpaths

				#endregion Fill ans stroke the path - nonzero winding rule...
			}
			else if (op == PdfContentStreamOperatorType.FillStrokeEvenOdd)
			{
				#region Fill and stroke the path - even-odd rule...
				
				if (this.idPosition)
				{
					this.sessionCollection(this.windowMap, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false);  //fill with even-odd rule, and stroke path
					if (this.lockToken != null)
					{
						this.lastOptions(this.lockToken, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.fontMap, false); //clip path
						this.lockToken = null;
					}
				}
				this.ConnectOutline();	//reset closed subpaths

				#endregion Fill and stroke the path - even-odd rule...
			}
			else if (op == PdfContentStreamOperatorType.ClipNoZeroWindingAndEndPath)
			{
				#region Clip path - nonzero winding rule...
				
				// The clip operators only record the clip. lockToken points at windowMap itself,
				// so the clip uses the path as it stands when the next painting operator or
				// EndPath runs. A path with PointsCount 2 whose first operator code is 0 records
				// nothing and leaves any earlier pending clip in place.
				if (this.windowMap.PointsCount == 2 && this.windowMap.Operators[this.windowMap.OperatorsStart] == 0) return;
					
				this.lockToken = this.windowMap;
				this.fontMap = PdfFillMode.NonZeroWinding;

				#endregion Clip path - nonzero winding rule...
			}
			else if (op == PdfContentStreamOperatorType.ClipEvenOddAndEndPath)
			{
				#region Clip path - even-odd rule...
				
				// Same check as for the nonzero clip, split into two tests.
				if (this.windowMap.PointsCount == 2)
				{
					if (this.windowMap.Operators[this.windowMap.OperatorsStart] == 0) return;
				}
				
				this.lockToken = this.windowMap;
				this.fontMap = PdfFillMode.EvenOdd;
				
				#endregion Clip path - even-odd rule...
			}
			else if (op == PdfContentStreamOperatorType.DrawShading)
			{
				#region Paint shading...
				
				// Shading is painted only when visible. The name resolves through AddNetwork,
				// which returns null for a missing resource, and timerMap receives that result.
				if (this.idPosition)
				{
					PdfCosName win_shadingName = objectOperands[0] as PdfCosName;

					GraphicShading win_net = this.AddNetwork(this.graphicsState.Peek(), win_shadingName);
					this.timerMap(win_net, this.graphicsState.Peek() as PdfRenderingGraphicsState);
				}
				
				#endregion Paint shading...
			}
			else if (op == PdfContentStreamOperatorType.DrawObject)
			{
				#region Paint XObject - image or form...

				// Hidden XObjects are skipped before any resource lookup, so a missing one raises
				// no error while hidden.
				if (!this.idPosition) return;
				PdfCosName win_imageName = objectOperands[0] as PdfCosName;
				PdfCosObject win_image = (this.context as PdfContentStreamContainer).GetXObjectResource(win_imageName);
				if (win_image != null)
				{
					// Non-stream XObject: ThrowExceptionForAnyErrors throws, every other listed
					// mode records InvalidObjectType, IgnoreAllErrors then throws, and the
					// operator ends.
					PdfCosStream win_imageStream = win_image as PdfCosStream;
					if (win_imageStream == null)
					{
						switch (this.optionsID)
						{
							case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
								throw new PdfInvalidDataException(NodeTree.ListMethod(2857) + win_imageName.Value + NodeTree.ListMethod(2874));
							case PdfRenderingErrorHandling.ThrowException:
							case PdfRenderingErrorHandling.IgnorePageContentErrors:
							case PdfRenderingErrorHandling.IgnoreAllErrors:
							case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
							case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
								PdfRenderingError win_imageErr = new PdfRenderingError(this.rootSyncObject, PdfRenderingErrorType.InvalidObjectType, NodeTree.ListMethod(2857) + win_imageName.Value + NodeTree.ListMethod(2874));
								this.uriLength.Add(win_imageErr);
								if (this.optionsID == PdfRenderingErrorHandling.IgnoreAllErrors) throw new PdfInvalidDataException(win_imageErr.Message);
								break;
						}
						return;
					}

					// Missing or empty stream data is reported the same way but does not end the
					// operator; processing goes on to the Subtype check.
					if (win_imageStream.InternalStream == null || win_imageStream.InternalStream.Length == 0)
					{
						switch (this.optionsID)
						{
							case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
								throw new PdfInvalidDataException(NodeTree.ListMethod(2921) + win_imageName.Value);
							case PdfRenderingErrorHandling.ThrowException:
							case PdfRenderingErrorHandling.IgnorePageContentErrors:
							case PdfRenderingErrorHandling.IgnoreAllErrors:
							case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
							case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
								PdfRenderingError win_imageErr = new PdfRenderingError(this.rootSyncObject, PdfRenderingErrorType.MissingImageData, NodeTree.ListMethod(2921) + win_imageName.Value);
								this.uriLength.Add(win_imageErr);
								if (this.optionsID == PdfRenderingErrorHandling.IgnoreAllErrors) throw new PdfInvalidDataException(win_imageErr.Message);
								break;
						}
					}

					PdfCosName win_subtype = win_imageStream[PdfNames.Subtype] as PdfCosName;
					// Without a Subtype name, nothing is drawn and nothing is recorded.
					if (win_subtype == null) return;
					if (win_subtype.Value == "Image")
					{
						// A decoded image goes to previousUserData when IsImageMask is set and to
						// parentWrapper otherwise, wrapped in an ImageRenderingSurface whose flag
						// matches.
						PdfVisualImage win_decodedImage = PdfImageDecoder.Decode(win_imageStream, true, true, false, this.versionInstance);
						if (win_decodedImage != null)
						{
							if (win_decodedImage.ImageStream != null)
							{
								if (win_decodedImage.IsImageMask)
								{
									this.previousUserData(new GraphicImage(new MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface(win_decodedImage, true)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
								}
								else
								{
									this.parentWrapper(new GraphicImage(new MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface(win_decodedImage, false)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
								}
								return;
							}
						}
						// Reached when decoding returns null or yields no ImageStream.
						switch (this.optionsID)
						{
							case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
								throw new PdfInvalidDataException("Content of image '" + win_imageName.Value + "' could not be decoded");
							case PdfRenderingErrorHandling.ThrowException:
							case PdfRenderingErrorHandling.IgnorePageContentErrors:
							case PdfRenderingErrorHandling.IgnoreAllErrors:
							case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
							case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
								PdfRenderingError win_imageErr = new PdfRenderingError(this.rootSyncObject, PdfRenderingErrorType.MissingImageData, "Content of image '" + win_imageName.Value + "' could not be decoded");
								this.uriLength.Add(win_imageErr);
								if (this.optionsID == PdfRenderingErrorHandling.IgnoreAllErrors) throw new PdfInvalidDataException(win_imageErr.Message);
								break;
						}
					}
					else if (win_subtype.Value == "Form")
					{
						// The form stream's Parent entry points at the current container while
						// colorHeader runs and is set back to null afterwards.
						win_imageStream[PdfNames.Parent] = (this.context as PdfContentStreamContainer).ContentStreamContainer;
						this.colorHeader(win_imageStream, this.graphicsState.Peek() as PdfRenderingGraphicsState, false, ancestors);
						win_imageStream[PdfNames.Parent] = null;
					}
					// Subtypes other than Image and Form are ignored.
					return;
				}

				// Reached when the XObject name was not found in the resources.
				switch (this.optionsID)
				{
					case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
						throw new PdfInvalidDataException(NodeTree.ListMethod(2857) + win_imageName.Value + NodeTree.ListMethod(3074));
					case PdfRenderingErrorHandling.ThrowException:
					case PdfRenderingErrorHandling.IgnorePageContentErrors:
					case PdfRenderingErrorHandling.IgnoreAllErrors:
					case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
					case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
						PdfRenderingError win_imageErr = new PdfRenderingError(this.rootSyncObject, PdfRenderingErrorType.MissingObject, NodeTree.ListMethod(2857) + win_imageName.Value + NodeTree.ListMethod(3074));
						this.uriLength.Add(win_imageErr);
						if (this.optionsID == PdfRenderingErrorHandling.IgnoreAllErrors) throw new PdfInvalidDataException(win_imageErr.Message);
						break;
				}
				
				#endregion Paint XObject - image or form...
			}
			else if (op == PdfContentStreamOperatorType.BeginInlineImage)
			{
				#region Paint inline image...

				// Inline image data is read even when the content is hidden, because it must be
				// consumed to keep the parser in position; the hidden check follows the read.
				PdfVisualImage win_image = this.HandleInlineImage(this.context as PdfContentStreamContainer, null, true, this.versionInstance);
				if (!this.idPosition) return;
				if (win_image != null && win_image.ImageStream != null)
				{
					if (win_image.IsImageMask)
					{
						this.previousUserData(new GraphicImage(new MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface(win_image, true)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
					}
					else
					{
						this.parentWrapper(new GraphicImage(new MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface(win_image, false)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
					}
					return;
				}

				// Reached when the inline image is null or has no ImageStream; the mode rules are
				// the same as for XObject images.
				switch (this.optionsID)
				{
					case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
						throw new PdfInvalidDataException("Content of inline image could not be decoded");
					case PdfRenderingErrorHandling.ThrowException:
					case PdfRenderingErrorHandling.IgnorePageContentErrors:
					case PdfRenderingErrorHandling.IgnoreAllErrors:
					case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
					case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
						PdfRenderingError win_imageErr = new PdfRenderingError(this.rootSyncObject, PdfRenderingErrorType.MissingImageData, "Content of inline image could not be decoded");
						this.uriLength.Add(win_imageErr);
						if (this.optionsID == PdfRenderingErrorHandling.IgnoreAllErrors) throw new PdfInvalidDataException(win_imageErr.Message);
						break;
				}
				
				#endregion Paint inline image...
			}
			else if (op == PdfContentStreamOperatorType.BeginText)
			{
				#region Begin text object...
				
				// Each text object gets the next BeginText number in CleanControl. Tm and Tlm are
				// set to one shared new matrix, and ClosePackage, which glyph layout advances,
				// gets a separate one.
				PdfRenderingGraphicsState win_gs = this.graphicsState.Peek() as PdfRenderingGraphicsState;
				this.addressSet++;
				win_gs.CleanControl = this.addressSet;
				win_gs.Tm = new PdfMatrix();
				win_gs.Tlm = win_gs.Tm;
				win_gs.ClosePackage = new PdfMatrix();
				#endregion Begin text object...
			}
			else if (op == PdfContentStreamOperatorType.EndText)
			{
				#region End text object...
				
				PdfRenderingGraphicsState win_gs = this.graphicsState.Peek() as PdfRenderingGraphicsState;
				// An EnableBitmap path on the state is applied through lastOptions with the
				// nonzero rule and a true final flag, then cleared so it is applied only once.
				if (win_gs.EnableBitmap != null)
				{
					this.lastOptions(win_gs.EnableBitmap, win_gs, PdfFillMode.NonZeroWinding, true);
					win_gs.EnableBitmap = null;
				}
				#endregion End text object...
			}
			else if (op == PdfContentStreamOperatorType.SetTextMatrix)
			{
				#region Set text matrix and text line matrix...

				// Tm and Tlm share the new matrix while ClosePackage gets its own copy, so glyph
				// advances never move Tm or Tlm.
				PdfMatrix win_matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
				PdfRenderingGraphicsState win_gs = this.graphicsState.Peek() as PdfRenderingGraphicsState;
				win_gs.Tm = win_matrix;
				win_gs.Tlm = win_matrix;
				win_gs.ClosePackage = new PdfMatrix(win_matrix);

				#endregion Set text matrix and text line matrix...
			}
			else if (op == PdfContentStreamOperatorType.SetTextRenderingMode)
			{
				#region Set text rendering mode...
				
				PdfGraphicsState win_gs = this.graphicsState.Peek();
				win_gs.TextRenderingMode = (PdfTextRenderingMode)doubleOperands[1];

				#endregion Set text rendering mode...
			}
			else if (op == PdfContentStreamOperatorType.SetTextHorizontalScaling)
			{
				#region Set text horizontal scaling...

				PdfGraphicsState win_gs = this.graphicsState.Peek();
				// The operand is a percentage: 100 gives 1.0 and 50 gives 0.5.
				win_gs.HorizontalScaling = doubleOperands[1] / 100;
				
				#endregion Set text horizontal scaling...
			}
			else if (op == PdfContentStreamOperatorType.SetTextRise)
			{
				#region Set text rise...

				PdfGraphicsState win_gs = this.graphicsState.Peek();
				win_gs.TextRise = doubleOperands[1];
				
				#endregion Set text rise...
			}
			else if (op == PdfContentStreamOperatorType.SetCharacterSpacing)
			{
				#region Set character spacing...

				PdfGraphicsState win_gs = this.graphicsState.Peek();
				win_gs.CharacterSpacing = doubleOperands[1];
				
				#endregion Set character spacing...
			}
			else if (op == PdfContentStreamOperatorType.SetWordSpacing)
			{
				#region Set word spacing...

				PdfGraphicsState win_gs = this.graphicsState.Peek();
				win_gs.WordSpacing = doubleOperands[1];
				
				#endregion Set word spacing...
			}
			else if (op == PdfContentStreamOperatorType.SetTextLeading)
			{
				#region Set text leading...

				PdfGraphicsState win_gs = this.graphicsState.Peek();
				win_gs.TextLeading = doubleOperands[1];
				
				#endregion Set text leading...
			}
			else if (op == PdfContentStreamOperatorType.MoveText)
			{
				#region Move text position...

				PdfRenderingGraphicsState win_gs = this.graphicsState.Peek() as PdfRenderingGraphicsState;
				// Tlm is translated in place, then Tm and ClosePackage become copies of it.
				// BeginText and SetTextMatrix make Tm and Tlm the same object, so the translate
				// also moves Tm before Tm is replaced.
				win_gs.Tlm.Translate((double)doubleOperands[1], (double)doubleOperands[2]);
				win_gs.Tm = new PdfMatrix(win_gs.Tlm);
				win_gs.ClosePackage = new PdfMatrix(win_gs.Tlm);

				#endregion  Move text position...
			}
			else if (op == PdfContentStreamOperatorType.MoveTextSetLeading)
			{
				#region Move text position and set text leading...
				
				PdfRenderingGraphicsState win_gs = this.graphicsState.Peek() as PdfRenderingGraphicsState;
				// Leading is the negated y operand, so 0 -14 sets leading 14; the move then works
				// like MoveText.
				win_gs.TextLeading = -doubleOperands[2];
				win_gs.Tlm.Translate((double)doubleOperands[1], (double)doubleOperands[2]);
				win_gs.Tm = new PdfMatrix(win_gs.Tlm);
				win_gs.ClosePackage = new PdfMatrix(win_gs.Tlm);

				#endregion Move text position and set text leading...
			}
			else if (op == PdfContentStreamOperatorType.MoveToStartOfNextLine)
			{
				#region Move to the start of the following line...
				
				PdfRenderingGraphicsState win_gs = this.graphicsState.Peek() as PdfRenderingGraphicsState;
				// Moves down by the leading: with leading 14, Tlm is translated by (0, -14).
				win_gs.Tlm.Translate(0, -win_gs.TextLeading);
				win_gs.Tm = new PdfMatrix(win_gs.Tlm);
				win_gs.ClosePackage = new PdfMatrix(win_gs.Tlm);

				#endregion Move to the start of the following line...
			}
			else if (op == PdfContentStreamOperatorType.SetFont)
			{
				#region Set text font...
				
				PdfCosName win_fontName = objectOperands[0] as PdfCosName;
				double win_fontSize = doubleOperands[1];

				PdfRenderingGraphicsState win_gs = this.graphicsState.Peek() as PdfRenderingGraphicsState;
				// PrintControl also stores the font dictionary in FontDictionary. A null result
				// leaves EnableRegistry null, and AttachDialog then shows nothing.
				win_gs.EnableRegistry = this.PrintControl(win_gs, win_fontName);
				win_gs.FontSize = win_fontSize;

				#endregion Set text font...
			}
			else if (op == PdfContentStreamOperatorType.ShowTextString || op == PdfContentStreamOperatorType.ShowTextStrings)
			{
				#region Show text...

				// Both show operators go through AttachDialog, which handles either a single
				// string or an array that mixes strings and spacing numbers.
				if (this.idPosition)
				{
					this.AttachDialog(objectOperands[0]);
				}
				#endregion Show text...
			}
			else if (op == PdfContentStreamOperatorType.MoveToStartOfNextLineShowText)
			{
				#region Move to the start of the following line and show text...
				
				// The line advance is inside the visibility check, so hidden text does not move
				// Tlm.
				if (this.idPosition)
				{
					PdfRenderingGraphicsState win_gs = this.graphicsState.Peek() as PdfRenderingGraphicsState;
					win_gs.Tlm.Translate(0, -win_gs.TextLeading);
					win_gs.Tm = new PdfMatrix(win_gs.Tlm);
					win_gs.ClosePackage = new PdfMatrix(win_gs.Tlm);
					this.AttachDialog(objectOperands[0]);	//draw text
				}
				#endregion Move to the start of the following line and show text...
			}
			else if (op == PdfContentStreamOperatorType.MoveToStartOfNextLineShowTextString)
			{
				#region Move to the start of the following line and show text with word/character spacing...
				
				if (this.idPosition)
				{
					PdfRenderingGraphicsState win_gs = this.graphicsState.Peek() as PdfRenderingGraphicsState;
					// Operand 1 is word spacing and operand 2 is character spacing; both stay set
					// after the operator.
					win_gs.WordSpacing = doubleOperands[1];
					win_gs.CharacterSpacing = doubleOperands[2];
					win_gs.Tlm.Translate(0, -win_gs.TextLeading);
					win_gs.Tm = new PdfMatrix(win_gs.Tlm);
					win_gs.ClosePackage = new PdfMatrix(win_gs.Tlm);
					this.AttachDialog(objectOperands[0]);	//draw text
				}
				#endregion Move to the start of the following line and show text with word/character spacing...
			}
			else if (!Enum.IsDefined(typeof(PdfContentStreamOperatorType), op))
			{
				// Only operators outside the enum reach here; defined operators without a branch
				// above fall through silently. The mode rules match those for invalid operands.
				string win_errMessage = "Encountered unknown page content token";

				if (this.optionsID == PdfRenderingErrorHandling.ThrowException || this.optionsID == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw new PdfInvalidPageContentException(win_errMessage);
				}

				PdfRenderingError win_err = new PdfRenderingError(this.rootSyncObject, PdfRenderingErrorType.InvalidPageContentToken, win_errMessage);
				this.uriLength.Add(win_err);

				if (this.optionsID == PdfRenderingErrorHandling.IgnorePageContentErrors || this.optionsID == PdfRenderingErrorHandling.IgnoreAllErrors)
				{
					throw new PdfInvalidPageContentException(win_errMessage);
				}
			}
		}

		public override void HandleEndParsing() { }

		/// <summary>
		/// Copies entries of the named ExtGState into win_gs. Each numeric entry falls back to the
		/// state's current value, so a missing key changes nothing, and an unknown resource name
		/// does nothing. Example: a dictionary holding only LW 2 sets LineWidth to 2 and keeps cap,
		/// join, miter limit and both alphas.
		/// </summary>
		private void DetachImage(PdfCosName xobject, PdfGraphicsState win_gs)
		{
			PdfCosDictionary win_gsDictionary = (this.context as PdfContentStreamContainer).GetGraphicsStateResource(xobject);
			if (win_gsDictionary != null)
			{
				win_gs.LineWidth = win_gsDictionary.GetKeyValueAsNumber(PdfNames.LW, win_gs.LineWidth);
				win_gs.LineCap = (PdfLineCap)win_gsDictionary.GetKeyValueAsNumber(PdfNames.LC, (double)win_gs.LineCap);
				win_gs.LineJoin = (PdfLineJoin)win_gsDictionary.GetKeyValueAsNumber(PdfNames.LJ, (double)win_gs.LineJoin);
				win_gs.MiterLimit = win_gsDictionary.GetKeyValueAsNumber(PdfNames.ML, win_gs.MiterLimit);
				win_gs.FillAlpha = win_gsDictionary.GetKeyValueAsNumber(PdfNames.ca, win_gs.FillAlpha);
				win_gs.StrokeAlpha = win_gsDictionary.GetKeyValueAsNumber(PdfNames.CA, win_gs.StrokeAlpha);

				// An SMask dictionary builds a soft mask using colorToken, the name None clears
				// it, and any other value keeps the current mask.
				PdfCosDictionary win_sMask = win_gsDictionary[PdfNames.SMask] as PdfCosDictionary;
				if (win_sMask != null)
				{
					(win_gs as PdfRenderingGraphicsState).JoinDeployment = GraphicSoftMask.AttachControl(win_sMask, this.colorToken);
				}
				else
				{
					PdfCosName win_sMaskName = win_gsDictionary[PdfNames.SMask] as PdfCosName;
					if (win_sMaskName != null)
					{
						if (win_sMaskName.Value == "None")
						{
							(win_gs as PdfRenderingGraphicsState).JoinDeployment = null;
						}
					}
				}

				// filterAvailable sees the state after alpha and mask are updated and before the
				// blend mode is set.
				this.filterAvailable(win_gs as PdfRenderingGraphicsState);
				
				try
				{
					// The first character is dropped before a case-insensitive Enum.Parse, so
					// /Multiply parses as Multiply. Any failure is swallowed, which leaves
					// BlendMode unchanged and skips managerMap.
					string win_blendMode = win_gsDictionary.GetKeyValueAsString(PdfNames.BM, "Normal");
					if (win_blendMode == "/Compatible") win_blendMode = "Normal";
					win_gs.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), win_blendMode.Substring(1), true);
					this.managerMap(win_gs as PdfRenderingGraphicsState);
				}
				catch {}
			}
		}

		/// <summary>
		/// Looks up a shading resource by name and builds it; a missing name gives null.
		/// </summary>
		private GraphicShading AddNetwork(PdfGraphicsState gs, PdfCosName shadingName)
		{
			PdfCosDictionary win_tmpShadingDict = (this.context as PdfContentStreamContainer).GetShadingResource(shadingName);
			return this.AddNetwork(gs, win_tmpShadingDict);
		}

		/// <summary>
		/// Builds a GraphicShading from a shading dictionary or from a shading pattern, which is
		/// recognised by its PatternType entry. For a pattern, the Shading entry is unwrapped and
		/// the pattern's Matrix is kept.
		/// </summary>
		private GraphicShading AddNetwork(PdfGraphicsState gs, PdfCosDictionary shading)
		{
			GraphicShading win_ret = null;
			PdfMatrix win_matrix = null;

			if (shading != null)
			{
				if (shading[PdfNames.PatternType] != null)
				{
					PdfCosArray win_matrixArray = shading[PdfNames.Matrix] as PdfCosArray;
					if (win_matrixArray != null)
					{
						double[] win_m = PaneEditor.ListMethod(win_matrixArray);
						win_matrix = new PdfMatrix(win_m[0], win_m[1], win_m[2], win_m[3], win_m[4], win_m[5]);
					}

					// A pattern without a Shading dictionary yields null.
					shading = shading[PdfNames.Shading] as PdfCosDictionary;
				}

				if (shading != null)
				{
					win_ret = GraphicShading.DeleteEditor(shading, this.colorToken);
				}
			}
			
			if (win_ret != null)
			{
				// A pattern matrix serves as both Matrix and CTM (the same object) in place of the
				// state's CTM. Otherwise Matrix is a new matrix and CTM a copy of the state's CTM,
				// so later CTM changes do not reach the shading.
				if (win_matrix != null)
				{
					win_ret.Matrix = win_matrix;
					win_ret.CTM = win_matrix;
				}
				else
				{
					win_ret.Matrix = new PdfMatrix();
					win_ret.CTM = new PdfMatrix(gs.CTM);
				}
			}

			return win_ret;
		}

		/// <summary>
		/// Resolves a font resource into a ContextSite, checking the cache by resource name first
		/// and by original object number second. A missing resource is reported and replaced by a
		/// built Type1 dictionary with WinAnsiEncoding.
		/// </summary>
		private ContextSite PrintControl(PdfGraphicsState gs, PdfCosName fontName)
		{
			ContextSite win_ret = null;
			string win_nameKey = "";

			win_nameKey += fontName.Value;

			// Stays 0 for the built substitute and for dictionaries that are not
			// PdfCosDictionaryContainer; those fonts skip the object-number cache.
			long win_num = 0;
			PdfCosDictionary win_font = (this.context as PdfContentStreamContainer).GetFontResource(fontName);
			if (win_font == null)
			{
				string win_errMessage = "Missing font resource = " + fontName.Value + ", substituted standard Helvetica font";

				// Missing font: ThrowExceptionForAnyErrors throws, other listed modes record
				// MissingObject, IgnoreAllErrors then throws, and otherwise rendering continues
				// with the substitute.
				switch (this.optionsID)
				{
					case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
						throw new PdfInvalidPageContentException(win_errMessage);
					case PdfRenderingErrorHandling.ThrowException:
					case PdfRenderingErrorHandling.IgnorePageContentErrors:
					case PdfRenderingErrorHandling.IgnoreAllErrors:
					case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
					case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
						PdfRenderingError win_err = new PdfRenderingError(this.rootSyncObject, PdfRenderingErrorType.MissingObject, win_errMessage);
						this.uriLength.Add(win_err);
						if (this.optionsID == PdfRenderingErrorHandling.IgnoreAllErrors) throw new PdfInvalidPageContentException(win_errMessage);
						break;
				}

				win_font = new PdfCosDictionaryContainer();
				win_font[PdfNames.Type] = PdfNames.Font;
				win_font[PdfNames.Subtype] = PdfNames.Type1;
				win_font[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
				win_font[PdfNames.BaseFont] = new PdfCosName("Arial");
			}
			else
			{
				PdfCosDictionaryContainer win_realFont = win_font as PdfCosDictionaryContainer;
				if (win_realFont != null)
				{
					win_num = win_realFont.OriginalObjectNumber;
				}
			}

			// The dictionary is stored on the state before the cache lookup, so it is set even on
			// a cache hit.
			gs.FontDictionary = win_font;

			// The name cache takes priority. A font found only by object number is not added under
			// the name.
			if (this.nameCollection.ContainsKey(win_nameKey))
			{
				win_ret = (ContextSite)this.nameCollection[win_nameKey];
			}
			else if (win_num != 0 && this.versionCount.ContainsKey(win_num))
			{
				win_ret = (ContextSite)this.versionCount[win_num];
			}
			else
			{
				PdfCosName win_subtype = win_font[PdfNames.Subtype] as PdfCosName;
				PdfCosObject win_dFonts = win_font[PdfNames.DescendantFonts];
				PdfCosObject win_charProcs = win_font[PdfNames.CharProcs];
				// Type0 uses ListMethod, Type3 uses AttachControl, and Type1, MMType1, TrueType
				// and any other subtype use PublishDevice. Without a Subtype, CharProcs selects
				// AttachControl, DescendantFonts selects ListMethod, and otherwise PublishDevice
				// is used.
				if (win_subtype != null)
				{
					if (win_subtype.Value == "Type0")
					{
						win_ret = ToolboxAttribute.ListMethod(win_font, this.lastSyncObject);
					}
					else if (win_subtype.Value == "Type1")
					{
						win_ret = ToolboxAttribute.PublishDevice(win_font, this.lastSyncObject);
					}
					else if (win_subtype.Value == "MMType1")
					{
						win_ret = ToolboxAttribute.PublishDevice(win_font, this.lastSyncObject);
					}
					else if (win_subtype.Value == "TrueType")
					{
						win_ret = ToolboxAttribute.PublishDevice(win_font, this.lastSyncObject);
					}
					else if (win_subtype.Value == "Type3")
					{
						win_ret = ToolboxAttribute.AttachControl(win_font);
					}
					else
					{
						win_ret = ToolboxAttribute.PublishDevice(win_font, this.lastSyncObject);
					}
				}
				else if (win_charProcs != null)
				{
					win_ret = ToolboxAttribute.AttachControl(win_font);
				}
				else if (win_dFonts != null)
				{
					win_ret = ToolboxAttribute.ListMethod(win_font, this.lastSyncObject);
				}
				else
				{
					win_ret = ToolboxAttribute.PublishDevice(win_font, this.lastSyncObject);
				}

				// A null result is not cached, so the next SetFont with that name tries the build
				// again.
				if (win_ret != null)
				{
					this.nameCollection[win_nameKey] = win_ret;
					if (win_num != 0)
					{
						this.versionCount[win_num] = win_ret;
					}
				}
			}

			return win_ret;
		}

		/// <summary>
		/// Lays out one show operand: strings are placed one glyph at a time and numbers in an
		/// array shift the position. Each call starts a new glyph list on the state, hands the
		/// state to parentFont once, then calls FreeXmlFile on windowMap.
		/// </summary>
		private void AttachDialog(PdfCosObject objectOperand)
		{
			PdfRenderingGraphicsState win_gs = this.graphicsState.Peek() as PdfRenderingGraphicsState;
			// With no resolved font, nothing is shown and no error is recorded.
			if (win_gs.EnableRegistry == null) return;
			
			win_gs.ReplaceSelection = new List<GlyphDisplayContext>();
			
			if (objectOperand.Type == PdfCosObjectType.Array)
			{
				PdfCosArray win_array = objectOperand as PdfCosArray;
				for (int i = 0; i < win_array.Length; i++)
				{
					if (win_array[i].Type == PdfCosObjectType.String)
					{
						this.PrintToolbar(win_gs, win_array[i] as PdfCosString);
					}
					else if (win_array[i].Type == PdfCosObjectType.Number)
					{
						// Array numbers are thousandths of the font size and are subtracted: -250
						// at size 12 advances by 3, while 100 moves back by 1.2.
						this.ReduceReference(win_gs, -((PdfCosNumber)win_array[i]).Value * win_gs.FontSize * 0.001);
					}
				}
			}
			else if (objectOperand.Type == PdfCosObjectType.String)
			{
				PdfCosString win_text = objectOperand as PdfCosString;
				this.PrintToolbar(win_gs, win_text);
			}

			this.parentFont(win_gs);
			this.windowMap.FreeXmlFile();
		}

		/// <summary>
		/// Splits a string's bytes into codes with the font's ClearMenuItem, which also reports how
		/// many bytes each code used, and places each code that AddAspect maps to a non-negative
		/// index.
		/// </summary>
		private void PrintToolbar(PdfRenderingGraphicsState gs, PdfCosString text)
		{
			byte[] win_bytes = text.BinaryValue;

			int i = 0;
			int win_byte = 0;
			int win_numBytes = 0;
			int win_pIndex = -1;

			while (i < win_bytes.Length)
			{
				win_byte = gs.EnableRegistry.CloseTemplate.ClearMenuItem(win_bytes, i, out win_numBytes);

				win_pIndex = gs.EnableRegistry.CloseTemplate.AddAspect(win_byte);

				// A code with a negative index is skipped, including its advance.
				if (win_pIndex >= 0)
				{
					this.RegisterAssembly(gs, win_pIndex);
				}

				// Word spacing applies only to a one-byte code 32; a two-byte code of 32 gets
				// none. Example: "a b" in a one-byte font places three codes and adds WordSpacing
				// after the space.
				if (win_byte == 32 && win_numBytes == 1)
				{
					this.ReduceReference(gs, gs.WordSpacing);
				}

				i += win_numBytes;
			}
		}

		/// <summary>
		/// Moves the glyph position: horizontally and scaled by HorizontalScaling when ChangeMemory
		/// is set, otherwise vertically and unscaled. Example: offset 3 with scaling 0.5 moves 1.5
		/// horizontally.
		/// </summary>
		private void ReduceReference(PdfRenderingGraphicsState win_state, double offset)
		{
			if (win_state.EnableRegistry.ChangeMemory)
			{
				win_state.ClosePackage.Translate(offset * win_state.HorizontalScaling, 0);
			}
			else
			{
				win_state.ClosePackage.Translate(0, offset);
			}
		}

		/// <summary>
		/// Places one glyph. It combines ClosePackage with the font-size matrix, records a
		/// GlyphDisplayContext, may build a vector outline, and then advances ClosePackage.
		/// </summary>
		private void RegisterAssembly(PdfRenderingGraphicsState win_state, int cid)
		{
			// Font-size matrix with x scale FontSize times HorizontalScaling, y scale FontSize and
			// y offset TextRise. Example: size 10, scaling 1 and rise 2 give (10,0,0,10,0,2).
			PdfMatrix win_fsManix = new PdfMatrix(win_state.FontSize * win_state.HorizontalScaling, 0, 0, win_state.FontSize, 0, win_state.TextRise);

			int win_gIndex = win_state.EnableRegistry.AllocateBookmark(cid);
			PdfMatrix win_tstateMatrix = null;

			// When ChangeMemory is false, the position is saved, then shifted back by childUrl
			// entries 3 and 4 times 0.001 times FontSize; the saved copy is restored before
			// advancing. Example: entries 500 and 880 at size 10 shift by (-5, -8.8).
			if (!win_state.EnableRegistry.ChangeMemory)
			{
				win_tstateMatrix = new PdfMatrix(win_state.ClosePackage);

				win_state.EnableRegistry.ReplaceAssistant(cid, this.childUrl);
				double win_yd = this.childUrl[2] * 0.001;

				double win_dvx = this.childUrl[3] * 0.001;
				double win_dvy = this.childUrl[4] * 0.001;
				double win_vx = win_dvx * win_state.FontSize;
				double win_vy = win_dvy * win_state.FontSize;

				win_state.ClosePackage.Translate(-win_vx, -win_vy);
			}

			PdfMatrix win_tfsMatrix = new PdfMatrix(win_state.ClosePackage);
			win_tfsMatrix.Multiply(win_fsManix);

			// The first glyph of a show operand sets UncheckDisk to its matrix with the
			// translation zeroed.
			if (win_state.ReplaceSelection.Count == 0)
			{
				win_state.UncheckDisk = new PdfMatrix(win_tfsMatrix);
				win_state.UncheckDisk.TX = 0;
				win_state.UncheckDisk.TY = 0;
			}

			GlyphDisplayContext win_gdc = new GlyphDisplayContext();
			win_gdc.GlyphIndex = win_gIndex;
			// The glyph's position is the translation part of the combined matrix.
			win_gdc.X = win_tfsMatrix.TX;
			win_gdc.Y = win_tfsMatrix.TY;

			win_state.ReplaceSelection.Add(win_gdc);

			// ConnectMenu refills childUrl; entry 2 is read for the outline call and, when
			// ChangeMemory is set, for the advance.
			bool win_all = win_state.EnableRegistry.ConnectMenu(cid, this.childUrl);

			double win_xd = this.childUrl[2];

			// The outline is built unless BatchBuildAction equals ConfigStack.colorToken, or the
			// glyph is code 32 at glyph index 0 with CheckComponent equal to Greek_Serif.
			if (win_state.EnableRegistry.FormatDatabase.CloneDockingPane.BatchBuildAction != ConfigStack.colorToken)
			{
				bool win_geryIsSpace = cid == 32 && win_gIndex == 0 && win_state.EnableRegistry.CloseTemplate.CheckComponent == "Greek_Serif";
				if (win_geryIsSpace == false)
				{
					string win_baseFontName = win_state.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
					// When BaseFont equals the string NodeTree.ListMethod returns for 3515, the
					// value passed to DisposeResource becomes 0.
					if (win_baseFontName == NodeTree.ListMethod(3515))
					{
						win_xd = 0;
					}

					// windowMap is handed to DisposeResource after FreeXmlFile, so outline
					// building works on the same path object that path operators use.
					this.windowMap.FreeXmlFile();
					GlyphDefinition win_gv = win_state.EnableRegistry.FormatDatabase.CloneDockingPane.DisposeResource(win_gIndex, win_state.EnableRegistry, win_xd, this.windowMap);
					win_gdc.VectorGlyph = win_gv;
				}
			}

			if (win_state.EnableRegistry.ChangeMemory)
			{
				// Horizontal advance is (entry 2 × 0.001 × FontSize + CharacterSpacing) ×
				// HorizontalScaling. Example: 500, size 12, spacing 0 and scaling 1 move by 6.
				double win_tx = ((((double)this.childUrl[2] * 0.001) * win_state.FontSize) + win_state.CharacterSpacing) * win_state.HorizontalScaling;

				win_state.ClosePackage.Translate(win_tx, 0);
			}
			else
			{
				// Vertical advance: values are fetched again with ReplaceAssistant, the saved
				// position is restored and then moved by entry 2 × 0.001 × FontSize +
				// CharacterSpacing. Example: -1000 at size 10 moves by -10.
				win_state.EnableRegistry.ReplaceAssistant(cid, this.childUrl);
				double win_yd = (double)this.childUrl[2] * 0.001;

				double win_ty = win_yd * win_state.FontSize + win_state.CharacterSpacing;

				win_state.ClosePackage = win_tstateMatrix;
				win_state.ClosePackage.Translate(0, win_ty);
			}
		}

		/// <summary>
		/// Decides the visibility of an OCG or OCMD dictionary for the target. With no names
		/// dictionary, or any other Type, the result is true.
		/// </summary>
		internal bool OrderPane(PdfCosDictionary win_group, PdfLayerRenderTarget win_target)
		{
			bool win_visible = true;
			if (this.categoryID != null)
			{
				string win_type = win_group.GetKeyValueAsString(PdfNames.Type, "");
				if (win_type == "OCG")
				{
					win_visible = this.EnablePartition(win_group, win_target);
				}
				else if (win_type == "OCMD")
				{
					// OCGs may be an array or a single dictionary, which is wrapped in an array;
					// with neither, the result stays true.
					PdfCosArray win_ocgs = win_group[PdfNames.OCGs] as PdfCosArray;
					if (win_ocgs == null)
					{
						var win_dict = win_group[PdfNames.OCGs] as PdfCosDictionary;

						if (win_dict != null)
						{
							win_ocgs = new PdfCosArray();
							win_ocgs.Add(win_dict);
						}
					}

					if (win_ocgs != null)
					{
						bool[] win_states = new bool[win_ocgs.Length];

						for (int i = 0; i < win_ocgs.Length; i++)
						{
							win_states[i] = EnablePartition(win_ocgs[i] as PdfCosDictionary, win_target);
						}

						// The membership policy P defaults to AnyOn; an unrecognised value leaves
						// the result true.
						var win_membership = win_group.GetKeyValueAsString(PdfNames.P, "AnyOn");
						switch (win_membership)
						{
							// AllOn is true only when every group is on; an empty list gives true.
							case "AllOn":
								win_visible = true;
								for (int i = 0; i < win_states.Length; i++)
								{
									win_visible = win_visible && win_states[i];
								}
								break;
							// AnyOn is true when at least one group is on; an empty list gives
							// false.
							case "AnyOn":
								win_visible = false;
								for (int i = 0; i < win_states.Length; i++)
								{
									win_visible = win_visible || win_states[i];
								}
								break;
							case "AnyOff":
								win_visible = false;
								for (int i = 0; i < win_states.Length; i++)
								{
									win_visible = win_visible || win_states[i];
								}
								win_visible = !win_visible;
								break;
							case "AllOff":
								win_visible = true;
								for (int i = 0; i < win_states.Length; i++)
								{
									win_visible = win_visible && win_states[i];
								}
								win_visible = !win_visible;
								break;
							default:
								break;
						}
					}
				}
			}

			return win_visible;
		}

		/// <summary>
		/// Visibility of one OCG: a base value comes from the ViewState entry named by
		/// PdfCustomNames, then overrides come from the Usage dictionary, View first and then Print
		/// or Export for those targets. NoOCGroups makes every group visible.
		/// </summary>
		private bool EnablePartition(PdfCosDictionary group, PdfLayerRenderTarget target)
		{
			if (target == PdfLayerRenderTarget.NoOCGroups) return true;

			string win_visibility = group.GetKeyValueAsString(PdfCustomNames.ViewState, "");
			// True only when the entry equals the string NodeTree.ListMethod returns for 3606; a
			// missing entry gives false.
			bool win_visible = (win_visibility == NodeTree.ListMethod(3606));

			var win_tmpUsage = group[PdfNames.Usage] as PdfCosDictionary;
			if (win_tmpUsage != null)
			{
				PdfCosDictionary win_tmpView = win_tmpUsage[PdfNames.View] as PdfCosDictionary;
				if (win_tmpView != null)
				{
					var win_viewState = win_tmpView.GetKeyValueAsString(PdfNames.ViewState, "");
					// In each override, the 3606 string forces true and the 3613 string forces
					// false. Other values keep the earlier result, so the last matching override
					// wins.
					if (win_viewState == NodeTree.ListMethod(3606))
					{
						win_visible = true;
					}
					else if (win_viewState == NodeTree.ListMethod(3613))
					{
						win_visible = false;
					}
				}

				// Only the Print and Export targets look further; for other targets the View
				// result stands.
				switch (target)
				{
					case PdfLayerRenderTarget.Print:
						var win_tmpPrint = win_tmpUsage[PdfNames.Print] as PdfCosDictionary;
						if (win_tmpPrint != null)
						{
							var win_state = win_tmpPrint.GetKeyValueAsString(PdfNames.PrintState, "");
							if (win_state == NodeTree.ListMethod(3606))
							{
								win_visible = true;
							}
							else if (win_state == NodeTree.ListMethod(3613))
							{
								win_visible = false;
							}
						}
						break;
					case PdfLayerRenderTarget.Export:
						var win_tmpExport = win_tmpUsage[PdfNames.Export] as PdfCosDictionary;
						if (win_tmpExport != null)
						{
							var win_state = win_tmpExport.GetKeyValueAsString(PdfNames.ExportState, "");
							if (win_state == NodeTree.ListMethod(3606))
							{
								win_visible = true;
							}
							else if (win_state == NodeTree.ListMethod(3613))
							{
								win_visible = false;
							}
						}
						break;
				}
			}
			return win_visible;
		}
	}
}
