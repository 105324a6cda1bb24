/*
 * Interprets a parsed PDF page content stream operator by operator, keeping a stack of rendering
 * graphics states, a current path and a pending clip, and turns painting, image, shading and text
 * operators into calls on callback fields that the owner supplies. HandleOperator is the entry
 * point. Each operator either changes the top graphics state, extends the shared path, or hands
 * finished geometry, images, shadings or glyph lists to a callback. Marked content operators keep
 * a visibility stack for optional content, and the drawing flag it produces decides whether
 * anything is emitted. Fonts are resolved once and cached by resource name and by object number.
 * Errors follow the mode in generatorSet, which decides whether they throw, are recorded in the
 * shared error list, or both.
 */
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
using System;
using System.Collections.Generic;

namespace MivaFen.Render.Uwp
{
	internal partial class DeploymentStack : PdfContentParser
	{
		/// <summary>
		/// Value stored in every PdfRenderingError this parser records; it is passed in by the
		/// constructors and not changed here.
		/// </summary>
		private int timer;

		/// <summary>
		/// Pool of graphics states returned by Q, reused by FreeCommand so that repeated q/Q pairs
		/// do not allocate a new state each time.
		/// </summary>
		private Stack<PdfRenderingGraphicsState> nextContainer;

		/// <summary>
		/// Error list supplied by the caller; every recorded error is appended here, including
		/// those that are also thrown afterwards.
		/// </summary>
		private List<PdfRenderingError> valuesMap;

		private bool captionEnabled;

		/// <summary>
		/// Passed to the soft mask and shading builders whenever they are created from resources.
		/// </summary>
		private int containerID;

		/// <summary>
		/// Optional content properties; when null, GenerateDomain reports every group as visible.
		/// </summary>
		private PdfCosDictionary cancelMap;

		/// <summary>
		/// Layer target used to judge optional content; when it is All, the marked content
		/// operators do not touch the visibility stack at all.
		/// </summary>
		private PdfLayerRenderTarget windowLength;

		/// <summary>
		/// Visibility stack for marked content: each BDC or BMC pushes one entry and each EMC pops
		/// one, and the top entry is the effective visibility.
		/// </summary>
		private Stack<bool> keywordsList;

		/// <summary>
		/// Drawing flag: painting, shading, XObject, inline image and text show operators emit
		/// output only while it is true. It starts true and is only lowered by BDC.
		/// </summary>
		private bool childUserData;

		/// <summary>
		/// A ID of current parsing session
		/// </summary>
		private string rootQuery;

		/// <summary>
		/// Scratch buffer of 64 values that the font metric calls fill per glyph; only indices 2, 3
		/// and 4 are read back, as thousandths of text space.
		/// </summary>
		private double[] previousColor;

		/// <summary>
		/// Current path that all path construction operators append to; it is also passed to glyph
		/// building for vector glyphs.
		/// </summary>
		private ExtensibleGraphicPath firstQuery;

		/// <summary>
		/// Pending clip set by W or W*; it is handed to nextOutput after the next painting operator
		/// or n, and dropped by Q.
		/// </summary>
		private ExtensibleGraphicPath lastVariable;

		/// <summary>
		/// Fill rule of the pending clip: Nonzero after W, Evenodd after W*.
		/// </summary>
		private PdfFillMode childWindow;

		/// <summary>
		/// Clip depth counter, seeded from the parent state's ClipDepth by the second constructor
		/// and exposed through ShowConnection.
		/// </summary>
		private int uriList;

		/// <summary>
		/// Text object counter: BT increments it and stamps the new value into SearchClient on the
		/// current state.
		/// </summary>
		private int windowCollection;

		/// <summary>
		/// Decoder context passed to every image decode, both for image XObjects and inline images.
		/// </summary>
		protected PdfImageDecoderContext childValues;

		/// <summary>
		/// Error handling mode, IgnorePageContentErrors unless changed through ConnectToolbox.
		/// </summary>
		private PdfRenderingErrorHandling generatorSet;

		/// <summary>
		/// Font substitution settings passed to every font created by OrderControl, except for the
		/// Type3-style fonts.
		/// </summary>
		internal PdfFontSubstitution lockCache;

		/// <summary>
		/// The internal fields from here down are delegates that HandleOperator and its helpers
		/// invoke directly without a null check, so each one must be assigned before parsing
		/// reaches an operator that uses it.
		/// </summary>
		internal SolutionInfo rootNames;

		internal DialogTree activeValues;

		internal ServerConverter logCache;

		internal AspectTree nextOutput;

		internal BitmapEventArgs pathHeader;

		internal DomainLoader dataDisposed;

		internal DriveSerializer handler;

		internal DockingPane parentVersion;

		internal ReferenceLayout parentVariable;

		internal FormToken containerLength;

		internal FormToken activeLine;

		internal IconConverter variableList;

		internal ViewLoader uriSet;

		internal LineTree lastLog;

		/// <summary>
		/// Filled by code outside this file; nothing shown here reads or writes its entries.
		/// </summary>
		private Dictionary<string, PdfColorSpace> containerList;

		/// <summary>
		/// Font cache keyed by "F:" plus the font resource name, private to this parser instance.
		/// </summary>
		private Dictionary<string, object> lastVersion;

		/// <summary>
		/// Font cache keyed by the font dictionary's original object number; it is the dictionary
		/// passed to the constructor, so entries can be shared with whoever else holds it.
		/// </summary>
		private Dictionary<long, object> addressSet;

		/// <summary>
		/// Builds a parser whose state stack starts from a fresh rendering state, with the clip
		/// depth and text object counters at zero.
		/// </summary>
		internal DeploymentStack(Dictionary<long, object> timer, int nextContainer, List<PdfRenderingError> valuesMap, byte[] captionEnabled, ExtensibleGraphicPath containerID, PdfLayerRenderTarget cancelMap, PdfCosDictionary windowLength, bool keywordsList, int childUserData)
			: base(null, captionEnabled)
		{
			// Each parser instance receives its own session identifier.
			rootQuery = Guid.NewGuid().ToString();
			// The base parser has already pushed a plain graphics state; it is replaced by a
			// PdfRenderingGraphicsState because the operator handlers cast the top of the stack to
			// that type.
			PdfGraphicsState pdfGraphicsState = graphicsState.Pop();
			graphicsState.Push(new PdfRenderingGraphicsState());
			// A supplied path is taken over as the current path, with SaveConnection called on it
			// first; otherwise an empty path is created.
			if (containerID == null)
			{
				firstQuery = new ExtensibleGraphicPath();
			}
			else
			{
				firstQuery = containerID;
				firstQuery.SaveConnection();
			}
			containerList = new Dictionary<string, PdfColorSpace>();
			lastVersion = new Dictionary<string, object>();
			// The font cache by object number is kept by reference, not copied.
			addressSet = timer;
			// 64 slots are enough for the metric indices 2 to 4 read in CloneAssistant.
			previousColor = new double[64];
			uriList = 0;
			windowCollection = 0;
			generatorSet = PdfRenderingErrorHandling.IgnorePageContentErrors;
			this.timer = nextContainer;
			this.valuesMap = valuesMap;
			this.windowLength = cancelMap;
			this.cancelMap = windowLength;
			this.keywordsList = new Stack<bool>();
			this.childUserData = true;
			this.captionEnabled = keywordsList;
			this.nextContainer = new Stack<PdfRenderingGraphicsState>();
			this.containerID = childUserData;
		}

		/// <summary>
		/// Builds a parser whose first state is a copy of an existing rendering state, continuing
		/// that state's clip depth and text object counters.
		/// </summary>
		internal DeploymentStack(PdfRenderingGraphicsState timer, Dictionary<long, object> nextContainer, int valuesMap, List<PdfRenderingError> captionEnabled, byte[] containerID, ExtensibleGraphicPath cancelMap, PdfLayerRenderTarget windowLength, PdfCosDictionary keywordsList, bool childUserData, int rootQuery)
			: base(null, timer, containerID)
		{
			// The pool must exist before FreeCommand runs two lines below, because FreeCommand
			// reads its Count.
			this.nextContainer = new Stack<PdfRenderingGraphicsState>();
			this.rootQuery = Guid.NewGuid().ToString();
			PdfGraphicsState pdfGraphicsState = graphicsState.Pop();
			// The base's initial state is swapped for a copy of the given state, taken from the
			// pool or newly created and filled by UpdateFromGraphicsState.
			graphicsState.Push(FreeCommand(timer));
			if (cancelMap == null)
			{
				firstQuery = new ExtensibleGraphicPath();
			}
			else
			{
				firstQuery = cancelMap;
				firstQuery.SaveConnection();
			}
			containerList = new Dictionary<string, PdfColorSpace>();
			lastVersion = new Dictionary<string, object>();
			addressSet = nextContainer;
			previousColor = new double[64];
			// Continues numbering from the given state, so clip depth and text object IDs keep
			// counting instead of restarting at zero.
			uriList = timer.ClipDepth;
			windowCollection = timer.SearchClient;
			generatorSet = PdfRenderingErrorHandling.IgnorePageContentErrors;
			this.timer = valuesMap;
			this.valuesMap = captionEnabled;
			this.windowLength = windowLength;
			this.cancelMap = keywordsList;
			this.keywordsList = new Stack<bool>();
			this.childUserData = true;
			this.captionEnabled = childUserData;
			this.containerID = rootQuery;
		}

