/*
 * Interprets a page content stream for rendering. The base parser passes each operator to
 * HandleOperator, which keeps a stack of rendering graphics states, builds the current path and
 * hands painting, clipping, image, shading, form and text work to handler fields whose Invoke
 * receives the top state. States removed by restore are recycled through statePool. Clips wait as
 * pending until the next path-ending operator. Marked-content operators keep a visibility stack,
 * evaluated by CleanDatabase and IsGroupVisible, and hidden content skips drawing while state
 * changes still apply. LoadFont resolves fonts through a local cache and a shared one; ShowText,
 * ShowString and ShowGlyph decode codes and place glyphs, and errors are thrown, recorded in
 * renderingErrors, or both, depending on errorHandling.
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

namespace MivaFen.Render.Win {
internal partial class StoreLayout : PdfContentParser {
	/// <summary>
	/// Passed on to the soft mask and shading builders.
	/// </summary>
	int renderingLevel;
	protected PdfImageDecoderContext imageDecoderContext;
	PdfRenderingErrorHandling errorHandling;
	internal PdfFontSubstitution generatorHeader;
	internal ControlManager pathLength;
	internal MemoryInvoker nodeSet;
	internal TeltanexProvider cancelEnabled;
	internal ActionManager rootTimer;
	internal DeploymentStream firstWindow;
	internal MemoryProvider lineList;
	internal AssemblySettings windowSet;
	internal MenuAttribute lastMessage;
	internal PathTree uriCollection;
	internal MethodSite lastPropStore;
	internal MethodSite addressList;
	internal FunctionSite previousLine;
	internal AssistantInvoker managerHeader;
	internal SolutionEditor queryPosition;
	Dictionary<string, PdfColorSpace> colorSpaceCache;
	/// <summary>
	/// Per-instance font cache, keyed by a fixed prefix plus the font resource name; LoadFont
	/// checks it before sharedFontCache.
	/// </summary>
	Dictionary<string, object> fontCache;
	int pageNumber;
	/// <summary>
	/// Holds states removed by the restore operator so RentGraphicsState can reuse them instead of
	/// allocating one per save.
	/// </summary>
	Stack<PdfRenderingGraphicsState> statePool;
	List<PdfRenderingError> renderingErrors;
	bool optionFlag;
	/// <summary>
	/// Fonts keyed by the font dictionary's original object number. The dictionary comes from the
	/// caller, so every instance given the same dictionary sees fonts loaded here; object number 0
	/// is never stored.
	/// </summary>
	Dictionary<long, object> sharedFontCache;
	PdfCosDictionary optionalContentProperties;
	/// <summary>
	/// Value 0 turns off marked-content visibility tracking, and IsGroupVisible also treats it as
	/// visible.
	/// </summary>
	PdfLayerRenderTarget layerRenderTarget;
	/// <summary>
	/// One entry per open marked-content sequence, holding the visibility in effect inside it.
	/// </summary>
	Stack<bool> markedContentVisibility;
	/// <summary>
	/// Combined visibility of all enclosing marked-content sequences; when false, painting,
	/// shading, image, XObject and text-showing operators draw nothing.
	/// </summary>
	bool isContentVisible;
	string instanceId;
	/// <summary>
	/// Scratch buffer reused for every glyph metric query: QuoteStore and HideIcon fill it and
	/// ShowGlyph reads indices 2, 3 and 4, so a value must be read before the next query overwrites
	/// it.
	/// </summary>
	double[] glyphMetrics;
	/// <summary>
	/// Path under construction; ShowGlyph also hands it to ResolvePartition as scratch for glyph
	/// outlines, so showing text clears it.
	/// </summary>
	ExtensibleGraphicPath currentPath;
	/// <summary>
	/// Clip recorded by the clip operators and applied with clipFillMode only at the next
	/// path-ending operator.
	/// </summary>
	ExtensibleGraphicPath pendingClipPath;
	PdfFillMode clipFillMode;
	int clipDepth;
	int textObjectCount;
	/// <summary>
	/// Starts from a fresh rendering state, with clip depth and text object count at zero. A
	/// supplied path is reused by reference after ClearEditor, not copied.
	/// </summary>
	internal StoreLayout(Dictionary<long, object> sharedFontCache, int pageNumber, List<PdfRenderingError> renderingErrors, byte[] content, ExtensibleGraphicPath path, PdfLayerRenderTarget layerRenderTarget, PdfCosDictionary optionalContentProperties, bool optionFlag, int renderingLevel) : base((PdfContentStreamContainer)null, content) {
		instanceId = System.Guid.NewGuid().ToString();
		// Replaces the base parser's top state with a PdfRenderingGraphicsState, because
		// HandleOperator casts the top state to that type throughout.
		graphicsState.Pop();
		graphicsState.Push((PdfGraphicsState)new PdfRenderingGraphicsState());
		if (path == null) {
			currentPath = new ExtensibleGraphicPath();
		} else {
			currentPath = path;
			currentPath.ClearEditor();
		}
		colorSpaceCache = new Dictionary<string, PdfColorSpace>();
		fontCache = new Dictionary<string, object>();
		this.sharedFontCache = sharedFontCache;
		glyphMetrics = new double[64];
		clipDepth = 0;
		textObjectCount = 0;
		// Default mode until ReduceEditor changes it.
		errorHandling = MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrors;
		this.pageNumber = pageNumber;
		this.renderingErrors = renderingErrors;
		this.layerRenderTarget = layerRenderTarget;
		this.optionalContentProperties = optionalContentProperties;
		this.markedContentVisibility = new Stack<bool>();
		this.isContentVisible = true;
		this.optionFlag = optionFlag;
		this.statePool = new Stack<PdfRenderingGraphicsState>();
		this.renderingLevel = renderingLevel;
	}
	/// <summary>
	/// Used for nested content. The top state is a rented copy of parentState, and the clip depth
	/// and text object count continue from the parent's ClipDepth and ToggleDeployment.
	/// </summary>
	internal StoreLayout(PdfRenderingGraphicsState parentState, Dictionary<long, object> sharedFontCache, int pageNumber, List<PdfRenderingError> renderingErrors, byte[] content, ExtensibleGraphicPath path, PdfLayerRenderTarget layerRenderTarget, PdfCosDictionary optionalContentProperties, bool optionFlag, int renderingLevel) : base((PdfContentStreamContainer)null, (PdfGraphicsState)parentState, content) {
		// statePool must exist before RentGraphicsState is called below, which pops from it.
		this.statePool = new Stack<PdfRenderingGraphicsState>();
		this.instanceId = System.Guid.NewGuid().ToString();
		graphicsState.Pop();
		graphicsState.Push((PdfGraphicsState)RentGraphicsState(parentState));
		if (path == null) {
			currentPath = new ExtensibleGraphicPath();
		} else {
			currentPath = path;
			currentPath.ClearEditor();
		}
		colorSpaceCache = new Dictionary<string, PdfColorSpace>();
		fontCache = new Dictionary<string, object>();
		this.sharedFontCache = sharedFontCache;
		glyphMetrics = new double[64];
		clipDepth = parentState.ClipDepth;
		textObjectCount = parentState.ToggleDeployment;
		errorHandling = MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrors;
		this.pageNumber = pageNumber;
		this.renderingErrors = renderingErrors;
		this.layerRenderTarget = layerRenderTarget;
		this.optionalContentProperties = optionalContentProperties;
		this.markedContentVisibility = new Stack<bool>();
		this.isContentVisible = true;
		this.optionFlag = optionFlag;
		this.renderingLevel = renderingLevel;
	}
	internal int ExtractProcess {
		get {
			return clipDepth;
		}
		set {
			clipDepth = value;
		}
	}
	internal int SearchBitmap {
		get {
			return textObjectCount;
		}
		set {
			textObjectCount = value;
		}
	}
	internal PdfImageDecoderContext ExtractActivity {
		get {
			return imageDecoderContext;
		}
		set {
			imageDecoderContext = value;
		}
	}
	/// <summary>
	/// Selects, for each error site, whether to throw, record in renderingErrors, or both.
	/// </summary>
	internal PdfRenderingErrorHandling ReduceEditor {
		get {
			return errorHandling;
		}
		set {
			errorHandling = value;
		}
	}
	/// <summary>
	/// Returns a state holding a copy of source's values, reusing one from statePool when there is
	/// one. Example: after one save and one restore the pool holds one state, so the next save
	/// reuses it instead of allocating.
	/// </summary>
	PdfRenderingGraphicsState RentGraphicsState(PdfRenderingGraphicsState source) {
		PdfRenderingGraphicsState state;
		if (statePool.Count == 0) {
			state = new PdfRenderingGraphicsState();
		} else {
			state = statePool.Pop();
		}
		state.UpdateFromGraphicsState((PdfGraphicsState)source);
		return state;
	}
	/// <summary>
	/// Every path-ending operator finishes here: the pending clip is dropped and the current path
	/// emptied.
	/// </summary>
	void ResetPath() {
		pendingClipPath = null;
		currentPath.TestEmulator();
	}
	/// <summary>
	/// Handles one operator. Operand values start at index 1 of doubleOperands, since every branch
	/// reads from there. The marked-content checks at the top form a separate chain from the main
	/// dispatch, so they never stop the operators below from running.
	/// </summary>
	public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors) {
		if (!base.IsValidOperator(op, doubleOperands, objectOperands)) {
			string message = string.Format(ProjectList.DeployAspect(27691), op, doubleOperands[0], objectOperands.Count);
			// Value 0 and ThrowExceptionForAnyErrors throw without recording. Other modes record
			// the error first, and the two Ignore modes tested below still throw after recording.
			if ((int)errorHandling == 0 || errorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors) {
				throw new PdfInvalidPageContentException(message);
			}
			PdfRenderingError operatorError = new PdfRenderingError(pageNumber, PdfRenderingErrorType.InvalidPageContentOperator, message);
			renderingErrors.Add(operatorError);
			if (errorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrors || errorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrors) {
				throw new PdfInvalidPageContentException(operatorError.Message);
			}
		} else {
			if ((int)op == 4342851) {
				// Visibility is tracked only when a layer target is set; with target 0 these
				// operators leave isContentVisible untouched.
				if ((int)layerRenderTarget != 0) {
					bool visible = true;
					// Visibility is computed only when there are at least two operands, the tag
					// matches a fixed name and the properties name resolves; otherwise the
					// sequence counts as visible.
					if (objectOperands.Count > 1) {
						PdfCosName tag = objectOperands[0] as PdfCosName;
						if ((object)tag != null) {
							if (tag.Value == ProjectList.DeployAspect(27901)) {
								PdfCosName propertiesName = objectOperands[1] as PdfCosName;
								if ((object)propertiesName != null) {
									PdfCosDictionary properties = (context as PdfContentStreamContainer).GetPropertyResource(propertiesName);
									if ((object)properties != null) {
										visible = CleanDatabase(properties, layerRenderTarget);
									}
								}
							}
						}
					}
					// ANDing with the current value keeps content hidden inside nested sequences:
					// an outer false and an inner true give false.
					isContentVisible = visible & isContentVisible;
					markedContentVisibility.Push(isContentVisible);
				}
			} else if ((int)op == 4345155) {
				// A sequence without properties inherits the enclosing visibility and pushes it,
				// so the stack stays balanced with its end operator.
				if ((int)layerRenderTarget != 0) {
					bool parentVisible = markedContentVisibility.Count > 0 ? markedContentVisibility.Peek() : true;
					markedContentVisibility.Push(parentVisible);
				}
			} else if ((int)op == 4541763 && (int)layerRenderTarget != 0) {
				// Ending pops one level and restores the enclosing visibility, or true when the
				// stack is empty. Example: a hidden sequence with one nested inside gives stack
				// [false, false]; the first end leaves [false], still hidden, and the second
				// empties the stack so content is visible again. An end with an empty stack pops
				// nothing.
				if (markedContentVisibility.Count > 0) {
					markedContentVisibility.Pop();
				}
				isContentVisible = markedContentVisibility.Count > 0 ? markedContentVisibility.Peek() : true;
			}
			// Save pushes a rented copy of the current top state and passes the new top state to
			// firstWindow.
			if (op == (PdfContentStreamOperatorType)113 || (int)op == 29041) {
				PdfGraphicsState currentState = graphicsState.Peek();
				graphicsState.Push((PdfGraphicsState)RentGraphicsState(currentState as PdfRenderingGraphicsState));
				firstWindow.Invoke(graphicsState.Peek() as PdfRenderingGraphicsState);
			} else if (op == (PdfContentStreamOperatorType)81) {
				// Restore discards any pending clip. The bottom state is never popped. The popped
				// state returns to statePool and may be overwritten by the next save, and lineList
				// receives the state now on top.
				pendingClipPath = null;
				if (graphicsState.Count > 1) {
					PdfGraphicsState restoredState = graphicsState.Peek();
					graphicsState.Pop();
					statePool.Push(restoredState as PdfRenderingGraphicsState);
					restoredState = graphicsState.Peek();
					lineList.Invoke(restoredState as PdfRenderingGraphicsState);
				} else {
					if ((int)errorHandling == 0 || errorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors) {
						throw new PdfInvalidPageContentException(ProjectList.DeployAspect(27908));
					}
					PdfRenderingError restoreError = new PdfRenderingError(pageNumber, PdfRenderingErrorType.TooManyGraphicsStateRestores, ProjectList.DeployAspect(27908));
					renderingErrors.Add(restoreError);
					if (errorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrors || errorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrors) {
						throw new PdfInvalidPageContentException(restoreError.Message);
					}
				}
			} else if ((int)op == 26483) {
				// Applies a named graphics state parameter dictionary to the top state.
				PdfCosName stateName = objectOperands[0] as PdfCosName;
				ApplyGraphicsStateResource(stateName, graphicsState.Peek());
			} else if ((int)op == 17235) {
				// Names go to OpenPane here and to DetachCondition in the next branch; the device
				// color branches further down pair these same calls with the stroke and fill
				// colors respectively.
				PdfCosName colorSpaceName = objectOperands[0] as PdfCosName;
				OpenPane(colorSpaceName);
			} else if ((int)op == 25459) {
				PdfCosName colorSpaceName = objectOperands[0] as PdfCosName;
				DetachCondition(colorSpaceName);
			} else if ((int)op == 21315) {
				// Copies exactly as many operands as the stroke color space has components,
				// starting at index 1; with a three-component space, operands 1 to 3 become the
				// color.
				PdfGraphicsState state = graphicsState.Peek();
				double[] color = new double[state.StrokeColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, color, 0, color.Length);
				state.StrokeColor = color;
			} else if ((int)op == 5456718) {
				PdfGraphicsState state = graphicsState.Peek();
				// Nothing happens when no stroke color space is set.
				if ((object)state.StrokeColorSpace != null) {
					// With color space type 11 the operand names a pattern resource. Its name is
					// stored, and the pattern's PatternType selects the setup.
					if (state.StrokeColorSpace.Type == (PdfColorSpaceType)11) {
						state.StrokeColorSpaceID = objectOperands[0].ToString();
						PdfCosDictionary pattern = (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
						if ((object)pattern != null) {
							int patternType = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0d);
							// PatternType 1 (tiling): when PaintType is 2 (uncolored), four color
							// operands are copied before managerHeader builds the pattern, with
							// true on this stroke side. PatternType 2 (shading) instead wraps the
							// pattern's shading, built by CreateShading, in a new GraphicPattern.
							// Any other type changes nothing beyond the stored name.
							if (patternType == 1) {
								if ((int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1d) == 2) {
									double[] color = new double[4];
									Array.Copy(doubleOperands, 1, color, 0, color.Length);
									state.StrokeColor = color;
								}
								managerHeader.Invoke(pattern, state as PdfRenderingGraphicsState, true, ancestors);
							} else if (patternType == 2) {
								(state as PdfRenderingGraphicsState).StrokePattern = new GraphicPattern();
								(state as PdfRenderingGraphicsState).StrokePattern.Shading = CreateShading(state, pattern);
							}
						}
					} else {
						double[] color = new double[state.StrokeColorSpace.ColorComponentCount];
						Array.Copy(doubleOperands, 1, color, 0, color.Length);
						state.StrokeColor = color;
					}
				}
			} else if ((int)op == 29539) {
				PdfGraphicsState state = graphicsState.Peek();
				double[] color = new double[state.FillColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, color, 0, color.Length);
				state.FillColor = color;
			} else if ((int)op == 7562094) {
				// Fill-side mirror of the branch above: it writes FillColorSpaceID, FillColor and
				// FillPattern and passes false to managerHeader.
				PdfGraphicsState state = graphicsState.Peek();
				if ((object)state.FillColorSpace != null) {
					if (state.FillColorSpace.Type == (PdfColorSpaceType)11) {
						state.FillColorSpaceID = objectOperands[0].ToString();
						PdfCosDictionary pattern = (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
						if ((object)pattern != null) {
							int patternType = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0d);
							if (patternType == 1) {
								if ((int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1d) == 2) {
									double[] color = new double[4];
									Array.Copy(doubleOperands, 1, color, 0, color.Length);
									state.FillColor = color;
								}
								managerHeader.Invoke(pattern, state as PdfRenderingGraphicsState, false, ancestors);
							} else if (patternType == 2) {
								(state as PdfRenderingGraphicsState).FillPattern = new GraphicPattern();
								(state as PdfRenderingGraphicsState).FillPattern.Shading = CreateShading(state, pattern);
							}
						}
					} else {
						double[] color = new double[state.FillColorSpace.ColorComponentCount];
						Array.Copy(doubleOperands, 1, color, 0, color.Length);
						state.FillColor = color;
					}
				}
			} else if ((int)op == 21063) {
				// Device color shortcuts set the named space first so ColorComponentCount matches
				// it: the RGB branches copy three operands, the CMYK ones four and the gray ones
				// one.
				OpenPane(PdfNames.DeviceRGB);
				PdfGraphicsState state = graphicsState.Peek();
				double[] color = new double[state.StrokeColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, color, 0, color.Length);
				state.StrokeColor = color;
			} else if ((int)op == 29287) {
				DetachCondition(PdfNames.DeviceRGB);
				PdfGraphicsState state = graphicsState.Peek();
				double[] color = new double[state.FillColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, color, 0, color.Length);
				state.FillColor = color;
			} else if (op == (PdfContentStreamOperatorType)75) {
				OpenPane(PdfNames.DeviceCMYK);
				PdfGraphicsState state = graphicsState.Peek();
				double[] color = new double[state.StrokeColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, color, 0, color.Length);
				state.StrokeColor = color;
			} else if (op == (PdfContentStreamOperatorType)107) {
				DetachCondition(PdfNames.DeviceCMYK);
				PdfGraphicsState state = graphicsState.Peek();
				double[] color = new double[state.FillColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, color, 0, color.Length);
				state.FillColor = color;
			} else if (op == (PdfContentStreamOperatorType)71) {
				OpenPane(PdfNames.DeviceGray);
				PdfGraphicsState state = graphicsState.Peek();
				double[] color = new double[state.StrokeColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, color, 0, color.Length);
				state.StrokeColor = color;
			} else if (op == (PdfContentStreamOperatorType)103) {
				DetachCondition(PdfNames.DeviceGray);
				PdfGraphicsState state = graphicsState.Peek();
				double[] color = new double[state.FillColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, color, 0, color.Length);
				state.FillColor = color;
			} else if ((int)op == 25453) {
				// Combines the six operands as a matrix with the top state's CTM.
				PdfMatrix matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
				graphicsState.Peek().CTM.Multiply(matrix, false);
			} else if (op == (PdfContentStreamOperatorType)109) {
				currentPath.NavigateAspect(doubleOperands[1], doubleOperands[2]);
			} else if (op == (PdfContentStreamOperatorType)108) {
				currentPath.ShowDevice(doubleOperands[1], doubleOperands[2]);
			} else if ((int)op == 29285) {
				// Rectangle from x, y, width and height: four corners, OrderStub, then QuoteNode
				// back at the start. Example: x=10, y=20, width 30 and height 40 give corners
				// (10,20), (40,20), (40,60) and (10,60).
				double x = doubleOperands[1];
				double y = doubleOperands[2];
				double width = doubleOperands[3];
				double height = doubleOperands[4];
				currentPath.NavigateAspect(x, y);
				currentPath.ShowDevice(x + width, y);
				currentPath.ShowDevice(x + width, y + height);
				currentPath.ShowDevice(x, y + height);
				currentPath.OrderStub();
				currentPath.QuoteNode(x, y);
			} else if (op == (PdfContentStreamOperatorType)99) {
				currentPath.DisconnectOutline(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
			} else if (op == (PdfContentStreamOperatorType)118) {
				currentPath.DeployTeltanex(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
			} else if (op == (PdfContentStreamOperatorType)121) {
				currentPath.SaveMenu(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
			} else if (op == (PdfContentStreamOperatorType)104) {
				currentPath.OrderStub();
			} else if (op == (PdfContentStreamOperatorType)110) {
				// Ends the path without painting, but a pending clip is still applied before the
				// path is reset.
				if (pendingClipPath != null) {
					rootTimer.Invoke(pendingClipPath, (PdfRenderingGraphicsState)graphicsState.Peek(), clipFillMode, false);
					pendingClipPath = null;
				}
				ResetPath();
			} else if (op == (PdfContentStreamOperatorType)119) {
				graphicsState.Peek().LineWidth = doubleOperands[1];
			} else if (op == (PdfContentStreamOperatorType)106) {
				graphicsState.Peek().LineJoin = (PdfLineJoin)(int)doubleOperands[1];
			} else if (op == (PdfContentStreamOperatorType)74) {
				graphicsState.Peek().LineCap = (PdfLineCap)(int)doubleOperands[1];
			} else if (op == (PdfContentStreamOperatorType)100) {
				PdfGraphicsState state = graphicsState.Peek();
				state.DashPhase = doubleOperands[1];
				state.DashPattern = EditorTable.DeployAspect(objectOperands[0] as PdfCosArray);
			} else if (op == (PdfContentStreamOperatorType)83) {
				if (isContentVisible) {
					pathLength.Invoke(currentPath, (PdfRenderingGraphicsState)graphicsState.Peek(), false);
					// The pending clip is applied here after painting. When the content is hidden,
					// ResetPath drops it with the path.
					if (pendingClipPath != null) {
						rootTimer.Invoke(pendingClipPath, (PdfRenderingGraphicsState)graphicsState.Peek(), clipFillMode, false);
						pendingClipPath = null;
					}
				}
				ResetPath();
			} else if (op == (PdfContentStreamOperatorType)115) {
				if (isContentVisible) {
					// Same as the branch above, except OrderStub is applied to the path before
					// pathLength is invoked.
					currentPath.OrderStub();
					pathLength.Invoke(currentPath, (PdfRenderingGraphicsState)graphicsState.Peek(), false);
					if (pendingClipPath != null) {
						rootTimer.Invoke(pendingClipPath, (PdfRenderingGraphicsState)graphicsState.Peek(), clipFillMode, false);
						pendingClipPath = null;
					}
				}
				ResetPath();
			} else if (op == (PdfContentStreamOperatorType)102 || op == (PdfContentStreamOperatorType)70) {
				if (isContentVisible) {
					// The fill and combined branches that follow differ only in the fill mode
					// value passed (2 or 1), the handler used, and whether OrderStub runs first.
					// Each one applies the pending clip after painting and resets the path even
					// when content is hidden.
					nodeSet.Invoke(currentPath, (PdfRenderingGraphicsState)graphicsState.Peek(), (PdfFillMode)2, false);
					if (pendingClipPath != null) {
						rootTimer.Invoke(pendingClipPath, (PdfRenderingGraphicsState)graphicsState.Peek(), clipFillMode, false);
						pendingClipPath = null;
					}
				}
				ResetPath();
			} else if ((int)op == 26154) {
				if (isContentVisible) {
					nodeSet.Invoke(currentPath, (PdfRenderingGraphicsState)graphicsState.Peek(), (PdfFillMode)1, false);
					if (pendingClipPath != null) {
						rootTimer.Invoke(pendingClipPath, (PdfRenderingGraphicsState)graphicsState.Peek(), clipFillMode, false);
						pendingClipPath = null;
					}
				}
				ResetPath();
			} else if (op == (PdfContentStreamOperatorType)98) {
				if (isContentVisible) {
					currentPath.OrderStub();
					cancelEnabled.Invoke(currentPath, (PdfRenderingGraphicsState)graphicsState.Peek(), (PdfFillMode)2, false);
					if (pendingClipPath != null) {
						rootTimer.Invoke(pendingClipPath, (PdfRenderingGraphicsState)graphicsState.Peek(), clipFillMode, false);
						pendingClipPath = null;
					}
				}
				ResetPath();
			} else if ((int)op == 25130) {
				if (isContentVisible) {
					currentPath.OrderStub();
					cancelEnabled.Invoke(currentPath, (PdfRenderingGraphicsState)graphicsState.Peek(), (PdfFillMode)1, false);
					if (pendingClipPath != null) {
						rootTimer.Invoke(pendingClipPath, (PdfRenderingGraphicsState)graphicsState.Peek(), clipFillMode, false);
						pendingClipPath = null;
					}
				}
				ResetPath();
			} else if (op == (PdfContentStreamOperatorType)66) {
				if (isContentVisible) {
					cancelEnabled.Invoke(currentPath, (PdfRenderingGraphicsState)graphicsState.Peek(), (PdfFillMode)2, false);
					if (pendingClipPath != null) {
						rootTimer.Invoke(pendingClipPath, (PdfRenderingGraphicsState)graphicsState.Peek(), clipFillMode, false);
						pendingClipPath = null;
					}
				}
				ResetPath();
			} else if ((int)op == 16938) {
				if (isContentVisible) {
					cancelEnabled.Invoke(currentPath, (PdfRenderingGraphicsState)graphicsState.Peek(), (PdfFillMode)1, false);
					if (pendingClipPath != null) {
						rootTimer.Invoke(pendingClipPath, (PdfRenderingGraphicsState)graphicsState.Peek(), clipFillMode, false);
						pendingClipPath = null;
					}
				}
				ResetPath();
			} else if (op == (PdfContentStreamOperatorType)87) {
				// A path with exactly two points whose first operator code is 0 does not become a
				// clip; the method returns and leaves any earlier pending clip in place.
				if (currentPath.PointsCount == 2) {
					if (currentPath.Operators[currentPath.OperatorsStart] == 0) {
						return;
					}
				}
				// Only a reference is kept. The path is emptied by ResetPath at the next
				// path-ending operator, so rootTimer must use it before that reset.
				pendingClipPath = currentPath;
				clipFillMode = (PdfFillMode)2;
			} else if ((int)op == 22314) {
				if (currentPath.PointsCount == 2) {
					if (currentPath.Operators[currentPath.OperatorsStart] == 0) {
						return;
					}
				}
				pendingClipPath = currentPath;
				clipFillMode = (PdfFillMode)1;
			} else if ((int)op == 29544) {
				if (isContentVisible) {
					// Paints a named shading with the top state. The name overload of
					// CreateShading takes the CTM from the current state.
					PdfCosName shadingName = objectOperands[0] as PdfCosName;
					GraphicShading shading = CreateShading(graphicsState.Peek(), shadingName);
					windowSet.Invoke(shading, (PdfRenderingGraphicsState)graphicsState.Peek());
				}
			} else {
				if ((int)op == 17519) {
					// Hidden content returns before the resource lookup, so a missing XObject
					// inside hidden content is not reported.
					if (!isContentVisible) {
						return;
					}
					PdfCosName xobjectName = objectOperands[0] as PdfCosName;
					PdfCosObject xobject = (context as PdfContentStreamContainer).GetXObjectResource(xobjectName);
					if ((object)xobject != null) {
						PdfCosStream xobjectStream = xobject as PdfCosStream;
						if ((object)xobjectStream == null) {
							// Error routing shared by every XObject, image and font failure here:
							// ThrowExceptionForAnyErrors throws at once, the listed modes record
							// the error, and IgnoreAllErrors then throws as well. A mode not
							// listed does neither.
							switch (errorHandling) {
							case MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
								throw new PdfInvalidDataException(ProjectList.DeployAspect(28038) + xobjectName.Value + ProjectList.DeployAspect(28055));
							case MivaFen.Rendering.PdfRenderingErrorHandling.ThrowException:
							case MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrors:
							case MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrors:
							case MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
							case MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
								PdfRenderingError typeError = new PdfRenderingError(pageNumber, PdfRenderingErrorType.InvalidObjectType, ProjectList.DeployAspect(28038) + xobjectName.Value + ProjectList.DeployAspect(28055));
								renderingErrors.Add(typeError);
								if (errorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrors) {
									throw new PdfInvalidDataException(typeError.Message);
								}
								break;
							}
							// A non-stream XObject is never drawn, whatever the mode.
							return;
						}
						// A missing or empty stream is reported, but processing continues to the
						// subtype check.
						if ((object)xobjectStream.InternalStream == null || ((System.IO.Stream)xobjectStream.InternalStream).Length == 0L) {
							switch (errorHandling) {
							case MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
								throw new PdfInvalidDataException(ProjectList.DeployAspect(28102) + xobjectName.Value);
							case MivaFen.Rendering.PdfRenderingErrorHandling.ThrowException:
							case MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrors:
							case MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrors:
							case MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
							case MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
								PdfRenderingError dataError = new PdfRenderingError(pageNumber, PdfRenderingErrorType.MissingImageData, ProjectList.DeployAspect(28102) + xobjectName.Value);
								renderingErrors.Add(dataError);
								if (errorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrors) {
									throw new PdfInvalidDataException(dataError.Message);
								}
								break;
							}
						}
						// An XObject without a Subtype is skipped silently.
						PdfCosName subtype = ((PdfCosDictionary)xobjectStream)[PdfNames.Subtype] as PdfCosName;
						if ((object)subtype == null) {
							return;
						}
						if (subtype.Value == ProjectList.DeployAspect(28153)) {
							// Image XObject: masks go to addressList and other images to
							// lastPropStore. A null image or image stream falls through to the
							// error below.
							PdfVisualImage image = PdfImageDecoder.Decode(xobjectStream, true, true, false, imageDecoderContext);
							if ((object)image != null) {
								if ((object)image.ImageStream != null) {
									if (image.IsImageMask) {
										addressList.Invoke(new GraphicImage(new MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface(image, true)), (PdfRenderingGraphicsState)graphicsState.Peek());
										return;
									}
									lastPropStore.Invoke(new GraphicImage(new MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface(image, false)), (PdfRenderingGraphicsState)graphicsState.Peek());
									return;
								}
							}
							switch (errorHandling) {
							case MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
								throw new PdfInvalidDataException(ProjectList.DeployAspect(28166) + xobjectName.Value + ProjectList.DeployAspect(28201));
							case MivaFen.Rendering.PdfRenderingErrorHandling.ThrowException:
							case MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrors:
							case MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrors:
							case MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
							case MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
								PdfRenderingError imageError = new PdfRenderingError(pageNumber, PdfRenderingErrorType.MissingImageData, ProjectList.DeployAspect(28166) + xobjectName.Value + ProjectList.DeployAspect(28201));
								renderingErrors.Add(imageError);
								if (errorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrors) {
									throw new PdfInvalidDataException(imageError.Message);
								}
								break;
							}
							return;
						}
						// Any subtype other than the two recognised ones is ignored.
						if (!(subtype.Value == ProjectList.DeployAspect(28244))) {
							return;
						}
						((PdfCosDictionary)xobjectStream)[PdfNames.Parent] = (PdfCosObject)(context as PdfContentStreamContainer).ContentStreamContainer;
						// Parent points at the current container only while previousLine processes
						// the form, and is cleared afterwards.
						previousLine.Invoke(xobjectStream, graphicsState.Peek() as PdfRenderingGraphicsState, false, ancestors);
						((PdfCosDictionary)xobjectStream)[PdfNames.Parent] = (PdfCosObject)null;
						return;
					}
					// Reached when the XObject name does not resolve.
					switch (errorHandling) {
					case MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
						throw new PdfInvalidDataException(ProjectList.DeployAspect(28038) + xobjectName.Value + ProjectList.DeployAspect(28255));
					case MivaFen.Rendering.PdfRenderingErrorHandling.ThrowException:
					case MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrors:
					case MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrors:
					case MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
					case MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
						PdfRenderingError missingError = new PdfRenderingError(pageNumber, PdfRenderingErrorType.MissingObject, ProjectList.DeployAspect(28038) + xobjectName.Value + ProjectList.DeployAspect(28255));
						renderingErrors.Add(missingError);
						if (errorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrors) {
							throw new PdfInvalidDataException(missingError.Message);
						}
						break;
					}
				} else if ((int)op == 16969) {
					// The inline image is handled before the visibility check, so that step runs
					// even for hidden content; only the drawing is skipped.
					PdfVisualImage inlineImage = base.HandleInlineImage(context as PdfContentStreamContainer, (PdfCosDictionary)null, true, imageDecoderContext);
					if (!isContentVisible) {
						return;
					}
					if ((object)inlineImage != null) {
						if ((object)inlineImage.ImageStream != null) {
							if (inlineImage.IsImageMask) {
								addressList.Invoke(new GraphicImage(new MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface(inlineImage, true)), (PdfRenderingGraphicsState)graphicsState.Peek());
								return;
							}
							lastPropStore.Invoke(new GraphicImage(new MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface(inlineImage, false)), (PdfRenderingGraphicsState)graphicsState.Peek());
							return;
						}
					}
					switch (errorHandling) {
					case MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
						throw new PdfInvalidDataException(ProjectList.DeployAspect(28294));
					case MivaFen.Rendering.PdfRenderingErrorHandling.ThrowException:
					case MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrors:
					case MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrors:
					case MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
					case MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
						PdfRenderingError inlineError = new PdfRenderingError(pageNumber, PdfRenderingErrorType.MissingImageData, ProjectList.DeployAspect(28294));
						renderingErrors.Add(inlineError);
						if (errorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrors) {
							throw new PdfInvalidDataException(inlineError.Message);
						}
						break;
					}
				} else if ((int)op == 16980) {
					// Begin text object: the counter gives each text object a distinct number,
					// stored on the state. The text matrices start as identity, and Tm and Tlm
					// share one instance until a later operator replaces Tm.
					PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
					textObjectCount++;
					state.ToggleDeployment = textObjectCount;
					state.Tm = new PdfMatrix();
					state.Tlm = state.Tm;
					state.AllocateSelection = new PdfMatrix();
				} else if ((int)op == 17748) {
					PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
					// End text object: a text clip collected in FreeSelection goes to rootTimer
					// with true as the last argument, then is cleared.
					if (state.FreeSelection != null) {
						rootTimer.Invoke(state.FreeSelection, state, (PdfFillMode)2, true);
						state.FreeSelection = null;
					}
				} else if ((int)op == 21613) {
					// Tm and Tlm get the same new matrix, while the glyph position
					// AllocateSelection gets its own copy, so per-glyph moves never alter Tlm.
					PdfMatrix textMatrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
					state.Tm = textMatrix;
					state.Tlm = textMatrix;
					state.AllocateSelection = new PdfMatrix(textMatrix);
				} else if ((int)op == 21618) {
					graphicsState.Peek().TextRenderingMode = (PdfTextRenderingMode)(int)doubleOperands[1];
				} else if ((int)op == 21626) {
					// The operand is a percentage: 50 gives 0.5.
					graphicsState.Peek().HorizontalScaling = doubleOperands[1] / 100d;
				} else if ((int)op == 21619) {
					graphicsState.Peek().TextRise = doubleOperands[1];
				} else if ((int)op == 21603) {
					graphicsState.Peek().CharacterSpacing = doubleOperands[1];
				} else if ((int)op == 21623) {
					graphicsState.Peek().WordSpacing = doubleOperands[1];
				} else if ((int)op == 21580) {
					graphicsState.Peek().TextLeading = doubleOperands[1];
				} else if ((int)op == 21604) {
					// Moves the line matrix in place, then gives Tm and AllocateSelection fresh
					// copies of it.
					PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
					state.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
					state.Tm = new PdfMatrix(state.Tlm);
					state.AllocateSelection = new PdfMatrix(state.Tlm);
				} else if ((int)op == 21572) {
					PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
					// Also sets the leading to the negated y offset: ty = -14 gives TextLeading
					// 14, so a later next-line moves down by 14.
					state.TextLeading = -doubleOperands[2];
					state.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
					state.Tm = new PdfMatrix(state.Tlm);
					state.AllocateSelection = new PdfMatrix(state.Tlm);
				} else if ((int)op == 21546) {
					PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
					// Next line: translate by (0, -TextLeading).
					state.Tlm.Translate(0d, -state.TextLeading);
					state.Tm = new PdfMatrix(state.Tlm);
					state.AllocateSelection = new PdfMatrix(state.Tlm);
				} else if ((int)op == 21606) {
					PdfCosName fontName = objectOperands[0] as PdfCosName;
					double fontSize = doubleOperands[1];
					PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
					// The loaded font is stored in AddAction; a null result makes ShowText return
					// without drawing.
					state.AddAction = LoadFont(state, fontName);
					state.FontSize = fontSize;
				} else if ((int)op == 21610 || (int)op == 21578) {
					if (isContentVisible) {
						ShowText(objectOperands[0]);
					}
				} else if (op == (PdfContentStreamOperatorType)39) {
					if (isContentVisible) {
						PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
						// Moves to the next line before showing, as the next-line branch does.
						state.Tlm.Translate(0d, -state.TextLeading);
						state.Tm = new PdfMatrix(state.Tlm);
						state.AllocateSelection = new PdfMatrix(state.Tlm);
						ShowText(objectOperands[0]);
					}
				} else if (op == (PdfContentStreamOperatorType)34) {
					if (isContentVisible) {
						PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
						// Sets word and character spacing from operands 1 and 2, then behaves like
						// the branch above.
						state.WordSpacing = doubleOperands[1];
						state.CharacterSpacing = doubleOperands[2];
						state.Tlm.Translate(0d, -state.TextLeading);
						state.Tm = new PdfMatrix(state.Tlm);
						state.AllocateSelection = new PdfMatrix(state.Tlm);
						ShowText(objectOperands[0]);
					}
				} else if (!Enum.IsDefined(typeof(PdfContentStreamOperatorType), op)) {
					string tokenMessage = ProjectList.DeployAspect(28379);
					PdfRenderingErrorHandling handling = errorHandling;
					if ((uint)(int)handling > 1u) {
						if ((uint)((int)handling - 2) > 3u) {
							return;
						}
					} else {
						throw new PdfInvalidPageContentException(tokenMessage);
					}
					PdfRenderingError tokenError = new PdfRenderingError(pageNumber, PdfRenderingErrorType.InvalidPageContentToken, tokenMessage);
					renderingErrors.Add(tokenError);
					if (errorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrors || errorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrors) {
						throw new PdfInvalidPageContentException(tokenMessage);
					}
				}
			}
		}
	}
	public override void HandleEndParsing() {
	}
	/// <summary>
	/// Copies line width, cap, join, miter limit and both alpha values from the named ExtGState,
	/// each falling back to the state's current value when absent. A name that does not resolve
	/// changes nothing.
	/// </summary>
	void ApplyGraphicsStateResource(PdfCosName stateName, PdfGraphicsState state) {
		PdfCosDictionary extGState = (context as PdfContentStreamContainer).GetGraphicsStateResource(stateName);
		if ((object)extGState != null) {
			state.LineWidth = extGState.GetKeyValueAsNumber(PdfNames.LW, state.LineWidth);
			state.LineCap = (PdfLineCap)(int)extGState.GetKeyValueAsNumber(PdfNames.LC, (double)(int)state.LineCap);
			state.LineJoin = (PdfLineJoin)(int)extGState.GetKeyValueAsNumber(PdfNames.LJ, (double)(int)state.LineJoin);
			state.MiterLimit = extGState.GetKeyValueAsNumber(PdfNames.ML, state.MiterLimit);
			state.FillAlpha = extGState.GetKeyValueAsNumber(PdfNames.ca, state.FillAlpha);
			state.StrokeAlpha = extGState.GetKeyValueAsNumber(PdfNames.CA, state.StrokeAlpha);
			// A soft-mask dictionary builds a new mask at the current renderingLevel. A soft mask
			// given as a name clears the mask only when it equals one fixed name; any other name
			// leaves it unchanged.
			PdfCosDictionary softMask = extGState[PdfNames.SMask] as PdfCosDictionary;
			if ((object)softMask != null) {
				(state as PdfRenderingGraphicsState).CheckForm = GraphicSoftMask.SaveNode(softMask, renderingLevel);
			} else {
				PdfCosName softMaskName = extGState[PdfNames.SMask] as PdfCosName;
				if ((object)softMaskName != null) {
					if (softMaskName.Value == ProjectList.DeployAspect(28452)) {
						(state as PdfRenderingGraphicsState).CheckForm = null;
					}
				}
			}
			// lastMessage is notified before the blend mode is parsed, so it runs even when
			// parsing fails.
			lastMessage.Invoke(state as PdfRenderingGraphicsState);
			try {
				// The blend mode defaults to one fixed name, and one alias is mapped to that
				// default. The first character is removed before a case-insensitive enum parse.
				// Any failure, including an empty string, is swallowed and leaves BlendMode
				// unchanged, and uriCollection is then not invoked.
				string blendMode = extGState.GetKeyValueAsString(PdfNames.BM, ProjectList.DeployAspect(28463));
				if (blendMode == ProjectList.DeployAspect(28478)) {
					blendMode = ProjectList.DeployAspect(28463);
				}
				state.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), blendMode.Substring(1), true);
				uriCollection.Invoke(state as PdfRenderingGraphicsState);
			} catch {
			}
		}
	}
	/// <summary>
	/// Resolves the name through the shading resources and defers to the dictionary overload; an
	/// unresolved name yields null.
	/// </summary>
	GraphicShading CreateShading(PdfGraphicsState state, PdfCosName shadingName) {
		PdfCosDictionary shadingDictionary = (context as PdfContentStreamContainer).GetShadingResource(shadingName);
		return CreateShading(state, shadingDictionary);
	}
	/// <summary>
	/// Accepts a shading dictionary or a shading pattern: a PatternType entry marks a pattern,
	/// whose Matrix is read and whose Shading entry is used instead. A pattern matrix becomes both
	/// Matrix and CTM, as one shared instance; without one, Matrix is identity and CTM copies the
	/// state's CTM. Returns null when no shading dictionary is found or JoinSelection returns null.
	/// </summary>
	GraphicShading CreateShading(PdfGraphicsState state, PdfCosDictionary shadingDictionary) {
		GraphicShading shading = null;
		PdfMatrix patternMatrix = null;
		if ((object)shadingDictionary != null) {
			if ((object)shadingDictionary[PdfNames.PatternType] != null) {
				PdfCosArray matrixArray = shadingDictionary[PdfNames.Matrix] as PdfCosArray;
				if ((object)matrixArray != null) {
					double[] values = EditorTable.DeployAspect(matrixArray);
					patternMatrix = new PdfMatrix(values[0], values[1], values[2], values[3], values[4], values[5]);
				}
				shadingDictionary = shadingDictionary[PdfNames.Shading] as PdfCosDictionary;
			}
			if ((object)shadingDictionary != null) {
				shading = GraphicShading.JoinSelection(shadingDictionary, renderingLevel);
			}
		}
		if (shading != null) {
			if ((object)patternMatrix != null) {
				shading.Matrix = patternMatrix;
				shading.CTM = patternMatrix;
			} else {
				shading.Matrix = new PdfMatrix();
				shading.CTM = new PdfMatrix(state.CTM);
			}
		}
		return shading;
	}
	/// <summary>
	/// Resolves a font resource by trying the local cache, then the shared cache, and otherwise
	/// building and caching a new font. The font dictionary is stored on the state whichever path
	/// is taken.
	/// </summary>
	Assistant LoadFont(PdfGraphicsState state, PdfCosName fontName) {
		Assistant font = null;
		string fontKey = ProjectList.DeployAspect(28518) + fontName.Value;
		long objectNumber = 0L;
		PdfCosDictionary fontDictionary = (context as PdfContentStreamContainer).GetFontResource(fontName);
		// Missing font resource: after the usual error routing, a substitute Type1 WinAnsi
		// dictionary with a fixed base font takes its place.
		if ((object)fontDictionary == null) {
			string message = ProjectList.DeployAspect(28523) + fontName.Value + ProjectList.DeployAspect(28534);
			switch (errorHandling) {
			case MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
				throw new PdfInvalidPageContentException(message);
			case MivaFen.Rendering.PdfRenderingErrorHandling.ThrowException:
			case MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrors:
			case MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrors:
			case MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
			case MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
				PdfRenderingError fontError = new PdfRenderingError(pageNumber, PdfRenderingErrorType.MissingObject, message);
				renderingErrors.Add(fontError);
				if (errorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrors) {
					throw new PdfInvalidPageContentException(message);
				}
				break;
			}
			fontDictionary = new PdfCosDictionaryContainer();
			fontDictionary[PdfNames.Type] = (PdfCosObject)PdfNames.Font;
			fontDictionary[PdfNames.Subtype] = (PdfCosObject)PdfNames.Type1;
			fontDictionary[PdfNames.Encoding] = (PdfCosObject)PdfNames.WinAnsiEncoding;
			fontDictionary[PdfNames.BaseFont] = (PdfCosObject)new PdfCosName(ProjectList.DeployAspect(28567));
		} else {
			// Only container dictionaries carry an object number. Others, and the substitute, stay
			// at 0 and bypass the shared cache.
			PdfCosDictionaryContainer container = fontDictionary as PdfCosDictionaryContainer;
			if ((object)container != null) {
				objectNumber = container.OriginalObjectNumber;
			}
		}
		state.FontDictionary = fontDictionary;
		// The local key is the resource name, so a second name for the same font dictionary misses
		// here but still finds the font in sharedFontCache through the object number.
		if (fontCache.ContainsKey(fontKey)) {
			font = (Assistant)fontCache[fontKey];
		} else if (objectNumber != 0L && sharedFontCache.ContainsKey(objectNumber)) {
			font = (Assistant)sharedFontCache[objectNumber];
		} else {
			PdfCosName subtype = fontDictionary[PdfNames.Subtype] as PdfCosName;
			PdfCosObject descendantFonts = fontDictionary[PdfNames.DescendantFonts];
			PdfCosObject charProcs = fontDictionary[PdfNames.CharProcs];
			// Subtype picks the builder: one name goes to DeployAspect, one to FormatBookmark, and
			// the rest, unknown names included, to SplitReference. Without a Subtype, CharProcs is
			// checked before DescendantFonts.
			if ((object)subtype != null) {
				if (subtype.Value == ProjectList.DeployAspect(28588)) {
					font = PaneSerializer.DeployAspect(fontDictionary, generatorHeader);
				} else if (subtype.Value == ProjectList.DeployAspect(28601)) {
					font = PaneSerializer.SplitReference(fontDictionary, generatorHeader);
				} else if (subtype.Value == ProjectList.DeployAspect(28614)) {
					font = PaneSerializer.SplitReference(fontDictionary, generatorHeader);
				} else if (subtype.Value == ProjectList.DeployAspect(28631)) {
					font = PaneSerializer.SplitReference(fontDictionary, generatorHeader);
				} else if (subtype.Value == ProjectList.DeployAspect(28650)) {
					font = PaneSerializer.FormatBookmark(fontDictionary);
				} else {
					font = PaneSerializer.SplitReference(fontDictionary, generatorHeader);
				}
			} else if ((object)charProcs != null) {
				font = PaneSerializer.FormatBookmark(fontDictionary);
			} else if ((object)descendantFonts != null) {
				font = PaneSerializer.DeployAspect(fontDictionary, generatorHeader);
			} else {
				font = PaneSerializer.SplitReference(fontDictionary, generatorHeader);
			}
			// A null font is not cached, so the next lookup tries again.
			if (font != null) {
				fontCache[fontKey] = font;
				if (objectNumber != 0L) {
					sharedFontCache[objectNumber] = font;
				}
			}
		}
		return font;
	}
	/// <summary>
	/// Shows a string, or an array of strings and numbers, collecting glyphs in a fresh ListStub,
	/// then notifies queryPosition. An array number moves the position by -n * size * 0.001: 250 at
	/// size 12 gives -3. Other element types are skipped.
	/// </summary>
	void ShowText(PdfCosObject text) {
		PdfRenderingGraphicsState state = graphicsState.Peek() as PdfRenderingGraphicsState;
		if (state.AddAction == null) {
			return;
		}
		state.ListStub = new List<GlyphDisplayContext>();
		if (text.Type == (PdfCosObjectType)4) {
			PdfCosArray items = text as PdfCosArray;
			int index = 0;
			while (index < items.Length) {
				if (items[index].Type == (PdfCosObjectType)6) {
					ShowString(state, (PdfCosString)items[index]);
				} else if (items[index].Type == (PdfCosObjectType)5) {
					AdvanceText(state, -((PdfCosNumber)items[index]).Value * state.FontSize * 0.001);
				}
				index++;
			}
		} else if (text.Type == (PdfCosObjectType)6) {
			PdfCosString textString = text as PdfCosString;
			ShowString(state, textString);
		}
		queryPosition.Invoke(state);
		// ShowGlyph used currentPath as scratch for outlines; clearing it leaves an empty path for
		// the path operators that follow.
		currentPath.ClearEditor();
	}
	/// <summary>
	/// Decodes the bytes through the font's ListServer: OrderView returns a code and its byte
	/// length, and QuoteNode maps the code to a glyph code. Negative glyph codes are not drawn but
	/// still use up their bytes. Word spacing is added only after a one-byte code 32, so a two-byte
	/// code 32 gets none.
	/// </summary>
	void ShowString(PdfRenderingGraphicsState state, PdfCosString text) {
		byte[] bytes = text.BinaryValue;
		int position = 0;
		int code = 0;
		int byteCount = 0;
		int glyphCode = -1;
		while (position < bytes.Length) {
			code = state.AddAction.ListServer.OrderView(bytes, position, out byteCount);
			glyphCode = state.AddAction.ListServer.QuoteNode(code);
			if (glyphCode >= 0) {
				ShowGlyph(state, glyphCode);
			}
			if (code == 32 && byteCount == 1) {
				AdvanceText(state, state.WordSpacing);
			}
			position += byteCount;
		}
	}
	/// <summary>
	/// With SearchXmlFile true the offset moves x, scaled by HorizontalScaling (an offset of 3 at
	/// scaling 0.5 moves 1.5); otherwise it moves y, unscaled.
	/// </summary>
	void AdvanceText(PdfRenderingGraphicsState state, double offset) {
		if (state.AddAction.SearchXmlFile) {
			state.AllocateSelection.Translate(offset * state.HorizontalScaling, 0d);
			return;
		}
		state.AllocateSelection.Translate(0d, offset);
	}
	/// <summary>
	/// Places one glyph. The font matrix scales x by size times horizontal scaling and y by size,
	/// and shifts y by TextRise.
	/// </summary>
	void ShowGlyph(PdfRenderingGraphicsState state, int code) {
		PdfMatrix fontMatrix = new PdfMatrix(state.FontSize * state.HorizontalScaling, 0d, 0d, state.FontSize, 0d, state.TextRise);
		int glyphIndex = state.AddAction.AddControl(code);
		PdfMatrix savedPosition = null;
		// When SearchXmlFile is false, the position is saved and then shifted back by the glyph
		// origin from metrics 3 and 4, scaled by size/1000: a metric of 500 at size 10 shifts by
		// 5.
		if (!state.AddAction.SearchXmlFile) {
			savedPosition = new PdfMatrix(state.AllocateSelection);
			state.AddAction.QuoteStore(code, glyphMetrics);
			double originX = glyphMetrics[3] * 0.001;
			double originY = glyphMetrics[4] * 0.001;
			double shiftX = originX * state.FontSize;
			double shiftY = originY * state.FontSize;
			state.AllocateSelection.Translate(-shiftX, -shiftY);
		}
		// The translation of the combined matrix is the glyph origin, stored in X and Y.
		PdfMatrix glyphPosition = new PdfMatrix(state.AllocateSelection);
		glyphPosition.Multiply(fontMatrix);
		// The first glyph of a run records ProcessDevice as this matrix with its translation
		// removed.
		if (state.ListStub.Count == 0) {
			state.ProcessDevice = new PdfMatrix(glyphPosition);
			state.ProcessDevice.TX = 0d;
			state.ProcessDevice.TY = 0d;
		}
		GlyphDisplayContext glyph = new GlyphDisplayContext();
		glyph.GlyphIndex = glyphIndex;
		glyph.X = glyphPosition.TX;
		glyph.Y = glyphPosition.TY;
		state.ListStub.Add(glyph);
		state.AddAction.HideIcon(code, glyphMetrics);
		double glyphWidth = glyphMetrics[2];
		// A vector outline is resolved unless CopyPartition equals DatabaseSet.urlInitialized, or
		// the glyph is code 32 at index 0 under one fixed ListServer name. For one fixed base font
		// name, the width passed to ResolvePartition is forced to 0.
		if (state.AddAction.FormatConfig.FormatBookmark.CopyPartition != DatabaseSet.urlInitialized) {
			if (!(code == 32 && glyphIndex == 0 && state.AddAction.ListServer.HideBuilder == ProjectList.DeployAspect(28663))) {
				if (state.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "") == ProjectList.DeployAspect(28696)) {
					glyphWidth = 0d;
				}
				currentPath.ClearEditor();
				GlyphDefinition definition = state.AddAction.FormatConfig.FormatBookmark.ResolvePartition(glyphIndex, state.AddAction, glyphWidth, currentPath);
				glyph.VectorGlyph = definition;
			}
		}
		// Horizontal advance is (width/1000 * size + character spacing) * horizontal scaling:
		// width 600, size 10, spacing 1 and scaling 0.5 give (6+1)*0.5 = 3.5.
		if (state.AddAction.SearchXmlFile) {
			double horizontalAdvance = (glyphMetrics[2] * 0.001 * state.FontSize + state.CharacterSpacing) * state.HorizontalScaling;
			state.AllocateSelection.Translate(horizontalAdvance, 0d);
			return;
		}
		// Otherwise the metrics are read again, the position saved before the origin shift is
		// restored, and y advances by width/1000 * size + character spacing, with no horizontal
		// scaling.
		state.AddAction.QuoteStore(code, glyphMetrics);
		double verticalAdvance = glyphMetrics[2] * 0.001 * state.FontSize + state.CharacterSpacing;
		state.AllocateSelection = savedPosition;
		state.AllocateSelection.Translate(0d, verticalAdvance);
	}
	/// <summary>
	/// Evaluates a marked-content properties dictionary. It returns true when
	/// optionalContentProperties is null or when Type matches neither fixed name. One Type is a
	/// single group checked with IsGroupVisible; the other is a membership dictionary whose OCGs,
	/// given as an array or as one dictionary, are combined according to policy P.
	/// </summary>
	internal bool CleanDatabase(PdfCosDictionary properties, PdfLayerRenderTarget target) {
		bool visible = true;
		if ((object)optionalContentProperties != null) {
			string type = properties.GetKeyValueAsString(PdfNames.Type, "");
			if (type == ProjectList.DeployAspect(28711)) {
				visible = IsGroupVisible(properties, target);
			} else if (type == ProjectList.DeployAspect(28720)) {
				PdfCosArray groups = properties[PdfNames.OCGs] as PdfCosArray;
				if ((object)groups == null) {
					PdfCosDictionary singleGroup = properties[PdfNames.OCGs] as PdfCosDictionary;
					if ((object)singleGroup != null) {
						groups = new PdfCosArray();
						groups.Add((PdfCosObject)singleGroup);
					}
				}
				if ((object)groups != null) {
					bool[] groupVisibility = new bool[groups.Length];
					int index = 0;
					while (index < groups.Length) {
						groupVisibility[index] = IsGroupVisible(groups[index] as PdfCosDictionary, target);
						index++;
					}
					// P defaults to the any-visible policy. For groups [true, false]: all-visible
					// gives false, any-visible true, none-visible false and not-all-visible true.
					// An unrecognised policy leaves true. With an empty OCGs array, all-visible
					// gives true, any-visible false, and the negated forms the opposite.
					string policy = properties.GetKeyValueAsString(PdfNames.P, ProjectList.DeployAspect(28731));
					if (policy == ProjectList.DeployAspect(28744)) {
						visible = true;
						for (int i = 0; i < groupVisibility.Length; i++) {
							visible &= groupVisibility[i];
						}
					} else if (policy == ProjectList.DeployAspect(28731)) {
						visible = false;
						for (int i = 0; i < groupVisibility.Length; i++) {
							visible |= groupVisibility[i];
						}
					} else if (policy == ProjectList.DeployAspect(28757)) {
						visible = false;
						for (int i = 0; i < groupVisibility.Length; i++) {
							visible |= groupVisibility[i];
						}
						visible = !visible;
					} else if (policy == ProjectList.DeployAspect(28772)) {
						visible = true;
						for (int i = 0; i < groupVisibility.Length; i++) {
							visible &= groupVisibility[i];
						}
						visible = !visible;
					}
				}
			}
		}
		return visible;
	}
	/// <summary>
	/// Target 0 always counts as visible. Otherwise the starting value comes from the group's
	/// custom ViewState compared with one fixed name. Usage View may then override it, followed by
	/// Print or Export for those targets, and a state matching neither fixed name keeps the
	/// previous value.
	/// </summary>
	bool IsGroupVisible(PdfCosDictionary group, PdfLayerRenderTarget target) {
		if ((int)target == 0) {
			return true;
		}
		bool visible = group.GetKeyValueAsString(PdfCustomNames.ViewState, "") == ProjectList.DeployAspect(28787);
		PdfCosDictionary usage = group[PdfNames.Usage] as PdfCosDictionary;
		if ((object)usage != null) {
			PdfCosDictionary view = usage[PdfNames.View] as PdfCosDictionary;
			if ((object)view != null) {
				string viewState = view.GetKeyValueAsString(PdfNames.ViewState, "");
				if (viewState == ProjectList.DeployAspect(28787)) {
					visible = true;
				} else if (viewState == ProjectList.DeployAspect(28794)) {
					visible = false;
				}
			}
			if (target == MivaFen.Rendering.PdfLayerRenderTarget.Print) {
				PdfCosDictionary print = usage[PdfNames.Print] as PdfCosDictionary;
				if ((object)print != null) {
					string printState = print.GetKeyValueAsString(PdfNames.PrintState, "");
					if (printState == ProjectList.DeployAspect(28787)) {
						visible = true;
					} else if (printState == ProjectList.DeployAspect(28794)) {
						visible = false;
					}
				}
			} else if (target == MivaFen.Rendering.PdfLayerRenderTarget.Export) {
				PdfCosDictionary export = usage[PdfNames.Export] as PdfCosDictionary;
				if ((object)export != null) {
					string exportState = export.GetKeyValueAsString(PdfNames.ExportState, "");
					if (exportState == ProjectList.DeployAspect(28787)) {
						visible = true;
					} else if (exportState == ProjectList.DeployAspect(28794)) {
						visible = false;
					}
				}
			}
		}
		return visible;
	}
}
}
