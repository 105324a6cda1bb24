/*
 * Interprets a PDF content stream one operator at a time. It keeps a stack of rendering graphics
 * states, builds the current path, and tracks optional-content visibility. Drawing work is handed
 * to callback delegates stored in internal fields. The base parser calls HandleOperator for each
 * operator. Path operators add to one shared path, and painting operators pass that path and the
 * top state to a callback and then reset it. A clip set by W or W* waits until the next painting
 * or n operator. Text operators update the text matrices, and ShowText, ShowString and ShowGlyph
 * walk the glyphs. Errors are added to a caller-supplied list or thrown, depending on the
 * error-handling mode, and fonts are cached per instance and in a dictionary the caller can share
 * between instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Rendering;
using MivaFen.Content;
using MivaFen.Imaging;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Graphics.Operators;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core.Fonts;


namespace SeldaZo
{

	internal partial class ProjectStack : PdfContentParser
	{
		/// <summary>
		/// Page index stamped on every PdfRenderingError this parser creates.
		/// </summary>
		private int activeCancel;
		/// <summary>
		/// Pool of graphics states popped by Q; RentGraphicsState reuses them so a q/Q pair doesn't
		/// allocate a new state each time.
		/// </summary>
		private Stack<PdfRenderingGraphicsState> optionsHandle;
		/// <summary>
		/// Error list owned by the caller; errors are only appended to it, never cleared here.
		/// </summary>
		private List<PdfRenderingError> handlerToken;
		private bool dataCount;
		/// <summary>
		/// Render option passed on to the soft mask and shading factories.
		/// </summary>
		private int managerDisposed;
		/// <summary>
		/// Optional content dictionary; when it is null, IncreaseOptions treats every
		/// marked-content sequence as visible.
		/// </summary>
		private PdfCosDictionary currentGenerator;
		/// <summary>
		/// Layer target; when it equals Default, BDC, BMC and EMC skip visibility tracking entirely
		/// and lineLength stays true.
		/// </summary>
		private PdfLayerRenderTarget rootKeywords;
		/// <summary>
		/// One visibility flag per open marked-content sequence, pushed by BDC/BMC and popped by
		/// EMC.
		/// </summary>
		private Stack<bool> uriInstance;
		/// <summary>
		/// Current visibility. Painting, shading, XObjects and text are drawn only while it is
		/// true, but state changes are still applied.
		/// </summary>
		private bool lineLength;
		/// <summary>
		/// A fresh GUID string created for each instance.
		/// </summary>
		private string parentFilter;
		/// <summary>
		/// Scratch buffer filled by the font metric calls ReduceContext and DisableComponent;
		/// ShowGlyph reads slots 2, 3 and 4 from it.
		/// </summary>
		private double[] propStoreHandle;
		/// <summary>
		/// The path being built. The same object is reused across painting operators and reset by
		/// ClearPath.
		/// </summary>
		private ExtensibleGraphicPath childUserData;
		/// <summary>
		/// Pending clip path set by W or W*. It points at the same object as childUserData, not a
		/// copy, and is consumed by the next painting or n operator.
		/// </summary>
		private ExtensibleGraphicPath childId;
		/// <summary>
		/// Fill rule recorded with the pending clip, Winding for W and Alternate for W*.
		/// </summary>
		private PdfFillMode colorMap;
		/// <summary>
		/// Clip depth, zero for a fresh parser or taken from the initial state.
		/// </summary>
		private int rootPath;
		/// <summary>
		/// Counter of text objects, raised by each BT and copied into the state's RegisterTreeNode.
		/// </summary>
		private int reasonAvailable;
		protected PdfImageDecoderContext uriSet;
		private PdfRenderingErrorHandling containerMap;
		internal PdfFontSubstitution propStoreToken;
		/// <summary>
		/// This field and the ones down to childManager are callbacks that HandleOperator and
		/// ShowText invoke without null checks, so each must be assigned before parsing starts.
		/// </summary>
		internal ProjectService reasonEnabled;
		internal CommandSettings rootData;
		internal ActivityTree nextLock;
		internal ActivatorInvoker lastOutput;
		internal FileOptions childOutput;
		internal FileDictionary messageCount;
		internal DriveHelper lastReason;
		internal DriveContext currentHandler;
		internal StreamFactory fontLength;
		internal DomainService wrapperAvailable;
		internal DomainService generatorInstance;
		internal ProjectConverter uriCollection;
		internal DirectoryTree valuesInstance;
		internal XmlFileInvoker childManager;
		private Dictionary<string, PdfColorSpace> previousLock;
		/// <summary>
		/// Per-instance font cache keyed by a fixed prefix plus the font resource name.
		/// </summary>
		private Dictionary<string, object> nextCaption;
		/// <summary>
		/// Font cache supplied by the caller and keyed by the font dictionary's object number, so
		/// parsers given the same dictionary can share loaded fonts.
		/// </summary>
		private Dictionary<long, object> namePosition;

		/// <summary>
		/// Starts from a default rendering state with clip depth and text-object counter at zero.
		/// </summary>
		internal ProjectStack(Dictionary<long, object> fontCache, int pageIndex, List<PdfRenderingError> errors, byte[] content, ExtensibleGraphicPath path, PdfLayerRenderTarget layerTarget, PdfCosDictionary optionalContent, bool renderFlag, int renderOption) : base((PdfContentStreamContainer)null, content)
		{

			parentFilter = System.Guid.NewGuid().ToString();

			// The base pushes its own state; it is replaced by a PdfRenderingGraphicsState because
			// HandleOperator casts the top of the stack to that type.
			graphicsState.Pop();
			graphicsState.Push(new PdfRenderingGraphicsState());

			if ((path == null))
			{
				childUserData = new ExtensibleGraphicPath();
			}
			else
			{
				childUserData = path;
				// A supplied path is reused, and UnregisterProcess is called on it before use, as
				// ShowText and ShowGlyph also do.
				childUserData.UnregisterProcess();
			}


			previousLock = new Dictionary<string, PdfColorSpace>();
			nextCaption = new Dictionary<string, object>();
			namePosition = fontCache;
			propStoreHandle = new double[64];
			rootPath = 0;
			reasonAvailable = 0;
			// Default error mode; callers can change it through PrintPath before parsing.
			containerMap = PdfRenderingErrorHandling.IgnorePageContentErrors;
			this.activeCancel = pageIndex;
			this.handlerToken = errors;
			this.rootKeywords = layerTarget;
			this.currentGenerator = optionalContent;
			this.uriInstance = new Stack<bool>();
			this.lineLength = true;
			this.dataCount = renderFlag;
			this.optionsHandle = new Stack<PdfRenderingGraphicsState>();
			this.managerDisposed = renderOption;
		}


		/// <summary>
		/// Starts from the given state and inherits its clip depth and text-object counter.
		/// </summary>
		internal ProjectStack(PdfRenderingGraphicsState initialState, Dictionary<long, object> fontCache, int pageIndex, List<PdfRenderingError> errors, byte[] content, ExtensibleGraphicPath path, PdfLayerRenderTarget layerTarget, PdfCosDictionary optionalContent, bool renderFlag, int renderOption)
			: base((PdfContentStreamContainer)null, initialState, content)
		{

			// The pool must exist before RentGraphicsState runs a few lines below, because that
			// method reads it.
			this.optionsHandle = new Stack<PdfRenderingGraphicsState>();
			this.parentFilter = System.Guid.NewGuid().ToString();

			graphicsState.Pop();
			// The top state is a rented copy filled from initialState, so later operators change
			// the copy and leave initialState as it was.
			graphicsState.Push(RentGraphicsState(initialState));

			if ((path == null))
			{
				childUserData = new ExtensibleGraphicPath();
			}
			else
			{
				childUserData = path;
				childUserData.UnregisterProcess();
			}

			previousLock = new Dictionary<string, PdfColorSpace>();
			nextCaption = new Dictionary<string, object>();
			namePosition = fontCache;
			propStoreHandle = new double[64];
			rootPath = initialState.ClipDepth;
			reasonAvailable = initialState.RegisterTreeNode;

			containerMap = PdfRenderingErrorHandling.IgnorePageContentErrors;
			this.activeCancel = pageIndex;
			this.handlerToken = errors;
			this.rootKeywords = layerTarget;
			this.currentGenerator = optionalContent;
			this.uriInstance = new Stack<bool>();
			this.lineLength = true;
			this.dataCount = renderFlag;
			this.managerDisposed = renderOption;
		}


		/// <summary>
		/// Exposes the clip depth held in rootPath.
		/// </summary>
		internal int ClearCommand {
			get { return rootPath; }
			set { rootPath = value; }
		}


		/// <summary>
		/// Exposes the text-object counter that BT raises.
		/// </summary>
		internal int UnregisterAssembly {
			get { return reasonAvailable; }
			set { reasonAvailable = value; }
		}

		/// <summary>
		/// Decoder context handed to image decoding for Do and BI.
		/// </summary>
		internal PdfImageDecoderContext CleanCommand {
			get { return uriSet; }
			set { uriSet = value; }
		}

		/// <summary>
		/// Error-handling mode read by every error branch in this class.
		/// </summary>
		internal PdfRenderingErrorHandling PrintPath {
			get { return containerMap; }
			set { containerMap = value; }
		}

		/// <summary>
		/// Takes a pooled state if one is free, otherwise allocates one. It then overwrites all of
		/// its contents from source with UpdateFromGraphicsState, so nothing left over from earlier
		/// use survives.
		/// </summary>
		PdfRenderingGraphicsState RentGraphicsState(PdfRenderingGraphicsState source)
		{
			PdfRenderingGraphicsState state;

			if (optionsHandle.Count == 0)
			{
				state = new PdfRenderingGraphicsState();
			}
			else
			{
				state = optionsHandle.Pop();
			}

			state.UpdateFromGraphicsState(source);
			return state;
		}

		/// <summary>
		/// Drops the pending clip and then resets the shared path with QuoteBuilder.
		/// </summary>
		void ClearPath()
		{
			childId = null;
			childUserData.QuoteBuilder();
		}

		/// <summary>
		/// Numeric operands are read from index 1 onward; index 0 is only placed in the
		/// invalid-operator message. Object operands start at index 0.
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{

			// An invalid operator is never executed. ThrowExceptionForAnyErrors and ThrowException
			// throw without recording. The other modes record the error first;
			// IgnorePageContentErrors and IgnoreAllErrors then throw with the same message, and
			// the two Continue modes return.
			if (!(IsValidOperator(op, doubleOperands, objectOperands)))
			{
				string message = string.Format(ProcessEditor.RebuildConfig(2199), op, doubleOperands[0], objectOperands.Count);
				if (containerMap == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors || containerMap == PdfRenderingErrorHandling.ThrowException)
				{
					throw new PdfInvalidPageContentException(message);
				}

				var error = new PdfRenderingError(activeCancel, PdfRenderingErrorType.InvalidPageContentOperator, message);
				handlerToken.Add(error);

				if (containerMap == PdfRenderingErrorHandling.IgnorePageContentErrors || containerMap == PdfRenderingErrorHandling.IgnoreAllErrors)
				{
					throw new PdfInvalidPageContentException(error.Message);
				}
			}
			else
			{
				// BDC starts out visible and computes its own visibility only when there are at
				// least two operands. The first must be a name equal to the RebuildConfig(2409)
				// string and the second a name found among the property resources.
				if ((op == PdfContentStreamOperatorType.BDC))
				{
					if ((rootKeywords != PdfLayerRenderTarget.Default))
					{
						bool visible = true;
						if ((objectOperands.Count > 1))
						{
							PdfCosName tag = objectOperands[0] as PdfCosName;
							if ((tag != null))
							{
								if ((tag.Value == ProcessEditor.RebuildConfig(2409)))
								{
									PdfCosName propertyName = objectOperands[1] as PdfCosName;
									if ((propertyName != null))
									{
										PdfCosDictionary properties = (context as PdfContentStreamContainer).GetPropertyResource(propertyName);
										if ((properties != null))
										{
											// IncreaseOptions decides visibility from the optional
											// content dictionary that the property resource names.
											visible = IncreaseOptions(properties, rootKeywords);
										}
									}
								}

							}
						}

						// Combined with the enclosing visibility, so content inside a hidden
						// sequence stays hidden. For example, a parent flag of false and a visible
						// child give false.
						lineLength = (visible && lineLength);
						uriInstance.Push(lineLength);

					}

				}
				else if ((op == PdfContentStreamOperatorType.BMC))
				{
					if ((rootKeywords != PdfLayerRenderTarget.Default))
					{
						// BMC has no properties of its own, so it inherits the enclosing flag;
						// pushing it keeps the stack balanced with the EMC that follows.
						bool parentVisible = (uriInstance.Count > 0) ? uriInstance.Peek() : true;
						uriInstance.Push(parentVisible);
					}

				}
				else if ((op == PdfContentStreamOperatorType.EMC))
				{
					if ((rootKeywords != PdfLayerRenderTarget.Default))
					{
						// A guarded pop, so an EMC with no open sequence does nothing here instead
						// of throwing.
						if ((uriInstance.Count > 0))
						{
							uriInstance.Pop();
						}

						// Visibility falls back to the enclosing sequence, or to true when no
						// sequence is left open.
						lineLength = (uriInstance.Count > 0) ? uriInstance.Peek() : true;
					}
				}


				if (op == PdfContentStreamOperatorType.q || op == PdfContentStreamOperatorType.qq)
				{
					// Save graphics state
					PdfGraphicsState current = graphicsState.Peek();
					// q pushes a copy of the current state taken from the pool, so changes after q
					// can be undone by Q.
					graphicsState.Push(RentGraphicsState(current as PdfRenderingGraphicsState));
					// childOutput is told about the newly pushed state.
					childOutput((PdfRenderingGraphicsState)(graphicsState.Peek()));

				}
				else if (op == PdfContentStreamOperatorType.Q)
				{
					// Restore graphics state
					childId = null;

					// The bottom state is never popped. A popped state goes back to the pool for
					// the next q, and messageCount receives the state that is now current.
					if (graphicsState.Count > 1)
					{
						PdfGraphicsState state = graphicsState.Peek();
						graphicsState.Pop();
						optionsHandle.Push(state as PdfRenderingGraphicsState);
						state = graphicsState.Peek();
						messageCount((PdfRenderingGraphicsState)state);
					}
					else
					{
						// An unbalanced Q is handled like an invalid operator: the Throw modes
						// throw, the others record TooManyGraphicsStateRestores, and the two
						// Ignore modes without Continue then throw.
						if (containerMap == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors || containerMap == PdfRenderingErrorHandling.ThrowException)
						{
							throw new PdfInvalidPageContentException(ProcessEditor.RebuildConfig(2416));
						}

						var error = new PdfRenderingError(activeCancel, PdfRenderingErrorType.TooManyGraphicsStateRestores, ProcessEditor.RebuildConfig(2416));
						handlerToken.Add(error);
						if (containerMap == PdfRenderingErrorHandling.IgnorePageContentErrors || containerMap == PdfRenderingErrorHandling.IgnoreAllErrors)
						{
							throw new PdfInvalidPageContentException(error.Message);
						}
					}


				}
				else if (op == PdfContentStreamOperatorType.gs)
				{
					// Modify paramets in graphics state using graphics state dictionary entries
					PdfCosName resourceName = objectOperands[0] as PdfCosName;
					// Applies the named ExtGState entries to the current state in place.
					ApplyGraphicsStateResource(resourceName, graphicsState.Peek());


				}
				else if (op == PdfContentStreamOperatorType.CS)
				{
					PdfCosName colorSpaceName = objectOperands[0] as PdfCosName;
					// TestFile sets the stroke color space, here and for RG, K and G; ViewOptions
					// does the same for the fill color space.
					TestFile(colorSpaceName);


				}
				else if (op == PdfContentStreamOperatorType.cs)
				{
					PdfCosName colorSpaceName = objectOperands[0] as PdfCosName;
					ViewOptions(colorSpaceName);

					// Set strock color
				}
				else if (op == PdfContentStreamOperatorType.SC)
				{
					PdfGraphicsState state = graphicsState.Peek();


					// Copies as many operands as the stroke color space has components, starting
					// at index 1. For DeviceRGB that is operands 1 to 3.
					double[] color = new double[((state.StrokeColorSpace.ColorComponentCount) - 1) + 1];
					Array.Copy(doubleOperands, 1, color, 0, color.Length);
					state.StrokeColor = color;

				}
				else if (op == PdfContentStreamOperatorType.SCN)
				{
					PdfGraphicsState state = graphicsState.Peek();
					// With no stroke color space set, SCN is ignored.
					if ((state.StrokeColorSpace != null))
					{
						if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
						{
							// In a Pattern space, the first object operand names the pattern, and
							// its text is stored as the space ID.
							state.StrokeColorSpaceID = objectOperands[0].ToString();

							PdfCosDictionary pattern = (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
							if ((pattern != null))
							{
								// PatternType 1 goes to valuesInstance, PatternType 2 becomes a
								// shading pattern, and any other type is ignored.
								int patternType = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);
								if ((patternType == 1))
								{
									if (((int)(pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1)) == 2))
									{
										// A pattern with PaintType 2 carries its color in the
										// operands, and four values are copied from index 1
										// onward.
										double[] color = new double[3 + 1];
										Array.Copy(doubleOperands, 1, color, 0, color.Length);
										state.StrokeColor = color;
									}

									// The boolean is true for stroke here and false in the scn
									// branch.
									valuesInstance(pattern, state as PdfRenderingGraphicsState, true, ancestors);
								}
								else if ((patternType == 2))
								{
									(state as PdfRenderingGraphicsState).StrokePattern = new GraphicPattern();
									(state as PdfRenderingGraphicsState).StrokePattern.Shading = CreateShading(state, pattern);
								}

							}
						}
						else
						{
							// Non-pattern spaces are handled the same as SC.
							double[] color = new double[((state.StrokeColorSpace.ColorComponentCount) - 1) + 1];
							Array.Copy(doubleOperands, 1, color, 0, color.Length);
							state.StrokeColor = color;
						}
					}

					// Set non-strock color
				}
				else if (op == PdfContentStreamOperatorType.sc)
				{
					PdfGraphicsState state = graphicsState.Peek();

					// Fill counterpart of SC, using the fill color space's component count.
					double[] color = new double[((state.FillColorSpace.ColorComponentCount) - 1) + 1];
					Array.Copy(doubleOperands, 1, color, 0, color.Length);
					state.FillColor = color;
				}
				else if (op == PdfContentStreamOperatorType.scn)
				{

					PdfGraphicsState state = graphicsState.Peek();
					if ((state.FillColorSpace != null))
					{
						if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
						{
							state.FillColorSpaceID = objectOperands[0].ToString();

							PdfCosDictionary pattern = (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
							if ((pattern != null))
							{
								int patternType = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);
								if ((patternType == 1))
								{
									if (((int)(pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1)) == 2))
									{
										double[] color = new double[3 + 1];
										Array.Copy(doubleOperands, 1, color, 0, color.Length);
										state.FillColor = color;
									}

									// The same pattern handling as SCN, with false to mark the
									// fill side.
									valuesInstance(pattern, state as PdfRenderingGraphicsState, false, ancestors);
								}
								else if ((patternType == 2))
								{
									(state as PdfRenderingGraphicsState).FillPattern = new GraphicPattern();
									(state as PdfRenderingGraphicsState).FillPattern.Shading = CreateShading(state, pattern);
								}
							}
						}
						else
						{

							double[] color = new double[((state.FillColorSpace.ColorComponentCount) - 1) + 1];
							Array.Copy(doubleOperands, 1, color, 0, color.Length);
							state.FillColor = color;
						}
					}


					//RG
				}
				else if (op == PdfContentStreamOperatorType.RG)
				{
					// The color space is set first, because the component count below is read from
					// it. For RG that gives three operands.
					TestFile(PdfNames.DeviceRGB);
					PdfGraphicsState state = graphicsState.Peek();

					double[] color = new double[((state.StrokeColorSpace.ColorComponentCount) - 1) + 1];
					Array.Copy(doubleOperands, 1, color, 0, color.Length);
					state.StrokeColor = color;

					//rg
				}
				else if (op == PdfContentStreamOperatorType.rg)
				{
					ViewOptions(PdfNames.DeviceRGB);
					PdfGraphicsState state = graphicsState.Peek();

					double[] color = new double[((state.FillColorSpace.ColorComponentCount) - 1) + 1];
					Array.Copy(doubleOperands, 1, color, 0, color.Length);
					state.FillColor = color;


					//K
				}
				else if (op == PdfContentStreamOperatorType.K)
				{
					// DeviceCMYK gives four components, so operands 1 to 4 are copied.
					TestFile(PdfNames.DeviceCMYK);
					PdfGraphicsState state = graphicsState.Peek();

					double[] color = new double[((state.StrokeColorSpace.ColorComponentCount) - 1) + 1];
					Array.Copy(doubleOperands, 1, color, 0, color.Length);
					state.StrokeColor = color;

					//k
				}
				else if (op == PdfContentStreamOperatorType.k)
				{
					ViewOptions(PdfNames.DeviceCMYK);
					PdfGraphicsState state = graphicsState.Peek();

					double[] color = new double[((state.FillColorSpace.ColorComponentCount) - 1) + 1];
					Array.Copy(doubleOperands, 1, color, 0, color.Length);
					state.FillColor = color;


					//G
				}
				else if (op == PdfContentStreamOperatorType.G)
				{
					// DeviceGray gives one component, copied from operand 1.
					TestFile(PdfNames.DeviceGray);
					PdfGraphicsState state = graphicsState.Peek();

					double[] color = new double[((state.StrokeColorSpace.ColorComponentCount) - 1) + 1];
					Array.Copy(doubleOperands, 1, color, 0, color.Length);
					state.StrokeColor = color;

					//g
				}
				else if (op == PdfContentStreamOperatorType.g)
				{
					ViewOptions(PdfNames.DeviceGray);
					PdfGraphicsState state = graphicsState.Peek();

					double[] color = new double[((state.FillColorSpace.ColorComponentCount) - 1) + 1];
					Array.Copy(doubleOperands, 1, color, 0, color.Length);
					state.FillColor = color;


					//cm
				}
				else if (op == PdfContentStreamOperatorType.cm)
				{
					// Concatenate matrix to current transformation matrix
					PdfMatrix matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					// Multiplies the current CTM in place, so the change lasts until the state is
					// restored by Q.
					graphicsState.Peek().CTM.Multiply(matrix, false);
					//m 

				}
				else if (op == PdfContentStreamOperatorType.m)
				{
					//          Begin new subpath, paramiter: x,y
					childUserData.CheckClient(doubleOperands[1], doubleOperands[2]);
					//l     
				}
				else if (op == PdfContentStreamOperatorType.l)
				{
					//Append straight line segment to path,  paramiter: x,y
					childUserData.IncreaseDomain(doubleOperands[1], doubleOperands[2]);
					//re    
				}
				else if (op == PdfContentStreamOperatorType.re)
				{
					//			Append a rectangle to path, paramiter: lower left cornier x,y, width,height
					double x = doubleOperands[1];
					// The rectangle is built from the lower-left corner as a move, three lines and
					// a close. For x=10, y=20, width=30 and height=40 the corners are (10,20),
					// (40,20), (40,60) and (10,60).
					double y = doubleOperands[2];
					double width = doubleOperands[3];
					double height = doubleOperands[4];
					childUserData.CheckClient(x, y);
					childUserData.IncreaseDomain((x + width), y);
					childUserData.IncreaseDomain((x + width), (y + height));
					childUserData.IncreaseDomain(x, (y + height));
					childUserData.PrintResource();
					// After the close, OpenStore is called with the rectangle origin.
					childUserData.OpenStore(x, y);
					//c
				}
				else if (op == PdfContentStreamOperatorType.c)
				{
					//Append curved segment to path (3 control points), paramiter: x1,y1 – x2,y2 – x3,y3
					childUserData.TestDialog(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					//v
				}
				else if (op == PdfContentStreamOperatorType.v)
				{
					// The v form of the curve takes four operands, two coordinate pairs.
					childUserData.AllocateRegistry(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					//y
				}
				else if (op == PdfContentStreamOperatorType.y)
				{
					// The y form also takes four operands.
					childUserData.IncreaseEditor(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					//h     
				}
				else if (op == PdfContentStreamOperatorType.h)
				{
					//Close subpath, not paramiter
					childUserData.PrintResource();
					//n     
				}
				else if (op == PdfContentStreamOperatorType.n)
				{
					//End path without filling or stroking, not paramiter
					if ((childId != null))
					{
						// n paints nothing, but it still applies a pending clip. lastOutput must
						// run before ClearPath, because childId is the same object that ClearPath
						// resets.
						lastOutput(childId, (PdfRenderingGraphicsState)graphicsState.Peek(), colorMap, false);
						childId = null;
					}
					// The path is reset whether or not a clip was pending.
					ClearPath();

					//w     
				}
				else if (op == PdfContentStreamOperatorType.w)
				{
					//Set line width, paramiter: line width         
					graphicsState.Peek().LineWidth = doubleOperands[1];
					//j     
				}
				else if (op == PdfContentStreamOperatorType.j)
				{
					//Set line join style, paramiter: line join style
					graphicsState.Peek().LineJoin = (PdfLineJoin)doubleOperands[1];
					//J     
				}
				else if (op == PdfContentStreamOperatorType.J)
				{
					//set line cap stlyle, paramiter: line cap style              
					graphicsState.Peek().LineCap = (PdfLineCap)doubleOperands[1];


				}
				else if (op == PdfContentStreamOperatorType.d)
				{
					//Set line dash pattern, paramiter: dash array for dash pattern, dash phase
					PdfGraphicsState state = graphicsState.Peek();
					// The dash phase is numeric operand 1, and the dash array is object operand 0.
					state.DashPhase = doubleOperands[1];
					state.DashPattern = WindowResolver.RebuildConfig(objectOperands[0] as PdfCosArray);

					//S         
				}
				else if (op == PdfContentStreamOperatorType.S)
				{
					//Stroke path
					if (lineLength)
					{
						// Stroking happens only while visible. A pending clip is applied after the
						// paint, so it does not affect the current paint.
						reasonEnabled(childUserData, (PdfRenderingGraphicsState)graphicsState.Peek(), false);
						if (childId != null)
						{
							lastOutput(childId, (PdfRenderingGraphicsState)graphicsState.Peek(), colorMap, false);
							childId = null;
						}
					}
					// The path is cleared even when hidden, so a hidden path never carries over
					// into the next one.
					ClearPath();

					//s
				}
				else if (op == PdfContentStreamOperatorType.s)
				{
					//Close and Stroke path
					if (lineLength)
					{ // if in a visible layer
						// s closes the subpath before stroking; when hidden, the close is skipped
						// along with the stroke.
						childUserData.PrintResource();
						reasonEnabled(childUserData, (PdfRenderingGraphicsState)graphicsState.Peek(), false);
						if (childId != null)
						{
							lastOutput(childId, (PdfRenderingGraphicsState)graphicsState.Peek(), colorMap, false);
							childId = null;
						}
					}
					ClearPath();

					//f, F  
				}
				else if (op == PdfContentStreamOperatorType.f || op == PdfContentStreamOperatorType.F)
				{
					//Fill path using non-zero winding number rule
					if (lineLength)
					{
						// rootData fills with the non-zero winding rule; f and F behave the same.
						rootData(childUserData, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.Winding, false);
						if (childId != null)
						{
							lastOutput(childId, (PdfRenderingGraphicsState)graphicsState.Peek(), colorMap, false);
							childId = null;
						}
					}
					ClearPath();

					//f*    
				}
				else if (op == PdfContentStreamOperatorType.fEven)
				{
					//Fill path using even-odd winding number rule
					if (lineLength)
					{
						// f* fills through the same callback with the even-odd rule (Alternate).
						rootData(childUserData, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.Alternate, false);
						if (childId != null)
						{
							lastOutput(childId, (PdfRenderingGraphicsState)graphicsState.Peek(), colorMap, false);
							childId = null;
						}
					}
					ClearPath();

					//b
				}
				else if (op == PdfContentStreamOperatorType.b)
				{
					// Close, fill, and then stroke path
					if (lineLength)
					{ // if in visible layer
						// nextLock handles fill-then-stroke; b closes the subpath first.
						childUserData.PrintResource();
						nextLock(childUserData, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.Winding, false);
						if (childId != null)
						{
							lastOutput(childId, (PdfRenderingGraphicsState)graphicsState.Peek(), colorMap, false);
							childId = null;
						}
					}
					ClearPath();

					//b*
				}
				else if (op == PdfContentStreamOperatorType.bEven)
				{
					// Close, fill, and then stroke path using even-odd rule
					//in visible layer
					if (lineLength)
					{
						childUserData.PrintResource();
						nextLock(childUserData, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.Alternate, false);
						if (childId != null)
						{
							lastOutput(childId, (PdfRenderingGraphicsState)graphicsState.Peek(), colorMap, false);
							childId = null;
						}
					}
					ClearPath();

					//B
				}
				else if (op == PdfContentStreamOperatorType.B)
				{
					// Fill and then stroke path
					//in visible layer
					if (lineLength)
					{
						// B is the same as b without the close.
						nextLock(childUserData, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.Winding, false);
						if (childId != null)
						{
							lastOutput(childId, (PdfRenderingGraphicsState)graphicsState.Peek(), colorMap, false);
							childId = null;
						}
					}
					ClearPath();

					//B*
				}
				else if (op == PdfContentStreamOperatorType.BEven)
				{
					// Fill and then stroke path using even-odd	rule
					//in visible layer
					if (lineLength)
					{
						// B* uses the even-odd rule without closing.
						nextLock(childUserData, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.Alternate, false);
						if (childId != null)
						{
							lastOutput(childId, (PdfRenderingGraphicsState)graphicsState.Peek(), colorMap, false);
							childId = null;
						}
					}
					ClearPath();

					//W
				}
				else if (op == PdfContentStreamOperatorType.W)
				{
					// Set clipping path using non-zero	winding number rule
					if ((childUserData.PointsCount == 2))
					{
						// A path with exactly two points whose first operator is MoveTo is not
						// taken as a clip. The method returns with the pending clip unchanged and
						// the path kept.
						if ((childUserData.Operators[childUserData.OperatorsStart] == PdfGraphicsPathOperatorType.MoveTo))
						{
							return;
						}
					}
					// The clip is not applied here. The current path is recorded and applied when
					// the next painting or n operator runs.
					childId = childUserData;
					colorMap = PdfFillMode.Winding;
					//W*
				}
				else if (op == PdfContentStreamOperatorType.WEven)
				{
					// Set clipping path using even-odd rule
					if ((childUserData.PointsCount == 2))
					{
						if ((childUserData.Operators[childUserData.OperatorsStart] == PdfGraphicsPathOperatorType.MoveTo))
						{
							return;
						}
					}
					// Same as W but with the even-odd rule.
					childId = childUserData;
					colorMap = PdfFillMode.Alternate;


				}
				else if (op == PdfContentStreamOperatorType.sh)
				{
					// sh paints the named shading over the current state only while visible; no
					// path is involved.
					if (lineLength)
					{
						PdfCosName shadingName = objectOperands[0] as PdfCosName;
						// CreateShading returns null when the name is not a resource, and null is
						// still passed to lastReason.
						GraphicShading shading = CreateShading(graphicsState.Peek(), shadingName);
						lastReason(shading, (PdfRenderingGraphicsState)graphicsState.Peek());
					}


				}
				else if (op == PdfContentStreamOperatorType.Do)
				{
					// Do is skipped while hidden, so no error is reported for a hidden missing
					// XObject.
					if (lineLength)
					{
						PdfCosName xObjectName = objectOperands[0] as PdfCosName;

						PdfCosObject xObject = (context as PdfContentStreamContainer).GetXObjectResource(xObjectName);

						//Check if XObject was found (if not exist in resource)
						if ((xObject != null))
						{
							//Get xobject as stream, discard if type is not stream
							PdfCosStream xObjectStream = xObject as PdfCosStream;
							// A resource that is not a stream is recorded as InvalidObjectType.
							// Only ThrowExceptionForAnyErrors throws at once, and IgnoreAllErrors
							// throws after recording; the other modes record and carry on.
							if ((xObjectStream == null))
							{
								switch (containerMap)
								{
									case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
										throw new PdfInvalidDataException(ProcessEditor.RebuildConfig(2546) + xObjectName.Value + ProcessEditor.RebuildConfig(2563));
									case PdfRenderingErrorHandling.ThrowException:
									case PdfRenderingErrorHandling.IgnorePageContentErrors:
									case PdfRenderingErrorHandling.IgnoreAllErrors:
									case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
									case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
										var error = new PdfRenderingError(activeCancel, PdfRenderingErrorType.InvalidObjectType, ProcessEditor.RebuildConfig(2546) + xObjectName.Value + ProcessEditor.RebuildConfig(2563));
										handlerToken.Add(error);
										if (containerMap == PdfRenderingErrorHandling.IgnoreAllErrors)
										{
											throw new PdfInvalidDataException(error.Message);
										}
										break;
								}
							}
							else
							{
								//Check if stream exists
								if ((xObjectStream.InternalStream == null) || (xObjectStream.InternalStream.Length == 0))
								{
									// An empty or missing stream is recorded as MissingImageData,
									// but processing then goes on to the subtype check below.
									switch (containerMap)
									{
										case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
											throw new PdfInvalidDataException(ProcessEditor.RebuildConfig(2610) + xObjectName.Value);
										case PdfRenderingErrorHandling.ThrowException:
										case PdfRenderingErrorHandling.IgnorePageContentErrors:
										case PdfRenderingErrorHandling.IgnoreAllErrors:
										case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
										case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
											var error = new PdfRenderingError(activeCancel, PdfRenderingErrorType.MissingImageData, ProcessEditor.RebuildConfig(2610) + xObjectName.Value);
											handlerToken.Add(error);
											if (containerMap == PdfRenderingErrorHandling.IgnoreAllErrors)
											{
												throw new PdfInvalidDataException(error.Message);
											}
											break;
									}
								}

								//Get object subtype, exit if not found (kind of special imaging or XObject)
								PdfCosName subtype = xObjectStream[PdfNames.Subtype] as PdfCosName;
								// A stream without a Subtype is skipped without an error.
								if ((subtype == null))
								{
									return;
								}
								// The first subtype branch decodes the stream as an image; any
								// subtype matching neither branch is ignored.
								if ((subtype.Value == ProcessEditor.RebuildConfig(2661)))
								{
									//Decode image from XObject and exit if decoding fail
									PdfVisualImage image = PdfImageDecoder.Decode(xObjectStream, true, true, false, uriSet);
									// An image is drawn only when decoding returns an image with a
									// stream; every other result falls through to the error below.
									if ((image != null))
									{
										if ((image.ImageStream != null))
										{
											// Masks go to generatorInstance with the surface flag
											// true, and other images go to wrapperAvailable with
											// false.
											if (image.IsImageMask)
											{
												generatorInstance(new GraphicImage(new ImageRenderingSurface(image, true)), (PdfRenderingGraphicsState)graphicsState.Peek());
											}
											else
											{
												wrapperAvailable(new GraphicImage(new ImageRenderingSurface(image, false)), (PdfRenderingGraphicsState)graphicsState.Peek());
											}


											return;
										}
									}

									//If image decode equals nothing then write error/exception
									switch (containerMap)
									{
										// A failed decode follows the same mode rules as the other
										// XObject errors.
										case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
											throw new PdfInvalidDataException(ProcessEditor.RebuildConfig(2674) + xObjectName.Value + ProcessEditor.RebuildConfig(2709));
										case PdfRenderingErrorHandling.ThrowException:
										case PdfRenderingErrorHandling.IgnorePageContentErrors:
										case PdfRenderingErrorHandling.IgnoreAllErrors:
										case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
										case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
											var error = new PdfRenderingError(activeCancel, PdfRenderingErrorType.MissingImageData, ProcessEditor.RebuildConfig(2674) + xObjectName.Value + ProcessEditor.RebuildConfig(2709));
											handlerToken.Add(error);
											if (containerMap == PdfRenderingErrorHandling.IgnoreAllErrors)
											{
												throw new PdfInvalidDataException(error.Message);
											}
											break;
									}
								}
								else if ((subtype.Value == ProcessEditor.RebuildConfig(2752)))
								{
									//Set stream parent as current content stream container,
									//and call form XObject rendering
									xObjectStream[PdfNames.Parent] = (context as PdfContentStreamContainer).ContentStreamContainer;
									// uriCollection renders the form with the current state; the
									// ancestors set is passed on unchanged.
									uriCollection(xObjectStream, graphicsState.Peek() as PdfRenderingGraphicsState, false, ancestors);
									xObjectStream[PdfNames.Parent] = null;

									return;
								}
							}
						}
						else
						{
							//XObject was not found in resources
							switch (containerMap)
							{
								// A name not found in the resources is recorded as MissingObject
								// under the same mode rules.
								case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
									throw new PdfInvalidDataException(ProcessEditor.RebuildConfig(2546) + xObjectName.Value + ProcessEditor.RebuildConfig(2763));
								case PdfRenderingErrorHandling.ThrowException:
								case PdfRenderingErrorHandling.IgnorePageContentErrors:
								case PdfRenderingErrorHandling.IgnoreAllErrors:
								case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
								case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
									var error = new PdfRenderingError(activeCancel, PdfRenderingErrorType.MissingObject, ProcessEditor.RebuildConfig(2546) + xObjectName.Value + ProcessEditor.RebuildConfig(2763));
									handlerToken.Add(error);
									if (containerMap == PdfRenderingErrorHandling.IgnoreAllErrors)
									{
										throw new PdfInvalidDataException(error.Message);
									}
									break;
							}
						}
					}
					// Begin inline image
				}
				else if (op == PdfContentStreamOperatorType.BI)
				{
					// An inline image is decoded even when hidden, so the parser moves past its
					// data. It is drawn only when visible.
					//Decode image from inline and exit if decoding fail
					PdfVisualImage image = HandleInlineImage(context as PdfContentStreamContainer, null, true, uriSet);
					// Only the drawing and the error report depend on visibility, so a failed
					// inline image inside hidden content goes unreported.
					if (lineLength)
					{ // if in visible layer
						if ((image != null))
						{
							if ((image.ImageStream != null))
							{
								if (image.IsImageMask)
								{
									generatorInstance(new GraphicImage(new ImageRenderingSurface(image, true)), (PdfRenderingGraphicsState)graphicsState.Peek());
								}
								else
								{
									wrapperAvailable(new GraphicImage(new ImageRenderingSurface(image, false)), (PdfRenderingGraphicsState)graphicsState.Peek());
								}


								return;
							}
						}

						//If image decode equals nothing then write error/exception
						switch (containerMap)
						{
							// Failed inline images use the same mode rules as failed XObject
							// images.
							case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
								throw new PdfInvalidDataException(ProcessEditor.RebuildConfig(2802));
							case PdfRenderingErrorHandling.ThrowException:
							case PdfRenderingErrorHandling.IgnorePageContentErrors:
							case PdfRenderingErrorHandling.IgnoreAllErrors:
							case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
							case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
								var error = new PdfRenderingError(activeCancel, PdfRenderingErrorType.MissingImageData, ProcessEditor.RebuildConfig(2802));
								handlerToken.Add(error);
								if (containerMap == PdfRenderingErrorHandling.IgnoreAllErrors)
								{
									throw new PdfInvalidDataException(error.Message);
								}
								break;
						}
					}


				}
				else if (op == PdfContentStreamOperatorType.BT)
				{
					// BT numbers each text object. The counter lives on the parser, so numbers
					// keep rising across q/Q.
					PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
					// Begin  a text object, and initialize text matix
					reasonAvailable += 1;
					state.RegisterTreeNode = reasonAvailable;

					state.Tm = new PdfMatrix();
					// Tm and Tlm share one identity matrix here. This is harmless, because every
					// operator that moves Tlm then replaces Tm with a copy.
					state.Tlm = state.Tm;
					// SaveDisk is the position matrix that ShowGlyph reads and advances glyph by
					// glyph.
					state.SaveDisk = new PdfMatrix();


				}
				else if (op == PdfContentStreamOperatorType.ET)
				{
					PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();

					// A ChangeProject value gathered during the text object goes to lastOutput at
					// ET with the winding rule and true, and is then cleared so it is not applied
					// twice.
					if (state.ChangeProject != null)
					{
						lastOutput(state.ChangeProject, state, PdfFillMode.Winding, true);
						state.ChangeProject = null;
					}

				}
				else if (op == PdfContentStreamOperatorType.Tm)
				{
					//Set text matrix and text line matrix
					PdfMatrix matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
					// Tm and Tlm share the new matrix, while SaveDisk gets its own copy, so
					// advancing glyphs never moves the line start.
					state.Tm = matrix;
					state.Tlm = matrix;
					state.SaveDisk = new PdfMatrix(matrix);
					//Tr    
				}
				else if (op == PdfContentStreamOperatorType.Tr)
				{
					// The operand is cast straight to the enum, with no range check.
					graphicsState.Peek().TextRenderingMode = (PdfTextRenderingMode) doubleOperands[1];
					//Tz            
				}
				else if (op == PdfContentStreamOperatorType.Tz)
				{
					//Set font horizontal scaling parameter
					graphicsState.Peek().HorizontalScaling = doubleOperands[1] / 100;
					//Ts            
				}
				else if (op == PdfContentStreamOperatorType.Ts)
				{
					// Set font text rise parmiter           
					graphicsState.Peek().TextRise = doubleOperands[1];

					// Tc             
				}
				else if (op == PdfContentStreamOperatorType.Tc)
				{
					// Character spacing is added to every glyph advance in ShowGlyph.
					graphicsState.Peek().CharacterSpacing = doubleOperands[1];
					//Tw            
				}
				else if (op == PdfContentStreamOperatorType.Tw)
				{
					// Word spacing is added after each single-byte code 32 in ShowString.
					graphicsState.Peek().WordSpacing = doubleOperands[1];

					//TL
				}
				else if (op == PdfContentStreamOperatorType.TL)
				{
					// Leading is used by T*, ' and ", and set indirectly by TD.
					graphicsState.Peek().TextLeading = doubleOperands[1];

					// Td
				}
				else if (op == PdfContentStreamOperatorType.Td)
				{
					PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
					// Td moves the line start in place, and Tm and SaveDisk restart from copies of
					// it.
					state.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
					state.Tm = new PdfMatrix(state.Tlm);
					state.SaveDisk = new PdfMatrix(state.Tlm);
					// TD                    
				}
				else if (op == PdfContentStreamOperatorType.TD)
				{
					PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
					// TD also sets the leading to minus ty. For TD 0 -14 the leading becomes 14,
					// so a later T* moves down 14 units.
					state.TextLeading = -doubleOperands[2];
					state.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
					state.Tm = new PdfMatrix(state.Tlm);
					state.SaveDisk = new PdfMatrix(state.Tlm);

					//T*
				}
				else if (op == PdfContentStreamOperatorType.TStar)
				{
					PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
					// T* moves the line start down by the leading; with a leading of 14 that is a
					// translate of (0, -14).
					state.Tlm.Translate(0, -state.TextLeading);
					state.Tm = new PdfMatrix(state.Tlm);
					state.SaveDisk = new PdfMatrix(state.Tlm);

					//Tf
				}
				else if (op == PdfContentStreamOperatorType.Tf)
				{
					PdfCosName fontName = objectOperands[0] as PdfCosName;
					double fontSize = doubleOperands[1];

					PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
					// LoadFont can return null. ShowText then returns without drawing until a
					// later Tf loads a font.
					state.LoadMemory = LoadFont(state, fontName);
					state.FontSize = fontSize;

					//Tj, TJ
				}
				else if (op == PdfContentStreamOperatorType.TJ || op == PdfContentStreamOperatorType.Tj)
				{
					// Tj and TJ draw only while visible; a hidden run does not advance SaveDisk.
					if (lineLength)
					{ // if in visible layer
						ShowText(objectOperands[0]);
					}


					//'
				}
				else if (op == PdfContentStreamOperatorType.Quote)
				{
					PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
					// ' moves to the next line even when hidden, so later lines stay in place.
					state.Tlm.Translate(0, -state.TextLeading);
					state.Tm = new PdfMatrix(state.Tlm);
					state.SaveDisk = new PdfMatrix(state.Tlm);
					if (lineLength)
					{ // if in visible layer
						ShowText(objectOperands[0]);
					}


				}
				else if (op == PdfContentStreamOperatorType.DoubleQuote)
				{
					PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
					// The " operator sets word spacing from operand 1 and character spacing from
					// operand 2, then acts like '.
					state.WordSpacing = doubleOperands[1];
					state.CharacterSpacing = doubleOperands[2];
					state.Tlm.Translate(0, -state.TextLeading);
					state.Tm = new PdfMatrix(state.Tlm);
					state.SaveDisk = new PdfMatrix(state.Tlm);
					if (lineLength)
					{ // if in visible layer
						ShowText(objectOperands[0]);
					}

				}
				else if (!Enum.IsDefined(typeof(PdfContentStreamOperatorType), op))
				{
					// unknown command
					string message = ProcessEditor.RebuildConfig(2887);

					// An operator outside the enum: ThrowExceptionForAnyErrors and ThrowException
					// throw, and the other modes record InvalidPageContentToken.
					switch (containerMap)
					{
						case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
						case PdfRenderingErrorHandling.ThrowException:
							throw new PdfInvalidPageContentException(message);
						case PdfRenderingErrorHandling.IgnorePageContentErrors:
						case PdfRenderingErrorHandling.IgnoreAllErrors:
						case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
						case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:

							var error = new PdfRenderingError(activeCancel, PdfRenderingErrorType.InvalidPageContentToken, message);
							handlerToken.Add(error);
							// Unlike the XObject errors, IgnorePageContentErrors also throws here
							// after recording.
							if (containerMap == PdfRenderingErrorHandling.IgnoreAllErrors || containerMap == PdfRenderingErrorHandling.IgnorePageContentErrors)
							{
								throw new PdfInvalidPageContentException(message);
							}
							break;
					}
				}
			}
		}

		/// <summary>
		/// No work is done when parsing ends; a pending clip or an open q is left as it is.
		/// </summary>
		public override void HandleEndParsing()
		{
		}

		/// <summary>
		/// Copies the entries of a named ExtGState dictionary onto the state; a name that is not a
		/// resource is ignored.
		/// </summary>
		void ApplyGraphicsStateResource(PdfCosName resourceName, PdfGraphicsState state)
		{
			PdfCosDictionary extGState = (context as PdfContentStreamContainer).GetGraphicsStateResource(resourceName);

			if ((extGState != null))
			{
				// Each entry is read with the current value as its default, so absent keys leave
				// the state unchanged.
				state.LineWidth = extGState.GetKeyValueAsNumber(PdfNames.LW, state.LineWidth);
				state.LineCap = (PdfLineCap)((int)(extGState.GetKeyValueAsNumber(PdfNames.LC, (int)state.LineCap)));
				state.LineJoin = (PdfLineJoin)((int)(extGState.GetKeyValueAsNumber(PdfNames.LJ, (int)state.LineJoin)));
				state.MiterLimit = extGState.GetKeyValueAsNumber(PdfNames.ML, state.MiterLimit);
				state.FillAlpha = extGState.GetKeyValueAsNumber(PdfNames.ca, state.FillAlpha);
				state.StrokeAlpha = extGState.GetKeyValueAsNumber(PdfNames.CA, state.StrokeAlpha);

				// A soft mask dictionary replaces the current mask. A name equal to the
				// RebuildConfig(2960) string clears it, and any other name leaves it as it was.
				PdfCosDictionary softMask = extGState[PdfNames.SMask] as PdfCosDictionary;
				if ((softMask != null))
				{
					(state as PdfRenderingGraphicsState).HideNode = GraphicSoftMask.FormatResource(softMask, managerDisposed);
				}
				else
				{
					PdfCosName softMaskName = extGState[PdfNames.SMask] as PdfCosName;
					if ((softMaskName != null))
					{
						if (softMaskName.Value == ProcessEditor.RebuildConfig(2960))
						{
							(state as PdfRenderingGraphicsState).HideNode = null;
						}
					}
				}

				// currentHandler runs after the alpha and soft mask updates, so it sees them.
				currentHandler((state as PdfRenderingGraphicsState));

				try
				{
					// A missing BM entry uses the RebuildConfig(2971) default, and the
					// RebuildConfig(2986) value is mapped to that same default.
					string blendMode = extGState.GetKeyValueAsString(PdfNames.BM, ProcessEditor.RebuildConfig(2971));
					if (blendMode == ProcessEditor.RebuildConfig(2986)) blendMode = ProcessEditor.RebuildConfig(2971);

					// The first character is dropped before a case-insensitive enum parse. An
					// unknown or empty mode throws and is caught, so BlendMode keeps its old
					// value.
					state.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), blendMode.Substring(1), true);

					// fontLength runs only when the parse succeeds, because a throw jumps straight
					// to the catch.
					fontLength(state as PdfRenderingGraphicsState);
				}
				catch
				{
					//Continue po error
				}
			}
		}

		/// <summary>
		/// Looks up the shading by name; a missing name gives null, which the overload below
		/// returns as null.
		/// </summary>
		GraphicShading CreateShading(PdfGraphicsState state, PdfCosName shadingName)
		{
			PdfCosDictionary shadingDictionary = (context as PdfContentStreamContainer).GetShadingResource(shadingName);
			return CreateShading(state, shadingDictionary);
		}


		/// <summary>
		/// Accepts either a shading dictionary or a pattern dictionary. Patterns are recognised by
		/// their PatternType entry.
		/// </summary>
		GraphicShading CreateShading(PdfGraphicsState state, PdfCosDictionary resource)
		{
			GraphicShading shading = null;
			PdfMatrix matrix = null;

			if ((resource != null))
			{
				if ((resource[PdfNames.PatternType] != null))
				{
					// The pattern's Matrix array must hold at least six numbers; these become the
					// pattern matrix.
					PdfCosArray matrixArray = resource[PdfNames.Matrix] as PdfCosArray;
					if ((matrixArray != null))
					{
						double[] values = WindowResolver.RebuildConfig(matrixArray);
						matrix = new PdfMatrix(values[0], values[1], values[2], values[3], values[4], values[5]);
					}

					// Unwraps the pattern to its Shading dictionary. If that entry is not a
					// dictionary, no shading is built.
					resource = resource[PdfNames.Shading] as PdfCosDictionary;
				}

				if ((resource != null))
				{
					shading = GraphicShading.ExtractIcon(resource, managerDisposed);
				}
			}

			if ((shading != null))
			{
				// A pattern matrix is used for both Matrix and CTM, so the current CTM is ignored.
				// Otherwise Matrix is the identity and CTM is a copy of the current CTM, as for
				// sh.
				if ((matrix != null))
				{
					shading.Matrix = matrix;
					shading.CTM = matrix;
				}
				else
				{
					shading.Matrix = new PdfMatrix();
					shading.CTM = new PdfMatrix(state.CTM);
				}
			}

			return shading;
		}

		/// <summary>
		/// Looks a font up first in the per-instance cache by name, then in the shared cache by
		/// object number, and only then builds it.
		/// </summary>
		StubEditor LoadFont(PdfGraphicsState state, PdfCosName fontName)
		{
			StubEditor font = null;
			// The key is a fixed prefix plus the resource name, so the same name always hits the
			// same cache entry within one parser.
			string cacheKey = ProcessEditor.RebuildConfig(3093) + fontName.Value;

			long objectNumber = 0;
			PdfCosDictionary fontDictionary = (context as PdfContentStreamContainer).GetFontResource(fontName);
			// A missing font is recorded as MissingObject. ThrowExceptionForAnyErrors throws at
			// once, IgnoreAllErrors throws after recording, and the other modes go on with a
			// substitute dictionary.
			if ((fontDictionary == null))
			{
				string message = ProcessEditor.RebuildConfig(3098) + fontName.Value + ProcessEditor.RebuildConfig(3109);
				switch (containerMap)
				{
					case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
						throw new PdfInvalidPageContentException(message);
					case PdfRenderingErrorHandling.ThrowException:
					case PdfRenderingErrorHandling.IgnorePageContentErrors:
					case PdfRenderingErrorHandling.IgnoreAllErrors:
					case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
					case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:

						var error = new PdfRenderingError(this.activeCancel, PdfRenderingErrorType.MissingObject, message);
						handlerToken.Add(error);
						if (containerMap == PdfRenderingErrorHandling.IgnoreAllErrors)
						{
							throw new PdfInvalidPageContentException(message);
						}
						break;
				}

				//Create a font dictionary, this is crucial to set the font name as commmon name
				//in oder to be able to use font reference in graphics state
				fontDictionary = new PdfCosDictionaryContainer();
				// The substitute is a Type1 font with WinAnsiEncoding and a fixed BaseFont. Its
				// object number stays 0, so it is never stored in the shared cache.
				fontDictionary[PdfNames.Type] = PdfNames.Font;
				fontDictionary[PdfNames.Subtype] = PdfNames.Type1;
				fontDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
				fontDictionary[PdfNames.BaseFont] = new PdfCosName(ProcessEditor.RebuildConfig(3142));

			}
			else
			{
				// Only PdfCosDictionaryContainer dictionaries carry an object number; any other
				// dictionary keeps 0 and is cached per instance only.
				PdfCosDictionaryContainer container = fontDictionary as PdfCosDictionaryContainer;
				if ((container != null))
				{
					objectNumber = container.OriginalObjectNumber;
				}
			}

			// The dictionary is stored on the state even on a cache hit, because ShowGlyph reads
			// its BaseFont.
			state.FontDictionary = fontDictionary;

			if (nextCaption.ContainsKey(cacheKey))
			{
				font = (StubEditor)(nextCaption[cacheKey]);
			}
			else if (objectNumber != 0 && namePosition.ContainsKey(objectNumber))
			{
				// An object number of 0 is never looked up in the shared cache.
				font = (StubEditor)(namePosition[objectNumber]);
			}
			else
			{
				// The Subtype decides the builder. The RebuildConfig(3163) subtype uses
				// RebuildConfig, the RebuildConfig(3225) subtype uses FormatResource, and every
				// other subtype uses EditStore.
				PdfCosName subtype = fontDictionary[PdfNames.Subtype] as PdfCosName;
				PdfCosObject descendantFonts = fontDictionary[PdfNames.DescendantFonts];
				PdfCosObject charProcs = fontDictionary[PdfNames.CharProcs];
				if ((subtype != null))
				{
					if (subtype.Value == ProcessEditor.RebuildConfig(3163))
					{
						font = ProjectScope.RebuildConfig(fontDictionary, propStoreToken);
					}
					else if (subtype.Value == ProcessEditor.RebuildConfig(3176))
					{
						font = ProjectScope.EditStore(fontDictionary, propStoreToken);
					}
					else if (subtype.Value == ProcessEditor.RebuildConfig(3189))
					{
						font = ProjectScope.EditStore(fontDictionary, propStoreToken);

					}
					else if (subtype.Value == ProcessEditor.RebuildConfig(3206))
					{
						font = ProjectScope.EditStore(fontDictionary, propStoreToken);
					}
					else if (subtype.Value == ProcessEditor.RebuildConfig(3225))
					{
						font = ProjectScope.FormatResource(fontDictionary);
					}
					else
					{
						font = ProjectScope.EditStore(fontDictionary, propStoreToken);
					}

				}
				else if ((charProcs != null))
				{
					// Without a Subtype, CharProcs selects FormatResource, DescendantFonts selects
					// RebuildConfig, and anything else selects EditStore.
					font = ProjectScope.FormatResource(fontDictionary);
				}
				else if ((descendantFonts != null))
				{
					font = ProjectScope.RebuildConfig(fontDictionary, propStoreToken);
				}
				else
				{
					font = ProjectScope.EditStore(fontDictionary, propStoreToken);
				}
		
				// A null font is not cached, so each later Tf with that name tries again.
				if ((font != null))
				{
					nextCaption[cacheKey] = font;
					if (objectNumber != 0)
					{
						namePosition[objectNumber] = font;
					}
				}
			}
			return font;
		}

		/// <summary>
		/// Shows a Tj string or a TJ array with the current font. It collects the glyphs in a new
		/// list on the state and then passes the state to childManager.
		/// </summary>
		void ShowText( PdfCosObject text)
		{
			PdfRenderingGraphicsState state = (graphicsState.Peek()) as PdfRenderingGraphicsState;
			if (state.LoadMemory == null)
			{
				return;
			}

			// A new list for each call, so glyphs from one run never mix with those of the last.
			state.CheckTeltanex = new List<GlyphDisplayContext>();


			if (text.Type == PdfCosObjectType.PdfCosArray)
			{
				PdfCosArray items = text as PdfCosArray;
				int index = 0;
				while (index < items.Length)
				{
					// In a TJ array, strings are shown and numbers shift the position by minus n
					// times the font size divided by 1000; other item types are skipped. For -250
					// at size 12 the shift is +3 units.
					if (items[index].Type == PdfCosObjectType.PdfCosString)
						ShowString(state, (PdfCosString)items[index]);
					else if (items[index].Type == PdfCosObjectType.PdfCosNumber)
						MoveTextPosition(state, -((PdfCosNumber)items[index]).Value * state.FontSize * (1.0 / 1000));
					index++;
				}
			}
			else if (text.Type == PdfCosObjectType.PdfCosString)
			{
				PdfCosString str = text as PdfCosString;
				ShowString(state, str);
			}

			// childManager receives the state after every glyph of the run is on its list.
			childManager(state);
			childUserData.UnregisterProcess();

		}


		/// <summary>
		/// Splits the bytes into character codes with the font's own decoder. Each code can span
		/// one or more bytes.
		/// </summary>
		void ShowString(PdfRenderingGraphicsState state, PdfCosString text)
		{
			byte[] bytes = text.BinaryValue;
			int position = 0;
			int code = 0;
			int length = 0;
			int glyphCode = -1;


			while (position < bytes.Length)
			{
				// AllocateComponent returns the code at this position and, through length, how
				// many bytes it used.
				code = state.LoadMemory.QuoteIcon.AllocateComponent(bytes, position, out length);
				glyphCode = state.LoadMemory.QuoteIcon.PublishFunction(code);
				// A negative glyph code draws nothing, but the bytes are still consumed.
				if (glyphCode >= 0)
				{
					ShowGlyph(state, glyphCode);
				}

				// Word spacing applies only to a one-byte code 32, after its glyph. A space
				// encoded in two bytes gets none.
				if ((code == 32 && length == 1))
				{
					MoveTextPosition(state, state.WordSpacing);
				}
				position += length;
			}

		}

		/// <summary>
		/// Moves the position along the writing direction: horizontally, scaled by horizontal
		/// scaling, when IncreaseComponent is true, and vertically and unscaled otherwise.
		/// </summary>
		void MoveTextPosition(PdfRenderingGraphicsState state, double offset)
		{
			if ((state.LoadMemory.IncreaseComponent))
			{
				state.SaveDisk.Translate((offset * state.HorizontalScaling), 0);
			}
			else
			{
				state.SaveDisk.Translate(0, offset);
			}

		}

		/// <summary>
		/// Adds one glyph to the run at the current position, builds its vector shape when allowed,
		/// and advances SaveDisk.
		/// </summary>
		void ShowGlyph(PdfRenderingGraphicsState state, int code)
		{
			// Font space to text space: size times horizontal scaling across, size down, and rise
			// as the vertical shift. With size 12 and Tz 50 the horizontal factor is 6.
			PdfMatrix fontMatrix = new PdfMatrix((state.FontSize * state.HorizontalScaling), 0, 0, state.FontSize, 0, state.TextRise);

			int glyphIndex = state.LoadMemory.IncreaseFile(code);

			PdfMatrix savedMatrix = null;

			// For vertical writing, the position is saved and shifted by the glyph origin from
			// slots 3 and 4, in thousandths of the size. The saved copy is restored before the
			// vertical advance below.
			if ((!state.LoadMemory.IncreaseComponent))
			{
				savedMatrix = new PdfMatrix(state.SaveDisk);
				state.LoadMemory.ReduceContext(code, propStoreHandle);
				double originX = propStoreHandle[3] * (1.0 / 1000);
				double originY = propStoreHandle[4] * (1.0 / 1000);
				double offsetX = originX * state.FontSize;
				double offsetY = originY * state.FontSize;
				state.SaveDisk.Translate(-offsetX, -offsetY);
			}

			// Multiplies the font matrix into a copy of SaveDisk, so SaveDisk itself changes only
			// through the advance.
			PdfMatrix glyphMatrix = new PdfMatrix(state.SaveDisk);
			glyphMatrix.Multiply(fontMatrix);
			// The first glyph of a run sets ShowMenu to its matrix with the translation zeroed.
			if ((state.CheckTeltanex.Count == 0))
			{
				state.ShowMenu = new PdfMatrix(glyphMatrix);
				state.ShowMenu.TX = 0;
				state.ShowMenu.TY = 0;
			}


			GlyphDisplayContext glyphContext = new GlyphDisplayContext();
			glyphContext.GlyphIndex = glyphIndex;
			glyphContext.X = glyphMatrix.TX;
			glyphContext.Y = glyphMatrix.TY;
			state.CheckTeltanex.Add(glyphContext);

			// DisableComponent puts the glyph width, in thousandths of an em, into slot 2.
			state.LoadMemory.DisableComponent(code, propStoreHandle);
			double glyphWidth = propStoreHandle[2];


			// A vector glyph is built unless the font's LoadView.ShowEditor equals
			// ActivityResolver.managerDisposed.
			if (state.LoadMemory.SavePartition.LoadView.ShowEditor != ActivityResolver.managerDisposed)
			{
				// Code 32 mapped to glyph 0 is skipped when QuoteIcon.PrintResource equals the
				// RebuildConfig(3238) string.
				if (!(code == 32 && glyphIndex == 0 && state.LoadMemory.QuoteIcon.PrintResource == ProcessEditor.RebuildConfig(3238)))
				{
					// Fonts whose BaseFont equals the RebuildConfig(3271) string get a width of 0
					// for the glyph shape only; the advance below still uses slot 2.
					if ((state.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "") == ProcessEditor.RebuildConfig(3271)))
					{
						glyphWidth = 0;
					}
					childUserData.UnregisterProcess();
					GlyphDefinition glyph = state.LoadMemory.SavePartition.LoadView.AttachImage(glyphIndex, state.LoadMemory, glyphWidth, childUserData);
		
					glyphContext.VectorGlyph = glyph;
				}
			}

			if ((state.LoadMemory.IncreaseComponent))
			{
				// horizontal movement
				double advance = ((propStoreHandle[2] * (1.0 / 1000) * state.FontSize) + state.CharacterSpacing) * state.HorizontalScaling;
				// The horizontal advance is (width/1000 × size + Tc) × Th. For width 500, size 12,
				// Tc 0 and Th 1 that is 6 units.
				state.SaveDisk.Translate(advance, 0);
			}
			else
			{
				//Vertical movement
				state.LoadMemory.ReduceContext(code, propStoreHandle);
				// ReduceContext has refilled slot 2 first, so the vertical advance uses that value
				// plus Tc and no horizontal scaling.
				double advance = (propStoreHandle[2] * (1.0 / 1000) * state.FontSize) + state.CharacterSpacing;
				// Restores the position saved before the origin shift, so the shift does not build
				// up from glyph to glyph.
				state.SaveDisk = savedMatrix;
				state.SaveDisk.Translate(0, advance);
			}

		}

		/// <summary>
		/// Decides whether a marked-content property dictionary is visible. It returns true when
		/// there is no optional content dictionary or when the type or policy is not recognised.
		/// </summary>
		internal bool IncreaseOptions(PdfCosDictionary properties, PdfLayerRenderTarget target)
		{
			bool visible = true;
			if ((currentGenerator != null))
			{
				string type = properties.GetKeyValueAsString(PdfNames.Type, "");
				// A dictionary of the RebuildConfig(3286) type is checked alone; one of the
				// RebuildConfig(3295) type combines the states of its OCGs.
				if (type == ProcessEditor.RebuildConfig(3286))
				{
					visible = IsLayerVisible(properties, target);
				}
				else if (type == ProcessEditor.RebuildConfig(3295))
				{
					// OCGs may be an array or a single dictionary; a single dictionary is wrapped
					// in a one-item array.
					PdfCosArray groups = properties[PdfNames.OCGs] as PdfCosArray;
					if ((groups == null))
					{
						PdfCosDictionary group = properties[PdfNames.OCGs] as PdfCosDictionary;
						if ((group != null))
						{
							groups = new PdfCosArray();
							groups.Add(group);
						}
					}
					if ((groups != null))
					{
						bool[] states = new bool[groups.Length];
						for (int index = 0; index < groups.Length; index++)
						{
							states[index] = IsLayerVisible(groups[index] as PdfCosDictionary, target);
						}

						// A missing P entry defaults to the policy that ORs the states.
						string policy = properties.GetKeyValueAsString(PdfNames.P, ProcessEditor.RebuildConfig(3306));
						// The four policies are AND, OR, negated OR and negated AND. For the
						// states [true, false] they give false, true, false and true. An empty
						// array gives true for AND and false for OR.
						if (policy == ProcessEditor.RebuildConfig(3319))
						{
							visible = true;
							for (int index = 0; index < states.Length; index++)
							{
								visible &= states[index];
							}
						}
						else if (policy == ProcessEditor.RebuildConfig(3306))
						{
							visible = false;
							for (int index = 0; index < states.Length; index++)
							{
								visible |= states[index];
							}
						}
						else if (policy == ProcessEditor.RebuildConfig(3332))
						{
							visible = false;
							for (int index = 0; index < states.Length; index++)
							{
								visible |= states[index];
							}
							visible = !(visible);
						}
						else if (policy == ProcessEditor.RebuildConfig(3347))
						{
							visible = true;
							for (int index = 0; index < states.Length; index++)
							{
								visible &= states[index];
							}
							visible = !(visible);
						}
					}

				}
			}

			return visible;
		}

		/// <summary>
		/// Gives the visibility of one group for the target. A target-specific state overrides the
		/// View usage state, which overrides the group's own ViewState entry.
		/// </summary>
		bool IsLayerVisible(PdfCosDictionary group, PdfLayerRenderTarget target)
		{
			if ((target == PdfLayerRenderTarget.Default))
			{
				return true;
			}

			// The starting value is true only when ViewState equals the RebuildConfig(3362)
			// string, so a missing entry starts hidden.
			bool visible = group.GetKeyValueAsString(PdfCustomNames.ViewState, "") == ProcessEditor.RebuildConfig(3362);

			// Without a Usage dictionary, the starting value is the result.
			PdfCosDictionary usage = group[PdfNames.Usage] as PdfCosDictionary;
			if ((usage != null))
			{
				PdfCosDictionary view = usage[PdfNames.View] as PdfCosDictionary;
				if ((view != null))
				{
					string viewState = view.GetKeyValueAsString(PdfNames.ViewState, "");
					// The RebuildConfig(3362) value shows the group, RebuildConfig(3369) hides it,
					// and any other value keeps the previous result.
					if (viewState == ProcessEditor.RebuildConfig(3362))
					{
						visible = true;
					}
					else if (viewState == ProcessEditor.RebuildConfig(3369))
					{
						visible = false;
					}
				}
				PdfCosDictionary print;
				// Only Print and Export have their own overrides; other targets end with the View
				// result.
				switch (target)
				{
					case PdfLayerRenderTarget.Print:
						// For Print, the PrintState value is checked with the same two strings as
						// above.
						print = usage[PdfNames.Print] as PdfCosDictionary;
						if ((print != null))
						{
							string printState = print.GetKeyValueAsString(PdfNames.PrintState, "");
							if (printState == ProcessEditor.RebuildConfig(3362))
							{
								visible = true;
							}
							else if (printState == ProcessEditor.RebuildConfig(3369))
							{
								visible = false;
							}
						}
						break;
					case PdfLayerRenderTarget.Export:
						// For Export, the ExportState value is checked the same way.
						PdfCosDictionary export = usage[PdfNames.Export] as PdfCosDictionary;
						if ((export != null))
						{
							string exportState = export.GetKeyValueAsString(PdfNames.ExportState, "");
							if (exportState == ProcessEditor.RebuildConfig(3362))
							{
								visible = true;
							}
							else if (exportState == ProcessEditor.RebuildConfig(3369))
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