		/// <summary>
		/// Current clip depth counter.
		/// </summary>
		internal int ShowConnection
		{
			get
			{
				return uriList;
			}
			set
			{
				uriList = value;
			}
		}

		/// <summary>
		/// Last text object number handed out by BT.
		/// </summary>
		internal int AddToolbar
		{
			get
			{
				return windowCollection;
			}
			set
			{
				windowCollection = value;
			}
		}

		/// <summary>
		/// Image decoder context used for XObject and inline image decoding.
		/// </summary>
		internal PdfImageDecoderContext CloseDomain
		{
			get
			{
				return childValues;
			}
			set
			{
				childValues = value;
			}
		}

		/// <summary>
		/// Error handling mode read by every error branch of this parser.
		/// </summary>
		internal PdfRenderingErrorHandling ConnectToolbox
		{
			get
			{
				return generatorSet;
			}
			set
			{
				generatorSet = value;
			}
		}

		/// <summary>
		/// Returns a state that copies the given one, reusing a state that Q returned to the pool
		/// when there is one. A reused state is overwritten by UpdateFromGraphicsState, so nothing
		/// from its earlier use is meant to survive.
		/// </summary>
		private PdfRenderingGraphicsState FreeCommand(PdfRenderingGraphicsState timer)
		{
			PdfRenderingGraphicsState pdfRenderingGraphicsState;
			if (nextContainer.Count == 0)
			{
				pdfRenderingGraphicsState = new PdfRenderingGraphicsState();
			}
			else
			{
				pdfRenderingGraphicsState = nextContainer.Pop();
			}
			pdfRenderingGraphicsState.UpdateFromGraphicsState(timer);
			return pdfRenderingGraphicsState;
		}

		/// <summary>
		/// Ends the current path: any pending clip from W or W* goes to nextOutput with the current
		/// state and its fill rule and is cleared, then ShowDockingPane is called on the path,
		/// which every painting operator and n reach last.
		/// </summary>
		private void ReduceXmlFile()
		{
			if (lastVariable != null)
			{
				nextOutput(lastVariable, graphicsState.Peek() as PdfRenderingGraphicsState, childWindow, isEndPath: false);
				lastVariable = null;
			}
			firstQuery.ShowDockingPane();
		}

