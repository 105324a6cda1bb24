/*
 * Interprets a PDF content stream one operator at a time. It keeps a stack of rendering graphics
 * states, a current path with an optional pending clip, text and glyph positioning matrices, and a
 * stack of optional-content visibility flags. HandleOperator is the entry point the base parser
 * calls for each operator: it updates that state, builds paths, and hands every painting action
 * (path, clip, shading, image, form, text) to a callback field supplied by the owner. Every
 * callback is invoked without a null check, so all of them must be set before parsing starts.
 * Problems are routed through the error mode in addressHandle, which decides whether an error is
 * recorded in the shared list, thrown, or both. Fonts are cached per resource name in this
 * instance and per object number in a dictionary the caller can share across instances.
 */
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
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal partial class MemoryQueue : PdfContentParser
	{
		/// <summary>
		/// Passed as the first argument of every PdfRenderingError this class records, so each
		/// recorded error carries the value the owner gave at construction.
		/// </summary>
		private int nextReason;
		/// <summary>
		/// Font substitution handed to the AssistantCollection factories in AttachPartition.
		/// </summary>
		internal PdfFontSubstitution childLine;
		/// <summary>
		/// Invoked by S and s with the current path and state to stroke it.
		/// </summary>
		internal OutlineSite filterList;
		/// <summary>
		/// Pool of state objects released by Q; ExitOutline takes from it before allocating, so a
		/// restored state object can be refilled and pushed again later.
		/// </summary>
		private Stack<PdfRenderingGraphicsState> uriInitialized;
		/// <summary>
		/// Invoked by f, F and the even-odd fill branch with the path, the state and the fill rule.
		/// </summary>
		internal ControlStack parentSession;
		/// <summary>
		/// Invoked by b, B and their even-odd branches to fill and stroke in one call.
		/// </summary>
		internal ToolbarCollection firstNode;
		/// <summary>
		/// Applies a clip path; called with the pending clip after painting, by n, and for a path
		/// held in FormatMemory.
		/// </summary>
		internal MemoryTable categoryCount;
		/// <summary>
		/// Notified with the new top state after each save.
		/// </summary>
		internal ContextHelper captionList;
		/// <summary>
		/// Notified with the state that is current again after each successful restore.
		/// </summary>
		internal AddinConverter timerList;
		/// <summary>
		/// Receives shadings painted directly by name.
		/// </summary>
		internal QueueCollection captionSet;
		/// <summary>
		/// Notified after CloneFile applies a parameter dictionary, whatever its soft-mask entry
		/// held.
		/// </summary>
		internal SymbolToken optionsSet;
		/// <summary>
		/// Notified only when a blend mode was parsed successfully.
		/// </summary>
		internal OptionsStream currentQuery;
		/// <summary>
		/// Receives non-mask images, both from XObjects and inline images.
		/// </summary>
		internal ViewAttribute namesInitialized;
		/// <summary>
		/// Receives image masks, both from XObjects and inline images.
		/// </summary>
		internal ViewAttribute userDataDisposed;
		/// <summary>
		/// Receives form XObject streams together with the current state and the ancestors set.
		/// </summary>
		internal LineStack windowCollection;
		/// <summary>
		/// Receives tiling patterns with a flag that is true for stroke and false for fill.
		/// </summary>
		internal LineEventArgs fontInstance;
		/// <summary>
		/// Notified with the state after each text-showing operand has been laid out.
		/// </summary>
		internal DeviceLoader propStoreEnabled;
		/// <summary>
		/// Error list owned by the caller; errors are appended here before any mode-dependent throw
		/// or return.
		/// </summary>
		private List<PdfRenderingError> handlerCount;
		private bool containerCollection;
		private Dictionary<string, PdfColorSpace> handlerCache;
		/// <summary>
		/// Passed unchanged to GraphicSoftMask.FindConnection and GraphicShading.CheckCommand.
		/// </summary>
		private int syncObjectCount;
		/// <summary>
		/// Font cache for this instance, keyed by a fixed prefix plus the font resource name.
		/// </summary>
		private Dictionary<string, object> valuesInstance;
		/// <summary>
		/// Font cache keyed by object number, taken by reference from the constructor so instances
		/// given the same dictionary share fonts; only non-zero numbers are stored.
		/// </summary>
		private Dictionary<long, object> valuesDisposed;
		/// <summary>
		/// When null, PrintEmulator skips every check and reports content as visible.
		/// </summary>
		private PdfCosDictionary lockToken;
		/// <summary>
		/// Layer render target; while it equals 0 the marked-content branches leave the visibility
		/// stack alone.
		/// </summary>
		private PdfLayerRenderTarget outputPosition;
		/// <summary>
		/// One flag per open marked-content section, so closing a section restores the flag of the
		/// section around it.
		/// </summary>
		private Stack<bool> handlerCollection;
		/// <summary>
		/// Visibility of the content being parsed; painting, shading, XObject and text-showing
		/// branches do nothing while it is false, but state changes still apply.
		/// </summary>
		private bool activeValues;
		private string logInstance;
		/// <summary>
		/// Scratch buffer filled by the font metric calls in ClearDockingPane; entries 2, 3 and 4
		/// are read back in thousandths of the font size.
		/// </summary>
		private double[] windowToken;
		/// <summary>
		/// Path under construction; path operators append to it and each painting operator or n
		/// ends with ReduceForm.
		/// </summary>
		private ExtensibleGraphicPath messageList;
		/// <summary>
		/// Pending clip set by W or its even-odd branch; applied through categoryCount after the
		/// next painting operator or n, and dropped by Q and ReduceForm.
		/// </summary>
		private ExtensibleGraphicPath wrapperID;
		/// <summary>
		/// Fill rule for the pending clip in wrapperID.
		/// </summary>
		private PdfFillMode activeAddress;
		/// <summary>
		/// Clip depth; the second constructor seeds it from the incoming state's ClipDepth.
		/// </summary>
		private int timerID;
		/// <summary>
		/// Counter bumped in the branch that resets the text matrices; each new value is stamped
		/// into the state's ExitDockingPane.
		/// </summary>
		private int variableInitialized;
		/// <summary>
		/// Decoder context handed to every image decode; null unless the owner sets it through
		/// EditBuilder.
		/// </summary>
		protected PdfImageDecoderContext urlCollection;
		/// <summary>
		/// Error mode consulted at every error site; both constructors start it at
		/// IgnorePageContentErrors.
		/// </summary>
		private PdfRenderingErrorHandling addressHandle;

		/// <summary>
		/// Starts from a fresh state in place of the one the base parser pushed, and from either a
		/// new path or the caller's path, on which IncreaseEmulator is called first. The wrapper
		/// dictionary is kept by reference as the shared font cache.
		/// </summary>
		internal MemoryQueue(Dictionary<long, object> wrapper, int pathEnabled, List<PdfRenderingError> sessionSet, byte[] managerHeader, ExtensibleGraphicPath previousSession, PdfLayerRenderTarget previousVersion, PdfCosDictionary urlList, bool nodeToken, int lineInitialized)
			: base(null, managerHeader)
		{
			logInstance = System.Guid.NewGuid().ToString();
			// After this swap the stack holds exactly one PdfRenderingGraphicsState, and the Q
			// branch never pops that bottom entry.
			graphicsState.Pop();
			graphicsState.Push(new PdfRenderingGraphicsState());
			if (previousSession == null)
			{
				messageList = new ExtensibleGraphicPath();
			}
			else
			{
				messageList = previousSession;
				messageList.IncreaseEmulator();
			}
			handlerCache = new Dictionary<string, PdfColorSpace>();
			valuesInstance = new Dictionary<string, object>();
			valuesDisposed = wrapper;
			windowToken = new double[64];
			timerID = 0;
			variableInitialized = 0;
			addressHandle = PdfRenderingErrorHandling.IgnorePageContentErrors;
			nextReason = pathEnabled;
			handlerCount = sessionSet;
			outputPosition = previousVersion;
			lockToken = urlList;
			handlerCollection = new Stack<bool>();
			activeValues = true;
			containerCollection = nodeToken;
			uriInitialized = new Stack<PdfRenderingGraphicsState>();
			syncObjectCount = lineInitialized;
		}

		/// <summary>
		/// Continues from an existing state: the bottom state is a copy of wrapper made through
		/// ExitOutline, and clip depth and the text counter resume from its values.
		/// </summary>
		internal MemoryQueue(PdfRenderingGraphicsState wrapper, Dictionary<long, object> pathEnabled, int sessionSet, List<PdfRenderingError> managerHeader, byte[] previousSession, ExtensibleGraphicPath previousVersion, PdfLayerRenderTarget urlList, PdfCosDictionary nodeToken, bool lineInitialized, int firstQuery)
			: base(null, wrapper, previousSession)
		{
			// Must run before ExitOutline below, which reads the pool; the first constructor
			// assigns the pool last because it never calls ExitOutline.
			uriInitialized = new Stack<PdfRenderingGraphicsState>();
			logInstance = System.Guid.NewGuid().ToString();
			graphicsState.Pop();
			graphicsState.Push(ExitOutline(wrapper));
			if (previousVersion == null)
			{
				messageList = new ExtensibleGraphicPath();
			}
			else
			{
				messageList = previousVersion;
				messageList.IncreaseEmulator();
			}
			handlerCache = new Dictionary<string, PdfColorSpace>();
			valuesInstance = new Dictionary<string, object>();
			valuesDisposed = pathEnabled;
			windowToken = new double[64];
			timerID = wrapper.ClipDepth;
			variableInitialized = wrapper.ExitDockingPane;
			addressHandle = PdfRenderingErrorHandling.IgnorePageContentErrors;
			nextReason = sessionSet;
			handlerCount = managerHeader;
			outputPosition = urlList;
			lockToken = nodeToken;
			handlerCollection = new Stack<bool>();
			activeValues = true;
			containerCollection = lineInitialized;
			syncObjectCount = firstQuery;
		}

		/// <summary>
		/// Clip depth exposed to the owner; this class itself only sets it in the constructors.
		/// </summary>
		internal int UncheckBitmap
		{
			get
			{
				return timerID;
			}
			set
			{
				timerID = value;
			}
		}

		/// <summary>
		/// Text counter exposed to the owner; HandleOperator increments it and stamps each value
		/// into the state.
		/// </summary>
		internal int LoadContext
		{
			get
			{
				return variableInitialized;
			}
			set
			{
				variableInitialized = value;
			}
		}

		internal PdfImageDecoderContext EditBuilder
		{
			get
			{
				return urlCollection;
			}
			set
			{
				urlCollection = value;
			}
		}

		internal PdfRenderingErrorHandling UncheckClient
		{
			get
			{
				return addressHandle;
			}
			set
			{
				addressHandle = value;
			}
		}

		/// <summary>
		/// Produces the state for a new stack level, reusing a pooled object when one is free.
		/// UpdateFromGraphicsState overwrites the reused object from wrapper, so no caller may keep
		/// a reference to a state after Q has pooled it.
		/// </summary>
		private PdfRenderingGraphicsState ExitOutline(PdfRenderingGraphicsState wrapper)
		{
			PdfRenderingGraphicsState state;
			if (uriInitialized.Count == 0)
			{
				state = new PdfRenderingGraphicsState();
			}
			else
			{
				state = uriInitialized.Pop();
			}
			state.UpdateFromGraphicsState(wrapper);
			return state;
		}

		/// <summary>
		/// Ends the current path: drops any pending clip and calls CopyPartition on the path.
		/// Painting branches call this last, after the pending clip has been applied.
		/// </summary>
		private void ReduceForm()
		{
			wrapperID = null;
			messageList.CopyPartition();
		}

		/// <summary>
		/// Called by the base parser once per operator; numeric operands are read from index 1
		/// onward. The first if-chain adjusts marked-content visibility, then a separate chain
		/// updates the state, the path or the text position, or hands painting to a callback. So an
		/// operator can pass through both chains.
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			// Invalid operands are rejected before any state changes. The throwing modes throw
			// without recording; other modes record the error, IgnorePageContentErrors and
			// IgnoreAllErrors then throw, and the rest return.
			if (!base.IsValidOperator(op, doubleOperands, objectOperands))
			{
				string message = string.Format(BitmapSerializer.ProcessBookmark(1), op, doubleOperands[0], objectOperands.Count);
				if (addressHandle == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors || addressHandle == PdfRenderingErrorHandling.ThrowException)
				{
					throw new PdfInvalidPageContentException(message);
				}
				PdfRenderingError error = new PdfRenderingError(nextReason, PdfRenderingErrorType.InvalidPageContentOperator, message);
				handlerCount.Add(error);
				if (addressHandle == PdfRenderingErrorHandling.IgnorePageContentErrors || addressHandle == PdfRenderingErrorHandling.IgnoreAllErrors)
				{
					throw new PdfInvalidPageContentException(error.Message);
				}
				return;
			}
			// This branch works out the visibility of a new marked-content section and pushes it,
			// but only when a layer target is set.
			if ((int)op == 4342851)
			{
				if (outputPosition != 0)
				{
					bool visible = true;
					// Only a tag with a property name is checked against optional content. Any
					// other marked content is treated as visible, so it never hides what encloses
					// it.
					if (objectOperands.Count > 1)
					{
						PdfCosName tagName = objectOperands[0] as PdfCosName;
						if (tagName != null && tagName.Value == BitmapSerializer.ProcessBookmark(211))
						{
							PdfCosName propertyName = objectOperands[1] as PdfCosName;
							if (propertyName != null)
							{
								PdfCosDictionary properties = (context as PdfContentStreamContainer).GetPropertyResource(propertyName);
								if (properties != null)
								{
									visible = PrintEmulator(properties, outputPosition);
								}
							}
						}
					}
					// The result is ANDed with the enclosing flag, so a visible section inside a
					// hidden one stays hidden. Example: activeValues false and visible true gives
					// false, and false is pushed.
					activeValues = (visible & activeValues);
					handlerCollection.Push(activeValues);
				}
			}
			else if ((int)op == 4345155)
			{
				// Pushes a copy of the enclosing flag, keeping one stack entry per opened section
				// so the pop in the next branch stays balanced.
				if (outputPosition != 0)
				{
					bool parentVisible = (handlerCollection.Count > 0) ? handlerCollection.Peek() : true;
					handlerCollection.Push(parentVisible);
				}
			}
			else if ((int)op == 4541763 && outputPosition != 0)
			{
				// An unbalanced close is tolerated: with an empty stack nothing is popped and
				// visibility falls back to true.
				if (handlerCollection.Count > 0)
				{
					handlerCollection.Pop();
				}
				activeValues = ((handlerCollection.Count > 0) ? handlerCollection.Peek() : true);
			}
			// Save: the new top is a copy of the current state, taken from the pool when possible.
			// Code 29041 takes the same path.
			if (op == PdfContentStreamOperatorType.q || (int)op == 29041)
			{
				PdfGraphicsState current = graphicsState.Peek();
				graphicsState.Push(ExitOutline(current as PdfRenderingGraphicsState));
				captionList.Invoke(graphicsState.Peek() as PdfRenderingGraphicsState);
			}
			else if (op == PdfContentStreamOperatorType.Q)
			{
				// Restore drops any pending clip. A surplus restore with only the bottom state
				// left is routed through addressHandle like the operand check above.
				wrapperID = null;
				if (graphicsState.Count > 1)
				{
					PdfGraphicsState current = graphicsState.Peek();
					graphicsState.Pop();
					// The popped state goes to the pool for reuse.
					uriInitialized.Push(current as PdfRenderingGraphicsState);
					current = graphicsState.Peek();
					timerList.Invoke(current as PdfRenderingGraphicsState);
				}
				else
				{
					if (addressHandle == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors || addressHandle == PdfRenderingErrorHandling.ThrowException)
					{
						throw new PdfInvalidPageContentException(BitmapSerializer.ProcessBookmark(218));
					}
					PdfRenderingError error = new PdfRenderingError(nextReason, PdfRenderingErrorType.TooManyGraphicsStateRestores, BitmapSerializer.ProcessBookmark(218));
					handlerCount.Add(error);
					if (addressHandle == PdfRenderingErrorHandling.IgnorePageContentErrors || addressHandle == PdfRenderingErrorHandling.IgnoreAllErrors)
					{
						throw new PdfInvalidPageContentException(error.Message);
					}
				}
			}
			else if ((int)op == 26483)
			{
				PdfCosName stateName = objectOperands[0] as PdfCosName;
				// Applies a named parameter dictionary from the resources to the current state;
				// see CloneFile.
				CloneFile(stateName, graphicsState.Peek());
			}
			else if ((int)op == 17235)
			{
				PdfCosName strokeSpaceName = objectOperands[0] as PdfCosName;
				// The device-color branches below call EditPackage the same way before sizing the
				// color from StrokeColorSpace.
				EditPackage(strokeSpaceName);
			}
			else if ((int)op == 25459)
			{
				PdfCosName fillSpaceName = objectOperands[0] as PdfCosName;
				EditSelection(fillSpaceName);
			}
			else if ((int)op == 21315)
			{
				PdfGraphicsState state = graphicsState.Peek();
				// Exactly as many operands are taken as the current space has components, starting
				// at index 1. A three-component space copies operands 1 to 3, and extra operands
				// are ignored.
				double[] color = new double[state.StrokeColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, color, 0, color.Length);
				state.StrokeColor = color;
			}
			else if ((int)op == 5456718)
			{
				// With a pattern space, the first object operand names the pattern. Tiling
				// patterns (type 1) go to fontInstance with true; an uncolored one (PaintType 2)
				// also takes four numeric operands as its color. Shading patterns (type 2) get a
				// GraphicPattern whose shading comes from ViewEmulator. A null color space leaves
				// the state unchanged.
				PdfGraphicsState state = graphicsState.Peek();
				if (state.StrokeColorSpace != null)
				{
					if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
					{
						state.StrokeColorSpaceID = objectOperands[0].ToString();
						PdfCosDictionary pattern = (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
						if (pattern != null)
						{
							int patternType = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0.0);
							if (patternType == 1)
							{
								if ((int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1.0) == 2)
								{
									// Four components are copied whatever the pattern's underlying
									// space.
									double[] color = new double[4];
									Array.Copy(doubleOperands, 1, color, 0, color.Length);
									state.StrokeColor = color;
								}
								fontInstance.Invoke(pattern, state as PdfRenderingGraphicsState, true, ancestors);
							}
							else if (patternType == 2)
							{
								(state as PdfRenderingGraphicsState).StrokePattern = new GraphicPattern();
								(state as PdfRenderingGraphicsState).StrokePattern.Shading = ViewEmulator(state, pattern);
							}
						}
					}
					else
					{
						double[] color = new double[state.StrokeColorSpace.ColorComponentCount];
						Array.Copy(doubleOperands, 1, color, 0, color.Length);
						state.StrokeColor = color;
					}
				}
			}
			else if ((int)op == 29539)
			{
				PdfGraphicsState state = graphicsState.Peek();
				// Fill counterpart of the stroke branch above, sized from FillColorSpace.
				double[] color = new double[state.FillColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, color, 0, color.Length);
				state.FillColor = color;
			}
			else if ((int)op == 7562094)
			{
				// Mirrors the stroke pattern branch for fill: the name goes to FillColorSpaceID
				// and fontInstance receives false.
				PdfGraphicsState state = graphicsState.Peek();
				if (state.FillColorSpace != null)
				{
					if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
					{
						state.FillColorSpaceID = objectOperands[0].ToString();
						PdfCosDictionary pattern = (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
						if (pattern != null)
						{
							int patternType = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0.0);
							if (patternType == 1)
							{
								if ((int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1.0) == 2)
								{
									double[] color = new double[4];
									Array.Copy(doubleOperands, 1, color, 0, color.Length);
									state.FillColor = color;
								}
								fontInstance.Invoke(pattern, state as PdfRenderingGraphicsState, false, ancestors);
							}
							else if (patternType == 2)
							{
								(state as PdfRenderingGraphicsState).FillPattern = new GraphicPattern();
								(state as PdfRenderingGraphicsState).FillPattern.Shading = ViewEmulator(state, pattern);
							}
						}
					}
					else
					{
						double[] color = new double[state.FillColorSpace.ColorComponentCount];
						Array.Copy(doubleOperands, 1, color, 0, color.Length);
						state.FillColor = color;
					}
				}
			}
			else if ((int)op == 21063)
			{
				// The space is switched first, so the component count used for sizing belongs to
				// DeviceRGB and not to the previous space.
				EditPackage(PdfNames.DeviceRGB);
				PdfGraphicsState state = graphicsState.Peek();
				double[] color = new double[state.StrokeColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, color, 0, color.Length);
				state.StrokeColor = color;
			}
			else if ((int)op == 29287)
			{
				EditSelection(PdfNames.DeviceRGB);
				PdfGraphicsState state = graphicsState.Peek();
				double[] color = new double[state.FillColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, color, 0, color.Length);
				state.FillColor = color;
			}
			else if (op == PdfContentStreamOperatorType.K)
			{
				// Same order as the RGB branch, so a CMYK color takes four operands.
				EditPackage(PdfNames.DeviceCMYK);
				PdfGraphicsState state = graphicsState.Peek();
				double[] color = new double[state.StrokeColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, color, 0, color.Length);
				state.StrokeColor = color;
			}
			else if (op == PdfContentStreamOperatorType.k)
			{
				EditSelection(PdfNames.DeviceCMYK);
				PdfGraphicsState state = graphicsState.Peek();
				double[] color = new double[state.FillColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, color, 0, color.Length);
				state.FillColor = color;
			}
			else if (op == PdfContentStreamOperatorType.G)
			{
				// Same order again; a gray color takes one operand.
				EditPackage(PdfNames.DeviceGray);
				PdfGraphicsState state = graphicsState.Peek();
				double[] color = new double[state.StrokeColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, color, 0, color.Length);
				state.StrokeColor = color;
			}
			else if (op == PdfContentStreamOperatorType.g)
			{
				EditSelection(PdfNames.DeviceGray);
				PdfGraphicsState state = graphicsState.Peek();
				double[] color = new double[state.FillColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, color, 0, color.Length);
				state.FillColor = color;
			}
			else if ((int)op == 25453)
			{
				// The operand matrix is multiplied into the top state's CTM object in place.
				PdfMatrix matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
				graphicsState.Peek().CTM.Multiply(matrix, false);
			}
			else if (op == PdfContentStreamOperatorType.m)
			{
				messageList.CloneAspect(doubleOperands[1], doubleOperands[2]);
			}
			else if (op == PdfContentStreamOperatorType.l)
			{
				messageList.InsertStore(doubleOperands[1], doubleOperands[2]);
			}
			else if ((int)op == 29285)
			{
				// Builds a closed four-corner path, then calls SplitLine with the start corner.
				// Example: 10 20 5 3 gives corners (10,20), (15,20), (15,23), (10,23).
				double x = doubleOperands[1];
				double y = doubleOperands[2];
				double width = doubleOperands[3];
				double height = doubleOperands[4];
				messageList.CloneAspect(x, y);
				messageList.InsertStore(x + width, y);
				messageList.InsertStore(x + width, y + height);
				messageList.InsertStore(x, y + height);
				messageList.SearchToolbox();
				messageList.SplitLine(x, y);
			}
			else if (op == PdfContentStreamOperatorType.c)
			{
				messageList.SelectSolution(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
			}
			else if (op == PdfContentStreamOperatorType.v)
			{
				messageList.UpdateNode(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
			}
			else if (op == PdfContentStreamOperatorType.y)
			{
				messageList.CloseServer(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
			}
			else if (op == PdfContentStreamOperatorType.h)
			{
				messageList.SearchToolbox();
			}
			else if (op == PdfContentStreamOperatorType.n)
			{
				// Ends the path without painting. Any pending clip is still applied, and this
				// happens even while content is hidden, unlike the painting branches.
				if (wrapperID != null)
				{
					categoryCount.Invoke(wrapperID, (PdfRenderingGraphicsState)graphicsState.Peek(), activeAddress, false);
					wrapperID = null;
				}
				ReduceForm();
			}
			else if (op == PdfContentStreamOperatorType.w)
			{
				graphicsState.Peek().LineWidth = doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.j)
			{
				graphicsState.Peek().LineJoin = (PdfLineJoin)(int)doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.J)
			{
				graphicsState.Peek().LineCap = (PdfLineCap)(int)doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.d)
			{
				PdfGraphicsState state = graphicsState.Peek();
				state.DashPhase = doubleOperands[1];
				state.DashPattern = DriveContext.ProcessBookmark(objectOperands[0] as PdfCosArray);
			}
			else if (op == PdfContentStreamOperatorType.S)
			{
				// Hidden content skips drawing, but the path is still cleared, and a pending clip
				// is dropped with it.
				if (activeValues)
				{
					filterList.Invoke(messageList, (PdfRenderingGraphicsState)graphicsState.Peek(), false);
					if (wrapperID != null)
					{
						categoryCount.Invoke(wrapperID, (PdfRenderingGraphicsState)graphicsState.Peek(), activeAddress, false);
						wrapperID = null;
					}
				}
				ReduceForm();
			}
			else if (op == PdfContentStreamOperatorType.s)
			{
				// The path is closed, with the same call h makes, before the stroke.
				if (activeValues)
				{
					messageList.SearchToolbox();
					filterList.Invoke(messageList, (PdfRenderingGraphicsState)graphicsState.Peek(), false);
					if (wrapperID != null)
					{
						categoryCount.Invoke(wrapperID, (PdfRenderingGraphicsState)graphicsState.Peek(), activeAddress, false);
						wrapperID = null;
					}
				}
				ReduceForm();
			}
			else if (op == PdfContentStreamOperatorType.f || op == PdfContentStreamOperatorType.F)
			{
				// Nonzero-winding fill. Any pending clip is applied after the paint, and the path
				// is ended whether or not anything was drawn.
				if (activeValues)
				{
					parentSession.Invoke(messageList, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.FillWindingRule, false);
					if (wrapperID != null)
					{
						categoryCount.Invoke(wrapperID, (PdfRenderingGraphicsState)graphicsState.Peek(), activeAddress, false);
						wrapperID = null;
					}
				}
				ReduceForm();
			}
			else if ((int)op == 26154)
			{
				// Even-odd fill; otherwise the same as f.
				if (activeValues)
				{
					parentSession.Invoke(messageList, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.FillEvenOddRule, false);
					if (wrapperID != null)
					{
						categoryCount.Invoke(wrapperID, (PdfRenderingGraphicsState)graphicsState.Peek(), activeAddress, false);
						wrapperID = null;
					}
				}
				ReduceForm();
			}
			else if (op == PdfContentStreamOperatorType.b)
			{
				// Closes the path, then fills and strokes in one call with the winding rule.
				if (activeValues)
				{
					messageList.SearchToolbox();
					firstNode.Invoke(messageList, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.FillWindingRule, false);
					if (wrapperID != null)
					{
						categoryCount.Invoke(wrapperID, (PdfRenderingGraphicsState)graphicsState.Peek(), activeAddress, false);
						wrapperID = null;
					}
				}
				ReduceForm();
			}
			else if ((int)op == 25130)
			{
				// Closes, then fills and strokes with the even-odd rule.
				if (activeValues)
				{
					messageList.SearchToolbox();
					firstNode.Invoke(messageList, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.FillEvenOddRule, false);
					if (wrapperID != null)
					{
						categoryCount.Invoke(wrapperID, (PdfRenderingGraphicsState)graphicsState.Peek(), activeAddress, false);
						wrapperID = null;
					}
				}
				ReduceForm();
			}
			else if (op == PdfContentStreamOperatorType.B)
			{
				// Fill and stroke without closing the path.
				if (activeValues)
				{
					firstNode.Invoke(messageList, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.FillWindingRule, false);
					if (wrapperID != null)
					{
						categoryCount.Invoke(wrapperID, (PdfRenderingGraphicsState)graphicsState.Peek(), activeAddress, false);
						wrapperID = null;
					}
				}
				ReduceForm();
			}
			else if ((int)op == 16938)
			{
				// Even-odd fill and stroke without closing.
				if (activeValues)
				{
					firstNode.Invoke(messageList, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.FillEvenOddRule, false);
					if (wrapperID != null)
					{
						categoryCount.Invoke(wrapperID, (PdfRenderingGraphicsState)graphicsState.Peek(), activeAddress, false);
						wrapperID = null;
					}
				}
				ReduceForm();
			}
			else if (op == PdfContentStreamOperatorType.W)
			{
				// A path of exactly two points whose first operator code is 0 is not taken as a
				// clip, and any earlier pending clip stays. Otherwise the path object itself, not
				// a copy, becomes the pending clip.
				if (messageList.PointsCount == 2 && messageList.Operators[messageList.OperatorsStart] == 0)
				{
					return;
				}
				wrapperID = messageList;
				activeAddress = PdfFillMode.FillWindingRule;
			}
			else if ((int)op == 22314)
			{
				// Even-odd counterpart of W, with the same exclusion.
				if (messageList.PointsCount == 2 && messageList.Operators[messageList.OperatorsStart] == 0)
				{
					return;
				}
				wrapperID = messageList;
				activeAddress = PdfFillMode.FillEvenOddRule;
			}
			else if ((int)op == 29544)
			{
				// Paints a named shading only when visible. If the name is not found, ViewEmulator
				// returns null and null is passed on.
				if (activeValues)
				{
					PdfCosName shadingName = objectOperands[0] as PdfCosName;
					GraphicShading shading = ViewEmulator(graphicsState.Peek(), shadingName);
					captionSet.Invoke(shading, (PdfRenderingGraphicsState)graphicsState.Peek());
				}
			}
			else
			{
				if ((int)op == 17519)
				{
					// Hidden content returns before the resource lookup, so missing resources are
					// not reported while hidden.
					if (!activeValues)
					{
						return;
					}
					PdfCosName xObjectName = (objectOperands[0] as PdfCosName);
					PdfCosObject xObject = (context as PdfContentStreamContainer).GetXObjectResource(xObjectName);
					if (xObject != null)
					{
						PdfCosStream stream = (xObject as PdfCosStream);
						// A resource that is not a stream is an error. ThrowExceptionForAnyErrors
						// throws without recording; the listed modes record it, and only
						// IgnoreAllErrors then throws; unlisted modes return.
						if (stream == null)
						{
							switch (addressHandle)
							{
							default:
								return;
							case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
								throw new PdfInvalidDataException(BitmapSerializer.ProcessBookmark(348) + xObjectName.Value + BitmapSerializer.ProcessBookmark(365));
							case PdfRenderingErrorHandling.ThrowException:
							case PdfRenderingErrorHandling.IgnorePageContentErrors:
							case PdfRenderingErrorHandling.IgnoreAllErrors:
							case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
							case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
								PdfRenderingError error = new PdfRenderingError(nextReason, PdfRenderingErrorType.InvalidObjectType, BitmapSerializer.ProcessBookmark(348) + xObjectName.Value + BitmapSerializer.ProcessBookmark(365));
								handlerCount.Add(error);
								if (addressHandle != PdfRenderingErrorHandling.IgnoreAllErrors)
								{
									return;
								}
								throw new PdfInvalidDataException(error.Message);
							}
						}
						// A stream without data is recorded, but unless the mode throws,
						// processing goes on to the subtype test.
						if (stream.InternalStream == null || stream.InternalStream.Length == 0L)
						{
							switch (addressHandle)
							{
							case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
								throw new PdfInvalidDataException(BitmapSerializer.ProcessBookmark(412) + xObjectName.Value);
							case PdfRenderingErrorHandling.ThrowException:
							case PdfRenderingErrorHandling.IgnorePageContentErrors:
							case PdfRenderingErrorHandling.IgnoreAllErrors:
							case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
							case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
								PdfRenderingError error = new PdfRenderingError(nextReason, PdfRenderingErrorType.MissingImageData, BitmapSerializer.ProcessBookmark(412) + xObjectName.Value);
								handlerCount.Add(error);
								if (addressHandle == PdfRenderingErrorHandling.IgnoreAllErrors)
								{
									throw new PdfInvalidDataException(error.Message);
								}
								break;
							}
						}
						// A stream without a Subtype name is skipped silently.
						PdfCosName subtype = (stream as PdfCosDictionary)[PdfNames.Subtype] as PdfCosName;
						if (subtype == null)
						{
							return;
						}
						// Image subtype: decoded and drawn as a mask through userDataDisposed or
						// as an image through namesInitialized. A null result or one without
						// ImageStream goes to the error routing.
						if (subtype.Value == BitmapSerializer.ProcessBookmark(463))
						{
							PdfVisualImage image = PdfImageDecoder.Decode(stream, true, true, false, urlCollection);
							if (image != null && image.ImageStream != null)
							{
								if (image.IsImageMask)
								{
									userDataDisposed.Invoke(new GraphicImage(new ImageRenderingSurface(image, true)), (PdfRenderingGraphicsState)graphicsState.Peek());
								}
								else
								{
									namesInitialized.Invoke(new GraphicImage(new ImageRenderingSurface(image, false)), (PdfRenderingGraphicsState)graphicsState.Peek());
								}
								return;
							}
							switch (addressHandle)
							{
							default:
								return;
							case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
								throw new PdfInvalidDataException(BitmapSerializer.ProcessBookmark(476) + xObjectName.Value + BitmapSerializer.ProcessBookmark(511));
							case PdfRenderingErrorHandling.ThrowException:
							case PdfRenderingErrorHandling.IgnorePageContentErrors:
							case PdfRenderingErrorHandling.IgnoreAllErrors:
							case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
							case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
								PdfRenderingError error = new PdfRenderingError(nextReason, PdfRenderingErrorType.MissingImageData, BitmapSerializer.ProcessBookmark(476) + xObjectName.Value + BitmapSerializer.ProcessBookmark(511));
								handlerCount.Add(error);
								if (addressHandle != PdfRenderingErrorHandling.IgnoreAllErrors)
								{
									return;
								}
								throw new PdfInvalidDataException(error.Message);
							}
						}
						// Any subtype other than the two compared here is ignored.
						if (!(subtype.Value == BitmapSerializer.ProcessBookmark(554)))
						{
							return;
						}
						(stream as PdfCosDictionary)[PdfNames.Parent] = (context as PdfContentStreamContainer).ContentStreamContainer;
						// Parent points at the current container only during this call and is set
						// back to null afterwards; ancestors is passed through unchanged.
						windowCollection.Invoke(stream, graphicsState.Peek() as PdfRenderingGraphicsState, false, ancestors);
						(stream as PdfCosDictionary)[PdfNames.Parent] = null;
					}
					else
					{
						// A name not found in the resources is recorded as a missing object; only
						// ThrowExceptionForAnyErrors and IgnoreAllErrors throw.
						switch (addressHandle)
						{
						default:
							return;
						case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
							throw new PdfInvalidDataException(BitmapSerializer.ProcessBookmark(348) + xObjectName.Value + BitmapSerializer.ProcessBookmark(565));
						case PdfRenderingErrorHandling.ThrowException:
						case PdfRenderingErrorHandling.IgnorePageContentErrors:
						case PdfRenderingErrorHandling.IgnoreAllErrors:
						case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
						case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
							PdfRenderingError error = new PdfRenderingError(nextReason, PdfRenderingErrorType.MissingObject, BitmapSerializer.ProcessBookmark(348) + xObjectName.Value + BitmapSerializer.ProcessBookmark(565));
							handlerCount.Add(error);
							if (addressHandle != PdfRenderingErrorHandling.IgnoreAllErrors)
							{
								break;
							}
							throw new PdfInvalidDataException(error.Message);
						}
					}
				}
				else if ((int)op == 16969)
				{
					// The inline image is decoded before the visibility check, so it is read even
					// when hidden; only the drawing is skipped.
					PdfVisualImage image = HandleInlineImage(context as PdfContentStreamContainer, null, true, urlCollection);
					if (!activeValues)
					{
						return;
					}
					if (image != null && image.ImageStream != null)
					{
						if (image.IsImageMask)
						{
							userDataDisposed.Invoke(new GraphicImage(new ImageRenderingSurface(image, true)), (PdfRenderingGraphicsState)graphicsState.Peek());
						}
						else
						{
							namesInitialized.Invoke(new GraphicImage(new ImageRenderingSurface(image, false)), (PdfRenderingGraphicsState)graphicsState.Peek());
						}
						return;
					}
					switch (addressHandle)
					{
					default:
						return;
					case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
						throw new PdfInvalidDataException(BitmapSerializer.ProcessBookmark(604));
					case PdfRenderingErrorHandling.ThrowException:
					case PdfRenderingErrorHandling.IgnorePageContentErrors:
					case PdfRenderingErrorHandling.IgnoreAllErrors:
					case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
					case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
						PdfRenderingError error = new PdfRenderingError(nextReason, PdfRenderingErrorType.MissingImageData, BitmapSerializer.ProcessBookmark(604));
						handlerCount.Add(error);
						if (addressHandle != PdfRenderingErrorHandling.IgnoreAllErrors)
						{
							break;
						}
						throw new PdfInvalidDataException(error.Message);
					}
				}
				else if ((int)op == 16980)
				{
					// Bumps the counter, stamps it into the state, and resets Tm, Tlm and
					// DetachStub to identity. Tm and Tlm share one object here; the positioning
					// branches translate Tlm in place and then give Tm a fresh copy.
					PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
					variableInitialized++;
					state.ExitDockingPane = variableInitialized;
					state.Tm = new PdfMatrix();
					state.Tlm = state.Tm;
					state.DetachStub = new PdfMatrix();
				}
				else if ((int)op == 17748)
				{
					PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
					// A path held in FormatMemory is applied as a clip with the winding rule and
					// true, then cleared.
					if (state.FormatMemory != null)
					{
						categoryCount.Invoke(state.FormatMemory, state, PdfFillMode.FillWindingRule, true);
						state.FormatMemory = null;
					}
				}
				else if ((int)op == 21613)
				{
					// Tm and Tlm share the operand matrix. DetachStub gets its own copy because
					// glyph layout translates it as each glyph is placed.
					PdfMatrix matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
					state.Tm = matrix;
					state.Tlm = matrix;
					state.DetachStub = new PdfMatrix(matrix);
				}
				else if ((int)op == 21618)
				{
					graphicsState.Peek().TextRenderingMode = (PdfTextRenderingMode)(int)doubleOperands[1];
				}
				else if ((int)op == 21626)
				{
					// The operand is a percentage: 100 gives 1.0 and 50 gives 0.5.
					graphicsState.Peek().HorizontalScaling = doubleOperands[1] / 100.0;
				}
				else if ((int)op == 21619)
				{
					graphicsState.Peek().TextRise = doubleOperands[1];
				}
				else if ((int)op == 21603)
				{
					graphicsState.Peek().CharacterSpacing = doubleOperands[1];
				}
				else if ((int)op == 21623)
				{
					graphicsState.Peek().WordSpacing = doubleOperands[1];
				}
				else if ((int)op == 21580)
				{
					graphicsState.Peek().TextLeading = doubleOperands[1];
				}
				else if ((int)op == 21604)
				{
					PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
					// Moves the line start in line-matrix space, then resets Tm and the glyph pen
					// DetachStub to copies of it, discarding the advance of earlier glyphs.
					state.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
					state.Tm = new PdfMatrix(state.Tlm);
					state.DetachStub = new PdfMatrix(state.Tlm);
				}
				else if ((int)op == 21572)
				{
					PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
					// Same move, but leading becomes minus ty. ty = -14 gives leading 14, so the
					// next-line branch moves down by 14.
					state.TextLeading = 0.0 - doubleOperands[2];
					state.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
					state.Tm = new PdfMatrix(state.Tlm);
					state.DetachStub = new PdfMatrix(state.Tlm);
				}
				else if ((int)op == 21546)
				{
					PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
					// Next line: translate by (0, -leading); with leading 14 that is (0, -14).
					state.Tlm.Translate(0.0, 0.0 - state.TextLeading);
					state.Tm = new PdfMatrix(state.Tlm);
					state.DetachStub = new PdfMatrix(state.Tlm);
				}
				else if ((int)op == 21606)
				{
					PdfCosName fontName = objectOperands[0] as PdfCosName;
					double fontSize = doubleOperands[1];
					PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
					// AttachPartition also stores the font dictionary on the state. If it returns
					// null, CloneToolbar shows nothing until another font is set.
					state.ProcessCondition = AttachPartition(state, fontName);
					state.FontSize = fontSize;
				}
				else if ((int)op == 21610 || (int)op == 21578)
				{
					// Shows a string, or an array of strings and adjustments, only when visible.
					if (activeValues)
					{
						CloneToolbar(objectOperands[0]);
					}
				}
				else if (op == PdfContentStreamOperatorType.quote)
				{
					if (activeValues)
					{
						PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
						state.Tlm.Translate(0.0, 0.0 - state.TextLeading);
						state.Tm = new PdfMatrix(state.Tlm);
						state.DetachStub = new PdfMatrix(state.Tlm);
						CloneToolbar(objectOperands[0]);
					}
				}
				else if (op == PdfContentStreamOperatorType.doublequote)
				{
					if (activeValues)
					{
						PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
						// Word spacing comes from the first numeric operand and character spacing
						// from the second, before the next-line move and the show.
						state.WordSpacing = doubleOperands[1];
						state.CharacterSpacing = doubleOperands[2];
						state.Tlm.Translate(0.0, 0.0 - state.TextLeading);
						state.Tm = new PdfMatrix(state.Tlm);
						state.DetachStub = new PdfMatrix(state.Tlm);
						CloneToolbar(objectOperands[0]);
					}
				}
				else if (!Enum.IsDefined(typeof(PdfContentStreamOperatorType), op))
				{
					string message = BitmapSerializer.ProcessBookmark(689);
					switch (addressHandle)
					{
					default:
						return;
					case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
					case PdfRenderingErrorHandling.ThrowException:
						throw new PdfInvalidPageContentException(message);
					case PdfRenderingErrorHandling.IgnorePageContentErrors:
					case PdfRenderingErrorHandling.IgnoreAllErrors:
					case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
					case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
						PdfRenderingError error = new PdfRenderingError(nextReason, PdfRenderingErrorType.InvalidPageContentToken, message);
						handlerCount.Add(error);
						if (addressHandle == PdfRenderingErrorHandling.IgnoreAllErrors || addressHandle == PdfRenderingErrorHandling.IgnorePageContentErrors)
						{
							throw new PdfInvalidPageContentException(message);
						}
						break;
					}
				}
			}
		}

		/// <summary>
		/// Nothing is left to finish: output has already gone to the callbacks operator by
		/// operator.
		/// </summary>
		public override void HandleEndParsing()
		{
		}

		/// <summary>
		/// Copies parameters from a named resource dictionary onto the given state. Each numeric
		/// lookup defaults to the state's own value, so absent keys leave the state unchanged; an
		/// unknown name changes nothing and invokes no callbacks.
		/// </summary>
		private void CloneFile(PdfCosName wrapper, PdfGraphicsState pathEnabled)
		{
			PdfCosDictionary extGState = (context as PdfContentStreamContainer).GetGraphicsStateResource(wrapper);
			if (extGState != null)
			{
				pathEnabled.LineWidth = extGState.GetKeyValueAsNumber(PdfNames.LW, pathEnabled.LineWidth);
				pathEnabled.LineCap = (PdfLineCap)(int)extGState.GetKeyValueAsNumber(PdfNames.LC, (int)pathEnabled.LineCap);
				pathEnabled.LineJoin = (PdfLineJoin)(int)extGState.GetKeyValueAsNumber(PdfNames.LJ, (int)pathEnabled.LineJoin);
				pathEnabled.MiterLimit = extGState.GetKeyValueAsNumber(PdfNames.ML, pathEnabled.MiterLimit);
				pathEnabled.FillAlpha = extGState.GetKeyValueAsNumber(PdfNames.ca, pathEnabled.FillAlpha);
				pathEnabled.StrokeAlpha = extGState.GetKeyValueAsNumber(PdfNames.CA, pathEnabled.StrokeAlpha);
				// A soft-mask dictionary builds a mask using syncObjectCount, and a name equal to
				// one fixed string clears the mask. Any other name keeps the current mask.
				PdfCosDictionary softMask = extGState[PdfNames.SMask] as PdfCosDictionary;
				if (softMask != null)
				{
					(pathEnabled as PdfRenderingGraphicsState).EditDisk = GraphicSoftMask.FindConnection(softMask, syncObjectCount);
				}
				else
				{
					PdfCosName softMaskName = extGState[PdfNames.SMask] as PdfCosName;
					if (softMaskName != null && softMaskName.Value == BitmapSerializer.ProcessBookmark(762))
					{
						(pathEnabled as PdfRenderingGraphicsState).EditDisk = null;
					}
				}
				optionsSet.Invoke(pathEnabled as PdfRenderingGraphicsState);
				try
				{
					// A missing key yields a default string, and one other value is mapped to that
					// default. The first character is dropped before a case-insensitive parse; on
					// failure the catch leaves BlendMode unchanged and currentQuery is not
					// invoked.
					string blendMode = extGState.GetKeyValueAsString(PdfNames.BM, BitmapSerializer.ProcessBookmark(773));
					if (blendMode == BitmapSerializer.ProcessBookmark(788))
					{
						blendMode = BitmapSerializer.ProcessBookmark(773);
					}
					pathEnabled.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), blendMode.Substring(1), true);
					currentQuery.Invoke(pathEnabled as PdfRenderingGraphicsState);
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Resolves a shading by resource name through the overload below; an unknown name yields
		/// null.
		/// </summary>
		private GraphicShading ViewEmulator(PdfGraphicsState wrapper, PdfCosName pathEnabled)
		{
			PdfCosDictionary shadingDictionary = (context as PdfContentStreamContainer).GetShadingResource(pathEnabled);
			return ViewEmulator(wrapper, shadingDictionary);
		}

		/// <summary>
		/// Accepts a shading dictionary, or a pattern dictionary recognised by a PatternType key,
		/// whose Matrix is read and whose Shading subdictionary is used instead. With a pattern
		/// matrix, Matrix and CTM both become that matrix and the current CTM is ignored. Otherwise
		/// Matrix is identity and CTM is a copy of the state's CTM. Returns null if any lookup or
		/// CheckCommand yields nothing.
		/// </summary>
		private GraphicShading ViewEmulator(PdfGraphicsState wrapper, PdfCosDictionary pathEnabled)
		{
			GraphicShading shading = null;
			PdfMatrix matrix = null;
			if (pathEnabled != null)
			{
				if (pathEnabled[PdfNames.PatternType] != null)
				{
					PdfCosArray matrixArray = pathEnabled[PdfNames.Matrix] as PdfCosArray;
					if (matrixArray != null)
					{
						double[] values = DriveContext.ProcessBookmark(matrixArray);
						// Needs at least six numbers; elements 0 to 5 fill the matrix in order.
						matrix = new PdfMatrix(values[0], values[1], values[2], values[3], values[4], values[5]);
					}
					pathEnabled = (pathEnabled[PdfNames.Shading] as PdfCosDictionary);
				}
				if (pathEnabled != null)
				{
					shading = GraphicShading.CheckCommand(pathEnabled, syncObjectCount);
				}
			}
			if (shading != null)
			{
				if (matrix != null)
				{
					shading.Matrix = matrix;
					// The same matrix object is assigned to both properties.
					shading.CTM = matrix;
				}
				else
				{
					shading.Matrix = new PdfMatrix();
					shading.CTM = new PdfMatrix(wrapper.CTM);
				}
			}
			return shading;
		}

		/// <summary>
		/// Finds or builds the font for a resource name and stores its dictionary on the state.
		/// Errors for a missing resource follow addressHandle; a font is built only when neither
		/// cache holds one.
		/// </summary>
		private DriveInfo AttachPartition(PdfGraphicsState wrapper, PdfCosName pathEnabled)
		{
			DriveInfo font = null;
			string cacheKey = BitmapSerializer.ProcessBookmark(895) + pathEnabled.Value;
			long objectNumber = 0L;
			PdfCosDictionary fontDictionary = (context as PdfContentStreamContainer).GetFontResource(pathEnabled);
			if (fontDictionary == null)
			{
				// ThrowExceptionForAnyErrors throws without recording, and IgnoreAllErrors throws
				// after recording. Other modes continue with a substitute Type1, WinAnsiEncoding
				// dictionary with a fixed base font, cached only under the resource name since it
				// has no object number.
				string message = BitmapSerializer.ProcessBookmark(900) + pathEnabled.Value + BitmapSerializer.ProcessBookmark(911);
				switch (addressHandle)
				{
				case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
					throw new PdfInvalidPageContentException(message);
				case PdfRenderingErrorHandling.ThrowException:
				case PdfRenderingErrorHandling.IgnorePageContentErrors:
				case PdfRenderingErrorHandling.IgnoreAllErrors:
				case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
				case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
				{
					PdfRenderingError error = new PdfRenderingError(nextReason, PdfRenderingErrorType.MissingObject, message);
					handlerCount.Add(error);
					if (addressHandle == PdfRenderingErrorHandling.IgnoreAllErrors)
					{
						throw new PdfInvalidPageContentException(message);
					}
					break;
				}
				}
				fontDictionary = new PdfCosDictionaryContainer();
				fontDictionary[PdfNames.Type] = (PdfNames.Font);
				fontDictionary[PdfNames.Subtype] = (PdfNames.Type1);
				fontDictionary[PdfNames.Encoding] = (PdfNames.WinAnsiEncoding);
				fontDictionary[PdfNames.BaseFont] = (new PdfCosName(BitmapSerializer.ProcessBookmark(944)));
			}
			else
			{
				// Only PdfCosDictionaryContainer instances supply an object number; otherwise it
				// stays 0 and the shared cache is neither read nor filled.
				PdfCosDictionaryContainer container = fontDictionary as PdfCosDictionaryContainer;
				if (container != null)
				{
					objectNumber = container.OriginalObjectNumber;
				}
			}
			// This is set before the cache lookup, so even a cached font leaves FontDictionary
			// pointing at this resource's dictionary; ClearDockingPane reads BaseFont from it.
			wrapper.FontDictionary = fontDictionary;
			// Lookup order: this instance's cache by name, then the shared cache by object number,
			// then a new font. Example: two instances sharing the dictionary and both using object
			// 12 under different names build the font once.
			if (valuesInstance.ContainsKey(cacheKey))
			{
				font = (DriveInfo)valuesInstance[cacheKey];
			}
			else if (objectNumber != 0L && valuesDisposed.ContainsKey(objectNumber))
			{
				font = (DriveInfo)valuesDisposed[objectNumber];
			}
			else
			{
				// With a Subtype, five fixed values are compared: one goes to ProcessBookmark, one
				// to FindConnection, and the rest and unknown subtypes to RebuildXmlFile. Without
				// one, CharProcs selects FindConnection, DescendantFonts selects ProcessBookmark,
				// and anything else RebuildXmlFile.
				PdfCosName subtype = fontDictionary[PdfNames.Subtype] as PdfCosName;
				PdfCosObject descendantFonts = fontDictionary[PdfNames.DescendantFonts];
				PdfCosObject charProcs = fontDictionary[PdfNames.CharProcs];
				if (subtype != null)
				{
					if (subtype.Value == BitmapSerializer.ProcessBookmark(965))
					{
						font = AssistantCollection.ProcessBookmark(fontDictionary, childLine);
					}
					else if (subtype.Value == BitmapSerializer.ProcessBookmark(978))
					{
						font = AssistantCollection.RebuildXmlFile(fontDictionary, childLine);
					}
					else if (subtype.Value == BitmapSerializer.ProcessBookmark(991))
					{
						font = AssistantCollection.RebuildXmlFile(fontDictionary, childLine);
					}
					else if (subtype.Value == BitmapSerializer.ProcessBookmark(1008))
					{
						font = AssistantCollection.RebuildXmlFile(fontDictionary, childLine);
					}
					else if (subtype.Value == BitmapSerializer.ProcessBookmark(1027))
					{
						font = AssistantCollection.FindConnection(fontDictionary);
					}
					else
					{
						font = AssistantCollection.RebuildXmlFile(fontDictionary, childLine);
					}
				}
				else if (charProcs != null)
				{
					font = AssistantCollection.FindConnection(fontDictionary);
				}
				else if (descendantFonts != null)
				{
					font = AssistantCollection.ProcessBookmark(fontDictionary, childLine);
				}
				else
				{
					font = AssistantCollection.RebuildXmlFile(fontDictionary, childLine);
				}
				// A null font is not cached, so the next lookup under the same name runs the
				// factories again.
				if (font != null)
				{
					valuesInstance[cacheKey] = font;
					if (objectNumber != 0L)
					{
						valuesDisposed[objectNumber] = font;
					}
				}
			}
			return font;
		}

		/// <summary>
		/// Lays out one text-showing operand and does nothing without a font. FreeResource is
		/// replaced so it holds only this operand's glyphs; strings add glyphs, numbers move the
		/// pen, and other element types are ignored.
		/// </summary>
		private void CloneToolbar(PdfCosObject wrapper)
		{
			PdfRenderingGraphicsState state = (graphicsState.Peek() as PdfRenderingGraphicsState);
			if (state.ProcessCondition == null)
			{
				return;
			}
			state.FreeResource = new List<GlyphDisplayContext>();
			if (wrapper.Type == PdfCosObjectType.Array)
			{
				PdfCosArray array = wrapper as PdfCosArray;
				int index = 0;
				while (index < array.Length)
				{
					if (array[index].Type == PdfCosObjectType.String)
					{
						GenerateBitmap(state, (PdfCosString)array[index]);
					}
					else if (array[index].Type == PdfCosObjectType.Number)
					{
						// Adjustments are thousandths of the font size and subtract: -250 at size
						// 12 gives 3.0, moving the pen forward by 3 (times HorizontalScaling when
						// horizontal).
						OrderIcon(state, -((PdfCosNumber)array[index]).Value * state.FontSize * 0.001);
					}
					index++;
				}
			}
			else if (wrapper.Type == PdfCosObjectType.String)
			{
				PdfCosString text = wrapper as PdfCosString;
				GenerateBitmap(state, text);
			}
			propStoreEnabled.Invoke(state);
			messageList.IncreaseEmulator();
		}

		/// <summary>
		/// Walks the bytes one character code at a time; the decoder reports each code's byte
		/// length, so single- and multi-byte encodings share this loop. Codes with a negative glyph
		/// draw nothing but still advance the offset.
		/// </summary>
		private void GenerateBitmap(PdfRenderingGraphicsState wrapper, PdfCosString pathEnabled)
		{
			byte[] bytes = pathEnabled.BinaryValue;
			int offset = 0;
			int code = 0;
			int length = 0;
			int glyph = -1;
			while (offset < bytes.Length)
			{
				code = wrapper.ProcessCondition.CheckToolbar.RemoveDatabase(bytes, offset, out length);
				glyph = wrapper.ProcessCondition.CheckToolbar.AttachDialog(code);
				if (glyph >= 0)
				{
					ClearDockingPane(wrapper, glyph);
				}
				// Word spacing applies only to a one-byte code 32, after that character's own
				// advance; a two-byte code 32 gets none.
				if (code == 32 && length == 1)
				{
					OrderIcon(wrapper, wrapper.WordSpacing);
				}
				offset += length;
			}
		}

		/// <summary>
		/// Moves the glyph pen DetachStub along x, scaled by HorizontalScaling, when DeployPackage
		/// is true; otherwise along y without scaling.
		/// </summary>
		private void OrderIcon(PdfRenderingGraphicsState wrapper, double pathEnabled)
		{
			if (wrapper.ProcessCondition.DeployPackage)
			{
				wrapper.DetachStub.Translate(pathEnabled * wrapper.HorizontalScaling, 0.0);
			}
			else
			{
				wrapper.DetachStub.Translate(0.0, pathEnabled);
			}
		}

		/// <summary>
		/// Places one glyph at the pen times a font matrix, then advances the pen. When
		/// DeployPackage is false, the pen is first shifted by the glyph origin and later restored,
		/// so only the y advance carries over.
		/// </summary>
		private void ClearDockingPane(PdfRenderingGraphicsState wrapper, int pathEnabled)
		{
			// Example: size 10, scaling 1.0 and rise 2 give [10 0 0 10 0 2].
			PdfMatrix fontMatrix = new PdfMatrix(wrapper.FontSize * wrapper.HorizontalScaling, 0.0, 0.0, wrapper.FontSize, 0.0, wrapper.TextRise);
			int glyphIndex = wrapper.ProcessCondition.UncheckPage(pathEnabled);
			PdfMatrix savedPosition = null;
			if (!wrapper.ProcessCondition.DeployPackage)
			{
				savedPosition = new PdfMatrix(wrapper.DetachStub);
				wrapper.ProcessCondition.RebuildBitmap(pathEnabled, windowToken);
				// Origin values are thousandths of the font size: 500 at size 10 shifts by 5.
				double originX = windowToken[3] * 0.001;
				double originY = windowToken[4] * 0.001;
				double shiftX = originX * wrapper.FontSize;
				double shiftY = originY * wrapper.FontSize;
				wrapper.DetachStub.Translate(0.0 - shiftX, 0.0 - shiftY);
			}
			PdfMatrix pdfMatrix = new PdfMatrix(wrapper.DetachStub);
			pdfMatrix.Multiply(fontMatrix);
			// The first glyph of each operand sets ClearBitmap to the combined matrix with its
			// translation removed.
			if (wrapper.FreeResource.Count == 0)
			{
				wrapper.ClearBitmap = new PdfMatrix(pdfMatrix);
				wrapper.ClearBitmap.TX = 0.0;
				wrapper.ClearBitmap.TY = 0.0;
			}
			GlyphDisplayContext glyphDisplayContext = new GlyphDisplayContext();
			glyphDisplayContext.GlyphIndex = glyphIndex;
			glyphDisplayContext.X = pdfMatrix.TX;
			glyphDisplayContext.Y = pdfMatrix.TY;
			wrapper.FreeResource.Add(glyphDisplayContext);
			// HideAssembly refills windowToken; entry 2 is the width passed to the vector glyph
			// and used in the horizontal advance.
			wrapper.ProcessCondition.HideAssembly(pathEnabled, windowToken);
			double num = windowToken[2];
			// An outline glyph is built only when the glyph source differs from
			// ReferenceStream.previousSession. It is skipped for a code-32 character at glyph
			// index 0 whose decoder SearchToolbox equals a fixed string. For one fixed BaseFont
			// the width passed on is forced to 0.
			if (wrapper.ProcessCondition.GenerateWindow.SelectToolbox.EditPackage != ReferenceStream.previousSession && (pathEnabled != 32 || glyphIndex != 0 || !(wrapper.ProcessCondition.CheckToolbar.SearchToolbox == BitmapSerializer.ProcessBookmark(1040))))
			{
				if (wrapper.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "") == BitmapSerializer.ProcessBookmark(1073))
				{
					num = 0.0;
				}
				messageList.IncreaseEmulator();
				GlyphDefinition vectorGlyph = wrapper.ProcessCondition.GenerateWindow.SelectToolbox.UpdateContext(glyphIndex, wrapper.ProcessCondition, num, messageList);
				glyphDisplayContext.VectorGlyph = vectorGlyph;
			}
			if (wrapper.ProcessCondition.DeployPackage)
			{
				// Advance = (width × 0.001 × size + character spacing) × scaling. Example: width
				// 500, size 10, spacing 1 and scaling 1 give 6.
				double advance = (windowToken[2] * 0.001 * wrapper.FontSize + wrapper.CharacterSpacing) * wrapper.HorizontalScaling;
				wrapper.DetachStub.Translate(advance, 0.0);
			}
			else
			{
				// RebuildBitmap refills windowToken, replacing HideAssembly's values. The pen
				// returns to the saved position before moving along y, with no horizontal scaling.
				wrapper.ProcessCondition.RebuildBitmap(pathEnabled, windowToken);
				double advance = windowToken[2] * 0.001 * wrapper.FontSize + wrapper.CharacterSpacing;
				wrapper.DetachStub = savedPosition;
				wrapper.DetachStub.Translate(0.0, advance);
			}
		}

		/// <summary>
		/// Decides whether an optional-content dictionary is visible for the target; everything is
		/// visible when lockToken is null. A Type equal to the first fixed string is one group
		/// checked by LoadMenu. One equal to the second has an OCGs entry that may be an array or a
		/// single dictionary. Any other Type counts as visible.
		/// </summary>
		internal bool PrintEmulator(PdfCosDictionary wrapper, PdfLayerRenderTarget pathEnabled)
		{
			bool visible = true;
			if (lockToken != null)
			{
				string type = wrapper.GetKeyValueAsString(PdfNames.Type, "");
				if (type == BitmapSerializer.ProcessBookmark(1088))
				{
					visible = LoadMenu(wrapper, pathEnabled);
				}
				else if (type == BitmapSerializer.ProcessBookmark(1097))
				{
					PdfCosArray groups = wrapper[PdfNames.OCGs] as PdfCosArray;
					if (groups == null)
					{
						PdfCosDictionary group = wrapper[PdfNames.OCGs] as PdfCosDictionary;
						if (group != null)
						{
							groups = new PdfCosArray();
							groups.Add(group);
						}
					}
					if (groups != null)
					{
						bool[] states = new bool[groups.Length];
						for (int index = 0; index < groups.Length; index++)
						{
							states[index] = LoadMenu(groups[index] as PdfCosDictionary, pathEnabled);
						}
						// The policy selects how states combine and defaults to the OR case. With
						// states {true, false}, AND gives false, OR true, negated OR false, and
						// negated AND true. With no groups, AND gives true and OR false. An
						// unrecognised policy leaves visible true.
						string policy = wrapper.GetKeyValueAsString(PdfNames.P, BitmapSerializer.ProcessBookmark(1108));
						if (!(policy == BitmapSerializer.ProcessBookmark(1121)))
						{
							if (policy != BitmapSerializer.ProcessBookmark(1108))
							{
								if (policy != BitmapSerializer.ProcessBookmark(1134))
								{
									if (policy == BitmapSerializer.ProcessBookmark(1149))
									{
										visible = true;
										for (int index = 0; index < states.Length; index++)
										{
											visible &= states[index];
										}
										visible = !visible;
									}
								}
								else
								{
									visible = false;
									for (int index = 0; index < states.Length; index++)
									{
										visible |= states[index];
									}
									visible = !visible;
								}
							}
							else
							{
								visible = false;
								for (int index = 0; index < states.Length; index++)
								{
									visible |= states[index];
								}
							}
						}
						else
						{
							visible = true;
							for (int index = 0; index < states.Length; index++)
							{
								visible &= states[index];
							}
						}
					}
				}
			}
			return visible;
		}

		/// <summary>
		/// Visibility of one group for the target, where Nothing always gives true. The start value
		/// comes from the custom ViewState matching one fixed string; a Usage View state can force
		/// it on or off. For Print or Export the matching state then overrides that, and values
		/// other than the two fixed strings change nothing.
		/// </summary>
		private bool LoadMenu(PdfCosDictionary wrapper, PdfLayerRenderTarget pathEnabled)
		{
			if (pathEnabled == PdfLayerRenderTarget.Nothing)
			{
				return true;
			}
			bool visible = wrapper.GetKeyValueAsString(PdfCustomNames.ViewState, "") == BitmapSerializer.ProcessBookmark(1164);
			PdfCosDictionary usage = wrapper[PdfNames.Usage] as PdfCosDictionary;
			if (usage != null)
			{
				PdfCosDictionary view = usage[PdfNames.View] as PdfCosDictionary;
				if (view != null)
				{
					string viewState = view.GetKeyValueAsString(PdfNames.ViewState, "");
					if (viewState == BitmapSerializer.ProcessBookmark(1164))
					{
						visible = true;
					}
					else if (viewState == BitmapSerializer.ProcessBookmark(1171))
					{
						visible = false;
					}
				}
				switch (pathEnabled)
				{
				case PdfLayerRenderTarget.Print:
					PdfCosDictionary print = (usage[PdfNames.Print] as PdfCosDictionary);
					if (print != null)
					{
						string printState = print.GetKeyValueAsString(PdfNames.PrintState, "");
						if (printState == BitmapSerializer.ProcessBookmark(1164))
						{
							visible = true;
						}
						else if (printState == BitmapSerializer.ProcessBookmark(1171))
						{
							visible = false;
						}
					}
					break;
				case PdfLayerRenderTarget.Export:
					PdfCosDictionary export = (usage[PdfNames.Export] as PdfCosDictionary);
					if (export != null)
					{
						string exportState = export.GetKeyValueAsString(PdfNames.ExportState, "");
						if (exportState == BitmapSerializer.ProcessBookmark(1164))
						{
							visible = true;
						}
						else if (exportState == BitmapSerializer.ProcessBookmark(1171))
						{
							visible = false;
						}
					}
					break;
				}
			}
			return visible;
		}
	}
}
