using System;
using System.Collections.Generic;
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
using MivaFen.Rendering.Core.Patterns.Shadings;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
	internal partial class ConfigScope : PdfContentParser
	{
		#region fields

		/// <summary>
		/// Page number stamped on the PdfRenderingError entries added here.
		/// </summary>
		private int pageNumber;
		/// <summary>
		/// Pool of spare graphics states. PopGraphicsState puts the popped state here, and
		/// CloneGraphicsState takes one back before allocating, so state objects are reused across
		/// save/restore pairs.
		/// </summary>
		private Stack<PdfRenderingGraphicsState> graphicsStates;
		/// <summary>
		/// Caller's error list. Errors are appended to it even in modes that throw right afterward.
		/// </summary>
		private List<PdfRenderingError> targetErrors;
		private bool showPageContent;
		/// <summary>
		/// Passed on to shading and soft-mask construction (GraphicShading.CloneFunction,
		/// GraphicSoftMask.AddPlugin).
		/// </summary>
		private int renderingIndex;
		/// <summary>
		/// In JoinNetwork a null value makes every optional-content group count as visible.
		/// </summary>
		private PdfCosDictionary pageResources;
		/// <summary>
		/// Chooses which usage (print, export or other) decides layer visibility; NoLayers turns
		/// off all marked-content tracking in HandleOperator.
		/// </summary>
		private PdfLayerRenderTarget layerRenderTarget;
		/// <summary>
		/// One entry per open marked-content section (BDC or BMC), holding the visibility in force
		/// inside it.
		/// </summary>
		private Stack<bool> layerStack;
		/// <summary>
		/// Cached top of layerStack, true when the stack is empty; painting, text, shading and
		/// XObject operators test it.
		/// </summary>
		private bool currentLayerIsVisible;
		/// <summary>
		/// Set to a fresh GUID string by each constructor.
		/// </summary>
		private string uniqueIdentifier;
		/// <summary>
		/// Scratch buffer of 64 doubles filled by the font's DeployEditor and SelectPane.
		/// RenderGlyph reads entries 2, 3 and 4 right after each fill, because the next call
		/// overwrites them.
		/// </summary>
		private double[] symbolShifts;
		/// <summary>
		/// Path being built by the path-construction operators. A painting operator or n consumes
		/// it, and ResetCurrentPath clears it for the next path.
		/// </summary>
		private ExtensibleGraphicPath currentPath;
		/// <summary>
		/// Set by W or W* to the same object as currentPath. The clip takes effect only when the
		/// next painting operator or n ends the path; ResetCurrentPath and Q clear it.
		/// </summary>
		private ExtensibleGraphicPath pendingClipPath;
		private PdfFillMode pendingClipFillMode;
		/// <summary>
		/// Exposed through TestStream; the second constructor starts it from the given state's
		/// ClipDepth.
		/// </summary>
		private int clipDepth;
		/// <summary>
		/// Counter bumped by each BT and stamped onto the top state's GenerateDisk; exposed through
		/// UnregisterDatabase.
		/// </summary>
		private int generateDisk;
		/// <summary>
		/// Decoder context passed to PdfImageDecoder.Decode and HandleInlineImage; exposed through
		/// FindTeltanex.
		/// </summary>
		protected PdfImageDecoderContext versionCollection;
		/// <summary>
		/// Both constructors start this at IgnorePageContentErrors. The modes do not act alike
		/// everywhere: for operator and token errors, IgnorePageContentErrors records the error and
		/// then throws. For XObject, inline image and font errors, only IgnoreAllErrors throws
		/// after recording.
		/// </summary>
		private PdfRenderingErrorHandling errorHandling;
		/// <summary>
		/// Passed to the FunctionAttribute builders for every font that is not built with AddMenu.
		/// </summary>
		internal PdfFontSubstitution valuesInstance;
		/// <summary>
		/// Invoked with the current path and the top state when S or s paints.
		/// </summary>
		internal RegistryDictionary lastKeywords;
		/// <summary>
		/// Invoked for f, F and f* together with the fill rule.
		/// </summary>
		internal DirectorySite wrapperMap;
		/// <summary>
		/// Invoked for B, B*, b and b* together with the fill rule.
		/// </summary>
		internal SolutionStream reasonLength;
		/// <summary>
		/// Invoked to apply a clip path with its fill rule. The last argument is false for path
		/// clips and true for the DisableDomain path flushed at ET.
		/// </summary>
		internal DeviceInfo messageCollection;
		/// <summary>
		/// Invoked with the new top state after each push of a graphics state.
		/// </summary>
		internal ReferenceService timerID;
		/// <summary>
		/// Invoked with the restored top state after each successful Q.
		/// </summary>
		internal ToolbarContext userDataCount;
		/// <summary>
		/// Invoked with the resolved shading for sh.
		/// </summary>
		internal Menu userDataID;
		/// <summary>
		/// Invoked after gs has updated line, alpha and soft-mask settings.
		/// </summary>
		internal AssemblyOptions urlDisposed;
		/// <summary>
		/// Invoked after gs has parsed a blend mode without error.
		/// </summary>
		internal DiskContext pathPosition;
		/// <summary>
		/// Invoked with ordinary images, both from XObjects and from inline data.
		/// </summary>
		internal ClientManager filterEnabled;
		/// <summary>
		/// Invoked with images whose IsImageMask is set.
		/// </summary>
		internal ClientManager propStoreSet;
		/// <summary>
		/// Invoked for form XObjects with the stream, the top state and the ancestors set.
		/// </summary>
		internal BitmapContext dataHandle;
		/// <summary>
		/// Invoked for tiling patterns set through SCN or scn; its boolean argument is true for the
		/// stroking side.
		/// </summary>
		internal ReferenceTable lastHandler;
		/// <summary>
		/// Invoked once per text-showing operator with the top state, after all of that operator's
		/// glyphs are collected.
		/// </summary>
		internal GroupConverter namesToken;
		private Dictionary<string, PdfColorSpace> colorSpaces;
		/// <summary>
		/// Fonts built by this instance, keyed by "F:" plus the resource name. A name therefore
		/// resolves to one font per instance even when its dictionary has no object number.
		/// </summary>
		private Dictionary<string, object> fontDictionaries;
		/// <summary>
		/// Holds the caller's dictionary by reference. Fonts keyed by original object number are
		/// shared with the caller and with any other instance given the same dictionary.
		/// </summary>
		private Dictionary<long, object> registeredFonts;

		#endregion

		/// <summary>
		/// Starts a scope with a blank graphics state; clip depth and the text counter start at 0.
		/// </summary>
		internal ConfigScope(Dictionary<long, object> previousObjects, int pageNumber, List<PdfRenderingError> targetErrors, byte[] pageContentBytes,
			ExtensibleGraphicPath activeRenderingPath, PdfLayerRenderTarget layerRenderTarget, PdfCosDictionary pageResources, bool showPageContent, int renderingIndex)
			: base(null, pageContentBytes)
		{
			uniqueIdentifier = Guid.NewGuid().ToString();
			// we will be not popping this graphics state, so discard our copy if we got one
			var discard = graphicsState.Pop();
			// The new state becomes the bottom of the stack, which Q never pops because it
			// requires more than one entry.
			graphicsState.Push(new PdfRenderingGraphicsState());
			// A caller-supplied path is reused rather than replaced, after FindXmlFile is called
			// on it.
			if (activeRenderingPath == null)
			{
				currentPath = new ExtensibleGraphicPath();
			}
			else
			{
				currentPath = activeRenderingPath;
				currentPath.FindXmlFile();
			}
			colorSpaces = new Dictionary<string, PdfColorSpace>();
			fontDictionaries = new Dictionary<string, object>();
			registeredFonts = previousObjects;
			symbolShifts = new double[64];
			clipDepth = 0;
			generateDisk = 0;
			errorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;
			this.pageNumber = pageNumber;
			this.targetErrors = targetErrors;
			this.pageResources = pageResources;
			this.layerRenderTarget = layerRenderTarget;
			layerStack = new Stack<bool>();
			currentLayerIsVisible = true;
			this.showPageContent = showPageContent;
			graphicsStates = new Stack<PdfRenderingGraphicsState>();
			this.renderingIndex = renderingIndex;
		}

		/// <summary>
		/// Starts a nested scope whose first state takes its values from renderingGraphicsState.
		/// Its clip depth and text counter continue from that state's values instead of restarting
		/// at 0.
		/// </summary>
		internal ConfigScope(PdfRenderingGraphicsState renderingGraphicsState, Dictionary<long, object> previousObjects, int pageNumber, List<PdfRenderingError> targetErrors, byte[] bytes,
			ExtensibleGraphicPath activeRenderingPath, PdfLayerRenderTarget layerRenderTarget, PdfCosDictionary pageResources, bool showPageContent, int renderingIndex)
			: base(null, renderingGraphicsState, bytes)
		{
			// Must be created before CloneGraphicsState runs below, since that method reads the
			// pool's Count.
			graphicsStates = new Stack<PdfRenderingGraphicsState>();
			uniqueIdentifier = Guid.NewGuid().ToString();
			// we will be not popping this graphics state, so discard our copy if we got one
			var discard = graphicsState.Pop();
			// Pushes the object returned by CloneGraphicsState, not renderingGraphicsState itself.
			graphicsState.Push(CloneGraphicsState(renderingGraphicsState));
			if (activeRenderingPath == null)
			{
				currentPath = new ExtensibleGraphicPath();
			}
			else
			{
				currentPath = activeRenderingPath;
				currentPath.FindXmlFile();
			}
			colorSpaces = new Dictionary<string, PdfColorSpace>();
			fontDictionaries = new Dictionary<string, object>();
			registeredFonts = previousObjects;
			symbolShifts = new double[64];
			clipDepth = renderingGraphicsState.ClipDepth;
			generateDisk = renderingGraphicsState.GenerateDisk;
			errorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;
			this.pageNumber = pageNumber;
			this.targetErrors = targetErrors;
			this.pageResources = pageResources;
			this.layerRenderTarget = layerRenderTarget;
			layerStack = new Stack<bool>();
			currentLayerIsVisible = true;
			this.showPageContent = showPageContent;
			this.renderingIndex = renderingIndex;
		}

		#region properties

		internal int TestStream
		{
			get { return clipDepth; }
			set { clipDepth = value; }
		}

		internal int UnregisterDatabase
		{
			get { return generateDisk; }
			set { generateDisk = value; }
		}

		internal PdfImageDecoderContext FindTeltanex
		{
			get { return versionCollection; }
			set { versionCollection = value; }
		}

		/// <summary>
		/// Callers may change the error mode after construction; HandleOperator and its helpers
		/// read it at the moment each error occurs.
		/// </summary>
		internal PdfRenderingErrorHandling DisconnectView
		{
			get { return errorHandling; }
			set { errorHandling = value; }
		}

		#endregion

		#region methods

		/// <summary>
		/// Returns a state holding the values of graphicsState. It takes a spare object from the
		/// graphicsStates pool when one exists and allocates only when the pool is empty;
		/// UpdateFromGraphicsState then overwrites whatever the reused object held.
		/// </summary>
		private PdfRenderingGraphicsState CloneGraphicsState(PdfRenderingGraphicsState graphicsState)
		{
			PdfRenderingGraphicsState newGraphicsState;

			if (graphicsStates.Count == 0)
			{
				newGraphicsState = new PdfRenderingGraphicsState();
			}
			else
			{
				newGraphicsState = graphicsStates.Pop();
			}

			newGraphicsState.UpdateFromGraphicsState(graphicsState);

			return newGraphicsState;
		}

		/// <summary>
		/// Drops any pending clip and calls CheckGroup on currentPath. Because pendingClipPath
		/// points at currentPath, callers must apply the clip before calling this, as each painting
		/// branch does.
		/// </summary>
		private void ResetCurrentPath()
		{
			pendingClipPath = null;
			currentPath.CheckGroup();
		}

		/// <summary>
		/// Handles one operator. Numeric operands are read from index 1 onward of doubleOperands,
		/// and object operands from index 0 of objectOperands. Each handled operator returns at
		/// once. An operator matched by no branch reaches the final check, which reports it only if
		/// its value is not a defined PdfContentStreamOperatorType member.
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			// Operand checks come first. With ThrowException or ThrowExceptionForAnyErrors nothing
			// is recorded and an exception is thrown. With IgnorePageContentErrors or
			// IgnoreAllErrors the error is recorded and then thrown. Other modes record it and
			// skip the operator.
			if (!IsValidOperator(op, doubleOperands, objectOperands))
			{
				string message = String.Format("Invalid page content. Incorrect operator definition. Op: {0}; Double operands: {1}; Object operands: {2}", op, doubleOperands[0], objectOperands.Count);
				if (errorHandling == PdfRenderingErrorHandling.ThrowException || errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw new PdfInvalidPageContentException(message);
				}

				var error = new PdfRenderingError(pageNumber, PdfRenderingErrorType.InvalidPageContentOperator, message);
				targetErrors.Add(error);
				if (errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors || errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
				{
					throw new PdfInvalidPageContentException(error.Message);
				}
				return;
			}

			// BDC: the new section is visible only if its /OC properties allow it and the
			// enclosing section is visible, so a visible group nested in a hidden one stays
			// hidden. With NoLayers this operator falls through every branch and has no effect.
			if (op == PdfContentStreamOperatorType.BeginOptionalContent)
			{
				if (layerRenderTarget != PdfLayerRenderTarget.NoLayers)
				{
					bool visibility = true;
					// Only a name tag of /OC followed by a name operand is inspected. Any other
					// BDC keeps visibility true and so inherits the enclosing value.
					if (objectOperands.Count > 1)
					{
						var op1 = objectOperands[0] as PdfCosName;
						if (op1 != null)
						{
							if (op1.Value == "/OC")
							{
								var op2 = objectOperands[1] as PdfCosName;
								if (op2 != null)
								{
									// Resolved through the container's properties resources; an
									// unresolved name leaves visibility true.
									var pcd = (context as PdfContentStreamContainer).GetPropertyResource(op2);
									if (pcd != null)
									{
										visibility = JoinNetwork(pcd, layerRenderTarget);
									}
								}
							}
						}
					}
					visibility = visibility && currentLayerIsVisible;
					layerStack.Push(visibility);
					currentLayerIsVisible = visibility;
					return;
				}
			}
			// BMC pushes a copy of the enclosing visibility so that its matching EMC pops a
			// balanced entry; currentLayerIsVisible is left as it is.
			if (op == PdfContentStreamOperatorType.BeginMarkedContent)
			{
				if (layerRenderTarget != PdfLayerRenderTarget.NoLayers)
				{
					bool visibility = layerStack.Count > 0 ? layerStack.Peek() : true;
					layerStack.Push(visibility);
					return;
				}
			}
			// EMC pops one entry, or nothing when the stack is empty. It then resets the cached
			// flag from the new top, or to true when no section is open. It returns even with
			// NoLayers.
			if (op == PdfContentStreamOperatorType.EndOptionalContent)
			{
				if (layerRenderTarget != PdfLayerRenderTarget.NoLayers)
				{
					if (layerStack.Count > 0)
					{
						var visibility = layerStack.Pop();
					}
					currentLayerIsVisible = layerStack.Count > 0 ? layerStack.Peek() : true;
				}
				return;
			}

			// q and GraphicsStateOperator both push a duplicate of the top state, so that later
			// changes can be undone by Q.
			if (op == PdfContentStreamOperatorType.PushGraphicsState || op == PdfContentStreamOperatorType.GraphicsStateOperator)
			{
				PdfGraphicsState oldGraphicsState = graphicsState.Peek();
				graphicsState.Push(CloneGraphicsState(oldGraphicsState as PdfRenderingGraphicsState));
				timerID.Invoke(graphicsState.Peek() as PdfRenderingGraphicsState);
				return;
			}

			if (op == PdfContentStreamOperatorType.PopGraphicsState)
			{
				// A clip still pending when the state is restored is discarded, not applied.
				pendingClipPath = null;
				// The bottom state is never popped; a Q with only one state left is an error
				// handled by the mode. The popped object goes back to the pool for the next push.
				if (graphicsState.Count > 1)
				{
					var oldGraphicsState = graphicsState.Peek();
					PdfGraphicsState discard = graphicsState.Pop();
					graphicsStates.Push(oldGraphicsState as PdfRenderingGraphicsState);
					oldGraphicsState = graphicsState.Peek();
					userDataCount.Invoke(oldGraphicsState as PdfRenderingGraphicsState);
				}
				else
				{
					if (errorHandling == PdfRenderingErrorHandling.ThrowException || errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					{
						throw new PdfInvalidPageContentException("Invalid page content. Too many restore graphics state operations");
					}

					var error = new PdfRenderingError(pageNumber, PdfRenderingErrorType.TooManyGraphicsStateRestores, "Invalid page content. Too many restore graphics state operations");
					targetErrors.Add(error);
					if (errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors || errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
					{
						throw new PdfInvalidPageContentException(error.Message);
					}
				}
				return;
			}

			if (op == PdfContentStreamOperatorType.SetGraphicsStateParameters)
			{
				// Loads the named ExtGState resource into the top state.
				var name = objectOperands[0] as PdfCosName;
				ApplyGraphicsStateParameters(name, graphicsState.Peek());
				return;
			}

			if (op == PdfContentStreamOperatorType.SetColorSpaceForStroking)
			{
				// Color-space selection goes through ExtractGroup for stroking and JoinComponent
				// for filling.
				var name = objectOperands[0] as PdfCosName;
				ExtractGroup(name);
				return;
			}

			if (op == PdfContentStreamOperatorType.SetColorSpaceForNonStroking)
			{
				var name = objectOperands[0] as PdfCosName;
				JoinComponent(name);
				return;
			}

			// Copies as many operands as the stroking color space has components, starting at
			// operand index 1. For example, with three components, operands 1 to 3 become the
			// color.
			if (op == PdfContentStreamOperatorType.SetColorForStroking)
			{
				var gs = graphicsState.Peek();
				double[] colorComponentValues = new double[gs.StrokeColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, colorComponentValues, 0, colorComponentValues.Length);
				gs.StrokeColor = colorComponentValues;
				return;
			}

			// For a Pattern color space, the first object operand names the pattern and is also
			// stored as the space ID. Any other space is handled like SC, and a null stroking
			// color space makes the operator do nothing.
			if (op == PdfContentStreamOperatorType.SetColorForStrokingExtended)
			{
				var gs = graphicsState.Peek();
				if (gs.StrokeColorSpace != null)
				{
					if (gs.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
					{
						gs.StrokeColorSpaceID = objectOperands[0].ToString();
						var patternDictionary = (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
						if (patternDictionary != null)
						{
							// PatternType defaults to 0, so a missing key matches neither branch
							// and only the ID is set.
							int patternType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PatternType, 0);
							if (patternType == 1) // tiling
							{
								// PaintType defaults to 1, so a missing key counts as colored.
								// Uncolored patterns take four operands from index 1 as the color
								// before lastHandler runs.
								if ((int)patternDictionary.GetKeyValueAsNumber(PdfNames.PaintType, 1) == 2) // uncolored
								{
									double[] colorComponentValues = new double[4];
									Array.Copy(doubleOperands, 1, colorComponentValues, 0, colorComponentValues.Length);
									gs.StrokeColor = colorComponentValues;
								}
								lastHandler.Invoke(patternDictionary, gs as PdfRenderingGraphicsState, true, ancestors);
							}
							else if (patternType == 2) // shading
							{
								(gs as PdfRenderingGraphicsState).StrokePattern = new GraphicPattern();
								(gs as PdfRenderingGraphicsState).StrokePattern.Shading = GetShading(gs, patternDictionary);
							}
						}
					}
					else
					{
						double[] colorComponentValues = new double[gs.StrokeColorSpace.ColorComponentCount];
						Array.Copy(doubleOperands, 1, colorComponentValues, 0, colorComponentValues.Length);
						gs.StrokeColor = colorComponentValues;
					}
				}
				return;
			}

			if (op == PdfContentStreamOperatorType.SetColorForNonStroking)
			{
				var gs = graphicsState.Peek();
				double[] colorComponentValues = new double[gs.FillColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, colorComponentValues, 0, colorComponentValues.Length);
				gs.FillColor = colorComponentValues;

				return;
			}

			// Mirrors the stroking branch above on the fill side: FillColorSpaceID, FillColor,
			// FillPattern, and false passed to lastHandler.
			if (op == PdfContentStreamOperatorType.SetColorForNonStrokingExtended)
			{
				var gs = graphicsState.Peek();
				if (gs.FillColorSpace != null)
				{
					if (gs.FillColorSpace.Type == PdfColorSpaceType.Pattern)
					{
						gs.FillColorSpaceID = objectOperands[0].ToString();
						var patternDictionary = (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
						if (patternDictionary != null)
						{
							int patternType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PatternType, 0);
							if (patternType == 1) // tiling
							{
								if ((int)patternDictionary.GetKeyValueAsNumber(PdfNames.PaintType, 1) == 2) // uncolored
								{
									double[] colorComponentValues = new double[4];
									Array.Copy(doubleOperands, 1, colorComponentValues, 0, colorComponentValues.Length);
									gs.FillColor = colorComponentValues;
								}
								lastHandler.Invoke(patternDictionary, gs as PdfRenderingGraphicsState, false, ancestors);
							}
							else if (patternType == 2) // shading
							{
								(gs as PdfRenderingGraphicsState).FillPattern = new GraphicPattern();
								(gs as PdfRenderingGraphicsState).FillPattern.Shading = GetShading(gs, patternDictionary);
							}
						}
					}
					else
					{
						double[] colorComponentValues = new double[gs.FillColorSpace.ColorComponentCount];
						Array.Copy(doubleOperands, 1, colorComponentValues, 0, colorComponentValues.Length);
						gs.FillColor = colorComponentValues;
					}
				}
				return;
			}

			// RG, rg, K, k, G and g first select the device space through its PdfNames constant.
			// They then read as many operands as that space has components.
			if (op == PdfContentStreamOperatorType.SetStrokeColorSpaceToDeviceRGB)
			{
				ExtractGroup(PdfNames.DeviceRGB);
				var gs = graphicsState.Peek();
				double[] colorComponentValues = new double[gs.StrokeColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, colorComponentValues, 0, colorComponentValues.Length);
				gs.StrokeColor = colorComponentValues;

				return;
			}
			if (op == PdfContentStreamOperatorType.SetFillColorSpaceToDeviceRGB)
			{
				JoinComponent(PdfNames.DeviceRGB);
				var gs = graphicsState.Peek();
				double[] colorComponentValues = new double[gs.FillColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, colorComponentValues, 0, colorComponentValues.Length);
				gs.FillColor = colorComponentValues;

				return;
			}

			if (op == PdfContentStreamOperatorType.SetStrokeColorSpaceToDeviceCMYK)
			{
				ExtractGroup(PdfNames.DeviceCMYK);
				var gs = graphicsState.Peek();
				double[] colorComponentValues = new double[gs.StrokeColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, colorComponentValues, 0, colorComponentValues.Length);
				gs.StrokeColor = colorComponentValues;

				return;
			}

			if (op == PdfContentStreamOperatorType.SetFillColorSpaceToDeviceCMYK)
			{
				JoinComponent(PdfNames.DeviceCMYK);
				var gs = graphicsState.Peek();
				double[] colorComponentValues = new double[gs.FillColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, colorComponentValues, 0, colorComponentValues.Length);
				gs.FillColor = colorComponentValues;

				return;
			}

			if (op == PdfContentStreamOperatorType.SetStrokeColorSpaceToDeviceGray)
			{
				ExtractGroup(PdfNames.DeviceGray);
				var gs = graphicsState.Peek();
				double[] colorComponentValues = new double[gs.StrokeColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, colorComponentValues, 0, colorComponentValues.Length);
				gs.StrokeColor = colorComponentValues;
				return;
			}

			if (op == PdfContentStreamOperatorType.SetFillColorSpaceToDeviceGray)
			{
				JoinComponent(PdfNames.DeviceGray);
				var gs = graphicsState.Peek();
				double[] colorComponentValues = new double[gs.FillColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, colorComponentValues, 0, colorComponentValues.Length);
				gs.FillColor = colorComponentValues;

				return;
			}

			// cm: operands 1 to 6 form a matrix that is multiplied into the top state's CTM, with
			// false as the second argument.
			if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
			{
				var m = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
				graphicsState.Peek().CTM.Multiply(m, false);
				return;
			}

			// Path-construction operators pass their operands straight to currentPath; no
			// coordinates are transformed here.
			if (op == PdfContentStreamOperatorType.MoveTo)
			{
				currentPath.DeployPackage(doubleOperands[1], doubleOperands[2]);
				return;
			}

			if (op == PdfContentStreamOperatorType.LineTo)
			{
				currentPath.ResolveIcon(doubleOperands[1], doubleOperands[2]);
				return;
			}

			// Builds a closed four-corner path and then calls ViewActivator at its origin. For
			// example, re 10 20 30 40 visits (10,20), (40,20), (40,60) and (10,60), closes, and
			// calls ViewActivator at (10,20).
			if (op == PdfContentStreamOperatorType.Rectangle)
			{
				double x = doubleOperands[1];
				double y = doubleOperands[2];
				double width = doubleOperands[3];
				double height = doubleOperands[4];

				currentPath.DeployPackage(x, y);
				currentPath.ResolveIcon(x + width, y);
				currentPath.ResolveIcon(x + width, y + height);
				currentPath.ResolveIcon(x, y + height);
				currentPath.UnregisterNetwork();
				currentPath.ViewActivator(x, y);
				return;
			}

			if (op == PdfContentStreamOperatorType.CurveTo)
			{
				currentPath.ConnectWindow(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
				return;
			}

			if (op == PdfContentStreamOperatorType.CurveToV)
			{
				currentPath.RegisterFile(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
				return;
			}

			if (op == PdfContentStreamOperatorType.CurveToY)
			{
				currentPath.EnableConnection(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
				return;
			}

			if (op == PdfContentStreamOperatorType.ClosePath)
			{
				currentPath.UnregisterNetwork();
				return;
			}

			// n paints nothing but still applies a pending clip, whatever the layer visibility.
			if (op == PdfContentStreamOperatorType.PathEnd)
			{
				if (pendingClipPath != null)
				{
					messageCollection.Invoke(pendingClipPath, graphicsState.Peek() as PdfRenderingGraphicsState, pendingClipFillMode, false);
					pendingClipPath = null;
				}
				ResetCurrentPath();
				return;
			}

			if (op == PdfContentStreamOperatorType.SetLineWidth)
			{
				graphicsState.Peek().LineWidth = doubleOperands[1];
				return;
			}

			if (op == PdfContentStreamOperatorType.SetLineJoin)
			{
				graphicsState.Peek().LineJoin = (PdfLineJoin)doubleOperands[1];
				return;
			}

			if (op == PdfContentStreamOperatorType.SetLineCap)
			{
				graphicsState.Peek().LineCap = (PdfLineCap)doubleOperands[1];
				return;
			}

			if (op == PdfContentStreamOperatorType.SetLineDash)
			{
				var gs = graphicsState.Peek();
				gs.DashPhase = doubleOperands[1];
				gs.DashPattern = PartitionConverter.JoinDeployment(objectOperands[0] as PdfCosArray);
				return;
			}

			if (op == PdfContentStreamOperatorType.Stroke)
			{
				// On a hidden layer, both the painting and the pending clip are skipped. The clip
				// is dropped with the path.
				if (currentLayerIsVisible)
				{
					// The path is painted before the pending clip is applied, so the clip set by W
					// for this path does not clip the path's own painting.
					lastKeywords.Invoke(currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, false);

					if (pendingClipPath != null)
					{
						messageCollection.Invoke(pendingClipPath, graphicsState.Peek() as PdfRenderingGraphicsState, pendingClipFillMode, false);
						pendingClipPath = null;
					}
				}
				ResetCurrentPath();
				return;
			}

			// s closes the path before stroking; on a hidden layer it skips the close as well, and
			// the path is reset either way.
			if (op == PdfContentStreamOperatorType.CloseAndStroke)
			{
				if (currentLayerIsVisible)
				{
					currentPath.UnregisterNetwork();
					lastKeywords.Invoke(currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, false);

					if (pendingClipPath != null)
					{
						messageCollection.Invoke(pendingClipPath, graphicsState.Peek() as PdfRenderingGraphicsState, pendingClipFillMode, false);
						pendingClipPath = null;
					}
				}
				ResetCurrentPath();
				return;
			}

			// f and F both use the nonzero rule; f* uses even-odd.
			if (op == PdfContentStreamOperatorType.Fill || op == PdfContentStreamOperatorType.FillEx)
			{
				if (currentLayerIsVisible)
				{
					wrapperMap.Invoke(currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.NonZero, false);

					if (pendingClipPath != null)
					{
						messageCollection.Invoke(pendingClipPath, graphicsState.Peek() as PdfRenderingGraphicsState, pendingClipFillMode, false);
						pendingClipPath = null;
					}
				}
				ResetCurrentPath();
				return;
			}

			if (op == PdfContentStreamOperatorType.FillEvenOdd)
			{
				if (currentLayerIsVisible)
				{
					wrapperMap.Invoke(currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false);

					if (pendingClipPath != null)
					{
						messageCollection.Invoke(pendingClipPath, graphicsState.Peek() as PdfRenderingGraphicsState, pendingClipFillMode, false);
						pendingClipPath = null;
					}
				}
				ResetCurrentPath();
				return;
			}

			// b and b* close the path first; B and B* below do not.
			if (op == PdfContentStreamOperatorType.CloseFillAndStroke)
			{
				if (currentLayerIsVisible)
				{
					currentPath.UnregisterNetwork();
					reasonLength.Invoke(currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.NonZero, false);

					if (pendingClipPath != null)
					{
						messageCollection.Invoke(pendingClipPath, graphicsState.Peek() as PdfRenderingGraphicsState, pendingClipFillMode, false);
						pendingClipPath = null;
					}
				}
				ResetCurrentPath();
				return;
			}

			if (op == PdfContentStreamOperatorType.CloseFillAndStrokeEvenOdd)
			{
				if (currentLayerIsVisible)
				{
					currentPath.UnregisterNetwork();
					reasonLength.Invoke(currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false);

					if (pendingClipPath != null)
					{
						messageCollection.Invoke(pendingClipPath, graphicsState.Peek() as PdfRenderingGraphicsState, pendingClipFillMode, false);
						pendingClipPath = null;
					}
				}
				ResetCurrentPath();
				return;
			}

			if (op == PdfContentStreamOperatorType.FillAndStroke)
			{
				if (currentLayerIsVisible)
				{
					reasonLength.Invoke(currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.NonZero, false);

					if (pendingClipPath != null)
					{
						messageCollection.Invoke(pendingClipPath, graphicsState.Peek() as PdfRenderingGraphicsState, pendingClipFillMode, false);
						pendingClipPath = null;
					}
				}
				ResetCurrentPath();
				return;
			}

			if (op == PdfContentStreamOperatorType.FillAndStrokeEvenOdd)
			{
				if (currentLayerIsVisible)
				{
					reasonLength.Invoke(currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false);

					if (pendingClipPath != null)
					{
						messageCollection.Invoke(pendingClipPath, graphicsState.Peek() as PdfRenderingGraphicsState, pendingClipFillMode, false);
						pendingClipPath = null;
					}
				}
				ResetCurrentPath();
				return;
			}

			// A path of exactly two points whose operator code at OperatorsStart is 0 is ignored
			// and sets no clip. Otherwise the clip only takes effect when the next painting
			// operator or n ends the path.
			if (op == PdfContentStreamOperatorType.Clip)
			{
				if (currentPath.PointsCount == 2)
				{
					if (currentPath.Operators[currentPath.OperatorsStart] == 0)
					{
						return;
					}
				}

				pendingClipPath = currentPath;
				pendingClipFillMode = PdfFillMode.NonZero;
				return;
			}

			if (op == PdfContentStreamOperatorType.ClipEvenOdd)
			{
				if (currentPath.PointsCount == 2)
				{
					if (currentPath.Operators[currentPath.OperatorsStart] == 0)
					{
						return;
					}
				}

				pendingClipPath = currentPath;
				pendingClipFillMode = PdfFillMode.EvenOdd;
				return;
			}

			// Paints the named shading resource with the current state; skipped on a hidden layer.
			if (op == PdfContentStreamOperatorType.SetShading)
			{
				if (currentLayerIsVisible)
				{
					var gs = graphicsState.Peek();
					var sh = GetShading(gs, objectOperands[0] as PdfCosName);
					userDataID.Invoke(sh, graphicsState.Peek() as PdfRenderingGraphicsState);
				}
				return;
			}

			// Resolves the XObject by resource name. For XObject errors,
			// ThrowExceptionForAnyErrors throws without recording, IgnoreAllErrors records and
			// then throws, and every other mode, ThrowException included, only records.
			if (op == PdfContentStreamOperatorType.PaintXObject)
			{
				if (!currentLayerIsVisible)
				{
					return;
				}
				var xobjectResourceName = objectOperands[0] as PdfCosName;
				var xobject = (context as PdfContentStreamContainer).GetXObjectResource(xobjectResourceName);

				if (xobject != null)
				{
					// A non-stream object is reported and the operator is skipped.
					var xobjectStream = xobject as PdfCosStream;
					if (xobjectStream == null)
					{
						switch (errorHandling)
						{
							case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
								throw new PdfInvalidDataException("XObject " + xobjectResourceName.Value + " is not a stream object");
							case PdfRenderingErrorHandling.ThrowException:
							case PdfRenderingErrorHandling.IgnorePageContentErrors:
							case PdfRenderingErrorHandling.IgnoreAllErrors:
							case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
							case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
							{
								var error = new PdfRenderingError(pageNumber, PdfRenderingErrorType.InvalidObjectType, "XObject " + xobjectResourceName.Value + " is not a stream object");
								targetErrors.Add(error);
								if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
								{
									throw new PdfInvalidDataException(error.Message);
								}
							}
								break;
						}
						return;
					}

					// Empty or absent stream data is reported, but unless an exception is thrown
					// the method goes on to the subtype checks below.
					if (xobjectStream.InternalStream == null || xobjectStream.InternalStream.Length == 0)
					{
						switch (errorHandling)
						{
							case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
								throw new PdfInvalidDataException("Missing data for XObject " + xobjectResourceName.Value);
							case PdfRenderingErrorHandling.ThrowException:
							case PdfRenderingErrorHandling.IgnorePageContentErrors:
							case PdfRenderingErrorHandling.IgnoreAllErrors:
							case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
							case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
							{
								var error = new PdfRenderingError(pageNumber, PdfRenderingErrorType.MissingImageData, "Missing data for XObject " + xobjectResourceName.Value);
								targetErrors.Add(error);
								if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
								{
									throw new PdfInvalidDataException(error.Message);
								}
							}
								break;
						}
					}

					// An XObject without a Subtype name is skipped without recording an error;
					// subtypes other than Image and Form are also ignored.
					var subtype = xobject[PdfNames.Subtype] as PdfCosName;
					if (subtype == null)
					{
						return;
					}

					if (subtype.Value == "/Image")
					{
						// Decoded images with IsImageMask go to propStoreSet and the rest to
						// filterEnabled. A null image, or one without ImageStream, is reported as
						// undecodable.
						var image = PdfImageDecoder.Decode(xobjectStream, true, true, false, versionCollection);

						if (image != null && image.ImageStream != null)
						{
							if (image.IsImageMask)
							{
								propStoreSet.Invoke(new GraphicImage(new ImageRenderingSurface(image, true)), graphicsState.Peek() as PdfRenderingGraphicsState);
							}
							else
							{
								filterEnabled.Invoke(new GraphicImage(new ImageRenderingSurface(image, false)), graphicsState.Peek() as PdfRenderingGraphicsState);
							}
							return;
						}
						else
						{
							switch (errorHandling)
							{
								case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
									throw new PdfInvalidDataException("Data for XObject " + xobjectResourceName.Value + " could not be decoded");
								case PdfRenderingErrorHandling.ThrowException:
								case PdfRenderingErrorHandling.IgnorePageContentErrors:
								case PdfRenderingErrorHandling.IgnoreAllErrors:
								case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
								case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
								{
									var error = new PdfRenderingError(pageNumber, PdfRenderingErrorType.MissingImageData, "Data for XObject " + xobjectResourceName.Value + " could not be decoded");
									targetErrors.Add(error);
									if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
									{
										throw new PdfInvalidDataException(error.Message);
									}
								}
									break;
							}
						}
					}
					else if (subtype.Value == "/Form")
					{
						// Parent is set on the form stream only for the duration of the dataHandle
						// call and cleared afterward.
						xobjectStream[PdfNames.Parent] = (context as PdfContentStreamContainer).ContentStreamContainer;
						dataHandle.Invoke(xobjectStream, graphicsState.Peek() as PdfRenderingGraphicsState, false, ancestors);
						xobjectStream[PdfNames.Parent] = null;
					}
				}
				else
				{
					switch (errorHandling)
					{
						case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
							throw new PdfInvalidDataException("XObject " + xobjectResourceName.Value + " could not be found");
						case PdfRenderingErrorHandling.ThrowException:
						case PdfRenderingErrorHandling.IgnorePageContentErrors:
						case PdfRenderingErrorHandling.IgnoreAllErrors:
						case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
						case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
						{
							var error = new PdfRenderingError(pageNumber, PdfRenderingErrorType.MissingObject, "XObject " + xobjectResourceName.Value + " could not be found");
							targetErrors.Add(error);
							if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
							{
								throw new PdfInvalidDataException(error.Message);
							}
						}
							break;
					}
				}
				return;
			}

			if (op == PdfContentStreamOperatorType.InlineData)
			{
				// HandleInlineImage runs before the visibility test, so inline data is processed
				// even on a hidden layer, where the image is then dropped. A failed decode on a
				// visible layer is reported like an undecodable XObject.
				var image = HandleInlineImage(context as PdfContentStreamContainer, null, true, versionCollection);
				if (!currentLayerIsVisible)
				{
					return;
				}

				if (image != null)
				{
					if (image.ImageStream != null)
					{
						if (image.IsImageMask)
						{
							propStoreSet.Invoke(new GraphicImage(new ImageRenderingSurface(image, true)), graphicsState.Peek() as PdfRenderingGraphicsState);
						}
						else
						{
							filterEnabled.Invoke(new GraphicImage(new ImageRenderingSurface(image, false)), graphicsState.Peek() as PdfRenderingGraphicsState);
						}
						return;
					}
				}

				switch (errorHandling)
				{
					case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
						throw new PdfInvalidDataException("Data for inline image could not be decoded");
					case PdfRenderingErrorHandling.ThrowException:
					case PdfRenderingErrorHandling.IgnorePageContentErrors:
					case PdfRenderingErrorHandling.IgnoreAllErrors:
					case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
					case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
					{
						var error = new PdfRenderingError(pageNumber, PdfRenderingErrorType.MissingImageData, "Data for inline image could not be decoded");
						targetErrors.Add(error);
						if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
						{
							throw new PdfInvalidDataException(error.Message);
						}
					}
						break;
				}
				return;
			}


			// Each BT bumps the text counter and resets the text matrices. Tm and Tlm become the
			// same identity object, and ReplaceStub a separate identity that RenderGlyph moves as
			// glyphs are placed.
			if (op == PdfContentStreamOperatorType.BeginText)
			{
				var gs = graphicsState.Peek() as PdfRenderingGraphicsState;
				generateDisk++;
				gs.GenerateDisk = generateDisk;
				gs.Tm = new PdfMatrix();
				gs.Tlm = gs.Tm;
				gs.ReplaceStub = new PdfMatrix();
				return;
			}

			// If the top state holds a DisableDomain path, it is passed to messageCollection with
			// true as the last argument and then cleared.
			if (op == PdfContentStreamOperatorType.EndTextSection)
			{
				var gs = graphicsState.Peek() as PdfRenderingGraphicsState;
				if (gs.DisableDomain != null)
				{
					messageCollection.Invoke(gs.DisableDomain, gs, PdfFillMode.NonZero, true);
					gs.DisableDomain = null;
				}
				return;
			}

			// Tm and Tlm receive the same matrix object, while ReplaceStub gets a copy, so glyph
			// advances do not move the line matrix.
			if (op == PdfContentStreamOperatorType.SetTextMatrix)
			{
				var m = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
				var gs = graphicsState.Peek() as PdfRenderingGraphicsState;
				gs.Tm = m;
				gs.Tlm = m;
				gs.ReplaceStub = new PdfMatrix(m);
				return;
			}


			if (op == PdfContentStreamOperatorType.SetTextRenderingMode)
			{
				graphicsState.Peek().TextRenderingMode = (PdfTextRenderingMode)doubleOperands[1];
				return;
			}

			// Tz is given in percent and stored as a factor: Tz 50 gives 0.5.
			if (op == PdfContentStreamOperatorType.SetTextHorizontalScaling)
			{
				graphicsState.Peek().HorizontalScaling = doubleOperands[1] / 100.0;
				return;
			}

			if (op == PdfContentStreamOperatorType.SetTextRise)
			{
				graphicsState.Peek().TextRise = doubleOperands[1];
				return;
			}

			if (op == PdfContentStreamOperatorType.SetTextCharacterSpacing)
			{
				graphicsState.Peek().CharacterSpacing = doubleOperands[1];
				return;
			}

			if (op == PdfContentStreamOperatorType.SetTextWordSpacing)
			{
				graphicsState.Peek().WordSpacing = doubleOperands[1];
				return;
			}

			if (op == PdfContentStreamOperatorType.SetTextLeading)
			{
				graphicsState.Peek().TextLeading = doubleOperands[1];
				return;
			}

			// Moves the line matrix, then gives Tm and ReplaceStub fresh copies of it, so the next
			// glyph starts at the new line start.
			if (op == PdfContentStreamOperatorType.MoveTextPosition)
			{
				var gs = graphicsState.Peek() as PdfRenderingGraphicsState;
				gs.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
				gs.Tm = new PdfMatrix(gs.Tlm);
				gs.ReplaceStub = new PdfMatrix(gs.Tlm);
				return;
			}

			// Sets the leading to the negated y offset before moving: TD 0 -14 gives a leading of
			// 14, so a later T* also moves down by 14.
			if (op == PdfContentStreamOperatorType.MoveTextPositionAndSetTextLeading)
			{
				var gs = graphicsState.Peek() as PdfRenderingGraphicsState;
				gs.TextLeading = -doubleOperands[2];
				gs.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
				gs.Tm = new PdfMatrix(gs.Tlm);
				gs.ReplaceStub = new PdfMatrix(gs.Tlm);
				return;
			}

			// Moves down by the current leading; with leading 14 the line start goes from y to y -
			// 14 in text space.
			if (op == PdfContentStreamOperatorType.MoveTextToNewLine)
			{
				var gs = graphicsState.Peek() as PdfRenderingGraphicsState;
				gs.Tlm.Translate(0, -gs.TextLeading);
				gs.Tm = new PdfMatrix(gs.Tlm);
				gs.ReplaceStub = new PdfMatrix(gs.Tlm);
				return;
			}

			// Resolves the font, using a substitute Helvetica dictionary when the resource is
			// missing, and stores it with the size on the top state.
			if (op == PdfContentStreamOperatorType.SetFontAndSize)
			{
				var name = objectOperands[0] as PdfCosName;
				var fontSize = doubleOperands[1];
				var gs = graphicsState.Peek() as PdfRenderingGraphicsState;
				gs.UnregisterToolbar = GetFont(gs, name);
				gs.FontSize = fontSize;
				return;
			}

			// Tj and TJ draw only on visible layers; for hidden text the glyph matrix is not
			// advanced either.
			if (op == PdfContentStreamOperatorType.ShowText || op == PdfContentStreamOperatorType.ShowTextWithPositioning)
			{
				if (currentLayerIsVisible)
				{
					RenderText(objectOperands[0]);
				}

				return;
			}

			if (op == PdfContentStreamOperatorType.MoveNewLineAndShowText)
			{
				// If the layer is hidden, the line move and the spacing changes still apply; only
				// the drawing is skipped.
				var gs = graphicsState.Peek() as PdfRenderingGraphicsState;
				gs.Tlm.Translate(0, -gs.TextLeading);
				gs.Tm = new PdfMatrix(gs.Tlm);
				gs.ReplaceStub = new PdfMatrix(gs.Tlm);
				if (currentLayerIsVisible)
				{
					RenderText(objectOperands[0]);
				}

				return;
			}

			// The double-quote operator sets word and character spacing from operands 1 and 2,
			// then moves to the next line. Both settings stay in effect after the operator.
			if (op == PdfContentStreamOperatorType.MoveNewLineAndShowTextAndSpacing)
			{
				var gs = graphicsState.Peek() as PdfRenderingGraphicsState;
				gs.WordSpacing = doubleOperands[1];
				gs.CharacterSpacing = doubleOperands[2];
				gs.Tlm.Translate(0, -gs.TextLeading);
				gs.Tm = new PdfMatrix(gs.Tlm);
				gs.ReplaceStub = new PdfMatrix((gs.Tlm));
				if (currentLayerIsVisible)
				{
					RenderText(objectOperands[0]);
				}
				return;
			}

			// Defined but unhandled operators end here silently. An undefined value throws in the
			// two throw modes, is recorded and then thrown in IgnorePageContentErrors and
			// IgnoreAllErrors, and is only recorded in the AndContinue modes.
			if (!Enum.IsDefined(typeof(PdfContentStreamOperatorType), op))
			{
				string message = "Invalid token in page content stream";
				switch (errorHandling)
				{
					case PdfRenderingErrorHandling.ThrowException:
					case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
						throw new PdfInvalidPageContentException(message);
					case PdfRenderingErrorHandling.IgnorePageContentErrors:
					case PdfRenderingErrorHandling.IgnoreAllErrors:
					case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
					case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
					{
						var error = new PdfRenderingError(pageNumber, PdfRenderingErrorType.InvalidPageContentToken, message);
						targetErrors.Add(error);
						if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors || errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors)
						{
							throw new PdfInvalidPageContentException(message);
						}
					}
						break;
				}
			}
		}

		public override void HandleEndParsing()
		{

		}

		/// <summary>
		/// Copies the supported ExtGState keys into gs, using the current values as defaults so
		/// missing keys leave them unchanged. An unknown resource name does nothing.
		/// </summary>
		private void ApplyGraphicsStateParameters(PdfCosName name, PdfGraphicsState gs)
		{
			var dict = (context as PdfContentStreamContainer).GetGraphicsStateResource(name);
			if (dict != null)
			{
				gs.LineWidth = dict.GetKeyValueAsNumber(PdfNames.LW, gs.LineWidth);
				gs.LineCap = (PdfLineCap)dict.GetKeyValueAsNumber(PdfNames.LC, (double)gs.LineCap);
				gs.LineJoin = (PdfLineJoin)dict.GetKeyValueAsNumber(PdfNames.LJ, (double)gs.LineJoin);
				gs.MiterLimit = dict.GetKeyValueAsNumber(PdfNames.ML, gs.MiterLimit);
				gs.FillAlpha = dict.GetKeyValueAsNumber(PdfNames.ca, gs.FillAlpha);
				gs.StrokeAlpha = dict.GetKeyValueAsNumber(PdfNames.CA, gs.StrokeAlpha);
				// A soft-mask dictionary sets a new soft mask and the name /None clears it; any
				// other value leaves the existing one in place.
				var cd = dict[PdfNames.SMask] as PdfCosDictionary;
				if (cd != null)
				{
					(gs as PdfRenderingGraphicsState).ToggleMenuItem = GraphicSoftMask.AddPlugin(cd, renderingIndex);
				}
				else
				{
					var op = dict[PdfNames.SMask] as PdfCosName;
					if (op != null)
					{
						if (op.Value == "/None")
						{
							(gs as PdfRenderingGraphicsState).ToggleMenuItem = null;
						}
					}
				}
				urlDisposed.Invoke(gs as PdfRenderingGraphicsState);
				try
				{
					// The blend-mode name loses its leading slash and is parsed case-insensitively
					// into PdfBlendMode, so /Multiply becomes Multiply, and /Compatible is treated
					// as /Normal. A name with no matching member throws inside the try and is
					// swallowed, which leaves BlendMode unchanged and skips pathPosition.
					string bm = dict.GetKeyValueAsString(PdfNames.BM, "/Normal");
					if (bm == "/Compatible")
					{
						bm = "/Normal";
					}
					gs.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), bm.Substring(1), true);
					pathPosition.Invoke(gs as PdfRenderingGraphicsState);
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Looks up a shading resource by name and builds it through the dictionary overload.
		/// </summary>
		private GraphicShading GetShading(PdfGraphicsState gs, PdfCosName pattern)
		{
			var shadingDictionary = (context as PdfContentStreamContainer).GetShadingResource(pattern);

			return GetShading(gs, shadingDictionary);
		}

		/// <summary>
		/// Accepts either a shading dictionary or a pattern dictionary; one with PatternType is
		/// read as a shading pattern. The result gets the pattern matrix as both Matrix and CTM
		/// when present, and otherwise an identity Matrix and a new matrix built from the current
		/// CTM. Returns null when nothing resolves.
		/// </summary>
		private GraphicShading GetShading(PdfGraphicsState gs, PdfCosDictionary shadingDictionary)
		{
			GraphicShading sh = null;
			PdfMatrix mx = null;

			if (shadingDictionary != null)
			{
				if (shadingDictionary[PdfNames.PatternType] != null)
				{
					var matrixTest = shadingDictionary[PdfNames.Matrix] as PdfCosArray;
					if (matrixTest != null)
					{
						// The six numbers are taken in order as the matrix entries a, b, c, d, e,
						// f.
						var components = PartitionConverter.JoinDeployment(matrixTest);
						mx = new PdfMatrix(components[0], components[1], components[2], components[3], components[4], components[5]);
					}
					shadingDictionary = shadingDictionary[PdfNames.Shading] as PdfCosDictionary;
				}

				if (shadingDictionary != null)
				{
					sh = GraphicShading.CloneFunction(shadingDictionary, renderingIndex);
				}
			}

			if (sh != null)
			{
				if (mx != null)
				{
					sh.Matrix = mx;
					sh.CTM = mx;
				}
				else
				{
					sh.Matrix = new PdfMatrix();
					sh.CTM = new PdfMatrix(gs.CTM);
				}
			}
			return sh;
		}

		/// <summary>
		/// Resolves a font resource to a MenuItemService. A missing resource is reported, with only
		/// ThrowExceptionForAnyErrors throwing without recording and IgnoreAllErrors recording and
		/// then throwing. It is then replaced by a Type1 Helvetica dictionary with WinAnsiEncoding.
		/// The dictionary is stored on gs even when the font comes from a cache.
		/// </summary>
		private MenuItemService GetFont(PdfGraphicsState gs, PdfCosName name)
		{
			MenuItemService xfont = null;
			var fontKey = "F:" + name.Value;
			long originalObjectNumber = 0;

			var fd = (context as PdfContentStreamContainer).GetFontResource(name);
			if (fd == null)
			{
				string message = "Font " + name.Value + " cannot be found";
				switch (errorHandling)
				{
					case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
						throw new PdfInvalidPageContentException(message);
					case PdfRenderingErrorHandling.ThrowException:
					case PdfRenderingErrorHandling.IgnorePageContentErrors:
					case PdfRenderingErrorHandling.IgnoreAllErrors:
					case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
					case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
					{
						var error = new PdfRenderingError(pageNumber, PdfRenderingErrorType.MissingObject, message);
						targetErrors.Add(error);
						if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
						{
							throw new PdfInvalidPageContentException(message);
						}
					}
						break;
				}
				fd = new PdfCosDictionaryContainer();
				fd[PdfNames.Type] = PdfNames.Font;
				fd[PdfNames.Subtype] = PdfNames.Type1;
				fd[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
				fd[PdfNames.BaseFont] = new PdfCosName("/Helvetica");
			}
			else
			{
				var dfd = fd as PdfCosDictionaryContainer;
				if (dfd != null)
				{
					originalObjectNumber = dfd.OriginalObjectNumber;
				}
			}

			gs.FontDictionary = fd;

			// Lookup order is this instance's cache by resource name, then the shared cache by
			// original object number, and only then a new font. Object number 0 means no number,
			// so such fonts, the substitute dictionary included, are never shared.
			if (fontDictionaries.ContainsKey(fontKey))
			{
				xfont = (MenuItemService)fontDictionaries[fontKey];
			}
			else if (originalObjectNumber != 0 && registeredFonts.ContainsKey(originalObjectNumber))
			{
				xfont = (MenuItemService)registeredFonts[originalObjectNumber];
			}
			else
			{
				var subtype = fd[PdfNames.Subtype] as PdfCosName;
				var descendantFonts = fd[PdfNames.DescendantFonts];
				var charProcs = fd[PdfNames.CharProcs];
				// With a Subtype, Type0 fonts use JoinDeployment, Type3 use AddMenu, and Type1,
				// MMType1, TrueType and any other subtype use SaveAddin. Without one, CharProcs
				// selects AddMenu, DescendantFonts selects JoinDeployment, and the rest use
				// SaveAddin.
				if (subtype != null)
				{
					if (subtype.Value == "/Type0")
					{
						xfont = FunctionAttribute.JoinDeployment(fd, valuesInstance);
					}
					else if (subtype.Value == "/Type1")
					{
						xfont = FunctionAttribute.SaveAddin(fd, valuesInstance);
					}
					else if (subtype.Value == "/MMType1")
					{
						xfont = FunctionAttribute.SaveAddin(fd, valuesInstance);
					}
					else if (subtype.Value == "/TrueType")
					{
						xfont = FunctionAttribute.SaveAddin(fd, valuesInstance);
					}
					else if (subtype.Value == "/Type3")
					{
						xfont = FunctionAttribute.AddMenu(fd);
					}
					else
					{
						xfont = FunctionAttribute.SaveAddin(fd, valuesInstance);
					}
				}
				else if(charProcs != null)
				{
					xfont = FunctionAttribute.AddMenu(fd);
				}
				else if (descendantFonts != null)
				{
					xfont = FunctionAttribute.JoinDeployment(fd, valuesInstance);
				}
				else
				{
					xfont = FunctionAttribute.SaveAddin(fd, valuesInstance);
				}

				// A null result is not cached, so the next Tf with the same name tries to build
				// the font again.
				if (xfont != null)
				{
					fontDictionaries[fontKey] = xfont;
					if (originalObjectNumber != 0)
					{
						registeredFonts[originalObjectNumber] = xfont;
					}
				}
			}
			return xfont;
		}

		/// <summary>
		/// Draws one text-showing operand on the top state; without a current font nothing happens
		/// and no matrix moves. Each call starts a new CleanProcess list, fills it glyph by glyph,
		/// and hands the state to namesToken. Array items that are neither strings nor numbers, and
		/// operands that are neither arrays nor strings, are ignored.
		/// </summary>
		private void RenderText(PdfCosObject showText)
		{
			var gs = graphicsState.Peek() as PdfRenderingGraphicsState;
			if (gs.UnregisterToolbar == null)
			{
				return;
			}

			gs.CleanProcess = new List<GlyphDisplayContext>();

			if (showText.Type == PdfCosObjectType.Array)
			{
				var array = showText as PdfCosArray;
				for (int j = 0; j < array.Length; j++)
				{
					if (array[j].Type == PdfCosObjectType.String)
					{
						RenderTextString(gs, (PdfCosString)array[j]);
					}
					else if (array[j].Type == PdfCosObjectType.Number)
					{
						// TJ numbers are thousandths of text space and are subtracted. For
						// example, -250 at font size 12 gives a shift of +3, which
						// ShiftTextPosition then applies.
						ShiftTextPosition(gs, -((PdfCosNumber)array[j]).Value * gs.FontSize * 0.001);
					}
				}
			}
			else if (showText.Type == PdfCosObjectType.String)
			{
				var text = showText as PdfCosString;
				RenderTextString(gs, text);
			}

			namesToken.Invoke(gs);
			currentPath.FindXmlFile();
		}

		/// <summary>
		/// Splits the byte string into codes of one or more bytes with the font's
		/// DisconnectMenuItem, which also reports each code's byte length, and maps each code to a
		/// glyph index. Codes that map to a negative index draw nothing. Word spacing is added only
		/// for the single-byte code 32, after that glyph's own advance.
		/// </summary>
		private void RenderTextString(PdfRenderingGraphicsState gs, PdfCosString text)
		{
			byte[] bytes = text.BinaryValue;
			int i = 0;
			int code = 0;
			int codeByteLength = 0;
			int glyphIndex = -1;
			while (i < bytes.Length)
			{
				code = gs.UnregisterToolbar.TestControl.DisconnectMenuItem(bytes, i, out codeByteLength);
				glyphIndex = gs.UnregisterToolbar.TestControl.DeleteVector(code);
				if (glyphIndex >= 0)
				{
					RenderGlyph(gs, glyphIndex);
				}
				if (code == 32 && codeByteLength == 1)
				{
					ShiftTextPosition(gs, gs.WordSpacing);
				}

				i = i + codeByteLength;
			}
		}

		/// <summary>
		/// Moves the glyph matrix ReplaceStub, not Tm. When SplitTreeNode is true the move is along
		/// x, scaled by HorizontalScaling, so a shift of 3 at scaling 0.5 moves 1.5; otherwise it
		/// is along y, unscaled.
		/// </summary>
		private void ShiftTextPosition(PdfRenderingGraphicsState gs, double shift)
		{
			if (gs.UnregisterToolbar.SplitTreeNode)
			{
				gs.ReplaceStub.Translate(shift * gs.HorizontalScaling, 0);
			}
			else
			{
				gs.ReplaceStub.Translate(0, shift);
			}
		}

		/// <summary>
		/// Records one glyph at the current ReplaceStub position, then advances ReplaceStub by the
		/// glyph's width plus character spacing.
		/// </summary>
		private void RenderGlyph(PdfRenderingGraphicsState gs, int glyphIndex)
		{
			// Scales glyph space by size times horizontal scaling in x and by size in y, and
			// raises it by TextRise.
			var fontMatrix = new PdfMatrix(gs.FontSize * gs.HorizontalScaling, 0, 0, gs.FontSize, 0, gs.TextRise);
			int index = gs.UnregisterToolbar.FindPane(glyphIndex);

			PdfMatrix verticalTranslation = null;
			// When SplitTreeNode is false, the position is first offset by symbolShifts entries 3
			// and 4 from DeployEditor, in thousandths of the font size: 500 and 880 at size 10
			// give an offset of (-5, -8.8). The matrix from before the offset is kept, so the
			// advance below starts from it.
			if (!gs.UnregisterToolbar.SplitTreeNode)
			{
				verticalTranslation = new PdfMatrix(gs.ReplaceStub);
				gs.UnregisterToolbar.DeployEditor(glyphIndex, symbolShifts);
				double hTy = symbolShifts[3] * 0.001;
				double vTx = symbolShifts[4] * 0.001;

				double vx = hTy * gs.FontSize;
				double vy = vTx * gs.FontSize;

				gs.ReplaceStub.Translate(-vx, -vy);
			}

			var trm = new PdfMatrix(gs.ReplaceStub);
			trm.Multiply(fontMatrix);

			// The first glyph of a show operation stores the glyph transform with its translation
			// zeroed in AttachDeployment; every glyph then records only its own x and y.
			if (gs.CleanProcess.Count == 0)
			{
				gs.AttachDeployment = new PdfMatrix(trm);
				gs.AttachDeployment.TX = 0;
				gs.AttachDeployment.TY = 0;
			}
			var glyphDisplayContext = new GlyphDisplayContext();
			glyphDisplayContext.GlyphIndex = index;
			glyphDisplayContext.X = trm.TX;
			glyphDisplayContext.Y = trm.TY;
			gs.CleanProcess.Add(glyphDisplayContext);

			// SelectPane fills symbolShifts; entry 2 is the width handed to the outline builder
			// and used for the horizontal advance.
			gs.UnregisterToolbar.SelectPane(glyphIndex, symbolShifts);
			double ax = symbolShifts[2];

			// An outline is built only when ToggleComponent differs from
			// TeltanexInfo.sessionLength, and never for glyph index 32 with mapped index 0 in a
			// WinAnsiEncoding font. For a /Symbol base font the width handed to BatchBuildOptions
			// is 0, though the advance below still uses entry 2.
			if (gs.UnregisterToolbar.SelectAddin.AddMenu.ToggleComponent != TeltanexInfo.sessionLength)
			{
				if (!(glyphIndex == 32 && index == 0 && gs.UnregisterToolbar.TestControl.UnregisterNetwork == "/WinAnsiEncoding"))
				{
					if (gs.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "") == "/Symbol")
					{
						ax = 0;
					}

					currentPath.FindXmlFile();
					var glyphDef = gs.UnregisterToolbar.SelectAddin.AddMenu.BatchBuildOptions(index, gs.UnregisterToolbar, ax, currentPath);

					glyphDisplayContext.VectorGlyph = glyphDef;
				}
			}

			if (gs.UnregisterToolbar.SplitTreeNode)
			{
				// For example, width 500, size 12, character spacing 1 and scaling 1 give an
				// advance of 0.5 * 12 + 1 = 7.
				double tx = ((symbolShifts[2] * 0.001) * gs.FontSize + gs.CharacterSpacing) * gs.HorizontalScaling;
				gs.ReplaceStub.Translate(tx, 0);
			}
			else
			{
				// DeployEditor refills symbolShifts. Its entry 2, scaled by the font size, plus
				// character spacing moves the saved matrix along y, with no horizontal scaling,
				// and the result replaces ReplaceStub.
				gs.UnregisterToolbar.DeployEditor(glyphIndex, symbolShifts);
				double ty = ((symbolShifts[2] * 0.001) * gs.FontSize + gs.CharacterSpacing);
				gs.ReplaceStub = verticalTranslation;
				gs.ReplaceStub.Translate(0, ty);
			}
		}

		/// <summary>
		/// Decides whether an optional-content properties dictionary is visible. With no page
		/// resources, or for a type other than /OCG or /OCMD, the answer is true. An /OCMD's OCGs
		/// may be an array or a single dictionary, which is wrapped in an array; without OCGs the
		/// answer is true.
		/// </summary>
		internal bool JoinNetwork(PdfCosDictionary pd, PdfLayerRenderTarget visibility)
		{
			bool visible = true;

			if (pageResources != null)
			{
				string type = pd.GetKeyValueAsString(PdfNames.Type, "");

				if (type == "/OCG")
				{
					visible = IsLayerVisible(pd, visibility);
				}
				else if (type == "/OCMD")
				{
					var ocgs = pd[PdfNames.OCGs] as PdfCosArray;
					if (ocgs == null)
					{
						var ocg = pd[PdfNames.OCGs] as PdfCosDictionary;
						if (ocg != null)
						{
							ocgs = new PdfCosArray();
							ocgs.Add(ocg);
						}
					}
					if (ocgs != null)
					{
						bool[] ocgVisibility = new bool[ocgs.Length];

						for (int i = 0; i < ocgs.Length; i++)
						{
							ocgVisibility[i] = IsLayerVisible(ocgs[i] as PdfCosDictionary, visibility);
						}
						// P defaults to /AnyOn. For an empty OCGs array, AllOn and AllOff give
						// true while AnyOn and AnyOff give false; an unknown policy leaves the
						// answer true.
						string op = pd.GetKeyValueAsString(PdfNames.P, "/AnyOn");

						if (op == "/AllOn")
						{
							visible = true;
							for (int i = 0; i < ocgVisibility.Length; i++)
							{
								visible = visible && ocgVisibility[i];
							}
						}
						else if (op == "/AnyOn")
						{
							visible = false;
							for (int i = 0; i < ocgVisibility.Length; i++)
							{
								visible = visible || ocgVisibility[i];
							}
						}
						else if (op == "/AllOff")
						{
							// AllOff is the negation of AnyOn, and AnyOff the negation of AllOn.
							// With states on and off, AnyOff gives true and AllOff gives false.
							visible = false;
							for (int i = 0; i < ocgVisibility.Length; i++)
							{
								visible = visible || ocgVisibility[i];
							}
							visible = !visible;
						}
						else if (op == "/AnyOff")
						{
							visible = true;
							for (int i = 0; i < ocgVisibility.Length; i++)
							{
								visible = visible && ocgVisibility[i];
							}
							visible = !visible;
						}
					}
				}
			}
			return visible;
		}

		/// <summary>
		/// Computes one group's visibility for the render target, and NoLayers yields true. The
		/// starting value is whether the PdfCustomNames.ViewState key is /ON, so an absent key
		/// means hidden. Usage/View then overrides it with /ON or /OFF, and for Print or Export
		/// targets the matching usage state overrides that in turn; other values leave a state
		/// unchanged.
		/// </summary>
		private bool IsLayerVisible(PdfCosDictionary pd, PdfLayerRenderTarget visibility)
		{
			if (visibility == PdfLayerRenderTarget.NoLayers)
			{
				return true;
			}

			bool result = pd.GetKeyValueAsString(PdfCustomNames.ViewState, "") == "/ON";

			var usage = pd[PdfNames.Usage] as PdfCosDictionary;
			if (usage != null)
			{
				var viewUsage = usage[PdfNames.View] as PdfCosDictionary;
				if (viewUsage != null)
				{
					string visibilityState = viewUsage.GetKeyValueAsString(PdfNames.ViewState, "");
					if (visibilityState == "/ON")
					{
						result = true;
					}
					else if (visibilityState == "/OFF")
					{
						result = false;
					}
				}

				// Targets other than Print and Export use only the View setting.
				switch (visibility)
				{
					case PdfLayerRenderTarget.Print:
						var printUsage = usage[PdfNames.Print] as PdfCosDictionary;
						if (printUsage != null)
						{
							string printUsageState = printUsage.GetKeyValueAsString(PdfNames.PrintState, "");
							if (printUsageState == "/ON")
							{
								result = true;
							}
							else if (printUsageState == "/OFF")
							{
								result = false;
							}
						}
						break;
					case PdfLayerRenderTarget.Export:
						var exportUsage = usage[PdfNames.Export] as PdfCosDictionary;
						if (exportUsage != null)
						{
							string exportUsageState = exportUsage.GetKeyValueAsString(PdfNames.ExportState, "");
							if (exportUsageState == "/ON")
							{
								result = true;
							}
							else if (exportUsageState == "/OFF")
							{
								result = false;
							}
						}
						break;
				}
			}

			return result;
		}

		#endregion
	}
}
