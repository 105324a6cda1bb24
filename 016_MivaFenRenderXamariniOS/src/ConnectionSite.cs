/*
 * Renders one PDF page into an XmlFileList target. ProcessConfig builds the page matrix from the
 * crop box (or the media box) and the rotation. ToggleSelection then joins the page content
 * streams and parses them with a MenuList. It subscribes this object's handlers to the parser's
 * events, so every fill, stroke, clip, image, shading, soft mask, pattern and text run is
 * forwarded to the stored container. After that it draws the visible annotation and field
 * appearances. Form XObjects, soft masks, tiling pattern cells and glyph procedures each get their
 * own nested MenuList, which shares this object's buffer, error list and settings-derived fields.
 * SplitSolution can stop rendering by setting a flag and stopping every registered parser.
 */
using System;
using System.Collections.Generic;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Forms;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Imaging;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS {
	internal class ConnectionSite {

		/// <summary>
		/// Keeps the page, the thread id (stamped on every error this object records and exposed by
		/// JoinEmulator) and the caller's error list, which recorded errors are appended to.
		/// </summary>
		internal ConnectionSite( PdfPage page, int threadID, List<PdfRenderingError> errors ) {

			this.lastWrapper = page;
			this.previousPath = new List<MenuList>();
			this.activeValues = false;
			this.variableToken = false;
			this.captionCollection = threadID;
			this.outputHeader = errors;
			// This 1,048,576-byte buffer is handed to every MenuList created here, nested ones
			// included, so they all share one buffer.
			this.filterLength = new byte[1024 * 1024];
		}

		/// <summary>
		/// Computed in ToggleSelection and passed to every MenuList this object creates.
		/// </summary>
		private bool uriCount = false;

		/// <summary>
		/// Render thread count from the settings. A value of 0 is replaced by 1 before use.
		/// </summary>
		private int pathToken;

		private byte[] filterLength;

		/// <summary>
		/// When true, bounding quads are not pushed through ViewInfo.UpdateWindow in
		/// DisconnectTreeNode and FindStream, and FindStream swaps the CTM instead.
		/// </summary>
		private bool variableToken;

		private PdfPage lastWrapper;

		private int captionCollection;

		/// <summary>
		/// Shared error list; GenericError entries are appended here with captionCollection as the
		/// thread id.
		/// </summary>
		private List<PdfRenderingError> outputHeader = null;

		private PdfRenderingErrorHandling messageMap;

		/// <summary>
		/// Page matrix built in ProcessConfig, or taken from the tile renderer. Pattern fills and
		/// strokes, soft-mask quads and group quads are mapped with it.
		/// </summary>
		private PdfMatrix parentLog;

		/// <summary>
		/// Render target that every drawing handler forwards to. It is set in ProcessConfig before
		/// any parsing starts.
		/// </summary>
		private XmlFileList generatorAvailable;

		/// <summary>
		/// Parsers currently running. Each is added just before ParseContent and removed
		/// afterwards, so SplitSolution can reach it.
		/// </summary>
		private List<MenuList> previousPath;

		private PdfImageDecoderContext generator;

		private PdfFontSubstitution optionsCache;

		private Dictionary<Int64, object> filterMap;

		private PdfLayerRenderTarget reasonMap;

		private PdfCosDictionary captionInstance;

		/// <summary>
		/// Cancellation flag set by SplitSolution. ProcessConfig checks it before rendering;
		/// ToggleSelection checks it between content streams, after parsing and between
		/// annotations.
		/// </summary>
		private bool activeValues;

		/// <summary>
		/// Returns the thread id given to the constructor.
		/// </summary>
		internal int JoinEmulator { get { return this.captionCollection; } }

		/// <summary>
		/// Sets up the page matrix and then renders, unless SplitSolution already ran. The memory
		/// dictionary is only tested for the presence of keys; its values are never read.
		/// </summary>
		internal void ProcessConfig( PdfTileRenderer renderer, XmlFileList container, double width, double height, PdfRendererSettings settings, Dictionary<string, string> memory ) {

			var cropBox = this.lastWrapper.CropBox;

			if ( cropBox == null )
				cropBox = this.lastWrapper.MediaBox;

			// The crop box is rebuilt as a new PdfStandardRectangle from the same corners, so the
			// later code works on that object rather than the page's box.
			var clientRectangle = new BoundingBox( cropBox.LLX, cropBox.LLY, cropBox.URX, cropBox.URY );
			cropBox = new PdfStandardRectangle( clientRectangle.X1, clientRectangle.Y1, clientRectangle.X2, clientRectangle.Y2 );

			this.parentLog = new PdfMatrix();

			var scaleX = 1.0;

			var scaleY = 1.0;

			// Translating by (-LLX, -URY) moves the box's top-left corner to the origin, and the y
			// scale of -1 flips the vertical axis. For example, a 612 by 792 box at the origin
			// gives a translation of (0, -792). The page rotation is applied last.
			this.parentLog.Translate( -cropBox.LLX, -cropBox.URY );
			this.parentLog.Multiply( PdfMatrix.ScaledMatrix( scaleX, -scaleY ), true );
			this.parentLog.Multiply( PdfMatrix.RotatedMatrix( this.lastWrapper.Rotation ), true );

			// If either key is present, the surface bounds are reset to start at (0, 0) with their
			// width and height kept. A non-null tile renderer also replaces the page matrix built
			// above with its own rendering matrix.
			if ( memory.ContainsKey( ContextInvoker.GeneratePackage( 3407 ) ) || memory.ContainsKey( ContextInvoker.GeneratePackage( 30163 ) ) ) {

				this.variableToken = true;

				if ( settings.RenderingSurface != null ) {

					settings.RenderingSurface.BaseSurface.Bounds = new BoundingBox( 0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height );
				}

				if ( renderer != null ) {

					this.parentLog = renderer.GraphicRenderer.GetRenderingMatrix( cropBox.LLX, cropBox.LLY, cropBox.URX, cropBox.URY, this.lastWrapper.Rotation );
				}
			}

			if ( this.activeValues == false ) {

				// The container must be stored before ToggleSelection, because every event handler
				// forwards to this field.
				this.generatorAvailable = container;
				this.ToggleSelection( container, width, height, settings, memory );
			}
		}

		/// <summary>
		/// Sets the flag first, so the loops in ToggleSelection stop at their next check. It then
		/// stops every parser still registered, including nested form, mask and glyph parsers.
		/// </summary>
		internal void SplitSolution() {

			this.activeValues = true;

			for ( var i = 0; i < this.previousPath.Count; i++ ) {

				this.previousPath[i].Stop();
			}
		}

		/// <summary>
		/// Copies the settings this object needs into fields, so nested parsers created later get
		/// the same values. It then builds the image decoder context, parses the page content and
		/// draws annotations.
		/// </summary>
		private void ToggleSelection( XmlFileList container, double width, double height, PdfRendererSettings settings, Dictionary<string, string> memory ) {

			this.reasonMap = settings.LayerRenderTarget;
			this.captionInstance = settings.NavigateMemory;
			this.optionsCache = settings.FontSubstitution;
			this.filterMap = settings.CloseStub;

			// Recomputed from the first key alone. A run where only the second key checked in
			// ProcessConfig is present therefore ends with this flag false.
			this.variableToken = memory.ContainsKey( ContextInvoker.GeneratePackage( 3407 ) );

			this.messageMap = settings.ErrorHandling;

			var cropBox = this.lastWrapper.CropBox;

			if ( cropBox == null )
				cropBox = this.lastWrapper.MediaBox;

			this.generator = new PdfImageDecoderContext();

			// Each decoder option is on exactly when its key is present in memory.
			this.generator.DecodeForRendering = memory.ContainsKey( ContextInvoker.GeneratePackage( 30188 ) );
			this.generator.DecodeForNextGenEngine = memory.ContainsKey( ContextInvoker.GeneratePackage( 3407 ) );
			this.generator.DecodeForNextGenNativeEngine = memory.ContainsKey( ContextInvoker.GeneratePackage( 30221 ) );
			this.generator.DecodeToBgra = memory.ContainsKey( ContextInvoker.GeneratePackage( 30258 ) );
			this.generator.AlignStrideTo4Bytes = memory.ContainsKey( ContextInvoker.GeneratePackage( 30283 ) );
			this.generator.Force32BitImages = memory.ContainsKey( ContextInvoker.GeneratePackage( 30322 ) );

			// When Contents is an array, its streams are joined into one block stream wrapped in a
			// single q ... Q pair. A space is written after each part, so tokens at stream
			// boundaries don't run together. Array entries that are not streams are skipped.
			var cosArray = this.lastWrapper.CosDictionary[PdfNames.Contents] as PdfCosArray;
			PdfStream contentStream = null;

			if ( cosArray != null ) {

				contentStream = new PdfBlockStream();
				contentStream.WriteByte( (byte)'q' );
				contentStream.WriteByte( (byte)'\n' );

				for ( var i = 0; i < cosArray.Length; i++ ) {

					// Cancelling mid-join returns before anything is parsed or drawn.
					if ( this.activeValues ) {

						return;
					}

					var cc = cosArray[i] as PdfCosStream;

					if ( cc != null ) {

						cc.DecodedStream.WriteTo( contentStream );
						contentStream.WriteByte( (byte)' ' );
					}
				}

				contentStream.WriteByte( (byte)'Q' );
				contentStream.WriteByte( (byte)'\n' );

				PdfPageRenderer.SplitDatabase( contentStream, cropBox );
			}
			else {

				// When Contents is a single stream, its decoded stream is used as is, with a
				// newline appended. If Contents is neither an array nor a stream, contentStream
				// stays null and only annotations are drawn.
				var cosStream = this.lastWrapper.CosDictionary[PdfNames.Contents] as PdfCosStream;

				if ( cosStream != null ) {

					contentStream = cosStream.DecodedStream;
					contentStream.WriteByte( (byte)'\n' );

					PdfPageRenderer.SplitDatabase( contentStream, cropBox );
				}
			}

			if ( this.activeValues ) {

				return;
			}

			// True when rendering in a viewer context or with a positive thread count. Otherwise
			// it is true only for a PageSet container. Example: IsViewerContext false,
			// RenderThreadCount 0 and a non-PageSet container gives false.
			this.uriCount = ( settings.IsViewerContext == false ) && ( settings.RenderThreadCount <= 0 ) ? ( container is PageSet ) : true;
			this.pathToken = settings.RenderThreadCount;

			// Only 0 is replaced; a negative count such as -1 is passed on unchanged.
			if ( this.pathToken == 0 )
				this.pathToken = 1;

			try {

				if ( contentStream != null ) {

					// The stream was just written up to its end, so it is rewound before parsing.
					contentStream.Position = 0;

					var contextStream = new MenuList( this.filterMap, this.captionCollection, this.outputHeader, this.filterLength, settings.LayerRenderTarget, settings.NavigateMemory, this.uriCount, this.pathToken );

					contextStream.firstManager = this.optionsCache;
					contextStream.EnableAction = this.generator;
					contextStream.Context = this.lastWrapper;
					contextStream.RegisterBuilder = this.messageMap;

					// Registered before parsing so SplitSolution can stop it. Handlers are
					// attached for the parse and detached right after it.
					this.previousPath.Add( contextStream );

					this.NavigateMemory( contextStream );

					contextStream.ParseContent( contentStream, true, true );

					this.SelectWindow( contextStream );

					this.previousPath.Remove( contextStream );
				}

				var renderText = settings.RenderText;
				var renderImages = settings.RenderImages;
				var renderGraphics = settings.RenderGraphics;

				// Annotations and fields are always drawn with text, images and graphics enabled,
				// whatever the caller chose for page content. The caller's flags are put back
				// afterwards, also when the loop throws.
				settings.RenderText = true;
				settings.RenderImages = true;
				settings.RenderGraphics = true;
				try {

				for ( int i = 0; i < this.lastWrapper.Annotations.Count; i++ ) {

					if ( this.activeValues ) {

						return;
					}

					// Widgets are drawn unless their visibility is NoView or form field rendering
					// is off. Any other annotation is skipped when annotation rendering is off or
					// it is Hidden or Invisible.
					if ( this.lastWrapper.Annotations[i].Type == PdfAnnotationType.Widget ) {

						if ( ( ( this.lastWrapper.Annotations[i] as PdfFieldWidget ).Visibility == PdfFieldWidgetVisibility.NoView ) ||
							( settings.RenderFormFields == false ) ) {

							continue;
						}
					}
					else if ( ( settings.RenderAnnotations == false ) || ( this.lastWrapper.Annotations[i].Hidden ) || ( this.lastWrapper.Annotations[i].Invisible ) ) {

						continue;
					}

					this.CloseStub( this.lastWrapper.Annotations[i] );
				}

				} finally {
				settings.RenderText = renderText;
				settings.RenderImages = renderImages;
				settings.RenderGraphics = renderGraphics;
				}
			}
			catch ( PdfInvalidPageContentException ) {

				if ( settings.ErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors ) {

					throw;
				}
			}
			catch ( PdfInvalidDataException ) {

				if ( settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors ) {

					throw;
				}
			}
			catch ( Exception e ) {

				if ( settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors )
					throw;

				var error = new PdfRenderingError( this.captionCollection, PdfRenderingErrorType.GenericError, e.Message );

				this.outputHeader.Add( error );
			}
		}

		/// <summary>
		/// Chooses an appearance stream and maps its BBox onto the annotation's Rect. A check
		/// widget uses the normal appearance for its current checked state. Any other annotation
		/// uses its normal appearance. When that is missing and the visual rectangle has a positive
		/// width and height, CreateAppearance(true) is called and its result is used.
		/// </summary>
		private void CloseStub( PdfAnnotation annotation ) {

			PdfCosStream countStream = null;

			var checkWidget = annotation as PdfCheckWidget;

			if ( checkWidget != null ) {

				var appearance = checkWidget.Checked ? checkWidget.CheckedStateNormalAppearance : checkWidget.UncheckedStateNormalAppearance;

				if ( appearance != null ) {

					countStream = appearance.CosDictionary as PdfCosStream;
				}
			}
			else if ( annotation.NormalAppearance != null ) {

				countStream = annotation.NormalAppearance.CosDictionary as PdfCosStream;
			}

			if ( countStream == null && checkWidget == null ) {

				if ( annotation.VisualRectangle != null ) {

					var vrct = annotation.VisualRectangle;

					if ( vrct.Width > 0 ) {

						if ( vrct.Height > 0 ) {

							annotation.CreateAppearance( true );

							if ( annotation.NormalAppearance != null ) {

								countStream = annotation.NormalAppearance.CosDictionary as PdfCosStream;
							}
						}
					}
				}
			}

			if ( countStream != null ) {

				var rect = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;

				if ( rect != null ) {

					var left = rect.GetElementAsNumber( 0 );
					var right = rect.GetElementAsNumber( 2 );
					var top = rect.GetElementAsNumber( 3 );
					var bottom = rect.GetElementAsNumber( 1 );

					// Rect corners may come in any order; they are sorted so width and height are
					// never negative.
					if ( right < left ) {

						var tt = right;
						right = left;
						left = tt;
					}

					if ( top < bottom ) {

						var tt = top;
						top = bottom;
						bottom = tt;
					}

					var width = right - left;
					var height = top - bottom;

					var cosArray = countStream[PdfNames.BBox] as PdfCosArray;

					// A missing BBox, a zero width or height, or a width or height of 65535 or
					// more skips drawing.
					if ( cosArray != null && width != 0 && height != 0 && width < ushort.MaxValue && height < ushort.MaxValue ) {

						var bbox = new double[] { cosArray.GetElementAsNumber( 0 ), cosArray.GetElementAsNumber( 1 ), cosArray.GetElementAsNumber( 2 ), cosArray.GetElementAsNumber( 3 ) };

						if ( bbox[2] < bbox[0] ) {

							var tt = bbox[2];
							bbox[2] = bbox[0];
							bbox[0] = tt;
						}

						if ( bbox[3] < bbox[1] ) {

							var tt = bbox[3];
							bbox[3] = bbox[1];
							bbox[1] = tt;
						}

						var matrix = countStream[PdfNames.Matrix] as PdfCosArray;

						// The bbox is passed through ViewInfo.UpdateWindow together with the
						// stream's Matrix, or an identity matrix when there is none, before the
						// scale is taken from it.
						ViewInfo.UpdateWindow( matrix == null ? new PdfMatrix() : ViewInfo.ResolveClient( matrix ), bbox );

						// Worked example: Rect [100 200 300 250] gives a width of 200 and a height
						// of 50. A bbox of [0 0 100 25] then gives scaleX 2, scaleY 2, offsetX 100
						// and offsetY 200. A bbox with no width or height gives a scale of 0.
						var scaleX = bbox[2] == bbox[0] ? 0 : width / ( bbox[2] - bbox[0] );
						var scaleY = bbox[3] == bbox[1] ? 0 : height / ( bbox[3] - bbox[1] );
						var offsetX = left - ( bbox[0] * scaleX );
						var offsetY = bottom - ( bbox[1] * scaleY );

						var gs = new PdfRenderingGraphicsState();

						gs.CTM = new PdfMatrix( scaleX, 0, 0, scaleY, offsetX, offsetY );

						this.DisconnectTreeNode( countStream, gs, false );
					}
				}
			}
		}

		/// <summary>
		/// Subscribes the fourteen handlers. SelectWindow removes the same fourteen, and the two
		/// lists must be kept in step.
		/// </summary>
		private void NavigateMemory( MenuList context ) {

			context.firstOutput += this.UpdatePage;
			context.reasonAvailable += this.JoinClient;
			context.windowCollection += this.ChangeComponent;
			context.handlerSet += this.LoadSolution;
			context.userDataCollection += this.IncreaseToolbox;
			context.variableID += this.ReplaceXmlFile;
			context.dataCollection += this.ReduceSymbol;
			context.sessionCount += this.CloneTextFile;
			context.lockHeader += this.FindStream;
			context.versionEnabled += this.CleanMemory;
			context.nextQuery += this.InsertNode;
			context.keywordsDisposed += this.DisconnectTreeNode;
			context.reasonHeader += this.DetachComponent;
			context.firstKeywords += this.LoadGroup;
		}

		private void SelectWindow( MenuList context ) {

			context.firstOutput -= this.UpdatePage;
			context.reasonAvailable -= this.JoinClient;
			context.windowCollection -= this.ChangeComponent;
			context.handlerSet -= this.LoadSolution;
			context.userDataCollection -= this.IncreaseToolbox;
			context.variableID -= this.ReplaceXmlFile;
			context.dataCollection -= this.ReduceSymbol;
			context.sessionCount -= this.CloneTextFile;
			context.lockHeader -= this.FindStream;
			context.versionEnabled -= this.CleanMemory;
			context.nextQuery -= this.InsertNode;
			context.keywordsDisposed -= this.DisconnectTreeNode;
			context.reasonHeader -= this.DetachComponent;
			context.firstKeywords -= this.LoadGroup;
		}

		private void UpdatePage( PdfRenderingGraphicsState state ) {

			this.generatorAvailable.CheckQueue( state );
		}

		private void JoinClient( PdfRenderingGraphicsState state ) {

			this.generatorAvailable.InsertProject( state );
		}

		private void ChangeComponent( PdfRenderingGraphicsState state ) {

			this.generatorAvailable.DeploySymbol( state );
		}

		/// <summary>
		/// Strokes only when a stroke color space is set. A pattern with shading is drawn as: open
		/// (CheckQueue), set the path (RegisterDatabase), draw the shading, lower ClipDepth, close
		/// (InsertProject). A pattern without shading is drawn through ProcessConfig with the page
		/// matrix instead of the shading. Every other case, including a pattern space with no
		/// pattern, goes to FindToolbox.
		/// </summary>
		private void LoadSolution( GraphicPath path, PdfRenderingGraphicsState state, bool outline ) {

			if ( state.StrokeColorSpace != null ) {

				if ( ( state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern ) && ( state.StrokePattern != null ) ) {

					if ( state.StrokePattern.Shading != null ) {

						this.generatorAvailable.CheckQueue( state );

						this.generatorAvailable.RegisterDatabase( path, state );
						this.generatorAvailable.ExitFunction( state.StrokePattern.Shading, state, false, true );

						state.ClipDepth--;

						this.generatorAvailable.InsertProject( state );
					}
					else {

						this.generatorAvailable.CheckQueue( state );

						this.generatorAvailable.RegisterDatabase( path, state );
						this.generatorAvailable.ProcessConfig( path, state, this.parentLog, true );

						state.ClipDepth--;

						this.generatorAvailable.InsertProject( state );
					}
				}
				else {

					this.generatorAvailable.FindToolbox( path, state, outline );
				}
			}
		}

		/// <summary>
		/// Fills using the same three cases as LoadSolution: a pattern with shading, a pattern
		/// without shading (drawn with the page matrix), or a plain fill through SplitDatabase.
		/// Nothing is drawn when the fill color space is null.
		/// </summary>
		private void IncreaseToolbox( GraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isForText ) {

			if ( state.FillColorSpace != null ) {

				if ( ( state.FillColorSpace.Type == PdfColorSpaceType.Pattern ) && ( state.FillPattern != null ) ) {

					if ( state.FillPattern.Shading != null ) {

						this.generatorAvailable.CheckQueue( state );
						this.generatorAvailable.FindPath( path, state, fillMode, isForText );
						this.generatorAvailable.ExitFunction( state.FillPattern.Shading, state, isForText, false );

						state.ClipDepth--;

						this.generatorAvailable.InsertProject( state );
					}
					else {

						this.generatorAvailable.CheckQueue( state );
						this.generatorAvailable.FindPath( path, state, fillMode, isForText );
						this.generatorAvailable.ProcessConfig( path, state, this.parentLog, isForText );

						state.ClipDepth--;

						this.generatorAvailable.InsertProject( state );
					}
				}
				else {

					this.generatorAvailable.SplitDatabase( path, state, fillMode, isForText );
				}
			}
		}

		/// <summary>
		/// Fill comes first, so the stroke is drawn over it.
		/// </summary>
		private void ReplaceXmlFile( GraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isForText ) {

			this.IncreaseToolbox( path, state, fillMode, isForText );
			this.LoadSolution( path, state, isForText );
		}

		/// <summary>
		/// Used here wherever a clip is set: the form BBox rectangle and the text clip modes. It
		/// calls RemoveStub on the path before passing it on.
		/// </summary>
		private void ReduceSymbol( GraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isForText ) {

			path.RemoveStub();
			this.generatorAvailable.FindPath( path, state, fillMode, isForText );
		}

		private void CloneTextFile( GraphicShading shading, PdfRenderingGraphicsState state ) {

			this.generatorAvailable.ExitFunction( shading, state, true, false );
		}

		private void CleanMemory( GraphicImage image, PdfRenderingGraphicsState state ) {

			this.generatorAvailable.BatchBuildCondition( image, state );
		}

		private void InsertNode( GraphicImage image, PdfRenderingGraphicsState state ) {

			this.generatorAvailable.RemoveStub( image, state );
		}

		/// <summary>
		/// Draws a form-like stream. The state's CTM is multiplied by the form Matrix, the content
		/// is clipped to its BBox, and the stream is parsed with a nested MenuList inside an
		/// UpdatePage ... JoinClient pair. A transparency group is opened with LoadPath before the
		/// content and closed with DisablePath afterwards.
		/// </summary>
		private void DisconnectTreeNode( PdfCosStream stream, PdfRenderingGraphicsState state, bool justDrawGlyph ) {

			var m_AppearanceMatrix = new PdfMatrix( state.CTM );

			var cosAppearance = new PdfFormXObject( stream );
			var m_AppearanceBBox = cosAppearance.Matrix;

			if ( m_AppearanceBBox != null ) {

				m_AppearanceMatrix.Multiply( m_AppearanceBBox, false );
			}

			var gs = new PdfRenderingGraphicsState( state );

			gs.UncheckDisk = true;
			gs.CTM = m_AppearanceMatrix;
			gs.GenerateCondition = ContextInvoker.GeneratePackage( 30355 );

			var cosArray = stream[PdfNames.BBox] as PdfCosArray;

			if ( cosArray != null ) {

				var quad = NodeSerializer.GeneratePackage( cosArray );

				// A BBox that NodeSerializer returns as [32768, 32768, -32768, -32768] is skipped
				// without drawing.
				if ( quad[0] == 32768 && quad[1] == 32768 && quad[2] == -32768 && quad[3] == -32768 ) {

					return;
				}

				if ( quad.Length >= 4 ) {

					var gp = this.GenerateToolbox( quad );

					// A non-Normal blend or a soft mask sends the quad through UpdateWindow here.
					// The group branch below does so only for Normal blend with no soft mask. The
					// two conditions exclude each other, so the quad is transformed at most once.
					if ( state.BlendMode != PdfBlendMode.Normal || state.ClearActivator != null ) {

						if ( this.variableToken == false ) {

							ViewInfo.UpdateWindow( m_AppearanceMatrix, quad );
						}
					}

					var group = cosAppearance.TransparencyGroup as PdfTransparencyGroup;

					if ( group != null ) {

						if ( state.BlendMode == PdfBlendMode.Normal && state.ClearActivator == null && this.variableToken == false ) {

							ViewInfo.UpdateWindow( m_AppearanceMatrix, quad );
						}

						this.LoadPath( quad, gs, group );
					}

					this.UpdatePage( gs );

					m_AppearanceMatrix = gs.CTM;

					this.ReduceSymbol( gp, gs, PdfFillMode.Nonzero, false );

					var contextStream = new MenuList( gs, this.filterMap, this.captionCollection, this.outputHeader, this.filterLength, this.reasonMap, this.captionInstance, this.uriCount, this.pathToken );

					contextStream.RegisterBuilder = this.messageMap;
					contextStream.firstManager = this.optionsCache;
					contextStream.Context = new PdfFormXObject( stream );
					contextStream.EnableAction = this.generator;

					this.previousPath.Add( contextStream );

					this.NavigateMemory( contextStream );

					// Only content errors are caught here, under the same rule as the page level.
					// Other exceptions propagate to ToggleSelection's handlers.
					try {

						contextStream.ParseContent( stream.DecodedStream, true, false );
					}
					catch ( PdfInvalidPageContentException ) {

						if ( this.messageMap == PdfRenderingErrorHandling.IgnoreAllErrors || this.messageMap == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors ) {

							throw;
						}
					}

					contextStream.HandleEndParsing();

					this.SelectWindow( contextStream );

					var x = this.previousPath.Remove( contextStream );

					this.JoinClient( gs );

					if ( group != null ) {

						this.DisablePath( state, group );
					}
				}
			}
		}

		/// <summary>
		/// Handles a soft mask before CloseStub, which always runs. The mask's BBox is mapped
		/// either through UpdateWindow (mask matrix, then page matrix) or by briefly setting the
		/// CTM to the mask matrix; the original CTM is restored after SplitSolution.
		/// </summary>
		private void FindStream( PdfRenderingGraphicsState state ) {

			if ( state.ClearActivator != null ) {

				var quad = NodeSerializer.GeneratePackage( state.ClearActivator.Mask.CosDictionary[PdfNames.BBox] as PdfCosArray );
				var matrix = new PdfMatrix( state.CTM );
				var ctmSave = state.CTM;

				if ( state.ClearActivator.Mask.Matrix != null ) {

					matrix.Multiply( state.ClearActivator.Mask.Matrix, false );
				}

				if ( this.variableToken == false ) {

					ViewInfo.UpdateWindow( matrix, quad );
					ViewInfo.UpdateWindow( this.parentLog, quad );
				}
				else {

					state.CTM = matrix;
				}

				this.generatorAvailable.SplitSolution( quad, state );

				state.CTM = ctmSave;

				// The mask content is drawn with no soft mask, Normal blend and alpha 1, so it is
				// not masked or blended by the state it defines.
				var gs = new PdfRenderingGraphicsState( state );

				gs.ClearActivator = null;
				gs.BlendMode = PdfBlendMode.Normal;

				gs.FillAlpha = 1;
				gs.StrokeAlpha = 1;

				// The mask's group is cleared for the draw so DisconnectTreeNode does not open a
				// group for it, then restored.
				var auxTrans = state.ClearActivator.Mask.TransparencyGroup;

				state.ClearActivator.Mask.TransparencyGroup = null;

				this.DisconnectTreeNode( state.ClearActivator.Mask.CosDictionary as PdfCosStream, gs, false );
				state.ClearActivator.Mask.TransparencyGroup = auxTrans;

				this.generatorAvailable.ToggleSelection( state );
			}

			this.generatorAvailable.CloseStub( state );
		}

		/// <summary>
		/// Builds a closed rectangle from quad [x0, y0, x1, y1]. It adds command 1 at (x0, y0),
		/// command 2 items at (x1, y0), (x1, y1) and (x0, y1), then a command 6 item with no
		/// points. Example: quad [0 0 100 50] gives corners (0,0), (100,0), (100,50) and (0,50).
		/// </summary>
		private GraphicPath GenerateToolbox( double[] quad ) {

			var pathItem = new GraphicPathItem();

			pathItem.ItemCommand = 1;
			pathItem.Points = new double[] { quad[0], quad[1] };

			var gp = new GraphicPath( pathItem );

			var pathItem2 = new GraphicPathItem();

			pathItem2.ItemCommand = 2;
			pathItem2.Points = new double[] { quad[2], quad[1] };

			gp.RegisterDatabase( pathItem2 );

			var pathItem3 = new GraphicPathItem();

			pathItem3.ItemCommand = 2;
			pathItem3.Points = new double[] { quad[2], quad[3] };

			gp.RegisterDatabase( pathItem3 );

			var pathItem6 = new GraphicPathItem();

			pathItem6.ItemCommand = 2;
			pathItem6.Points = new double[] { quad[0], quad[3] };

			gp.RegisterDatabase( pathItem6 );

			var pathItem4 = new GraphicPathItem();

			pathItem4.ItemCommand = 6;
			pathItem4.Points = new double[0];

			gp.RegisterDatabase( pathItem4 );

			return gp;
		}

		/// <summary>
		/// Called before a tiling cell is parsed; BatchBuildTemplate is called after it.
		/// </summary>
		private void DisconnectStream( GraphicPattern pattern, PdfRenderingGraphicsState state ) {

			this.generatorAvailable.SavePackage( pattern, state );
		}

		private void BatchBuildTemplate( GraphicPattern pattern ) {

			this.generatorAvailable.JoinEmulator( pattern );
		}

		/// <summary>
		/// Handles only tiling patterns; PatternType and PaintType both default to 1 when missing.
		/// A PaintType of 1 builds a colored pattern, and any other value an uncolored one. The
		/// cell is parsed with AllContent as its layer target, and only when its BBox has at least
		/// four numbers.
		/// </summary>
		private void DetachComponent( PdfCosDictionary dictionary, PdfRenderingGraphicsState state, bool isStroking ) {

			var patternType = (int)dictionary.GetKeyValueAsNumber( PdfNames.PatternType, 1 );

			if ( patternType == 1 ) // tiling
			{
				PdfTilingPattern cPattern = null;
				var paintType = (int)dictionary.GetKeyValueAsNumber( PdfNames.PaintType, 1 );

				if ( paintType == 1 ) {

					cPattern = new PdfColoredTilingPattern( 1, 1 );
				}
				else {

					cPattern = new PdfUncoloredTilingPattern( 1, 1 );
				}

				cPattern.PatternContainer = new PdfFormXObject( dictionary as PdfCosStream );

				var pattern = new GraphicPattern();

				pattern.XStep = dictionary.GetKeyValueAsNumber( PdfNames.XStep, 0 );
				pattern.YStep = dictionary.GetKeyValueAsNumber( PdfNames.YStep, 0 );

				var matrix = new double[] { 1, 0, 0, 1, 0, 0 };

				var cosMatrix = dictionary[PdfNames.Matrix] as PdfCosArray;

				if ( cosMatrix != null ) {

					matrix = NodeSerializer.GeneratePackage( cosMatrix );
				}

				pattern.Matrix = new PdfMatrix( matrix[0], matrix[1], matrix[2], matrix[3], matrix[4], matrix[5] );

				var gs = new PdfRenderingGraphicsState();

				gs.CTM = new PdfMatrix( pattern.Matrix );

				var cosBBox = dictionary[PdfNames.BBox] as PdfCosArray;

				if ( cosBBox != null ) {

					var bbox = NodeSerializer.GeneratePackage( cosBBox );

					if ( bbox.Length >= 4 ) {
						pattern.Bbox = bbox;

						this.DisconnectStream( pattern, gs );

						var contextStream = new MenuList( gs, this.filterMap, this.captionCollection, this.outputHeader, this.filterLength, PdfLayerRenderTarget.AllContent, this.captionInstance, this.uriCount, this.pathToken );

						contextStream.Context = cPattern.PatternContainer;
						contextStream.EnableAction = this.generator;

						this.NavigateMemory( contextStream );

						contextStream.ParseContent( ( dictionary as PdfCosStream ).DecodedStream, true, true );

						this.SelectWindow( contextStream );

						this.BatchBuildTemplate( pattern );
					}
				}

				double[] color;
				PdfPatternColorSpace colorSpace;

				// The pattern is stored on the state even when its cell was not parsed.
				if ( isStroking ) {

					color = state.StrokeColor;
					state.StrokePattern = pattern;
					colorSpace = state.StrokeColorSpace as PdfPatternColorSpace;
				}
				else {

					color = state.FillColor;
					state.FillPattern = pattern;
					colorSpace = state.FillColorSpace as PdfPatternColorSpace;
				}

				// For uncolored patterns, the base space is read from the second entry of the
				// pattern color space array. Each of three names selects RGB, CMYK or gray
				// conversion of the current color.
				if ( paintType == 2 ) {

					PdfColorSpace uncoloredTilingPatternColorSpace = null;

					var csArray = colorSpace.CosObject as PdfCosArray;

					if ( csArray != null ) {

						if ( csArray.Length > 1 && csArray[1] is PdfCosName ) {

							var colorSpaceName = ( csArray[1] as PdfCosName ).Value;

							if ( colorSpaceName == ContextInvoker.GeneratePackage( 2819 ) ) {

								uncoloredTilingPatternColorSpace = new PdfRgbColorSpace();
							}
							else if ( colorSpaceName == ContextInvoker.GeneratePackage( 2840 ) ) {

								uncoloredTilingPatternColorSpace = new PdfCmykColorSpace();
							}
							else if ( colorSpaceName == ContextInvoker.GeneratePackage( 2863 ) ) {

								uncoloredTilingPatternColorSpace = new PdfGrayColorSpace();
							}

							if ( uncoloredTilingPatternColorSpace != null ) {

								var argbColor = new byte[3];

								uncoloredTilingPatternColorSpace.ConvertToRgb( color, 0, argbColor, 0 );
								// Packs the color as opaque ARGB. For example, RGB (255, 128, 0)
								// becomes 0xFFFF8000.
								pattern.ArgbFill = unchecked( (int)0xFF000000 ) + ( argbColor[0] << 16 ) + ( argbColor[1] << 8 ) + argbColor[2];
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Draws a text run. Fonts whose kind matches ProjectInfo.lastWrapper go to FindOptions,
		/// which runs glyph content streams. Otherwise the vector outlines of all glyphs are merged
		/// into one path and drawn according to the text rendering mode.
		/// </summary>
		private void LoadGroup( PdfRenderingGraphicsState state ) {

			if ( state.SortDatabase.ChangeComponent.FindToolbox.RegisterWindow == ProjectInfo.lastWrapper ) {

				this.FindOptions( state );
			}
			else {

				PdfMatrix tm = null;

				var fullPath = new GraphicPath();

				for ( int i = 0; i < state.ResolveFile.Count; i++ ) {

					// Each glyph gets its own copy of the text matrix, with the translation
					// replaced by the glyph's position.
					tm = new PdfMatrix( state.AllocateCondition );

					tm.TX = state.ResolveFile[i].X;
					tm.TY = state.ResolveFile[i].Y;

					if ( state.ResolveFile[i].VectorGlyph != null ) {

						for ( int j = 0; j < state.ResolveFile[i].VectorGlyph.GeneratePackage.Count; j++ ) {

							var path = new GraphicPath( state.ResolveFile[i].VectorGlyph.GeneratePackage[j] );

							path.JoinClient( tm );
							path.BatchBuildCondition( tm.TX, tm.TY );
							path.RemoveStub();

							fullPath.FindPath( path );
						}
					}
				}

				fullPath.ExitFunction();

				// A clip path built up by earlier Clip-mode runs is applied before any other mode
				// draws, and then cleared. Example: two Clip runs followed by a Fill run clip with
				// both outlines at once, then fill.
				if ( state.TextRenderingMode != PdfTextRenderingMode.Clip && state.OpenXmlFile != null ) {

					this.ReduceSymbol( state.OpenXmlFile, state, PdfFillMode.Nonzero, false );
					state.OpenXmlFile = null;
				}

				switch ( state.TextRenderingMode ) {

					case PdfTextRenderingMode.Fill: {

							this.IncreaseToolbox( fullPath, state, PdfFillMode.Nonzero, true );
							break;
						}
					case PdfTextRenderingMode.Stroke: {

							this.LoadSolution( fullPath, state, true );
							break;
						}
					case PdfTextRenderingMode.FillStroke: {

							this.IncreaseToolbox( fullPath, state, PdfFillMode.Nonzero, true );
							this.LoadSolution( fullPath, state, true );

							break;
						}
					case PdfTextRenderingMode.FillClip: {

							this.IncreaseToolbox( fullPath, state, PdfFillMode.Nonzero, true );
							this.ReduceSymbol( fullPath, state, PdfFillMode.Nonzero, true );

							break;
						}
					case PdfTextRenderingMode.StrokeClip: {

							this.LoadSolution( fullPath, state, true );
							this.ReduceSymbol( fullPath, state, PdfFillMode.Nonzero, true );

							break;
						}
					case PdfTextRenderingMode.FillStrokeClip: {

							this.IncreaseToolbox( fullPath, state, PdfFillMode.Nonzero, true );
							this.LoadSolution( fullPath, state, true );
							this.ReduceSymbol( fullPath, state, PdfFillMode.Nonzero, true );

							break;
						}
					// Clip mode draws nothing; it only adds the outlines to the pending clip path
					// on the state. Any mode not listed in this switch also draws nothing.
					case PdfTextRenderingMode.Clip: {

							if ( state.OpenXmlFile != null ) {

								state.OpenXmlFile.FindPath( fullPath );
							}
							else {

								state.OpenXmlFile = fullPath;
							}

							break;
						}
				}
			}
		}

		/// <summary>
		/// Runs each glyph's content stream as a form. When the font dictionary has no resources,
		/// the page resources are used. The cloned state strokes with the fill color and fill color
		/// space.
		/// </summary>
		private void FindOptions( PdfRenderingGraphicsState gs ) {

			PdfMatrix tm = null;
			var font = gs.SortDatabase.ChangeComponent.FindToolbox as TreeNodeInfo;

			if ( gs.FontDictionary[PdfNames.Resources] == null ) {

				gs.FontDictionary[PdfNames.Resources] = this.lastWrapper.CosDictionary[PdfNames.Resources];
			}

			var clonedGs = new PdfRenderingGraphicsState( gs );

			clonedGs.StrokeColor = gs.FillColor;

			clonedGs.StrokeColorSpace = gs.FillColorSpace;

			var glyphWidth = new double[3];

			for ( int i = 0; i < clonedGs.ResolveFile.Count; i++ ) {

				tm = new PdfMatrix( clonedGs.AllocateCondition );

				tm.TX = clonedGs.ResolveFile[i].X;
				tm.TY = clonedGs.ResolveFile[i].Y;

				// The CTM is reset from the run's CTM for every glyph, so the glyph matrices do
				// not build up across the loop.
				clonedGs.CTM.UpdateFrom( gs.CTM );
				clonedGs.CTM.Multiply( tm );

				var glyphMatrix = font.OpenMemory;

				var contentStream = font.DisableConfig( clonedGs.ResolveFile[i].GlyphIndex );

				if ( contentStream != null ) {

					var hRet = clonedGs.SortDatabase.BatchBuildTemplate( clonedGs.ResolveFile[i].GlyphIndex, glyphWidth );

					// A zero glyph width is treated as 10, so the bbox below is never empty.
					if ( glyphWidth[2] == 0 ) {

						glyphWidth[2] = 10;
					}

					contentStream.Position = 0;

					var data = new byte[contentStream.Length];

					var read = contentStream.Read( data, 0, data.Length );

					var fontStream = new PdfCosStream();

					fontStream.Stream = data;

					// The bbox spans ten times the width in each direction. Example: a width of 50
					// gives [-500 -500 500 500], and a width of 0 gives [-100 -100 100 100].
					var bbox = new PdfCosArray();

					bbox.Add( new PdfCosNumber( -glyphWidth[2] * 10 ) );
					bbox.Add( new PdfCosNumber( -glyphWidth[2] * 10 ) );
					bbox.Add( new PdfCosNumber( glyphWidth[2] * 10 ) );
					bbox.Add( new PdfCosNumber( glyphWidth[2] * 10 ) );

					fontStream[PdfNames.BBox] = bbox;

					var matrix = new PdfCosArray();

					matrix.Add( new PdfCosNumber( glyphMatrix.M11 ) );
					matrix.Add( new PdfCosNumber( glyphMatrix.M12 ) );
					matrix.Add( new PdfCosNumber( glyphMatrix.M21 ) );
					matrix.Add( new PdfCosNumber( glyphMatrix.M22 ) );
					matrix.Add( new PdfCosNumber( glyphMatrix.TX ) );
					matrix.Add( new PdfCosNumber( glyphMatrix.TY ) );

					fontStream[PdfNames.Matrix] = matrix;
					fontStream[PdfNames.Resources] = clonedGs.FontDictionary[PdfNames.Resources];

					this.DisconnectTreeNode( fontStream, clonedGs, true );
				}
			}
		}

		/// <summary>
		/// The quad is copied so the group receives both the original quad and a copy mapped
		/// through the page matrix.
		/// </summary>
		private void LoadPath( double[] quad, PdfRenderingGraphicsState gs, PdfTransparencyGroup group ) {

			var quad2 = new double[quad.Length];

			Array.Copy( quad, quad2, quad.Length );

			ViewInfo.UpdateWindow( this.parentLog, quad2 );
			this.generatorAvailable.NavigateMemory( quad, quad2, gs, group );
		}

		/// <summary>
		/// Closes the group that LoadPath opened once the form's content is drawn.
		/// </summary>
		private void DisablePath( PdfRenderingGraphicsState gs, PdfTransparencyGroup group ) {

			this.generatorAvailable.SelectWindow( gs, group );
		}
	}
}