		/// <summary>
		/// Dispatches one content stream operator. Numeric operands are read from index 1 onward,
		/// so the first value of an operator such as w is doubleOperands[1]; object operands start
		/// at index 0.
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
		{
			// Operators whose operands fail the base class check are rejected before any state
			// changes.
			if (!base.IsValidOperator(op, doubleOperands, objectOperands))
			{
				string text = $"Invalid page content. Incorrect operator definition. Op: {op}; Double operands: {doubleOperands[0]}; Object operands: {objectOperands.Count}";
				// ThrowException and ThrowExceptionForAnyErrors throw at once, without recording
				// an error.
				if (generatorSet == PdfRenderingErrorHandling.ThrowException || generatorSet == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw new PdfInvalidPageContentException(text);
				}
				// Every other mode records the error first.
				PdfRenderingError pdfRenderingError = new PdfRenderingError(timer, PdfRenderingErrorType.InvalidPageContentOperator, text);
				valuesMap.Add(pdfRenderingError);
				// IgnorePageContentErrors and IgnoreAllErrors also throw after recording; only the
				// two AndContinue modes return and let parsing go on.
				if (generatorSet == PdfRenderingErrorHandling.IgnorePageContentErrors || generatorSet == PdfRenderingErrorHandling.IgnoreAllErrors)
				{
					throw new PdfInvalidPageContentException(pdfRenderingError.Message);
				}
				return;
			}
			// Marked content is only tracked for layer targets other than All; with All the
			// drawing flag stays as it is.
			if (op == PdfContentStreamOperatorType.BDC)
			{
				if (windowLength != PdfLayerRenderTarget.All)
				{
					bool value = true;
					// Only an optional content tag, /OC followed by a property name, is judged for
					// visibility; any other tag counts as visible.
					if (objectOperands.Count > 1 && objectOperands[0] is PdfCosName && (objectOperands[0] as PdfCosName).Value == "/OC" && objectOperands[1] is PdfCosName)
					{
						// The name is looked up among the property resources of the current
						// container; if it is not found the content stays visible.
						PdfCosDictionary propertyResource = (context as PdfContentStreamContainer).GetPropertyResource(objectOperands[1] as PdfCosName);
						if (propertyResource != null)
						{
							value = GenerateDomain(propertyResource, windowLength);
						}
					}
					// Each BDC ANDs its own visibility with the enclosing drawing flag and pushes
					// that result. Content nested inside a hidden group stays hidden
					// even if its own group is on.
					keywordsList.Push(value && childUserData);
					childUserData = (value && childUserData);
				}
			}
			else if (op == PdfContentStreamOperatorType.BMC)
			{
				if (windowLength != PdfLayerRenderTarget.All)
				{
					// BMC carries no optional content, so it repeats the enclosing visibility.
					// That keeps BMC and BDC balanced against EMC, which pops one entry for
					// either.
					bool value2 = (keywordsList.Count > 0) ? keywordsList.Peek() : true;
					keywordsList.Push(value2);
				}
			}
			else if (op == PdfContentStreamOperatorType.EMC && windowLength != PdfLayerRenderTarget.All)
			{
				// An unbalanced EMC with an empty stack does not throw; the flag then falls back
				// to true.
				if (keywordsList.Count > 0)
				{
					bool flag = keywordsList.Pop();
				}
				// The drawing flag is restored from the enclosing entry, or set to true when no
				// marked content remains open.
				childUserData = ((keywordsList.Count > 0) ? keywordsList.Peek() : true);
			}
			// Save pushes a copy of the current state, so later changes apply only to the copy
			// until the matching Q.
			if (op == PdfContentStreamOperatorType.q || op == PdfContentStreamOperatorType.qq)
			{
				PdfGraphicsState pdfGraphicsState = graphicsState.Peek();
				graphicsState.Push(FreeCommand(pdfGraphicsState as PdfRenderingGraphicsState));
				// The pathHeader callback sees the new top state after the push.
				pathHeader((graphicsState.Peek() as PdfRenderingGraphicsState));
			}
			else if (op == PdfContentStreamOperatorType.Q)
			{
				lastVariable = null;
				// The bottom state is never popped, so an extra Q leaves the stack as it is and is
				// treated as an error instead.
				if (graphicsState.Count > 1)
				{
					PdfGraphicsState item = graphicsState.Peek();
					PdfGraphicsState pdfGraphicsState2 = graphicsState.Pop();
					// The popped state goes back into the pool for FreeCommand to reuse.
					nextContainer.Push(item as PdfRenderingGraphicsState);
					PdfGraphicsState pdfGraphicsState3 = graphicsState.Peek();
					// The dataDisposed callback receives the state that is current again after the
					// restore.
					dataDisposed((pdfGraphicsState3 as PdfRenderingGraphicsState));
				}
				else
				{
					// Same error policy as for invalid operators: both Throw modes throw at once,
					// the two Ignore modes throw after recording, and only the AndContinue modes
					// continue.
					if (generatorSet == PdfRenderingErrorHandling.ThrowException || generatorSet == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					{
						throw new PdfInvalidPageContentException("Invalid page content. Too many restore graphics state operations");
					}
					PdfRenderingError pdfRenderingError2 = new PdfRenderingError(timer, PdfRenderingErrorType.TooManyGraphicsStateRestores, "Invalid page content. Too many restore graphics state operations");
					valuesMap.Add(pdfRenderingError2);
					if (generatorSet == PdfRenderingErrorHandling.IgnorePageContentErrors || generatorSet == PdfRenderingErrorHandling.IgnoreAllErrors)
					{
						throw new PdfInvalidPageContentException(pdfRenderingError2.Message);
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.gs)
			{
				// An ExtGState resource, looked up by name, is applied to the current state.
				PdfCosName keyResourceName = objectOperands[0] as PdfCosName;
				AttachDirectory(keyResourceName, graphicsState.Peek());
			}
			else if (op == PdfContentStreamOperatorType.CS)
			{
				// CS sets the stroke color space and cs the fill color space, each from a named
				// resource.
				PdfCosName keyResourceName2 = objectOperands[0] as PdfCosName;
				ChangeImage(keyResourceName2);
			}
			else if (op == PdfContentStreamOperatorType.cs)
			{
				PdfCosName keyResourceName3 = objectOperands[0] as PdfCosName;
				PrintMemory(keyResourceName3);
			}
			else if (op == PdfContentStreamOperatorType.SC)
			{
				// The component count of the current color space decides how many operands are
				// copied; for a DeviceRGB space, operands 1 to 3 become the stroke color.
				PdfGraphicsState pdfGraphicsState4 = graphicsState.Peek();
				double[] array = new double[pdfGraphicsState4.StrokeColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, array, 0, array.Length);
				pdfGraphicsState4.StrokeColor = array;
			}
			else if (op == PdfContentStreamOperatorType.SCN)
			{
				// Nothing changes when no stroke color space is set.
				PdfGraphicsState pdfGraphicsState5 = graphicsState.Peek();
				if (pdfGraphicsState5.StrokeColorSpace != null)
				{
					// For a pattern color space the last object operand names the pattern, and its
					// name is stored as the color space ID.
					if (pdfGraphicsState5.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
					{
						pdfGraphicsState5.StrokeColorSpaceID = objectOperands[0].ToString();
						PdfCosDictionary patternResource = (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
						if (patternResource != null)
						{
							// A missing PatternType reads as 0, which neither case handles, so
							// such a pattern is ignored.
							int keyValueAsNumber = (int)patternResource.GetKeyValueAsNumber(PdfNames.PatternType, 0.0);
							switch (keyValueAsNumber)
							{
								case 1:
									{
										// Tiling patterns with PaintType 2, the uncolored kind,
										// take their color from the operands; four values are
										// copied whatever the underlying space.
										if ((int)patternResource.GetKeyValueAsNumber(PdfNames.PaintType, 1.0) == 2)
										{
											double[] array2 = new double[4];
											Array.Copy(doubleOperands, 1, array2, 0, array2.Length);
											pdfGraphicsState5.StrokeColor = array2;
										}
										// The tiling pattern is handed to the uriSet callback;
										// true marks it as the stroke pattern, and the fill branch
										// passes false.
										uriSet(patternResource, pdfGraphicsState5 as PdfRenderingGraphicsState, value: true);
										break;
									}
								// A shading pattern is built as a GraphicPattern holding a shading
								// that ExtractDevice creates from the pattern dictionary,
								// including its Matrix.
								case 2:
									(pdfGraphicsState5 as PdfRenderingGraphicsState).StrokePattern = new GraphicPattern();
									(pdfGraphicsState5 as PdfRenderingGraphicsState).StrokePattern.Shading = ExtractDevice(pdfGraphicsState5, patternResource);
									break;
							}
						}
					}
					else
					{
						// For a non-pattern space the operands are copied like SC.
						double[] array3 = new double[pdfGraphicsState5.StrokeColorSpace.ColorComponentCount];
						Array.Copy(doubleOperands, 1, array3, 0, array3.Length);
						pdfGraphicsState5.StrokeColor = array3;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.sc)
			{
				// Fill color for the current fill color space, copied the same way as SC.
				PdfGraphicsState pdfGraphicsState6 = graphicsState.Peek();
				double[] array4 = new double[pdfGraphicsState6.FillColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, array4, 0, array4.Length);
				pdfGraphicsState6.FillColor = array4;
			}
			else if (op == PdfContentStreamOperatorType.scn)
			{
				// Fill counterpart of SCN: same pattern and color handling, applied to the fill
				// side of the state.
				PdfGraphicsState pdfGraphicsState7 = graphicsState.Peek();
				if (pdfGraphicsState7.FillColorSpace != null)
				{
					if (pdfGraphicsState7.FillColorSpace.Type == PdfColorSpaceType.Pattern)
					{
						pdfGraphicsState7.FillColorSpaceID = objectOperands[0].ToString();
						PdfCosDictionary patternResource2 = (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
						if (patternResource2 != null)
						{
							int keyValueAsNumber2 = (int)patternResource2.GetKeyValueAsNumber(PdfNames.PatternType, 0.0);
							switch (keyValueAsNumber2)
							{
								case 1:
									{
										if ((int)patternResource2.GetKeyValueAsNumber(PdfNames.PaintType, 1.0) == 2)
										{
											double[] array5 = new double[4];
											Array.Copy(doubleOperands, 1, array5, 0, array5.Length);
											pdfGraphicsState7.FillColor = array5;
										}
										uriSet(patternResource2, pdfGraphicsState7 as PdfRenderingGraphicsState, value: false);
										break;
									}
								case 2:
									(pdfGraphicsState7 as PdfRenderingGraphicsState).FillPattern = new GraphicPattern();
									(pdfGraphicsState7 as PdfRenderingGraphicsState).FillPattern.Shading = ExtractDevice(pdfGraphicsState7, patternResource2);
									break;
							}
						}
					}
					else
					{
						double[] array6 = new double[pdfGraphicsState7.FillColorSpace.ColorComponentCount];
						Array.Copy(doubleOperands, 1, array6, 0, array6.Length);
						pdfGraphicsState7.FillColor = array6;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.RG)
			{
				// The device color operators first switch the color space to the matching device
				// space, so the component count read next is that space's count: 3 for RGB, 4 for
				// CMYK, 1 for gray.
				ChangeImage(PdfNames.DeviceRGB);
				PdfGraphicsState pdfGraphicsState8 = graphicsState.Peek();
				double[] array7 = new double[pdfGraphicsState8.StrokeColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, array7, 0, array7.Length);
				pdfGraphicsState8.StrokeColor = array7;
			}
			else if (op == PdfContentStreamOperatorType.rg)
			{
				PrintMemory(PdfNames.DeviceRGB);
				PdfGraphicsState pdfGraphicsState9 = graphicsState.Peek();
				double[] array8 = new double[pdfGraphicsState9.FillColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, array8, 0, array8.Length);
				pdfGraphicsState9.FillColor = array8;
			}
			else if (op == PdfContentStreamOperatorType.K)
			{
				ChangeImage(PdfNames.DeviceCMYK);
				PdfGraphicsState pdfGraphicsState10 = graphicsState.Peek();
				double[] array9 = new double[pdfGraphicsState10.StrokeColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, array9, 0, array9.Length);
				pdfGraphicsState10.StrokeColor = array9;
			}
			else if (op == PdfContentStreamOperatorType.k)
			{
				PrintMemory(PdfNames.DeviceCMYK);
				PdfGraphicsState pdfGraphicsState11 = graphicsState.Peek();
				double[] array10 = new double[pdfGraphicsState11.FillColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, array10, 0, array10.Length);
				pdfGraphicsState11.FillColor = array10;
			}
			else if (op == PdfContentStreamOperatorType.G)
			{
				ChangeImage(PdfNames.DeviceGray);
				PdfGraphicsState pdfGraphicsState12 = graphicsState.Peek();
				double[] array11 = new double[pdfGraphicsState12.StrokeColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, array11, 0, array11.Length);
				pdfGraphicsState12.StrokeColor = array11;
			}
			else if (op == PdfContentStreamOperatorType.g)
			{
				PrintMemory(PdfNames.DeviceGray);
				PdfGraphicsState pdfGraphicsState13 = graphicsState.Peek();
				double[] array12 = new double[pdfGraphicsState13.FillColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, array12, 0, array12.Length);
				pdfGraphicsState13.FillColor = array12;
			}
			else if (op == PdfContentStreamOperatorType.cm)
			{
				// The six operands form the matrix that is multiplied into the current CTM of the
				// top state.
				PdfMatrix obj = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
				graphicsState.Peek().CTM.Multiply(obj, false);
			}
			else if (op == PdfContentStreamOperatorType.m)
			{
				// m starts a new subpath and l adds a straight segment to the shared path.
				firstQuery.CheckIcon(doubleOperands[1], doubleOperands[2]);
			}
			else if (op == PdfContentStreamOperatorType.l)
			{
				firstQuery.FindBuilder(doubleOperands[1], doubleOperands[2]);
			}
			else if (op == PdfContentStreamOperatorType.re)
			{
				// A rectangle becomes a closed four-corner subpath; re 10 20 30 40 gives corners
				// (10,20), (40,20), (40,60) and (10,60).
				double x = doubleOperands[1];
				double y = doubleOperands[2];
				double width = doubleOperands[3];
				double height = doubleOperands[4];
				firstQuery.CheckIcon(x, y);
				firstQuery.FindBuilder(x + width, y);
				firstQuery.FindBuilder(x + width, y + height);
				firstQuery.FindBuilder(x, y + height);
				// Closes the rectangle the same way h does, then AttachNode is given the starting
				// corner.
				firstQuery.AllocateTreeNode();
				firstQuery.AttachNode(x, y);
			}
			else if (op == PdfContentStreamOperatorType.c)
			{
				// c takes both control points and the end point, v and y take four values each,
				// and each goes to its own path call.
				firstQuery.ConnectDirectory(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
			}
			else if (op == PdfContentStreamOperatorType.v)
			{
				firstQuery.LoadActivity(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
			}
			else if (op == PdfContentStreamOperatorType.y)
			{
				firstQuery.CheckMethod(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
			}
			else if (op == PdfContentStreamOperatorType.h)
			{
				// h closes the current subpath.
				firstQuery.AllocateTreeNode();
			}
			else if (op == PdfContentStreamOperatorType.n)
			{
				// n paints nothing but still applies a pending clip and ends the path, so a clip
				// path written as "W n" takes effect here.
				if (lastVariable != null)
				{
					nextOutput(lastVariable, graphicsState.Peek() as PdfRenderingGraphicsState, childWindow, isEndPath: false);
					lastVariable = null;
				}
				ReduceXmlFile();
			}
			else if (op == PdfContentStreamOperatorType.w)
			{
				// Line width, join and cap are written straight into the top state; join and cap
				// operands are truncated to integers before the enum cast.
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
				// The dash array comes from the first object operand and the phase from numeric
				// operand 1.
				PdfGraphicsState pdfGraphicsState14 = graphicsState.Peek();
				pdfGraphicsState14.DashPhase = doubleOperands[1];
				pdfGraphicsState14.DashPattern = TreeNodeInvoker.ResolveControl(objectOperands[0] as PdfCosArray);
			}
			else if (op == PdfContentStreamOperatorType.S)
			{
				// Painting operators emit only while drawing is on, but ReduceXmlFile runs either
				// way, so the path is always ended and a pending clip is always consumed.
				if (childUserData)
				{
					// The stroke goes out before the pending clip, so a clip set by W before S
					// applies only to what is drawn afterwards.
					rootNames(firstQuery, graphicsState.Peek() as PdfRenderingGraphicsState, isEndPath: false);
					if (lastVariable != null)
					{
						nextOutput(lastVariable, graphicsState.Peek() as PdfRenderingGraphicsState, childWindow, isEndPath: false);
						lastVariable = null;
					}
				}
				ReduceXmlFile();
			}
			else if (op == PdfContentStreamOperatorType.s)
			{
				if (childUserData)
				{
					// s closes the subpath, the same call h makes, before stroking.
					firstQuery.AllocateTreeNode();
					rootNames(firstQuery, graphicsState.Peek() as PdfRenderingGraphicsState, isEndPath: false);
					if (lastVariable != null)
					{
						nextOutput(lastVariable, graphicsState.Peek() as PdfRenderingGraphicsState, childWindow, isEndPath: false);
						lastVariable = null;
					}
				}
				ReduceXmlFile();
			}
			else if (op == PdfContentStreamOperatorType.f || op == PdfContentStreamOperatorType.F)
			{
				// f and F both fill with the nonzero winding rule.
				if (childUserData)
				{
					activeValues(firstQuery, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Nonzero, isEndPath: false);
					if (lastVariable != null)
					{
						nextOutput(lastVariable, graphicsState.Peek() as PdfRenderingGraphicsState, childWindow, isEndPath: false);
						lastVariable = null;
					}
				}
				ReduceXmlFile();
			}
			else if (op == PdfContentStreamOperatorType.f_Star)
			{
				if (childUserData)
				{
					// f* fills with the even-odd rule.
					activeValues(firstQuery, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Evenodd, isEndPath: false);
					if (lastVariable != null)
					{
						nextOutput(lastVariable, graphicsState.Peek() as PdfRenderingGraphicsState, childWindow, isEndPath: false);
						lastVariable = null;
					}
				}
				ReduceXmlFile();
			}
			else if (op == PdfContentStreamOperatorType.b)
			{
				if (childUserData)
				{
					// b closes the subpath, then fills with nonzero and strokes through logCache.
					firstQuery.AllocateTreeNode();
					logCache(firstQuery, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Nonzero, false);
					if (lastVariable != null)
					{
						nextOutput(lastVariable, graphicsState.Peek() as PdfRenderingGraphicsState, childWindow, isEndPath: false);
						lastVariable = null;
					}
				}
				ReduceXmlFile();
			}
			else if (op == PdfContentStreamOperatorType.b_Star)
			{
				if (childUserData)
				{
					// b* closes the subpath, then fills with even-odd and strokes.
					firstQuery.AllocateTreeNode();
					logCache(firstQuery, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Evenodd, false);
					if (lastVariable != null)
					{
						nextOutput(lastVariable, graphicsState.Peek() as PdfRenderingGraphicsState, childWindow, isEndPath: false);
						lastVariable = null;
					}
				}
				ReduceXmlFile();
			}
			else if (op == PdfContentStreamOperatorType.B)
			{
				if (childUserData)
				{
					// B fills with nonzero and strokes without closing.
					logCache(firstQuery, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Nonzero, false);
					if (lastVariable != null)
					{
						nextOutput(lastVariable, graphicsState.Peek() as PdfRenderingGraphicsState, childWindow, isEndPath: false);
						lastVariable = null;
					}
				}
				ReduceXmlFile();
			}
			else if (op == PdfContentStreamOperatorType.B_Star)
			{
				if (childUserData)
				{
					// B* fills with even-odd and strokes without closing.
					logCache(firstQuery, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Evenodd, false);
					if (lastVariable != null)
					{
						nextOutput(lastVariable, graphicsState.Peek() as PdfRenderingGraphicsState, childWindow, isEndPath: false);
						lastVariable = null;
					}
				}
				ReduceXmlFile();
			}
			else if (op == PdfContentStreamOperatorType.W)
			{
				// A path with exactly two points whose first recorded operator is 0 is not taken
				// as a clip, and the operator is dropped.
				if (firstQuery.PointsCount == 2 && firstQuery.Operators[firstQuery.OperatorsStart] == 0)
				{
					return;
				}
				// W only marks the current path as the pending clip; it is applied when the path
				// is ended by the next painting operator or n.
				lastVariable = firstQuery;
				childWindow = PdfFillMode.Nonzero;
			}
			else if (op == PdfContentStreamOperatorType.W_Star)
			{
				// Same test as W, with the even-odd rule kept for the pending clip.
				if (firstQuery.PointsCount == 2 && firstQuery.Operators[firstQuery.OperatorsStart] == 0)
				{
					return;
				}
				lastVariable = firstQuery;
				childWindow = PdfFillMode.Evenodd;
			}
			else if (op == PdfContentStreamOperatorType.sh)
			{
				// sh paints a named shading resource directly with the current state; the shading
				// takes the state's current CTM because no pattern matrix is involved.
				if (childUserData)
				{
					PdfCosName keyResourceName4 = objectOperands[0] as PdfCosName;
					GraphicShading drawing = ExtractDevice(graphicsState.Peek(), keyResourceName4);
					handler(drawing, graphicsState.Peek() as PdfRenderingGraphicsState);
				}
			}
			else if (op == PdfContentStreamOperatorType.Do)
			{
				// Hidden XObjects are skipped before their resource is even looked up.
				if (!childUserData)
				{
					return;
				}
				PdfCosName pdfCosName = objectOperands[0] as PdfCosName;
				// XObject problems follow one policy: ThrowExceptionForAnyErrors throws without
				// recording, every other mode records, and only IgnoreAllErrors also throws
				// afterwards.
				PdfCosObject xObjectResource = (context as PdfContentStreamContainer).GetXObjectResource(pdfCosName);
				if (xObjectResource != null)
				{
					PdfCosStream pdfCosStream = xObjectResource as PdfCosStream;
					if (pdfCosStream == null)
					{
						switch (generatorSet)
						{
							case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
								throw new PdfInvalidDataException("XObject " + pdfCosName.Value + " is not a stream object");
							case PdfRenderingErrorHandling.ThrowException:
							case PdfRenderingErrorHandling.IgnorePageContentErrors:
							case PdfRenderingErrorHandling.IgnoreAllErrors:
							case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
							case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
								{
									PdfRenderingError pdfRenderingError3 = new PdfRenderingError(timer, PdfRenderingErrorType.InvalidObjectType, "XObject " + pdfCosName.Value + " is not a stream object");
									valuesMap.Add(pdfRenderingError3);
									if (generatorSet == PdfRenderingErrorHandling.IgnoreAllErrors)
									{
										throw new PdfInvalidDataException(pdfRenderingError3.Message);
									}
									break;
								}
						}
					}
					else
					{
						// A stream with no data is recorded as missing image data, and processing
						// still goes on to the Subtype check.
						if (pdfCosStream.InternalStream == null || pdfCosStream.InternalStream.Length == 0L)
						{
							switch (generatorSet)
							{
								case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
									throw new PdfInvalidDataException("Missing data for XObject " + pdfCosName.Value);
								case PdfRenderingErrorHandling.ThrowException:
								case PdfRenderingErrorHandling.IgnorePageContentErrors:
								case PdfRenderingErrorHandling.IgnoreAllErrors:
								case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
								case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
									{
										PdfRenderingError pdfRenderingError2 = new PdfRenderingError(timer, PdfRenderingErrorType.MissingImageData, "Missing data for XObject " + pdfCosName.Value);
										valuesMap.Add(pdfRenderingError2);
										if (generatorSet == PdfRenderingErrorHandling.IgnoreAllErrors)
										{
											throw new PdfInvalidDataException(pdfRenderingError2.Message);
										}
										break;
									}
							}
						}
						// Only Subtype /Image and /Form are handled; an XObject with another or no
						// Subtype draws nothing and records no error.
						PdfCosName pdfCosName2 = pdfCosStream[PdfNames.Subtype] as PdfCosName;
						if (pdfCosName2 != null)
						{
							if (pdfCosName2.Value == "/Image")
							{
								// Image masks go to activeLine and ordinary images to
								// containerLength, each wrapped in an ImageRenderingSurface.
								PdfVisualImage pdfVisualImage = PdfImageDecoder.Decode(pdfCosStream, interpolate: true, transparent: true, blankMaskTransparent: false, childValues);
								if (pdfVisualImage != null && pdfVisualImage.ImageStream != null)
								{
									if (pdfVisualImage.IsImageMask)
									{
										activeLine(new GraphicImage(new ImageRenderingSurface(pdfVisualImage, imageMask: true)), graphicsState.Peek() as PdfRenderingGraphicsState);
									}
									else
									{
										containerLength(new GraphicImage(new ImageRenderingSurface(pdfVisualImage, imageMask: false)), graphicsState.Peek() as PdfRenderingGraphicsState);
									}
								}
								else
								{
									// A null decode result or one without an image stream counts
									// as undecodable data.
									switch (generatorSet)
									{
										case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
											throw new PdfInvalidDataException("Data for XObject " + pdfCosName.Value + " could not be decoded");
										case PdfRenderingErrorHandling.ThrowException:
										case PdfRenderingErrorHandling.IgnorePageContentErrors:
										case PdfRenderingErrorHandling.IgnoreAllErrors:
										case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
										case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
											{
												PdfRenderingError pdfRenderingError4 = new PdfRenderingError(timer, PdfRenderingErrorType.MissingImageData, "Data for XObject " + pdfCosName.Value + " could not be decoded");
												valuesMap.Add(pdfRenderingError4);
												if (generatorSet == PdfRenderingErrorHandling.IgnoreAllErrors)
												{
													throw new PdfInvalidDataException(pdfRenderingError4.Message);
												}
												break;
											}
									}
								}
							}
							else if (pdfCosName2.Value == "/Form")
							{
								// Parent points to the current content stream container only while
								// the variableList callback runs and is cleared afterwards.
								pdfCosStream[PdfNames.Parent] = (context as PdfContentStreamContainer).ContentStreamContainer;
								variableList(pdfCosStream, graphicsState.Peek() as PdfRenderingGraphicsState, false);
								pdfCosStream[PdfNames.Parent] = null;
							}
						}
					}
				}
				else
				{
					switch (generatorSet)
					{
						case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
							throw new PdfInvalidDataException("XObject " + pdfCosName.Value + " could not be found");
						case PdfRenderingErrorHandling.ThrowException:
						case PdfRenderingErrorHandling.IgnorePageContentErrors:
						case PdfRenderingErrorHandling.IgnoreAllErrors:
						case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
						case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
							{
								PdfRenderingError pdfRenderingError = new PdfRenderingError(timer, PdfRenderingErrorType.MissingObject, "XObject " + pdfCosName.Value + " could not be found");
								valuesMap.Add(pdfRenderingError);
								if (generatorSet == PdfRenderingErrorHandling.IgnoreAllErrors)
								{
									throw new PdfInvalidDataException(pdfRenderingError.Message);
								}
								break;
							}
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BI)
			{
				// The inline image is decoded before the visibility check, so it is read even when
				// drawing is off and then simply not emitted.
				PdfVisualImage pdfVisualImage2 = HandleInlineImage(context as PdfContentStreamContainer, null, true, childValues);
				if (!childUserData)
				{
					return;
				}
				if (pdfVisualImage2 != null && pdfVisualImage2.ImageStream != null)
				{
					if (pdfVisualImage2.IsImageMask)
					{
						activeLine(new GraphicImage(new ImageRenderingSurface(pdfVisualImage2, imageMask: true)), graphicsState.Peek() as PdfRenderingGraphicsState);
					}
					else
					{
						containerLength(new GraphicImage(new ImageRenderingSurface(pdfVisualImage2, imageMask: false)), graphicsState.Peek() as PdfRenderingGraphicsState);
					}
				}
				else
				{
					// Same policy as for XObjects: ThrowExceptionForAnyErrors throws at once,
					// other modes record, and IgnoreAllErrors throws after recording.
					switch (generatorSet)
					{
						case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
							throw new PdfInvalidDataException("Data for inline image could not be decoded");
						case PdfRenderingErrorHandling.ThrowException:
						case PdfRenderingErrorHandling.IgnorePageContentErrors:
						case PdfRenderingErrorHandling.IgnoreAllErrors:
						case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
						case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
							{
								PdfRenderingError pdfRenderingError5 = new PdfRenderingError(timer, PdfRenderingErrorType.MissingImageData, "Data for inline image could not be decoded");
								valuesMap.Add(pdfRenderingError5);
								if (generatorSet == PdfRenderingErrorHandling.IgnoreAllErrors)
								{
									throw new PdfInvalidDataException(pdfRenderingError5.Message);
								}
								break;
							}
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BT)
			{
				// Each BT gets the next text object number, and the text matrix, line matrix and
				// glyph position matrix all reset to identity.
				PdfRenderingGraphicsState pdfRenderingGraphicsState = graphicsState.Peek() as PdfRenderingGraphicsState;
				windowCollection++;
				pdfRenderingGraphicsState.SearchClient = windowCollection;
				pdfRenderingGraphicsState.Tm = new PdfMatrix();
				// At this point Tm and Tlm hold the same matrix object; Td later translates Tlm in
				// place and only then gives Tm its own copy.
				pdfRenderingGraphicsState.Tlm = pdfRenderingGraphicsState.Tm;
				pdfRenderingGraphicsState.CloseXmlFile = new PdfMatrix();
			}
			else if (op == PdfContentStreamOperatorType.ET)
			{
				// ET hands a path collected on the state in JoinSymbol to nextOutput as a clip,
				// with isEndPath set, and clears it.
				PdfRenderingGraphicsState pdfRenderingGraphicsState2 = graphicsState.Peek() as PdfRenderingGraphicsState;
				if (pdfRenderingGraphicsState2.JoinSymbol != null)
				{
					nextOutput(pdfRenderingGraphicsState2.JoinSymbol, pdfRenderingGraphicsState2, PdfFillMode.Nonzero, isEndPath: true);
					pdfRenderingGraphicsState2.JoinSymbol = null;
				}
			}
			else if (op == PdfContentStreamOperatorType.Tm)
			{
				// Tm and Tlm share the new matrix, while CloseXmlFile, the matrix that glyph
				// positioning moves as text is shown, gets its own copy so the other two stay put.
				PdfMatrix pdfMatrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
				PdfRenderingGraphicsState pdfRenderingGraphicsState3 = graphicsState.Peek() as PdfRenderingGraphicsState;
				pdfRenderingGraphicsState3.Tm = pdfMatrix;
				pdfRenderingGraphicsState3.Tlm = pdfMatrix;
				pdfRenderingGraphicsState3.CloseXmlFile = new PdfMatrix(pdfMatrix);
			}
			else if (op == PdfContentStreamOperatorType.Tr)
			{
				graphicsState.Peek().TextRenderingMode = (PdfTextRenderingMode)(int)doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.Tz)
			{
				// Tz is a percentage stored as a factor: Tz 100 gives 1.0 and Tz 50 gives 0.5.
				graphicsState.Peek().HorizontalScaling = doubleOperands[1] / 100.0;
			}
			else if (op == PdfContentStreamOperatorType.Ts)
			{
				graphicsState.Peek().TextRise = doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.Tc)
			{
				graphicsState.Peek().CharacterSpacing = doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.Tw)
			{
				graphicsState.Peek().WordSpacing = doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.TL)
			{
				graphicsState.Peek().TextLeading = doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.Td)
			{
				// Td moves the line matrix by (tx, ty) in place, then Tm and the glyph position
				// get separate copies of it.
				PdfRenderingGraphicsState pdfRenderingGraphicsState4 = graphicsState.Peek() as PdfRenderingGraphicsState;
				pdfRenderingGraphicsState4.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
				PdfRenderingGraphicsState pdfRenderingGraphicsState5 = pdfRenderingGraphicsState4;
				pdfRenderingGraphicsState5.Tm = new PdfMatrix(pdfRenderingGraphicsState5.Tlm);
				pdfRenderingGraphicsState4.CloseXmlFile = new PdfMatrix(pdfRenderingGraphicsState4.Tlm);
			}
			else if (op == PdfContentStreamOperatorType.TD)
			{
				PdfRenderingGraphicsState pdfRenderingGraphicsState6 = graphicsState.Peek() as PdfRenderingGraphicsState;
				// TD also sets the leading to minus ty, so TD 0 -14 sets a leading of 14 before
				// moving down 14 units.
				pdfRenderingGraphicsState6.TextLeading = 0.0 - doubleOperands[2];
				pdfRenderingGraphicsState6.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
				PdfRenderingGraphicsState pdfRenderingGraphicsState7 = pdfRenderingGraphicsState6;
				pdfRenderingGraphicsState7.Tm = new PdfMatrix(pdfRenderingGraphicsState7.Tlm);
				pdfRenderingGraphicsState6.CloseXmlFile = new PdfMatrix(pdfRenderingGraphicsState6.Tlm);
			}
			else if (op == PdfContentStreamOperatorType.T_Star)
			{
				// T* moves to the next line by minus the leading, the same move TD makes but with
				// the stored leading.
				PdfRenderingGraphicsState pdfRenderingGraphicsState8 = graphicsState.Peek() as PdfRenderingGraphicsState;
				pdfRenderingGraphicsState8.Tlm.Translate(0.0, 0.0 - pdfRenderingGraphicsState8.TextLeading);
				pdfRenderingGraphicsState8.Tm = new PdfMatrix(pdfRenderingGraphicsState8.Tlm);
				pdfRenderingGraphicsState8.CloseXmlFile = new PdfMatrix(pdfRenderingGraphicsState8.Tlm);
			}
			else if (op == PdfContentStreamOperatorType.Tf)
			{
				// Tf resolves the named font through the caches in OrderControl; the size operand
				// is stored separately and scales glyphs in CloneAssistant.
				PdfCosName keyResourceName5 = objectOperands[0] as PdfCosName;
				double sizeAbsolute = doubleOperands[1];
				PdfRenderingGraphicsState pdfRenderingGraphicsState9 = graphicsState.Peek() as PdfRenderingGraphicsState;
				pdfRenderingGraphicsState9.CopyTeltanex = OrderControl(pdfRenderingGraphicsState9, keyResourceName5);
				pdfRenderingGraphicsState9.FontSize = sizeAbsolute;
			}
			else if (op == PdfContentStreamOperatorType.Tj || op == PdfContentStreamOperatorType.TJ)
			{
				// Tj and TJ go to JoinAssembly, which handles both a single string and an array of
				// strings and spacing numbers.
				if (childUserData)
				{
					JoinAssembly(objectOperands[0]);
				}
			}
			else if (op == PdfContentStreamOperatorType.SingleQuote)
			{
				if (childUserData)
				{
					// The single quote moves to the next line like T* and then shows its string,
					// but only while drawing is on.
					PdfRenderingGraphicsState pdfRenderingGraphicsState10 = graphicsState.Peek() as PdfRenderingGraphicsState;
					pdfRenderingGraphicsState10.Tlm.Translate(0.0, 0.0 - pdfRenderingGraphicsState10.TextLeading);
					pdfRenderingGraphicsState10.Tm = new PdfMatrix(pdfRenderingGraphicsState10.Tlm);
					pdfRenderingGraphicsState10.CloseXmlFile = new PdfMatrix(pdfRenderingGraphicsState10.Tlm);
					JoinAssembly(objectOperands[0]);
				}
			}
			else if (op == PdfContentStreamOperatorType.DoubleQuote)
			{
				if (childUserData)
				{
					// The double quote sets word spacing from operand 1 and character spacing from
					// operand 2, moves to the next line and shows the string.
					PdfRenderingGraphicsState pdfRenderingGraphicsState11 = graphicsState.Peek() as PdfRenderingGraphicsState;
					pdfRenderingGraphicsState11.WordSpacing = doubleOperands[1];
					pdfRenderingGraphicsState11.CharacterSpacing = doubleOperands[2];
					pdfRenderingGraphicsState11.Tlm.Translate(0.0, 0.0 - pdfRenderingGraphicsState11.TextLeading);
					pdfRenderingGraphicsState11.Tm = new PdfMatrix(pdfRenderingGraphicsState11.Tlm);
					pdfRenderingGraphicsState11.CloseXmlFile = new PdfMatrix(pdfRenderingGraphicsState11.Tlm);
					JoinAssembly(objectOperands[0]);
				}
			}
			else
			{
				// Operators that the enum defines but this method does not handle are ignored
				// without error; only values outside the enum count as invalid tokens.
				if (Enum.IsDefined(typeof(PdfContentStreamOperatorType), op))
				{
					return;
				}
				string text2 = "Invalid token in page content stream";
				// Both Throw modes throw at once; every Ignore mode records, and IgnoreAllErrors
				// and IgnorePageContentErrors then throw as well.
				switch (generatorSet)
				{
					case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
					case PdfRenderingErrorHandling.ThrowException:
						throw new PdfInvalidPageContentException(text2);
					case PdfRenderingErrorHandling.IgnorePageContentErrors:
					case PdfRenderingErrorHandling.IgnoreAllErrors:
					case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
					case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
						{
							PdfRenderingError pdfRenderingError6 = new PdfRenderingError(timer, PdfRenderingErrorType.InvalidPageContentToken, text2);
							valuesMap.Add(pdfRenderingError6);
							if (generatorSet == PdfRenderingErrorHandling.IgnoreAllErrors || generatorSet == PdfRenderingErrorHandling.IgnorePageContentErrors)
							{
								throw new PdfInvalidPageContentException(text2);
							}
							break;
						}
				}
			}
		}

		/// <summary>
		/// Nothing is flushed at the end of parsing; any unpainted path, pending clip or open
		/// marked content is left as it is.
		/// </summary>
		public override void HandleEndParsing()
		{
		}

		/// <summary>
		/// Applies the named ExtGState resource to the given state. Each key that is missing keeps
		/// the state's current value as the default, so only the keys present change anything; a
		/// name that is not found changes nothing.
		/// </summary>
		private void AttachDirectory(PdfCosName timer, PdfGraphicsState nextContainer)
		{
			PdfCosDictionary graphicsStateResource = (context as PdfContentStreamContainer).GetGraphicsStateResource(timer);
			if (graphicsStateResource != null)
			{
				nextContainer.LineWidth = graphicsStateResource.GetKeyValueAsNumber(PdfNames.LW, nextContainer.LineWidth);
				nextContainer.LineCap = (PdfLineCap)(int)graphicsStateResource.GetKeyValueAsNumber(PdfNames.LC, (double)(int)nextContainer.LineCap);
				nextContainer.LineJoin = (PdfLineJoin)(int)graphicsStateResource.GetKeyValueAsNumber(PdfNames.LJ, (double)(int)nextContainer.LineJoin);
				nextContainer.MiterLimit = graphicsStateResource.GetKeyValueAsNumber(PdfNames.ML, nextContainer.MiterLimit);
				nextContainer.FillAlpha = graphicsStateResource.GetKeyValueAsNumber(PdfNames.ca, nextContainer.FillAlpha);
				nextContainer.StrokeAlpha = graphicsStateResource.GetKeyValueAsNumber(PdfNames.CA, nextContainer.StrokeAlpha);
				// A soft mask dictionary builds a new mask; the name /None clears it; any other
				// value leaves the current mask in place.
				PdfCosDictionary pdfCosDictionary = graphicsStateResource[PdfNames.SMask] as PdfCosDictionary;
				if (pdfCosDictionary != null)
				{
					(nextContainer as PdfRenderingGraphicsState).EnableLine = GraphicSoftMask.ReduceCommand(pdfCosDictionary, containerID);
				}
				else
				{
					PdfCosName pdfCosName = graphicsStateResource[PdfNames.SMask] as PdfCosName;
					if (pdfCosName != null && pdfCosName.Value == "/None")
					{
						(nextContainer as PdfRenderingGraphicsState).EnableLine = null;
					}
				}
				// parentVersion is told about the state after the line, alpha and mask updates and
				// before the blend mode is read.
				parentVersion((nextContainer as PdfRenderingGraphicsState));
				try
				{
					// The blend mode defaults to /Normal and /Compatible is treated as /Normal.
					// The leading slash is dropped before a case-insensitive parse, so "/Multiply"
					// becomes Multiply.
					string keyValueAsString = graphicsStateResource.GetKeyValueAsString(PdfNames.BM, "/Normal");
					if (keyValueAsString == "/Compatible")
					{
						keyValueAsString = "/Normal";
					}
					nextContainer.BlendMode = (PdfBlendMode)Enum.Parse(typeof (PdfBlendMode), keyValueAsString.Substring(1), ignoreCase: true);
					// A blend mode name that does not parse is swallowed by the empty catch, so
					// the previous blend mode stays and parentVariable is not called.
					parentVariable((nextContainer as PdfRenderingGraphicsState));
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Looks up a shading resource by name and builds it with the dictionary overload.
		/// </summary>
		private GraphicShading ExtractDevice(PdfGraphicsState timer, PdfCosName nextContainer)
		{
			PdfCosDictionary shadingResource = (context as PdfContentStreamContainer).GetShadingResource(nextContainer);
			return ExtractDevice(timer, shadingResource);
		}

		/// <summary>
		/// Builds a shading from either a shading dictionary or a pattern dictionary. It returns
		/// null when the dictionary is null, when a pattern has no Shading entry, or when the
		/// builder gives none.
		/// </summary>
		private GraphicShading ExtractDevice(PdfGraphicsState timer, PdfCosDictionary nextContainer)
		{
			GraphicShading graphicShading = null;
			PdfMatrix matrix = null;
			if (nextContainer != null)
			{
				// A PatternType key marks a pattern dictionary: its optional Matrix is read and
				// the work continues with its Shading entry.
				if (nextContainer[PdfNames.PatternType] != null)
				{
					PdfCosArray pdfCosArray = nextContainer[PdfNames.Matrix] as PdfCosArray;
					if (pdfCosArray != null)
					{
						double[] array = TreeNodeInvoker.ResolveControl(pdfCosArray);
						// Only the first six values of the Matrix array are used, as a, b, c, d, e
						// and f.
						matrix = new PdfMatrix(array[0], array[1], array[2], array[3], array[4], array[5]);
					}
					nextContainer = (nextContainer[PdfNames.Shading] as PdfCosDictionary);
				}
				if (nextContainer != null)
				{
					graphicShading = GraphicShading.SelectSymbol(nextContainer, containerID);
				}
			}
			if (graphicShading != null)
			{
				// A pattern matrix becomes both the shading matrix and its CTM; without one the
				// shading gets an identity matrix and a copy of the state's current CTM.
				if (matrix != null)
				{
					graphicShading.Matrix = matrix;
					graphicShading.CTM = matrix;
				}
				else
				{
					graphicShading.Matrix = new PdfMatrix();
					graphicShading.CTM = new PdfMatrix(timer.CTM);
				}
			}
			return graphicShading;
		}

		/// <summary>
		/// Resolves a font resource into a font object and sets the state's FontDictionary. The
		/// lookup goes by resource name, then by object number, and only then creates a new font. A
		/// font that cannot be found is reported by the error policy and replaced by a Type1
		/// Helvetica dictionary with WinAnsi encoding, so text can still be laid out.
		/// </summary>
		private EmulatorConverter OrderControl(PdfGraphicsState timer, PdfCosName nextContainer)
		{
			EmulatorConverter extensibleFont = null;
			string text = "F:" + nextContainer.Value;
			long objectNumber = 0L;
			PdfCosDictionary pdfCosDictionary = null;
			pdfCosDictionary = (context as PdfContentStreamContainer).GetFontResource(nextContainer);
			if (pdfCosDictionary == null)
			{
				string text2 = "Font " + nextContainer.Value + " cannot be found";
				// ThrowExceptionForAnyErrors throws; other modes record, and IgnoreAllErrors
				// throws after recording; otherwise the substitute dictionary is used.
				switch (generatorSet)
				{
					case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
						throw new PdfInvalidPageContentException(text2);
					case PdfRenderingErrorHandling.ThrowException:
					case PdfRenderingErrorHandling.IgnorePageContentErrors:
					case PdfRenderingErrorHandling.IgnoreAllErrors:
					case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
					case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
						{
							PdfRenderingError pdfRenderingError = new PdfRenderingError(this.timer, PdfRenderingErrorType.MissingObject, text2);
							valuesMap.Add(pdfRenderingError);
							if (generatorSet == PdfRenderingErrorHandling.IgnoreAllErrors)
							{
								throw new PdfInvalidPageContentException(text2);
							}
							break;
						}
				}
				pdfCosDictionary = new PdfCosDictionaryContainer();
				pdfCosDictionary[PdfNames.Type] = PdfNames.Font;
				pdfCosDictionary[PdfNames.Subtype] = PdfNames.Type1;
				pdfCosDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
				pdfCosDictionary[PdfNames.BaseFont] = new PdfCosName("/Helvetica");
			}
			else
			{
				// Only dictionaries that carry an original object number can use the shared cache;
				// otherwise objectNumber stays 0 and that cache is skipped.
				PdfCosDictionaryContainer pdfCosDictionaryContainer = pdfCosDictionary as PdfCosDictionaryContainer;
				if (pdfCosDictionaryContainer != null)
				{
					objectNumber = pdfCosDictionaryContainer.OriginalObjectNumber;
				}
			}
			timer.FontDictionary = pdfCosDictionary;
			// The name cache is checked first, so within this parser a resource name always maps
			// to the first font built for it.
			if (lastVersion.ContainsKey(text))
			{
				extensibleFont = (EmulatorConverter)lastVersion[text];
			}
			else if (objectNumber != 0L && addressSet.ContainsKey(objectNumber))
			{
				extensibleFont = (EmulatorConverter)addressSet[objectNumber];
			}
			else
			{
				// Creation is chosen by Subtype: Type0 uses ResolveControl, Type3 uses
				// ReduceCommand, and Type1, MMType1, TrueType and any other subtype use
				// DisableNode. Without a Subtype, CharProcs selects ReduceCommand, then
				// DescendantFonts selects ResolveControl, and otherwise DisableNode.
				PdfCosName pdfCosName = pdfCosDictionary[PdfNames.Subtype] as PdfCosName;
				PdfCosObject pdfCosObject = pdfCosDictionary[PdfNames.DescendantFonts];
				PdfCosObject pdfCosObject2 = pdfCosDictionary[PdfNames.CharProcs];
				if (pdfCosName != null)
				{
					if (pdfCosName.Value == "/Type0")
					{
						extensibleFont = ProjectEventArgs.ResolveControl(pdfCosDictionary, lockCache);
					}
					else if (pdfCosName.Value == "/Type1")
					{
						extensibleFont = ProjectEventArgs.DisableNode(pdfCosDictionary, lockCache);
					}
					else if (pdfCosName.Value == "/MMType1")
					{
						extensibleFont = ProjectEventArgs.DisableNode(pdfCosDictionary, lockCache);
					}
					else if (pdfCosName.Value == "/TrueType")
					{
						extensibleFont = ProjectEventArgs.DisableNode(pdfCosDictionary, lockCache);
					}
					else if (pdfCosName.Value == "/Type3")
					{
						extensibleFont = ProjectEventArgs.ReduceCommand(pdfCosDictionary);
					}
					else
					{
						extensibleFont = ProjectEventArgs.DisableNode(pdfCosDictionary, lockCache);
					}
				}
				else if (pdfCosObject2 != null)
				{
					extensibleFont = ProjectEventArgs.ReduceCommand(pdfCosDictionary);
				}
				else if (pdfCosObject != null)
				{
					extensibleFont = ProjectEventArgs.ResolveControl(pdfCosDictionary, lockCache);
				}
				else
				{
					extensibleFont = ProjectEventArgs.DisableNode(pdfCosDictionary, lockCache);
				}
				// A null result is not cached, so the next Tf with the same name tries to create
				// the font again.
				if (extensibleFont != null)
				{
					lastVersion[text] = extensibleFont;
					if (objectNumber != 0L)
					{
						addressSet[objectNumber] = extensibleFont;
					}
				}
			}
			return extensibleFont;
		}

		/// <summary>
		/// Lays out one text show operand into a fresh glyph list on the current state. Nothing
		/// happens if no font is set. Strings are laid out glyph by glyph. In arrays, numbers are
		/// spacing adjustments in thousandths of text space: 250 at font size 12 moves the position
		/// by -250 × 12 × 0.001 = -3 units, before horizontal scaling. Other element types are
		/// skipped.
		/// </summary>
		private void JoinAssembly(PdfCosObject timer)
		{
			PdfRenderingGraphicsState pdfRenderingGraphicsState = graphicsState.Peek() as PdfRenderingGraphicsState;
			if (pdfRenderingGraphicsState.CopyTeltanex != null)
			{
				pdfRenderingGraphicsState.LoadDockingPane = new List<GlyphDisplayContext>();
				if (timer.Type == PdfCosObjectType.Array)
				{
					PdfCosArray pdfCosArray = timer as PdfCosArray;
					int index = 0;
					while (index < pdfCosArray.Length)
					{
						if (pdfCosArray[index].Type == PdfCosObjectType.String)
						{
							EnablePackage(pdfRenderingGraphicsState, (PdfCosString)pdfCosArray[index]);
						}
						else if (pdfCosArray[index].Type == PdfCosObjectType.Number)
						{
							FindOptions(pdfRenderingGraphicsState, (0.0 - (pdfCosArray[index] as PdfCosNumber).Value) * pdfRenderingGraphicsState.FontSize * 0.001);
						}
						index++;
					}
				}
				else if (timer.Type == PdfCosObjectType.String)
				{
					PdfCosString textObject = timer as PdfCosString;
					EnablePackage(pdfRenderingGraphicsState, textObject);
				}
				// lastLog receives the state with the complete glyph list for this operand;
				// SaveConnection is then called on the shared path.
				lastLog(pdfRenderingGraphicsState);
				firstQuery.SaveConnection();
			}
		}

		/// <summary>
		/// Splits a string's bytes into character codes of variable length using the font's
		/// encoding. Each code that maps to a glyph code of 0 or more is laid out, and unmapped
		/// codes advance nothing. A single-byte code 32 adds word spacing, so "a b" with a one-byte
		/// encoding gives three glyphs plus one word spacing shift after the space.
		/// </summary>
		private void EnablePackage(PdfRenderingGraphicsState timer, PdfCosString nextContainer)
		{
			byte[] binaryValue = nextContainer.BinaryValue;
			int offset = 0;
			int charCode = 0;
			int byteCount = 0;
			int glyphCode = -1;
			while (offset < binaryValue.Length)
			{
				charCode = timer.CopyTeltanex.InsertBookmark.RemoveSymbol(binaryValue, offset, out byteCount);
				glyphCode = timer.CopyTeltanex.InsertBookmark.ShowWindow(charCode);
				if (glyphCode >= 0)
				{
					CloneAssistant(timer, glyphCode);
				}
				if (charCode == 32 && byteCount == 1)
				{
					FindOptions(timer, timer.WordSpacing);
				}
				// The encoding reports how many bytes each code used, which keeps the loop on code
				// boundaries for multi-byte encodings.
				offset += byteCount;
			}
		}

		/// <summary>
		/// Moves the glyph position by a distance in text space: along x, scaled by horizontal
		/// scaling, for horizontal fonts; along y, without scaling, for vertical fonts.
		/// </summary>
		private void FindOptions(PdfRenderingGraphicsState timer, double nextContainer)
		{
			double mX;
			double mY;
			if (timer.CopyTeltanex.CloseDatabase)
			{
				mX = nextContainer * timer.HorizontalScaling;
				mY = 0.0;
			}
			else
			{
				mX = 0.0;
				mY = nextContainer;
			}
			timer.CloseXmlFile.Translate(mX, mY);
		}

		/// <summary>
		/// Places one glyph at the current glyph position and advances that position. The glyph
		/// matrix scales by font size times horizontal scaling in x and font size in y, and lifts
		/// by the text rise. The glyph's position is the translation of that product, and its
		/// vector outline is built when allowed.
		/// </summary>
		private void CloneAssistant(PdfRenderingGraphicsState timer, int nextContainer)
		{
			PdfMatrix retargetOutput = new PdfMatrix(timer.FontSize * timer.HorizontalScaling, 0.0, 0.0, timer.FontSize, 0.0, timer.TextRise);
			int glyphIndex = timer.CopyTeltanex.ReduceSelection(nextContainer);
			PdfMatrix deviceMatrix = null;

			double fontOrder;
			// For vertical fonts the position is saved, then shifted by minus the glyph origin
			// from metrics 3 and 4; an origin of (500, 880) at size 10 shifts by (-5, -8.8).
			if (!timer.CopyTeltanex.CloseDatabase)
			{
				deviceMatrix = new PdfMatrix(timer.CloseXmlFile);
				timer.CopyTeltanex.FindCommand(nextContainer, previousColor);
				double originX = previousColor[3] * 0.001;
				double originY = previousColor[4] * 0.001;
				double offsetX = originX * timer.FontSize;
				double offsetY = originY * timer.FontSize;
				timer.CloseXmlFile.Translate(-offsetX, -offsetY);
			}

			PdfMatrix renderingCTM = new PdfMatrix(timer.CloseXmlFile);
			renderingCTM.Multiply(retargetOutput);
			// The first glyph of each show stores the rendering matrix with its translation
			// zeroed, giving the scale and rotation shared by the glyphs of that show.
			if (timer.LoadDockingPane.Count == 0)
			{
				timer.RegisterProject = new PdfMatrix(renderingCTM);
				timer.RegisterProject.TX = 0.0;
				timer.RegisterProject.TY = 0.0;
			}

			GlyphDisplayContext glyphDisplayContext = new GlyphDisplayContext();
			glyphDisplayContext.GlyphIndex = glyphIndex;
			glyphDisplayContext.X = renderingCTM.TX;
			glyphDisplayContext.Y = renderingCTM.TY;
			timer.LoadDockingPane.Add(glyphDisplayContext);

			// DetachDeployment refreshes the metrics buffer, whose index 2 is the advance width in
			// thousandths; its boolean result is not used here.
			bool isDifferentGlyph = timer.CopyTeltanex.DetachDeployment(nextContainer, previousColor);
			fontOrder = previousColor[2];
			// No outline is built when the font program's CloneAction equals
			// StubService.containerID, or for a WinAnsi space (code 32) that maps to glyph 0.
			if (!(timer.CopyTeltanex.FormatMemory.FreePane.CloneAction == StubService.containerID))
			{
				if (!(nextContainer == 32 && glyphIndex == 0 && timer.CopyTeltanex.InsertBookmark.AllocateTreeNode == "/WinAnsiEncoding"))
				{
					// A font whose BaseFont is /Symbol passes 0 as the width value to the outline
					// builder instead of the metric.
					if (timer.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "") == "/Symbol")
					{
						fontOrder = 0.0;
					}
					firstQuery.SaveConnection();
					GlyphDefinition glyphDefinition = timer.CopyTeltanex.FormatMemory.FreePane.BatchBuildCommand(glyphIndex, timer.CopyTeltanex, fontOrder, firstQuery);
					glyphDisplayContext.VectorGlyph = glyphDefinition;
				}
			}
			if (timer.CopyTeltanex.CloseDatabase)
			{
				// Horizontal advance is (width × 0.001 × size + character spacing) × horizontal
				// scaling; width 500 at size 10 with spacing 1 and scaling 1 moves 6 units right.
				double translateX = (previousColor[2] * 0.001 * timer.FontSize + timer.CharacterSpacing) * timer.HorizontalScaling;
				timer.CloseXmlFile.Translate(translateX, 0.0);
			}
			else
			{
				// Vertical fonts re-read the metrics, go back to the position saved before the
				// origin shift, and move along y by the width times size in thousandths plus
				// character spacing.
				timer.CopyTeltanex.FindCommand(nextContainer, previousColor);
				double translateY = previousColor[2] * 0.001 * timer.FontSize + timer.CharacterSpacing;
				timer.CloseXmlFile = deviceMatrix;
				timer.CloseXmlFile.Translate(0.0, translateY);
			}
		}

		/// <summary>
		/// Decides whether an optional content group or membership dictionary is visible for the
		/// given target. It is true when no properties are set, for any other Type, and for an
		/// unknown /P policy. For an OCMD each listed group is judged by ChangePartition and
		/// combined by /P, which defaults to /AnyOn. With groups [on, off]: AllOn gives false,
		/// AnyOn true, AllOff false and AnyOff true.
		/// </summary>
		internal bool GenerateDomain(PdfCosDictionary timer, PdfLayerRenderTarget nextContainer)
		{
			bool result = true;
			if (cancelMap != null)
			{
				string keyValueAsString = timer.GetKeyValueAsString(PdfNames.Type, "");
				if (keyValueAsString == "/OCG")
				{
					result = ChangePartition(timer, nextContainer);
				}
				else if (keyValueAsString == "/OCMD")
				{
					PdfCosArray pdfCosArray = timer[PdfNames.OCGs] as PdfCosArray;
					if (pdfCosArray == null)
					{
						// OCGs may be a single group dictionary; it is wrapped in a one-element
						// array so both forms share the loop.
						PdfCosDictionary pdfCosDictionary = timer[PdfNames.OCGs] as PdfCosDictionary;
						if (pdfCosDictionary != null)
						{
							pdfCosArray = new PdfCosArray();
							pdfCosArray.Add(pdfCosDictionary);
						}
					}
					if (pdfCosArray != null)
					{
						bool[] array = new bool[pdfCosArray.Length];
						for (int i = 0; i < pdfCosArray.Length; i++)
						{
							// An entry that is not a dictionary reaches ChangePartition as null.
							array[i] = ChangePartition(pdfCosArray[i] as PdfCosDictionary, nextContainer);
						}
						string keyValueAsString2 = timer.GetKeyValueAsString(PdfNames.P, "/AnyOn");
						if (!(keyValueAsString2 == "/AllOn"))
						{
							if (keyValueAsString2 == "/AnyOn")
							{
								result = false;
								for (int j = 0; j < array.Length; j++)
								{
									result |= array[j];
								}
							}
							else if (keyValueAsString2 == "/AllOff")
							{
								result = false;
								for (int k = 0; k < array.Length; k++)
								{
									result |= array[k];
								}
								// AllOff is the negation of "any on".
								result = !result;
							}
							else if (keyValueAsString2 == "/AnyOff")
							{
								result = true;
								for (int l = 0; l < array.Length; l++)
								{
									result &= array[l];
								}
								// AnyOff is the negation of "all on".
								result = !result;
							}
						}
						else
						{
							result = true;
							for (int m = 0; m < array.Length; m++)
							{
								result &= array[m];
							}
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Visibility of one group for a layer target. The All target always shows it. Otherwise
		/// the group's ViewState sets the base, Usage View can override it with /ON or /OFF, and
		/// for Print or Export targets the matching PrintState or ExportState overrides last. Any
		/// other value leaves the previous decision.
		/// </summary>
		private bool ChangePartition(PdfCosDictionary timer, PdfLayerRenderTarget nextContainer)
		{
			if (nextContainer == PdfLayerRenderTarget.All)
			{
				return true;
			}
			// The base state counts as on only when the group's ViewState is exactly /ON; missing
			// or other values count as off.
			bool flag = timer.GetKeyValueAsString(PdfCustomNames.ViewState, "") == "/ON";
			PdfCosDictionary pdfCosDictionary = timer[PdfNames.Usage] as PdfCosDictionary;
			if (pdfCosDictionary != null)
			{
				PdfCosDictionary pdfCosDictionary2 = pdfCosDictionary[PdfNames.View] as PdfCosDictionary;
				if (pdfCosDictionary2 != null)
				{
					string keyValueAsString = pdfCosDictionary2.GetKeyValueAsString(PdfNames.ViewState, "");
					if (keyValueAsString == "/ON")
					{
						flag = true;
					}
					else if (keyValueAsString == "/OFF")
					{
						flag = false;
					}
				}
				PdfCosDictionary pdfCosDictionary3 = null;
				// Targets other than Print and Export use only the view state.
				switch (nextContainer)
				{
					case PdfLayerRenderTarget.Print:
						{
							pdfCosDictionary3 = (pdfCosDictionary[PdfNames.Print] as PdfCosDictionary);
							if (pdfCosDictionary3 != null)
							{
								string keyValueAsString2 = pdfCosDictionary3.GetKeyValueAsString(PdfNames.PrintState, "");
								if (keyValueAsString2 == "/ON")
								{
									flag = true;
								}
								else if (keyValueAsString2 == "/OFF")
								{
									flag = false;
								}
							}
							break;
						}
					case PdfLayerRenderTarget.Export:
						{
							pdfCosDictionary3 = (pdfCosDictionary[PdfNames.Export] as PdfCosDictionary);
							if (pdfCosDictionary3 != null)
							{
								string keyValueAsString3 = pdfCosDictionary3.GetKeyValueAsString(PdfNames.ExportState, "");
								if (keyValueAsString3 == "/ON")
								{
									flag = true;
								}
								else if (keyValueAsString3 == "/OFF")
								{
									flag = false;
								}
							}
							break;
						}
				}
			}
			return flag;
		}
	}
}
