/*
 * Turns a page content stream into drawing calls, one operator at a time through HandleOperator.
 * It updates the top PdfRenderingGraphicsState on the base class's stack, builds geometry in
 * m_currentPath, and remembers a pending clip path until the next painting operator or EndPath_N.
 * The actual drawing goes to handler fields such as m_strokePath, m_fillPath, m_clipPath,
 * m_drawImage, m_drawFormXObject and m_drawGlyphs, which are called through Invoke and must be
 * assigned before parsing starts. Marked-content operators keep a visibility stack that gates
 * every drawing branch. Text operators resolve fonts through a page cache and a shared document
 * cache. They then place glyphs by moving the AddDrive matrix.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;
using MivaFen.Content;
using MivaFen.Imaging;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core.Fonts;


namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Internal class, not intended for public use.
	/// </summary>
	internal partial class SymbolInvoker : PdfContentParser
	{
		/// <summary>
		/// Stamped into every PdfRenderingError this instance records, so errors from several pages
		/// can share one list.
		/// </summary>
		private int _pageIndex;
		/// <summary>
		/// Pool of graphics state objects that Restore has popped. SortXmlFile takes from it before
		/// allocating, so save/restore pairs reuse instances instead of creating new ones each
		/// time.
		/// </summary>
		private Stack<PdfRenderingGraphicsState> _graphicsStateStack;
		/// <summary>
		/// Supplied by the caller and appended to in place. Under the "Continue" handling modes
		/// this list is the only record of a problem.
		/// </summary>
		private List<PdfRenderingError> m_renderingErrors;
		private bool m_optionalContentVisible;
		/// <summary>
		/// Handed to GraphicSoftMask.ClearDockingPane and GraphicShading.BatchBuildVector whenever
		/// soft masks and shadings are built.
		/// </summary>
		private int _wrappingDepth;
		/// <summary>
		/// When null, LoadCommand skips all group evaluation and reports content as visible.
		/// </summary>
		private PdfCosDictionary layerDefinitions;
		/// <summary>
		/// PdfLayerRenderTarget.None turns off all marked-content tracking. Print and Export pick
		/// which usage dictionary AttachActivity consults.
		/// </summary>
		private PdfLayerRenderTarget m_layerRenderTarget;
		/// <summary>
		/// Despite its name, this holds one combined visibility flag per open marked-content
		/// section. BDC and BMC push a flag and EMC pops one.
		/// </summary>
		private Stack<bool> m_numberOfGraphicsStateRestores;
		/// <summary>
		/// Current visibility, read by every drawing, image, shading and text-showing branch. It
		/// always equals the top of m_numberOfGraphicsStateRestores, or true when that stack is
		/// empty.
		/// </summary>
		private bool m_isOptionalContentVisible;
		private string ReportChangeId;
		/// <summary>
		/// Scratch buffer of 64 doubles that ViewDrive and HideDatabase fill for each glyph.
		/// RebuildActivator reads entries 2, 3 and 4 from it.
		/// </summary>
		private double[] m_effectiveTextOperatorData;
		/// <summary>
		/// Path being built by the construction operators and passed to the paint handlers. It is
		/// reset by ExtractXmlFile after each painting operator. When the constructor receives a
		/// path, that same object is used.
		/// </summary>
		private ExtensibleGraphicPath m_currentPath;
		/// <summary>
		/// Pending clip set by W or W*. It points at the same object as m_currentPath and is
		/// applied by the next painting operator or n.
		/// </summary>
		private ExtensibleGraphicPath m_lastTopMostPath;
		/// <summary>
		/// Fill rule recorded with the pending clip: NonZero for W, EvenOdd for W*.
		/// </summary>
		private MivaFen.Graphics.PdfFillMode pathMode;
		/// <summary>
		/// Exposed through ResolveTextFile. The second constructor seeds it from the parent state's
		/// ClipDepth.
		/// </summary>
		private int m_colorHashCode;
		/// <summary>
		/// Counter raised at each BeginText and written into the state's RegisterTreeNode. The
		/// second constructor seeds it from the parent state, so the count continues across
		/// instances.
		/// </summary>
		private int m_graphicMarkedContentLevel;
		protected PdfImageDecoderContext _imageDecoderContext;
		/// <summary>
		/// Decides whether a content problem throws, is recorded and thrown, or is recorded and
		/// skipped. Both constructors start it at IgnorePageContentErrors.
		/// </summary>
		private PdfRenderingErrorHandling m_renderingErrorHandling;
		/// <summary>
		/// Passed to the FunctionSite font builders when a font is loaded in RemoveConfig.
		/// </summary>
		internal PdfFontSubstitution m_fontSubstitution;
		/// <summary>
		/// Handlers for stroke, fill, fill-and-stroke, clip, save, restore, shading, soft-mask,
		/// blend-mode, image, image-mask, form, tiling-pattern and glyph events. None of them is
		/// null-checked, so each must be assigned before HandleOperator runs.
		/// </summary>
		internal MethodManager m_strokePath;
		internal DockingPaneSerializer m_fillPath;
		internal DeploymentDictionary m_fillStrokePath;
		internal EditorToken m_clipPath;
		internal DeviceList m_graphicsStateSaved;
		internal ProcessDesigner m_graphicsStateRestored;
		internal EditorHelper m_shadingFill;
		internal CommandTable m_gsSoftMaskChanged;
		internal BookmarkStack m_gsBlendModeChanged;
		internal NetworkSet m_drawImage;
		internal NetworkSet m_drawImageMask;
		internal BookmarkScope m_drawFormXObject;
		internal VectorLoader m_tilingPattern;
		internal ConditionHelper m_drawGlyphs;
		private Dictionary<string, MivaFen.Graphics.PdfColorSpace> _cachedColorSpaces;
		/// <summary>
		/// Page-level font cache keyed by "Font." plus the resource name, for example "Font.F1". It
		/// is checked before the document cache.
		/// </summary>
		private Dictionary<string, object> _cachedFonts;
		/// <summary>
		/// Document-level font cache keyed by the font dictionary's original object number. The
		/// caller shares it, so fonts loaded here are reused by later instances.
		/// </summary>
		private Dictionary<long, object> m_documentCachedFonts;

		/// <summary>
		/// Builds an interpreter that starts from a fresh default graphics state. The base
		/// constructor receives a null context and the raw stream bytes.
		/// </summary>
		internal SymbolInvoker(Dictionary<long, object> cachedFonts, int pageIndex, List<PdfRenderingError> renderingErrors,
							   byte[] contentStreamData, ExtensibleGraphicPath currentPath,
							   PdfLayerRenderTarget layerRenderTarget, PdfCosDictionary layerDefinitions,
							   bool isOptionalContentVisible, int wrappingDepth) : base(null, contentStreamData)
		{
			ReportChangeId = System.Guid.NewGuid().ToString();
			// The base class starts with its own state on the stack. It is swapped for a
			// PdfRenderingGraphicsState because every later branch casts the top state to that
			// type.
			PdfGraphicsState lastState = graphicsState.Pop();
			graphicsState.Push(new PdfRenderingGraphicsState());

			// A supplied path is reused but first passed through FormatPackage. Without one, a new
			// path is created.
			if (currentPath == null)
			{
				m_currentPath = new ExtensibleGraphicPath();
			}
			else
			{
				m_currentPath = currentPath;
				m_currentPath.FormatPackage();
			}

			_cachedColorSpaces = new Dictionary<string, MivaFen.Graphics.PdfColorSpace>();
			_cachedFonts = new Dictionary<string, object>();

			m_documentCachedFonts = cachedFonts;

			_pageIndex = pageIndex;
			m_effectiveTextOperatorData = new double[64];
			m_colorHashCode = 0;
			m_graphicMarkedContentLevel = 0;
			m_renderingErrorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;
			m_layerRenderTarget = layerRenderTarget;
			this.layerDefinitions = layerDefinitions;
			m_numberOfGraphicsStateRestores = new Stack<bool>();
			// Marked-content visibility starts as visible whatever isOptionalContentVisible says.
			// That parameter is only stored in m_optionalContentVisible.
			m_isOptionalContentVisible = true;
			m_renderingErrors = renderingErrors;
			m_optionalContentVisible = isOptionalContentVisible;

			_graphicsStateStack = new Stack<PdfRenderingGraphicsState>();
			_wrappingDepth = wrappingDepth;
		}

		/// <summary>
		/// Builds an interpreter that continues from a parent's graphics state. The parameter hides
		/// the base field of the same name, so the base stack is reached through
		/// base.graphicsState.
		/// </summary>
		internal SymbolInvoker(PdfRenderingGraphicsState graphicsState, Dictionary<long, object> cachedFonts,
							   int pageIndex, List<PdfRenderingError> renderingErrors,
							   byte[] contentStreamData,
							   ExtensibleGraphicPath currentPath, PdfLayerRenderTarget layerRenderTarget,
							   PdfCosDictionary layerDefinitions,
							   bool isOptionalContentVisible, int wrappingDepth) : base(null, graphicsState, contentStreamData)
		{
			// The pool must exist before SortXmlFile runs two lines below, because SortXmlFile
			// reads its Count.
			_graphicsStateStack = new Stack<PdfRenderingGraphicsState>();
			ReportChangeId = System.Guid.NewGuid().ToString();
			PdfGraphicsState lastState = base.graphicsState.Pop();
			// A separate state object, filled from the parent through UpdateFromGraphicsState,
			// goes on the stack instead of the parent's own instance.
			base.graphicsState.Push(SortXmlFile(graphicsState));

			if (currentPath == null)
			{
				m_currentPath = new ExtensibleGraphicPath();
			}
			else
			{
				m_currentPath = currentPath;
				m_currentPath.FormatPackage();
			}

			_cachedColorSpaces = new Dictionary<string, MivaFen.Graphics.PdfColorSpace>();
			_cachedFonts = new Dictionary<string, object>();

			m_documentCachedFonts = cachedFonts;

			_pageIndex = pageIndex;
			m_effectiveTextOperatorData = new double[64];
			// Both counters carry on from the parent state. For example, a parent whose
			// RegisterTreeNode is 3 makes the next BeginText here stamp 4.
			m_colorHashCode = graphicsState.ClipDepth;
			m_graphicMarkedContentLevel = graphicsState.RegisterTreeNode;
			m_renderingErrorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;
			m_layerRenderTarget = layerRenderTarget;
			this.layerDefinitions = layerDefinitions;
			m_numberOfGraphicsStateRestores = new Stack<bool>();
			m_isOptionalContentVisible = true;
			m_renderingErrors = renderingErrors;
			m_optionalContentVisible = isOptionalContentVisible;
			_wrappingDepth = wrappingDepth;
		}

		/// <summary>
		/// Exposes m_colorHashCode, which the second constructor seeds from ClipDepth.
		/// </summary>
		internal int ResolveTextFile
		{
			get
			{
				return m_colorHashCode;
			}

			set
			{
				m_colorHashCode = value;
			}
		}

		/// <summary>
		/// Exposes the BeginText counter, so a caller can read or seed the value the next text
		/// object builds on.
		/// </summary>
		internal int CheckServer
		{
			get
			{
				return m_graphicMarkedContentLevel;
			}

			set
			{
				m_graphicMarkedContentLevel = value;
			}
		}

		/// <summary>
		/// Decoder context passed to PdfImageDecoder.Decode for XObject images and to
		/// HandleInlineImage for inline images.
		/// </summary>
		internal PdfImageDecoderContext ShowDatabase
		{
			get
			{
				return _imageDecoderContext;
			}

			set
			{
				_imageDecoderContext = value;
			}
		}

		/// <summary>
		/// Lets the caller change the error-handling mode from its IgnorePageContentErrors default
		/// before parsing.
		/// </summary>
		internal PdfRenderingErrorHandling ViewReference
		{
			get
			{
				return m_renderingErrorHandling;
			}

			set
			{
				m_renderingErrorHandling = value;
			}
		}

		/// <summary>
		/// Returns a state object for a new stack level. It pops a pooled instance when one exists,
		/// otherwise it allocates one. In both cases the object is refreshed from the given state,
		/// so stale pooled values are overwritten.
		/// </summary>
		private PdfRenderingGraphicsState SortXmlFile(PdfRenderingGraphicsState graphicsState)
		{
			PdfRenderingGraphicsState newGraphicsState = null;

			if (_graphicsStateStack.Count == 0)
			{
				newGraphicsState = new PdfRenderingGraphicsState();
			}
			else
			{
				newGraphicsState = _graphicsStateStack.Pop();
			}

			newGraphicsState.UpdateFromGraphicsState(graphicsState);
			return newGraphicsState;
		}

		/// <summary>
		/// Ends the current path after any painting operator or n. The pending clip is dropped and
		/// JoinToolbar is called on the path, so the next construction operator starts a new path.
		/// </summary>
		private void ExtractXmlFile()
		{
			m_lastTopMostPath = null;
			m_currentPath.JoinToolbar();
		}

		/// <summary>
		/// Dispatches one operator. Numeric operands are read from index 1 onward throughout, and
		/// name, array and string operands come from objectOperands. Most branches return as soon
		/// as they finish. The marked-content and text branches fall through to the end.
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
		{
			// Operators that fail the base validity check are handled here. ThrowException and
			// ThrowExceptionForAnyErrors throw without recording. IgnorePageContentErrors and
			// IgnoreAllErrors record the error and then throw. The two "Continue" modes record it
			// and skip the operator.
			if (!base.IsValidOperator(op, doubleOperands, objectOperands))
			{
				string errorMessage = string.Format("Invalid page content operator. Operator Code:{0}, Operands Count:{1}; Operands:{2}", op, doubleOperands[0], objectOperands.Count);
				if (m_renderingErrorHandling == PdfRenderingErrorHandling.ThrowException || m_renderingErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw new PdfInvalidPageContentException(errorMessage);
				}

				PdfRenderingError renderingError = new PdfRenderingError(_pageIndex, PdfRenderingErrorType.InvalidPageContentOperator, errorMessage);
				m_renderingErrors.Add(renderingError);

				if (m_renderingErrorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors ||
					m_renderingErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
				{
					throw new PdfInvalidPageContentException(renderingError.Message);
				}
			}
			else
			{

				//Marked content
				if (op == PdfContentStreamOperatorType.BeginMarkedContentWithProperties)
				{
					// With target None nothing is pushed here, and EMC also does nothing. This
					// keeps the stack balanced whichever target is chosen.
					if (m_layerRenderTarget != PdfLayerRenderTarget.None)
					{
						bool isContentVisible = true;

						// Visibility is evaluated only for a BDC with at least two operands whose
						// tag is OC and whose properties operand names a resource. Any other BDC
						// stays visible, subject to the enclosing level.
						if (objectOperands.Count > 1)
						{
							PdfCosName tag = objectOperands[0] as PdfCosName;

							if (tag != null)
							{
								if (tag.Value == "OC")
								{
									PdfCosName properties = objectOperands[1] as PdfCosName;

									if (properties != null)
									{
										PdfCosDictionary propertiesDictionary = (context as PdfContentStreamContainer).GetPropertyResource(properties);

										if (propertiesDictionary != null)
										{
											isContentVisible = LoadCommand(propertiesDictionary, m_layerRenderTarget);
										}
									}
								}
							}
						}

						isContentVisible = isContentVisible && m_isOptionalContentVisible;
						m_numberOfGraphicsStateRestores.Push(isContentVisible);
						// Visibility is combined with AND so hidden content stays hidden inside
						// nested visible groups. The stack holds that combined value, since the
						// EMC branch takes the top of the stack.
						m_isOptionalContentVisible = isContentVisible;
					}

				}

				// BMC has no group of its own. It repeats the enclosing level's value, or true at
				// the top level, so the matching EMC pops a matching entry.
				if (op == PdfContentStreamOperatorType.BeginMarkedContent)
				{
					if (m_layerRenderTarget != PdfLayerRenderTarget.None)
					{
						bool isContentVisible = m_numberOfGraphicsStateRestores.Count > 0 ? m_numberOfGraphicsStateRestores.Peek() : true;
						m_numberOfGraphicsStateRestores.Push(isContentVisible);
					}
				}

				// EMC pops one level and takes visibility from the new top. For example, a stack
				// of [true, false] becomes [true] and visibility returns to true. An EMC with
				// nothing open leaves visibility true instead of failing.
				if (op == PdfContentStreamOperatorType.EndMarkedContent)
				{
					if (m_layerRenderTarget != PdfLayerRenderTarget.None)
					{
						if (m_numberOfGraphicsStateRestores.Count > 0)
						{
							bool removed = m_numberOfGraphicsStateRestores.Pop();
						}
						m_isOptionalContentVisible = m_numberOfGraphicsStateRestores.Count > 0 ? m_numberOfGraphicsStateRestores.Peek() : true;
					}
				}

				//Graphics State

				if (op == PdfContentStreamOperatorType.SaveGraphicsState || op == PdfContentStreamOperatorType.SaveGraphicsStateRepeated)
				{
					// The new level starts as a copy of the current top. The saved handler sees
					// the new top after it is pushed.
					PdfGraphicsState currentGraphicsState = graphicsState.Peek();
					graphicsState.Push(SortXmlFile(currentGraphicsState as PdfRenderingGraphicsState));
					m_graphicsStateSaved.Invoke(graphicsState.Peek() as PdfRenderingGraphicsState);
					return;
				}

				if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
				{
					// Any pending clip is discarded, so a W followed by Q never reaches the clip
					// handler.
					m_lastTopMostPath = null;

					// The bottom state is never popped. This keeps Peek valid for every later
					// operator.
					if (graphicsState.Count > 1)
					{
						PdfGraphicsState restoredGraphicsState = graphicsState.Peek();
						graphicsState.Pop();

						// The popped state goes back to the pool for the next save. The restored
						// handler then receives the state that is now on top.
						_graphicsStateStack.Push(restoredGraphicsState as PdfRenderingGraphicsState);
						restoredGraphicsState = graphicsState.Peek();
						m_graphicsStateRestored.Invoke(restoredGraphicsState as PdfRenderingGraphicsState);
					}
					else
					{
						// A restore with only one state left counts as too many restores. The
						// error modes work as for invalid operators: the throwing modes throw
						// directly, and the two ignore modes record and then throw.
						if (m_renderingErrorHandling == PdfRenderingErrorHandling.ThrowException ||
							m_renderingErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
						{
							throw new PdfInvalidPageContentException("More graphics state restore operators than save operator.");
						}
						else
						{
							PdfRenderingError renderingError = new PdfRenderingError(_pageIndex, PdfRenderingErrorType.TooManyGraphicsStateRestores, "More graphics state restore operators than save operator.");
							m_renderingErrors.Add(renderingError);

							if (m_renderingErrorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors ||
								m_renderingErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
							{
								throw new PdfInvalidPageContentException(renderingError.Message);
							}
						}
					}

					return;
				}

				// Applies a named ExtGState dictionary to the current top state in place.
				if (op == PdfContentStreamOperatorType.SetGraphicsStateDictionary)
				{
					PdfCosName dictionaryName = objectOperands[0] as PdfCosName;
					OpenStream(dictionaryName, graphicsState.Peek());
					return;
				}

				// Sets the stroking color space from the named resource through AllocateForm. The
				// fill side uses RemoveResource.
				if (op == PdfContentStreamOperatorType.SetStrokeColorSpace_CS)
				{
					PdfCosName pathName = objectOperands[0] as PdfCosName;
					AllocateForm(pathName);
					return;
				}

				if (op == PdfContentStreamOperatorType.SetNonStrokeColorSpace_cs)
				{
					PdfCosName pathName = objectOperands[0] as PdfCosName;
					RemoveResource(pathName);
					return;
				}

				//Colorspace and Color
				if (op == PdfContentStreamOperatorType.SetStrokeColor_N)
				{
					// The number of values copied comes from the current stroking color space. For
					// example, a three-component space copies operands 1 to 3.
					PdfGraphicsState graphicsState = this.graphicsState.Peek();
					double[] colorOperands = new double[graphicsState.StrokeColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, colorOperands, 0, colorOperands.Length);
					graphicsState.StrokeColor = colorOperands;
					return;
				}

				// Besides plain color values, SCN can select a pattern. If no stroking color space
				// is set, the operator is ignored.
				if (op == PdfContentStreamOperatorType.SetStrokeColor_NCN)
				{
					PdfGraphicsState graphicsState = this.graphicsState.Peek();
					if (graphicsState.StrokeColorSpace != null)
					{
						if (graphicsState.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
						{
							// The pattern's resource name is kept as StrokeColorSpaceID before it
							// is looked up.
							graphicsState.StrokeColorSpaceID = objectOperands[0].ToString();

							var pattern = (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
							if (pattern != null)
							{
								// PatternType 1 is a tiling pattern and 2 is a shading pattern. A
								// missing PatternType reads as 0 and matches neither branch.
								int patternType = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);

								if (patternType == 1)
								{
									//PdfNames.PaintType = 1 or 2
									int paintType = (int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1);
									// When PaintType is 2, exactly four operands are copied as the
									// stroke color, whatever component count the space has. A
									// missing PaintType reads as 1.
									if (paintType == 2)
									{
										double[] colorOperands = new double[4];
										Array.Copy(doubleOperands, 1, colorOperands, 0, colorOperands.Length);
										graphicsState.StrokeColor = colorOperands;
									}

									// The tiling handler gets true on the stroke side and false on
									// the fill side.
									m_tilingPattern.Invoke(pattern, graphicsState as PdfRenderingGraphicsState, true);
								}
								else if (patternType == 2)
								{
									(graphicsState as PdfRenderingGraphicsState).StrokePattern = new GraphicPattern();
									(graphicsState as PdfRenderingGraphicsState).StrokePattern.Shading = GenerateGraphicShading(graphicsState, pattern);
								}
							}
						}
						else
						{
							// For a space that is not a pattern, SCN behaves like SC.
							double[] colorOperands = new double[graphicsState.StrokeColorSpace.ColorComponentCount];
							Array.Copy(doubleOperands, 1, colorOperands, 0, colorOperands.Length);
							graphicsState.StrokeColor = colorOperands;
						}
					}

					return;
				}

				// Same as the stroke SC branch but writes FillColor, with the count taken from
				// FillColorSpace.
				if (op == PdfContentStreamOperatorType.SetNonStrokeColor_N)
				{
					PdfGraphicsState graphicsState = this.graphicsState.Peek();
					double[] colorOperands = new double[graphicsState.FillColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, colorOperands, 0, colorOperands.Length);
					graphicsState.FillColor = colorOperands;
					return;
				}

				// Mirrors the SCN branch above for the fill side. It writes FillColorSpaceID,
				// FillColor and FillPattern, and passes false to the tiling handler.
				if (op == PdfContentStreamOperatorType.SetNonStrokeColor_NCN)
				{
					PdfGraphicsState graphicsState = this.graphicsState.Peek();
					if (graphicsState.FillColorSpace != null)
					{
						if (graphicsState.FillColorSpace.Type == PdfColorSpaceType.Pattern)
						{
							graphicsState.FillColorSpaceID = objectOperands[0].ToString();

							var pattern = (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
							if (pattern != null)
							{
								int patternType = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);

								if (patternType == 1)
								{
									//PdfNames.PaintType = 1 or 2
									int paintType = (int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1);
									if (paintType == 2)
									{
										double[] colorOperands = new double[4];
										Array.Copy(doubleOperands, 1, colorOperands, 0, colorOperands.Length);
										graphicsState.FillColor = colorOperands;
									}

									m_tilingPattern.Invoke(pattern, graphicsState as PdfRenderingGraphicsState, false);
								}
								else if (patternType == 2)
								{
									(graphicsState as PdfRenderingGraphicsState).FillPattern = new GraphicPattern();
									(graphicsState as PdfRenderingGraphicsState).FillPattern.Shading = GenerateGraphicShading(graphicsState, pattern);
								}
							}
						}
						else
						{
							double[] colorOperands = new double[graphicsState.FillColorSpace.ColorComponentCount];
							Array.Copy(doubleOperands, 1, colorOperands, 0, colorOperands.Length);
							graphicsState.FillColor = colorOperands;
						}
					}

					return;
				}

				// AllocateForm runs first. The component count is then read from the top state's
				// StrokeColorSpace, so the RG, K and G branches each copy as many operands as that
				// space reports.
				if (op == PdfContentStreamOperatorType.SetStrokeColorSpace_RGB)
				{
					AllocateForm(PdfNames.DeviceRGB);
					PdfGraphicsState graphicsState = this.graphicsState.Peek();
					double[] colorOperands = new double[graphicsState.StrokeColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, colorOperands, 0, colorOperands.Length);
					graphicsState.StrokeColor = colorOperands;
					return;
				}

				// Fill-side counterpart using RemoveResource. The CMYK and Gray branches below
				// follow the same pattern.
				if (op == PdfContentStreamOperatorType.SetNonStrokeColorSpace_RGB)
				{
					RemoveResource(PdfNames.DeviceRGB);
					PdfGraphicsState graphicsState = this.graphicsState.Peek();
					double[] colorOperands = new double[graphicsState.FillColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, colorOperands, 0, colorOperands.Length);
					graphicsState.FillColor = colorOperands;
					return;
				}

				if (op == PdfContentStreamOperatorType.SetStrokingColorSpace_CMYK)
				{
					AllocateForm(PdfNames.DeviceCMYK);
					PdfGraphicsState graphicsState = this.graphicsState.Peek();
					double[] colorOperands = new double[graphicsState.StrokeColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, colorOperands, 0, colorOperands.Length);
					graphicsState.StrokeColor = colorOperands;
					return;
				}

				if (op == PdfContentStreamOperatorType.SetNonStrokingColorSpace_CMYK)
				{
					RemoveResource(PdfNames.DeviceCMYK);
					PdfGraphicsState graphicsState = this.graphicsState.Peek();
					double[] colorOperands = new double[graphicsState.FillColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, colorOperands, 0, colorOperands.Length);
					graphicsState.FillColor = colorOperands;
					return;
				}

				if (op == PdfContentStreamOperatorType.SetStrokingColorSpace_Gray)
				{
					AllocateForm(PdfNames.DeviceGray);
					PdfGraphicsState graphicsState = this.graphicsState.Peek();
					double[] colorOperands = new double[graphicsState.StrokeColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, colorOperands, 0, colorOperands.Length);
					graphicsState.StrokeColor = colorOperands;
					return;
				}

				if (op == PdfContentStreamOperatorType.SetNonStrokingColorSpace_Gray)
				{
					RemoveResource(PdfNames.DeviceGray);
					PdfGraphicsState graphicsState = this.graphicsState.Peek();
					double[] colorOperands = new double[graphicsState.FillColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, colorOperands, 0, colorOperands.Length);
					graphicsState.FillColor = colorOperands;
					return;
				}

				//Matrix
				if (op == PdfContentStreamOperatorType.TransformationMatrix_Cm)
				{
					// The six operands form a matrix that is combined into the top state's CTM in
					// place. Because of this, a later Restore brings back the previous state's
					// CTM.
					PdfMatrix cm = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					graphicsState.Peek().CTM.Multiply(cm, false);
					return;
				}

				//Path Construction
				if (op == PdfContentStreamOperatorType.MoveToPath_M)
				{
					// The move and line operators pass their coordinates unchanged to the path,
					// without applying the CTM.
					m_currentPath.CloseMenuItem(doubleOperands[1], doubleOperands[2]);
					return;
				}

				if (op == PdfContentStreamOperatorType.LineToPath_L)
				{
					m_currentPath.DisconnectClient(doubleOperands[1], doubleOperands[2]);
					return;
				}

				if (op == PdfContentStreamOperatorType.RectanglePath_Re)
				{
					double x = doubleOperands[1];
					double y = doubleOperands[2];
					double w = doubleOperands[3];
					double h = doubleOperands[4];

					// The rectangle is expanded into a move, three lines and a close, followed by
					// PublishTemplate at the origin. For example, x=10, y=20, w=30, h=40 gives
					// corners (10,20), (40,20), (40,60) and (10,60).
					m_currentPath.CloseMenuItem(x, y);
					m_currentPath.DisconnectClient(x + w, y);
					m_currentPath.DisconnectClient(x + w, y + h);
					m_currentPath.DisconnectClient(x, y + h);
					m_currentPath.TestPage();
					m_currentPath.PublishTemplate(x, y);
					return;
				}

				if (op == PdfContentStreamOperatorType.CurveToPath_C)
				{
					// The c, v and y curve operators forward six, four and four operands to
					// separate path methods.
					m_currentPath.SelectDevice(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					return;
				}

				if (op == PdfContentStreamOperatorType.CurveToPath_V)
				{
					m_currentPath.SortPane(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					return;
				}

				if (op == PdfContentStreamOperatorType.CurveToPath_Y)
				{
					m_currentPath.ChangeView(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					return;
				}

				if (op == PdfContentStreamOperatorType.CloseSubpath_H)
				{
					// The same TestPage call closes subpaths for h, re, s, b and b*.
					m_currentPath.TestPage();
					return;
				}

				if (op == PdfContentStreamOperatorType.EndPath_N)
				{
					// n paints nothing, but it still applies a pending clip and then resets the
					// path.
					if (m_lastTopMostPath != null)
					{
						m_clipPath.Invoke(m_lastTopMostPath, graphicsState.Peek() as PdfRenderingGraphicsState, pathMode, false);
						m_lastTopMostPath = null;
					}
					ExtractXmlFile();
					return;
				}

				//Line style
				if (op == PdfContentStreamOperatorType.SetLineWidth_w)
				{
					graphicsState.Peek().LineWidth = doubleOperands[1];
					return;
				}

				if (op == PdfContentStreamOperatorType.SetLineJoin_j)
				{
					// The operand is truncated to int and cast to the enum, so a value such as 1.7
					// becomes join 1.
					graphicsState.Peek().LineJoin = (PdfLineJoin)(int)doubleOperands[1];
					return;
				}

				if (op == PdfContentStreamOperatorType.SetLineCap_J)
				{
					graphicsState.Peek().LineCap = (PdfLineCap)(int)doubleOperands[1];
					return;
				}

				if (op == PdfContentStreamOperatorType.SetDashPattern_d)
				{
					PdfGraphicsState graphicsState = this.graphicsState.Peek();
					graphicsState.DashPhase = doubleOperands[1];
					// Phase comes from the numeric operand and the dash lengths from the array
					// operand, converted by EditorContext.AttachDevice.
					graphicsState.DashPattern = EditorContext.AttachDevice(objectOperands[0] as PdfCosArray);
					return;
				}

				//Drawing
				if (op == PdfContentStreamOperatorType.StrokePath_S)
				{
					// Hidden content still resets the path, which also drops the pending clip;
					// only the drawing is skipped.
					if (m_isOptionalContentVisible)
					{
						m_strokePath.Invoke(m_currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, false);
						if (m_lastTopMostPath != null)
						{
							m_clipPath.Invoke(m_lastTopMostPath, graphicsState.Peek() as PdfRenderingGraphicsState, pathMode, false);
							m_lastTopMostPath = null;
						}
					}
					ExtractXmlFile();
					return;
				}

				if (op == PdfContentStreamOperatorType.CloseStrokePath_s)
				{
					// The closing variants call TestPage before painting, so the closing segment
					// is part of what gets stroked or filled.
					if (m_isOptionalContentVisible)
					{
						m_currentPath.TestPage();
						m_strokePath.Invoke(m_currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, false);
						if (m_lastTopMostPath != null)
						{
							m_clipPath.Invoke(m_lastTopMostPath, graphicsState.Peek() as PdfRenderingGraphicsState, pathMode, false);
							m_lastTopMostPath = null;
						}
					}
					ExtractXmlFile();
					return;
				}

				// Every painting branch keeps the same order: paint the path, then apply the
				// pending clip, then reset. The clip handler therefore gets the path before
				// JoinToolbar touches it, and the clip limits only later drawing.
				if (op == PdfContentStreamOperatorType.FillPathNonZeroWinding_F || op == PdfContentStreamOperatorType.FillPathNonZeroWinding_f)
				{
					if (m_isOptionalContentVisible)
					{
						m_fillPath.Invoke(m_currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, MivaFen.Graphics.PdfFillMode.NonZero, false);
						if (m_lastTopMostPath != null)
						{
							m_clipPath.Invoke(m_lastTopMostPath, graphicsState.Peek() as PdfRenderingGraphicsState, pathMode, false);
							m_lastTopMostPath = null;
						}
					}
					ExtractXmlFile();
					return;
				}

				if (op == PdfContentStreamOperatorType.FillPathEvenOdd_f_Star)
				{
					if (m_isOptionalContentVisible)
					{
						m_fillPath.Invoke(m_currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, MivaFen.Graphics.PdfFillMode.EvenOdd, false);
						if (m_lastTopMostPath != null)
						{
							m_clipPath.Invoke(m_lastTopMostPath, graphicsState.Peek() as PdfRenderingGraphicsState, pathMode, false);
							m_lastTopMostPath = null;
						}
					}
					ExtractXmlFile();
					return;
				}

				// b and b* close the path and then fill and stroke it. B and B* do the same
				// without closing.
				if (op == PdfContentStreamOperatorType.CloseFillStrokePath_b)
				{
					if (m_isOptionalContentVisible)
					{
						m_currentPath.TestPage();
						m_fillStrokePath.Invoke(m_currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, MivaFen.Graphics.PdfFillMode.NonZero, false);
						if (m_lastTopMostPath != null)
						{
							m_clipPath.Invoke(m_lastTopMostPath, graphicsState.Peek() as PdfRenderingGraphicsState, pathMode, false);
							m_lastTopMostPath = null;
						}
					}
					ExtractXmlFile();
					return;
				}

				if (op == PdfContentStreamOperatorType.CloseFillStrokePathEvenOdd_b_Star)
				{
					if (m_isOptionalContentVisible)
					{
						m_currentPath.TestPage();
						m_fillStrokePath.Invoke(m_currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, MivaFen.Graphics.PdfFillMode.EvenOdd, false);
						if (m_lastTopMostPath != null)
						{
							m_clipPath.Invoke(m_lastTopMostPath, graphicsState.Peek() as PdfRenderingGraphicsState, pathMode, false);
							m_lastTopMostPath = null;
						}
					}
					ExtractXmlFile();
					return;
				}

				if (op == PdfContentStreamOperatorType.FillStrokePath_B)
				{
					if (m_isOptionalContentVisible)
					{
						m_fillStrokePath.Invoke(m_currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, MivaFen.Graphics.PdfFillMode.NonZero, false);
						if (m_lastTopMostPath != null)
						{
							m_clipPath.Invoke(m_lastTopMostPath, graphicsState.Peek() as PdfRenderingGraphicsState, pathMode, false);
							m_lastTopMostPath = null;
						}
					}
					ExtractXmlFile();
					return;
				}

				if (op == PdfContentStreamOperatorType.FillStrokePathEvenOdd_B_Star)
				{
					if (m_isOptionalContentVisible)
					{
						m_fillStrokePath.Invoke(m_currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, MivaFen.Graphics.PdfFillMode.EvenOdd, false);
						if (m_lastTopMostPath != null)
						{
							m_clipPath.Invoke(m_lastTopMostPath, graphicsState.Peek() as PdfRenderingGraphicsState, pathMode, false);
							m_lastTopMostPath = null;
						}
					}
					ExtractXmlFile();
					return;
				}

				// W does not clip right away. It marks the current path as the pending clip for
				// the next painting operator or n.
				if (op == PdfContentStreamOperatorType.ModifyClippingPathNonZeroWinding_W)
				{
					// When the path holds exactly two points and the operator at OperatorsStart is
					// 0, the request is ignored and any earlier pending clip is kept.
					if (m_currentPath.PointsCount == 2)
					{
						if (m_currentPath.Operators[m_currentPath.OperatorsStart] == 0)
						{
							return;
						}
					}
					m_lastTopMostPath = m_currentPath;
					pathMode = MivaFen.Graphics.PdfFillMode.NonZero;
					return;
				}

				if (op == PdfContentStreamOperatorType.ModifyClippingPathEvenOdd_W_Star)
				{
					if (m_currentPath.PointsCount == 2)
					{
						if (m_currentPath.Operators[m_currentPath.OperatorsStart] == 0)
						{
							return;
						}
					}
					m_lastTopMostPath = m_currentPath;
					pathMode = MivaFen.Graphics.PdfFillMode.EvenOdd;
					return;
				}

				// Shading is resolved by resource name each time. The result goes to the shading
				// handler with the current state.
				if (op == PdfContentStreamOperatorType.PaintShadingPattern_Sh)
				{
					if (m_isOptionalContentVisible)
					{
						//Colorspace not important for shading operator.
						PdfCosName shadingName = objectOperands[0] as PdfCosName;
						GraphicShading shading = GenerateGraphicShading(graphicsState.Peek(), shadingName);
						m_shadingFill.Invoke(shading, graphicsState.Peek() as PdfRenderingGraphicsState);
					}
					return;
				}

				if (op == PdfContentStreamOperatorType.DrawObject_Do)
				{
					if (m_isOptionalContentVisible)
					{
						PdfCosName xObjectName = objectOperands[0] as PdfCosName;
						// The form-XObject branch below sets Parent on the stream, so the lookup
						// goes through the content container.
						PdfCosObject xObject = (context as PdfContentStreamContainer).GetXObjectResource(xObjectName);

						if (xObject != null)
						{
							PdfCosStream xobjectStream = xObject as PdfCosStream;
							// A resource that is not a stream is recorded under every mode except
							// ThrowExceptionForAnyErrors, which throws. Among the recording modes,
							// only IgnoreAllErrors then throws. The operator is skipped in every
							// case.
							if (xobjectStream == null)
							{
								switch (m_renderingErrorHandling)
								{

									case PdfRenderingErrorHandling.ThrowException:
									case PdfRenderingErrorHandling.IgnorePageContentErrors:
									case PdfRenderingErrorHandling.IgnoreAllErrors:
									case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
									case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:


										PdfRenderingError errorInvalidObject = new PdfRenderingError(_pageIndex, PdfRenderingErrorType.InvalidObjectType, "Resource '" + xObjectName.Value + "' is not a valid image or graphics object stream.");

										m_renderingErrors.Add(errorInvalidObject);

										if (m_renderingErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
										{
											throw new PdfInvalidDataException(errorInvalidObject.Message);
										}
										break;
									case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
										throw new PdfInvalidDataException("Resource '" + xObjectName.Value + "' is not a valid image or graphics object stream.");
								}
								return;
							}

							// A stream with no data is recorded the same way. There is no return
							// here, so the subtype check below still runs afterwards.
							if (xobjectStream.InternalStream == null || xobjectStream.InternalStream.Length == 0)
							{
								switch (m_renderingErrorHandling)
								{

									case PdfRenderingErrorHandling.ThrowException:
									case PdfRenderingErrorHandling.IgnorePageContentErrors:
									case PdfRenderingErrorHandling.IgnoreAllErrors:
									case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
									case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:

										PdfRenderingError errorInvalidObject = new PdfRenderingError(_pageIndex, PdfRenderingErrorType.MissingImageData, "Resource '" + xObjectName.Value + "' does not contain any data.");
										m_renderingErrors.Add(errorInvalidObject);

										if (m_renderingErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
										{
											throw new PdfInvalidDataException(errorInvalidObject.Message);
										}
										break;
									case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
										throw new PdfInvalidDataException("Resource '" + xObjectName.Value + "' does not contain any data.");
								}
							}

							// An XObject without a Subtype name is skipped silently. Subtypes
							// other than Image and Form are also ignored.
							PdfCosName subType = (xobjectStream as PdfCosDictionary)[PdfNames.Subtype] as PdfCosName;

							if (subType == null)
							{
								return;
							}

							if (subType.Value == "Image")
							{
								// Decoding is attempted with the instance's decoder context. An
								// image mask goes to m_drawImageMask and any other image to
								// m_drawImage.
								var image = PdfImageDecoder.Decode(xobjectStream, true, true, false, _imageDecoderContext);

								if (image != null)
								{
									if (image.ImageStream != null)
									{

										if (image.IsImageMask)
										{
											m_drawImageMask.Invoke(new GraphicImage(new ImageRenderingSurface(image, true)), graphicsState.Peek() as PdfRenderingGraphicsState);
											return;
										}
										else
										{
											m_drawImage.Invoke(new GraphicImage(new ImageRenderingSurface(image, false)), graphicsState.Peek() as PdfRenderingGraphicsState);
											return;
										}
									}
								}

								// This point is reached only when decoding returned null or
								// produced no ImageStream. Only IgnoreAllErrors and
								// ThrowExceptionForAnyErrors throw; the other modes record the
								// error and return.
								switch (m_renderingErrorHandling)
								{

									case PdfRenderingErrorHandling.ThrowException:
									case PdfRenderingErrorHandling.IgnorePageContentErrors:
									case PdfRenderingErrorHandling.IgnoreAllErrors:
									case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
									case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:

										PdfRenderingError errorInvalidObject = new PdfRenderingError(_pageIndex, PdfRenderingErrorType.MissingImageData, "Unable to decode resource '" + xObjectName.Value + "', resource data could not be interpreted properly.");
										m_renderingErrors.Add(errorInvalidObject);
										if (m_renderingErrorHandling != PdfRenderingErrorHandling.IgnoreAllErrors)
										{
											return;
										}
										else
										{
											throw new PdfInvalidDataException(errorInvalidObject.Message);
										}
									case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
										throw new PdfInvalidDataException("Unable to decode resource '" + xObjectName.Value + "', resource data could not be interpreted properly.");
								}
								return; //Skip remaining processing.
							}

							// The stream's Parent entry points at the current container only while
							// the form handler runs, so the form can be resolved against its
							// parent. It is cleared again afterwards.
							if (subType.Value == "Form")
							{
								(xobjectStream as PdfCosDictionary)[PdfNames.Parent] = (context as PdfContentStreamContainer).ContentStreamContainer;
								m_drawFormXObject.Invoke(xobjectStream, graphicsState.Peek() as PdfRenderingGraphicsState, false);
								(xobjectStream as PdfCosDictionary)[PdfNames.Parent] = null;
								return;
							}
							return;
						}

						// Reached when the XObject name is not in the resources. The error
						// handling matches the decode-failure case.
						switch (m_renderingErrorHandling)
						{
							case PdfRenderingErrorHandling.ThrowException:
							case PdfRenderingErrorHandling.IgnorePageContentErrors:
							case PdfRenderingErrorHandling.IgnoreAllErrors:
							case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
							case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:

								PdfRenderingError error = new PdfRenderingError(_pageIndex, PdfRenderingErrorType.MissingObject, "Resource '" + xObjectName.Value + "' is not found in page resource object collection: /Resources /XObject.");
								m_renderingErrors.Add(error);

								if (m_renderingErrorHandling != PdfRenderingErrorHandling.IgnoreAllErrors)
								{
									return;
								}
								else
								{
									throw new PdfInvalidDataException(error.Message);
								}
							case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
								throw new PdfInvalidDataException("Resource '" + xObjectName.Value + "' is not found in page resource object collection: /Resources /XObject.");
						}
					}
					return;
				}

				//Inline Data Object

				if (op == PdfContentStreamOperatorType.BeginInlineImage)
				{
					// The inline image is decoded before the visibility check, so hidden inline
					// images are still handled by HandleInlineImage.
					var image = base.HandleInlineImage(context as PdfContentStreamContainer, null, true, _imageDecoderContext);
					if (m_isOptionalContentVisible)
					{
						if (image != null)
						{
							if (image.ImageStream != null)
							{

								if (image.IsImageMask)
								{
									m_drawImageMask.Invoke(new GraphicImage(new ImageRenderingSurface(image, true)), graphicsState.Peek() as PdfRenderingGraphicsState);
									return;
								}
								else
								{
									m_drawImage.Invoke(new GraphicImage(new ImageRenderingSurface(image, false)), graphicsState.Peek() as PdfRenderingGraphicsState);
									return;
								}
							}
						}

						switch (m_renderingErrorHandling)
						{
							case PdfRenderingErrorHandling.ThrowException:
							case PdfRenderingErrorHandling.IgnorePageContentErrors:
							case PdfRenderingErrorHandling.IgnoreAllErrors:
							case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
							case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:

								PdfRenderingError error = new PdfRenderingError(_pageIndex, PdfRenderingErrorType.MissingImageData, "Unable to decode resource data in inline data object, resource data could not be interpreted properly.");
								m_renderingErrors.Add(error);
								if (m_renderingErrorHandling != PdfRenderingErrorHandling.IgnoreAllErrors)
								{
									return;
								}
								else
								{
									throw new PdfInvalidDataException(error.Message);
								}
							case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
								throw new PdfInvalidDataException("Unable to decode resource data in inline data object, resource data could not be interpreted properly.");
						}
					}
					return;
				}

				//Text

				if (op == PdfContentStreamOperatorType.BeginText)
				{
					// Each text object gets the next counter value in RegisterTreeNode. Tm and Tlm
					// are set to the same new matrix object, while AddDrive gets its own.
					PdfRenderingGraphicsState graphics = graphicsState.Peek() as PdfRenderingGraphicsState;
					m_graphicMarkedContentLevel++;
					graphics.RegisterTreeNode = m_graphicMarkedContentLevel;
					graphics.Tm = new PdfMatrix();
					graphics.Tlm = graphics.Tm;
					graphics.AddDrive = new PdfMatrix();
				}
				else if (op == PdfContentStreamOperatorType.EndText)
				{
					// A text clip collected in DeployDialog during the text object is applied at
					// ET with the NonZero rule. The flag passed is true, and the clip is then
					// cleared.
					var graphics = graphicsState.Peek() as PdfRenderingGraphicsState;
					if (graphics.DeployDialog != null)
					{
						m_clipPath.Invoke(graphics.DeployDialog, graphics, MivaFen.Graphics.PdfFillMode.NonZero, true);
						graphics.DeployDialog = null;
					}
				}
				else if (op == PdfContentStreamOperatorType.SetTextMatrix_Tm)
				{
					// Tm and Tlm share the new matrix object. AddDrive, the matrix that glyph
					// placement moves, starts as a separate copy.
					PdfMatrix textMatrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);

					PdfRenderingGraphicsState graphics = graphicsState.Peek() as PdfRenderingGraphicsState;
					graphics.Tm = textMatrix;
					graphics.Tlm = textMatrix;
					graphics.AddDrive = new PdfMatrix(textMatrix);
				}
				else if (op == PdfContentStreamOperatorType.SetTextRenderingMode_Tr)
				{
					graphicsState.Peek().TextRenderingMode = (PdfTextRenderingMode)(int)doubleOperands[1];
				}
				else if (op == PdfContentStreamOperatorType.SetHorizontalTextScaling_Tz)
				{
					// The percentage becomes a factor, so 100 gives 1.0 and 50 gives 0.5. Glyph
					// placement multiplies by it.
					graphicsState.Peek().HorizontalScaling = doubleOperands[1] / 100;
				}
				else if (op == PdfContentStreamOperatorType.SetTextRise_Ts)
				{
					graphicsState.Peek().TextRise = doubleOperands[1];
				}
				else if (op == PdfContentStreamOperatorType.SetCharacterSpacing_Tc)
				{
					graphicsState.Peek().CharacterSpacing = doubleOperands[1];
				}
				else if (op == PdfContentStreamOperatorType.SetWordSpacing_Tw)
				{
					graphicsState.Peek().WordSpacing = doubleOperands[1];
				}
				else if (op == PdfContentStreamOperatorType.SetTextLeading_Tl)
				{
					graphicsState.Peek().TextLeading = doubleOperands[1];
				}
				else if (op == PdfContentStreamOperatorType.MoveToNextLine_Td)
				{
					// Tlm is translated in place. Tm and AddDrive are then rebuilt as new copies
					// of it, which ends any sharing between Tm and Tlm that BT or Tm set up.
					PdfRenderingGraphicsState graphics = graphicsState.Peek() as PdfRenderingGraphicsState;
					graphics.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
					graphics.Tm = new PdfMatrix(graphics.Tlm);
					graphics.AddDrive = new PdfMatrix(graphics.Tlm);
				}
				else if (op == PdfContentStreamOperatorType.MoveToNextLine__TD)
				{
					PdfRenderingGraphicsState graphics = graphicsState.Peek() as PdfRenderingGraphicsState;
					// TD also sets the leading to minus ty. For example, "0 -14 TD" gives leading
					// 14, so a following T* moves down another 14.
					graphics.TextLeading = -doubleOperands[2];
					graphics.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
					graphics.Tm = new PdfMatrix(graphics.Tlm);
					graphics.AddDrive = new PdfMatrix(graphics.Tlm);
				}
				else if (op == PdfContentStreamOperatorType.MoveToNextLine_T_Star)
				{
					PdfRenderingGraphicsState graphics = graphicsState.Peek() as PdfRenderingGraphicsState;
					// T* moves down by the current leading from the start of the line, not from
					// the last glyph.
					graphics.Tlm.Translate(0, -graphics.TextLeading);
					graphics.Tm = new PdfMatrix(graphics.Tlm);
					graphics.AddDrive = new PdfMatrix(graphics.Tlm);
				}
				else if (op == PdfContentStreamOperatorType.SetTextFont_Tf)
				{
					PdfCosName fontName = objectOperands[0] as PdfCosName;
					double fontSize = doubleOperands[1];

					PdfRenderingGraphicsState graphics = graphicsState.Peek() as PdfRenderingGraphicsState;
					// RemoveConfig also stores the font dictionary in the state as a side effect.
					// If no font can be built, BatchBuildOptions becomes null and later show
					// operators draw nothing.
					graphics.BatchBuildOptions = RemoveConfig(graphics, fontName);
					graphics.FontSize = fontSize;
				}
				else if (op == PdfContentStreamOperatorType.ShowText_Tj || op == PdfContentStreamOperatorType.ShowTextArray_TJ)
				{

					// Tj and TJ share one path. AllocateDeployment works out whether the operand
					// is a single string or an array.
					if (m_isOptionalContentVisible)
					{
						AllocateDeployment(objectOperands[0]);
					}
				}
				else if (op == PdfContentStreamOperatorType.MoveToNextLineShowText_Apostrophe)
				{

					if (m_isOptionalContentVisible)
					{
						// The apostrophe operator does a T* and then shows the string. The
						// quotation operator below also sets word and character spacing first.
						// Both do all of this only while content is visible.
						PdfRenderingGraphicsState graphics = graphicsState.Peek() as PdfRenderingGraphicsState;
						graphics.Tlm.Translate(0, -graphics.TextLeading);
						graphics.Tm = new PdfMatrix(graphics.Tlm);
						graphics.AddDrive = new PdfMatrix(graphics.Tlm);

						AllocateDeployment(objectOperands[0]);
					}
				}
				else if (op == PdfContentStreamOperatorType.MoveWithSpacingShowText_Quotation)
				{

					if (m_isOptionalContentVisible)
					{
						PdfRenderingGraphicsState graphics = graphicsState.Peek() as PdfRenderingGraphicsState;
						graphics.WordSpacing = doubleOperands[1];
						graphics.CharacterSpacing = doubleOperands[2];
						graphics.Tlm.Translate(0, -graphics.TextLeading);
						graphics.Tm = new PdfMatrix(graphics.Tlm);
						graphics.AddDrive = new PdfMatrix(graphics.Tlm);

						AllocateDeployment(objectOperands[0]);
					}
				}
				else if (!Enum.IsDefined(typeof(PdfContentStreamOperatorType), op))
				{ //Unknown operator

					// Only operator codes outside the enum reach this error. A defined operator
					// without a branch is ignored. ThrowException and ThrowExceptionForAnyErrors
					// throw at once, and the ignore modes record the error; the two non-Continue
					// ones then throw.
					string errorString = "Unknown operator in page content data stream.";

					switch (m_renderingErrorHandling)
					{
						case PdfRenderingErrorHandling.ThrowException:
						case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
							{
								throw new PdfInvalidPageContentException(errorString);
							}

						case PdfRenderingErrorHandling.IgnorePageContentErrors:
						case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
						case PdfRenderingErrorHandling.IgnoreAllErrors:
						case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
							{
								PdfRenderingError renderingError = new PdfRenderingError(_pageIndex, PdfRenderingErrorType.InvalidPageContentToken, errorString);
								m_renderingErrors.Add(renderingError);

								if (m_renderingErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors ||
									m_renderingErrorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors)
								{
									throw new PdfInvalidPageContentException(errorString);
								}
							}
							break;
					}
				}
			}
		}

		/// <summary>
		/// Nothing is finished at the end of the stream. Pending clips, open marked content and
		/// unbalanced saves are left as they are.
		/// </summary>
		public override void HandleEndParsing()
		{
		}

		/// <summary>
		/// Applies an ExtGState resource to the given state. A missing dictionary changes nothing.
		/// Each numeric key uses the state's current value as its default, so absent keys leave
		/// that setting unchanged.
		/// </summary>
		private void OpenStream(PdfCosName dictionaryName, PdfGraphicsState GraphicsState)
		{
			PdfCosDictionary currentGraphicsStateDictionary = (context as PdfContentStreamContainer).GetGraphicsStateResource(dictionaryName);

			if (currentGraphicsStateDictionary != null)
			{
				//LineWidth
				GraphicsState.LineWidth = currentGraphicsStateDictionary.GetKeyValueAsNumber(PdfNames.LW, GraphicsState.LineWidth);

				//Line Cap
				GraphicsState.LineCap = (PdfLineCap)(int)currentGraphicsStateDictionary.GetKeyValueAsNumber(PdfNames.LC, (double)GraphicsState.LineCap);

				//Line Join
				GraphicsState.LineJoin = (PdfLineJoin)(int)currentGraphicsStateDictionary.GetKeyValueAsNumber(PdfNames.LJ, (double)GraphicsState.LineJoin);

				//Miter Limit
				GraphicsState.MiterLimit = currentGraphicsStateDictionary.GetKeyValueAsNumber(PdfNames.ML, GraphicsState.MiterLimit);

				//NonStroke Alpha
				GraphicsState.FillAlpha = currentGraphicsStateDictionary.GetKeyValueAsNumber(PdfNames.ca, GraphicsState.FillAlpha);

				//Stroke Alpha
				GraphicsState.StrokeAlpha = currentGraphicsStateDictionary.GetKeyValueAsNumber(PdfNames.CA, GraphicsState.StrokeAlpha);

				// An SMask dictionary builds a new soft mask and the name None clears it. Any
				// other name, or no SMask entry at all, keeps the current mask.
				PdfCosDictionary softMaskDictionary = currentGraphicsStateDictionary[PdfNames.SMask] as PdfCosDictionary;

				if (softMaskDictionary != null)
				{
					var softMask = GraphicSoftMask.ClearDockingPane(softMaskDictionary, _wrappingDepth);
					(GraphicsState as PdfRenderingGraphicsState).ClearRegistry = softMask;
				}
				else
				{
					//Soft mask could be a /None
					PdfCosName maskDictionaryName = currentGraphicsStateDictionary[PdfNames.SMask] as PdfCosName;

					if (maskDictionaryName != null)
					{
						if (maskDictionaryName.Value == "None")
						{
							(GraphicsState as PdfRenderingGraphicsState).ClearRegistry = null;
						}
					}
				}

				// The soft-mask handler fires for every applied dictionary, even when SMask was
				// absent.
				m_gsSoftMaskChanged.Invoke(GraphicsState as PdfRenderingGraphicsState);

				//Blend mode
				try
				{
					// The first character of the name is dropped before the case-insensitive
					// parse, so "/Multiply" becomes "Multiply". If parsing throws, the catch
					// leaves the blend mode unchanged and skips the blend handler.
					string blendMode = currentGraphicsStateDictionary.GetKeyValueAsString(PdfNames.BM, "Normal");

					if (blendMode == "/Compatible")
					{
						blendMode = "Normal";
					}

					GraphicsState.BlendMode = (PdfBlendMode)(Enum.Parse(typeof(PdfBlendMode), blendMode.Substring(1), true));

					m_gsBlendModeChanged.Invoke(GraphicsState as PdfRenderingGraphicsState);
				}
				catch
				{ //Invalid blend mode name, the blend mode is left unchanged.
				}
			}
		}

		/// <summary>
		/// Looks up the shading resource by name and builds it through the dictionary overload. An
		/// unknown name yields null.
		/// </summary>
		private GraphicShading GenerateGraphicShading(PdfGraphicsState graphicsState, PdfCosName shadingName)
		{
			var shadingDictionary = (context as PdfContentStreamContainer).GetShadingResource(shadingName);
			return GenerateGraphicShading(graphicsState, shadingDictionary);
		}

		/// <summary>
		/// Accepts either a shading dictionary or a pattern dictionary that wraps one. A dictionary
		/// with a PatternType key is treated as a pattern, and the shading is taken from its
		/// Shading entry.
		/// </summary>
		private GraphicShading GenerateGraphicShading(PdfGraphicsState graphicsState, PdfCosDictionary shadingDictionary)
		{
			GraphicShading shading = null;
			PdfMatrix patternMatrix = null;
			if (shadingDictionary != null)
			{
				if (shadingDictionary[PdfNames.PatternType] != null)
				{
					// The pattern's optional six-number Matrix is read before the code descends
					// into the Shading entry.
					PdfCosArray array = shadingDictionary[PdfNames.Matrix] as PdfCosArray;
					if (array != null)
					{
						double[] aArray = EditorContext.AttachDevice(array);
						patternMatrix = new PdfMatrix(aArray[0], aArray[1], aArray[2], aArray[3], aArray[4], aArray[5]);
					}
					shadingDictionary = shadingDictionary[PdfNames.Shading] as PdfCosDictionary;
				}

				if (shadingDictionary != null)
				{
					shading = GraphicShading.BatchBuildVector(shadingDictionary, _wrappingDepth);
				}
			}

			if (shading != null)
			{
				// A pattern matrix becomes both Matrix and CTM, the same object, and the current
				// CTM is ignored. Without one, Matrix is identity and CTM is a copy of the current
				// CTM, which is the case for the sh operator.
				if (patternMatrix != null)
				{
					shading.Matrix = patternMatrix;
					shading.CTM = patternMatrix;
				}
				else
				{
					shading.Matrix = new PdfMatrix();
					shading.CTM = new PdfMatrix(graphicsState.CTM);
				}
			}

			return shading;
		}

		/// <summary>
		/// Resolves a font resource into glyph settings. It stores the font dictionary in the
		/// state, then tries the page cache, then the document cache, and only then builds a new
		/// font. The result is null when no builder succeeds.
		/// </summary>
		private NetworkEventArgs RemoveConfig(PdfGraphicsState GraphicsState, PdfCosName fontName)
		{
			NetworkEventArgs glyphTextSettings = null;
			// The page cache key uses the resource name, so two names pointing at one font are
			// built separately unless the document cache finds them by object number.
			string fontHashKey = "Font." + fontName.Value;
			// Stays 0 when the font is missing or is not a PdfCosDictionaryContainer. A value of 0
			// skips both reading and writing the document cache.
			long fontDictionaryOriginalObjectNumber = 0;

			PdfCosDictionary fontDictionary = (context as PdfContentStreamContainer).GetFontResource(fontName);

			// A missing font is recorded under every mode except ThrowExceptionForAnyErrors, which
			// throws. Among the recording modes, only IgnoreAllErrors then throws. Otherwise a
			// substitute dictionary is built and rendering carries on with it.
			if (fontDictionary == null)
			{
				string errMessage = "Resource '" + fontName.Value + "' was not found in the page resource collection: /Resources /Font.";
				switch (m_renderingErrorHandling)
				{
					case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
						throw new PdfInvalidPageContentException(errMessage);

					case PdfRenderingErrorHandling.ThrowException:
					case PdfRenderingErrorHandling.IgnorePageContentErrors:
					case PdfRenderingErrorHandling.IgnoreAllErrors:
					case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
					case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
						PdfRenderingError error = new PdfRenderingError(_pageIndex, PdfRenderingErrorType.MissingObject, errMessage);
						m_renderingErrors.Add(error);

						if (m_renderingErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
						{
							throw new PdfInvalidPageContentException(errMessage);
						}
						break;
				}

				//From section 9.7.2. to 9.7.6, "A font resource must be a font dictionary whose Subtype value is one of the six standard types"

				fontDictionary = new PdfCosDictionaryContainer();
				// The substitute is a Type1 font using WinAnsiEncoding with BaseFont Arial. It
				// then goes through the same build path as a real font.
				fontDictionary[PdfNames.Type] = PdfNames.Font;
				fontDictionary[PdfNames.Subtype] = PdfNames.Type1;
				fontDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
				fontDictionary[PdfNames.BaseFont] = new PdfCosName("Arial");
			}
			else
			{
				PdfCosDictionaryContainer fontDictionaryContainer = fontDictionary as PdfCosDictionaryContainer;
				if (fontDictionaryContainer != null)
				{
					fontDictionaryOriginalObjectNumber = fontDictionaryContainer.OriginalObjectNumber;
				}
			}

			// The dictionary is stored even on a cache hit. RebuildActivator reads BaseFont from
			// it for each glyph.
			GraphicsState.FontDictionary = fontDictionary;

			//Try to get a cached font from page level cache.
			if (_cachedFonts.ContainsKey(fontHashKey))
			{
				glyphTextSettings = (NetworkEventArgs)_cachedFonts[fontHashKey];
			}
			else
			{
				//Try to get a cached font from document level cache.
				if (fontDictionaryOriginalObjectNumber != 0 && m_documentCachedFonts.ContainsKey(fontDictionaryOriginalObjectNumber))
				{
					glyphTextSettings = (NetworkEventArgs)m_documentCachedFonts[fontDictionaryOriginalObjectNumber];
				}
				else
				{
					// Fonts are dispatched on Subtype: Type0 goes to AttachDevice, Type3 to
					// SplitControl, and every other subtype to CheckClient.
					PdfCosName fontSubtypeName = fontDictionary[PdfNames.Subtype] as PdfCosName;
					PdfCosObject descendanFontArray = fontDictionary[PdfNames.DescendantFonts];
					PdfCosObject charProcsDictionary = fontDictionary[PdfNames.CharProcs];
					if (fontSubtypeName != null)
					{
						if (fontSubtypeName.Value == "Type0")
						{
							glyphTextSettings = FunctionSite.AttachDevice(fontDictionary, m_fontSubstitution);
						}
						else if (fontSubtypeName.Value == "Type1")
						{
							glyphTextSettings = FunctionSite.CheckClient(fontDictionary, m_fontSubstitution);
						}
						else if (fontSubtypeName.Value == "TrueType")
						{
							glyphTextSettings = FunctionSite.CheckClient(fontDictionary, m_fontSubstitution);
						}
						else if (fontSubtypeName.Value == "MMType1")
						{
							glyphTextSettings = FunctionSite.CheckClient(fontDictionary, m_fontSubstitution);
						}
						else if (fontSubtypeName.Value == "Type3")
						{
							glyphTextSettings = FunctionSite.SplitControl(fontDictionary);
						}
						else
						{
							glyphTextSettings = FunctionSite.CheckClient(fontDictionary, m_fontSubstitution);
						}
					}
					else if (charProcsDictionary != null)
					{
						glyphTextSettings = FunctionSite.SplitControl(fontDictionary);
					}
					else if (descendanFontArray != null)
					{
						glyphTextSettings = FunctionSite.AttachDevice(fontDictionary, m_fontSubstitution);
					}
					else
					{
						glyphTextSettings = FunctionSite.CheckClient(fontDictionary, m_fontSubstitution);
					}

					// Null results are not cached, so a font that failed to load is tried again at
					// the next Tf with that name.
					if (glyphTextSettings != null)
					{
						_cachedFonts[fontHashKey] = glyphTextSettings;

						if (fontDictionaryOriginalObjectNumber != 0)
						{
							m_documentCachedFonts[fontDictionaryOriginalObjectNumber] = glyphTextSettings;
						}
					}
				}
			}

			return glyphTextSettings;
		}

		/// <summary>
		/// Shows one text operand. It resets the state's glyph list, adds one entry per placed
		/// glyph, and then gives the whole list to m_drawGlyphs in a single call. Without a loaded
		/// font it returns before the list is reset or the handler runs.
		/// </summary>
		private void AllocateDeployment(PdfCosObject textContent)
		{
			PdfRenderingGraphicsState graphicState = graphicsState.Peek() as PdfRenderingGraphicsState;
			if (graphicState.BatchBuildOptions == null)
			{
				return;
			}

			graphicState.ShowNetwork = new List<GlyphDisplayContext>();

			// A TJ array may mix strings and numbers. Elements of any other type are skipped.
			if (textContent.Type == PdfCosObjectType.Array)
			{
				PdfCosArray manyReq = textContent as PdfCosArray;
				for (int i = 0; i < manyReq.Length; i++)
				{
					if (manyReq[i].Type == PdfCosObjectType.String)
					{
						BatchBuildPackage(graphicState, (PdfCosString)manyReq[i]);
					}
					else if (manyReq[i].Type == PdfCosObjectType.Number)
					{
						// A number n shifts the position by -n × size / 1000. For example, 250 at
						// size 12 gives -3, which moves three units back along the writing
						// direction, scaled by HorizontalScaling when CopyForm is true.
						TestToolbox(graphicState, -((PdfCosNumber)manyReq[i]).Value * graphicState.FontSize * 0.001);
					}
				}
			}
			else if (textContent.Type == PdfCosObjectType.String)
			{
				PdfCosString singleReq = textContent as PdfCosString;
				BatchBuildPackage(graphicState, singleReq);
			}

			//Accumulate
			m_drawGlyphs.Invoke(graphicState);
			// Called after the glyph handler because RebuildActivator hands m_currentPath to glyph
			// building.
			m_currentPath.FormatPackage();
		}

		/// <summary>
		/// Walks the string's bytes, decoding one character code at a time. Each code that maps to
		/// a glyph is placed, and word spacing is added for single-byte spaces.
		/// </summary>
		private void BatchBuildPackage(PdfRenderingGraphicsState GraphicsState, PdfCosString inputStringArray)
		{
			byte[] binaryValue = inputStringArray.BinaryValue;
			int i = 0;
			int charCode = 0;
			int textBytesUsed = 0;
			int glyphLocation = -1;

			while (i < binaryValue.Length)
			{
				// DeployToolbar decodes the code at offset i and reports through textBytesUsed how
				// many bytes it took. That count moves the loop forward.
				charCode = GraphicsState.BatchBuildOptions.OpenAssistant.DeployToolbar(binaryValue, i, out textBytesUsed);

				glyphLocation = GraphicsState.BatchBuildOptions.OpenAssistant.PublishProject(charCode);

				// A negative location means the code has no glyph. Nothing is placed, but word
				// spacing still applies if the code is a space.
				if (glyphLocation >= 0) //Inside glyph table
				{
					RebuildActivator(GraphicsState, glyphLocation);
				}

				// Only a one-byte code 32 gets word spacing, added after its glyph. A code 32
				// spread over two bytes gets none.
				if (charCode == 32 && textBytesUsed == 1) //Space
				{
					TestToolbox(GraphicsState, GraphicsState.WordSpacing);
				}

				i = i + textBytesUsed;
			}
		}

		/// <summary>
		/// Moves the placement matrix by tx. When CopyForm is true it moves along x scaled by
		/// HorizontalScaling; otherwise it moves along y unscaled.
		/// </summary>
		private void TestToolbox(PdfRenderingGraphicsState GraphicsState, double tx)
		{
			if (GraphicsState.BatchBuildOptions.CopyForm)
			{
				GraphicsState.AddDrive.Translate((tx) * GraphicsState.HorizontalScaling, 0);
			}
			else
			{
				GraphicsState.AddDrive.Translate(0, tx);
			}
		}

		/// <summary>
		/// Places one glyph at the current AddDrive position. It records its index and position in
		/// ShowNetwork, attaches a vector outline when one is built, and advances AddDrive for the
		/// next glyph.
		/// </summary>
		private void RebuildActivator(PdfRenderingGraphicsState GraphicsState, int charCode)
		{
			// Glyph-space scaling: size times horizontal scaling on x, size on y, and the text
			// rise as a y offset. For example, size 12, scaling 1 and rise 2 give (12, 0, 0, 12,
			// 0, 2).
			PdfMatrix ctm = new PdfMatrix(GraphicsState.FontSize * GraphicsState.HorizontalScaling, 0, 0, GraphicsState.FontSize, 0, GraphicsState.TextRise);
			int glyphIndex = GraphicsState.BatchBuildOptions.DeployRegistry(charCode);

			PdfMatrix horizontalMatrix = null;
			PdfMatrix ajustmentMatrix;
			GlyphDisplayContext glyphDisplayContext;

			//In vertical mode, the shapes of the glyphs move upward or downward as a unit.
			//The positioning will not be altered by character spacing or word spacing.
			if (!GraphicsState.BatchBuildOptions.CopyForm)
			{
				//Store a copy of horizontal position
				horizontalMatrix = new PdfMatrix(GraphicsState.AddDrive);

				// When CopyForm is false, the position is saved first and then shifted by buffer
				// entries 3 and 4 scaled by size/1000. For example, entry 3 = 500 at size 10 moves
				// x by -5.
				GraphicsState.BatchBuildOptions.ViewDrive(charCode, m_effectiveTextOperatorData);

				double yMovement = m_effectiveTextOperatorData[3] * 0.001;
				double xMovement = m_effectiveTextOperatorData[4] * 0.001;

				double adjustX = yMovement * GraphicsState.FontSize;
				double adjustY = xMovement * GraphicsState.FontSize;

				GraphicsState.AddDrive.Translate(-adjustX, -adjustY);
			}

			// The glyph's origin is the current AddDrive combined with the glyph-space matrix. TX
			// and TY of the result become the glyph position.
			ajustmentMatrix = new PdfMatrix(GraphicsState.AddDrive);
			ajustmentMatrix.Multiply(ctm);

			if (GraphicsState.ShowNetwork.Count == 0) //Offset the entire GlyphDrawingGroup instead of subsequent glyphs.
			{
				GraphicsState.UnregisterProcess = new PdfMatrix(ajustmentMatrix);
				GraphicsState.UnregisterProcess.TX = 0;
				GraphicsState.UnregisterProcess.TY = 0;
			}

			// Each placed glyph gets a context with its glyph index and computed position, added
			// in show order.
			glyphDisplayContext = new GlyphDisplayContext();
			glyphDisplayContext.GlyphIndex = glyphIndex;
			glyphDisplayContext.X = ajustmentMatrix.TX;
			glyphDisplayContext.Y = ajustmentMatrix.TY;
			GraphicsState.ShowNetwork.Add(glyphDisplayContext);

			// HideDatabase refills the scratch buffer. Entry 2 is taken as the glyph width for
			// outline building.
			bool isTextHorizontalMode = GraphicsState.BatchBuildOptions.HideDatabase(charCode, m_effectiveTextOperatorData);
			double glyphWidth = m_effectiveTextOperatorData[2];

			if (GraphicsState.BatchBuildOptions.ListEditor.AddMemory.ResolvePage != QueueEditor.address)
			{
				// A space with glyph index 0 gets no outline when OpenAssistant.TestPage is "Y". A
				// BaseFont of exactly "Courier" builds its outline with width 0.
				if (!((charCode == 32) && (glyphIndex == 0) && (GraphicsState.BatchBuildOptions.OpenAssistant.TestPage == "Y")))
				{
					if (GraphicsState.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "") == "Courier")
					{
						glyphWidth = 0;
					}

					// The shared path is prepared and passed to RegisterTeltanex. The returned
					// definition is attached as this glyph's VectorGlyph.
					m_currentPath.FormatPackage();
					MivaFen.Rendering.Core.Fonts.GlyphDefinition glyph = GraphicsState.BatchBuildOptions.ListEditor.AddMemory.RegisterTeltanex(glyphIndex, GraphicsState.BatchBuildOptions, glyphWidth, m_currentPath);
					glyphDisplayContext.VectorGlyph = glyph;
				}
			}


			//In horizontal mode, advance the horizontal position for the next glyph
			if (GraphicsState.BatchBuildOptions.CopyForm)
			{
				// When CopyForm is true the advance is (width × size / 1000 + character spacing) ×
				// horizontal scaling. For example, width 500, size 12, spacing 1 and scaling 1
				// give 7. Word spacing is added separately by BatchBuildPackage.
				double tx = (((m_effectiveTextOperatorData[2] * 0.001) * GraphicsState.FontSize) + GraphicsState.CharacterSpacing) * GraphicsState.HorizontalScaling;

				GraphicsState.AddDrive.Translate(tx, 0);

				return;
			}

			// When CopyForm is false the buffer is filled again from ViewDrive, and entry 2 gives
			// the advance: width × size / 1000 + character spacing. For example, 1000 at size 10
			// with no spacing gives 10.
			GraphicsState.BatchBuildOptions.ViewDrive(charCode, m_effectiveTextOperatorData);

			double ty = ((m_effectiveTextOperatorData[2] * 0.001) * GraphicsState.FontSize) + GraphicsState.CharacterSpacing;

			// The position saved before the shift is restored, so the shift from entries 3 and 4
			// affects only where this glyph is drawn, not where the next one starts.
			GraphicsState.AddDrive = horizontalMatrix;  //Restore before vertical adjustment
			GraphicsState.AddDrive.Translate(0, ty);

			return;
		}

		/// <summary>
		/// Decides whether an optional-content properties dictionary is visible. An OCG is checked
		/// directly. An OCMD combines the states of its groups according to its P policy. Anything
		/// else, or a null layerDefinitions, counts as visible.
		/// </summary>
		internal bool LoadCommand(PdfCosDictionary propertiesDictionary, PdfLayerRenderTarget layerRenderTarget)
		{
			bool isContentVisible = true;

			if (layerDefinitions != null)
			{
				string type = propertiesDictionary.GetKeyValueAsString(PdfNames.Type, "");

				if (type == "OCG")
				{
					isContentVisible = AttachActivity(propertiesDictionary, layerRenderTarget);
				}
				else if (type == "OCMD")
				{
					PdfCosArray oCGsArray = propertiesDictionary[PdfNames.OCGs] as PdfCosArray;

					// OCGs may hold one dictionary instead of an array. It is wrapped in a
					// single-element array so both forms share the evaluation loop.
					if (oCGsArray == null)
					{
						PdfCosDictionary oCGsDictionary = propertiesDictionary[PdfNames.OCGs] as PdfCosDictionary;

						if (oCGsDictionary != null)
						{
							oCGsArray = new PdfCosArray();
							oCGsArray.Add(oCGsDictionary);
						}
					}

					if (oCGsArray != null)
					{
						bool[] oCGs = new bool[oCGsArray.Length];

						for (int i = 0; i < oCGsArray.Length; i++)
						{
							oCGs[i] = AttachActivity(oCGsArray[i] as PdfCosDictionary, layerRenderTarget);
						}

						// The visibility policy defaults to AnyOn when P is absent. An empty list
						// gives AllOn true, AnyOn false, AnyOff false and AllOff true.
						string policy = propertiesDictionary.GetKeyValueAsString(PdfNames.P, "AnyOn");

						switch (policy)
						{
							case "AllOn":
								{
									isContentVisible = true;

									for (int i = 0; i < oCGs.Length; i++)
									{
										isContentVisible = isContentVisible && oCGs[i];
									}
								}
								break;
							case "AnyOn":
								{
									isContentVisible = false;

									for (int i = 0; i < oCGs.Length; i++)
									{
										isContentVisible = isContentVisible || oCGs[i];
									}
								}
								break;
							case "AnyOff":
								{
									isContentVisible = true;

									for (int i = 0; i < oCGs.Length; i++)
									{
										isContentVisible = isContentVisible && oCGs[i];
									}

									isContentVisible = !isContentVisible;
								}

								break;
							case "AllOff":
								{
									isContentVisible = false;

									for (int i = 0; i < oCGs.Length; i++)
									{
										isContentVisible = isContentVisible || oCGs[i];
									}

									isContentVisible = !isContentVisible;
								}
								break;
						}
					}
				}
			}

			return isContentVisible;
		}

		/// <summary>
		/// Works out whether a single group is visible. It starts from the group's custom ViewState
		/// entry, lets Usage/View override that, and then lets the Print or Export usage override
		/// it again for those targets.
		/// </summary>
		private bool AttachActivity(PdfCosDictionary optionalContentGroup, PdfLayerRenderTarget layerRenderTarget)
		{
			// With no target, every group counts as visible.
			if (layerRenderTarget == PdfLayerRenderTarget.None)
			{
				return true;
			}

			// Only the exact string "ON" starts the group as visible. Any other value, or none,
			// starts it hidden.
			bool isContentVisible = optionalContentGroup.GetKeyValueAsString(PdfCustomNames.ViewState, "") == "ON";

			PdfCosDictionary usageDictionary = optionalContentGroup[PdfNames.Usage] as PdfCosDictionary;

			if (usageDictionary != null)
			{

				PdfCosDictionary viewDictionary = usageDictionary[PdfNames.View] as PdfCosDictionary;
				if (viewDictionary != null)
				{
					// A View state of ON or OFF overrides the starting value. Other values leave
					// it unchanged.
					string viewState = viewDictionary.GetKeyValueAsString(PdfNames.ViewState, "");

					if (viewState == "ON")
					{
						isContentVisible = true;
					}
					else if (viewState == "OFF")
					{
						isContentVisible = false;
					}
				}

				// The target-specific entry is applied last, so it wins. For example, View OFF
				// with Print ON gives visible when the target is Print. For any other target only
				// View applies.
				switch (layerRenderTarget)
				{
					case PdfLayerRenderTarget.Print:

						PdfCosDictionary printDictionary = usageDictionary[PdfNames.Print] as PdfCosDictionary;

						if (printDictionary != null)
						{
							string printState = printDictionary.GetKeyValueAsString(PdfNames.PrintState, "");

							if (printState == "ON")
							{
								isContentVisible = true;
							}
							else if (printState == "OFF")
							{
								isContentVisible = false;
							}
						}

						break;

					case PdfLayerRenderTarget.Export:

						PdfCosDictionary exportDictionary = usageDictionary[PdfNames.Export] as PdfCosDictionary;

						if (exportDictionary != null)
						{
							string exportState = exportDictionary.GetKeyValueAsString(PdfNames.ExportState, "");

							if (exportState == "ON")
							{
								isContentVisible = true;
							}
							else if (exportState == "OFF")
							{
								isContentVisible = false;
							}
						}

						break;
				}
			}

			return isContentVisible;
		}
	}
}
