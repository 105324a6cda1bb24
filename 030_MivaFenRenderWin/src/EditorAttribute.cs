/*
 * Draws one PDF page, or a single annotation, by parsing its content streams with StoreLayout and
 * forwarding each parser event to a SelectionHelper. ShowDevice or ViewView must run first. They
 * set pageMatrix and the selection helper, then call RenderPageContent or SaveMenu, which copy the
 * rendering settings into fields and start the work. The On* handlers, attached through
 * AttachHandlers to each parser that parses content, turn paths, patterns, images, text and soft
 * masks into calls on the selection helper. Nested form XObjects, tiling patterns and Type 3
 * glyphs are parsed recursively by new StoreLayout instances that share the work buffer, the
 * graphicPath field, the cache and the error list. DisconnectOutline cancels by setting a flag
 * that is checked between steps and by stopping the parsers held in activeParsers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using MivaFen;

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

namespace MivaFen.Render.Win
{
	internal class EditorAttribute
	{
		/// <summary>
		/// Path reused by OnText for every text run and passed to nested parsers; it comes from the
		/// settings' ParsingGraphicPath when one is given.
		/// </summary>
		private ExtensibleGraphicPath graphicPath = null;
		private bool concurrentRendering;
		private int threadCount;
		/// <summary>
		/// Scratch buffer handed to every StoreLayout created here. It is the settings'
		/// RenderListWorkbuffer when set, otherwise a new 1 MiB array.
		/// </summary>
		private byte[] workBuffer;
		/// <summary>
		/// Selects the matrix handling in OnFormXObject and OnSoftMask. RenderPageContent and
		/// SaveMenu reassign it from variation key 27264 alone.
		/// </summary>
		private bool nextGenEngine;
		private PdfPage page = null;
		private int bitmapIndex;
		private List<PdfRenderingError> renderingErrors;
		private PdfRenderingErrorHandling errorHandling;
		/// <summary>
		/// Device matrix used for pattern fills and strokes, soft-mask bounds and
		/// transparency-group backdrops; it is set by ShowDevice or ViewView before any parsing.
		/// </summary>
		private PdfMatrix pageMatrix;
		/// <summary>
		/// Parsers currently parsing, so DisconnectOutline can stop them; entries are added just
		/// before ParseContent and removed right after.
		/// </summary>
		private List<StoreLayout> activeParsers;
		/// <summary>
		/// Target of every handler below. It is null until ShowDevice or ViewView assigns it, so
		/// handlers must not fire before then.
		/// </summary>
		private SelectionHelper selection = null;
		private PdfImageDecoderContext imageDecoderContext;
		private PdfFontSubstitution fontSubstitution;
		private Dictionary<long, object> globalCache = null;
		private PdfLayerRenderTarget layerRenderTarget;
		private PdfCosDictionary layerConfiguration;
		/// <summary>
		/// Set only by DisconnectOutline; once true, rendering returns at the next check and does
		/// not resume.
		/// </summary>
		private bool cancelled;

		internal EditorAttribute(PdfPage _page, int _bitmapIndex, PdfRendererSettings _settings, List<PdfRenderingError> _renderingErrors)
		{
			page = _page;
			this.activeParsers = new List<StoreLayout>();
			this.cancelled = false;
			this.nextGenEngine = false;
			this.bitmapIndex = _bitmapIndex;
			renderingErrors = _renderingErrors;

			if (_settings.InternalContext.RenderListWorkbuffer != null)
			{
				this.workBuffer = _settings.InternalContext.RenderListWorkbuffer;
			}
			else
			{
				this.workBuffer = new byte[1024 * 1024];
			}

			// A reused path is cleared with ClearEditor so that nothing left from an earlier use
			// reaches this page's text paths.
			if (_settings.InternalContext.ParsingGraphicPath != null)
			{
				this.graphicPath = _settings.InternalContext.ParsingGraphicPath;
				this.graphicPath.ClearEditor();
			}
			else
			{
				this.graphicPath = new ExtensibleGraphicPath();
			}
		}

		internal int OrderImage
		{
			get
			{
				return bitmapIndex;
			}
		}

		/// <summary>
		/// Entry point for a whole page. It builds pageMatrix from the crop box (the media box when
		/// the crop box is null) and then renders only if cancellation has not been requested yet.
		/// </summary>
		internal void ShowDevice(PdfTileRenderer _renderer, SelectionHelper _selection, double _width, double _height, PdfRendererSettings _settings, Dictionary<string, string> _variation)
		{
			PdfStandardRectangle mediaBox = this.page.CropBox;

			if (mediaBox == null)
			{
				mediaBox = this.page.MediaBox;
			}

			// The crop box is rebuilt from a BoundingBox's X1..Y2 before its corners feed the
			// matrix below.
			BoundingBox mediaBoundingBox = new BoundingBox(mediaBox.LLX, mediaBox.LLY, mediaBox.URX, mediaBox.URY);
			mediaBox = new PdfStandardRectangle(mediaBoundingBox.X1, mediaBoundingBox.Y1, mediaBoundingBox.X2, mediaBoundingBox.Y2);
			// The matrix combines a translation by (-LLX, -URY), a (1, -1) scale that flips y, and
			// the page rotation, composed through Multiply with its flag set to true.
			this.pageMatrix = new PdfMatrix();
			double sx = 1;
			double sy = 1;
			this.pageMatrix.Translate(-mediaBox.LLX, -mediaBox.URY);
			this.pageMatrix.Multiply(PdfMatrix.ScaledMatrix(sx, -sy), true);
			this.pageMatrix.Multiply(PdfMatrix.RotatedMatrix(this.page.Rotation), true);

			// Either variation key turns on the next-gen path here, but RenderPageContent later
			// resets nextGenEngine from key 27264 only. Key 27405 therefore changes just the
			// surface bounds and matrix set in this block.
			if (_variation.ContainsKey(ProjectList.DeployAspect(27264)) || _variation.ContainsKey(ProjectList.DeployAspect(27405)))
			{
				this.nextGenEngine = true;

				if (_settings.RenderingSurface != null)
				{
					// Moves the surface bounds to the origin and keeps their width and height.
					_settings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, _settings.RenderingSurface.BaseSurface.Bounds.Width, _settings.RenderingSurface.BaseSurface.Bounds.Height);
				}

				if (_renderer != null)
				{
					// With a renderer available, its own rendering matrix replaces the one built
					// above.
					this.pageMatrix = _renderer.GraphicRenderer.GetRenderingMatrix(mediaBox.LLX, mediaBox.LLY, mediaBox.URX, mediaBox.URY, this.page.Rotation);
				}
			}

			if (!this.cancelled)
			{
				this.selection = _selection;
				this.RenderPageContent(_selection, _width, _height, _settings, _variation);
			}
		}

		/// <summary>
		/// Entry point for a single annotation. Nothing is drawn unless the annotation's Rect is an
		/// array.
		/// </summary>
		internal void ViewView(PdfAnnotation _annotation, SelectionHelper _selection, double _width, double _height, PdfRendererSettings _settings, Dictionary<string, string> _variation, int _labelIndex)
		{
			this.selection = _selection;
			PdfCosArray rect = _annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;

			if (rect != null)
			{
				double height = 0;

				if (rect.Length > 3)
				{
					// Height is |Rect[3] - Rect[1]|. A Rect with fewer than four elements leaves
					// it at 0, so the translation below is then only the y flip.
					height = Math.Abs(rect.GetElementAsNumber(3) - rect.GetElementAsNumber(1));
				}

				this.pageMatrix = new PdfMatrix();
				double sx = 1;
				double sy = 1;
				this.pageMatrix.Translate(0, -height);
				this.pageMatrix.Multiply(PdfMatrix.ScaledMatrix(sx, -sy), true);
				this.pageMatrix.Multiply(PdfMatrix.RotatedMatrix(this.page.Rotation), true);

				if (_variation.ContainsKey(ProjectList.DeployAspect(27264)) || _variation.ContainsKey(ProjectList.DeployAspect(27405)))
				{
					this.nextGenEngine = true;

					if (_settings.RenderingSurface != null)
					{
						_settings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, _settings.RenderingSurface.BaseSurface.Bounds.Width, _settings.RenderingSurface.BaseSurface.Bounds.Height);
					}
				}

				this.SaveMenu(_annotation, _selection, _width, _height, _settings, _variation, _labelIndex);
			}
		}

		/// <summary>
		/// Cancels rendering. The flag stops the loops in RenderPageContent, and Stop is sent to
		/// every parser that is parsing at this moment, nested form parsers included.
		/// </summary>
		internal void DisconnectOutline()
		{
			this.cancelled = true;

			for (int i = 0; i < this.activeParsers.Count; i++)
			{
				this.activeParsers[i].Stop();
			}
		}

		/// <summary>
		/// Parses the page's content into the selection helper, then draws the page's annotations
		/// and finally calls the helper's ResolveStub. Errors follow the settings' ErrorHandling,
		/// as the catch blocks below show.
		/// </summary>
		private void RenderPageContent(SelectionHelper _helper, double _width, double _height, PdfRendererSettings _settings, Dictionary<string, string> _variation)
		{
			this.layerRenderTarget = _settings.LayerRenderTarget;
			this.layerConfiguration = _settings.TogglePartition;
			this.fontSubstitution = _settings.FontSubstitution;
			this.globalCache = _settings.GlobalCache;
			this.nextGenEngine = _variation.ContainsKey(ProjectList.DeployAspect(27264));
			this.errorHandling = _settings.ErrorHandling;
			PdfStandardRectangle bc = this.page.CropBox;

			if (bc == null)
			{
				bc = this.page.MediaBox;
			}

			// One decoder context, filled from variation keys, is shared by the page parser and by
			// all nested form parsers through the field.
			this.imageDecoderContext = new PdfImageDecoderContext();
			this.imageDecoderContext.DecodeForRendering = _variation.ContainsKey(ProjectList.DeployAspect(27430));
			this.imageDecoderContext.DecodeForNextGenEngine = _variation.ContainsKey(ProjectList.DeployAspect(27264));
			this.imageDecoderContext.DecodeForNextGenNativeEngine = _variation.ContainsKey(ProjectList.DeployAspect(27463));
			this.imageDecoderContext.DecodeToBgra = _variation.ContainsKey(ProjectList.DeployAspect(27500));
			this.imageDecoderContext.AlignStrideTo4Bytes = _variation.ContainsKey(ProjectList.DeployAspect(27525));
			this.imageDecoderContext.Force32BitImages = _variation.ContainsKey(ProjectList.DeployAspect(27564));

			PdfCosArray cosArray = this.page.CosDictionary[PdfNames.Contents] as PdfCosArray;
			PdfStream stream = null;

			// A Contents array is joined into one block stream. Each part is followed by a space
			// and the whole is wrapped in the bytes 113/10 and 81/10 (ASCII "q" and "Q" with
			// newlines, PDF save and restore), so no state change in one part leaks past the end.
			if (cosArray != null)
			{
				stream = new PdfBlockStream();

				stream.WriteByte(113);
				stream.WriteByte(10);

				for (int i = 0; i < cosArray.Length; i++)
				{
					// Cancellation is checked between parts, because decoding each stream can be
					// slow.
					if (this.cancelled)
					{
						return;
					}

					// Array entries that are not streams are skipped without error.
					PdfCosStream cosStream = cosArray[i] as PdfCosStream;

					if (cosStream != null)
					{
						cosStream.DecodedStream.WriteTo(stream);
						stream.WriteByte(32);
					}
				}

				stream.WriteByte(81);
				stream.WriteByte(10);

				PdfPageRenderer.HideBuilder(stream, bc);
			}
			else
			{
				PdfCosStream cosStream = this.page.CosDictionary[PdfNames.Contents] as PdfCosStream;

				if (cosStream != null)
				{
					// A single Contents stream is used directly: a newline is appended to the
					// object returned by DecodedStream, and it is rewound before parsing.
					stream = cosStream.DecodedStream;
					stream.WriteByte(10);

					PdfPageRenderer.HideBuilder(stream, bc);
				}
			}

			if (this.cancelled)
			{
				return;
			}

			// Concurrent rendering is on for a viewer context, for a positive thread count or when
			// the helper is a DomainHelper. Only a thread count of exactly 0 becomes 1.
			this.concurrentRendering = _settings.IsViewerContext || _settings.RenderThreadCount > 0 || _helper is DomainHelper;

			this.threadCount = _settings.RenderThreadCount;

			if (this.threadCount == 0)
			{
				this.threadCount = 1;
			}

			try
			{
				// This parser is also kept when there is no content stream, because the annotation
				// loop uses it for its optional-content test (CleanDatabase).
				StoreLayout st = new StoreLayout(this.globalCache, this.bitmapIndex, this.renderingErrors, this.workBuffer, _settings.InternalContext.RenderingGraphicPath, _settings.LayerRenderTarget, _settings.TogglePartition, this.concurrentRendering, this.threadCount);

				if (stream != null)
				{
					// Rewind needed: the writes above leave the position at the end of the stream.
					stream.Position = 0;
					st.generatorHeader = this.fontSubstitution;
					st.ExtractActivity = this.imageDecoderContext;
					st.Context = this.page;
					st.ReduceEditor = this.errorHandling;
					// Registered before parsing so DisconnectOutline can stop it mid-parse;
					// handlers are detached afterwards so this object stops receiving its events.
					this.activeParsers.Add(st);
					this.AttachHandlers(st);
					st.ParseContent(stream, true, true, new HashSet<PdfCosDictionary>());
					this.DetachHandlers(st);
					bool extracted = this.activeParsers.Remove(st);
				}

				bool renderText = _settings.RenderText;
				bool renderImages = _settings.RenderImages;
				bool renderGraphics = _settings.RenderGraphics;

				// Annotations are always drawn with text, images and graphics on; the caller's
				// settings are restored afterwards however this part ends.
				_settings.RenderText = true;
				_settings.RenderImages = true;
				_settings.RenderGraphics = true;

				try
				{
				// Annotations are drawn only when the internal context carries no Data.
				if (_settings.InternalContext.Data == null)
				{
					for (int i = 0; i < this.page.Annotations.Count; i++)
					{
						// A return here still runs the finally below, which restores the settings,
						// but it skips ResolveStub.
						if (this.cancelled)
						{
							return;
						}

						bool render = true;
						// An annotation with an /OC dictionary is drawn only if CleanDatabase
						// accepts it for the current layer target. Without /OC it is always
						// considered.
						PdfCosDictionary oc = this.page.Annotations[i].CosDictionary[PdfNames.OC] as PdfCosDictionary;

						if (oc != null)
						{
							render = st.CleanDatabase(oc, _settings.LayerRenderTarget);
						}

						if (render)
						{
							// Widgets are skipped when hidden or when form fields are off. Other
							// annotations are skipped when annotations are off or the annotation
							// is Hidden or Invisible.
							if (this.page.Annotations[i].Type == PdfAnnotationType.Widget)
							{
								if ((this.page.Annotations[i] as PdfFieldWidget).Visibility == PdfFieldWidgetVisibility.Hidden || !_settings.RenderFormFields)
								{
									continue;
								}
							}
							else if (!_settings.RenderAnnotations || this.page.Annotations[i].Hidden || this.page.Annotations[i].Invisible)
							{
								continue;
							}

							// -1 draws the appearance for the widget's current checked state and
							// places it at the annotation's Rect.
							this.RenderAnnotationAppearance(this.page.Annotations[i], -1);
						}
					}

				}
				}
				finally
				{
					_settings.RenderText = renderText;
					_settings.RenderImages = renderImages;
					_settings.RenderGraphics = renderGraphics;
				}

				_helper.ResolveStub();
			}
			catch (PdfInvalidPageContentException)
			{
				// Invalid page content is rethrown for the default policy and for
				// ThrowExceptionForAnyErrors; under any other policy it is swallowed without being
				// recorded.
				if (_settings.ErrorHandling == default(PdfRenderingErrorHandling) || _settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}
			}
			catch (PdfInvalidDataException)
			{
				// Invalid data is rethrown only for ThrowExceptionForAnyErrors and otherwise
				// ignored without a record.
				if (_settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}
			}
			catch (Exception exception)
			{
				if (_settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}

				// Under a lenient policy, any other exception becomes a GenericError entry tagged
				// with this bitmap index, and rendering ends quietly.
				PdfRenderingError err = new PdfRenderingError(this.bitmapIndex, PdfRenderingErrorType.GenericError, exception.Message);
				this.renderingErrors.Add(err);
			}
		}

		/// <summary>
		/// Draws one annotation's appearance with the same settings handling and error policy as
		/// RenderPageContent, but without page content. _labelIndex picks the check-box state (1
		/// checked, anything else unchecked, -1 the widget's own state).
		/// </summary>
		internal void SaveMenu(PdfAnnotation _annotation, SelectionHelper _selection, double _width, double _height, PdfRendererSettings _settings, Dictionary<string, string> _variation, int _labelIndex)
		{
			this.layerRenderTarget = _settings.LayerRenderTarget;
			this.layerConfiguration = _settings.TogglePartition;
			this.fontSubstitution = _settings.FontSubstitution;
			this.globalCache = _settings.GlobalCache;
			this.nextGenEngine = _variation.ContainsKey(ProjectList.DeployAspect(27264));
			this.errorHandling = _settings.ErrorHandling;

			this.imageDecoderContext = new PdfImageDecoderContext();
			this.imageDecoderContext.DecodeForRendering = _variation.ContainsKey(ProjectList.DeployAspect(27430));
			this.imageDecoderContext.DecodeForNextGenEngine = _variation.ContainsKey(ProjectList.DeployAspect(27264));
			this.imageDecoderContext.DecodeForNextGenNativeEngine = _variation.ContainsKey(ProjectList.DeployAspect(27463));
			this.imageDecoderContext.DecodeToBgra = _variation.ContainsKey(ProjectList.DeployAspect(27500));
			this.imageDecoderContext.AlignStrideTo4Bytes = _variation.ContainsKey(ProjectList.DeployAspect(27525));
			this.imageDecoderContext.Force32BitImages = _variation.ContainsKey(ProjectList.DeployAspect(27564));

			if (this.cancelled)
			{
				return;
			}

			this.concurrentRendering = _settings.IsViewerContext || _settings.RenderThreadCount > 0 || _selection is DomainHelper;

			this.threadCount = _settings.RenderThreadCount;

			if (this.threadCount == 0)
			{
				this.threadCount = 1;
			}

			try
			{
				StoreLayout st = new StoreLayout(this.globalCache, this.bitmapIndex, this.renderingErrors, this.workBuffer, _settings.InternalContext.RenderingGraphicPath, _settings.LayerRenderTarget, _settings.TogglePartition, this.concurrentRendering, this.threadCount);

				// A value other than -1 places the appearance at the origin rather than at its
				// Rect position; see RenderAnnotationAppearance.
				this.RenderAnnotationAppearance(_annotation, _labelIndex);
				_selection.ResolveStub();

			}
			catch (PdfInvalidPageContentException)
			{
				if (_settings.ErrorHandling == default(PdfRenderingErrorHandling) || _settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}
			}
			catch (PdfInvalidDataException)
			{
				if (_settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}
			}
			catch (Exception exception)
			{
				if (_settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}

				PdfRenderingError err = new PdfRenderingError(this.bitmapIndex, PdfRenderingErrorType.GenericError, exception.Message);
				this.renderingErrors.Add(err);
			}
		}

		/// <summary>
		/// Picks an appearance stream and draws it as a form XObject, scaled so that its BBox fills
		/// the annotation's Rect.
		/// </summary>
		private void RenderAnnotationAppearance(PdfAnnotation _annotation, int _appearance)
		{
			PdfCosStream appStream = null;
			PdfCheckWidget checkWidget = _annotation as PdfCheckWidget;

			if (checkWidget != null)
			{
				// With _appearance -1 the widget's Checked flag chooses the state; otherwise only
				// the value 1 chooses the checked appearance.
				var app = ((_appearance == -1 ? checkWidget.Checked : _appearance == 1) ? checkWidget.CheckedStateNormalAppearance : checkWidget.UncheckedStateNormalAppearance);

				if (app != null)
				{
					appStream = ((PdfFormXObject)app).CosDictionary as PdfCosStream;
				}
			}
			else if (_annotation.NormalAppearance != null)
			{
				appStream = ((PdfFormXObject)_annotation.NormalAppearance).CosDictionary as PdfCosStream;
			}

			// Annotations other than check widgets that lack an appearance get one generated, but
			// only when their visual rectangle has positive width and height. Check widgets are
			// never generated here.
			if (appStream == null && checkWidget == null)
			{
				if (_annotation.VisualRectangle != null)
				{
					var vr = _annotation.VisualRectangle;

					if (vr.Width > 0 && vr.Height > 0)
					{
						_annotation.CreateAppearance(true);

						if (_annotation.NormalAppearance != null)
						{
							appStream = ((PdfFormXObject)_annotation.NormalAppearance).CosDictionary as PdfCosStream;
						}
					}
				}
			}

			if (appStream != null)
			{
				PdfCosArray annotRect = _annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;

				if (annotRect != null)
				{
					double annotllx, annotlly, annoturx, annotury;  // The four elements of the Rect array in Annotation dictionary.
					this.NormalizeRect(annotRect, out annotllx, out annotlly, out annoturx, out annotury);
					double annotWidth = annoturx - annotllx;
					double annotHeight = annotury - annotlly;

					PdfCosArray bboxArray = appStream[PdfNames.BBox] as PdfCosArray;

					// Drawing is skipped for a zero-sized Rect or one with a side of 65535 or
					// more, and when the appearance has no BBox.
					if (bboxArray != null && annotWidth != 0 && annotHeight != 0 && annotWidth < 65535 && annotHeight < 65535)
					{
						double[] appBBox = new double[4];
						this.NormalizeRect(bboxArray, out appBBox[0], out appBBox[1], out appBBox[2], out appBBox[3]);
						PdfCosArray appMatrixArray = appStream[PdfNames.Matrix] as PdfCosArray;
						// appBBox is handed with the appearance Matrix (identity when absent) to
						// ControlDesigner.IncreaseXmlFile before the scales are read from it.
						ControlDesigner.IncreaseXmlFile(appMatrixArray != null ? ControlDesigner.SplitDockingPane(appMatrixArray) : new PdfMatrix(), appBBox);
						// A degenerate BBox side gives scale 0 instead of dividing by zero.
						// Example: Rect [100 200 300 250] and appBBox [0 0 100 25] give sx =
						// 200/100 = 2 and sy = 50/25 = 2.
						double sx = appBBox[2] == appBBox[0] ? 0 : annotWidth / (appBBox[2] - appBBox[0]);
						double sy = appBBox[3] == appBBox[1] ? 0 : annotHeight / (appBBox[3] - appBBox[1]);
						double translateX = -(appBBox[0] * sx);
						double translateY = -(appBBox[1] * sy);

						// Continuing the example: with -1 the translation is (100 - 0*2, 200 -
						// 0*2) = (100, 200). Other values keep only -(bbox*scale), which puts the
						// BBox corner at the origin.
						if (_appearance == -1)
						{
							translateX = annotllx - appBBox[0] * sx;
							translateY = annotlly - appBBox[1] * sy;
						}

						PdfRenderingGraphicsState appState = new PdfRenderingGraphicsState();
						appState.CTM = new PdfMatrix(sx, 0, 0, sy, translateX, translateY);
						// A fresh set is used, so the appearance starts with no enclosing forms
						// marked as visited.
						this.OnFormXObject(appStream, appState, false, new HashSet<PdfCosDictionary>());
					}
				}
			}
		}

		/// <summary>
		/// Reads the four numbers of a rectangle array and swaps them so that x1 &lt;= x2 and y1
		/// &lt;= y2. For example, [10 50 0 20] yields (0, 20, 10, 50).
		/// </summary>
		private void NormalizeRect(PdfCosArray _rect, out double x1, out double y1, out double x2, out double y2)
		{
			x1 = _rect.GetElementAsNumber(0);
			y1 = _rect.GetElementAsNumber(1);
			x2 = _rect.GetElementAsNumber(2);
			y2 = _rect.GetElementAsNumber(3);

			if (x2 < x1)
			{
				double temp = x2;
				x2 = x1;
				x1 = temp;
			}

			if (y2 < y1)
			{
				double temp = y2;
				y2 = y1;
				y1 = temp;
			}
		}

		/// <summary>
		/// Wires all fourteen parser events to this object's handlers. DetachHandlers must list the
		/// same pairs, since a removal only matches a delegate with the same target and method.
		/// </summary>
		private void AttachHandlers(StoreLayout _helper)
		{
			_helper.firstWindow += new DeploymentStream(this.OnPushState);
			_helper.lineList += new MemoryProvider(this.OnPopState);
			_helper.uriCollection += new PathTree(this.OnStateChanged);
			_helper.pathLength += new ControlManager(this.OnStrokePath);
			_helper.nodeSet += new MemoryInvoker(this.OnFillPath);
			_helper.cancelEnabled += new TeltanexProvider(this.OnFillStrokePath);
			_helper.rootTimer += new ActionManager(this.OnClipPath);
			_helper.windowSet += new AssemblySettings(this.OnShading);
			_helper.lastMessage += new MenuAttribute(this.OnSoftMask);
			_helper.lastPropStore += new MethodSite(this.OnImage);
			_helper.addressList += new MethodSite(this.OnImageMask);
			_helper.previousLine += new FunctionSite(this.OnFormXObject);
			_helper.managerHeader += new AssistantInvoker(this.OnTilingPattern);
			_helper.queryPosition += new SolutionEditor(this.OnText);
		}

		private void DetachHandlers(StoreLayout _helper)
		{
			_helper.firstWindow -= new DeploymentStream(this.OnPushState);
			_helper.lineList -= new MemoryProvider(this.OnPopState);
			_helper.uriCollection -= new PathTree(this.OnStateChanged);
			_helper.pathLength -= new ControlManager(this.OnStrokePath);
			_helper.nodeSet -= new MemoryInvoker(this.OnFillPath);
			_helper.cancelEnabled -= new TeltanexProvider(this.OnFillStrokePath);
			_helper.rootTimer -= new ActionManager(this.OnClipPath);
			_helper.windowSet -= new AssemblySettings(this.OnShading);
			_helper.lastMessage -= new MenuAttribute(this.OnSoftMask);
			_helper.lastPropStore -= new MethodSite(this.OnImage);
			_helper.addressList -= new MethodSite(this.OnImageMask);
			_helper.previousLine -= new FunctionSite(this.OnFormXObject);
			_helper.managerHeader -= new AssistantInvoker(this.OnTilingPattern);
			_helper.queryPosition -= new SolutionEditor(this.OnText);
		}

		/// <summary>
		/// Same call the pattern branches make to open a state; it is paired with OnPopState.
		/// </summary>
		private void OnPushState(PdfRenderingGraphicsState _state)
		{
			this.selection.NavigateAspect(_state);
		}

		private void OnPopState(PdfRenderingGraphicsState _state)
		{
			this.selection.OrderImage(_state);
		}

		private void OnStateChanged(PdfRenderingGraphicsState _state)
		{
			this.selection.ShowDevice(_state);
		}

		/// <summary>
		/// A pattern stroke colour is painted inside a pushed state: a shading pattern goes to
		/// CheckTeltanex, a tiling pattern to ListServer with pageMatrix. ClipDepth is decremented
		/// before the pop. Any other colour space, or a pattern space with no pattern set, uses
		/// ViewView. A null stroke colour space draws nothing.
		/// </summary>
		private void OnStrokePath(ExtensibleGraphicPath _path, PdfRenderingGraphicsState _state, bool _stroked)
		{
			if (_state.StrokeColorSpace != null)
			{
				if (_state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
				{
					if (_state.StrokePattern != null)
					{
						if (_state.StrokePattern.Shading != null)
						{
							this.selection.NavigateAspect(_state);
							this.selection.SaveMenu(_path, _state);
							this.selection.CheckTeltanex(_state.StrokePattern.Shading, _state, false, true);
							_state.ClipDepth = _state.ClipDepth - 1;
							this.selection.OrderImage(_state);
							return;
						}
						else
						{
							this.selection.NavigateAspect(_state);
							this.selection.SaveMenu(_path, _state);
							this.selection.ListServer(_path, _state, this.pageMatrix, true);
							_state.ClipDepth = _state.ClipDepth - 1;
							this.selection.OrderImage(_state);
							return;
						}
					}
				}

				selection.ViewView(_path, _state, _stroked);
			}
		}

		/// <summary>
		/// Mirrors OnStrokePath for fills, with DeployTeltanex taking the path and fill mode first.
		/// A null fill colour space draws nothing.
		/// </summary>
		private void OnFillPath(ExtensibleGraphicPath _path, PdfRenderingGraphicsState _state, PdfFillMode _fillMode, bool _addSubPath)
		{
			if (_state.FillColorSpace != null)
			{
				if (_state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
				{
					if (_state.FillPattern != null)
					{
						if (_state.FillPattern.Shading != null)
						{
							this.selection.NavigateAspect(_state);
							this.selection.DeployTeltanex(_path, _state, _fillMode, _addSubPath);
							this.selection.CheckTeltanex(_state.FillPattern.Shading, _state, _addSubPath, false);
							_state.ClipDepth = _state.ClipDepth - 1;
							this.selection.OrderImage(_state);
							return;
						}
						else
						{
							this.selection.NavigateAspect(_state);
							this.selection.DeployTeltanex(_path, _state, _fillMode, _addSubPath);
							this.selection.ListServer(_path, _state, this.pageMatrix, _addSubPath);
							_state.ClipDepth = _state.ClipDepth - 1;
							this.selection.OrderImage(_state);
							return;
						}
					}
				}

				selection.DisconnectOutline(_path, _state, _fillMode, _addSubPath);
			}
		}

		/// <summary>
		/// The fill is drawn before the stroke. For a zero line width, MiterLimit is 0 during the
		/// stroke only and is then restored.
		/// </summary>
		private void OnFillStrokePath(ExtensibleGraphicPath _path, PdfRenderingGraphicsState _state, PdfFillMode _fillMode, bool _addSubPath)
		{
			this.OnFillPath(_path, _state, _fillMode, _addSubPath);

			double savedMiterLimit = _state.MiterLimit;

			if (_state.LineWidth == 0)
			{
				_state.MiterLimit = 0;
			}

			this.OnStrokePath(_path, _state, _addSubPath);

			if (_state.LineWidth == 0)
			{
				_state.MiterLimit = savedMiterLimit;
			}
		}

		/// <summary>
		/// OrderStub runs on the path before DeployTeltanex receives it; text and form bounding-box
		/// clips go through here too.
		/// </summary>
		private void OnClipPath(ExtensibleGraphicPath _path, PdfRenderingGraphicsState _state, PdfFillMode _fillMode, bool _addSubPath)
		{
			_path.OrderStub();
			this.selection.DeployTeltanex(_path, _state, _fillMode, _addSubPath);
		}

		private void OnShading(GraphicShading _shading, PdfRenderingGraphicsState _state)
		{
			this.selection.CheckTeltanex(_shading, _state, true, false);
		}

		private void OnImage(GraphicImage _image, PdfRenderingGraphicsState _state)
		{
			this.selection.TogglePartition(_image, _state);
		}

		private void OnImageMask(GraphicImage _i, PdfRenderingGraphicsState _system)
		{
			this.selection.FormatConfig(_i, _system);
		}

		/// <summary>
		/// Draws a form XObject. embeddedStreams holds the forms on the current nesting chain, so a
		/// form that refers to itself, directly or through other forms, returns at once instead of
		/// recursing without end.
		/// </summary>
		private void OnFormXObject(PdfCosStream _stream, PdfRenderingGraphicsState _state, bool _stroked, HashSet<PdfCosDictionary> embeddedStreams)
		{
			if (embeddedStreams.Contains(_stream))
			{
				return;
			}

			bool added = embeddedStreams.Add(_stream);

			// The form's CTM is a copy of the caller's CTM multiplied by the form's own Matrix, so
			// the caller's state keeps its matrix.
			PdfMatrix matrix = new PdfMatrix(_state.CTM);
			PdfFormXObject fxObj = new PdfFormXObject(_stream);
			PdfMatrix elmat = fxObj.Matrix;

			if (elmat != null)
			{
				matrix.Multiply(elmat, false);
			}

			PdfRenderingGraphicsState newState = new PdfRenderingGraphicsState(_state);
			newState.ExtractSymbol = true;
			newState.CTM = matrix;
			newState.ToggleTemplate = ProjectList.DeployAspect(27597);
			PdfCosArray bboxArray = _stream[PdfNames.BBox] as PdfCosArray;

			if (bboxArray != null)
			{
				// The BBox numbers serve as the clip path and, in some cases, are passed through
				// IncreaseXmlFile with the form matrix. A form without a BBox draws nothing.
				double[] values = EditorTable.DeployAspect(bboxArray);

				if (values[0] == 32768 && values[1] == 32768 && values[2] == -32768 && values[3] == -32768)
				{
					return;
				}

				if (values.Length >= 4)
				{
					ExtensibleGraphicPath bboxPath = new AssemblyDictionary(values);

					// With a non-Normal blend mode or a soft mask, and only on the legacy engine,
					// the BBox numbers are passed with the form matrix to IncreaseXmlFile.
					if (_state.BlendMode != PdfBlendMode.Normal || _state.CheckForm != null)
					{
						if (!this.nextGenEngine)
						{
							ControlDesigner.IncreaseXmlFile(matrix, values);
						}
					}

					PdfTransparencyGroup transparencyGroup = fxObj.TransparencyGroup as PdfTransparencyGroup;

					if (transparencyGroup != null)
					{
						// For a group under Normal blending the same call is made, again only on
						// the legacy engine, before the group starts.
						if (_state.BlendMode == PdfBlendMode.Normal && !this.nextGenEngine)
						{
							ControlDesigner.IncreaseXmlFile(matrix, values);
						}

						this.BeginTransparencyGroup(values, newState, transparencyGroup);
					}

					// Push, clip, parse and pop happen in this order, so the BBox clip and
					// everything drawn inside the form are dropped with the pushed state.
					this.OnPushState(newState);
					matrix = newState.CTM;

					this.OnClipPath(bboxPath, newState, PdfFillMode.Winding, false);

					// The nested parser starts from newState and shares buffers, cache, errors and
					// the text path with the outer parser.
					StoreLayout st = new StoreLayout(newState, this.globalCache, this.bitmapIndex, this.renderingErrors, this.workBuffer, this.graphicPath, this.layerRenderTarget, this.layerConfiguration, this.concurrentRendering, this.threadCount);
					st.ReduceEditor = this.errorHandling;
					st.generatorHeader = this.fontSubstitution;
					st.Context = new PdfFormXObject(_stream);
					st.ExtractActivity = this.imageDecoderContext;
					this.activeParsers.Add(st);
					this.AttachHandlers(st);

					try
					{
						st.ParseContent(_stream.DecodedStream, true, false, embeddedStreams);
					}
					catch (PdfInvalidPageContentException)
					{
						// Only invalid page content is caught here, under the same rethrow rule as
						// the page. The parser is then still finished, detached and unlisted, and
						// the state is popped.
						if (this.errorHandling == default(PdfRenderingErrorHandling) || this.errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
						{
							throw;
						}
					}

					st.HandleEndParsing();

					this.DetachHandlers(st);
					this.activeParsers.Remove(st);

					this.OnPopState(newState);

					if (transparencyGroup != null)
					{
						// The group is closed with the caller's state, not with the form's
						// newState.
						EndTransparencyGroup(_state, transparencyGroup);
					}
				}
			}

			bool removed = embeddedStreams.Remove(_stream);
		}

		/// <summary>
		/// For a soft mask, the mask's bounding box is registered with RebuildFile, the mask form
		/// is drawn, and DeleteDrive is called. CleanBuilder runs for every state, with or without
		/// a mask.
		/// </summary>
		private void OnSoftMask(PdfRenderingGraphicsState state)
		{
			if (state.CheckForm != null)
			{
				double[] bbArray = EditorTable.DeployAspect(state.CheckForm.Mask.CosDictionary[PdfNames.BBox] as PdfCosArray);

				PdfMatrix matrix = new PdfMatrix(state.CTM);
				PdfMatrix previousMatrix = state.CTM;

				if (state.CheckForm.Mask.Matrix != null)
				{
					matrix.Multiply(state.CheckForm.Mask.Matrix, false);
				}

				// Legacy engine: the mask BBox goes through IncreaseXmlFile with the mask matrix
				// and then with pageMatrix. Next-gen: the CTM is swapped to the mask matrix
				// instead and restored right after RebuildFile.
				if (!this.nextGenEngine)
				{
					ControlDesigner.IncreaseXmlFile(matrix, bbArray);
					ControlDesigner.IncreaseXmlFile(this.pageMatrix, bbArray);
				}
				else
				{
					state.CTM = matrix;
				}

				this.selection.RebuildFile(bbArray, state);
				state.CTM = previousMatrix;

				// The mask content is drawn with no soft mask, Normal blending and full alpha, so
				// OnFormXObject does not apply mask or blend handling to it again.
				PdfRenderingGraphicsState tempState = new PdfRenderingGraphicsState(state);
				tempState.CheckForm = null;
				tempState.BlendMode = PdfBlendMode.Normal;
				tempState.FillAlpha = 1;
				tempState.StrokeAlpha = 1;
				PdfGroupXObject cospaceholder = state.CheckForm.Mask.TransparencyGroup;
				// The mask's TransparencyGroup is taken off while its content is drawn and put
				// back afterwards.
				state.CheckForm.Mask.TransparencyGroup = null;
				OnFormXObject(state.CheckForm.Mask.CosDictionary as PdfCosStream, tempState, false, new HashSet<PdfCosDictionary>());
				state.CheckForm.Mask.TransparencyGroup = cospaceholder;
				this.selection.DeleteDrive(state);
			}

			this.selection.CleanBuilder(state);
		}

		private void BeginPattern(GraphicPattern _pattern, PdfRenderingGraphicsState _state)
		{
			this.selection.InsertControl(_pattern, _state);
		}

		private void EndPattern(GraphicPattern _pattern)
		{
			this.selection.SearchXmlFile(_pattern);
		}

		/// <summary>
		/// Handles only tiling patterns (PatternType 1, also the default when missing). The pattern
		/// cell is parsed between BeginPattern and EndPattern, and the resulting GraphicPattern is
		/// stored on the stroke or fill side of the state.
		/// </summary>
		private void OnTilingPattern(PdfCosDictionary _patternDict, PdfRenderingGraphicsState _state, bool _stroked, HashSet<PdfCosDictionary> embeddedStreams)
		{
			if ((int)_patternDict.GetKeyValueAsNumber(PdfNames.PatternType, 1) == 1)
			{
				PdfTilingPattern pattern = null;
				int paintType = (int)_patternDict.GetKeyValueAsNumber(PdfNames.PaintType, 1);

				// PaintType 1, or a missing PaintType, makes a coloured pattern; every other value
				// makes an uncoloured one.
				if (paintType == 1)
				{
					pattern = new PdfColoredTilingPattern(1, 1);
				}
				else
				{
					pattern = new PdfUncoloredTilingPattern(1, 1);
				}

				pattern.PatternContainer = new PdfFormXObject(_patternDict as PdfCosStream);

				GraphicPattern patternInfo = new GraphicPattern();
				patternInfo.XStep = _patternDict.GetKeyValueAsNumber(PdfNames.XStep, 0);
				patternInfo.YStep = _patternDict.GetKeyValueAsNumber(PdfNames.YStep, 0);

				// Matrix defaults to identity, and XStep and YStep default to 0.
				double[] vArray = { 1, 0, 0, 1, 0, 0 };
				PdfCosArray matrixArray = _patternDict[PdfNames.Matrix] as PdfCosArray;

				if (matrixArray != null)
				{
					vArray = EditorTable.DeployAspect(matrixArray);
				}

				patternInfo.Matrix = new PdfMatrix(vArray[0], vArray[1], vArray[2], vArray[3], vArray[4], vArray[5]);
				PdfRenderingGraphicsState patternState = new PdfRenderingGraphicsState();
				patternState.CTM = new PdfMatrix(patternInfo.Matrix);

				PdfCosArray bboxArray = _patternDict[PdfNames.BBox] as PdfCosArray;

				PdfPatternColorSpace patternColorSpace = null;
				double[] colorValues = null;

				if (bboxArray != null)
				{
					double[] vValues = EditorTable.DeployAspect(bboxArray);

					if (vValues.Length >= 4)
					{
						patternInfo.Bbox = vValues;
						this.BeginPattern(patternInfo, patternState);

						// The cell content is parsed with AllContent as its layer target, whatever
						// the caller's setting is. This parser is not put in activeParsers.
						StoreLayout st = new StoreLayout(patternState, this.globalCache, this.bitmapIndex, this.renderingErrors, this.workBuffer, this.graphicPath, PdfLayerRenderTarget.AllContent, this.layerConfiguration, this.concurrentRendering, this.threadCount);
						st.Context = pattern.PatternContainer;
						st.ExtractActivity = this.imageDecoderContext;
						st.ReduceEditor = this.errorHandling;

						this.AttachHandlers(st);
						st.ParseContent((_patternDict as PdfCosStream).DecodedStream, true, true, embeddedStreams);
						this.DetachHandlers(st);

						this.EndPattern(patternInfo);
					}
				}

				// The pattern is stored even when no cell content was parsed because the BBox was
				// missing or had fewer than four numbers.
				if (_stroked)
				{
					colorValues = _state.StrokeColor;
					_state.StrokePattern = patternInfo;
					patternColorSpace = _state.StrokeColorSpace as PdfPatternColorSpace;
				}
				else
				{
					colorValues = _state.FillColor;
					_state.FillPattern = patternInfo;
					patternColorSpace = _state.FillColorSpace as PdfPatternColorSpace;
				}

				// Uncoloured patterns take their colour from the current colour values, read in
				// the base space named in element 1 of the pattern colour-space array. Only
				// DeviceRGB, DeviceCMYK and DeviceGray are handled; anything else leaves ArgbFill
				// unset.
				if (paintType == 2)
				{
					PdfColorSpace cs = null;

					PdfCosArray csArr = patternColorSpace.CosObject as PdfCosArray;

					if (csArr != null)
					{
						if (csArr.Length > 1)
						{
							if (csArr[1] is PdfCosName)
							{
								switch ((csArr[1] as PdfCosName).Value)
								{
									case "DeviceRGB":
										cs = PdfRgbColorSpace.Instance;
										break;
									case "DeviceCMYK":
										cs = PdfCmykColorSpace.Instance;
										break;
									case "DeviceGray":
										cs = PdfGrayColorSpace.Instance;
										break;
								}

								if (cs != null)
								{
									byte[] colorValue = new byte[3];
									cs.ConvertToRgb(colorValues, 0, colorValue, 0);
									// Packs an opaque ARGB value. For example, RGB bytes (255,
									// 128, 0) give 0xFF000000 + 0xFF0000 + 0x8000 + 0 =
									// 0xFFFF8000.
									patternInfo.ArgbFill = unchecked((int)0xFF000000) + (colorValue[0] << 16) + (colorValue[1] << 8) + colorValue[2];
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Turns one text run into a single path made of the glyph outlines, then fills, strokes or
		/// clips it according to the text rendering mode. Fonts whose CopyPartition equals
		/// DatabaseSet.urlInitialized go to RenderType3Text instead.
		/// </summary>
		private void OnText(PdfRenderingGraphicsState _state)
		{
			if (_state.AddAction.FormatConfig.FormatBookmark.CopyPartition == DatabaseSet.urlInitialized)
			{
				RenderType3Text(_state);
				return;
			}

			PdfMatrix vMatrix = null;

			this.graphicPath.TestEmulator();

			int pointIndex = 0;

			for (int i = 0; i < _state.ListStub.Count; i++)
			{
				// Each glyph matrix is ProcessDevice with its translation replaced by the glyph's
				// X and Y.
				vMatrix = new PdfMatrix(_state.ProcessDevice);
				vMatrix.TX = _state.ListStub[i].X;
				vMatrix.TY = _state.ListStub[i].Y;

				if (_state.ListStub[i].VectorGlyph != null)
				{
					for (int j = 0; j < _state.ListStub[i].VectorGlyph.DeployAspect.Count; j++)
					{
						this.graphicPath.QuoteNode(vMatrix.TX, vMatrix.TY);
						// PointsCount is read before the append, so ListProject gets vMatrix
						// together with the index where this glyph part's points start.
						pointIndex = graphicPath.PointsCount;
						graphicPath.GenerateTreeNode(_state.ListStub[i].VectorGlyph.DeployAspect[j]);
						this.graphicPath.ListProject(vMatrix, pointIndex);
						this.graphicPath.OrderStub();
					}
				}
			}

			this.graphicPath.BuildTextFile();

			// A clip left pending by earlier Clip-mode text is applied before the next visible
			// text and then cleared.
			if (_state.TextRenderingMode != PdfTextRenderingMode.Clip)
			{
				if (_state.FreeSelection != null)
				{
					this.OnClipPath(_state.FreeSelection, _state, PdfFillMode.Winding, false);
					_state.FreeSelection = null;
				}
			}

			// Modes without a case here, such as invisible text, draw nothing.
			switch (_state.TextRenderingMode)
			{
				case PdfTextRenderingMode.Fill:
					this.OnFillPath(this.graphicPath, _state, PdfFillMode.Winding, true);
					break;
				case PdfTextRenderingMode.Stroke:
					this.OnStrokePath(this.graphicPath, _state, true);
					break;
				case PdfTextRenderingMode.StrokeAndFill:
					this.OnFillPath(this.graphicPath, _state, PdfFillMode.Winding, true);
					this.OnStrokePath(this.graphicPath, _state, true);
					break;
				case PdfTextRenderingMode.FillClip:
					this.OnFillPath(this.graphicPath, _state, PdfFillMode.Winding, true);
					this.OnClipPath(this.graphicPath, _state, PdfFillMode.Winding, true);
					break;
				case PdfTextRenderingMode.StrokeClip:
					this.OnStrokePath(this.graphicPath, _state, true);
					this.OnClipPath(this.graphicPath, _state, PdfFillMode.Winding, true);
					break;
				case PdfTextRenderingMode.FillStrokeClip:
					this.OnFillPath(this.graphicPath, _state, PdfFillMode.Winding, true);
					this.OnStrokePath(this.graphicPath, _state, true);
					this.OnClipPath(this.graphicPath, _state, PdfFillMode.Winding, true);
					break;
				case PdfTextRenderingMode.Clip:
					// Clip-mode text accumulates into FreeSelection. The first run builds a new
					// path from graphicPath rather than keeping graphicPath itself, because the
					// next text run reuses that field.
					if (_state.FreeSelection != null)
					{
						_state.FreeSelection.GenerateTreeNode(this.graphicPath);
					}
					else
					{
						_state.FreeSelection = new ExtensibleGraphicPath(this.graphicPath);
					}

					break;
			}
		}

		/// <summary>
		/// Draws each Type 3 glyph by wrapping its procedure stream in a synthetic form XObject and
		/// sending it through OnFormXObject, so glyph content follows the same push, clip, parse
		/// and pop path as forms.
		/// </summary>
		private void RenderType3Text(PdfRenderingGraphicsState _state)
		{
			PdfMatrix vMatrix = null;

			PluginEventArgs mVar = _state.AddAction.FormatConfig.FormatBookmark as PluginEventArgs;

			// A font without Resources borrows the page's Resources, which the synthetic glyph
			// forms then refer to.
			if (_state.FontDictionary[PdfNames.Resources] == null)
			{
				_state.FontDictionary[PdfNames.Resources] = this.page.CosDictionary[PdfNames.Resources];
			}

			PdfRenderingGraphicsState newState = new PdfRenderingGraphicsState(_state);
			// Glyph procedures are painted in the fill colour, including their strokes.
			newState.StrokeColor = _state.FillColor;
			newState.StrokeColorSpace = _state.FillColorSpace;
			double[] values = new double[3];

			for (int i = 0; i < newState.ListStub.Count; i++)
			{
				vMatrix = new PdfMatrix(newState.ProcessDevice);
				vMatrix.TX = newState.ListStub[i].X;
				vMatrix.TY = newState.ListStub[i].Y;
				// The glyph placement is the text state CTM multiplied by the glyph's matrix.
				newState.CTM.UpdateFrom(_state.CTM);
				newState.CTM.Multiply(vMatrix);

				PdfMatrix mxResult = mVar.InsertProcess;
				Stream stream = mVar.SplitImage(newState.ListStub[i].GlyphIndex);

				if (stream != null)
				{
					bool kk = newState.AddAction.HideIcon(newState.ListStub[i].GlyphIndex, values);

					// A zero value is replaced by 10 before sizing the BBox. The BBox spans plus
					// and minus values[2]*10, so 10 gives [-100 -100 100 100] and 5 gives [-50 -50
					// 50 50].
					if (values[2] == 0)
					{
						values[2] = 10;
					}

					stream.Position = 0;
					byte[] data = new byte[stream.Length];
					stream.Read(data, 0, data.Length);
					PdfCosStream cosStream = new PdfCosStream();
					cosStream.Stream = data;
					PdfCosArray bboxArray = new PdfCosArray();
					bboxArray.Add(new PdfCosNumber(-values[2] * 10));
					bboxArray.Add(new PdfCosNumber(-values[2] * 10));
					bboxArray.Add(new PdfCosNumber(values[2] * 10));
					bboxArray.Add(new PdfCosNumber(values[2] * 10));
					cosStream[PdfNames.BBox] = bboxArray;
					PdfCosArray matrixArray = new PdfCosArray();
					// The synthetic form's Matrix is the font's InsertProcess matrix, so
					// OnFormXObject applies it after the glyph CTM.
					matrixArray.Add(new PdfCosNumber(mxResult.M11));
					matrixArray.Add(new PdfCosNumber(mxResult.M12));
					matrixArray.Add(new PdfCosNumber(mxResult.M21));
					matrixArray.Add(new PdfCosNumber(mxResult.M22));
					matrixArray.Add(new PdfCosNumber(mxResult.TX));
					matrixArray.Add(new PdfCosNumber(mxResult.TY));
					cosStream[PdfNames.Matrix] = matrixArray;
					cosStream[PdfNames.Resources] = newState.FontDictionary[PdfNames.Resources];

					this.OnFormXObject(cosStream, newState, true, new HashSet<PdfCosDictionary>());
				}
			}
		}

		/// <summary>
		/// The backdrop is a copy of the group bounds passed through IncreaseXmlFile with
		/// pageMatrix; the caller's array is left as it was, and PrintPage receives both.
		/// </summary>
		private void BeginTransparencyGroup(double[] _values, PdfRenderingGraphicsState state, PdfTransparencyGroup transparencyGroup)
		{
			double[] backdrop = new double[_values.Length];

			Array.Copy(_values, backdrop, _values.Length);

			ControlDesigner.IncreaseXmlFile(this.pageMatrix, backdrop);

			this.selection.PrintPage(_values, backdrop, state, transparencyGroup);
		}

		private void EndTransparencyGroup(PdfRenderingGraphicsState _state, PdfTransparencyGroup _transparencyGroup)
		{
			this.selection.ResolveProject(_state, _transparencyGroup);
		}
	}
}
