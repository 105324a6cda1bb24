using System;
using System.Collections.Generic;
using MivaFen.Core.Exceptions;
using MivaFen.Graphics.Text;
using MivaFen.Content;
using MivaFen.Rendering;
using MivaFen.Core.Cos;
using MivaFen.Graphics.Operators;
using MivaFen.Core;
using MivaFen.Rendering.Core;
using MivaFen.Imaging;
using MivaFen.Graphics;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Mono
{
	internal partial class ImageResolver : PdfContentParser
	{

		/// <summary>
		/// Builds a resolver with a fresh top state and the clip and text-object counters at zero.
		/// The top entry of the base stack is replaced by a PdfRenderingGraphicsState because the
		/// handlers cast Peek() to that type and use its extra members. Pop requires the stack to
		/// hold an entry at this point.
		/// </summary>
		internal ImageResolver(Dictionary<long, Object> fonts, int pageNumber, List<PdfRenderingError> renderingErrors, byte[] content, PdfLayerRenderTarget target, PdfCosDictionary layers, bool blackWhiteOnly, int currentLayerLevel)
			:
			base(null, content)
		{
			_instanceGuid = System.Guid.NewGuid().ToString();

			this.graphicsState.Pop();
			this.graphicsState.Push(new PdfRenderingGraphicsState());

			// _lastMoveToPoint is a reusable MoveTo at (0,0), since a new double[2] is
			// zero-filled. When the path object is reused, ClearPathData puts this stub back as
			// the path's only item.
			_lastMoveToPoint = new GraphicPathItem();
			_lastMoveToPoint.ItemCommand = GraphicPathItemCommand.MoveTo;
			_lastMoveToPoint.Points = new double[2];

			// The path starts out holding only this stub, and W and W* treat that shape as an
			// empty path.
			_path = new GraphicPath(_lastMoveToPoint);

			_lastStrokePatternColorSpace = new Dictionary<string, PdfColorSpace>();
			_fonts = new Dictionary<string, object>();

			// The object-number font cache is the caller's own dictionary, not a copy. Fonts
			// loaded here are therefore visible to every resolver given the same dictionary, while
			// _fonts belongs to this instance alone.
			_cachedFonts = fonts;
			// Scratch buffer that the font's GenerateContext and GenerateControl fill with metrics
			// during glyph layout. The same array is reused for every glyph instead of being
			// allocated per call.
			_tempDoubleOperands = new double[64];
			_clipDepth = 0;
			_increaseComponent = 0;
			// Under this default, invalid operators and extra Q operators are logged and then
			// thrown, while XObject, inline image and font problems are only logged.
			_resolveCondition = PdfRenderingErrorHandling.IgnorePageContentErrors;

			_pageNumber = pageNumber;
			_renderingErrors = renderingErrors;
			_target = target;
			_layers = layers;

			// The stack holds one flag per open BDC or BMC, and it is only touched when a layer
			// target is set. Rendering starts out allowed.
			_markedContentStack = new Stack<bool>();
			_canRender = true;
			// _pathDrawOp takes the blackWhiteOnly argument, and within the code here its only use
			// is to choose how ClearPathData resets the path.
			_pathDrawOp = blackWhiteOnly;

			_graphicsStates = new Stack<PdfRenderingGraphicsState>();

			_currentLayerLevel = currentLayerLevel;
		}

		/// <summary>
		/// Builds a resolver that continues from an existing rendering state. The new top state is
		/// a copy of graphicsState, either pooled or new. The clip depth and the text-object
		/// counter continue from it, so BT numbering carries on instead of restarting at zero.
		/// </summary>
		internal ImageResolver(PdfRenderingGraphicsState graphicsState, Dictionary<long, Object> fonts, int pageNumber, List<PdfRenderingError> renderingErrors, byte[] content, PdfLayerRenderTarget target, PdfCosDictionary layers, bool blackWhiteOnly, int currentLayerLevel)
			:
			base(null, graphicsState, content)
		{
			// The pool is created first because GetNextGraphicsState, called a few lines below,
			// reads _graphicsStates.Count. If this line moved after that call, it would throw
			// NullReferenceException.
			_graphicsStates = new Stack<PdfRenderingGraphicsState>();

			_instanceGuid = System.Guid.NewGuid().ToString();

			this.graphicsState.Pop();
			this.graphicsState.Push(GetNextGraphicsState(graphicsState));

			_lastMoveToPoint = new GraphicPathItem();
			_lastMoveToPoint.ItemCommand = GraphicPathItemCommand.MoveTo;
			_lastMoveToPoint.Points = new double[2];

			_path = new GraphicPath(_lastMoveToPoint);

			_lastStrokePatternColorSpace = new Dictionary<string, PdfColorSpace>();
			_fonts = new Dictionary<string, object>();

			_cachedFonts = fonts;
			_tempDoubleOperands = new double[64];
			_clipDepth = graphicsState.ClipDepth;
			_increaseComponent = graphicsState.IncreaseComponent;
			_resolveCondition = PdfRenderingErrorHandling.IgnorePageContentErrors;

			_pageNumber = pageNumber;
			_renderingErrors = renderingErrors;
			_target = target;
			_layers = layers;

			_markedContentStack = new Stack<bool>();
			_canRender = true;
			_pathDrawOp = blackWhiteOnly;

			_currentLayerLevel = currentLayerLevel;
		}

		/// <summary>
		/// Exposes the clip depth counter. In this class it is assigned only by the constructors
		/// and by this setter.
		/// </summary>
		internal int ConnectProject
		{
			get
			{
				return _clipDepth;
			}
			set
			{
				_clipDepth = value;
			}
		}

		/// <summary>
		/// Exposes the text-object counter that every BT increments and stamps on the current
		/// state.
		/// </summary>
		internal int NavigateTreeNode
		{
			get
			{
				return _increaseComponent;
			}
			set
			{
				_increaseComponent = value;
			}
		}

		/// <summary>
		/// Decoder context passed to PdfImageDecoder.Decode for Do images and to HandleInlineImage
		/// for BI. It stays null unless this setter assigns it.
		/// </summary>
		internal PdfImageDecoderContext SplitView
		{
			get
			{
				return _sharedDecoderContext;
			}
			set
			{
				_sharedDecoderContext = value;
			}
		}

		/// <summary>
		/// Error policy read by every error branch in this class. HandleOperator shows how each
		/// value maps to throwing, logging and throwing, or logging only.
		/// </summary>
		internal PdfRenderingErrorHandling ResolveCondition
		{
			get
			{
				return _resolveCondition;
			}
			set
			{
				_resolveCondition = value;
			}
		}

		/// <summary>
		/// Returns a state filled from currentGraphicsState. It reuses an object that Q put into
		/// _graphicsStates when one exists and allocates a new one otherwise. Because Q recycles
		/// popped states, a state object must not be kept after its Q: the next q can hand it out
		/// again and overwrite its values.
		/// </summary>
		private PdfRenderingGraphicsState GetNextGraphicsState(PdfRenderingGraphicsState currentGraphicsState)
		{
			PdfRenderingGraphicsState newGraphicsState;

			if (_graphicsStates.Count == 0)
			{
				newGraphicsState = new PdfRenderingGraphicsState();
			}
			else
			{
				newGraphicsState = _graphicsStates.Pop();
			}

			newGraphicsState.UpdateFromGraphicsState(currentGraphicsState);

			return newGraphicsState;
		}

		/// <summary>
		/// Resets the current path to a single placeholder MoveTo at (0,0). A clip still pending
		/// here (hidden content) is dropped, because it holds a reference to the path object.
		/// </summary>
		private void ClearPathData()
		{
			_lastDrawContext = null;

			// With _pathDrawOp set, every reset creates a new GraphicPath, so the path object
			// already passed to a callback is not touched again here. Otherwise the single path
			// object and the _lastMoveToPoint stub are reset in place.
			if (_pathDrawOp)
			{
				GraphicPathItem moveToStub = new GraphicPathItem();
				moveToStub.ItemCommand = GraphicPathItemCommand.MoveTo;
				moveToStub.Points = new double[2];

				_path = new GraphicPath(moveToStub);
			}
			else
			{
				// Start and SearchLine both point at the stub, and its Next link is cut, which
				// leaves a one-item path. PointCount 2 and OperatorCount 1 describe one MoveTo
				// with an x and a y.
				_path.Start = _lastMoveToPoint;
				_path.SearchLine = _lastMoveToPoint;
				_lastMoveToPoint.Next = null;

				_path.PointCount = 2;
				_path.OperatorCount = 1;

				_path.CopyPage();
			}
		}

		/// <summary>
		/// Handles one parsed operator. Numeric operands are read from doubleOperands starting at
		/// index 1, and names, arrays and strings come from objectOperands. The marked-content
		/// operators update visibility first and then continue through the main chain, where they
		/// match no branch. Operators that the enum defines but that have no branch here are
		/// ignored.
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
		{
			// An operator that fails IsValidOperator is only reported under the policy and is
			// never executed.
			if (!this.IsValidOperator(op, doubleOperands, objectOperands))
			{
				string errorMessage = string.Format(DiskLoader.JoinPackage(1), op, doubleOperands[0], objectOperands.Count);

				// Both Throw modes throw at once. The four Ignore modes first log a
				// PdfRenderingError, then IgnorePageContentErrors and IgnoreAllErrors throw with
				// the same message, while the two Continue modes skip the operator and carry on.
				switch (_resolveCondition)
				{
					case PdfRenderingErrorHandling.ThrowException:
					case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
						throw new PdfInvalidPageContentException(errorMessage);

					case PdfRenderingErrorHandling.IgnorePageContentErrors:
					case PdfRenderingErrorHandling.IgnoreAllErrors:
					case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
					case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
						PdfRenderingError renderError = new PdfRenderingError(_pageNumber, PdfRenderingErrorType.InvalidPageContentOperator, errorMessage);

						_renderingErrors.Add(renderError);

						if (_resolveCondition == PdfRenderingErrorHandling.IgnorePageContentErrors || _resolveCondition == PdfRenderingErrorHandling.IgnoreAllErrors)
						{
							throw new PdfInvalidPageContentException(renderError.Message);
						}
						break;
				}
			}
			else
			{
				if (op == PdfContentStreamOperatorType.BDC)
				{
					// With target None there is no marked-content bookkeeping at all, so
					// _canRender stays true for the whole stream.
					if (_target != PdfLayerRenderTarget.None)
					{
						bool visibility = true;

						// Only a BDC with two or more operands, whose first operand is a name
						// equal to DiskLoader.JoinPackage(211), is looked up. The second name is
						// resolved in the property resources and passed to CloneDatabase. Any
						// other BDC, or a name with no resource, counts as visible.
						if (objectOperands.Count > 1)
						{
							PdfCosName memberType = objectOperands[0] as PdfCosName;

							if (memberType != null)
							{
								if (memberType.Value == DiskLoader.JoinPackage(211))
								{
									PdfCosName layerName = objectOperands[1] as PdfCosName;

									if (layerName != null)
									{
										PdfCosDictionary layer = (this.context as PdfContentStreamContainer).GetPropertyResource(layerName);

										if (layer != null)
										{
											visibility = this.CloneDatabase(layer, _target);
										}

									}
								}
							}
						}

						// Content nested in hidden content cannot become visible, because the new
						// flag is ANDed with the current one. Example: an outer hidden BDC pushes
						// false, and an inner visible BDC then pushes true && false = false.
						visibility = visibility && _canRender;
						_markedContentStack.Push(visibility);
						_canRender = visibility;
					}
				}
				else if (op == PdfContentStreamOperatorType.BMC)
				{
					if (_target != PdfLayerRenderTarget.None)
					{
						// BMC names no layer, so it repeats the top flag (or true when the stack
						// is empty). This keeps every push paired with an EMC pop, and _canRender
						// is left unchanged.
						bool visibility = _markedContentStack.Count > 0 ? _markedContentStack.Peek() : true;

						_markedContentStack.Push(visibility);
					}
				}
				else if (op == PdfContentStreamOperatorType.EMC)
				{
					if (_target != PdfLayerRenderTarget.None)
					{
						// EMC pops only when something is open, so a stray EMC does not throw. It
						// then sets _canRender from the new top, or to true when the stack is
						// empty. Example: hidden BDC, BMC, EMC leaves false on top, and a second
						// EMC empties the stack so rendering resumes.
						if (_markedContentStack.Count > 0)
						{
							_markedContentStack.Pop();
						}

						_canRender = _markedContentStack.Count > 0 ? _markedContentStack.Peek() : true;
					}
				}

				// q and qq push a copy of the current state (pooled when possible) and pass the
				// new top to fontInstance.
				if (op == PdfContentStreamOperatorType.q || op == PdfContentStreamOperatorType.qq)
				{
					PdfGraphicsState oldGraphicsState = this.graphicsState.Peek();
					this.graphicsState.Push(this.GetNextGraphicsState(oldGraphicsState as PdfRenderingGraphicsState));
					this.fontInstance.Invoke(this.graphicsState.Peek() as PdfRenderingGraphicsState);
				}
				else if (op == PdfContentStreamOperatorType.Q)
				{
					// Q discards any pending W or W* clip before restoring. A clip that no
					// painting operator or n has applied by this point therefore never takes
					// effect.
					_lastDrawContext = null;

					// The bottom state is never popped. A popped state goes into the pool for the
					// next q, and childFilter receives the state that is current again. A Q with
					// only one state left is reported as TooManyGraphicsStateRestores under the
					// same policy as an invalid operator.
					if (this.graphicsState.Count > 1)
					{
						PdfGraphicsState oldGraphicsState = this.graphicsState.Peek();
						this.graphicsState.Pop();

						_graphicsStates.Push(oldGraphicsState as PdfRenderingGraphicsState);

						oldGraphicsState = this.graphicsState.Peek();
						this.childFilter.Invoke(oldGraphicsState as PdfRenderingGraphicsState);
					}
					else
					{
						switch (_resolveCondition)
						{
							case PdfRenderingErrorHandling.ThrowException:
							case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
								throw new PdfInvalidPageContentException(DiskLoader.JoinPackage(218));

							case PdfRenderingErrorHandling.IgnorePageContentErrors:
							case PdfRenderingErrorHandling.IgnoreAllErrors:
							case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
							case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
								PdfRenderingError renderError = new PdfRenderingError(_pageNumber, PdfRenderingErrorType.TooManyGraphicsStateRestores, DiskLoader.JoinPackage(218));
								_renderingErrors.Add(renderError);

								if (_resolveCondition == PdfRenderingErrorHandling.IgnorePageContentErrors || _resolveCondition == PdfRenderingErrorHandling.IgnoreAllErrors)
								{
									throw new PdfInvalidPageContentException(renderError.Message);
								}
								break;
						}
					}
				}
				else if (op == PdfContentStreamOperatorType.gs)
				{
					// gs copies the values of the named ExtGState into the current state (see
					// HandleGraphicsState).
					PdfCosName graphicsState = objectOperands[0] as PdfCosName;
					this.HandleGraphicsState(graphicsState, this.graphicsState.Peek());
				}
				else if (op == PdfContentStreamOperatorType.CS)
				{
					PdfCosName colorSpace = objectOperands[0] as PdfCosName;
					// CS sets the stroke color space through IncreaseContext, and cs sets the fill
					// color space through FindActivator. RG, K and G reuse the first helper and
					// rg, k and g the second, each with a device space name.
					this.IncreaseContext(colorSpace);
				}
				else if (op == PdfContentStreamOperatorType.cs)
				{
					PdfCosName colorSpace = objectOperands[0] as PdfCosName;
					this.FindActivator(colorSpace);
				}
				else if (op == PdfContentStreamOperatorType.SC)
				{
					PdfGraphicsState graphicsState = this.graphicsState.Peek();
					// SC copies from index 1 exactly as many values as the stroke space has
					// components. Example: in a three-component space, SC 1 0.5 0 stores {1, 0.5,
					// 0}, and any further operands are dropped.
					double[] operands = new double[graphicsState.StrokeColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, operands, 0, operands.Length);
					graphicsState.StrokeColor = operands;
				}
				else if (op == PdfContentStreamOperatorType.SCN)
				{
					PdfGraphicsState graphicsState = this.graphicsState.Peek();

					// SCN does nothing while no stroke color space is set.
					if (graphicsState.StrokeColorSpace != null)
					{
						if (graphicsState.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
						{
							// In a Pattern space, the name operand's ToString is stored as the
							// color space ID, and the pattern resource then decides the paint.
							graphicsState.StrokeColorSpaceID = objectOperands[0].ToString();

							PdfCosDictionary pattern = (this.context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);

							if (pattern != null)
							{
								// PatternType defaults to 0 and PaintType to 1, so a pattern
								// without PatternType only sets the ID. Type 1 patterns reach
								// containerList with true (the stroke side). Type 2 patterns
								// become a new stroke GraphicPattern whose Shading is built by
								// HandleShadingPattern from the pattern dictionary.
								int patternType = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);

								if (patternType == 1)
								{
									// For PaintType 2, four values are always copied from index 1
									// into StrokeColor before containerList runs, whatever the
									// component count of the underlying space.
									if ((int)(pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1)) == 2)
									{
										double[] operands = new double[4];
										Array.Copy(doubleOperands, 1, operands, 0, operands.Length);
										graphicsState.StrokeColor = operands;
									}

									this.containerList.Invoke(pattern, graphicsState as PdfRenderingGraphicsState, true);
								}
								else if (patternType == 2)
								{
									(graphicsState as PdfRenderingGraphicsState).StrokePattern = new GraphicPattern();
									(graphicsState as PdfRenderingGraphicsState).StrokePattern.Shading = this.HandleShadingPattern(graphicsState, pattern);
								}
							}
						}
						else
						{
							// Outside Pattern spaces, SCN behaves exactly like SC.
							double[] operands = new double[graphicsState.StrokeColorSpace.ColorComponentCount];
							Array.Copy(doubleOperands, 1, operands, 0, operands.Length);
							graphicsState.StrokeColor = operands;
						}
					}
				}
				else if (op == PdfContentStreamOperatorType.sc)
				{
					PdfGraphicsState graphicsState = this.graphicsState.Peek();
					double[] operands = new double[graphicsState.FillColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, operands, 0, operands.Length);
					graphicsState.FillColor = operands;
				}
				else if (op == PdfContentStreamOperatorType.scn)
				{
					// scn mirrors SCN for the fill side: it sets FillColorSpaceID, FillColor and
					// FillPattern, and passes false to containerList.
					PdfGraphicsState graphicsState = this.graphicsState.Peek();

					if (graphicsState.FillColorSpace != null)
					{
						if (graphicsState.FillColorSpace.Type == PdfColorSpaceType.Pattern)
						{
							graphicsState.FillColorSpaceID = objectOperands[0].ToString();

							PdfCosDictionary pattern = (this.context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);

							if (pattern != null)
							{
								int patternType = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);

								if (patternType == 1)
								{
									if ((int)(pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1)) == 2)
									{
										double[] operands = new double[4];
										Array.Copy(doubleOperands, 1, operands, 0, operands.Length);
										graphicsState.FillColor = operands;
									}

									this.containerList.Invoke(pattern, graphicsState as PdfRenderingGraphicsState, false);
								}
								else if (patternType == 2)
								{
									(graphicsState as PdfRenderingGraphicsState).FillPattern = new GraphicPattern();
									(graphicsState as PdfRenderingGraphicsState).FillPattern.Shading = this.HandleShadingPattern(graphicsState, pattern);
								}
							}
						}
						else
						{
							double[] operands = new double[graphicsState.FillColorSpace.ColorComponentCount];
							Array.Copy(doubleOperands, 1, operands, 0, operands.Length);
							graphicsState.FillColor = operands;
						}
					}
				}
				else if (op == PdfContentStreamOperatorType.RG)
				{
					// RG first switches the stroke space to DeviceRGB, so the copy below uses that
					// space's component count of three. Example: RG 1 0 0 copies
					// doubleOperands[1..3] into StrokeColor.
					this.IncreaseContext(PdfNames.DeviceRGB);

					PdfGraphicsState graphicsState = this.graphicsState.Peek();
					double[] operands = new double[graphicsState.StrokeColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, operands, 0, operands.Length);
					graphicsState.StrokeColor = operands;
				}
				else if (op == PdfContentStreamOperatorType.rg)
				{
					this.FindActivator(PdfNames.DeviceRGB);

					PdfGraphicsState graphicsState = this.graphicsState.Peek();
					double[] operands = new double[graphicsState.FillColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, operands, 0, operands.Length);
					graphicsState.FillColor = operands;
				}
				else if (op == PdfContentStreamOperatorType.K)
				{
					// K follows the same steps with DeviceCMYK and copies four values. G uses
					// DeviceGray and copies one.
					this.IncreaseContext(PdfNames.DeviceCMYK);

					PdfGraphicsState graphicsState = this.graphicsState.Peek();
					double[] operands = new double[graphicsState.StrokeColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, operands, 0, operands.Length);
					graphicsState.StrokeColor = operands;
				}
				else if (op == PdfContentStreamOperatorType.k)
				{
					this.FindActivator(PdfNames.DeviceCMYK);

					PdfGraphicsState graphicsState = this.graphicsState.Peek();
					double[] operands = new double[graphicsState.FillColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, operands, 0, operands.Length);
					graphicsState.FillColor = operands;
				}
				else if (op == PdfContentStreamOperatorType.G)
				{
					this.IncreaseContext(PdfNames.DeviceGray);

					PdfGraphicsState graphicsState = this.graphicsState.Peek();
					double[] operands = new double[graphicsState.StrokeColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, operands, 0, operands.Length);
					graphicsState.StrokeColor = operands;
				}
				else if (op == PdfContentStreamOperatorType.g)
				{
					this.FindActivator(PdfNames.DeviceGray);

					PdfGraphicsState graphicsState = this.graphicsState.Peek();
					double[] operands = new double[graphicsState.FillColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, operands, 0, operands.Length);
					graphicsState.FillColor = operands;
				}
				else if (op == PdfContentStreamOperatorType.cm)
				{
					// cm builds a PdfMatrix from the six operands and multiplies it into the
					// current state's CTM object. The return value is not used, so only the call
					// on that CTM object carries the change.
					PdfMatrix mTrx = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					this.graphicsState.Peek().CTM.Multiply(mTrx, false);
				}
				else if (op == PdfContentStreamOperatorType.m)
				{
					// When the item in SearchLine is a MoveTo, m overwrites its coordinates
					// instead of adding a second MoveTo, so m after m, or after the reset stub,
					// leaves a single MoveTo. Otherwise m appends a new MoveTo through
					// DeleteDrive.
					if (_path.SearchLine.ItemCommand == GraphicPathItemCommand.MoveTo)
					{
						_path.SearchLine.Points = new double[] { doubleOperands[1], doubleOperands[2] };
					}
					else
					{
						GraphicPathItem pathItem = new GraphicPathItem();
						pathItem.ItemCommand = GraphicPathItemCommand.MoveTo;
						pathItem.Points = new double[] { doubleOperands[1], doubleOperands[2] };

						_path.DeleteDrive(pathItem);
					}
				}
				else if (op == PdfContentStreamOperatorType.l)
				{
					// l appends a LineTo after whatever item is last; right after a reset, that is
					// the (0,0) stub.
					GraphicPathItem pathItem = new GraphicPathItem();
					pathItem.ItemCommand = GraphicPathItemCommand.LineTo;
					pathItem.Points = new double[] { doubleOperands[1], doubleOperands[2] };

					_path.DeleteDrive(pathItem);
				}
				else if (op == PdfContentStreamOperatorType.re)
				{
					// Example: re 10 20 100 50 produces MoveTo (10,20), LineTo (110,20), (110,70),
					// (10,70), then ClosePath and MoveTo (10,20). A negative width or height only
					// reverses the direction the corners are visited.
					double x = doubleOperands[1];
					double y = doubleOperands[2];
					double width = doubleOperands[3];
					double height = doubleOperands[4];

					GraphicPathItem pathItem = null;

					if (_path.SearchLine.ItemCommand == GraphicPathItemCommand.MoveTo)
					{
						_path.SearchLine.Points = new double[] { x, y };
					}
					else
					{
						pathItem = new GraphicPathItem();
						pathItem.ItemCommand = GraphicPathItemCommand.MoveTo;
						pathItem.Points = new double[] { x, y };

						_path.DeleteDrive(pathItem);
					}

					pathItem = new GraphicPathItem();
					pathItem.ItemCommand = GraphicPathItemCommand.LineTo;
					pathItem.Points = new double[] { (x + width), y };
					_path.DeleteDrive(pathItem);

					pathItem = new GraphicPathItem();
					pathItem.ItemCommand = GraphicPathItemCommand.LineTo;
					pathItem.Points = new double[] { (x + width), (y + height) };
					_path.DeleteDrive(pathItem);

					pathItem = new GraphicPathItem();
					pathItem.ItemCommand = GraphicPathItemCommand.LineTo;
					pathItem.Points = new double[] { x, (y + height) };
					_path.DeleteDrive(pathItem);

					pathItem = new GraphicPathItem();
					pathItem.ItemCommand = GraphicPathItemCommand.ClosePath;
					pathItem.Points = new double[0];
					_path.DeleteDrive(pathItem);

					// The final MoveTo back to the corner leaves a MoveTo at the tail, so a
					// following m or re overwrites it instead of adding another subpath start.
					pathItem = new GraphicPathItem();
					pathItem.ItemCommand = GraphicPathItemCommand.MoveTo;
					pathItem.Points = new double[] { x, y };
					_path.DeleteDrive(pathItem);
				}
				else if (op == PdfContentStreamOperatorType.c)
				{
					// c stores two control points and an end point. v and y each store four
					// values, and CurveToV or CurveToY marks which control point is taken from an
					// existing point.
					GraphicPathItem pathItem = new GraphicPathItem();
					pathItem.ItemCommand = GraphicPathItemCommand.CurveTo;
					pathItem.Points = new double[] { doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6] };

					_path.DeleteDrive(pathItem);
				}
				else if (op == PdfContentStreamOperatorType.v)
				{
					GraphicPathItem pathItem = new GraphicPathItem();
					pathItem.ItemCommand = GraphicPathItemCommand.CurveToV;
					pathItem.Points = new double[] { doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4] };

					_path.DeleteDrive(pathItem);
				}
				else if (op == PdfContentStreamOperatorType.y)
				{
					GraphicPathItem pathItem = new GraphicPathItem();
					pathItem.ItemCommand = GraphicPathItemCommand.CurveToY;
					pathItem.Points = new double[] { doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4] };

					_path.DeleteDrive(pathItem);
				}
				else if (op == PdfContentStreamOperatorType.h)
				{
					GraphicPathItem pathItem = new GraphicPathItem();
					pathItem.ItemCommand = GraphicPathItemCommand.ClosePath;
					pathItem.Points = new double[0];

					_path.DeleteDrive(pathItem);
				}
				else if (op == PdfContentStreamOperatorType.n)
				{
					// n paints nothing. It applies a pending clip from W or W* through
					// keywordsCache and then resets the path.
					if (_lastDrawContext != null)
					{
						this.keywordsCache.Invoke(_lastDrawContext, this.graphicsState.Peek() as PdfRenderingGraphicsState, _lastClip, false);
						_lastDrawContext = null;
					}

					this.ClearPathData();
				}
				else if (op == PdfContentStreamOperatorType.w)
				{
					// w, j and J write the line width, join and cap directly into the current
					// state, and j and J cast the number to the enum.
					this.graphicsState.Peek().LineWidth = doubleOperands[1];
				}
				else if (op == PdfContentStreamOperatorType.j)
				{
					this.graphicsState.Peek().LineJoin = (PdfLineJoin)doubleOperands[1];
				}
				else if (op == PdfContentStreamOperatorType.J)
				{
					this.graphicsState.Peek().LineCap = (PdfLineCap)doubleOperands[1];
				}
				else if (op == PdfContentStreamOperatorType.d)
				{
					// The dash array arrives as an object operand and goes through
					// OptionsManager.JoinPackage, while the phase is a number read from
					// doubleOperands[1].
					PdfGraphicsState graphicsState = this.graphicsState.Peek();

					graphicsState.DashPhase = doubleOperands[1];
					graphicsState.DashPattern = OptionsManager.JoinPackage(objectOperands[0] as PdfCosArray);
				}
				else if (op == PdfContentStreamOperatorType.S)
				{
					// Every painting operator follows the same order: draw through its callback,
					// apply any pending clip with keywordsCache and clear it, then reset the path.
					// The clip set by W or W* is applied only after the shape that carried it has
					// been drawn. When _canRender is false nothing is drawn and no clip is
					// applied, but the path is still reset.
					if (_canRender)
					{
						this.previousReason.Invoke(_path, this.graphicsState.Peek() as PdfRenderingGraphicsState, false);

						if (_lastDrawContext != null)
						{
							this.keywordsCache.Invoke(_lastDrawContext, this.graphicsState.Peek() as PdfRenderingGraphicsState, _lastClip, false);
							_lastDrawContext = null;
						}
					}

					this.ClearPathData();
				}
				else if (op == PdfContentStreamOperatorType.s)
				{
					if (_canRender)
					{
						// s, b and b* append a ClosePath before painting. It is only added when
						// drawing, because the path is cleared right afterwards in either case.
						GraphicPathItem pathItem = new GraphicPathItem();
						pathItem.ItemCommand = GraphicPathItemCommand.ClosePath;
						pathItem.Points = new double[0];

						_path.DeleteDrive(pathItem);

						this.previousReason.Invoke(_path, this.graphicsState.Peek() as PdfRenderingGraphicsState, false);

						if (_lastDrawContext != null)
						{
							this.keywordsCache.Invoke(_lastDrawContext, this.graphicsState.Peek() as PdfRenderingGraphicsState, _lastClip, false);
							_lastDrawContext = null;
						}
					}

					this.ClearPathData();
				}
				else if (op == PdfContentStreamOperatorType.f || op == PdfContentStreamOperatorType.F)
				{
					if (_canRender)
					{
						// f and F both fill through messageHeader with the nonzero Winding rule.
						// f* makes the same call with Alternate (even-odd).
						this.messageHeader.Invoke(_path, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Winding, false);

						if (_lastDrawContext != null)
						{
							this.keywordsCache.Invoke(_lastDrawContext, this.graphicsState.Peek() as PdfRenderingGraphicsState, _lastClip, false);
							_lastDrawContext = null;
						}
					}

					this.ClearPathData();
				}
				else if (op == PdfContentStreamOperatorType.fStar)
				{
					if (_canRender)
					{
						this.messageHeader.Invoke(_path, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Alternate, false);

						if (_lastDrawContext != null)
						{
							this.keywordsCache.Invoke(_lastDrawContext, this.graphicsState.Peek() as PdfRenderingGraphicsState, _lastClip, false);
							_lastDrawContext = null;
						}
					}

					this.ClearPathData();
				}
				else if (op == PdfContentStreamOperatorType.B)
				{
					if (_canRender)
					{
						// B and B* fill and stroke in one parentReason call, with Winding or
						// Alternate respectively.
						this.parentReason.Invoke(_path, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Winding, false);

						if (_lastDrawContext != null)
						{
							this.keywordsCache.Invoke(_lastDrawContext, this.graphicsState.Peek() as PdfRenderingGraphicsState, _lastClip, false);
							_lastDrawContext = null;
						}
					}

					this.ClearPathData();
				}
				else if (op == PdfContentStreamOperatorType.BStar)
				{
					if (_canRender)
					{
						this.parentReason.Invoke(_path, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Alternate, false);

						if (_lastDrawContext != null)
						{
							this.keywordsCache.Invoke(_lastDrawContext, this.graphicsState.Peek() as PdfRenderingGraphicsState, _lastClip, false);
							_lastDrawContext = null;
						}
					}

					this.ClearPathData();
				}
				else if (op == PdfContentStreamOperatorType.b)
				{
					if (_canRender)
					{
						GraphicPathItem pathItem = new GraphicPathItem();
						pathItem.ItemCommand = GraphicPathItemCommand.ClosePath;
						pathItem.Points = new double[0];

						_path.DeleteDrive(pathItem);

						this.parentReason.Invoke(_path, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Winding, false);

						if (_lastDrawContext != null)
						{
							this.keywordsCache.Invoke(_lastDrawContext, this.graphicsState.Peek() as PdfRenderingGraphicsState, _lastClip, false);
							_lastDrawContext = null;
						}
					}

					this.ClearPathData();
				}
				else if (op == PdfContentStreamOperatorType.bStar)
				{
					if (_canRender)
					{
						GraphicPathItem pathItem = new GraphicPathItem();
						pathItem.ItemCommand = GraphicPathItemCommand.ClosePath;
						pathItem.Points = new double[0];

						_path.DeleteDrive(pathItem);

						this.parentReason.Invoke(_path, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Alternate, false);

						if (_lastDrawContext != null)
						{
							this.keywordsCache.Invoke(_lastDrawContext, this.graphicsState.Peek() as PdfRenderingGraphicsState, _lastClip, false);
							_lastDrawContext = null;
						}
					}

					this.ClearPathData();
				}
				else if (op == PdfContentStreamOperatorType.W) //nonzero winding intersect clip
				{
					// A path that still holds only one MoveTo (PointCount 2 and Start is a MoveTo)
					// makes W a no-op, so such a path never becomes a clip. Otherwise the path
					// object itself is stored, not a copy, together with the fill rule for the
					// next painting operator or n.
					if (_path.PointCount == 2)
					{
						if (_path.Start.ItemCommand == GraphicPathItemCommand.MoveTo)
							return;
					}

					_lastDrawContext = _path;
					_lastClip = PdfFillMode.Winding;
				}
				else if (op == PdfContentStreamOperatorType.WStar) //even-odd intersect clip
				{
					// W* follows the same steps as W but records Alternate, the even-odd rule.
					if (_path.PointCount == 2)
					{
						if (_path.Start.ItemCommand == GraphicPathItemCommand.MoveTo)
							return;
					}

					_lastDrawContext = _path;
					_lastClip = PdfFillMode.Alternate;
				}
				else if (op == PdfContentStreamOperatorType.sh)
				{
					// sh builds the named shading through HandleShadingPattern and passes it to
					// timerSet. A plain shading dictionary has no PatternType, so it gets a copy
					// of the current CTM.
					if (_canRender)
					{
						PdfCosName shadingName = objectOperands[0] as PdfCosName;
						GraphicShading shading = this.HandleShadingPattern(this.graphicsState.Peek(), shadingName);
						this.timerSet.Invoke(shading, this.graphicsState.Peek() as PdfRenderingGraphicsState);
					}
				}
				else if (op == PdfContentStreamOperatorType.Do)
				{
					// Do has its own error mapping. ThrowExceptionForAnyErrors throws before
					// logging, IgnoreAllErrors logs and then throws, and every other mode,
					// ThrowException included, only logs. A missing resource, a non-stream object
					// or a failed decode ends the operator, while an empty stream is logged and
					// the subtype is still checked.
					PdfCosName XObjectName;
					PdfCosObject XObject;
					PdfCosStream XObjectStream;
					PdfRenderingError error;

					// Hidden content skips the lookup entirely, so problems inside hidden XObjects
					// are never reported.
					if (_canRender)
					{
						XObjectName = objectOperands[0] as PdfCosName;
						XObject = (this.context as PdfContentStreamContainer).GetXObjectResource(XObjectName);

						if (XObject != null)
						{
							XObjectStream = XObject as PdfCosStream;

							if (XObjectStream == null)
							{
								switch (_resolveCondition)
								{
									case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
										throw new PdfInvalidDataException(DiskLoader.JoinPackage(348) + XObjectName.Value + DiskLoader.JoinPackage(365));

									case PdfRenderingErrorHandling.ThrowException:
									case PdfRenderingErrorHandling.IgnorePageContentErrors:
									case PdfRenderingErrorHandling.IgnoreAllErrors:
									case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
									case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
										error = new PdfRenderingError(_pageNumber, PdfRenderingErrorType.InvalidObjectType, DiskLoader.JoinPackage(348) + XObjectName.Value + DiskLoader.JoinPackage(365));

										_renderingErrors.Add(error);

										if (_resolveCondition == PdfRenderingErrorHandling.IgnoreAllErrors)
										{
											throw new PdfInvalidDataException(error.Message);
										}

										break;
								}
							}
							else
							{
								if (XObjectStream.InternalStream == null || XObjectStream.InternalStream.Length == 0)
								{
									switch (_resolveCondition)
									{
										case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
											throw new PdfInvalidDataException(DiskLoader.JoinPackage(412) + XObjectName.Value);

										case PdfRenderingErrorHandling.ThrowException:
										case PdfRenderingErrorHandling.IgnorePageContentErrors:
										case PdfRenderingErrorHandling.IgnoreAllErrors:
										case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
										case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
											PdfRenderingError _error = new PdfRenderingError(_pageNumber, PdfRenderingErrorType.MissingImageData, DiskLoader.JoinPackage(412) + XObjectName.Value);

											_renderingErrors.Add(_error);

											if (_resolveCondition == PdfRenderingErrorHandling.IgnoreAllErrors)
											{
												throw new PdfInvalidDataException(_error.Message);
											}
											break;
									}
								}

								PdfCosName subType = ((XObjectStream as PdfCosDictionary)[PdfNames.Subtype] as PdfCosName);

								// A stream without a Subtype name is dropped without an error.
								if (subType == null)
									return;

								// The first subtype branch decodes the stream as an image. A mask
								// image goes to activeVariable and any other image to
								// versionInitialized, each wrapped in an ImageRenderingSurface
								// that carries the mask flag. A subtype matching neither branch
								// does nothing.
								if (subType.Value == DiskLoader.JoinPackage(463))
								{
									PdfVisualImage image = PdfImageDecoder.Decode(XObjectStream, true, true, false, _sharedDecoderContext);

									if (image != null)
									{
										if (image.ImageStream != null)
										{
											if (image.IsImageMask)
											{
												this.activeVariable.Invoke(new GraphicImage(new ImageRenderingSurface(image, true)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
											}
											else
											{
												this.versionInitialized.Invoke(new GraphicImage(new ImageRenderingSurface(image, false)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
											}

											return;
										}
									}

									// This point is reached only when decoding returned null or an
									// image without an ImageStream.
									switch (_resolveCondition)
									{
										case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
											throw new PdfInvalidDataException(DiskLoader.JoinPackage(476) + XObjectName.Value + DiskLoader.JoinPackage(511));

										case PdfRenderingErrorHandling.ThrowException:
										case PdfRenderingErrorHandling.IgnorePageContentErrors:
										case PdfRenderingErrorHandling.IgnoreAllErrors:
										case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
										case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
											PdfRenderingError _error = new PdfRenderingError(_pageNumber, PdfRenderingErrorType.MissingImageData, DiskLoader.JoinPackage(476) + XObjectName.Value + DiskLoader.JoinPackage(511));

											_renderingErrors.Add(_error);

											if (_resolveCondition == PdfRenderingErrorHandling.IgnoreAllErrors)
											{
												throw new PdfInvalidDataException(_error.Message);
											}

											break;
									}
								}
								else if (subType.Value == DiskLoader.JoinPackage(554))
								{
									(XObjectStream as PdfCosDictionary)[PdfNames.Parent] = (this.context as PdfContentStreamContainer).ContentStreamContainer;
									// The second subtype branch sets the stream's Parent entry to
									// the current container just before this call and to null
									// after it. The entry is therefore present only while
									// cancelDisposed runs.
									this.cancelDisposed.Invoke(XObjectStream, this.graphicsState.Peek() as PdfRenderingGraphicsState, false);
									(XObjectStream as PdfCosDictionary)[PdfNames.Parent] = null;

									return;
								}
							}
						}
						else
						{
							// No XObject under this name is reported as MissingObject.
							switch (_resolveCondition)
							{
								case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
									throw new PdfInvalidDataException(DiskLoader.JoinPackage(348) + XObjectName.Value + DiskLoader.JoinPackage(565));

								case PdfRenderingErrorHandling.ThrowException:
								case PdfRenderingErrorHandling.IgnorePageContentErrors:
								case PdfRenderingErrorHandling.IgnoreAllErrors:
								case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
								case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
									PdfRenderingError _error = new PdfRenderingError(_pageNumber, PdfRenderingErrorType.MissingObject, DiskLoader.JoinPackage(348) + XObjectName.Value + DiskLoader.JoinPackage(565));

									_renderingErrors.Add(_error);

									if (_resolveCondition == PdfRenderingErrorHandling.IgnoreAllErrors)
									{
										throw new PdfInvalidDataException(_error.Message);
									}

									break;
							}
						}
					}
				}
				else if (op == PdfContentStreamOperatorType.BI)
				{
					// HandleInlineImage runs before the visibility check, so the inline image is
					// read even in hidden content. Only drawing and error reporting depend on
					// _canRender.
					PdfVisualImage image = this.HandleInlineImage(this.context as PdfContentStreamContainer, null, true, _sharedDecoderContext);
					if (_canRender)
					{
						if (image != null)
						{
							if (image.ImageStream != null)
							{
								if (image.IsImageMask)
								{
									this.activeVariable.Invoke(new GraphicImage(new ImageRenderingSurface(image, true)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
								}
								else
								{
									this.versionInitialized.Invoke(new GraphicImage(new ImageRenderingSurface(image, false)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
								}

								return;
							}
						}

						switch (_resolveCondition)
						{
							case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
								throw new PdfInvalidDataException(DiskLoader.JoinPackage(604));

							case PdfRenderingErrorHandling.ThrowException:
							case PdfRenderingErrorHandling.IgnorePageContentErrors:
							case PdfRenderingErrorHandling.IgnoreAllErrors:
							case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
							case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
								PdfRenderingError _error = new PdfRenderingError(_pageNumber, PdfRenderingErrorType.MissingImageData, DiskLoader.JoinPackage(604));

								_renderingErrors.Add(_error);

								if (_resolveCondition == PdfRenderingErrorHandling.IgnoreAllErrors)
								{
									throw new PdfInvalidDataException(_error.Message);
								}
								break;
						}
					}
				}
				else if (op == PdfContentStreamOperatorType.BT)
				{
					// BT numbers the text objects: the shared counter goes up and the new value is
					// stamped on the state. Example: the third BT in a resolver that started at 0
					// stamps 3. Tm and Tlm are set to the same identity matrix object, and
					// DeployOptions, the matrix that glyph advances translate, gets a separate
					// one.
					PdfRenderingGraphicsState graphicsState = this.graphicsState.Peek() as PdfRenderingGraphicsState;

					_increaseComponent++;
					graphicsState.IncreaseComponent = _increaseComponent;

					graphicsState.Tm = new PdfMatrix();
					graphicsState.Tlm = graphicsState.Tm;
					graphicsState.DeployOptions = new PdfMatrix();
				}
				else if (op == PdfContentStreamOperatorType.ET)
				{
					PdfRenderingGraphicsState graphicsState = this.graphicsState.Peek() as PdfRenderingGraphicsState;

					// ET passes any BuildNode on the state to keywordsCache with Winding and true,
					// then clears it so it is applied only once.
					if (graphicsState.BuildNode != null)
					{
						this.keywordsCache.Invoke(graphicsState.BuildNode, graphicsState, PdfFillMode.Winding, true);
						graphicsState.BuildNode = null;
					}
				}
				else if (op == PdfContentStreamOperatorType.Tm)
				{
					// Tm and Tlm share one new matrix and DeployOptions gets a copy. Td, TD and T*
					// later replace Tm with a copy, so only Tlm is moved in place.
					PdfMatrix trMx = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);

					PdfRenderingGraphicsState graphicsState = this.graphicsState.Peek() as PdfRenderingGraphicsState;

					graphicsState.Tm = trMx;
					graphicsState.Tlm = trMx;
					graphicsState.DeployOptions = new PdfMatrix(trMx);
				}
				else if (op == PdfContentStreamOperatorType.Tr)
				{
					this.graphicsState.Peek().TextRenderingMode = (PdfTextRenderingMode)doubleOperands[1];
				}
				else if (op == PdfContentStreamOperatorType.Tz)
				{
					// Example: Tz 80 stores 0.8. DoTextShowGlyphIndex uses it to scale glyph width
					// and x advance, and DoTextShowNumber uses it to scale x shifts.
					this.graphicsState.Peek().HorizontalScaling = doubleOperands[1] / 100; //percentage
				}
				else if (op == PdfContentStreamOperatorType.Ts)
				{
					this.graphicsState.Peek().TextRise = doubleOperands[1];
				}
				else if (op == PdfContentStreamOperatorType.Tc)
				{
					this.graphicsState.Peek().CharacterSpacing = doubleOperands[1];
				}
				else if (op == PdfContentStreamOperatorType.Tw)
				{
					this.graphicsState.Peek().WordSpacing = doubleOperands[1];
				}
				else if (op == PdfContentStreamOperatorType.TL)
				{
					this.graphicsState.Peek().TextLeading = doubleOperands[1];
				}
				else if (op == PdfContentStreamOperatorType.Td)
				{
					PdfRenderingGraphicsState graphicsState = this.graphicsState.Peek() as PdfRenderingGraphicsState;

					// Td translates Tlm by the two operands and then resets Tm and DeployOptions
					// to copies of it, so the next glyph starts at the new line start.
					graphicsState.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
					graphicsState.Tm = new PdfMatrix(graphicsState.Tlm);
					graphicsState.DeployOptions = new PdfMatrix(graphicsState.Tlm);
				}
				else if (op == PdfContentStreamOperatorType.TD)
				{
					PdfRenderingGraphicsState graphicsState = this.graphicsState.Peek() as PdfRenderingGraphicsState;

					// TD also sets the leading to the negated second operand. Example: TD 0 -14
					// gives TextLeading 14, which a later T*, ' or " uses.
					graphicsState.TextLeading = -doubleOperands[2];

					graphicsState.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
					graphicsState.Tm = new PdfMatrix(graphicsState.Tlm);
					graphicsState.DeployOptions = new PdfMatrix(graphicsState.Tlm);
				}
				else if (op == PdfContentStreamOperatorType.TStar)
				{
					PdfRenderingGraphicsState graphicsState = this.graphicsState.Peek() as PdfRenderingGraphicsState;

					// Example: with leading 14, T* translates the line start by (0, -14) and
					// resets Tm and DeployOptions from it.
					graphicsState.Tlm.Translate(0, -graphicsState.TextLeading);
					graphicsState.Tm = new PdfMatrix(graphicsState.Tlm);
					graphicsState.DeployOptions = new PdfMatrix(graphicsState.Tlm);
				}
				else if (op == PdfContentStreamOperatorType.Tf)
				{
					PdfCosName fontName = objectOperands[0] as PdfCosName;

					double fontSize = doubleOperands[1];

					PdfRenderingGraphicsState graphicsState = this.graphicsState.Peek() as PdfRenderingGraphicsState;

					// The font object returned by HandleFont is stored in DeleteServer. When that
					// value is null, later text show operators return without laying out anything.
					graphicsState.DeleteServer = this.HandleFont(graphicsState, fontName);
					graphicsState.FontSize = fontSize;
				}

				else if (op == PdfContentStreamOperatorType.Tj || op == PdfContentStreamOperatorType.TJ)
				{
					if (_canRender)
					{
						// Tj and TJ share HandleTextShow, which tells a string from an array by
						// the operand's type.
						this.HandleTextShow(objectOperands[0]);
					}
				}
				else if (op == PdfContentStreamOperatorType.SingleQuotationMark)
				{
					if (_canRender)
					{
						// The ' operator moves to the next line exactly as T* does and then shows
						// its string operand.
						PdfRenderingGraphicsState graphicsState = this.graphicsState.Peek() as PdfRenderingGraphicsState;

						graphicsState.Tlm.Translate(0, -graphicsState.TextLeading);
						graphicsState.Tm = new PdfMatrix(graphicsState.Tlm);
						graphicsState.DeployOptions = new PdfMatrix(graphicsState.Tlm);

						this.HandleTextShow(objectOperands[0]);
					}
				}
				else if (op == PdfContentStreamOperatorType.DoubleQuotationMark)
				{
					if (_canRender)
					{
						// The " operator takes word spacing and character spacing from the first
						// two numbers, then moves to the next line and shows the string object
						// operand.
						PdfRenderingGraphicsState graphicsState = this.graphicsState.Peek() as PdfRenderingGraphicsState;

						graphicsState.WordSpacing = doubleOperands[1];
						graphicsState.CharacterSpacing = doubleOperands[2];
						graphicsState.Tlm.Translate(0, -graphicsState.TextLeading);
						graphicsState.Tm = new PdfMatrix(graphicsState.Tlm);
						graphicsState.DeployOptions = new PdfMatrix(graphicsState.Tlm);

						this.HandleTextShow(objectOperands[0]);
					}
				}
				else
				{
					// Only operator values outside the enum reach this error path, reported as
					// InvalidPageContentToken. Defined operators without a branch pass through
					// silently.
					if (Enum.IsDefined(typeof(PdfContentStreamOperatorType), op) == false)
					{
						string errorMessage = DiskLoader.JoinPackage(689);

						switch (_resolveCondition)
						{
							case PdfRenderingErrorHandling.ThrowException:
							case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
								throw new PdfInvalidPageContentException(errorMessage);

							case PdfRenderingErrorHandling.IgnorePageContentErrors:
							case PdfRenderingErrorHandling.IgnoreAllErrors:
							case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
							case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
								PdfRenderingError renderError = new PdfRenderingError(_pageNumber, PdfRenderingErrorType.InvalidPageContentToken, errorMessage);
								_renderingErrors.Add(renderError);

								if (_resolveCondition == PdfRenderingErrorHandling.IgnoreAllErrors || _resolveCondition == PdfRenderingErrorHandling.IgnorePageContentErrors)
								{
									throw new PdfInvalidPageContentException(errorMessage);
								}
								break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Nothing runs when parsing ends, so a path never painted or a clip never applied at the
		/// end of the stream is neither drawn nor applied.
		/// </summary>
		public override void HandleEndParsing()
		{
		}

		/// <summary>
		/// Applies a named ExtGState to the given state. Each key is read with the state's current
		/// value as its default, so keys missing from the dictionary leave the state unchanged, and
		/// a missing resource changes nothing.
		/// </summary>
		private void HandleGraphicsState(PdfCosName state, PdfGraphicsState graphicsState)
		{
			PdfCosDictionary gState = (this.context as PdfContentStreamContainer).GetGraphicsStateResource(state);

			if (gState != null)
			{
				graphicsState.LineWidth = gState.GetKeyValueAsNumber(PdfNames.LW, graphicsState.LineWidth);
				graphicsState.LineCap = (PdfLineCap)((int)gState.GetKeyValueAsNumber(PdfNames.LC, (int)graphicsState.LineCap));
				graphicsState.LineJoin = (PdfLineJoin)((int)gState.GetKeyValueAsNumber(PdfNames.LJ, (int)graphicsState.LineJoin));
				graphicsState.MiterLimit = gState.GetKeyValueAsNumber(PdfNames.ML, graphicsState.MiterLimit);

				graphicsState.FillAlpha = gState.GetKeyValueAsNumber(PdfNames.ca, graphicsState.FillAlpha);
				graphicsState.StrokeAlpha = gState.GetKeyValueAsNumber(PdfNames.CA, graphicsState.StrokeAlpha);

				// A soft mask dictionary becomes ListMethod, built with the current layer level.
				// An SMask name equal to DiskLoader.JoinPackage(762) removes the mask, and any
				// other name leaves it as it was.
				PdfCosDictionary softMask = gState[PdfNames.SMask] as PdfCosDictionary;

				if (softMask != null)
				{
					(graphicsState as PdfRenderingGraphicsState).ListMethod = GraphicSoftMask.PublishTemplate(softMask, _currentLayerLevel);
				}
				else
				{
					PdfCosName softMaskName = gState[PdfNames.SMask] as PdfCosName;
					if (softMaskName != null)
					{
						if (softMaskName.Value == DiskLoader.JoinPackage(762))
						{
							(graphicsState as PdfRenderingGraphicsState).ListMethod = null;
						}
					}
				}

				// firstSession is called once line, alpha and mask values are in place, whether or
				// not any of them changed.
				this.firstSession.Invoke(graphicsState as PdfRenderingGraphicsState);

				try
				{
					// The blend mode defaults to the DiskLoader.JoinPackage(773) string, and the
					// string from entry 788 is mapped to that same default. The first character is
					// cut off and the rest is parsed into PdfBlendMode, ignoring case. Any
					// exception here, such as from an unknown mode name, is swallowed, nodeCache
					// is then not called and BlendMode keeps its earlier value.
					string blendMode = gState.GetKeyValueAsString(PdfNames.BM, DiskLoader.JoinPackage(773));

					if (blendMode == DiskLoader.JoinPackage(788))
					{
						blendMode = DiskLoader.JoinPackage(773);
					}

					graphicsState.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), blendMode.Substring(1), true);

					this.nodeCache.Invoke(graphicsState as PdfRenderingGraphicsState);
				}
				catch
				{

				}
			}
		}

		/// <summary>
		/// Resolves a shading by resource name for sh and builds it with the dictionary overload. A
		/// missing name leads to a null result.
		/// </summary>
		private GraphicShading HandleShadingPattern(PdfGraphicsState currentGraphicsState, PdfCosName shadingPatternName)
		{
			PdfCosDictionary shading = (this.context as PdfContentStreamContainer).GetShadingResource(shadingPatternName);
			return HandleShadingPattern(currentGraphicsState, shading);
		}

		/// <summary>
		/// Builds a GraphicShading from a shading dictionary, or from a pattern dictionary that
		/// wraps one. A PatternType key marks the pattern form: its optional Matrix is read as six
		/// numbers, and its Shading entry replaces the dictionary. With a pattern Matrix, Matrix
		/// and CTM both reference that one matrix and the current CTM is not used. Without one,
		/// Matrix is identity and CTM is a copy of the state's CTM. The result is null when the
		/// dictionary, its Shading entry or DeployStub gives nothing.
		/// </summary>
		private GraphicShading HandleShadingPattern(PdfGraphicsState currentGraphicsState, PdfCosDictionary shading)
		{
			GraphicShading gs = null;
			PdfMatrix matrix = null;

			if (shading != null)
			{
				if (shading[PdfNames.PatternType] != null)
				{
					PdfCosArray matrixObject = shading[PdfNames.Matrix] as PdfCosArray;

					if (matrixObject != null)
					{
						double[] doubleMatrix = OptionsManager.JoinPackage(matrixObject);

						matrix = new PdfMatrix(doubleMatrix[0], doubleMatrix[1], doubleMatrix[2], doubleMatrix[3], doubleMatrix[4], doubleMatrix[5]);
					}

					shading = shading[PdfNames.Shading] as PdfCosDictionary;
				}

				if (shading != null)
				{
					gs = GraphicShading.DeployStub(shading, _currentLayerLevel);
				}
			}

			if (gs != null)
			{
				if (matrix != null)
				{
					gs.Matrix = matrix;
					gs.CTM = matrix;
				}
				else
				{
					gs.Matrix = new PdfMatrix();
					gs.CTM = new PdfMatrix(currentGraphicsState.CTM);
				}
			}

			return gs;
		}

		/// <summary>
		/// Returns the font for a Tf name and sets FontDictionary on the state before any cache
		/// lookup. Lookup runs in this order: _fonts by the name key, then the shared _cachedFonts
		/// by the dictionary's original object number (only when that number is nonzero), then a
		/// fresh load.
		/// </summary>
		private StoreLayout HandleFont(PdfGraphicsState currentGraphicsState, PdfCosName fontName)
		{
			StoreLayout font = null;

			// The per-instance key is a table prefix plus the resource name, so this key only
			// separates fonts within one resolver. Sharing across resolvers goes through object
			// numbers.
			string cachedFontsID = DiskLoader.JoinPackage(895) + fontName.Value;

			long originalObjectNumber = 0;

			PdfCosDictionary fontResource = (this.context as PdfContentStreamContainer).GetFontResource(fontName);

			// A missing font resource is reported as MissingObject. ThrowExceptionForAnyErrors
			// throws, IgnoreAllErrors logs and then throws, and the others only log. The font is
			// then replaced by a built Type1 dictionary with WinAnsiEncoding and a base font name
			// taken from the table. The substitute has object number 0, so it is cached only in
			// _fonts.
			if (fontResource == null)
			{
				string formattedErrorText = DiskLoader.JoinPackage(900) + fontName.Value + DiskLoader.JoinPackage(911);

				switch (_resolveCondition)
				{
					case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
						throw new PdfInvalidPageContentException(formattedErrorText);

					case PdfRenderingErrorHandling.ThrowException:
					case PdfRenderingErrorHandling.IgnorePageContentErrors:
					case PdfRenderingErrorHandling.IgnoreAllErrors:
					case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
					case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
						PdfRenderingError renderError = new PdfRenderingError(_pageNumber, PdfRenderingErrorType.MissingObject, formattedErrorText);
						_renderingErrors.Add(renderError);

						if (_resolveCondition == PdfRenderingErrorHandling.IgnoreAllErrors)
						{
							throw new PdfInvalidPageContentException(formattedErrorText);
						}
						break;
				}

				fontResource = new PdfCosDictionaryContainer();
				fontResource[PdfNames.Type] = PdfNames.Font;
				fontResource[PdfNames.Subtype] = PdfNames.Type1;
				fontResource[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
				fontResource[PdfNames.BaseFont] = new PdfCosName(DiskLoader.JoinPackage(944));
			}
			else
			{
				PdfCosDictionaryContainer cosDictionary = fontResource as PdfCosDictionaryContainer;

				if (cosDictionary != null)
				{
					// Only a PdfCosDictionaryContainer supplies an object number. Any other
					// dictionary keeps 0 and never touches the shared cache.
					originalObjectNumber = cosDictionary.OriginalObjectNumber;
				}
			}

			currentGraphicsState.FontDictionary = fontResource;

			if (_fonts.ContainsKey(cachedFontsID) == true)
			{
				font = _fonts[cachedFontsID] as StoreLayout;
			}
			else
			{
				if (originalObjectNumber != 0)
				{
					// A hit in the shared cache returns at once without filling _fonts, so every
					// later Tf with this name repeats this lookup.
					if (_cachedFonts.ContainsKey(originalObjectNumber) == true)
					{
						font = _cachedFonts[originalObjectNumber] as StoreLayout;
						return font;
					}
				}

				PdfCosName fontType = fontResource[PdfNames.Subtype] as PdfCosName;
				PdfCosObject subType0Font = fontResource[PdfNames.DescendantFonts];
				PdfCosObject type3Font = fontResource[PdfNames.CharProcs];

				// Subtype names from entries 978, 991 and 1008, and any unrecognised subtype, all
				// load through ListDomain. Entry 965 loads through JoinPackage and entry 1027
				// through PublishTemplate. When Subtype is missing, CharProcs is checked before
				// DescendantFonts, and these select the same two loaders.
				if (fontType != null)
				{
					if (fontType.Value == DiskLoader.JoinPackage(965))
					{
						font = BookmarkLoader.JoinPackage(fontResource, previousLog);
					}
					else if (fontType.Value == DiskLoader.JoinPackage(978))
					{
						font = BookmarkLoader.ListDomain(fontResource, previousLog);
					}
					else if (fontType.Value == DiskLoader.JoinPackage(991))
					{
						font = BookmarkLoader.ListDomain(fontResource, previousLog);
					}
					else if (fontType.Value == DiskLoader.JoinPackage(1008))
					{
						font = BookmarkLoader.ListDomain(fontResource, previousLog);
					}
					else if (fontType.Value == DiskLoader.JoinPackage(1027))
					{
						font = BookmarkLoader.PublishTemplate(fontResource);
					}
					else
					{
						font = BookmarkLoader.ListDomain(fontResource, previousLog);
					}
				}
				else if (type3Font != null)
				{
					font = BookmarkLoader.PublishTemplate(fontResource);
				}
				else if (subType0Font != null)
				{
					font = BookmarkLoader.JoinPackage(fontResource, previousLog);
				}
				else
				{
					font = BookmarkLoader.ListDomain(fontResource, previousLog);
				}

				// A null result is not cached, so the next Tf with this name tries to load the
				// font again.
				if (font != null)
				{
					_fonts[cachedFontsID] = font;

					if (originalObjectNumber != 0)
					{
						_cachedFonts[originalObjectNumber] = font;
					}
				}
			}

			return font;
		}

		/// <summary>
		/// Lays out one Tj, TJ, ' or " operand. A new DeployCommand list is started, each string
		/// adds glyph entries, and each number in an array shifts the position. valuesLength then
		/// receives the state with the finished list. Without a font nothing happens, not even the
		/// callback, and array elements that are neither strings nor numbers are skipped.
		/// </summary>
		private void HandleTextShow(PdfCosObject operand)
		{
			PdfRenderingGraphicsState graphicsState = this.graphicsState.Peek() as PdfRenderingGraphicsState;
			if (graphicsState.DeleteServer == null)
				return;

			graphicsState.DeployCommand = new List<GlyphDisplayContext>();

			if (operand.Type == PdfCosObjectType.Array)
			{
				PdfCosArray array = operand as PdfCosArray;
				for (int i = 0; i < array.Length; i++)
				{
					if (array[i].Type == PdfCosObjectType.String)
					{
						DoTextShowString(graphicsState, (PdfCosString)array[i]);
					}
					else if (array[i].Type == PdfCosObjectType.Number)
					{
						// TJ numbers are scaled by font size and 0.001 and then negated. Example:
						// 120 at font size 10 gives -120 * 10 * 0.001 = -1.2.
						DoTextShowNumber(graphicsState, -((PdfCosNumber)array[i]).Value * graphicsState.FontSize * 0.001);
					}
				}
			}
			else if (operand.Type == PdfCosObjectType.String)
			{
				PdfCosString input = operand as PdfCosString;
				this.DoTextShowString(graphicsState, input);
			}

			this.valuesLength.Invoke(graphicsState);
		}

		/// <summary>
		/// Walks the string's bytes one code at a time. DeployMethod decodes the code at
		/// inputOffset and reports its byte length in nextOffset, and BuildActivity maps the code
		/// to a position. Only a nonnegative position produces a glyph.
		/// </summary>
		private void DoTextShowString(PdfRenderingGraphicsState graphicsState, PdfCosString input)
		{
			byte[] inputBytes = input.BinaryValue;
			int inputOffset = 0;
			int nextOffset = 0;
			int glyphIndex = 0;

			int nextPosition = -1;

			while (inputOffset < inputBytes.Length)
			{
				glyphIndex = graphicsState.DeleteServer.ListPlugin.DeployMethod(inputBytes, inputOffset, out nextOffset);
				nextPosition = graphicsState.DeleteServer.ListPlugin.BuildActivity(glyphIndex);

				if (nextPosition >= 0)
				{
					this.DoTextShowGlyphIndex(graphicsState, nextPosition);
				}

				// Word spacing is added only for code 32 taken from a single byte, so a two-byte
				// code with value 32 gets none. Example: with Tw 2, the string "a b" gets an extra
				// 2 after the space, on top of that glyph's normal advance.
				if (glyphIndex == 32 && nextOffset == 1) //space
				{
					this.DoTextShowNumber(graphicsState, graphicsState.WordSpacing);
				}

				inputOffset += nextOffset;
			}
		}

		/// <summary>
		/// Shifts the glyph position. When the font's AttachStream is set, the shift is along x and
		/// scaled by horizontal scaling; otherwise it is along y and unscaled. Example: -1.2 with
		/// scaling 0.8 moves x by -0.96.
		/// </summary>
		private void DoTextShowNumber(PdfRenderingGraphicsState graphicsState, double input)
		{
			if (graphicsState.DeleteServer.AttachStream)
			{
				graphicsState.DeployOptions.Translate(input * graphicsState.HorizontalScaling, 0);
			}
			else
			{
				graphicsState.DeployOptions.Translate(0, input);
			}
		}

		/// <summary>
		/// Records one glyph at the current DeployOptions position and then advances that position.
		/// The glyph matrix is DeployOptions multiplied by [size*scaling, 0, 0, size, 0, rise], and
		/// its TX and TY become the glyph's X and Y. For the first glyph of a show operator, a copy
		/// with zeroed translation is kept in TestToolbar.
		/// </summary>
		private void DoTextShowGlyphIndex(PdfRenderingGraphicsState graphicsState, int glyphIndex)
		{
			PdfMatrix fontSizeTrMatrix = new PdfMatrix(graphicsState.FontSize * graphicsState.HorizontalScaling, 0, 0, graphicsState.FontSize, 0, graphicsState.TextRise);

			int charID = graphicsState.DeleteServer.QuoteAddin(glyphIndex);

			PdfMatrix tempMatrix = null;

			// Without AttachStream, a copy of the position is saved and the position is moved back
			// by the vector in GenerateContext slots 3 and 4, in thousandths times the font size.
			// Example: 500 at size 12 gives 6. The saved copy is restored afterwards, so only the
			// y advance remains.
			if (graphicsState.DeleteServer.AttachStream == false)
			{
				tempMatrix = new PdfMatrix(graphicsState.DeployOptions);

				graphicsState.DeleteServer.GenerateContext(glyphIndex, _tempDoubleOperands);

				double vx = _tempDoubleOperands[3] * 0.001;
				double vy = _tempDoubleOperands[4] * 0.001;

				double tx0 = vx * graphicsState.FontSize;
				double ty0 = vy * graphicsState.FontSize;

				graphicsState.DeployOptions.Translate(-tx0, -ty0);
			}

			PdfMatrix fontTrMatrix = new PdfMatrix(graphicsState.DeployOptions);
			fontTrMatrix.Multiply(fontSizeTrMatrix);

			if (graphicsState.DeployCommand.Count == 0)
			{
				graphicsState.TestToolbar = new PdfMatrix(fontTrMatrix);
				graphicsState.TestToolbar.TX = 0;
				graphicsState.TestToolbar.TY = 0;
			}

			GlyphDisplayContext textShowContext = new GlyphDisplayContext();
			textShowContext.GlyphIndex = charID;
			textShowContext.X = fontTrMatrix.TX;
			textShowContext.Y = fontTrMatrix.TY;

			graphicsState.DeployCommand.Add(textShowContext);

			graphicsState.DeleteServer.GenerateControl(glyphIndex, _tempDoubleOperands);
			double dx = _tempDoubleOperands[2];
			// A vector glyph is attached only when the font's ListSelection differs from
			// XmlFileFactory.propStoreInitialized. It is also skipped for code 32 mapped to
			// character 0 when ListPlugin.SearchLine equals entry 1040. A BaseFont equal to entry
			// 1073 passes an advance of 0 to ReplacePage.
			if (graphicsState.DeleteServer.SelectTreeNode.CopyPage.ListSelection != XmlFileFactory.propStoreInitialized)
			{
				if (!(glyphIndex == 32 && charID == 0 && graphicsState.DeleteServer.ListPlugin.SearchLine == DiskLoader.JoinPackage(1040)))
				{
					if (graphicsState.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "") == DiskLoader.JoinPackage(1073))
					{
						dx = 0;
					}
					GlyphDefinition glyph = graphicsState.DeleteServer.SelectTreeNode.CopyPage.ReplacePage(charID, graphicsState.DeleteServer, dx);
					textShowContext.VectorGlyph = glyph;
				}
			}

			// The x advance uses slot 2 from GenerateControl: (width * 0.001 * size + Tc) *
			// scaling. Example: width 500, size 12, Tc 0.5 and scaling 1 give 6.5. The y branch
			// instead uses slot 2 from GenerateContext, without scaling, applied to the restored
			// copy.
			if (graphicsState.DeleteServer.AttachStream)
			{
				double tx = ((_tempDoubleOperands[2] * 0.001 * graphicsState.FontSize) + graphicsState.CharacterSpacing) * graphicsState.HorizontalScaling;
				graphicsState.DeployOptions.Translate(tx, 0);
			}
			else
			{
				graphicsState.DeleteServer.GenerateContext(glyphIndex, _tempDoubleOperands);
				double ty = _tempDoubleOperands[2] * 0.001 * graphicsState.FontSize + graphicsState.CharacterSpacing;

				graphicsState.DeployOptions = tempMatrix;
				graphicsState.DeployOptions.Translate(0, ty);
			}
		}

		/// <summary>
		/// Decides whether a BDC property dictionary is visible for the target. Without _layers,
		/// everything is visible. A Type equal to entry 1088 marks a single layer, checked by
		/// GetLayerUsageVisibility. A Type equal to entry 1097 marks a group whose OCGs (an array,
		/// or a single dictionary wrapped into one) are combined by its P policy. Any other Type is
		/// visible, and so is a group without OCGs.
		/// </summary>
		internal bool CloneDatabase(PdfCosDictionary container, PdfLayerRenderTarget target)
		{
			bool visible = true;

			if (_layers != null)
			{
				string type = container.GetKeyValueAsString(PdfNames.Type, "");

				if (type == DiskLoader.JoinPackage(1088))
				{
					visible = GetLayerUsageVisibility(container, target);
				}
				else if (type == DiskLoader.JoinPackage(1097))
				{
					PdfCosArray OCGs = container[PdfNames.OCGs] as PdfCosArray;

					if (OCGs == null)
					{
						PdfCosDictionary OCG = container[PdfNames.OCGs] as PdfCosDictionary;

						if (OCG != null)
						{
							OCGs = new PdfCosArray();
							OCGs.Add(OCG);
						}
					}

					if (OCGs != null)
					{
						bool[] states = new bool[OCGs.Length];

						for (int i = 0; i < OCGs.Length; i++)
						{
							states[i] = GetLayerUsageVisibility(OCGs[i] as PdfCosDictionary, target);
						}

						// P defaults to entry 1108, the at-least-one rule. Example with states
						// {true, false}: entry 1121 (every one) gives false, 1108 gives true, 1134
						// (none) gives false, and 1149 (not every one) gives true. An empty array
						// gives true, false, true and false in that same order, and an
						// unrecognised policy stays visible.
						string policy = container.GetKeyValueAsString(PdfNames.P, DiskLoader.JoinPackage(1108));

						if (policy == DiskLoader.JoinPackage(1121))
						{
							visible = true;

							for (int i = 0; i < states.Length; i++)
							{
								visible = visible && states[i];
							}
						}
						else if (policy == DiskLoader.JoinPackage(1108))
						{
							visible = false;

							for (int i = 0; i < states.Length; i++)
							{
								visible = visible || states[i];
							}
						}
						else if (policy == DiskLoader.JoinPackage(1134))
						{
							visible = false;

							for (int i = 0; i < states.Length; i++)
							{
								visible = visible || states[i];
							}

							visible = !visible;
						}
						else if (policy == DiskLoader.JoinPackage(1149))
						{
							visible = true;

							for (int i = 0; i < states.Length; i++)
							{
								visible = visible && states[i];
							}

							visible = !visible;
						}
					}
				}
			}

			return visible;
		}

		/// <summary>
		/// Works out one layer's visibility, where each later source that holds a recognised value
		/// overrides the earlier result. The sources are the custom ViewState key (a missing key
		/// means hidden), then Usage View ViewState, then the Print or Export settings for those
		/// targets. A value equal to entry 1164 sets visible, entry 1171 sets hidden, and any other
		/// value keeps the previous result.
		/// </summary>
		private bool GetLayerUsageVisibility(PdfCosDictionary layer, PdfLayerRenderTarget target)
		{
			if (target == PdfLayerRenderTarget.None)
			{
				return true;
			}

			bool visible = layer.GetKeyValueAsString(PdfCustomNames.ViewState, "") == DiskLoader.JoinPackage(1164);
			PdfCosDictionary usage = layer[PdfNames.Usage] as PdfCosDictionary;

			if (usage != null)
			{
				PdfCosDictionary view = usage[PdfNames.View] as PdfCosDictionary;

				if (view != null)
				{
					string state = view.GetKeyValueAsString(PdfNames.ViewState, "");

					if (state == DiskLoader.JoinPackage(1164))
					{
						visible = true;
					}
					else if (state == DiskLoader.JoinPackage(1171))
					{
						visible = false;
					}
				}

				// Targets other than Print and Export use only the View result.
				switch (target)
				{
					case PdfLayerRenderTarget.Print:

						{
							PdfCosDictionary printSettings = usage[PdfNames.Print] as PdfCosDictionary;
							if (printSettings != null)
							{
								string printState = printSettings.GetKeyValueAsString(PdfNames.PrintState, "");

								if (printState == DiskLoader.JoinPackage(1164))
								{
									visible = true;
								}
								else if (printState == DiskLoader.JoinPackage(1171))
								{
									visible = false;
								}
							}
						}

						break;

					case PdfLayerRenderTarget.Export:

						{
							PdfCosDictionary exportSettings = usage[PdfNames.Export] as PdfCosDictionary;
							if (exportSettings != null)
							{
								string exportState = exportSettings.GetKeyValueAsString(PdfNames.ExportState, "");

								if (exportState == DiskLoader.JoinPackage(1164))
								{
									visible = true;
								}
								else if (exportState == DiskLoader.JoinPackage(1171))
								{
									visible = false;
								}
							}
						}

						break;
				}
			}

			return visible;
		}

		private int _pageNumber;
		/// <summary>
		/// Pool of states popped by Q, handed out again by GetNextGraphicsState on q.
		/// </summary>
		private Stack<PdfRenderingGraphicsState> _graphicsStates;
		private List<PdfRenderingError> _renderingErrors;
		private bool _pathDrawOp;
		private int _currentLayerLevel;
		private PdfCosDictionary _layers;
		private PdfLayerRenderTarget _target;
		/// <summary>
		/// One visibility flag per open BDC or BMC, popped by EMC. It is only maintained when
		/// _target is not None.
		/// </summary>
		private Stack<bool> _markedContentStack;
		/// <summary>
		/// False inside hidden optional content. Painting, shading, XObject, inline image and text
		/// show operators check it before drawing.
		/// </summary>
		private bool _canRender;
		private string _instanceGuid;
		private double[] _tempDoubleOperands;
		/// <summary>
		/// Path under construction, reset after every painting operator and after n.
		/// </summary>
		private GraphicPath _path;
		private GraphicPathItem _lastMoveToPoint;
		/// <summary>
		/// Path saved by W or W*, with its fill rule in _lastClip. The next painting operator or n
		/// applies it, while Q and ClearPathData discard it.
		/// </summary>
		private GraphicPath _lastDrawContext;
		private PdfFillMode _lastClip;
		/// <summary>
		/// Exposed through ConnectProject and inherited from the state in the second constructor.
		/// </summary>
		private int _clipDepth;
		/// <summary>
		/// Text-object counter that BT increments, exposed through NavigateTreeNode.
		/// </summary>
		private int _increaseComponent;
		protected PdfImageDecoderContext _sharedDecoderContext;
		private PdfRenderingErrorHandling _resolveCondition;

		/// <summary>
		/// Handed to BookmarkLoader whenever a font is loaded.
		/// </summary>
		internal PdfFontSubstitution previousLog;
		/// <summary>
		/// Callbacks that the handlers invoke without a null check, so they must be assigned before
		/// parsing. previousReason is called by S and s, messageHeader by f, F and f*, parentReason
		/// by B, B*, b and b*, keywordsCache for clips and ET, and timerSet by sh.
		/// versionInitialized and activeVariable draw images and masks, cancelDisposed draws the
		/// second Do subtype, containerList handles type 1 patterns and valuesLength receives the
		/// laid-out text.
		/// </summary>
		internal MenuItemEventArgs previousReason;
		internal Server messageHeader;
		internal SelectionOptions parentReason;
		internal BookmarkSite keywordsCache;
		/// <summary>
		/// fontInstance, childFilter, firstSession and nodeCache receive the state after q, after
		/// Q, after ExtGState values are set and after a blend mode is parsed.
		/// </summary>
		internal SymbolStack fontInstance;
		internal DockingPaneDictionary childFilter;
		internal DialogInfo timerSet;
		internal BookmarkQueue firstSession;
		internal QueueOptions nodeCache;
		internal Drive versionInitialized;
		internal Drive activeVariable;
		internal PageStream cancelDisposed;
		internal ContextList containerList;
		internal PageToken valuesLength;

		private Dictionary<string, PdfColorSpace> _lastStrokePatternColorSpace;
		/// <summary>
		/// _fonts maps this instance's name keys to fonts. _cachedFonts is the caller's map from
		/// object number to font.
		/// </summary>
		private Dictionary<string, Object> _fonts;
		private Dictionary<long, Object> _cachedFonts;
	}
}
