/*
 * Renders one PDF page, or one annotation, by feeding content streams to PackageDictionary parsers
 * and forwarding each drawing callback to a ContextSerializer. OpenAssembly builds the page matrix
 * and starts RenderPage, which merges the page's content streams into one stream, parses it, then
 * draws each visible annotation's appearance; DetachFunction draws a single annotation through
 * EditProject. Form XObjects, soft masks, tiling patterns and Type 3 glyphs are drawn by nested
 * parsers that share this object's buffer, error list, settings-derived fields and handler set.
 * The serializer must be set before any parse begins. ListEmulator stops work in progress by
 * setting a flag and stopping every parser currently registered.
 */
using System;
using System.Collections.Generic;
using System.IO;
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

namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// One instance serves one page. Fields set in RenderPage or EditProject are reused by every
	/// nested parser the callbacks create, so one of those methods must run before any callback
	/// fires.
	/// </summary>
	internal class MemoryContext
	{
		private PdfLayerRenderTarget layerRenderTarget;
		private int threadCount;
		/// <summary>
		/// Scratch buffer of 1,048,576 bytes, allocated once in the constructor and passed to every
		/// PackageDictionary this instance creates, nested ones included.
		/// </summary>
		private byte[] buffer;
		/// <summary>
		/// When true, the form and soft-mask paths skip the CommandStream.OpenDatabase calls on
		/// bounding boxes, and the soft mask sets the CTM directly instead.
		/// </summary>
		private bool nextGenEngine;
		private PdfPage page;
		private int pageIndex;
		private List<PdfRenderingError> errors;
		private PdfRenderingErrorHandling errorHandling;
		private PdfCosDictionary optionalContent;
		/// <summary>
		/// Shared path reused by every DrawText call. It is rebuilt for each text run and may be
		/// copied into state.UpdateClient in AddToPath mode.
		/// </summary>
		private ExtensibleGraphicPath textPath;
		private PdfMatrix pageMatrix;
		/// <summary>
		/// Target of every drawing callback. OpenAssembly or DetachFunction sets it before parsing,
		/// and it stays null until then.
		/// </summary>
		private ContextSerializer serializer;
		/// <summary>
		/// Parsers currently inside ParseContent. Each is added before its parse and removed after
		/// it, so ListEmulator can stop it.
		/// </summary>
		private List<PackageDictionary> renderers;
		private PdfImageDecoderContext decoderContext;
		private PdfFontSubstitution fontSubstitution;
		private Dictionary<long, object> objectCache;
		private bool concurrent;
		/// <summary>
		/// Set by ListEmulator and never cleared here. Once it is set, OpenAssembly skips rendering
		/// and RenderPage, EditProject and the annotation loop return early.
		/// </summary>
		private bool stopped;

		/// <summary>
		/// errors is kept by reference, so every recorded failure, including those added by nested
		/// parsers, lands in the caller's list.
		/// </summary>
		internal MemoryContext(PdfPage page, int pageIndex, List<PdfRenderingError> errors)
		{
			this.page = page;
			this.renderers = new List<PackageDictionary>();
			this.stopped = false;
			this.nextGenEngine = false;
			this.pageIndex = pageIndex;
			this.errors = errors;
			this.buffer = new byte[1048576];
			this.textPath = new ExtensibleGraphicPath();
		}

		/// <summary>
		/// Exposes the page index given to the constructor.
		/// </summary>
		internal int TestSymbol
		{
			get
			{
				return this.pageIndex;
			}
		}

		/// <summary>
		/// Builds pageMatrix from the crop box, falling back to the media box, then stores the
		/// serializer and renders the page. scaleX and scaleY are passed on to RenderPage; the
		/// matrix itself uses unit scale.
		/// </summary>
		internal void OpenAssembly(PdfTileRenderer tileRenderer, ContextSerializer context, double scaleX, double scaleY, PdfRendererSettings settings, Dictionary<string, string> options)
		{
			PdfStandardRectangle vr = this.page.CropBox ?? this.page.MediaBox;
			BoundingBox bb = new BoundingBox(vr.LLX, vr.LLY, vr.URX, vr.URY);
			vr = new PdfStandardRectangle(bb.X1, bb.Y1, bb.X2, bb.Y2);
			this.pageMatrix = new PdfMatrix();
			double sx = 1;
			double sy = 1;
			// The matrix is composed from a translation by the box's left and top edges, a scale
			// of (1, -1) that flips the y axis, and the page rotation.
			this.pageMatrix.Translate(-vr.LLX, -vr.URY);
			this.pageMatrix.Multiply(PdfMatrix.ScaledMatrix(sx, -sy), true);
			this.pageMatrix.Multiply(PdfMatrix.RotatedMatrix(this.page.Rotation), true);
			// Either option key switches to the next-generation path, but RenderPage later resets
			// nextGenEngine from the Quadrifoglio key alone.
			if (options.ContainsKey("Quadrifoglio") || options.ContainsKey("Experimental"))
			{
				this.nextGenEngine = true;
				if (settings.RenderingSurface != null)
				{
					// Keeps the surface's width and height but moves its origin to (0, 0).
					settings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
				}

				if (tileRenderer != null)
				{
					// With a tile renderer, its own rendering matrix for the box and rotation
					// replaces the one built above.
					this.pageMatrix = tileRenderer.GraphicRenderer.GetRenderingMatrix(vr.LLX, vr.LLY, vr.URX, vr.URY, this.page.Rotation);
				}
			}
			if (!this.stopped)
			{
				// The serializer is assigned before RenderPage because every handler attached
				// during parsing writes through it.
				this.serializer = context;
				this.RenderPage(context, scaleX, scaleY, settings, options);
			}
		}

		/// <summary>
		/// Draws one annotation instead of a whole page. state is forwarded to RenderAnnotation: -1
		/// uses the widget's own checked flag, 1 forces the checked appearance, and any other value
		/// the unchecked one.
		/// </summary>
		internal void DetachFunction(PdfAnnotation annotation, ContextSerializer context, double scaleX, double scaleY, PdfRendererSettings settings, Dictionary<string, string> options, int state)
		{
			this.serializer = context;
			this.EditProject(annotation, context, scaleX, scaleY, settings, options, state);
		}

		/// <summary>
		/// The flag stops loops at their next check, and Stop is called on each parser currently in
		/// renderers, nested form parsers included.
		/// </summary>
		internal void ListEmulator()
		{
			this.stopped = true;

			for (int i = 0; i < this.renderers.Count; i++)
			{
				this.renderers[i].Stop();
			}
		}

		/// <summary>
		/// Copies settings into the fields later callbacks use, merges the page content, parses it
		/// with handlers attached, draws the annotations, then calls SearchQueue on the serializer.
		/// Failures are sorted by settings.ErrorHandling.
		/// </summary>
		private void RenderPage(ContextSerializer context, double scaleX, double scaleY, PdfRendererSettings settings, Dictionary<string, string> options)
		{
			this.layerRenderTarget = settings.LayerRenderTarget;
			this.optionalContent = settings.ResolveMenu;
			this.fontSubstitution = settings.FontSubstitution;
			this.objectCache = settings.DisableControl;
			// From here on, nextGenEngine reflects only the Quadrifoglio key and replaces the
			// value OpenAssembly may have set for Experimental.
			this.nextGenEngine = options.ContainsKey("Quadrifoglio");
			this.errorHandling = settings.ErrorHandling;
			PdfStandardRectangle cb = this.page.CropBox ?? this.page.MediaBox;

			// Each option key toggles one decoder flag; a missing key leaves that flag false.
			this.decoderContext = new PdfImageDecoderContext();
			this.decoderContext.DecodeForRendering = options.ContainsKey("FastJpegHandling");
			this.decoderContext.DecodeForNextGenEngine = options.ContainsKey("Quadrifoglio");
			this.decoderContext.DecodeForNextGenNativeEngine = options.ContainsKey("NativeQuadrifoglio");
			this.decoderContext.DecodeToBgra = options.ContainsKey("DecodeToBgra");
			this.decoderContext.AlignStrideTo4Bytes = options.ContainsKey("AlignStrideTo4Bytes");
			this.decoderContext.Force32BitImages = options.ContainsKey("Force32BitImages");

			// Contents may be an array of streams or a single stream. Any other form leaves
			// resBytes null, so only annotations are drawn.
			PdfCosArray conArray = this.page.CosDictionary[PdfNames.Contents] as PdfCosArray;
			PdfStream resBytes = null;

			if (conArray != null)
			{
				// For an array, the decoded streams are copied into one block stream. The copy
				// starts and ends with a fixed two-byte sequence, and one more byte is written
				// after each stream.
				resBytes = new PdfBlockStream();
				resBytes.WriteByte(0x71);
				resBytes.WriteByte(0x0A);

				for (int idx = 0; idx < conArray.Length; idx++)
				{
					if (this.stopped) { return; }
					// Array entries that are not streams are skipped without error.
					PdfCosStream stm = conArray[idx] as PdfCosStream;
					if (stm != null)
					{
						PdfStream stmObject = stm.DecodedStream;
						stmObject.WriteTo(resBytes);
						resBytes.WriteByte(0x20);
					}
				}

				resBytes.WriteByte(0x51);
				resBytes.WriteByte(0x0A);
				// PdfPageRenderer.ChangePath receives the merged stream together with the crop
				// box.
				PdfPageRenderer.ChangePath(resBytes, cb);
			}
			else
			{
				PdfCosStream conStream = this.page.CosDictionary[PdfNames.Contents] as PdfCosStream;
				if (conStream != null)
				{
					// A single stream is used directly, with one byte appended before parsing.
					resBytes = conStream.DecodedStream;
					resBytes.WriteByte(0x0A);
					PdfPageRenderer.ChangePath(resBytes, cb);
				}
			}

			// A stop requested while the content was being gathered ends the method here, before
			// any parser is created.
			if (this.stopped) { return; }

			// concurrent is true for a viewer context, for any positive thread count, or when the
			// serializer is a ClientAttribute.
			this.concurrent = settings.IsViewerContext || settings.RenderThreadCount > 0 || context is ClientAttribute;

			this.threadCount = settings.RenderThreadCount;
			// A thread count of 0 becomes 1; any other value passes through unchanged.
			if (this.threadCount == 0)
			{
				this.threadCount = 1;
			}

			try
			{
				PackageDictionary rp = new PackageDictionary(
					this.objectCache,
					this.pageIndex,
					this.errors,
					this.buffer,
					settings.LayerRenderTarget,
					settings.ResolveMenu,
					this.concurrent,
					this.threadCount);
				if (resBytes != null)
				{
					// Writing left the position at the end, so the stream is rewound before
					// parsing.
					resBytes.Position = 0;
					rp.query = this.fontSubstitution;
					rp.CleanForm = this.decoderContext;
					rp.Context = this.page;
					rp.LoadLine = this.errorHandling;
					// rp is registered, given handlers, parsed, then detached and removed, in that
					// order. ListEmulator can reach it only between Add and Remove.
					this.renderers.Add(rp);
					this.AttachHandlers(rp);
					rp.ParseContent(resBytes, true, true);
					this.DetachHandlers(rp);
					this.renderers.Remove(rp);
				}

				// These flags are saved so the annotation pass can force all three on. Appearance
				// streams are therefore drawn even when the settings turned text, images or
				// graphics off for the page content.
				bool fortext = settings.RenderText;
				bool forimages = settings.RenderImages;
				bool forgraphics = settings.RenderGraphics;

				settings.RenderText = true;
				settings.RenderImages = true;
				settings.RenderGraphics = true;
				try
				{
				// The saved flags are put back however the annotation pass ends.
				if (settings.Data == null)
				{
					// Annotations are drawn only when settings.Data is null, and the stop flag is
					// checked before each one.
					for (int i = 0; i < this.page.Annotations.Count; i++)
					{
						if (this.stopped) { return; }

						// isHidden starts true, and an annotation is drawn only while it stays
						// true. For annotations with an /OC dictionary, rp.FormatConnection
						// decides, using the layer target.
						bool isHidden = true;
						PdfCosDictionary ocContent = this.page.Annotations[i].CosDictionary[PdfNames.OC] as PdfCosDictionary;
						if (ocContent != null)
						{
							isHidden = rp.FormatConnection(ocContent, settings.LayerRenderTarget);
						}

						if (isHidden)
						{
							// Widgets are skipped for NoView visibility or when form fields are
							// off; their Hidden and Invisible flags are not consulted here.
							if (this.page.Annotations[i].Type == PdfAnnotationType.WidgetAnnotation)
							{
								PdfFieldWidget widget = this.page.Annotations[i] as PdfFieldWidget;
								PdfFieldWidgetVisibility visibility = widget.Visibility;
								if (visibility == PdfFieldWidgetVisibility.NoView)
								{
									continue;
								}
								else if (settings.RenderFormFields == false)
								{
									continue;
								}
							}
							else
							{
								// Other annotations are drawn only when RenderAnnotations is on
								// and neither the Hidden nor the Invisible flag is set.
								if (!settings.RenderAnnotations || this.page.Annotations[i].Hidden || this.page.Annotations[i].Invisible)
								{
									continue;
								}
							}
							// -1 makes check widgets use their own checked state.
							this.RenderAnnotation(this.page.Annotations[i], -1);
						}
					}

				}
				}
				finally
				{
					settings.RenderText = fortext;
					settings.RenderImages = forimages;
					settings.RenderGraphics = forgraphics;
				}
				// SearchQueue is reached only when the page content and the annotations finished
				// without an exception or a stop.
				context.SearchQueue();
			}
			catch (PdfInvalidPageContentException)
			{ 
				// Invalid page content is rethrown under ThrowException or
				// ThrowExceptionForAnyErrors. Otherwise the page ends quietly: nothing is added to
				// errors and SearchQueue is skipped.
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowException || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}
				return; 
			}
			catch (PdfInvalidDataException)
			{
				// Invalid data is rethrown only under ThrowExceptionForAnyErrors; otherwise it is
				// dropped without an error entry.
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}
				return;
			}
			catch (Exception ex)
			{
				// Any other exception is rethrown under ThrowExceptionForAnyErrors. Otherwise it
				// is recorded as a GenericError carrying the page index and the exception message.
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}
				PdfRenderingError error = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.GenericError, ex.Message);
				this.errors.Add(error);
			}
		}

		/// <summary>
		/// Sets up the same fields as RenderPage, then draws only the given annotation through
		/// RenderAnnotation. Nested parsers for its appearance are created in RenderFormXObject.
		/// </summary>
		internal void EditProject(PdfAnnotation annotation, ContextSerializer context, double scaleX, double scaleY, PdfRendererSettings settings, Dictionary<string, string> options, int state)
		{
			this.layerRenderTarget = settings.LayerRenderTarget;
			this.optionalContent = settings.ResolveMenu;
			this.fontSubstitution = settings.FontSubstitution;
			this.objectCache = settings.DisableControl;
			this.nextGenEngine = options.ContainsKey("Quadrifoglio");
			this.errorHandling = settings.ErrorHandling;

			this.decoderContext = new PdfImageDecoderContext();
			this.decoderContext.DecodeForRendering = options.ContainsKey("FastJpegHandling");
			this.decoderContext.DecodeForNextGenEngine = options.ContainsKey("Quadrifoglio");
			this.decoderContext.DecodeForNextGenNativeEngine = options.ContainsKey("NativeQuadrifoglio");
			this.decoderContext.DecodeToBgra = options.ContainsKey("DecodeToBgra");
			this.decoderContext.AlignStrideTo4Bytes = options.ContainsKey("AlignStrideTo4Bytes");
			this.decoderContext.Force32BitImages = options.ContainsKey("Force32BitImages");

			// The stop flag is checked only once here, after the decoder setup.
			if (this.stopped) { return; }

			this.concurrent = settings.IsViewerContext || (settings.RenderThreadCount > 0 || context is ClientAttribute);
			this.threadCount = settings.RenderThreadCount;
			if (this.threadCount == 0)
			{
				this.threadCount = 1;
			}
			try
			{
				new PackageDictionary(
					this.objectCache,
					this.pageIndex,
					this.errors,
					this.buffer,
					settings.LayerRenderTarget,
					settings.ResolveMenu,
					this.concurrent,
					this.threadCount);
				this.RenderAnnotation(annotation, state);
				// Reached only when the annotation drew without throwing.
				context.SearchQueue();
			}
			catch (PdfInvalidPageContentException)
			{
				if (settings.ErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}
				return;
			}
			catch (PdfInvalidDataException)
			{
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}
				return;
			}
			catch (Exception ex)
			{
				// As in RenderPage, an unexpected exception is either rethrown or turned into a
				// GenericError entry in the shared list.
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}
				PdfRenderingError error = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.GenericError, ex.Message);
				this.errors.Add(error);
			}
		}

		/// <summary>
		/// Picks the appearance stream, maps its BBox onto the annotation's /Rect and renders it as
		/// a form XObject.
		/// </summary>
		private void RenderAnnotation(PdfAnnotation annotation, int state)
		{
			PdfCosStream cosStream = null;
			PdfCheckWidget radioWidget = annotation as PdfCheckWidget;
			if (radioWidget != null)
			{
				PdfAnnotationAppearance appearance = null;
				// With state -1 the widget's Checked flag chooses the appearance; otherwise only
				// state 1 selects the checked one.
				if (state == -1 ? radioWidget.Checked : state == 1)
				{
					appearance = radioWidget.CheckedStateNormalAppearance;
				}
				else
				{
					appearance = radioWidget.UncheckedStateNormalAppearance;
				}

				if (appearance != null)
				{
					cosStream = appearance.CosDictionary as PdfCosStream;
				}
			}
			else
			{
				if (annotation.NormalAppearance != null)
				{
					cosStream = annotation.NormalAppearance.CosDictionary as PdfCosStream;
				}
			}

			// Only annotations that are not check widgets get a generated appearance, and only
			// when their visual rectangle has positive width and height. A check widget without
			// the chosen appearance draws nothing.
			if (cosStream == null && radioWidget == null)
			{
				if (annotation.VisualRectangle != null)
				{
					PdfVisualRectangle visualRect = annotation.VisualRectangle;
					if (visualRect.Width > 0 && visualRect.Height > 0)
					{
						annotation.CreateAppearance(true);
						if (annotation.NormalAppearance != null)
						{
							cosStream = annotation.NormalAppearance.CosDictionary as PdfCosStream;
						}
					}
				}
			}

			if (cosStream != null)
			{
				PdfCosArray rect = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;

				if (rect != null)
				{
					double xabs = rect.GetElementAsNumber(0);
					double yabs = rect.GetElementAsNumber(1);
					double wabs = rect.GetElementAsNumber(2);
					double habs = rect.GetElementAsNumber(3);

					// The corners are normalised so width and height come out non-negative. For
					// example, /Rect [100 200 50 220] gives x from 50 to 100 and y from 200 to
					// 220, so wRect is 50 and hRect is 20.
					if (wabs < xabs)
					{
						double t1 = wabs;
						wabs = xabs;
						xabs = t1;
					}

					if (habs < yabs)
					{
						double t2 = habs;
						habs = yabs;
						yabs = t2;
					}

					double wRect = wabs - xabs;
					double hRect = habs - yabs;

					PdfCosArray bboxArray = ((PdfCosDictionary)cosStream)[PdfNames.BBox] as PdfCosArray;

					// Drawing needs a BBox and a size that is nonzero and below 65535 in both
					// directions; otherwise nothing is drawn.
					if (bboxArray != null && wRect != 0 && hRect != 0 && wRect < ushort.MaxValue && hRect < ushort.MaxValue)
					{
						double[] bboxArr = new double[]
						{
						((PdfCosArray)bboxArray).GetElementAsNumber(0),
						((PdfCosArray)bboxArray).GetElementAsNumber(1),
						((PdfCosArray)bboxArray).GetElementAsNumber(2),
						((PdfCosArray)bboxArray).GetElementAsNumber(3)
						};

						if (bboxArr[2] < bboxArr[0])
						{
							double t = bboxArr[2];
							bboxArr[2] = bboxArr[0];
							bboxArr[0] = t;
						}

						if (bboxArr[3] < bboxArr[1])
						{
							double t = bboxArr[3];
							bboxArr[3] = bboxArr[1];
							bboxArr[1] = t;
						}

						PdfCosArray matrixArray = ((PdfCosDictionary)cosStream)[PdfNames.Matrix] as PdfCosArray;

						PdfMatrix matrix = matrixArray != null ? CommandStream.AllocateControl(matrixArray) : new PdfMatrix();

						// bboxArr goes through CommandStream.OpenDatabase with the form matrix,
						// and the scale below uses the array as it stands after that call.
						CommandStream.OpenDatabase(matrix, bboxArr);

						// The scale maps the box onto the rectangle, and a zero-width or
						// zero-height box yields 0 instead of a division by zero. Example: a
						// rectangle of 50x20 at (50, 200) with box [0 0 25 10] gives sx 2, sy 2,
						// tx 50 and ty 200.
						double sx = bboxArr[2] == bboxArr[0] ? 0 : (double)wRect / (double)(bboxArr[2] - bboxArr[0]);
						double sy = bboxArr[3] == bboxArr[1] ? 0 : (double)hRect / (double)(bboxArr[3] - bboxArr[1]);
						double tx = xabs - (bboxArr[0] * sx);
						double ty = yabs - (bboxArr[1] * sy);

						// A fresh state is used, so the appearance inherits nothing from the
						// page's graphics state except this CTM.
						PdfRenderingGraphicsState gState = new PdfRenderingGraphicsState();
						gState.CTM = new PdfMatrix(sx, 0, 0, sy, tx, ty);

						this.RenderFormXObject(cosStream, gState, false);
					}
				}
			}
		}

		/// <summary>
		/// Wires each parser event to the matching method here. DetachHandlers removes the same set
		/// by delegate equality on target and method, so the two lists must stay identical.
		/// </summary>
		private void AttachHandlers(PackageDictionary renderer)
		{
			renderer.addressList += new TreeNodeType(this.SaveState);
			renderer.pathCache += new PackageLayout(this.RestoreState);
			renderer.versionCache += new NodeProvider(this.ApplyState);
			renderer.messageCache += new DomainInfo(this.StrokePath);
			renderer.optionsSet += new DomainEventArgs(this.FillPath);
			renderer.filterID += new MenuLoader(this.FillAndStrokePath);
			renderer.propStoreCollection += new ProjectConverter(this.ClipPath);
			renderer.fontEnabled += new ControlSettings(this.PaintShading);
			renderer.wrapperCache += new MethodSettings(this.ApplySoftMask);
			renderer.wrapperAvailable += new ToolboxSerializer(this.DrawImage);
			renderer.timerLength += new ToolboxSerializer(this.DrawImageMask);
			renderer.firstHandler += new ConnectionResolver(this.RenderFormXObject);
			renderer.namesPosition += new ConfigInfo(this.SetPattern);
			renderer.lockInstance += new ImageFactory(this.DrawText);
		}

		private void DetachHandlers(PackageDictionary renderer)
		{
			renderer.addressList -= new TreeNodeType(this.SaveState);
			renderer.pathCache -= new PackageLayout(this.RestoreState);
			renderer.versionCache -= new NodeProvider(this.ApplyState);
			renderer.messageCache -= new DomainInfo(this.StrokePath);
			renderer.optionsSet -= new DomainEventArgs(this.FillPath);
			renderer.filterID -= new MenuLoader(this.FillAndStrokePath);
			renderer.propStoreCollection -= new ProjectConverter(this.ClipPath);
			renderer.fontEnabled -= new ControlSettings(this.PaintShading);
			renderer.wrapperCache -= new MethodSettings(this.ApplySoftMask);
			renderer.wrapperAvailable -= new ToolboxSerializer(this.DrawImage);
			renderer.timerLength -= new ToolboxSerializer(this.DrawImageMask);
			renderer.firstHandler -= new ConnectionResolver(this.RenderFormXObject);
			renderer.namesPosition -= new ConfigInfo(this.SetPattern);
			renderer.lockInstance -= new ImageFactory(this.DrawText);
		}

		/// <summary>
		/// SaveState, RestoreState and ApplyState forward the graphics state to the serializer.
		/// FillPath and StrokePath make the same serializer calls to bracket their pattern drawing,
		/// and RenderFormXObject calls these methods around its nested parse.
		/// </summary>
		private void SaveState(PdfRenderingGraphicsState state)
		{
			this.serializer.ProcessDatabase(state);
		}

		private void RestoreState(PdfRenderingGraphicsState state)
		{
			this.serializer.RegisterGroup(state);
		}

		private void ApplyState(PdfRenderingGraphicsState state)
		{
			this.serializer.AddGroup(state);
		}

		/// <summary>
		/// Nothing is drawn when the stroke color space is null. A pattern with a shading is
		/// painted through LoadAction, and any other pattern through TestSymbol with the page
		/// matrix. Each is drawn between a save and a restore, with the path handed to SaveDevice
		/// first and ClipDepth lowered by one before the restore. A pattern space without a
		/// pattern, or any other space, goes to InsertAction.
		/// </summary>
		private void StrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool isText)
		{
			if (state.StrokeColorSpace != null)
			{
				if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
				{
					if (state.StrokePattern != null)
					{
						if (state.StrokePattern.Shading != null)
						{
							this.serializer.ProcessDatabase(state);
							this.serializer.SaveDevice(path, state);
							this.serializer.LoadAction(state.StrokePattern.Shading, state, false, true);
							state.ClipDepth -= 1;
							this.serializer.RegisterGroup(state);
							return;
						}
						else
						{
							this.serializer.ProcessDatabase(state);
							this.serializer.SaveDevice(path, state);
							this.serializer.TestSymbol(path, state, this.pageMatrix, true);
							state.ClipDepth -= 1;
							this.serializer.RegisterGroup(state);
							return;
						}
					}
				}
				this.serializer.InsertAction(path, state, isText);
			}
		}

		/// <summary>
		/// Same structure as StrokePath, except that the path is set up through EnableTeltanex, the
		/// call ClipPath makes, and plain fills go to ChangePath.
		/// </summary>
		private void FillPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
		{
			if (state.FillColorSpace != null)
			{
				if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
				{
					if (state.FillPattern != null)
					{
						if (state.FillPattern.Shading != null)
						{
							this.serializer.ProcessDatabase(state);
							this.serializer.EnableTeltanex(path, state, fillMode, isText);
							this.serializer.LoadAction(state.FillPattern.Shading, state, isText, false);
							state.ClipDepth -= 1;
							this.serializer.RegisterGroup(state);
							return;
						}
						else
						{
							this.serializer.ProcessDatabase(state);
							this.serializer.EnableTeltanex(path, state, fillMode, isText);
							this.serializer.TestSymbol(path, state, this.pageMatrix, isText);
							state.ClipDepth -= 1;
							this.serializer.RegisterGroup(state);
							return;
						}
					}
				}
				this.serializer.ChangePath(path, state, fillMode, isText);
			}
		}

		/// <summary>
		/// The fill runs first, so the stroke is painted over it.
		/// </summary>
		private void FillAndStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
		{
			this.FillPath(path, state, fillMode, isText);
			double oldMiterLimit = state.MiterLimit;
			// For a zero line width the miter limit is set to 0 for the stroke only and then
			// restored, so the state leaves as it came in.
			if (state.LineWidth == 0)
			{
				state.MiterLimit = 0;
			}
			this.StrokePath(path, state, isText);
			if (state.LineWidth == 0)
			{
				state.MiterLimit = oldMiterLimit;
			}
		}

		private void ClipPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
		{
			// ProcessDatabase is called on the path itself before the path is passed to the
			// serializer.
			path.ProcessDatabase();
			this.serializer.EnableTeltanex(path, state, fillMode, isText);
		}

		private void PaintShading(GraphicShading shading, PdfRenderingGraphicsState state)
		{
			// Direct shading passes true, false to LoadAction; pattern strokes pass false, true,
			// and pattern fills pass isText, false.
			this.serializer.LoadAction(shading, state, true, false);
		}

		private void DrawImage(GraphicImage image, PdfRenderingGraphicsState state)
		{
			this.serializer.CopyBitmap(image, state);
		}

		private void DrawImageMask(GraphicImage image, PdfRenderingGraphicsState state)
		{
			this.serializer.ClearProject(image, state);
		}

		/// <summary>
		/// Renders a form stream with a nested parser. The CTM is combined with the form's /Matrix,
		/// the content is clipped to its /BBox and drawn between SaveState and RestoreState,
		/// optionally inside a transparency group. A stream without a BBox draws nothing.
		/// </summary>
		private void RenderFormXObject(PdfCosStream stream, PdfRenderingGraphicsState state, bool isType3)
		{
			PdfMatrix matrix = new PdfMatrix(state.CTM);

			PdfFormXObject formXObject = new PdfFormXObject(stream);
			PdfMatrix objectMatrix = formXObject.Matrix;
			if (objectMatrix != null)
			{
				matrix.Multiply(objectMatrix, false);
			}

			// The copy leaves the caller's state untouched; only renderingState gets the new CTM
			// and markers.
			PdfRenderingGraphicsState renderingState = new PdfRenderingGraphicsState(state);
			renderingState.SearchAspect = true;
			renderingState.CTM = matrix;
			renderingState.SearchOutline = "FormXObjectGS";

			PdfCosArray bboxArray = ((PdfCosDictionary)stream)[PdfNames.BBox] as PdfCosArray;
			if (bboxArray != null)
			{
				double[] bboxArr = FileQueue.DeployCondition(bboxArray);
				// A BBox with exactly these four values makes the form draw nothing.
				if (bboxArr[0] == 32768 && bboxArr[1] == 32768 && bboxArr[2] == short.MinValue && bboxArr[3] == short.MinValue)
				{
					return;
				}

				if (bboxArr.Length >= 4)
				{
					ExtensibleGraphicPath cache = new DriveService(bboxArr);
					// The two OpenDatabase calls below exclude each other. In the older engine,
					// bboxArr passes through one of them once when a blend mode, a soft mask or a
					// transparency group is present, and not at all otherwise; the next-generation
					// engine skips both.
					if (state.BlendMode != PdfBlendMode.Normal || state.DisconnectNode != null)
					{
						if (!this.nextGenEngine)
						{
							CommandStream.OpenDatabase(matrix, bboxArr);
						}
					}
					PdfTransparencyGroup transparencyGroup = formXObject.TransparencyGroup as PdfTransparencyGroup;
					if (transparencyGroup != null)
					{
						if (state.BlendMode == PdfBlendMode.Normal && state.DisconnectNode == null && !this.nextGenEngine)
						{
							CommandStream.OpenDatabase(matrix, bboxArr);
						}
						BeginTransparencyGroup(bboxArr, renderingState, transparencyGroup);
					}
					// matrix is reread from renderingState after the save, and the clip uses the
					// bbox path built above.
					SaveState(renderingState);
					matrix = renderingState.CTM;
					ClipPath(cache, renderingState, PdfFillMode.Nonzero, false);

					// The nested parser shares the buffer, the errors list and the settings copied
					// by RenderPage or EditProject. It is registered in renderers so ListEmulator
					// can stop it.
					PackageDictionary pageRenderer = new PackageDictionary(renderingState,
						this.objectCache,
						this.pageIndex,
						this.errors,
						this.buffer,
						this.layerRenderTarget,
						this.optionalContent,
						this.concurrent,
						this.threadCount);
					pageRenderer.LoadLine = this.errorHandling;
					pageRenderer.query = this.fontSubstitution;

					pageRenderer.Context = new PdfFormXObject(stream);
					pageRenderer.CleanForm = this.decoderContext;
					this.renderers.Add(pageRenderer);

					AttachHandlers(pageRenderer);
					try
					{
						pageRenderer.ParseContent(stream.DecodedStream, true, false);
					}
					catch (PdfInvalidPageContentException)
					{
						// Only the two ThrowException modes rethrow, and then the detach, removal
						// and restore below do not run. Otherwise parsing ends and the cleanup
						// continues.
						if (this.errorHandling == PdfRenderingErrorHandling.ThrowException || this.errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
						{
							throw;
						}
					}
					// HandleEndParsing runs after a normal parse and after a swallowed content
					// exception.
					pageRenderer.HandleEndParsing();

					DetachHandlers(pageRenderer);
					this.renderers.Remove(pageRenderer);
					RestoreState(renderingState);

					if (transparencyGroup != null)
					{
						// The group is closed with the caller's state, not with renderingState.
						EndTransparencyGroup(state, transparencyGroup);
					}
				}
			}
		}

		/// <summary>
		/// With a soft mask present, this prepares the mask's BBox, tells the serializer to start
		/// the mask, renders the mask form and then finishes the mask. ListEmulator on the
		/// serializer is called whether or not a mask is present.
		/// </summary>
		private void ApplySoftMask(PdfRenderingGraphicsState state)
		{
			if (state.DisconnectNode != null)
			{
				double[] bboxArr = FileQueue.DeployCondition(state.DisconnectNode.Mask.CosDictionary[PdfNames.BBox] as PdfCosArray);
				PdfMatrix m1 = new PdfMatrix(state.CTM);
				PdfMatrix ctmBkui = state.CTM;

				if (state.DisconnectNode.Mask.Matrix != null)
				{
					m1.Multiply(state.DisconnectNode.Mask.Matrix, false);
				}

				// The older engine passes the box through OpenDatabase with the mask matrix and
				// then with the page matrix. The next-generation engine instead makes m1 the CTM
				// until the serializer's OpenAssembly returns.
				if (!this.nextGenEngine)
				{
					CommandStream.OpenDatabase(m1, bboxArr);
					CommandStream.OpenDatabase(this.pageMatrix, bboxArr);
				}
				else
				{
					state.CTM = m1;
				}

				this.serializer.OpenAssembly(bboxArr, state);
				state.CTM = ctmBkui;

				// The mask content is drawn without the mask itself, with Normal blending and full
				// alpha, so these settings of the masked object do not apply to it.
				PdfRenderingGraphicsState renderingStateU = new PdfRenderingGraphicsState(state);
				renderingStateU.DisconnectNode = null;
				renderingStateU.BlendMode = PdfBlendMode.Normal;
				renderingStateU.FillAlpha = 1;
				renderingStateU.StrokeAlpha = 1;

				PdfGroupXObject storeValue = state.DisconnectNode.Mask.TransparencyGroup;
				// The mask's group is cleared around the render so that RenderFormXObject opens no
				// transparency group for it, and is put back afterwards.
				state.DisconnectNode.Mask.TransparencyGroup = null;
				this.RenderFormXObject(state.DisconnectNode.Mask.CosDictionary as PdfCosStream, renderingStateU, false);
				state.DisconnectNode.Mask.TransparencyGroup = storeValue;

				this.serializer.DetachFunction(state);
			}
			this.serializer.ListEmulator(state);
		}

		/// <summary>
		/// BeginPattern and EndPattern bracket the rendering of the pattern cell in SetPattern.
		/// </summary>
		private void BeginPattern(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
			this.serializer.CheckDatabase(pattern, state);
		}

		private void EndPattern(GraphicPattern pattern)
		{
			this.serializer.RebuildSymbol(pattern);
		}

		/// <summary>
		/// Handles only tiling patterns, PatternType 1, which is also the default when the key is
		/// missing; other types leave the state untouched. The cell content is rendered between
		/// BeginPattern and EndPattern, and the pattern is then set as the stroke or fill pattern.
		/// </summary>
		private void SetPattern(PdfCosDictionary patternDictionary, PdfRenderingGraphicsState state, bool isStroke)
		{
			if ((int)patternDictionary.GetKeyValueAsNumber(PdfNames.PatternType, 1) == 1)
			{
				PdfTilingPattern pattern = null;

				int paintType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PaintType, 1);
				// PaintType 1, or a missing PaintType, gives a colored pattern; any other value
				// gives an uncolored one.
				if (paintType == 1)
				{
					pattern = new PdfColoredTilingPattern(1, 1);
				}
				else
				{
					pattern = new PdfUncoloredTilingPattern(1, 1);
				}

				pattern.PatternContainer = new PdfFormXObject(patternDictionary as PdfCosStream);

				GraphicPattern pat = new GraphicPattern();

				// Missing steps default to 0, and a missing /Matrix defaults to identity.
				pat.XStep = patternDictionary.GetKeyValueAsNumber(PdfNames.XStep, 0);
				pat.YStep = patternDictionary.GetKeyValueAsNumber(PdfNames.YStep, 0);

				double[] matrixArr = new double[] { 1, 0, 0, 1, 0, 0 };
				PdfCosArray matrixArray = patternDictionary[PdfNames.Matrix] as PdfCosArray;

				if (matrixArray != null)
				{
					matrixArr = FileQueue.DeployCondition(matrixArray);
				}

				pat.Matrix = new PdfMatrix(matrixArr[0], matrixArr[1], matrixArr[2], matrixArr[3], matrixArr[4], matrixArr[5]);

				PdfRenderingGraphicsState renderingState = new PdfRenderingGraphicsState();
				renderingState.CTM = new PdfMatrix(pat.Matrix);

				PdfCosArray bboxArray = patternDictionary[PdfNames.BBox] as PdfCosArray;

				if (bboxArray != null)
				{
					double[] bboxArr = FileQueue.DeployCondition(bboxArray);
					if (bboxArr.Length >= 4)
					{
						pat.Bbox = bboxArr;
						this.BeginPattern(pat, renderingState);

						// The cell is parsed with AllContent as the layer target and a fresh state
						// whose CTM is the pattern matrix; this parser is not added to renderers.
						PackageDictionary pageRenderer = new PackageDictionary(renderingState,
							this.objectCache,
							this.pageIndex,
							this.errors,
							this.buffer,
							PdfLayerRenderTarget.AllContent,
							this.optionalContent,
							this.concurrent,
							this.threadCount);
						pageRenderer.Context = pattern.PatternContainer;
						pageRenderer.CleanForm = this.decoderContext;
						pageRenderer.LoadLine = this.errorHandling;

						AttachHandlers(pageRenderer);
						pageRenderer.ParseContent((patternDictionary as PdfCosStream).DecodedStream, true, true);

						DetachHandlers(pageRenderer);

						EndPattern(pat);
					}
				}

				// The pattern is assigned even when it had no usable BBox, in which case no cell
				// content was rendered.
				double[] color;
				PdfPatternColorSpace patCs;

				if (isStroke)
				{
					color = state.StrokeColor;
					state.StrokePattern = pat;
					patCs = state.StrokeColorSpace as PdfPatternColorSpace;
				}
				else
				{
					color = state.FillColor;
					state.FillPattern = pat;
					patCs = state.FillColorSpace as PdfPatternColorSpace;
				}

				// For PaintType 2, the color space named in the second element of the pattern
				// space's array converts the color. Only the three device spaces named here are
				// converted; any other leaves ArgbFill unset.
				if (paintType == 2)
				{
					PdfColorSpace patColorSpace = null;

					PdfCosArray patColorSpaceObject = patCs.CosObject as PdfCosArray;
					if (patColorSpaceObject != null)
					{
						if (patColorSpaceObject.Length > 1)
						{
							if (patColorSpaceObject[1] is PdfCosName)
							{
								string colorSpaceName = (patColorSpaceObject[1] as PdfCosName).Value;
								if (colorSpaceName == "/DeviceRGB")
								{
									patColorSpace = new PdfRgbColorSpace();
								}
								else if (colorSpaceName == "/DeviceCMYK")
								{
									patColorSpace = new PdfCmykColorSpace();
								}
								else if (colorSpaceName == "/DeviceGray")
								{
									patColorSpace = new PdfGrayColorSpace();
								}

								if (patColorSpace != null)
								{
									byte[] colorRgb = new byte[3];
									patColorSpace.ConvertToRgb(color, 0, colorRgb, 0);
									// ArgbFill packs opaque alpha with the RGB bytes; for example,
									// RGB (255, 128, 0) gives 0xFFFF8000. unchecked lets the value
									// above int.MaxValue wrap to a negative int.
									pat.ArgbFill = unchecked((int)0xFF000000 + (colorRgb[0] << 16) + (colorRgb[1] << 8) + colorRgb[2]);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Builds one path from the glyph outlines of the current text run and paints it according
		/// to the text rendering mode. Runs that pass the StoreService.namesList test go to
		/// DrawType3Text instead.
		/// </summary>
		private void DrawText(PdfRenderingGraphicsState state)
		{
			if (state.CloseSolution.ResolveMenu.InsertAction.AddDialog == StoreService.namesList)
			{
				this.DrawType3Text(state);
				return;
			}
			PdfMatrix ctm = null;
			this.textPath.SaveDevice();
			int pointsStart = 0;
			for (var i = 0; i < state.ProcessPackage.Count; ++i)
			{
				// Each glyph gets the text matrix from state.LoadSymbol, with its translation
				// replaced by the glyph's position.
				ctm = new PdfMatrix(state.LoadSymbol);
				ctm.TX = state.ProcessPackage[i].X;
				ctm.TY = state.ProcessPackage[i].Y;
				if (state.ProcessPackage[i].VectorGlyph != null)
				{
					for (var j = 0; j < state.ProcessPackage[i].VectorGlyph.DeployCondition.Count; ++j)
					{
						// For every contour, pointsStart records the point count before
						// ClearNetwork adds the contour, and AddGroup receives ctm together with
						// that index.
						this.textPath.TestSymbol(ctm.TX, ctm.TY);
						pointsStart = this.textPath.PointsCount;
						this.textPath.ClearNetwork(state.ProcessPackage[i].VectorGlyph.DeployCondition[j]);
						this.textPath.AddGroup(ctm, pointsStart);
						this.textPath.ProcessDatabase();
					}
				}
			}
			this.textPath.ClearProject();
			// A path collected by earlier AddToPath runs is applied as a clip before this run is
			// painted, then cleared. In AddToPath mode it is kept instead.
			if (state.TextRenderingMode != PdfTextRenderingMode.AddToPath)
			{
				if (state.UpdateClient != null)
				{
					this.ClipPath(state.UpdateClient, state, PdfFillMode.Nonzero, false);
					state.UpdateClient = null;
				}
			}
			switch (state.TextRenderingMode)
			{
				case PdfTextRenderingMode.Fill:
					this.FillPath(this.textPath, state, PdfFillMode.Nonzero, true);
					break;
				case PdfTextRenderingMode.Stroke:
					this.StrokePath(this.textPath, state, true);
					break;
				case PdfTextRenderingMode.FillAndStroke:
					this.FillPath(this.textPath, state, PdfFillMode.Nonzero, true);
					this.StrokePath(this.textPath, state, true);
					break;
				case PdfTextRenderingMode.FillAndClip:
					this.FillPath(this.textPath, state, PdfFillMode.Nonzero, true);
					this.ClipPath(this.textPath, state, PdfFillMode.Nonzero, true);
					break;
				case PdfTextRenderingMode.StrokeAndClip:
					this.StrokePath(this.textPath, state, true);
					this.ClipPath(this.textPath, state, PdfFillMode.Nonzero, true);
					break;
				case PdfTextRenderingMode.FillAndStrokeAndClip:
					this.FillPath(this.textPath, state, PdfFillMode.Nonzero, true);
					this.StrokePath(this.textPath, state, true);
					this.ClipPath(this.textPath, state, PdfFillMode.Nonzero, true);
					break;
				// AddToPath draws nothing: the run is appended to the pending path, or a copy of
				// textPath starts that path, because the next call reuses textPath.
				case PdfTextRenderingMode.AddToPath:
					if (state.UpdateClient != null)
					{
						state.UpdateClient.ClearNetwork(this.textPath);
					}
					else
					{
						state.UpdateClient = new ExtensibleGraphicPath(this.textPath);
					}
					break;
			}
		}

		/// <summary>
		/// Draws each glyph of a Type 3 font. Its procedure stream is wrapped in a temporary form
		/// with a synthetic BBox and the font matrix, then rendered through RenderFormXObject.
		/// </summary>
		private void DrawType3Text(PdfRenderingGraphicsState state)
		{
			PdfMatrix ctm = null;
			FunctionToken generator = state.CloseSolution.ResolveMenu.InsertAction as FunctionToken;
			// A font without /Resources receives the page's resources, which changes the font
			// dictionary itself.
			if (state.FontDictionary[PdfNames.Resources] == null)
			{
				state.FontDictionary[PdfNames.Resources] = this.page.CosDictionary[PdfNames.Resources];
			}
			// Glyph procedures stroke with the fill color as well. This is set on a copy, so the
			// caller's state stays unchanged.
			PdfRenderingGraphicsState color = new PdfRenderingGraphicsState(state);
			color.StrokeColor = state.FillColor;
			color.StrokeColorSpace = state.FillColorSpace;
			double[] sheet = new double[3];
			for (int i = 0; i < color.ProcessPackage.Count; ++i)
			{
				ctm = new PdfMatrix(color.LoadSymbol);
				ctm.TX = color.ProcessPackage[i].X;
				ctm.TY = color.ProcessPackage[i].Y;
				// The copy's CTM is rebuilt from the caller's CTM for each glyph and combined with
				// that glyph's matrix.
				color.CTM.UpdateFrom(state.CTM);
				color.CTM.Multiply(ctm);
				PdfMatrix iconMatrix = generator.HideDevice;
				PdfStream stream = generator.SearchView(color.ProcessPackage[i].GlyphIndex);
				if (stream != null)
				{
					bool modeChanged = color.CloseSolution.FreeProject(color.ProcessPackage[i].GlyphIndex, sheet);
					// A sheet[2] of 0 becomes 10. The box spans plus or minus ten times this
					// value, so 10 gives [-100 -100 100 100].
					if (sheet[2] == 0)
					{
						sheet[2] = 10;
					}
					// The glyph stream is rewound and copied whole into the temporary stream.
					stream.Position = 0L;
					byte[] streamData = new byte[stream.Length];
					int len = stream.Read(streamData, 0, streamData.Length);
					var res1 = new PdfCosStream();
					res1.Stream = streamData;
					PdfCosArray bboxArray = new PdfCosArray();
					bboxArray.Add(new PdfCosNumber(-sheet[2] * 10));
					bboxArray.Add(new PdfCosNumber(-sheet[2] * 10));
					bboxArray.Add(new PdfCosNumber(sheet[2] * 10));
					bboxArray.Add(new PdfCosNumber(sheet[2] * 10));
					res1[PdfNames.BBox] = bboxArray;
					PdfCosArray matrixArray = new PdfCosArray();
					matrixArray.Add(new PdfCosNumber(iconMatrix.M11));
					matrixArray.Add(new PdfCosNumber(iconMatrix.M12));
					matrixArray.Add(new PdfCosNumber(iconMatrix.M21));
					matrixArray.Add(new PdfCosNumber(iconMatrix.M22));
					matrixArray.Add(new PdfCosNumber(iconMatrix.TX));
					matrixArray.Add(new PdfCosNumber(iconMatrix.TY));
					res1[PdfNames.Matrix] = matrixArray;
					res1[PdfNames.Resources] = color.FontDictionary[PdfNames.Resources];
					this.RenderFormXObject(res1, color, true);
				}
			}
		}

		/// <summary>
		/// bbox is copied so that OpenDatabase with the page matrix works on clipData1. The
		/// serializer then receives both the box as given and the copy.
		/// </summary>
		private void BeginTransparencyGroup(double[] bbox, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			double[] clipData1 = new double[bbox.Length];
			System.Array.Copy(bbox, clipData1, bbox.Length);
			CommandStream.OpenDatabase(this.pageMatrix, clipData1);
			this.serializer.LoadReference(bbox, clipData1, state, group);
		}

		/// <summary>
		/// Closes the group opened by BeginTransparencyGroup, using the state RenderFormXObject
		/// passes in.
		/// </summary>
		private void EndTransparencyGroup(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			this.serializer.EditProject(state, group);
		}
	}
}
