/*
 * Turns a PDF content stream into rendering calls. HandleOperator receives each operator with its
 * operands, reading numbers from index 1 of doubleOperands and names, strings and arrays from
 * objectOperands. It updates a stack of PdfRenderingGraphicsState objects, a path under
 * construction and the text matrices. The drawing itself is handed to delegate fields: painting,
 * clipping, clip unwinding, shadings, images, forms, tiling patterns, soft masks and finished text
 * runs. The owner must assign these before parsing, because they are invoked without null checks.
 * Color spaces and fonts are resolved from the current container's resources and cached per
 * container by resource name. HandleEndParsing closes any clip levels left open above the depth
 * the parse started at.
 */
using System;
using System.Collections.Generic;
using MivaFen;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;
using MivaFen.Imaging;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Uses the graphicsState stack and the context inherited from PdfContentParser; every resource
	/// lookup casts context to PdfContentStreamContainer, and most branches cast the top state to
	/// PdfRenderingGraphicsState.
	/// </summary>
	internal class MemoryLayout : PdfContentParser
	{
		private string instanceID;

		/// <summary>
		/// The path being built by m, l, re, c, v, y and h. It is handed to the painting and
		/// clipping delegates, and ResetPath replaces it after each painting operator or n.
		/// </summary>
		private GraphicPath currentPath;

		/// <summary>
		/// The clip depth that HandleEndParsing unwinds down to; it is 0 for a fresh parser, or the
		/// caller state's ClipDepth when a state is passed in.
		/// </summary>
		private int baseClipDepth;

		/// <summary>
		/// Incremented on each BT and copied into the state's RemovePlugin, so every text object
		/// gets its own ordinal.
		/// </summary>
		private int textObjectCount;

		/// <summary>
		/// Passed to PdfImageDecoder.Decode for images drawn with Do.
		/// </summary>
		private PdfImageDecoderContext imageDecoderContext;

		/// <summary>
		/// Only ThrowPageContentExceptions makes invalid operators and an unbalanced Q throw; any
		/// other value skips them silently.
		/// </summary>
		private PdfRenderingErrorHandling errorHandling;

		/// <summary>
		/// Passed to every MethodCollection font loader call in LoadFont except ProcessImage.
		/// </summary>
		internal PdfFontSubstitution wrapperAvailable;

		/// <summary>
		/// Invoked with the current path and top state for S, s, B, b, b* and B*, after any fill
		/// for the same operator.
		/// </summary>
		internal SelectionQueue cancelDisposed;

		/// <summary>
		/// Invoked with the path, the top state, a fill mode (nonzero for f, F, B and b; even-odd
		/// for f*, B* and b*) and false.
		/// </summary>
		internal FileStack logInstance;

		/// <summary>
		/// Invoked for W and W* with the path, the top state and a fill mode; unlike the painting
		/// operators, the path is not reset here.
		/// </summary>
		internal MenuItemLayout activeHandler;

		/// <summary>
		/// Invoked with no arguments once for each clip level being unwound, both on Q and in
		/// HandleEndParsing.
		/// </summary>
		internal TeltanexList keywordsList;

		/// <summary>
		/// Invoked for sh with the loaded shading, which is null when the name doesn't resolve.
		/// </summary>
		internal QueueHelper windowID;

		/// <summary>
		/// Invoked after an ExtGState dictionary soft mask has been stored on the state.
		/// </summary>
		internal ViewHelper lastGenerator;

		/// <summary>
		/// Receives images that are neither image masks nor carry a Mask.
		/// </summary>
		internal StreamSite category;

		/// <summary>
		/// Receives images that carry a Mask; for Do images, only when that mask has a stream.
		/// </summary>
		internal StreamSite handlerList;

		/// <summary>
		/// Receives images flagged IsImageMask, wrapped with the ImageRenderingSurface flag set to
		/// true.
		/// </summary>
		internal StreamSite nextLog;

		/// <summary>
		/// Invoked for a form XObject while its Parent entry points at this container.
		/// </summary>
		internal EditorToken rootVariable;

		/// <summary>
		/// Invoked for pattern type 1 on SCN (third argument true) and scn (false).
		/// </summary>
		internal Activator urlToken;

		/// <summary>
		/// Invoked with the state once per ShowText call, after all glyphs of that show have been
		/// recorded in CleanProject.
		/// </summary>
		internal AddinSerializer colorDisposed;

		/// <summary>
		/// Initializes a new instance of the content parser.
		/// </summary>
		internal MemoryLayout()
		{
			this.instanceID = Guid.NewGuid().ToString();
			// Replaces the top stack entry with a fresh rendering state, because later branches
			// cast the top state to PdfRenderingGraphicsState and would get null otherwise.
			this.graphicsState.Pop();
			this.graphicsState.Push(new PdfRenderingGraphicsState());
			// Creates the initial path so that m, re and the painting operators always find a
			// currentPath.
			this.ResetPath();
			this.resourceCache = new Dictionary<PdfContentStreamContainer, Dictionary<PdfCosName, Object>>();
			// 64 slots give room for whatever PublishFile writes; ShowGlyph reads only index 2.
			this.glyphMetrics = new double[64];
			this.baseClipDepth = 0;
			this.textObjectCount = 0;
			// Both constructors start in lenient mode; callers change it through FormatStub.
			this.errorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;
		}

		/// <summary>
		/// Scratch buffer that PublishFile fills for each glyph. It is shared by all glyphs of this
		/// parser, so its contents are valid only until the next ShowGlyph.
		/// </summary>
		double[] glyphMetrics;

		/// <summary>
		/// One dictionary per content container, keyed by resource name. The same inner dictionary
		/// holds color spaces (from both SetStrokeColorSpace and SetFillColorSpace) and font
		/// objects from LoadFont.
		/// </summary>
		Dictionary<PdfContentStreamContainer, Dictionary<PdfCosName, Object>> resourceCache;

		/// <summary>
		/// Initializes a new instance of the content parser.
		/// </summary>
		/// <param name="graphicsState">A graphics state object for rendering content.</param>
		internal MemoryLayout(PdfRenderingGraphicsState graphicsState) : base(graphicsState)
		{
			this.instanceID = Guid.NewGuid().ToString();
			this.graphicsState.Pop();
			// The top of the stack becomes a new rendering state built from the caller's state, so
			// this parse starts from the caller's colors, matrices and clip depth.
			this.graphicsState.Push(new PdfRenderingGraphicsState(graphicsState));
			this.ResetPath();
			this.resourceCache = new Dictionary<PdfContentStreamContainer, Dictionary<PdfCosName, Object>>();
			this.glyphMetrics = new double[64];
			// Taking the caller's clip depth as the base makes HandleEndParsing unwind only the
			// clips this parse added. Example: the caller is at 2 and the parse ends at 5, so 3
			// unwind calls.
			this.baseClipDepth = graphicsState.ClipDepth;
			// Continues BT numbering from the caller's last text object instead of restarting at
			// 0.
			this.textObjectCount = graphicsState.RemovePlugin;
			this.errorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;
		}

		/// <summary>
		/// Gets or sets the clipping depth at which parsing started.
		/// </summary>
		internal int CheckLine 
		{ 
			get 
			{ 
				return this.baseClipDepth; 
			} 
			set 
			{ 
				this.baseClipDepth = value; 
			} 
		}

		/// <summary>
		/// Gets or sets the number of BT operators met in the content stream.
		/// </summary>
		internal int ReplaceNetwork 
		{ 
			get 
			{ 
				return this.textObjectCount; 
			} 
			set 
			{ 
				this.textObjectCount = value; 
			} 
		}

		/// <summary>
		/// Gets or set rendering image decoder context.
		/// </summary>
		internal PdfImageDecoderContext ExtractEmulator 
		{ 
			get 
			{ 
				return this.imageDecoderContext; 
			} 
			set 
			{ 
				this.imageDecoderContext = value; 
			} 
		}

		/// <summary>
		/// Gets or sets page content error handling. This value apply only to rendering content streams.
		/// </summary>
		internal PdfRenderingErrorHandling FormatStub 
		{ 
			get 
			{ 
				return this.errorHandling; 
			} 
			set 
			{ 
				this.errorHandling = value; 
			} 
		}
		
		/// <summary>
		/// Starts a new path holding one MoveTo item whose two points are 0. The m and re branches
		/// overwrite such a pending MoveTo in place instead of appending another.
		/// </summary>
		private void ResetPath()  
		{
			GraphicPathItem item = new GraphicPathItem();
			item.ItemCommand = (int)GraphicPathCommand.MoveTo;
			item.Points = new double[2];
			
			this.currentPath = new GraphicPath(item);
		}

		/// <summary>
		/// Dispatches one operator. Numeric operands are read from index 1 upward, and object
		/// operands from index 0. Each branch mutates the top of graphicsState or currentPath, or
		/// calls a delegate field.
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
		{
			// Invalid operators never reach a branch; in lenient mode they are dropped without a
			// trace.
			if (!this.IsValidOperator(op, doubleOperands, objectOperands))
			{
				if (this.errorHandling == PdfRenderingErrorHandling.ThrowPageContentExceptions)
				{
					// The message includes the operator, doubleOperands[0] and the number of
					// object operands.
					string message = String.Format(ComponentDictionary.IncreaseVector(105),
															op, doubleOperands[0], objectOperands.Count);

					throw new PdfInvalidPageContentException(message);
				}
				return;
			}

			// q pushes a new rendering state built from the current one, so changes after q are
			// discarded by the matching Q.
			if (op == PdfContentStreamOperatorType.q)
			{
				PdfGraphicsState state = this.graphicsState.Peek();
				this.graphicsState.Push(new PdfRenderingGraphicsState(state as PdfRenderingGraphicsState));
			}
			else if (op == PdfContentStreamOperatorType.Q)
			{
				// The bottom entry is never popped, so an extra Q cannot empty the stack.
				if (this.graphicsState.Count > 1)
				{
					PdfGraphicsState state = this.graphicsState.Peek();

					// Read before popping, because the clip levels to close are those that belong
					// to the state being discarded.
					int clipCount = state.ClipDepth;

					PdfGraphicsState poped = this.graphicsState.Pop();
			
					state = this.graphicsState.Peek();

					// Closes every clip level the popped state added. Example: popped ClipDepth 3
					// and restored ClipDepth 1 give two keywordsList calls.
					while(clipCount > state.ClipDepth)
					{
						this.keywordsList();
						clipCount--;
					}
				}
				else if (this.errorHandling == PdfRenderingErrorHandling.ThrowPageContentExceptions)
				{
					// An unbalanced Q throws only in ThrowPageContentExceptions mode; otherwise it
					// is ignored.
					throw new PdfInvalidPageContentException(ComponentDictionary.IncreaseVector(315));
				}
			}
			else if (op == PdfContentStreamOperatorType.gs)
			{
				// The ExtGState name operand is applied to the current top state in place.
				PdfCosName graphicsStateID = objectOperands[0] as PdfCosName;

				ApplyGraphicsState(graphicsStateID, graphicsState.Peek());
			}
			else if (op == PdfContentStreamOperatorType.CS)
			{
				PdfCosName colorSpaceID = objectOperands[0] as PdfCosName;

				SetStrokeColorSpace(colorSpaceID);
			}
			else if (op == PdfContentStreamOperatorType.cs)
			{
				PdfCosName colorSpaceID = objectOperands[0] as PdfCosName;

				SetFillColorSpace(colorSpaceID);
			
			}
			else if (op == PdfContentStreamOperatorType.SC)
			{
				// Copies as many operands as the stroke color space has components, starting at
				// index 1. Example: an RGB space takes doubleOperands[1..3].
				PdfGraphicsState state = this.graphicsState.Peek();

				double[] arr = new double[state.StrokeColorSpace.ColorComponentCount];
              
				Array.Copy(doubleOperands, 1, arr, 0, arr.Length);

				state.StrokeColor = arr;

			}
			else if (op == PdfContentStreamOperatorType.SCN)
			{
				// SCN is ignored when no stroke color space has been set.
				PdfGraphicsState state = this.graphicsState.Peek();

				if (state.StrokeColorSpace != null)
				{
                    if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
					{
						// For pattern spaces the operand is a pattern name, not a color; it is
						// stored as the color space ID.
						state.StrokeColorSpaceID = objectOperands[0].ToString();

						PdfCosDictionary pattern = (this.context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
						
						if (pattern != null)
						{
							// A missing PatternType reads as 0 and matches neither branch, so
							// nothing changes.
							int patternType = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);

							// Type 1 (tiling, in PDF) goes to urlToken; type 2 (shading) builds a
							// GraphicPattern from LoadShading, which also applies the pattern's
							// Matrix.
							if (patternType == 1)
							{
								this.urlToken(pattern, state as PdfRenderingGraphicsState, true);
							}
							else if (patternType == 2)
							{
								(state as PdfRenderingGraphicsState).StrokePattern = new GraphicPattern();
								(state as PdfRenderingGraphicsState).StrokePattern.Shading = LoadShading(pattern);
							}
						}	
					}
					else 
					{
						// A non-pattern SCN behaves like SC.
						double[] arr = new double[state.StrokeColorSpace.ColorComponentCount];
              
						Array.Copy(doubleOperands, 1, arr, 0, arr.Length);

						state.StrokeColor = arr;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.sc)
			{
				PdfGraphicsState state = this.graphicsState.Peek();

				double[] arr = new double[state.FillColorSpace.ColorComponentCount];
              
				Array.Copy(doubleOperands, 1, arr, 0, arr.Length);

				state.FillColor = arr;
			}
			else if (op == PdfContentStreamOperatorType.scn)
			{
				PdfGraphicsState state = this.graphicsState.Peek();

				// Mirrors SCN for the fill side, with urlToken receiving false and the result
				// stored in FillPattern.
				if (state.FillColorSpace != null)
				{
                    if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
					{
						state.FillColorSpaceID = objectOperands[0].ToString();

						PdfCosDictionary pattern = (this.context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
						
						if (pattern != null)
						{
							int patternType = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);

							if (patternType == 1)
							{
								this.urlToken(pattern, state as PdfRenderingGraphicsState, false);
							}
							else if (patternType == 2)
							{
								(state as PdfRenderingGraphicsState).FillPattern = new GraphicPattern();
								(state as PdfRenderingGraphicsState).FillPattern.Shading = LoadShading(pattern);
							}
						}
					}
					else 
					{
						double[] arr = new double[state.FillColorSpace.ColorComponentCount];
              
						Array.Copy(doubleOperands, 1, arr, 0, arr.Length);

						state.FillColor = arr;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.RG)
			{
				// RG, rg, K, k, G and g first switch to the matching device space, which also
				// resets the color to its default, then copy the operands over it. Example: rg 1 0
				// 0 sets the fill to {1, 0, 0}.
				this.SetStrokeColorSpace(PdfNames.DeviceRGB);

				PdfGraphicsState state = this.graphicsState.Peek();

				double[] arr = new double[state.StrokeColorSpace.ColorComponentCount];
              
				Array.Copy(doubleOperands, 1, arr, 0, arr.Length);

				state.StrokeColor = arr;
			}
			else if (op == PdfContentStreamOperatorType.rg)
			{
				this.SetFillColorSpace(PdfNames.DeviceRGB);

				PdfGraphicsState s = this.graphicsState.Peek();

				double[] arr = new double[s.FillColorSpace.ColorComponentCount];
              
				Array.Copy(doubleOperands, 1, arr, 0, arr.Length);

				s.FillColor = arr;
			}
			else if (op == PdfContentStreamOperatorType.K)
			{
				this.SetStrokeColorSpace(PdfNames.DeviceCMYK);

				PdfGraphicsState s = this.graphicsState.Peek();

				double[] arr = new double[s.StrokeColorSpace.ColorComponentCount];
              
				Array.Copy(doubleOperands, 1, arr, 0, arr.Length);

				s.StrokeColor = arr;
			}
			else if (op == PdfContentStreamOperatorType.k)
			{
				SetFillColorSpace(PdfNames.DeviceCMYK);

				PdfGraphicsState s = this.graphicsState.Peek();

				double[] arr = new double[s.FillColorSpace.ColorComponentCount];
              
				Array.Copy(doubleOperands, 1, arr, 0, arr.Length);

				s.FillColor = arr;
			}
			else if (op == PdfContentStreamOperatorType.G)
			{
				this.SetStrokeColorSpace(PdfNames.DeviceGray);

				PdfGraphicsState s = this.graphicsState.Peek();

				double[] arr = new double[s.StrokeColorSpace.ColorComponentCount];
              
				Array.Copy(doubleOperands, 1, arr, 0, arr.Length);

				s.StrokeColor = arr;
			}
			else if (op == PdfContentStreamOperatorType.g)
			{
				SetFillColorSpace(PdfNames.DeviceGray);

				PdfGraphicsState s = this.graphicsState.Peek();

				double[] arr = new double[s.FillColorSpace.ColorComponentCount];
              
				Array.Copy(doubleOperands, 1, arr, 0, arr.Length);

				s.FillColor = arr;
			}
			else if (op == PdfContentStreamOperatorType.cm)
			{
				// The six operands a to f form the matrix that is combined into the current
				// state's CTM.
				PdfMatrix m = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);

				PdfGraphicsState state = this.graphicsState.Peek();

				state.CTM.Multiply(m, false);
			}
			else if (op == PdfContentStreamOperatorType.m)
			{
				// A new subpath start replaces a MoveTo that is still pending, so consecutive m
				// operators, or m straight after ResetPath, don't leave empty subpaths.
				if (this.currentPath.CopySelection.ItemCommand == (int)GraphicPathCommand.MoveTo)
				{
					this.currentPath.CopySelection.Points = new double[2] { doubleOperands[1], doubleOperands[2] };
				}
				else 
				{
					GraphicPathItem item = new GraphicPathItem();
					item.ItemCommand = (int)GraphicPathCommand.MoveTo;
					item.Points      = new double[2] { doubleOperands[1], doubleOperands[2] };

					this.currentPath.RegisterDrive(item);
				}			
			}
			else if (op == PdfContentStreamOperatorType.l)
			{
				// Each l appends a LineTo to the last point; it doesn't check that a MoveTo came
				// first.
				GraphicPathItem item = new GraphicPathItem();
				item.ItemCommand = (int)GraphicPathCommand.LineTo;
				item.Points      = new double[2] { doubleOperands[1], doubleOperands[2] };

				this.currentPath.RegisterDrive(item);
			}
			else if (op == PdfContentStreamOperatorType.re)
			{
				// re becomes a closed four-corner subpath.
				double x = doubleOperands[1];
				double y = doubleOperands[2];
				double w = doubleOperands[3];
				double h = doubleOperands[4];

				GraphicPathItem item = null;

				if (this.currentPath.CopySelection.ItemCommand == (int)GraphicPathCommand.MoveTo)
				{
					this.currentPath.CopySelection.Points = new double[2] { x, y };
				}
				else 
				{
					item = new GraphicPathItem();
					item.ItemCommand = (int)GraphicPathCommand.MoveTo;
					item.Points      = new double[2] { x, y };

					this.currentPath.RegisterDrive(item);
				}

				// Example: x=10, y=20, w=30, h=40 gives corners (40,20), (40,60) and (10,60), then
				// ClosePath.
				item = new GraphicPathItem();
				item.ItemCommand = (int)GraphicPathCommand.LineTo;
				item.Points      = new double[2] { x + w, y };

				this.currentPath.RegisterDrive(item);

				item = new GraphicPathItem();
				item.ItemCommand = (int)GraphicPathCommand.LineTo;
				item.Points      = new double[2] { x + w, y + h };

				this.currentPath.RegisterDrive(item);
				
				item = new GraphicPathItem();
				item.ItemCommand = (int)GraphicPathCommand.LineTo;
				item.Points      = new double[2] { x, y + h };

				this.currentPath.RegisterDrive(item);

				item = new GraphicPathItem();
				item.ItemCommand = (int)GraphicPathCommand.ClosePath;
				item.Points      = new double[0];

				this.currentPath.RegisterDrive(item);

				// The trailing MoveTo leaves the current point at (x, y), as PDF requires after
				// re. A following m or re overwrites it instead of appending.
				item = new GraphicPathItem();
				item.ItemCommand = (int)GraphicPathCommand.MoveTo;
				item.Points      = new double[2] { x, y };

				this.currentPath.RegisterDrive(item);
			}
			else if (op == PdfContentStreamOperatorType.c)
			{
				// All six operands are stored: two control points and the end point.
				GraphicPathItem item = new GraphicPathItem();
				item.ItemCommand = (int)GraphicPathCommand.CurveTo;
				item.Points      = new double[6] { doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6] };

				this.currentPath.RegisterDrive(item);
			}
			else if (op == PdfContentStreamOperatorType.v)
			{
				// v supplies only the second control point and end point; in PDF the first control
				// point is the current point, which the CurveTo1 command stands for.
				GraphicPathItem item = new GraphicPathItem();
				item.ItemCommand = (int)GraphicPathCommand.CurveTo1;
				item.Points      = new double[4] { doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4] };

				this.currentPath.RegisterDrive(item);
			}
			else if (op == PdfContentStreamOperatorType.y)
			{
				// y supplies the first control point and end point; in PDF the second control
				// point equals the end point, which the CurveTo2 command stands for.
				GraphicPathItem item = new GraphicPathItem();
				item.ItemCommand = (int)GraphicPathCommand.CurveTo2;
				item.Points      = new double[4] { doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4] };

				this.currentPath.RegisterDrive(item);
			}
			else if (op == PdfContentStreamOperatorType.h)
			{
				// ClosePath items always carry an empty point array.
				GraphicPathItem item = new GraphicPathItem();
				item.ItemCommand = (int)GraphicPathCommand.ClosePath;
				item.Points      = new double[0];

				this.currentPath.RegisterDrive(item);
			}
			else if (op == PdfContentStreamOperatorType.n)
			{
				// n drops the path without painting. Any earlier W or W* has already passed the
				// path to activeHandler.
				this.ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.w)
			{
				PdfGraphicsState s = this.graphicsState.Peek();
				s.LineWidth = doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.j)
			{
				PdfGraphicsState s = this.graphicsState.Peek();
				// The number is truncated to int and cast to the enum without a range check.
				s.LineJoin = (PdfLineJoin) ((int)doubleOperands[1]);
			}
			else if (op == PdfContentStreamOperatorType.J)
			{
				PdfGraphicsState s = this.graphicsState.Peek();
				s.LineCap = (PdfLineCap) ((int)doubleOperands[1]);
			}
			else if (op == PdfContentStreamOperatorType.d)
			{
				PdfGraphicsState s = this.graphicsState.Peek();
				s.DashPhase = doubleOperands[1];
				// The phase comes from the numeric operands; the dash array comes from the first
				// object operand.
				s.DashPattern = ProjectOptions.IncreaseVector(objectOperands[0] as PdfCosArray);
			}
			else if (op == PdfContentStreamOperatorType.S)
			{
				// After every painting operator the path is reset, so it never carries over into
				// the next path.
				this.cancelDisposed(this.currentPath, (graphicsState.Peek() as PdfRenderingGraphicsState));
				
				this.ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.s)
			{
				// s closes the subpath before stroking; b and b* do the same before filling and
				// stroking.
				GraphicPathItem item = new GraphicPathItem();
				item.ItemCommand = (int)GraphicPathCommand.ClosePath;
				item.Points      = new double[0];

				this.currentPath.RegisterDrive(item);
				
				this.cancelDisposed(this.currentPath, (graphicsState.Peek() as PdfRenderingGraphicsState));

				this.ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.f || op == PdfContentStreamOperatorType.F)
			{
				// f and F share one branch, both using the nonzero winding rule.
				this.logInstance(this.currentPath, (graphicsState.Peek() as PdfRenderingGraphicsState), PdfFillMode.NonZeroWindingNumber, false);

				this.ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.f_Asterisk)
			{
				this.logInstance(this.currentPath, (graphicsState.Peek() as PdfRenderingGraphicsState), PdfFillMode.EvenOdd, false);

				this.ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.B)
			{
				// The fill is issued before the stroke, so the stroke is drawn over the filled
				// area.
				this.logInstance(this.currentPath, (graphicsState.Peek() as PdfRenderingGraphicsState), PdfFillMode.NonZeroWindingNumber, false);

				this.cancelDisposed(this.currentPath, (graphicsState.Peek() as PdfRenderingGraphicsState));

				this.ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.b)
			{
				GraphicPathItem item = new GraphicPathItem();
				item.ItemCommand = (int)GraphicPathCommand.ClosePath;
				item.Points      = new double[0];

				this.currentPath.RegisterDrive(item);
				
				this.logInstance(this.currentPath, (graphicsState.Peek() as PdfRenderingGraphicsState), PdfFillMode.NonZeroWindingNumber, false);

				this.cancelDisposed(this.currentPath, (graphicsState.Peek() as PdfRenderingGraphicsState));

				this.ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.b_Asterisk)
			{
				GraphicPathItem item = new GraphicPathItem();
				item.ItemCommand = (int)GraphicPathCommand.ClosePath;
				item.Points      = new double[0];

				this.currentPath.RegisterDrive(item);
				
				this.logInstance(this.currentPath, (graphicsState.Peek() as PdfRenderingGraphicsState), PdfFillMode.EvenOdd, false);

				this.cancelDisposed(this.currentPath, (graphicsState.Peek() as PdfRenderingGraphicsState));

				this.ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.B_Asterisk)
			{
				this.logInstance(this.currentPath, (graphicsState.Peek() as PdfRenderingGraphicsState), PdfFillMode.EvenOdd, false);

				this.cancelDisposed(this.currentPath, (graphicsState.Peek() as PdfRenderingGraphicsState));

				this.ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.W)
			{
				// In PDF, a clip takes effect at the path's painting operator, which is why the
				// path stays in place here until that operator resets it.
				this.activeHandler(this.currentPath, (graphicsState.Peek() as PdfRenderingGraphicsState), PdfFillMode.NonZeroWindingNumber, false);
			}
			else if (op == PdfContentStreamOperatorType.W_Asterisk)
			{
				this.activeHandler(this.currentPath, (graphicsState.Peek() as PdfRenderingGraphicsState), PdfFillMode.EvenOdd, false);
			}
			else if (op == PdfContentStreamOperatorType.sh)
			{
				// The sh operand names a shading resource; LoadShading returns null when it is
				// missing.
				PdfCosName shadingID = objectOperands[0] as PdfCosName;

				GraphicShading shading = this.LoadShading(shadingID);

				this.windowID(shading, this.graphicsState.Peek() as PdfRenderingGraphicsState);
			}

				//Images
			else if (op == PdfContentStreamOperatorType.Do)
			{
				// The XObject is looked up in the current container's resources. An unknown name,
				// or a missing Subtype, does nothing.
				PdfCosName xobjectID = objectOperands[0] as PdfCosName;
					
				PdfCosStream xobject = (this.context as PdfContentStreamContainer).GetXObjectResource(xobjectID);
				
				if (xobject != null)
				{
					PdfCosName subtype = ((PdfCosDictionary)xobject)[PdfNames.Subtype] as PdfCosName;
					
					if (subtype != null)
					{
						if (subtype.Value == ComponentDictionary.IncreaseVector(447))
						{
							// Decoded with both boolean options set and the configured decoder
							// context. An undecodable image, or one without a stream, is skipped.
							PdfVisualImage image = PdfImageDecoder.Decode(xobject, true, true, this.imageDecoderContext);
                    

							if (image != null && image.ImageStream != null)
							{
								// The route is chosen in order: IsImageMask goes to nextLog, no
								// Mask goes to category, and a Mask with a stream goes to
								// handlerList.
								if (image.IsImageMask)
								{			
									this.nextLog(new GraphicImage(new ImageRenderingSurface(image, true)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
								}
								else
								{
									if (image.Mask == null)
									{
										this.category(new GraphicImage(new ImageRenderingSurface(image, false)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
									}
									else
									{
										// A Mask that has no stream draws nothing at all.
										if (image.Mask.ImageStream != null)
										{
											this.handlerList(new GraphicImage(new ImageRenderingSurface(image, false)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
										}
									}
								}	
							}
						}
							//Forms
						else if (subtype.Value == ComponentDictionary.IncreaseVector(460))
						{
							((PdfCosDictionary)xobject)[PdfNames.Parent] = (this.context as PdfContentStreamContainer).ContentStreamContainer;
                    
							// The Parent entry points at this container only while rootVariable
							// runs, and is set to null right afterwards.
							this.rootVariable(xobject, this.graphicsState.Peek() as PdfRenderingGraphicsState);

							((PdfCosDictionary)xobject)[PdfNames.Parent] = (PdfCosObject)null;
						}
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BI)
			{
				// The inline image is read by HandleInlineImage from the current container with no
				// extra dictionary, then routed like Do images.
				PdfVisualImage image = this.HandleInlineImage(this.context as PdfContentStreamContainer, (PdfCosDictionary)null, true);

				if (image != null)
				{
					if (image.IsImageMask)
					{
						this.nextLog(new GraphicImage(new ImageRenderingSurface(image, true)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
					}
					else
					{
						if (image.Mask == null)
						{
							this.category(new GraphicImage(new ImageRenderingSurface(image, false)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
						}
						else
						{
							// Unlike Do, the mask's stream isn't checked here before calling
							// handlerList.
							this.handlerList(new GraphicImage(new ImageRenderingSurface(image, false)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
						}
					}	
							
				}
			}

				//TEXT STATE
			else if (op == PdfContentStreamOperatorType.BT)
			{
				PdfRenderingGraphicsState state = this.graphicsState.Peek() as PdfRenderingGraphicsState;

				// Example: the third BT of a parse started with no prior count stores RemovePlugin
				// = 3.
				this.textObjectCount += 1;
				state.RemovePlugin = this.textObjectCount;

				// Tm and Tlm point to the same new matrix. ListXmlFile is a separate matrix, and
				// ShowGlyph advances only ListXmlFile.
				state.Tm = new PdfMatrix();
				state.Tlm = state.Tm;
				state.ListXmlFile = new PdfMatrix();
			}
			else if (op == PdfContentStreamOperatorType.Tm)
			{
				// The matrix from Tm becomes both Tm and Tlm, and ListXmlFile gets its own copy so
				// glyph advances don't alter the line matrix.
				PdfMatrix m = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);

				PdfRenderingGraphicsState state = this.graphicsState.Peek() as PdfRenderingGraphicsState;

				state.Tm = m;
				state.Tlm = m;
				state.ListXmlFile = new PdfMatrix(m);
			}
			else if (op == PdfContentStreamOperatorType.Tr)
			{
				PdfGraphicsState state = this.graphicsState.Peek();
				state.TextRenderingMode = (PdfTextRenderingMode)((int)doubleOperands[1]);
			}
			else if (op == PdfContentStreamOperatorType.Tz)
			{
				PdfGraphicsState state = this.graphicsState.Peek();
				// The operand is a percentage. Example: Tz 150 stores 1.5, which ShowGlyph and
				// AdvanceText multiply into horizontal advances.
				state.HorizontalScaling = doubleOperands[1] / 100;
			}
			else if (op == PdfContentStreamOperatorType.Ts)
			{
				PdfGraphicsState state = this.graphicsState.Peek();
				state.TextRise = doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.Tc)
			{
				PdfGraphicsState state = this.graphicsState.Peek();
				state.CharacterSpacing = doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.Tw)
			{
				PdfGraphicsState state = this.graphicsState.Peek();
				state.WordSpacing = doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.TL)
			{
				PdfGraphicsState state = this.graphicsState.Peek();
				state.TextLeading = doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.Td)
			{
				PdfRenderingGraphicsState state = this.graphicsState.Peek() as PdfRenderingGraphicsState;

				// Moves the line start, then restarts both Tm and the glyph position matrix from
				// it.
				state.Tlm.Translate(doubleOperands[1], doubleOperands[2]);

				state.Tm = new PdfMatrix(state.Tlm);

				state.ListXmlFile = new PdfMatrix(state.Tlm);

			}
			else if (op == PdfContentStreamOperatorType.TD)
			{
				PdfRenderingGraphicsState state = this.graphicsState.Peek() as PdfRenderingGraphicsState;

				// TD also sets the leading to minus ty. Example: TD 0 -14 gives a leading of 14,
				// which T* and the apostrophe operator reuse.
				state.TextLeading = -doubleOperands[2];

				state.Tlm.Translate(doubleOperands[1], doubleOperands[2]);

				state.Tm = new PdfMatrix(state.Tlm);

				state.ListXmlFile = new PdfMatrix(state.Tlm);
			}
			else if (op == PdfContentStreamOperatorType.T_Asterisk)
			{
				PdfRenderingGraphicsState state = this.graphicsState.Peek() as PdfRenderingGraphicsState;

				// T* moves down by the leading, as Td 0 -TL would.
				state.Tlm.Translate(0, -(state.TextLeading));

				state.Tm = new PdfMatrix(state.Tlm);

				state.ListXmlFile = new PdfMatrix(state.Tlm);
			}
			else if (op == PdfContentStreamOperatorType.Tf)
			{
				PdfCosName fontID = objectOperands[0] as PdfCosName;
		
				double fontSize = doubleOperands[1];

				PdfRenderingGraphicsState state = this.graphicsState.Peek() as PdfRenderingGraphicsState;

				// ClearImage holds the loaded font object; when it is null, ShowText draws nothing
				// until another Tf succeeds.
				state.ClearImage = this.LoadFont(state, fontID);
                
				state.FontSize = fontSize;
			}
			else if (op == PdfContentStreamOperatorType.Tj || op == PdfContentStreamOperatorType.TJ)
			{
				// Tj passes a string and TJ an array; ShowText tells them apart by COS type.
				this.ShowText(objectOperands[0]);
			}
			else if (op == PdfContentStreamOperatorType.Apostrophe)
			{
				PdfRenderingGraphicsState state = this.graphicsState.Peek() as PdfRenderingGraphicsState;

				// The apostrophe operator moves to the next line first, then shows its string.
				state.Tlm.Translate(0, -(state.TextLeading));

				state.Tm = new PdfMatrix(state.Tlm);

				state.ListXmlFile = new PdfMatrix(state.Tlm);

				this.ShowText(objectOperands[0]);
			}
			else if (!Enum.IsDefined(typeof(PdfContentStreamOperatorType), op))
			{
				// Only values outside the operator enum throw, whatever the error handling mode. A
				// defined operator with no branch above is ignored.
				throw new PdfInvalidPageContentException(ComponentDictionary.IncreaseVector(471));
			}
		}

		/// <summary>
		/// Runs after the last operator. Clip levels still open on the top state above
		/// baseClipDepth are closed one keywordsList call at a time.
		/// </summary>
		public override void HandleEndParsing()
		{
			PdfGraphicsState state = this.graphicsState.Peek();

			int clipCount = state.ClipDepth;
			
			// Example: ClipDepth 4 with a base of 2 gives two calls. A state at or below the base
			// gives none.
			while(clipCount > this.baseClipDepth)
			{
				this.keywordsList();
				clipCount--;
			}
		}
  
  
		/// <summary>
		/// Applies the ExtGState resource named by gs to the given state. An unknown name changes
		/// nothing.
		/// </summary>
		private void ApplyGraphicsState(PdfCosName graphicsStateID, PdfGraphicsState state)
		{
			PdfCosDictionary graphicsState = (this.context as PdfContentStreamContainer).GetGraphicsStateResource(
				graphicsStateID);
            
			if (graphicsState != null)
			{
				// The current alpha values serve as defaults, so entries missing from the
				// dictionary leave them as they are.
				state.FillAlpha = graphicsState.GetKeyValueAsNumber(PdfNames.ca, state.FillAlpha);
				state.StrokeAlpha = graphicsState.GetKeyValueAsNumber(PdfNames.CA, state.StrokeAlpha);

				// An SMask dictionary builds a soft mask through GraphicSoftMask.InsertComponent
				// and notifies lastGenerator. An SMask name clears the mask only when it matches
				// the one compared below.
				PdfCosDictionary maskDict = graphicsState[PdfNames.SMask] as PdfCosDictionary;
                
				if (maskDict != null)
				{
					(state as PdfRenderingGraphicsState).HideSelection = GraphicSoftMask.InsertComponent(maskDict);
					this.lastGenerator((state as PdfRenderingGraphicsState));
				}
				else
				{
					PdfCosName maskName = graphicsState[PdfNames.SMask] as PdfCosName;
                    
					if(maskName != null) 
					{
						if(maskName.Value == ComponentDictionary.IncreaseVector(546))
						{
							(state as PdfRenderingGraphicsState).HideSelection = null;
						}
					}
				}

				try
				{
					// The BM entry is read as a string with a fallback value and stripped of its
					// first character before a case-insensitive parse into PdfBlendMode.
					string blendMode = graphicsState.GetKeyValueAsString(PdfNames.BM, ComponentDictionary.IncreaseVector(557));

					// Any failure while reading or parsing, such as an unknown mode name, is
					// swallowed and leaves the previous BlendMode in place.
					state.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), blendMode.Substring(1), true);
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Resolves a stroke color space name and stores it on the top state, creating the
		/// per-container cache on first use.
		/// </summary>
		private void SetStrokeColorSpace(PdfCosName colorSpaceID)
		{
			PdfGraphicsState s = this.graphicsState.Peek();

			PdfContentStreamContainer c = this.context as PdfContentStreamContainer;

			if (!this.resourceCache.ContainsKey(c))
			{
				this.resourceCache[c] = new Dictionary<PdfCosName, Object>();
			}

			Dictionary<PdfCosName, Object> colorSpaces = this.resourceCache[c];

			// On a cache hit the cached space is reused. The three device names also reset the
			// color and ID to defaults, as on first use; other names leave the current color
			// unchanged.
			if (colorSpaces.ContainsKey(colorSpaceID))
			{
				s.StrokeColorSpace = (PdfColorSpace)colorSpaces[colorSpaceID];

				// The defaults are three zeros for the RGB space, 0, 0, 0, 1 for CMYK and a single
				// 0 for gray.
				if (colorSpaceID.Value == ComponentDictionary.IncreaseVector(572))
				{
					s.StrokeColorSpaceID = ComponentDictionary.IncreaseVector(572);
                    s.StrokeColor = new double[]{0, 0, 0};
				}
                else if (colorSpaceID.Value == ComponentDictionary.IncreaseVector(593))
				{
					s.StrokeColorSpaceID = ComponentDictionary.IncreaseVector(593);
                    s.StrokeColor = new double[]{0, 0, 0, 1};
				}
				else if (colorSpaceID.Value == ComponentDictionary.IncreaseVector(616))
				{
					s.StrokeColorSpaceID = ComponentDictionary.IncreaseVector(616);
                    s.StrokeColor = new double[]{0};
				}
			}
			else
			{
				// On a miss, a pattern space gets no color or ID here; SCN sets the ID when the
				// pattern is selected.
				if (colorSpaceID.Value == ComponentDictionary.IncreaseVector(639))
				{
					s.StrokeColorSpace = new PdfPatternColorSpace(null);
				}
				else if (colorSpaceID.Value == ComponentDictionary.IncreaseVector(572))
				{
					s.StrokeColorSpace = new PdfRgbColorSpace();
					s.StrokeColorSpaceID = ComponentDictionary.IncreaseVector(572);
                    s.StrokeColor = new double[]{0f, 0f, 0f};
				}
				else if (colorSpaceID.Value == ComponentDictionary.IncreaseVector(593))
				{
					s.StrokeColorSpace = new PdfCmykColorSpace();
					s.StrokeColorSpaceID = ComponentDictionary.IncreaseVector(593);
                    s.StrokeColor = new double[]{0f, 0f, 0f, 1f};
				}
				else if (colorSpaceID.Value == ComponentDictionary.IncreaseVector(616))
				{
					s.StrokeColorSpace = new PdfGrayColorSpace();
					s.StrokeColorSpaceID = ComponentDictionary.IncreaseVector(616);
                    s.StrokeColor = new double[]{0};
				}
				else
				{
					// Names other than the pattern and device names are resolved from the
					// container's color space resources. Indexed spaces are initialised once,
					// before caching.
					PdfCosObject colorSpace = (this.context as PdfContentStreamContainer).GetColorSpaceResource(colorSpaceID);
                    
					s.StrokeColorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpace);
										
					PdfIndexedColorSpace cs = s.StrokeColorSpace as PdfIndexedColorSpace;
					
					if (cs != null)
					{
						cs.Init();
					}
				}
				
				// The resolved space is cached under its name, so later lookups in the same
				// container skip resource resolution.
				colorSpaces[colorSpaceID] = s.StrokeColorSpace;
			}
		}

		/// <summary>
		/// Fill-side mirror of SetStrokeColorSpace, sharing the same cache, so a space resolved for
		/// stroking is reused for filling.
		/// </summary>
		private void SetFillColorSpace(PdfCosName colorSpaceID)
		{
			PdfGraphicsState s = this.graphicsState.Peek();

			PdfContentStreamContainer c = this.context as PdfContentStreamContainer;

			if (!this.resourceCache.ContainsKey(c))
			{
				this.resourceCache[c] = new Dictionary<PdfCosName, Object>();
			}

			Dictionary<PdfCosName, Object> colorSpaces = this.resourceCache[c];

			if (colorSpaces.ContainsKey(colorSpaceID))
			{
				s.FillColorSpace = (PdfColorSpace)colorSpaces[colorSpaceID];

				if (colorSpaceID.Value == ComponentDictionary.IncreaseVector(572))
				{
					s.FillColorSpaceID = ComponentDictionary.IncreaseVector(572);
                    s.FillColor = new double[]{0, 0, 0};
				}
                else if (colorSpaceID.Value == ComponentDictionary.IncreaseVector(593))
				{
					s.FillColorSpaceID = ComponentDictionary.IncreaseVector(593);
                    s.FillColor = new double[]{0, 0, 0, 1};
				}
				else if (colorSpaceID.Value == ComponentDictionary.IncreaseVector(616))
				{
					s.FillColorSpaceID = ComponentDictionary.IncreaseVector(616);
                    s.FillColor = new double[]{0};
				}
			}
			else
			{
				if (colorSpaceID.Value == ComponentDictionary.IncreaseVector(639))
				{
					s.FillColorSpace = new PdfPatternColorSpace(null);
				}
				else if (colorSpaceID.Value == ComponentDictionary.IncreaseVector(572))
				{
					s.FillColorSpace = new PdfRgbColorSpace();
					s.FillColorSpaceID = ComponentDictionary.IncreaseVector(572);
                    s.FillColor = new double[]{0f, 0f, 0f};
				}
				else if (colorSpaceID.Value == ComponentDictionary.IncreaseVector(593))
				{
					s.FillColorSpace = new PdfCmykColorSpace();
					s.FillColorSpaceID = ComponentDictionary.IncreaseVector(593);
                    s.FillColor = new double[]{0f, 0f, 0f, 1f};
				}
				else if (colorSpaceID.Value == ComponentDictionary.IncreaseVector(616))
				{
					s.FillColorSpace = new PdfGrayColorSpace();
					s.FillColorSpaceID = ComponentDictionary.IncreaseVector(616);
                    s.FillColor = new double[]{0};
				}
				else
				{
					PdfCosObject colorSpace = (this.context as PdfContentStreamContainer).GetColorSpaceResource(colorSpaceID);

					s.FillColorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpace);

					PdfIndexedColorSpace cs = s.FillColorSpace as PdfIndexedColorSpace;
					
					if (cs != null)
					{
						cs.Init();
					}
				}
				
				colorSpaces[colorSpaceID] = s.FillColorSpace;
			}            
		}
		
		/// <summary>
		/// Resolves a shading by resource name, then builds it through the dictionary overload.
		/// </summary>
		private GraphicShading LoadShading(PdfCosName shadingID)
		{
			PdfCosDictionary shadingResource = (this.context as PdfContentStreamContainer).GetShadingResource(shadingID);

			return LoadShading(shadingResource);
		}

		/// <summary>
		/// Accepts either a shading dictionary or a pattern dictionary that wraps one. It returns
		/// null when the dictionary, or its Shading entry, is missing or can't be built.
		/// </summary>
		private GraphicShading LoadShading(PdfCosDictionary shadingResource)
		{
			GraphicShading shading = null;
			PdfMatrix matrix = new PdfMatrix();

			if(shadingResource != null)
			{
				// A PatternType entry marks a pattern dictionary. Its optional Matrix is read
				// before descending into its Shading entry.
				if(shadingResource[PdfNames.PatternType] != null)
				{
					PdfCosArray matrixArr = shadingResource[PdfNames.Matrix] as PdfCosArray;

					if (matrixArr != null)
					{
						// The first six converted numbers become the matrix. Without a Matrix
						// entry the shading keeps the default new PdfMatrix().
						double[] arr = ProjectOptions.IncreaseVector(matrixArr);
						matrix = new PdfMatrix(arr[0], arr[1],
							arr[2],arr[3],
							arr[4], arr[5]);
					}

					shadingResource = shadingResource[PdfNames.Shading] as PdfCosDictionary;
				}

				if(shadingResource != null)
				{
					shading = GraphicShading.FindSelection(shadingResource);
				}
			}

			// The matrix is set only on a shading that was actually built.
			if (shading != null)
			{
				shading.Matrix = matrix;
			}

			return shading;
		}

		/// <summary>
		/// Returns the font object for a resource name, caching it per container. The font
		/// dictionary is stored on the state every time, even on a cache hit.
		/// </summary>
		private ImageOptions LoadFont(PdfGraphicsState state, PdfCosName fontID)
		{
			ImageOptions processImage = null;

			PdfContentStreamContainer c = this.context as PdfContentStreamContainer;

			if (!this.resourceCache.ContainsKey(c))
			{
				this.resourceCache[c] = new Dictionary<PdfCosName, Object>();
			}

			Dictionary<PdfCosName, Object> images = this.resourceCache[c];
			PdfCosDictionary fontResource = (this.context as PdfContentStreamContainer).GetFontResource(fontID);

			// A missing font resource is replaced by a built-in Type1 dictionary with
			// WinAnsiEncoding, so text still has a font to load.
			if (fontResource == null)
			{
				fontResource = new PdfCosDictionaryContainer();
				fontResource[PdfNames.Type] = PdfNames.Font;
				fontResource[PdfNames.Subtype] = PdfNames.Type1;
				fontResource[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
				fontResource[PdfNames.BaseFont] = new PdfCosName(ComponentDictionary.IncreaseVector(656));
			}

			state.FontDictionary = fontResource;
			
			// A cached entry is returned without checking the dictionary's subtype again.
			if (images.ContainsKey(fontID))
			{
				processImage = (ImageOptions)images[fontID];
			}
			else
			{
				PdfCosName fontSubType = fontResource[PdfNames.Subtype] as PdfCosName;
				PdfCosObject descendantFonts = fontResource[PdfNames.DescendantFonts];
				PdfCosObject charProcs = fontResource[PdfNames.CharProcs];

				// An unmatched subtype leaves the result null. A null result is not cached, so the
				// next Tf with that name tries again.
				if (fontSubType != null)
				{
					if (fontSubType.Value == ComponentDictionary.IncreaseVector(677))
					{
						processImage = MethodCollection.IncreaseVector(fontResource, wrapperAvailable);
					}
					else if (fontSubType.Value == ComponentDictionary.IncreaseVector(690))
					{
						processImage = MethodCollection.DetachIcon(fontResource, wrapperAvailable);
					}
					else if (fontSubType.Value == ComponentDictionary.IncreaseVector(703))
					{
						processImage = MethodCollection.DetachIcon(fontResource, wrapperAvailable);
					}
					else if (fontSubType.Value == ComponentDictionary.IncreaseVector(720))
					{
						processImage = MethodCollection.DetachIcon(fontResource, wrapperAvailable);
					}
					else if (fontSubType.Value == ComponentDictionary.IncreaseVector(739))
					{
						processImage = MethodCollection.ProcessImage(fontResource);
					}
				}
				else if (charProcs != null)
				{
					// Without a Subtype, the presence of CharProcs or DescendantFonts picks the
					// loader; otherwise DetachIcon is used.
					processImage = MethodCollection.ProcessImage(fontResource);
				}
				else if (descendantFonts != null)
				{
					processImage = MethodCollection.IncreaseVector(fontResource, wrapperAvailable);
				}
				else
				{
					processImage = MethodCollection.DetachIcon(fontResource, wrapperAvailable);
				}

				if (processImage != null)
				{
					images[fontID] = processImage;
				}
			}            
            
			return processImage;
		}

		/// <summary>
		/// Shows one Tj or TJ operand. Each call starts a new glyph list on the state, fills it,
		/// and hands it to colorDisposed.
		/// </summary>
		private void ShowText(PdfCosObject strArr)
		{
			PdfRenderingGraphicsState state = this.graphicsState.Peek() as PdfRenderingGraphicsState;
        
			if (state.ClearImage == null)
			{
				return;
			}

			// CleanProject is replaced on every show, so colorDisposed sees only this operator's
			// glyphs.
			state.CleanProject = new List<GlyphDisplayContext>();
            
			// When DeployDialog is false, the position is first shifted by half the font size left
			// and 0.88 of it down. Example: size 10 shifts by (-5, -8.8).
			if (!state.ClearImage.DeployDialog)
			{
				double descender = 0.5 * state.FontSize;
				double ascender = 0.88 * state.FontSize;

				state.ListXmlFile.Translate(-descender, -ascender);
			}

			if (strArr.Type == PdfCosObjectType.Array)
			{
				PdfCosArray arr = strArr as PdfCosArray;
               
                    
				for (int i = 0; i < arr.Length; i++)
				{
                        

					if (arr[i].Type == PdfCosObjectType.String)
					{
						this.ShowString(state, (PdfCosString)arr[i]);
					}
					else if (arr[i].Type == PdfCosObjectType.Number)
					{
						// TJ numbers are in thousandths of text space and move backwards. Example:
						// -250 at size 12 advances by 3.
						this.AdvanceText(state, -((PdfCosNumber)arr[i]).Value * state.FontSize * 0.001);
					}
				}
			}
			else if (strArr.Type == PdfCosObjectType.String)
			{
				PdfCosString str = strArr as PdfCosString;

				this.ShowString(state, str);
			}

			// colorDisposed is called even when nothing was shown, but not when the font is
			// missing.
			this.colorDisposed(state);
		}

		/// <summary>
		/// Walks a string's bytes as character codes of varying length and shows each glyph in
		/// turn.
		/// </summary>
		private void ShowString(PdfRenderingGraphicsState state, PdfCosString str)
		{
			byte[] binVal = str.BinaryValue;
			
			int cursorCount = 0;
			int i = 0;
			int numBytes = 0;

			int glyphIndex = -1;
			
			while(i < binVal.Length)
			{
				// CheckPlugin decodes one code at i and reports how many bytes it used. Progress
				// depends on that count being at least 1.
				cursorCount = state.ClearImage.SplitMenu.CheckPlugin(binVal, i, out numBytes);

				glyphIndex = state.ClearImage.SplitMenu.SelectStream(cursorCount);

				// Codes mapped to a negative glyph index draw nothing, and the position isn't
				// advanced for them.
				if (glyphIndex >= 0)
				{
					this.ShowGlyph(state, glyphIndex);
				}

				// Word spacing is added only for the single-byte code 32, as PDF specifies.
				if (cursorCount == 32 && numBytes == 1)
				{
					AdvanceText(state, state.WordSpacing);
				}

				i = i + numBytes;
			}
		}

		/// <summary>
		/// Moves the glyph position. When DeployDialog is true it moves along x, scaled by
		/// horizontal scaling; otherwise it moves along y, downward for positive values.
		/// </summary>
		private void AdvanceText(PdfRenderingGraphicsState state, double num)
		{
			if (state.ClearImage.DeployDialog)
			{
				state.ListXmlFile.Translate(num * state.HorizontalScaling, 0);
			}
			else
			{
				state.ListXmlFile.Translate(0, -num);
			}
		}

		/// <summary>
		/// Records one glyph at the current position, then advances by its width. The argument is
		/// turned into a glyph index by EditNode.
		/// </summary>
		private void ShowGlyph(PdfRenderingGraphicsState state, int sequenceLength)
		{
			// Scales the font size by horizontal scaling on x and applies text rise on y, to be
			// combined with the position matrix.
			PdfMatrix options = new PdfMatrix(state.FontSize * state.HorizontalScaling, 0,
				0, state.FontSize, 0, state.TextRise);

			int glyphIndex = state.ClearImage.EditNode(sequenceLength);

			PdfMatrix tTrm = new PdfMatrix(state.ListXmlFile);
			tTrm.Multiply(options);

			// The first glyph of a show stores its transform with translation removed in
			// LoadSolution, for use as the run's shared scale and orientation.
			if (state.CleanProject.Count == 0)
			{
				state.LoadSolution = new PdfMatrix(tTrm);
				state.LoadSolution.TX = 0;
				state.LoadSolution.TY = 0;
			}

			GlyphDisplayContext context = new GlyphDisplayContext();
			context.GlyphIndex = (int)glyphIndex;
			context.X = tTrm.TX;
			context.Y = tTrm.TY;

			state.CleanProject.Add(context);

			// A vector outline is fetched only when SaveLine differs from
			// PathSerializer.rootSyncObject, and not for the one case below of code 32 mapped to
			// glyph 0 under a specific ConnectEditor value.
			if(state.ClearImage.LoadGroup.UnregisterActivity.SaveLine != PathSerializer.rootSyncObject)
			{
				bool isTrue = sequenceLength == 32 && glyphIndex == 0 && state.ClearImage.SplitMenu.ConnectEditor == ComponentDictionary.IncreaseVector(752);
                			
				if (!isTrue)
				{
					GlyphDefinition vectorGlyph =
                        state.ClearImage.LoadGroup.UnregisterActivity.ToggleFunction((int)glyphIndex, state.ClearImage);

					context.VectorGlyph = vectorGlyph;
				}
			}

			// PublishFile writes this glyph's metrics into the shared buffer. Index 2 is read as
			// its width in thousandths of text space.
			state.ClearImage.PublishFile(sequenceLength, this.glyphMetrics);

			double displacement = this.glyphMetrics[2] * 0.001;

			if (state.ClearImage.DeployDialog)
			{
				// Example: width 500, size 12, Tc 1 and Tz 100 advance x by (0.5 × 12 + 1) × 1 =
				// 7.
				double tx = ((displacement) * state.FontSize + state.CharacterSpacing) * state.HorizontalScaling;
				state.ListXmlFile.Translate(tx, 0);
			}
			else
			{
				// Here character spacing reduces the downward advance. Example: width 1000, size
				// 10 and Tc 2 move y by -8.
				double ty = ((displacement) * state.FontSize - state.CharacterSpacing);
				state.ListXmlFile.Translate(0, -ty);
			}
		}
	}
}
