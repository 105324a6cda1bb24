/*
 * Renders one PDF page through a PartitionToken. ResolvePlugin builds the page matrix and stores
 * the renderer. RenderPage then joins the page's content streams, parses them with a DeviceTree
 * whose events are wired to this object's handlers, and draws the annotations and form fields that
 * pass its checks from their appearance streams. The handlers forward paths, images, shadings,
 * soft masks and state changes to the stored renderer. For form XObjects, tiling pattern cells and
 * Type 3 glyphs they create nested DeviceTree instances that share the same handlers, error list,
 * object cache and work buffer. ViewDomain cancels by setting a flag that RenderPage checks and by
 * stopping every device listed in Engines.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
		/// <summary>
		/// One instance holds the state for a single page, so its fields are shared by the page
		/// device and by every nested device created while that page renders.
		/// </summary>
		internal class ActivityToken
		{
			bool isViewerContext;
			int pageIndex;
			/// <summary>
			/// A single scratch buffer, allocated in the constructor and passed to every DeviceTree
			/// this token creates for the page, its forms and its patterns.
			/// </summary>
			byte[] workBuffer;
			bool useNextGenEngine;
			PdfPage page;
			int renderThreadCount;
			/// <summary>
			/// Caller-supplied list that is passed to each device; RenderPage also appends a
			/// GenericError entry here when it swallows an unexpected exception.
			/// </summary>
			List <MivaFen.Rendering.PdfRenderingError > RenderingErrors;
			MivaFen.Rendering.PdfRenderingErrorHandling ErrorHandling;
			MivaFen.Graphics.PdfMatrix renderingMatrix;
			/// <summary>
			/// Renderer stored by ResolvePlugin. Every drawing handler forwards to it, so it must
			/// be set before any device starts raising events.
			/// </summary>
			PartitionToken Rendering;
			/// <summary>
			/// Devices that are currently parsing. Each one is added before ParseContent and
			/// removed after it, so ViewDomain can call Stop on whatever is running at that moment.
			/// </summary>
			List <DeviceTree > Engines;
			MivaFen.Imaging.PdfImageDecoderContext rendererImageContext;
			MivaFen.Rendering.PdfFontSubstitution fontSubstitution;
			Dictionary < long, object > objectCache;
			MivaFen.Rendering.PdfLayerRenderTarget annotationsLayerTarget;
			MivaFen.Core.Cos.PdfCosDictionary optionalContentProperties;
			/// <summary>
			/// Set only by ViewDomain. RenderPage checks it before starting, between content parts
			/// and between annotations.
			/// </summary>
			bool isCancelled;
			internal ActivityToken (PdfPage page, int pageIndex, List <MivaFen.Rendering.PdfRenderingError > renderingErrors)
			{
				this.page = page;
				Engines = new List <DeviceTree >();
				isCancelled = false;
				useNextGenEngine = false;
				this.pageIndex = pageIndex;
				RenderingErrors = renderingErrors;
				// 1024 * 1024 = 1,048,576 bytes, allocated once per token and reused by all of its
				// devices.
				workBuffer = new byte [1024 * 1024];
			}

			/// <summary>
			/// Returns the page index given to the constructor.
			/// </summary>
			internal int DisconnectLine => pageIndex;
			/// <summary>
			/// Entry point. It builds renderingMatrix from the page box and rotation, optionally
			/// switches to the next-generation path, stores the renderer in Rendering and renders
			/// the page. The resolution arguments are passed through to RenderPage.
			/// </summary>
			internal void ResolvePlugin (MivaFen.Rendering.PdfTileRenderer tileRenderer, PartitionToken renderer, double resolutionX, double resolutionY, MivaFen.Rendering.PdfRendererSettings settings, Dictionary < string, string > options)
			{
				// CropBox takes precedence, and MediaBox is used only when the page has no crop
				// box. RenderPage repeats this choice for its own box.
				MivaFen.Graphics.PdfStandardRectangle pageBox = page.CropBox;
				if (pageBox == null)
				{
					pageBox = page.MediaBox;
				}

				// The chosen box is rebuilt from a BoundingBox's X1, Y1, X2 and Y2. That rebuilt
				// box feeds the matrix and the tile renderer below.
				var boundingBox = new MivaFen.Rendering.Core.BoundingBox (pageBox.LLX, pageBox.LLY, pageBox.URX, pageBox.URY);
				pageBox = new MivaFen.Graphics.PdfStandardRectangle (boundingBox.X1, boundingBox.Y1, boundingBox.X2, boundingBox.Y2);
				renderingMatrix = new MivaFen.Graphics.PdfMatrix ();
				double scaleX = 1;
				double scaleY = 1;
				// Together with the (1, -1) scale, this moves the box's top-left corner (LLX, URY)
				// to the origin and makes Y grow downward. For a 612 x 792 box at the origin, (0,
				// 792) maps to (0, 0) and (0, 0) maps to (0, 792); the page rotation is then
				// applied on top.
				renderingMatrix.Translate (-pageBox.LLX, -pageBox.URY);
				renderingMatrix.Multiply (MivaFen.Graphics.PdfMatrix.ScaledMatrix (scaleX, -scaleY), true);
				renderingMatrix.Multiply (MivaFen.Graphics.PdfMatrix.RotatedMatrix ((double)page.Rotation), true);
				// Either option key selects the next-generation path. The flag later decides
				// whether RenderFormXObject and ApplySoftMask call ExtractDomain themselves.
				if (options.ContainsKey (LineScope.ReplaceDisk (3407)) || options.ContainsKey ("PRIGen"))
				{
					useNextGenEngine = true;
					if (settings.RenderingSurface != null)
					{
						// The surface bounds are moved to origin (0, 0) while their width and
						// height are kept.
						settings.RenderingSurface.BaseSurface.Bounds = new MivaFen.Rendering.Core.BoundingBox (0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
					}

					if (tileRenderer != null)
					{
						// When a tile renderer is given, its graphic renderer supplies the matrix
						// and the one built above is discarded.
						renderingMatrix = tileRenderer.GraphicRenderer.GetRenderingMatrix (pageBox.LLX, pageBox.LLY, pageBox.URX, pageBox.URY, page.Rotation);
					}
				}

				// If ViewDomain has already run, nothing is stored and nothing is rendered.
				if (!isCancelled)
				{
					Rendering = renderer;
					RenderPage (renderer, resolutionX, resolutionY, settings, options);
				}
			}

			/// <summary>
			/// Cancels rendering: later checks in RenderPage return early, and each device in
			/// Engines at this moment is asked to Stop.
			/// </summary>
			internal void ViewDomain ()
			{
				isCancelled = true;
				int index = 0;
				while (index < Engines.Count)
				{
					Engines [index].Stop ();
					index++;
				}
			}

			/// <summary>
			/// Assembles the page content into one stream and parses it with a page-level
			/// DeviceTree, then renders annotations. Errors are rethrown, recorded or ignored
			/// according to settings.ErrorHandling.
			/// </summary>
			void RenderPage (PartitionToken renderer, double resolutionX, double resolutionY, MivaFen.Rendering.PdfRendererSettings settings, Dictionary < string, string > options)
			{
				// These values are cached in fields so that nested devices created later in
				// RenderFormXObject receive the same layer target, optional-content properties,
				// font substitution and object cache as the page device.
				annotationsLayerTarget = settings.LayerRenderTarget;
				optionalContentProperties = settings.ToggleDirectory;
				fontSubstitution = settings.FontSubstitution;
				objectCache = settings.DeployProject;
				// This recomputes the flag from the same two option keys that ResolvePlugin
				// checks.
				useNextGenEngine = options.ContainsKey (LineScope.ReplaceDisk (3407)) || options.ContainsKey ("PRIGen");
				ErrorHandling = settings.ErrorHandling;
				MivaFen.Graphics.PdfStandardRectangle pageBox = page.CropBox;
				if (pageBox == null)
				{
					pageBox = page.MediaBox;
				}

				// One decoder context, configured from option keys, is shared by the page device
				// and all nested devices.
				rendererImageContext = new MivaFen.Imaging.PdfImageDecoderContext ();
				rendererImageContext.DecodeForRendering = options.ContainsKey ("PRIDR");
				rendererImageContext.DecodeForNextGenEngine = options.ContainsKey (LineScope.ReplaceDisk (3407));
				rendererImageContext.DecodeForNextGenNativeEngine = options.ContainsKey (LineScope.ReplaceDisk (30221));
				rendererImageContext.DecodeToBgra = options.ContainsKey (LineScope.ReplaceDisk (30258));
				rendererImageContext.AlignStrideTo4Bytes = options.ContainsKey (LineScope.ReplaceDisk (30283));
				rendererImageContext.Force32BitImages = options.ContainsKey ("PRIForce32BitsPerPixel");
				MivaFen.Core.Cos.PdfCosArray contentArray = page.CosDictionary [MivaFen.Core.PdfNames.Contents] as MivaFen.Core.Cos.PdfCosArray;
				MivaFen.Core.PdfStream contentStream = null;
				if (contentArray != null)
				{
					// A Contents array is concatenated into a fresh stream wrapped as "q\n" ...
					// "Q\n". For two parts A and B the stream reads "q\nA B Q\n".
					contentStream = new MivaFen.Core.PdfBlockStream ();
					contentStream.WriteByte ((byte)'q');
					contentStream.WriteByte ((byte)'\n');
					int i = 0;
					while (i < contentArray.Length)
					{
						// Cancellation here returns before anything has been parsed.
						if (isCancelled)
						{
							return;
						}

						// Entries that are not streams are skipped without error.
						MivaFen.Core.Cos.PdfCosStream partStream = contentArray [i] as MivaFen.Core.Cos.PdfCosStream;
						if (partStream != null)
						{
							partStream.DecodedStream.WriteTo (contentStream);
							// The space keeps the last token of one part from joining the first
							// token of the next.
							contentStream.WriteByte ((byte)' ');
						}

						i++;
					}

					contentStream.WriteByte ((byte)'Q');
					contentStream.WriteByte ((byte)'\n');
					MivaFen.Rendering.PdfPageRenderer.CheckStub (contentStream, pageBox);
				}
				else
				{
					MivaFen.Core.Cos.PdfCosStream singleStream = page.CosDictionary [MivaFen.Core.PdfNames.Contents] as MivaFen.Core.Cos.PdfCosStream;
					if (singleStream != null)
					{
						// A single Contents stream is used directly, and a newline is written to
						// its decoded stream before the check.
						contentStream = singleStream.DecodedStream;
						contentStream.WriteByte ((byte)'\n');
						MivaFen.Rendering.PdfPageRenderer.CheckStub (contentStream, pageBox);
					}
				}

				// Covers cancellation that happened while the content was being assembled.
				if (isCancelled)
				{
					return;
				}

				// Viewer mode is on when the settings ask for it, when any thread count is set, or
				// when the renderer is a DiskCollection.
				this.isViewerContext = settings.IsViewerContext || settings.RenderThreadCount > 0 || renderer is DiskCollection;
				renderThreadCount = settings.RenderThreadCount;
				// Only zero is remapped to one thread; any other value is passed on unchanged.
				if (renderThreadCount == 0)
				{
					renderThreadCount = 1;
				}

				try
				{
					if (contentStream != null)
					{
						// The writes above leave the position at the end of the stream, so it is
						// rewound before parsing.
						contentStream.Position = 0;
						DeviceTree pageDevice = new DeviceTree (objectCache, pageIndex, RenderingErrors, workBuffer, settings.LayerRenderTarget, settings.ToggleDirectory, this.isViewerContext, renderThreadCount);
						pageDevice.containerPosition = fontSubstitution;
						pageDevice.RegisterDisk = rendererImageContext;
						pageDevice.Context = page;
						pageDevice.OrderServer = ErrorHandling;
						// The device is registered before parsing and events are attached, so
						// ViewDomain can stop it and its callbacks reach this object's handlers.
						Engines.Add (pageDevice);
						AttachEvents (pageDevice);
						pageDevice.ParseContent (contentStream, true, true);
						DetachEvents (pageDevice);
						bool removed = Engines.Remove (pageDevice);
					}

					// The caller's three content flags are saved and forced to true, so the
					// annotation pass draws text, images and graphics whatever was chosen for the
					// page content.
					bool renderText = settings.RenderText;
					bool renderImages = settings.RenderImages;
					bool renderGraphics = settings.RenderGraphics;
					settings.RenderText = true;
					settings.RenderImages = true;
					settings.RenderGraphics = true;
					try
					{
					int annotationIndex = 0;
					while (annotationIndex < page.Annotations.Count)
					{
						if (isCancelled)
						{
							return;
						}

						// Widgets with NoView visibility are skipped. Other widgets are drawn only
						// when RenderFormFields is set.
						if (page.Annotations [annotationIndex].Type == MivaFen.Annotations.PdfAnnotationType.Widget)
						{
							if ((page.Annotations [annotationIndex] as MivaFen.Forms.PdfFieldWidget).Visibility == MivaFen.Forms.PdfFieldWidgetVisibility.NoView)
							{
							}
							else if (settings.RenderFormFields)
							{
								RenderAnnotation (page.Annotations [annotationIndex]);
							}
						}
						else if (settings.RenderAnnotations)
						{
							// Non-widget annotations are drawn only when RenderAnnotations is set
							// and the annotation is neither Hidden nor Invisible.
							if (!page.Annotations [annotationIndex].Hidden)
							{
								if (!page.Annotations [annotationIndex].Invisible)
								{
									RenderAnnotation (page.Annotations [annotationIndex]);
								}
							}
						}

						annotationIndex++;
					}

					}
					finally
					{
					// The caller's flags are restored even when cancellation returns from inside
					// the loop or an exception escapes.
					settings.RenderText = renderText;
					settings.RenderImages = renderImages;
					settings.RenderGraphics = renderGraphics;
					}
				}
				catch (MivaFen.Core.Exceptions.PdfInvalidPageContentException)
				{
					// Invalid page content is rethrown under the enum's default value or
					// ThrowExceptionForAnyErrors. Under any other mode it is dropped without
					// adding an error entry.
					if (settings.ErrorHandling == default (MivaFen.Rendering.PdfRenderingErrorHandling) || settings.ErrorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					{
						throw;
					}
				}
				catch (MivaFen.Core.Exceptions.PdfInvalidDataException)
				{
					// Invalid data is rethrown only under ThrowExceptionForAnyErrors; otherwise it
					// is ignored silently.
					if (settings.ErrorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					{
						throw;
					}
				}
				catch (Exception ex)
				{
					if (settings.ErrorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					{
						throw;
					}

					// Any other exception, when not rethrown, is recorded as a GenericError
					// carrying the page index and the message.
					MivaFen.Rendering.PdfRenderingError error = new MivaFen.Rendering.PdfRenderingError (pageIndex, MivaFen.Rendering.PdfRenderingErrorType.GenericError, ex.Message);
					RenderingErrors.Add (error);
				}
			}

			/// <summary>
			/// Finds an appearance stream for the annotation and maps its BBox onto the
			/// annotation's Rect. It then renders that stream as a form XObject with a fresh
			/// graphics state.
			/// </summary>
			void RenderAnnotation (MivaFen.Annotations.PdfAnnotation annotation)
			{
				MivaFen.Core.Cos.PdfCosStream appearanceStream = null;
				MivaFen.Forms.PdfCheckWidget checkWidget = annotation as MivaFen.Forms.PdfCheckWidget;
				if (checkWidget != null)
				{
					// A check widget uses its checked or unchecked normal appearance according to
					// its current state; it never falls back to generating one.
					MivaFen.Annotations.PdfAnnotationAppearance appearance = checkWidget.Checked ? checkWidget.CheckedStateNormalAppearance : checkWidget.UncheckedStateNormalAppearance;
					if (appearance != null)
					{
						appearanceStream = appearance.CosDictionary as MivaFen.Core.Cos.PdfCosStream;
					}
				}
				else if (annotation.NormalAppearance != null)
				{
					appearanceStream = annotation.NormalAppearance.CosDictionary as MivaFen.Core.Cos.PdfCosStream;
				}

				// Other annotations with no appearance get one generated by CreateAppearance, but
				// only when their visual rectangle has positive width and height.
				if (appearanceStream == null && checkWidget == null)
				{
					if (annotation.VisualRectangle != null)
					{
						MivaFen.Graphics.PdfVisualRectangle visualRectangle = annotation.VisualRectangle;
						if (visualRectangle.Width > 0 && visualRectangle.Height > 0)
						{
							annotation.CreateAppearance (true);
							if (annotation.NormalAppearance != null)
							{
								appearanceStream = annotation.NormalAppearance.CosDictionary as MivaFen.Core.Cos.PdfCosStream;
							}
						}
					}
				}

				if (appearanceStream != null)
				{
					// Rect corners are normalized so left <= right and bottom <= top; [300, 250,
					// 100, 200] becomes left 100, bottom 200, right 300, top 250.
					MivaFen.Core.Cos.PdfCosArray rect = annotation.CosDictionary [MivaFen.Core.PdfNames.Rect] as MivaFen.Core.Cos.PdfCosArray;
					if (rect != null)
					{
						double left = rect.GetElementAsNumber (0);
						double bottom = rect.GetElementAsNumber (1);
						double right = rect.GetElementAsNumber (2);
						double top = rect.GetElementAsNumber (3);
						if (right < left)
						{
							double temp = right;
							right = left;
							left = temp;
						}

						if (top < bottom)
						{
							double temp = top;
							top = bottom;
							bottom = temp;
						}

						double width = right - left;
						double height = top - bottom;
						// Nothing is drawn without a BBox, with zero width or height, or when
						// either side is 65535 or larger.
						var bbox = appearanceStream [MivaFen.Core.PdfNames.BBox] as MivaFen.Core.Cos.PdfCosArray;
						if (bbox != null)
						{
							if (width != 0)
							{
								if (height != 0)
								{
									if (width < 65535 && height < 65535)
									{
										var box = new double[] { bbox.GetElementAsNumber (0), bbox.GetElementAsNumber (1), bbox.GetElementAsNumber (2), bbox.GetElementAsNumber (3) };
										// The BBox corners are normalized the same way as Rect.
										if (box [2] < box [0])
										{
											double temp = box [2];
											box [2] = box [0];
											box [0] = temp;
										}

										if (box [3] < box [1])
										{
											double temp = box [3];
											box [3] = box [1];
											box [1] = temp;
										}

										var matrixArray = appearanceStream [MivaFen.Core.PdfNames.Matrix] as MivaFen.Core.Cos.PdfCosArray;
										// The box is passed to ExtractDomain with the appearance
										// Matrix, or identity when it is absent. The scale below
										// uses the box as that call leaves it.
										EditorStream.ExtractDomain (matrixArray != null ? EditorStream.CopyMenu (matrixArray) : new MivaFen.Graphics.PdfMatrix (), box);
										// A degenerate box side gives scale 0 rather than a
										// division by zero. For example, Rect 100,200,300,250 with
										// box 0,0,100,25 gives scaleX 2, scaleY 2, offsetX 100 and
										// offsetY 200, so box corner (0,0) lands on (100,200) and
										// (100,25) lands on (300,250).
										double scaleX = box [2] == box [0] ? 0 : width / (box [2] - box [0]);
										double scaleY = box [3] == box [1] ? 0 : height / (box [3] - box [1]);
										double offsetX = left - (box [0] * scaleX);
										double offsetY = bottom - (box [1] * scaleY);
										// The state is new, not the page's, and its CTM holds only
										// this box-to-Rect mapping.
										var state = new MivaFen.Rendering.PdfRenderingGraphicsState ();
										state.CTM = new MivaFen.Graphics.PdfMatrix (scaleX, 0, 0, scaleY, offsetX, offsetY);
										RenderFormXObject (appearanceStream, state, false);
									}
								}
							}
						}
					}
				}
			}

			/// <summary>
			/// Subscribes all fourteen handlers to the device's events. Nested devices use the same
			/// set, so content at any depth reaches the same Rendering.
			/// </summary>
			void AttachEvents (DeviceTree device)
			{
				device.generatorMap += SaveGraphicsState;
				device.firstWindow += RestoreGraphicsState;
				device.namesCollection += UpdateGraphicsState;
				device.uriList += StrokePath;
				device.previousLine += FillPath;
				device.activeLog += FillStrokePath;
				device.addressAvailable += ClipPath;
				device.dataLength += PaintShading;
				device.activeTimer += ApplySoftMask;
				device.fontInstance += DrawImage;
				device.fontAvailable += DrawImageMask;
				device.fontHandle += RenderFormXObject;
				device.rootWindow += SetPattern;
				device.childLine += RenderText;
			}

			/// <summary>
			/// Must mirror AttachEvents exactly; any handler left subscribed keeps this token
			/// reachable from the device.
			/// </summary>
			void DetachEvents (DeviceTree device)
			{
				device.generatorMap -= SaveGraphicsState;
				device.firstWindow -= RestoreGraphicsState;
				device.namesCollection -= UpdateGraphicsState;
				device.uriList -= StrokePath;
				device.previousLine -= FillPath;
				device.activeLog -= FillStrokePath;
				device.addressAvailable -= ClipPath;
				device.dataLength -= PaintShading;
				device.activeTimer -= ApplySoftMask;
				device.fontInstance -= DrawImage;
				device.fontAvailable -= DrawImageMask;
				device.fontHandle -= RenderFormXObject;
				device.rootWindow -= SetPattern;
				device.childLine -= RenderText;
			}

			/// <summary>
			/// These three handlers forward state save, restore and update straight to Rendering.
			/// The pattern branches below reuse the same save and restore calls.
			/// </summary>
			void SaveGraphicsState (MivaFen.Rendering.PdfRenderingGraphicsState state)
			{
				Rendering.GenerateCommand (state);
			}

			void RestoreGraphicsState (MivaFen.Rendering.PdfRenderingGraphicsState state)
			{
				Rendering.SplitPath (state);
			}

			void UpdateGraphicsState (MivaFen.Rendering.PdfRenderingGraphicsState state)
			{
				Rendering.IncreaseAssembly (state);
			}

			/// <summary>
			/// Strokes a path. Nothing is drawn without a stroke color space.
			/// </summary>
			void StrokePath (MivaFen.Rendering.Core.GraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, bool isText)
			{
				if (state.StrokeColorSpace != null)
				{
					if (state.StrokeColorSpace.Type == MivaFen.Graphics.PdfColorSpaceType.Pattern)
					{
						if (state.StrokePattern != null)
						{
							if (state.StrokePattern.Shading != null)
							{
								// A pattern stroke is bracketed by the GenerateCommand/SplitPath
								// pair. Between them, the path goes to InsertDisk, then either the
								// shading or the tiling paint goes to ViewDomain with
								// renderingMatrix, and ClipDepth is lowered by one before
								// SplitPath.
								Rendering.GenerateCommand (state);
								Rendering.InsertDisk (path, state);
								Rendering.ConnectNode (state.StrokePattern.Shading, state, false, true);
								state.ClipDepth -= 1;
								Rendering.SplitPath (state);
							}
							else
							{
								Rendering.GenerateCommand (state);
								Rendering.InsertDisk (path, state);
								Rendering.ViewDomain (path, state, renderingMatrix, true);
								state.ClipDepth -= 1;
								Rendering.SplitPath (state);
							}

							return;
						}
					}

					// Reached for non-pattern color spaces, and also for a pattern color space
					// whose StrokePattern is null.
					Rendering.CheckStub (path, state, isText);
				}
			}

			/// <summary>
			/// Fill counterpart of StrokePath. The path is passed to ShowDockingPane inside the
			/// pattern bracket, and a plain fill goes to UncheckAspect.
			/// </summary>
			void FillPath (MivaFen.Rendering.Core.GraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfFillMode fillMode, bool isText)
			{
				if (state.FillColorSpace != null)
				{
					if (state.FillColorSpace.Type == MivaFen.Graphics.PdfColorSpaceType.Pattern)
					{
						if (state.FillPattern != null)
						{
							if (state.FillPattern.Shading != null)
							{
								Rendering.GenerateCommand (state);
								Rendering.ShowDockingPane (path, state, fillMode, isText);
								Rendering.ConnectNode (state.FillPattern.Shading, state, isText, false);
								state.ClipDepth -= 1;
								Rendering.SplitPath (state);
							}
							else
							{
								Rendering.GenerateCommand (state);
								Rendering.ShowDockingPane (path, state, fillMode, isText);
								Rendering.ViewDomain (path, state, renderingMatrix, isText);
								state.ClipDepth -= 1;
								Rendering.SplitPath (state);
							}

							return;
						}
					}

					Rendering.UncheckAspect (path, state, fillMode, isText);
				}
			}

			/// <summary>
			/// The fill is issued before the stroke, so the stroke is drawn over it.
			/// </summary>
			void FillStrokePath (MivaFen.Rendering.Core.GraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfFillMode fillMode, bool isText)
			{
				FillPath (path, state, fillMode, isText);
				StrokePath (path, state, isText);
			}

			/// <summary>
			/// BuildSelection runs on the path before it is handed to ShowDockingPane, the same
			/// renderer call FillPath uses inside its pattern bracket.
			/// </summary>
			void ClipPath (MivaFen.Rendering.Core.GraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfFillMode fillMode, bool isText)
			{
				path.BuildSelection ();
				Rendering.ShowDockingPane (path, state, fillMode, isText);
			}

			/// <summary>
			/// Forwards with flags (true, false); the pattern branches of FillPath and StrokePath
			/// pass other flag values to the same ConnectNode call.
			/// </summary>
			void PaintShading (MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.PdfRenderingGraphicsState state)
			{
				Rendering.ConnectNode (shading, state, true, false);
			}

			void DrawImage (MivaFen.Rendering.Core.GraphicImage image, MivaFen.Rendering.PdfRenderingGraphicsState state)
			{
				Rendering.BuildSelection (image, state);
			}

			void DrawImageMask (MivaFen.Rendering.Core.GraphicImage image, MivaFen.Rendering.PdfRenderingGraphicsState state)
			{
				Rendering.CleanSelection (image, state);
			}

			/// <summary>
			/// Renders a form stream in a nested device. The form's Matrix is combined with the
			/// incoming CTM, a transparency group is opened when one is present, and the content is
			/// clipped to the BBox. The nested device raises events into the same handlers, so
			/// recursion ends only when content stops invoking forms.
			/// </summary>
			void RenderFormXObject (MivaFen.Core.Cos.PdfCosStream formStream, MivaFen.Rendering.PdfRenderingGraphicsState state, bool isGlyph)
			{
				// The CTM is copied into a new matrix before it is multiplied, and that copy
				// becomes the form state's CTM.
				MivaFen.Graphics.PdfMatrix formMatrix = new MivaFen.Graphics.PdfMatrix (state.CTM);
				MivaFen.Graphics.PdfFormXObject formXObject = new MivaFen.Graphics.PdfFormXObject (formStream);
				MivaFen.Graphics.PdfMatrix matrix = formXObject.Matrix;
				if (matrix != null)
				{
					formMatrix.Multiply (matrix, false);
				}

				MivaFen.Rendering.PdfRenderingGraphicsState formState = new MivaFen.Rendering.PdfRenderingGraphicsState (state);
				// The form state is a copy of the incoming state; DisposeView and AddLine are set
				// only on the copy.
				formState.DisposeView = true;
				formState.CTM = formMatrix;
				formState.AddLine = LineScope.ReplaceDisk (30355);
				var bbox = formStream [MivaFen.Core.PdfNames.BBox] as MivaFen.Core.Cos.PdfCosArray;
				if (bbox != null)
				{
					var box = SymbolResolver.ReplaceDisk (bbox);
					// A BBox of exactly (32768, 32768, -32768, -32768) skips the form entirely. A
					// BBox with fewer than four numbers also draws nothing.
					if (box.Length >= 4 && box [0] == 32768 && box [1] == 32768 && box [2] == -32768 && box [3] == -32768)
					{
						return;
					}

					if (box.Length >= 4)
					{
						// The clip path copies the box values now, so later ExtractDomain calls on
						// box do not change it.
						MivaFen.Rendering.Core.GraphicPath path = CreateRectanglePath (box);
						// A non-normal blend mode or a soft mask makes this method call
						// ExtractDomain, but only outside the next-generation path.
						if (state.BlendMode != MivaFen.Graphics.PdfBlendMode.Normal || state.SearchAddin != null)
						{
							if (!useNextGenEngine)
							{
								EditorStream.ExtractDomain (formMatrix, box);
							}
						}

						// A transparency group under normal blending also triggers ExtractDomain
						// outside the next-generation path. The box is then handed to
						// BeginTransparencyGroup.
						MivaFen.Graphics.PdfTransparencyGroup transparencyGroup = formXObject.TransparencyGroup as MivaFen.Graphics.PdfTransparencyGroup;
						if (transparencyGroup != null)
						{
							if (state.BlendMode == MivaFen.Graphics.PdfBlendMode.Normal)
							{
								if (!useNextGenEngine)
								{
									EditorStream.ExtractDomain (formMatrix, box);
								}
							}

							BeginTransparencyGroup (box, formState, transparencyGroup);
						}

						// Calls nest strictly: group begin, save, clip, parse, restore, group end.
						// EndTransparencyGroup receives the outer state, not formState.
						SaveGraphicsState (formState);
						formMatrix = formState.CTM;
						ClipPath (path, formState, MivaFen.Graphics.PdfFillMode.Nonzero, false);
						// The nested device inherits the form state and the page-level cached
						// settings.
						DeviceTree formDevice = new DeviceTree (formState, objectCache, pageIndex, RenderingErrors, workBuffer, annotationsLayerTarget, optionalContentProperties, this.isViewerContext, renderThreadCount);
						formDevice.OrderServer = ErrorHandling;
						formDevice.containerPosition = fontSubstitution;
						formDevice.Context = new MivaFen.Graphics.PdfFormXObject (formStream);
						formDevice.RegisterDisk = rendererImageContext;
						Engines.Add (formDevice);
						AttachEvents (formDevice);
						try
						{
							formDevice.ParseContent (formStream.DecodedStream, true, false);
						}
						catch (MivaFen.Core.Exceptions.PdfInvalidPageContentException)
						{
							// Invalid content inside the form follows the same rule as at page
							// level. When it is swallowed, the end-of-parsing, detach and restore
							// steps below still run.
							if (ErrorHandling == default (MivaFen.Rendering.PdfRenderingErrorHandling) || ErrorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
							{
								throw;
							}
						}

						formDevice.HandleEndParsing ();
						DetachEvents (formDevice);
						bool removed = Engines.Remove (formDevice);
						RestoreGraphicsState (formState);
						if (transparencyGroup != null)
						{
							EndTransparencyGroup (state, transparencyGroup);
						}
					}
				}
			}

			/// <summary>
			/// Before ToggleDirectory is called, any soft mask is rendered. Its BBox is placed
			/// using CTM times the mask Matrix, and its form content is rendered with a neutral
			/// state.
			/// </summary>
			void ApplySoftMask (MivaFen.Rendering.PdfRenderingGraphicsState state)
			{
				if (state.SearchAddin != null)
				{
					double[] maskBox = SymbolResolver.ReplaceDisk (state.SearchAddin.Mask.CosDictionary [MivaFen.Core.PdfNames.BBox] as MivaFen.Core.Cos.PdfCosArray);
					MivaFen.Graphics.PdfMatrix maskMatrix = new MivaFen.Graphics.PdfMatrix (state.CTM);
					MivaFen.Graphics.PdfMatrix originalMatrix = state.CTM;
					if (state.SearchAddin.Mask.Matrix != null)
					{
						maskMatrix.Multiply (state.SearchAddin.Mask.Matrix, false);
					}

					// Outside the next-generation path, the mask box goes to ExtractDomain with
					// maskMatrix and then with renderingMatrix. On the next-generation path, the
					// CTM is swapped for maskMatrix instead.
					if (!useNextGenEngine)
					{
						EditorStream.ExtractDomain (maskMatrix, maskBox);
						EditorStream.ExtractDomain (renderingMatrix, maskBox);
					}
					else
					{
						state.CTM = maskMatrix;
					}

					Rendering.RemoveBookmark (maskBox, state);
					// The original CTM is put back right after RemoveBookmark, so the swap above
					// lasts only for that call.
					state.CTM = originalMatrix;
					// The mask content is rendered with no soft mask, Normal blending and both
					// alphas at 1, so the mask's own drawing is not masked or faded by the state
					// it will mask.
					MivaFen.Rendering.PdfRenderingGraphicsState maskState = new MivaFen.Rendering.PdfRenderingGraphicsState (state);
					maskState.SearchAddin = null;
					maskState.BlendMode = MivaFen.Graphics.PdfBlendMode.Normal;
					maskState.FillAlpha = 1;
					maskState.StrokeAlpha = 1;
					MivaFen.Graphics.PdfGroupXObject maskTransparencyGroup = state.SearchAddin.Mask.TransparencyGroup;
					// The mask's transparency group is cleared only while its form renders and is
					// put back afterwards.
					state.SearchAddin.Mask.TransparencyGroup = null;
					RenderFormXObject (state.SearchAddin.Mask.CosDictionary as MivaFen.Core.Cos.PdfCosStream, maskState, false);
					state.SearchAddin.Mask.TransparencyGroup = maskTransparencyGroup;
					Rendering.DeployProject (state);
				}

				// Called whether or not a soft mask is present.
				Rendering.ToggleDirectory (state);
			}

			/// <summary>
			/// Builds a closed rectangle path from (x0, y0, x1, y1): a move item, three line items
			/// and a close item tracing (x0,y0), (x1,y0), (x1,y1), (x0,y1). The array needs at
			/// least four entries, and each point is copied into its own new array.
			/// </summary>
			MivaFen.Rendering.Core.GraphicPath CreateRectanglePath (double[] pdfRectangle)
			{
				MivaFen.Rendering.Core.GraphicPathItem moveItem = new MivaFen.Rendering.Core.GraphicPathItem ();
				moveItem.ItemCommand = 1;
				moveItem.Points = new double[2] {
				pdfRectangle [0], pdfRectangle [1]
			};
				MivaFen.Rendering.Core.GraphicPath path = new MivaFen.Rendering.Core.GraphicPath (moveItem);
				MivaFen.Rendering.Core.GraphicPathItem lineItem1 = new MivaFen.Rendering.Core.GraphicPathItem ();
				lineItem1.ItemCommand = 2;
				lineItem1.Points = new double[2] {
				pdfRectangle [2], pdfRectangle [1]
			};
				path.ShowDockingPane (lineItem1);
				MivaFen.Rendering.Core.GraphicPathItem lineItem2 = new MivaFen.Rendering.Core.GraphicPathItem ();
				lineItem2.ItemCommand = 2;
				lineItem2.Points = new double[2] {
				pdfRectangle [2], pdfRectangle [3]
			};
				path.ShowDockingPane (lineItem2);
				MivaFen.Rendering.Core.GraphicPathItem lineItem3 = new MivaFen.Rendering.Core.GraphicPathItem ();
				lineItem3.ItemCommand = 2;
				lineItem3.Points = new double[2] {
				pdfRectangle [0], pdfRectangle [3]
			};
				path.ShowDockingPane (lineItem3);
				MivaFen.Rendering.Core.GraphicPathItem closeItem = new MivaFen.Rendering.Core.GraphicPathItem ();
				closeItem.ItemCommand = 6;
				closeItem.Points = new double[0];
				path.ShowDockingPane (closeItem);
				return path;
			}

			/// <summary>
			/// BeginPattern and EndPattern bracket the rendering of a tiling pattern cell in
			/// SetPattern.
			/// </summary>
			void BeginPattern (MivaFen.Rendering.Core.GraphicPattern pattern, MivaFen.Rendering.PdfRenderingGraphicsState state)
			{
				Rendering.DisconnectLine (pattern, state);
			}

			void EndPattern (MivaFen.Rendering.Core.GraphicPattern pattern)
			{
				Rendering.ResolvePlugin (pattern);
			}

			/// <summary>
			/// Handles only PatternType 1, and a missing PatternType counts as 1. It renders one
			/// pattern cell into Rendering and attaches the result to the fill or stroke side of
			/// the state. For uncolored patterns it also precomputes an opaque ARGB color.
			/// </summary>
			void SetPattern (MivaFen.Core.Cos.PdfCosDictionary patternDictionary, MivaFen.Rendering.PdfRenderingGraphicsState state, bool isStroke)
			{
				if ((int)patternDictionary.GetKeyValueAsNumber (MivaFen.Core.PdfNames.PatternType, 1) == 1)
				{
					MivaFen.Graphics.PdfTilingPattern pdfPattern = null;
					// PaintType 1 builds a colored pattern; any other value builds an uncolored
					// one.
					int paintType = (int)patternDictionary.GetKeyValueAsNumber (MivaFen.Core.PdfNames.PaintType, 1);
					if (paintType == 1)
					{
						pdfPattern = new MivaFen.Graphics.PdfColoredTilingPattern (1, 1);
					}
					else
					{
						pdfPattern = new MivaFen.Graphics.PdfUncoloredTilingPattern (1, 1);
					}

					pdfPattern.PatternContainer = new MivaFen.Graphics.PdfFormXObject (patternDictionary as MivaFen.Core.Cos.PdfCosStream);
					MivaFen.Rendering.Core.GraphicPattern rendererPattern = new MivaFen.Rendering.Core.GraphicPattern ();
					// A missing XStep or YStep becomes 0.
					rendererPattern.XStep = patternDictionary.GetKeyValueAsNumber (MivaFen.Core.PdfNames.XStep, 0);
					rendererPattern.YStep = patternDictionary.GetKeyValueAsNumber (MivaFen.Core.PdfNames.YStep, 0);
					var matrix = new double [6] {
					1, 0, 0, 1, 0, 0
				};
					MivaFen.Core.Cos.PdfCosArray tilingMatrix = patternDictionary [MivaFen.Core.PdfNames.Matrix] as MivaFen.Core.Cos.PdfCosArray;
					if (tilingMatrix != null)
					{
						// An explicit Matrix replaces the identity default and must yield six
						// numbers.
						matrix = SymbolResolver.ReplaceDisk (tilingMatrix);
					}

					rendererPattern.Matrix = new MivaFen.Graphics.PdfMatrix (matrix [0], matrix [1], matrix [2], matrix [3], matrix [4], matrix [5]);
					MivaFen.Rendering.PdfRenderingGraphicsState patternState = new MivaFen.Rendering.PdfRenderingGraphicsState ();
					// The cell is parsed in a fresh state whose CTM is the pattern matrix alone,
					// not the current page CTM.
					patternState.CTM = new MivaFen.Graphics.PdfMatrix (rendererPattern.Matrix);
					MivaFen.Core.Cos.PdfCosArray bboxArray = patternDictionary [MivaFen.Core.PdfNames.BBox] as MivaFen.Core.Cos.PdfCosArray;
					MivaFen.Graphics.PdfPatternColorSpace patternColorSpace;
					double[] colorComponents;
					if (bboxArray != null)
					{
						double[] box = SymbolResolver.ReplaceDisk (bboxArray);
						if (box.Length >= 4)
						{
							// The cell is rendered only when BBox has at least four numbers. Its
							// device always uses the AllContent layer target.
							rendererPattern.Bbox = box;
							BeginPattern (rendererPattern, patternState);
							DeviceTree patternDevice = new DeviceTree (patternState, objectCache, pageIndex, RenderingErrors, workBuffer, MivaFen.Rendering.PdfLayerRenderTarget.AllContent, optionalContentProperties, this.isViewerContext, renderThreadCount);
							patternDevice.Context = pdfPattern.PatternContainer;
							patternDevice.RegisterDisk = rendererImageContext;
							AttachEvents (patternDevice);
							patternDevice.ParseContent ((patternDictionary as MivaFen.Core.Cos.PdfCosStream).DecodedStream, true, true);
							DetachEvents (patternDevice);
							EndPattern (rendererPattern);
						}
					}

					// The pattern is stored on the stroke or fill side whether or not a cell was
					// rendered.
					if (isStroke)
					{
						colorComponents = state.StrokeColor;
						state.StrokePattern = rendererPattern;
						patternColorSpace = state.StrokeColorSpace as MivaFen.Graphics.PdfPatternColorSpace;
					}
					else
					{
						colorComponents = state.FillColor;
						state.FillPattern = rendererPattern;
						patternColorSpace = state.FillColorSpace as MivaFen.Graphics.PdfPatternColorSpace;
					}

					// PaintType 2 takes its base color space from the second element of the
					// pattern color space array.
					if (paintType == 2)
					{
						MivaFen.Graphics.PdfColorSpace colorSpace = null;
						var colorSpaceArray = patternColorSpace.CosObject as MivaFen.Core.Cos.PdfCosArray;
						if (colorSpaceArray != null)
						{
							if (colorSpaceArray.Length > 1)
							{
								if (colorSpaceArray [1] is MivaFen.Core.Cos.PdfCosName)
								{
									string colorSpaceName = (colorSpaceArray [1] as MivaFen.Core.Cos.PdfCosName).Value;
									switch (colorSpaceName)
									{
										// The names must match exactly as written; any other name
										// leaves ArgbFill unset.
										case "RGB":
											colorSpace = new MivaFen.Graphics.PdfRgbColorSpace ();
											break;
										case "CMYK":
											colorSpace = new MivaFen.Graphics.PdfCmykColorSpace ();
											break;
										case "GRAY":
											colorSpace = new MivaFen.Graphics.PdfGrayColorSpace ();
											break;
									}

									if (colorSpace != null)
									{
										var rgb = new byte [3];
										colorSpace.ConvertToRgb (colorComponents, 0, rgb, 0);
										// Alpha is forced to 0xFF and the RGB bytes are packed
										// below it. RGB (255, 128, 0) gives 0xFFFF8000, which is
										// -32768 as an int.
										rendererPattern.ArgbFill = unchecked((int)0xFF000000) + (rgb [0] << 16) + (rgb [1] << 8) + rgb [2];
									}
								}
							}
						}
					}
				}
			}

			/// <summary>
			/// Builds one path from every vector glyph in the text run and then applies the text
			/// rendering mode. A clip from Clip-mode text is kept pending until a later non-clip
			/// run applies it.
			/// </summary>
			void RenderText (MivaFen.Rendering.PdfRenderingGraphicsState state)
			{
				// When this comparison holds, the glyphs go to RenderType3Text and none of the
				// steps below run.
				if (state.ChangeComponent.AllocateClient.SplitPath.SelectConfig == ContextSerializer.idID)
				{
					RenderType3Text (state);
					return;
				}

				MivaFen.Graphics.PdfMatrix matrix = null;
				MivaFen.Rendering.Core.GraphicPath path = new MivaFen.Rendering.Core.GraphicPath ();
				for (int i = 0; i < state.BatchBuildDatabase.Count; i++)
				{
					// Each glyph uses the shared text matrix with its own X and Y as the
					// translation.
					matrix = new MivaFen.Graphics.PdfMatrix (state.CleanControl);
					matrix.TX = state.BatchBuildDatabase [i].X;
					matrix.TY = state.BatchBuildDatabase [i].Y;
					if (state.BatchBuildDatabase [i].VectorGlyph != null)
					{
						for (int j = 0; j < state.BatchBuildDatabase [i].VectorGlyph.ReplaceDisk.Count; j++)
						{
							// Each glyph subpath gets its own path, which is transformed,
							// translated to the glyph origin and finished before being merged.
							// Glyphs without a vector outline contribute nothing.
							MivaFen.Rendering.Core.GraphicPath glyphPath = new MivaFen.Rendering.Core.GraphicPath (state.BatchBuildDatabase [i].VectorGlyph.ReplaceDisk [j]);
							glyphPath.ReplaceConnection (matrix);
							glyphPath.ConnectNode (matrix.TX, matrix.TY);
							glyphPath.BuildSelection ();
							path.UncheckAspect (glyphPath);
						}
					}
				}

				path.InsertDisk ();
				// A clip left by earlier Clip-mode text is applied before this run is drawn, then
				// cleared.
				if (state.TextRenderingMode != MivaFen.Graphics.Text.PdfTextRenderingMode.Clip)
				{
					if (state.SelectNetwork != null)
					{
						ClipPath (state.SelectNetwork, state, MivaFen.Graphics.PdfFillMode.Nonzero, false);
						state.SelectNetwork = null;
					}
				}

				switch (state.TextRenderingMode)
				{
					case MivaFen.Graphics.Text.PdfTextRenderingMode.Fill:
						FillPath (path, state, MivaFen.Graphics.PdfFillMode.Nonzero, true);
						break;

					case MivaFen.Graphics.Text.PdfTextRenderingMode.Stroke:
						StrokePath (path, state, true);
						break;

					case MivaFen.Graphics.Text.PdfTextRenderingMode.FillStroke:
						FillPath (path, state, MivaFen.Graphics.PdfFillMode.Nonzero, true);
						StrokePath (path, state, true);
						break;

					case MivaFen.Graphics.Text.PdfTextRenderingMode.FillClip:
						FillPath (path, state, MivaFen.Graphics.PdfFillMode.Nonzero, true);
						ClipPath (path, state, MivaFen.Graphics.PdfFillMode.Nonzero, true);
						break;

					case MivaFen.Graphics.Text.PdfTextRenderingMode.StrokeClip:
						StrokePath (path, state, true);
						ClipPath (path, state, MivaFen.Graphics.PdfFillMode.Nonzero, true);
						break;

					case MivaFen.Graphics.Text.PdfTextRenderingMode.FillStrokeClip:
						FillPath (path, state, MivaFen.Graphics.PdfFillMode.Nonzero, true);
						StrokePath (path, state, true);
						ClipPath (path, state, MivaFen.Graphics.PdfFillMode.Nonzero, true);
						break;

					// Clip mode draws nothing. It adds the glyph outlines to the pending clip, or
					// starts a new one, which is applied by the next non-clip run. Any mode not
					// listed in this switch draws nothing.
					case MivaFen.Graphics.Text.PdfTextRenderingMode.Clip:
						if (state.SelectNetwork != null)
						{
							state.SelectNetwork.UncheckAspect (path);
						}
						else
						{
							state.SelectNetwork = path;
						}

						break;
				}
			}

			/// <summary>
			/// Renders each Type 3 glyph as a form XObject built on the fly: the glyph's content
			/// bytes, a square BBox from its metrics, the font matrix as Matrix, and the font's
			/// Resources.
			/// </summary>
			void RenderType3Text (MivaFen.Rendering.PdfRenderingGraphicsState state)
			{
				MivaFen.Graphics.PdfMatrix matrix = null;
				var helper = state.ChangeComponent.AllocateClient.SplitPath as AssemblyHelper;
				// When the font dictionary lacks Resources, the page's Resources are copied into
				// it; this changes the font dictionary itself.
				if (state.FontDictionary [MivaFen.Core.PdfNames.Resources] == null)
				{
					state.FontDictionary [MivaFen.Core.PdfNames.Resources] = page.CosDictionary [MivaFen.Core.PdfNames.Resources];
				}

				MivaFen.Rendering.PdfRenderingGraphicsState glyphState = new MivaFen.Rendering.PdfRenderingGraphicsState (state);
				// Glyph strokes use the text fill color and color space.
				glyphState.StrokeColor = state.FillColor;
				glyphState.StrokeColorSpace = state.FillColorSpace;
				var metrics = new double [3];
				for (int j = 0; j < glyphState.BatchBuildDatabase.Count; j++)
				{
					matrix = new MivaFen.Graphics.PdfMatrix (glyphState.CleanControl);
					matrix.TX = glyphState.BatchBuildDatabase [j].X;
					matrix.TY = glyphState.BatchBuildDatabase [j].Y;
					// Each glyph starts from the outer CTM and adds its own positioned text
					// matrix, so offsets do not build up from one glyph to the next.
					glyphState.CTM.UpdateFrom (state.CTM);
					glyphState.CTM.Multiply (matrix);
					MivaFen.Graphics.PdfMatrix fontMatrix = helper.DetachTeltanex;
					MivaFen.Core.PdfStream glyphStream = helper.SplitAspect (glyphState.BatchBuildDatabase [j].GlyphIndex);
					if (glyphStream != null)
					{
						bool hasMetrics = glyphState.ChangeComponent.AddFile (glyphState.BatchBuildDatabase [j].GlyphIndex, metrics);
						// A zero third metric becomes 10, so the BBox is never empty.
						if (metrics [2] == 0)
						{
							metrics [2] = 10;
						}

						glyphStream.Position = 0;
						byte[] content = new byte [glyphStream.Length];
						int bytesRead = glyphStream.Read (content, 0, content.Length);
						MivaFen.Core.Cos.PdfCosStream glyphFormStream = new MivaFen.Core.Cos.PdfCosStream ();
						glyphFormStream.Stream = content;
						MivaFen.Core.Cos.PdfCosArray bboxArray = new MivaFen.Core.Cos.PdfCosArray ();
						// The BBox spans plus or minus ten times the third metric: a metric of 10
						// gives -100,-100,100,100, and 50 gives -500,-500,500,500.
						bboxArray.Add (new MivaFen.Core.Cos.PdfCosNumber (-metrics [2] * 10));
						bboxArray.Add (new MivaFen.Core.Cos.PdfCosNumber (-metrics [2] * 10));
						bboxArray.Add (new MivaFen.Core.Cos.PdfCosNumber (metrics [2] * 10));
						bboxArray.Add (new MivaFen.Core.Cos.PdfCosNumber (metrics [2] * 10));
						glyphFormStream [MivaFen.Core.PdfNames.BBox] = bboxArray;
						MivaFen.Core.Cos.PdfCosArray matrixArray = new MivaFen.Core.Cos.PdfCosArray ();
						matrixArray.Add (new MivaFen.Core.Cos.PdfCosNumber (fontMatrix.M11));
						matrixArray.Add (new MivaFen.Core.Cos.PdfCosNumber (fontMatrix.M12));
						matrixArray.Add (new MivaFen.Core.Cos.PdfCosNumber (fontMatrix.M21));
						matrixArray.Add (new MivaFen.Core.Cos.PdfCosNumber (fontMatrix.M22));
						matrixArray.Add (new MivaFen.Core.Cos.PdfCosNumber (fontMatrix.TX));
						matrixArray.Add (new MivaFen.Core.Cos.PdfCosNumber (fontMatrix.TY));
						glyphFormStream [MivaFen.Core.PdfNames.Matrix] = matrixArray;
						glyphFormStream [MivaFen.Core.PdfNames.Resources] = glyphState.FontDictionary [MivaFen.Core.PdfNames.Resources];
						// Passed with isGlyph true, so the glyph goes through the sentinel, clip
						// and nested-device steps of RenderFormXObject.
						RenderFormXObject (glyphFormStream, glyphState, true);
					}
				}
			}

			/// <summary>
			/// ExtractDomain receives a copy of the box with renderingMatrix, so the caller's box
			/// is not touched by that call. Both arrays are then handed to EditTeltanex.
			/// </summary>
			void BeginTransparencyGroup (double[] box, MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfTransparencyGroup transparencyGroup)
			{
				var deviceBox = new double [box.Length];
				Array.Copy (box, deviceBox, box.Length);
				EditorStream.ExtractDomain (renderingMatrix, deviceBox);
				Rendering.EditTeltanex (box, deviceBox, state, transparencyGroup);
			}

			/// <summary>
			/// Closes the group opened by BeginTransparencyGroup; RenderFormXObject calls it after
			/// restoring its saved state.
			/// </summary>
			void EndTransparencyGroup (MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfTransparencyGroup transparencyGroup)
			{
				Rendering.EnableClient (state, transparencyGroup);
			}
		}
}
