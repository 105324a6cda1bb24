/*
 * Renders one PDF page, or one annotation on its own, by parsing content streams with PluginStack
 * and passing each drawing event on to the ClientOptions held in target. AddEditor builds
 * pageMatrix from the crop box and rotation and runs RenderPage, which parses the page content and
 * then draws annotation and field appearances. OrderToolbox builds a matrix from an annotation's
 * Rect and runs CheckCommand for that annotation alone. Form XObjects, soft masks, tiling patterns
 * and content-stream glyphs are each drawn by a nested PluginStack wired to the same handler
 * methods, so nesting recurses through OnFormXObject. All parsers share workBuffer and the
 * settings copied into fields at the start of a render, and HideDisk sets stopRequested and calls
 * Stop on every parser listed in activeParsers.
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

namespace MivaFen.Render.Uwp
{
	internal class BuilderList
	{
		/// <summary>
		/// Shared path buffer: OnText refills it for every text run, and the nested form and
		/// pattern parsers receive it as their graphic path.
		/// </summary>
		private ExtensibleGraphicPath graphicPath;
		private bool directRendering;
		private int renderThreadCount;
		/// <summary>
		/// Scratch buffer handed to every PluginStack this instance creates. It is taken from the
		/// settings' internal context when present, otherwise it is a new 1,048,576-byte (1 MiB)
		/// array.
		/// </summary>
		private byte[] workBuffer;
		/// <summary>
		/// When true, OnFormXObject and OnSoftMask skip the PackageStack.SearchRegistry calls on
		/// bounding boxes, and OnSoftMask sets the state CTM instead.
		/// </summary>
		private bool nextGenEngine;
		private PdfPage page;
		private int pageIndex;
		private List<PdfRenderingError> errors;
		private PdfRenderingErrorHandling errorHandling;
		/// <summary>
		/// Set by AddEditor or OrderToolbox before any drawing. Tiling-pattern paints and soft
		/// masks use it, and BeginTransparencyGroup applies it to group boxes.
		/// </summary>
		private PdfMatrix pageMatrix;
		/// <summary>
		/// Receives every drawing call made by the handlers, so it must be assigned before parsing
		/// begins.
		/// </summary>
		private ClientOptions target;
		/// <summary>
		/// Parsers that are running right now, kept so HideDisk can stop them. RenderPage and
		/// OnFormXObject add a parser before parsing and remove it afterwards.
		/// </summary>
		private List<PluginStack> activeParsers;
		private PdfImageDecoderContext imageDecoderContext;
		private PdfFontSubstitution fontSubstitution;
		/// <summary>
		/// Taken from settings.ConnectPath at the start of a render and passed to every nested
		/// parser.
		/// </summary>
		private Dictionary<long, object> resourceCache;
		private PdfLayerRenderTarget layerRenderTarget;
		private PdfCosDictionary layerConfiguration;
		/// <summary>
		/// Set only by HideDisk and never cleared. Once it is set, later AddEditor and CheckCommand
		/// calls on this instance draw nothing.
		/// </summary>
		private bool stopRequested;

		/// <summary>
		/// The errors list is kept by reference, so errors recorded while rendering show up in the
		/// caller's list. A work buffer and parsing path from the settings' internal context are
		/// reused when present, so renders that share that context also share them.
		/// </summary>
		internal BuilderList(PdfPage page, int pageIndex, PdfRendererSettings settings, List<PdfRenderingError> errors)
		{
			this.page = page;
			activeParsers = new List<PluginStack>();
			stopRequested = false;
			nextGenEngine = false;
			this.pageIndex = pageIndex;
			this.errors = errors;

			if (settings.InternalContext.RenderListWorkbuffer != null)
			{
				workBuffer = settings.InternalContext.RenderListWorkbuffer;
			}
			else
			{
				workBuffer = new byte[1048576];
			}

			if (settings.InternalContext.ParsingGraphicPath != null)
			{
				graphicPath = settings.InternalContext.ParsingGraphicPath;
				// A path taken from the context is prepared with AttachDeployment before use. A
				// newly built path is used as it is.
				graphicPath.AttachDeployment();
			}
			else
			{
				graphicPath = new ExtensibleGraphicPath();
			}
		}

		/// <summary>
		/// Returns the page index given to the constructor.
		/// </summary>
		internal int SelectConfig
		{
			get { return pageIndex; }
		}

		/// <summary>
		/// Renders the whole page. It builds pageMatrix from the crop box, or from the media box
		/// when no crop box is set, and from the page rotation. It then calls RenderPage unless a
		/// stop was already requested.
		/// </summary>
		internal void AddEditor(PdfTileRenderer tileRenderer, ClientOptions output, double renderWidth, double renderHeight, PdfRendererSettings settings, Dictionary<string, string> options)
		{
			PdfStandardRectangle cropBox = page.CropBox;

			if (cropBox == null)
			{
				cropBox = page.MediaBox;
			}

			// The crop box is rebuilt from a BoundingBox of its corners, and every later step
			// reads the rebuilt rectangle.
			BoundingBox bounds = new BoundingBox(cropBox.LLX, cropBox.LLY, cropBox.URX, cropBox.URY);
			cropBox = new PdfStandardRectangle(bounds.X1, bounds.Y1, bounds.X2, bounds.Y2);

			pageMatrix = new PdfMatrix();
			double scaleX = 1;
			double scaleY = 1;
			// The matrix translates by the negated left and top edges, flips y, then rotates by
			// page.Rotation. For a crop box [10 20 610 800] the translation is (-10, -800). Both
			// scale factors are fixed at 1.
			pageMatrix.Translate(-cropBox.LLX, -cropBox.URY);
			pageMatrix.Multiply(PdfMatrix.ScaledMatrix(scaleX, -scaleY), true);
			pageMatrix.Multiply(PdfMatrix.RotatedMatrix(page.Rotation), true);

			// Either option key selects the next-gen path. The surface bounds are reset to start
			// at (0, 0) with their width and height unchanged. A tile renderer, when given,
			// replaces pageMatrix with its own rendering matrix for the same crop box and
			// rotation.
			if (options.ContainsKey("Quadrifoglio") || options.ContainsKey("Experimental"))
			{
				nextGenEngine = true;

				if (settings.RenderingSurface != null)
				{
					settings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
				}

				if (tileRenderer != null)
				{
					pageMatrix = tileRenderer.GraphicRenderer.GetRenderingMatrix(cropBox.LLX, cropBox.LLY, cropBox.URX, cropBox.URY, page.Rotation);
				}
			}

			if (!stopRequested)
			{
				// target is assigned just before rendering, so every handler fired during
				// RenderPage draws into output.
				target = output;

				RenderPage(output, renderWidth, renderHeight, settings, options);
			}
		}

		/// <summary>
		/// Renders one annotation alone, using a matrix built from its Rect instead of the page
		/// crop box. Without a Rect array nothing is drawn, although target has already been
		/// replaced.
		/// </summary>
		internal void OrderToolbox(PdfAnnotation annotation, ClientOptions output, double renderWidth, double renderHeight, PdfRendererSettings settings, Dictionary<string, string> options, int appearanceState)
		{
			target = output;

			PdfCosArray pdfCosArray = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;
			if (pdfCosArray != null)
			{
				double height = 0;
				// Height is the absolute difference of Rect elements 3 and 1, and it stays 0 when
				// the array has fewer than four elements. For Rect [50 100 150 160] the height is
				// 60, so the matrix translates by (0, -60) before the y flip and the rotation.
				if (pdfCosArray.Length > 3) height = Math.Abs(pdfCosArray.GetElementAsNumber(3) - pdfCosArray.GetElementAsNumber(1));

				pageMatrix = new PdfMatrix();
				double scaleX = 1;
				double scaleY = 1;
				pageMatrix.Translate(0, -height);
				pageMatrix.Multiply(PdfMatrix.ScaledMatrix(scaleX, -scaleY), true);
				pageMatrix.Multiply(PdfMatrix.RotatedMatrix(page.Rotation), true);

				// Same next-gen switch as in AddEditor, without the tile-renderer step.
				if (options.ContainsKey("Quadrifoglio") || options.ContainsKey("Experimental"))
				{
					nextGenEngine = true;

					if (settings.RenderingSurface != null)
					{
						settings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
					}
				}

				CheckCommand(annotation, output, renderWidth, renderHeight, settings, options, appearanceState);
			}
		}

		/// <summary>
		/// Requests a stop. The render loops check stopRequested between content streams and
		/// between annotations, and each parser registered in activeParsers has Stop called on it.
		/// </summary>
		internal void HideDisk()
		{
			stopRequested = true;

			for (int i = 0; i < activeParsers.Count; i++)
			{
				activeParsers[i].Stop();
			}
		}
    /// <summary>
    /// Copies the render settings into fields that the nested parsers in OnFormXObject and
    /// OnTilingPattern read, and builds the image decoder context from option keys. It then parses
    /// the page content, draws annotation and field appearances, and calls output.ConnectPath.
    /// Failures are handled by the catch blocks below according to settings.ErrorHandling.
    /// </summary>
    private void RenderPage(ClientOptions output, double renderWidth, double renderHeight, PdfRendererSettings settings, Dictionary<string, string> options)
    {
      layerRenderTarget = settings.LayerRenderTarget;
      layerConfiguration = settings.DisposeCommand;
      fontSubstitution = settings.FontSubstitution;
      resourceCache = settings.ConnectPath;
      // From here on nextGenEngine follows only the Quadrifoglio key. The value set by AddEditor,
      // which the Experimental key can also set, is overwritten.
      nextGenEngine = options.ContainsKey("Quadrifoglio");
      errorHandling = settings.ErrorHandling;
      PdfStandardRectangle cropBox = page.CropBox;
      if (cropBox == null)
      {
        cropBox = page.MediaBox;
      }
      // Each flag on the decoder context is on exactly when its option key is present. The values
      // in the options dictionary are never read.
      imageDecoderContext = new PdfImageDecoderContext();
      imageDecoderContext.DecodeForRendering = options.ContainsKey("FastJpegHandling");
      imageDecoderContext.DecodeForNextGenEngine = options.ContainsKey("Quadrifoglio");
      imageDecoderContext.DecodeForNextGenNativeEngine = options.ContainsKey("NativeQuadrifoglio");
      imageDecoderContext.DecodeToBgra = options.ContainsKey("DecodeToBgra");
      imageDecoderContext.AlignStrideTo4Bytes = options.ContainsKey("AlignStrideTo4Bytes");
      imageDecoderContext.Force32BitImages = options.ContainsKey("Force32BitImages");
      // Contents may be an array of streams or a single stream. Any other value leaves pdfStream
      // null, so the page content is skipped and only annotations are drawn.
      PdfCosArray pdfCosArray = page.CosDictionary[PdfNames.Contents] as PdfCosArray;
      PdfStream pdfStream = null;
      if (pdfCosArray != null)
      {
        // The decoded streams of the array are joined into one block stream between a fixed
        // two-byte prefix and suffix, with one byte written after each stream. Array elements that
        // are not streams are skipped.
        pdfStream = new PdfBlockStream();
        pdfStream.WriteByte(113);
        pdfStream.WriteByte(10);
        for (int index = 0; index < pdfCosArray.Length; index++)
        {
          // A stop while the streams are being joined returns before anything is parsed or drawn.
          if (stopRequested)
          {
            return;
          }
          PdfCosStream pdfCosStream = pdfCosArray[index] as PdfCosStream;
          if (pdfCosStream != null)
          {
            pdfCosStream.DecodedStream.WriteTo(pdfStream);
            pdfStream.WriteByte(32);
          }
        }
        pdfStream.WriteByte(81);
        pdfStream.WriteByte(10);
        PdfPageRenderer.PrintProject(pdfStream, cropBox);
      }
      else
      {
        PdfCosStream pdfCosStream2 = page.CosDictionary[PdfNames.Contents] as PdfCosStream;
        
        if (pdfCosStream2 != null)
        {
          // A single stream is parsed from its own decoded stream, with one byte appended at its
          // end.
          pdfStream = pdfCosStream2.DecodedStream;
          pdfStream.WriteByte(10);
          PdfPageRenderer.PrintProject(pdfStream, cropBox);
        }
      }
      
      if (stopRequested)
      {
        return;
      }
      
      // Direct rendering is always on in viewer context or when a thread count is set. Otherwise
      // it is on only when output is a TeltanexStream.
      directRendering = (!settings.IsViewerContext && settings.RenderThreadCount <= 0) ? output is TeltanexStream : true;
      renderThreadCount = settings.RenderThreadCount;
      
      // A thread count of 0 becomes 1, and negative counts are kept as they are. For example, 0
      // gives 1, 4 stays 4 and -1 stays -1.
      if (renderThreadCount == 0)
      {
        renderThreadCount = 1;
      }
      
      try
      {
        // This parser is created even when there is no page content, because the annotation loop
        // below uses it to evaluate optional-content dictionaries.
        PluginStack pluginStack = new PluginStack(resourceCache, pageIndex, errors, workBuffer, settings.InternalContext.RenderingGraphicPath, settings.LayerRenderTarget, settings.DisposeCommand, directRendering, renderThreadCount);
        
        if (pdfStream != null)
        {
          // Parsing must start at offset 0, and the bytes written above move the position.
          pdfStream.Position = 0L;
          pluginStack.valuesCollection = fontSubstitution;
          pluginStack.AllocateOutline = imageDecoderContext;
          pluginStack.Context = page;
          pluginStack.AddTextFile = errorHandling;
          // The parser is registered and its handlers attached only around ParseContent. This lets
          // HideDisk stop it, and after DetachHandlers its events no longer reach this instance.
          activeParsers.Add(pluginStack);
          AttachHandlers(pluginStack);
          pluginStack.ParseContent(pdfStream, true, true);
          DetachHandlers(pluginStack);
          activeParsers.Remove(pluginStack);
        }
        // Annotations and fields are always drawn with text, images and graphics enabled. The
        // caller's three flags are restored when the block is left, also on an early return on
        // stop or an exception.
        bool renderText = settings.RenderText;
        bool renderImages = settings.RenderImages;
        bool renderGraphics = settings.RenderGraphics;
        settings.RenderText = true;
        settings.RenderImages = true;
        settings.RenderGraphics = true;
        try
        {
        
        // Annotations are drawn only when settings.InternalContext.Data is null.
        if (settings.InternalContext.Data == null)
        {
          for (int annotationIndex = 0; annotationIndex < page.Annotations.Count; annotationIndex++)
          {
            if (stopRequested)
            {
              return;
            }
            bool visible = true;
            // An annotation with an OC dictionary is drawn only when pluginStack.ConnectPlugin
            // accepts it for the layer target. An annotation without one counts as visible.
            PdfCosDictionary pdfCosDictionary = page.Annotations[annotationIndex].CosDictionary[PdfNames.OC] as PdfCosDictionary;
            if (pdfCosDictionary != null)
            {
              visible = pluginStack.ConnectPlugin(pdfCosDictionary, settings.LayerRenderTarget);
            }
            if (visible)
            {
              // Widgets are skipped when their visibility is NoView or form fields are turned off.
              // Other annotations are skipped when annotations are turned off or when they are
              // Hidden or Invisible.
              if (page.Annotations[annotationIndex].Type == PdfAnnotationType.Widget)
              {
                if ((page.Annotations[annotationIndex] as PdfFieldWidget).Visibility == PdfFieldWidgetVisibility.NoView)
                {
                  continue;
                }
                if (!settings.RenderFormFields)
                {
                  continue;
                }
              }
              else
              {
                if (!settings.RenderAnnotations)
                {
                  continue;
                }
                if (page.Annotations[annotationIndex].Hidden)
                {
                  continue;
                }
                if (page.Annotations[annotationIndex].Invisible)
                {
                  continue;
                }
              }
              // The value -1 tells RenderAnnotationAppearance to place the appearance at the
              // annotation's Rect and, for check widgets, to follow the Checked state.
              RenderAnnotationAppearance(page.Annotations[annotationIndex], -1);
            }
          }
        }
        }
        finally
        {
          settings.RenderText = renderText;
          settings.RenderImages = renderImages;
          settings.RenderGraphics = renderGraphics;
        }
        // Reached only when drawing was not stopped early, because a stop returns before this
        // call.
        output.ConnectPath();
      }
      catch (PdfInvalidPageContentException)
      {
        // Invalid page content is rethrown under IgnoreAnyErrors and ThrowExceptionForAnyErrors.
        // Under any other mode it is dropped without adding an error entry.
        if (settings.ErrorHandling == PdfRenderingErrorHandling.IgnoreAnyErrors || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
        {
          throw;
        }
      }
      catch (PdfInvalidDataException)
      {
        // Invalid data is rethrown only under ThrowExceptionForAnyErrors. Under any other mode it
        // is dropped without adding an error entry.
        if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
        {
          throw;
        }
      }
      catch (Exception ex)
      {
        // Any other exception is rethrown under ThrowExceptionForAnyErrors. Otherwise its message
        // is recorded as a GenericError for this page and the render ends without throwing.
        if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
        {
          throw;
        }
        PdfRenderingError item = new PdfRenderingError(pageIndex, PdfRenderingErrorType.GenericError, ex.Message);
        errors.Add(item);
      }
    }

    /// <summary>
    /// Draws one annotation's appearance using the given appearanceState. It does the same settings
    /// and decoder setup as RenderPage, but without page content or the annotation filters. It sets
    /// neither target nor pageMatrix; OrderToolbox sets both before calling it. Exceptions follow
    /// the same ErrorHandling rules as RenderPage.
    /// </summary>
    internal void CheckCommand(PdfAnnotation annotation, ClientOptions output, double renderWidth, double renderHeight, PdfRendererSettings settings, Dictionary<string, string> options, int appearanceState)
    {
      layerRenderTarget = settings.LayerRenderTarget;
      layerConfiguration = settings.DisposeCommand;
      fontSubstitution = settings.FontSubstitution;
      resourceCache = settings.ConnectPath;
      nextGenEngine = options.ContainsKey("Quadrifoglio");
      errorHandling = settings.ErrorHandling;
      imageDecoderContext = new PdfImageDecoderContext();
      imageDecoderContext.DecodeForRendering = options.ContainsKey("FastJpegHandling");
      imageDecoderContext.DecodeForNextGenEngine = options.ContainsKey("Quadrifoglio");
      imageDecoderContext.DecodeForNextGenNativeEngine = options.ContainsKey("NativeQuadrifoglio");
      imageDecoderContext.DecodeToBgra = options.ContainsKey("DecodeToBgra");
      imageDecoderContext.AlignStrideTo4Bytes = options.ContainsKey("AlignStrideTo4Bytes");
      imageDecoderContext.Force32BitImages = options.ContainsKey("Force32BitImages");
      // A pending stop returns after the fields are set but before anything is drawn.
      if (stopRequested)
      {
        return;
      }
      directRendering = (!settings.IsViewerContext && settings.RenderThreadCount <= 0) ? output is TeltanexStream : true;
      renderThreadCount = settings.RenderThreadCount;
      if (renderThreadCount == 0)
      {
        renderThreadCount = 1;
      }
      try
      {
        new PluginStack(resourceCache, pageIndex, errors, workBuffer, settings.InternalContext.RenderingGraphicPath, settings.LayerRenderTarget, settings.DisposeCommand, directRendering, renderThreadCount);
        RenderAnnotationAppearance(annotation, appearanceState);
        output.ConnectPath();
      }
      catch (PdfInvalidPageContentException)
      {
        if (settings.ErrorHandling == PdfRenderingErrorHandling.IgnoreAnyErrors || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
        {
          throw;
        }
      }
      catch (PdfInvalidDataException)
      {
        if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
        {
          throw;
        }
      }
      catch (Exception ex)
      {
        if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
        {
          throw;
        }
        PdfRenderingError item = new PdfRenderingError(pageIndex, PdfRenderingErrorType.GenericError, ex.Message);
        errors.Add(item);
      }
    }

    /// <summary>
    /// Finds the annotation's normal appearance stream and draws it as a form XObject, scaled from
    /// its BBox into the annotation's Rect. Check widgets pick the checked or unchecked appearance.
    /// Other annotations that have no appearance but a positive visual rectangle get one generated
    /// through CreateAppearance(true).
    /// </summary>
    private void RenderAnnotationAppearance(PdfAnnotation annotation, int appearanceState)
    {
      PdfCosStream pdfCosStream = null;
      PdfCheckWidget pdfCheckWidget = annotation as PdfCheckWidget;
      if (pdfCheckWidget != null)
      {
        // An appearanceState of -1 follows the widget's Checked flag, 1 forces the checked
        // appearance, and any other value selects the unchecked one.
        PdfAnnotationAppearance pdfAnnotationAppearance = (appearanceState == -1) ? (pdfCheckWidget.Checked ? pdfCheckWidget.CheckedStateNormalAppearance : pdfCheckWidget.UncheckedStateNormalAppearance) : ((appearanceState == 1) ? pdfCheckWidget.CheckedStateNormalAppearance : pdfCheckWidget.UncheckedStateNormalAppearance);
        if (pdfAnnotationAppearance != null)
        {
          pdfCosStream = (pdfAnnotationAppearance.CosDictionary as PdfCosStream);
        }
      }
      else if (annotation.NormalAppearance != null)
      {
        pdfCosStream = (annotation.NormalAppearance.CosDictionary as PdfCosStream);
      }
      // Check widgets never get a generated appearance, so a check widget whose chosen appearance
      // is missing draws nothing.
      if (pdfCosStream == null && pdfCheckWidget == null && annotation.VisualRectangle != null)
      {
        PdfVisualRectangle visualRectangle = annotation.VisualRectangle;
        if (visualRectangle.Width > 0 && visualRectangle.Height > 0)
        {
          annotation.CreateAppearance(true);
          if (annotation.NormalAppearance != null)
          {
            pdfCosStream = (annotation.NormalAppearance.CosDictionary as PdfCosStream);
          }
        }
      }
      if (pdfCosStream != null)
      {
        PdfCosArray pdfCosArray = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;
        if (pdfCosArray != null)
        {
          double x;
          double y;
          double right;
          double bottom;
          ReadRectangle(pdfCosArray, out x, out y, out right, out bottom);
          double width = right - x;
          double height = bottom - y;
          PdfCosArray pdfCosArray2 = pdfCosStream[PdfNames.BBox] as PdfCosArray;
          // Drawing needs a BBox array and a Rect whose width and height are nonzero and below
          // 65535. ReadRectangle has already ordered the corners, so a width or height that passes
          // this test is positive.
          if (pdfCosArray2 != null && width != 0.0 && height != 0.0 && width < 65535.0 && height < 65535.0)
          {
            double[] bbox = new double[4];
            ReadRectangle(pdfCosArray2, out bbox[0], out bbox[1], out bbox[2], out bbox[3]);
            PdfCosArray pdfCosArray3 = pdfCosStream[PdfNames.Matrix] as PdfCosArray;
            // The BBox values go through PackageStack.SearchRegistry with the appearance's Matrix,
            // or with an identity matrix when there is none, before the scale is taken from them.
            PackageStack.SearchRegistry((pdfCosArray3 != null) ? PackageStack.ViewResource(pdfCosArray3) : new PdfMatrix(), bbox);
            // The scale maps the box onto the Rect, and a box with zero width or height gives a
            // scale of 0. With Rect [100 200 300 250] and box [0 0 100 25], both scales are 2.
            // With appearanceState -1 the offset is (100, 200); otherwise it is (0, 0), so the
            // box's lower-left corner lands at the origin.
            double scaleX = (bbox[2] == bbox[0]) ? 0.0 : width / (bbox[2] - bbox[0]);
            double scaleY = (bbox[3] == bbox[1]) ? 0.0 : height / (bbox[3] - bbox[1]);
            double offsetX = -(bbox[0] * scaleX);
            double offsetY = -(bbox[1] * scaleY);
            if (appearanceState == -1)
            {
              offsetX = x - bbox[0] * scaleX;
              offsetY = y - bbox[1] * scaleY;
            }
            PdfRenderingGraphicsState pdfRenderingGraphicsState = new PdfRenderingGraphicsState();
            pdfRenderingGraphicsState.CTM = new PdfMatrix(scaleX, 0.0, 0.0, scaleY, offsetX, offsetY);
            OnFormXObject(pdfCosStream, pdfRenderingGraphicsState, false);
          }
        }
      }
    }

    /// <summary>
    /// Reads four numbers from a rectangle array and swaps them where needed so that left &lt;=
    /// right and bottom &lt;= top. For example, [300 250 100 200] becomes left 100, bottom 200,
    /// right 300, top 250.
    /// </summary>
    private void ReadRectangle(PdfCosArray array, out double left, out double bottom, out double right, out double top)
    {
      left = array.GetElementAsNumber(0);
      bottom = array.GetElementAsNumber(1);
      right = array.GetElementAsNumber(2);
      top = array.GetElementAsNumber(3);
      if (right < left)
      {
        double swap = right;
        right = left;
        left = swap;
      }
      if (top < bottom)
      {
        double swap = top;
        top = bottom;
        bottom = swap;
      }
    }

    /// <summary>
    /// Wires all fourteen parser events to this instance's handlers. Each ParseContent call in this
    /// class is preceded by this method and followed by DetachHandlers.
    /// </summary>
    private void AttachHandlers(PluginStack parser)
    {
      parser.generatorEnabled += OnSaveState;
      parser.colorHandle += OnRestoreState;
      parser.previousVersion += OnStateChanged;
      parser.cancelCache += OnStrokePath;
      parser.fontInitialized += OnFillPath;
      parser.generatorHeader += OnFillStrokePath;
      parser.lineDisposed += OnClipPath;
      parser.addressCount += OnShading;
      parser.childFont += OnSoftMask;
      parser.handlerCount += OnImage;
      parser.childData += OnInlineImage;
      parser.windowEnabled += OnFormXObject;
      parser.activeWrapper += OnTilingPattern;
      parser.rootFont += OnText;
    }

    /// <summary>
    /// Must mirror AttachHandlers exactly, because any handler left attached would keep passing
    /// that parser's events on to target.
    /// </summary>
    private void DetachHandlers(PluginStack parser)
    {
      parser.generatorEnabled -= OnSaveState;
      parser.colorHandle -= OnRestoreState;
      parser.previousVersion -= OnStateChanged;
      parser.cancelCache -= OnStrokePath;
      parser.fontInitialized -= OnFillPath;
      parser.generatorHeader -= OnFillStrokePath;
      parser.lineDisposed -= OnClipPath;
      parser.addressCount -= OnShading;
      parser.childFont -= OnSoftMask;
      parser.handlerCount -= OnImage;
      parser.childData -= OnInlineImage;
      parser.windowEnabled -= OnFormXObject;
      parser.activeWrapper -= OnTilingPattern;
      parser.rootFont -= OnText;
    }

    /// <summary>
    /// Save, restore and state-change events each go straight to target as a single call.
    /// </summary>
    private void OnSaveState(PdfRenderingGraphicsState state)
    {
      target.JoinIcon(state);
    }

    private void OnRestoreState(PdfRenderingGraphicsState state)
    {
      target.AddEmulator(state);
    }

    private void OnStateChanged(PdfRenderingGraphicsState state)
    {
      target.ToggleControl(state);
    }

    /// <summary>
    /// Strokes a path, and draws nothing when the stroke color space is null. With a pattern color
    /// space and a stroke pattern set, the order is: JoinIcon, UnregisterMenu with the path, then
    /// paint the shading or, when the pattern has none, AddEditor with pageMatrix. ClipDepth is
    /// then lowered by one before AddEmulator. Any other color space strokes directly through
    /// PrintProject.
    /// </summary>
    private void OnStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool isText)
    {
      if (state.StrokeColorSpace != null)
      {
        if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern && state.StrokePattern != null)
        {
          if (state.StrokePattern.Shading != null)
          {
            target.JoinIcon(state);
            target.UnregisterMenu(path, state);
            target.AttachDeployment(state.StrokePattern.Shading, state, false, true);
            state.ClipDepth--;
            target.AddEmulator(state);
            return;
          }
          target.JoinIcon(state);
          target.UnregisterMenu(path, state);
          target.AddEditor(path, state, pageMatrix, true);
          state.ClipDepth--;
          target.AddEmulator(state);
          return;
        }
        target.PrintProject(path, state, isText);
      }
    }

    /// <summary>
    /// Follows the same structure as OnStrokePath for fills. Pattern fills are wrapped in JoinIcon
    /// and AddEmulator, with EnableConfig on the path, the shading or tiling pattern painted
    /// inside, and ClipDepth lowered before the restore. Plain fills go to SelectImage with the
    /// fill mode.
    /// </summary>
    private void OnFillPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
    {
      if (state.FillColorSpace != null)
      {
        if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern && state.FillPattern != null)
        {
          if (state.FillPattern.Shading != null)
          {
            target.JoinIcon(state);
            target.EnableConfig(path, state, fillMode, isText);
            target.AttachDeployment(state.FillPattern.Shading, state, isText, false);
            state.ClipDepth--;
            target.AddEmulator(state);
            return;
          }
          target.JoinIcon(state);
          target.EnableConfig(path, state, fillMode, isText);
          target.AddEditor(path, state, pageMatrix, isText);
          state.ClipDepth--;
          target.AddEmulator(state);
          return;
        }
        target.SelectImage(path, state, fillMode, isText);
      }
    }

    /// <summary>
    /// Fills and then strokes the same path. When the line width is 0, the miter limit is set to 0
    /// only for the stroke and restored afterwards. For example, a limit of 10 with width 0 strokes
    /// with 0 and is 10 again afterwards.
    /// </summary>
    private void OnFillStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
    {
      OnFillPath(path, state, fillMode, isText);
      double miterLimit = state.MiterLimit;
      if (state.LineWidth == 0.0)
      {
        state.MiterLimit = 0.0;
      }
      OnStrokePath(path, state, isText);
      if (state.LineWidth == 0.0)
      {
        state.MiterLimit = miterLimit;
      }
    }

    /// <summary>
    /// Handles clip operators from the parser, and within this class it also clips to form bounding
    /// boxes and to text in the clip rendering modes.
    /// </summary>
    private void OnClipPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
    {
      path.JoinIcon();
      target.EnableConfig(path, state, fillMode, isText);
    }

    /// <summary>
    /// Shading operators pass true and false as the two flags. Pattern fills in OnFillPath pass
    /// isText and false, and pattern strokes pass false and true.
    /// </summary>
    private void OnShading(GraphicShading shading, PdfRenderingGraphicsState state)
    {
      target.AttachDeployment(shading, state, true, false);
    }

    /// <summary>
    /// Images from XObjects and inline images reach target through separate calls, SelectBitmap and
    /// SplitTemplate.
    /// </summary>
    private void OnImage(GraphicImage image, PdfRenderingGraphicsState state)
    {
      target.SelectBitmap(image, state);
    }

    private void OnInlineImage(GraphicImage image, PdfRenderingGraphicsState state)
    {
      target.SplitTemplate(image, state);
    }

    /// <summary>
    /// Draws a form XObject by parsing its stream with a nested PluginStack inside a saved state
    /// clipped to the form's BBox. The form's Matrix is combined with the current CTM. The child
    /// state is a copy of state marked with ChangeToolbox and the FormXObjectGS label. Forms,
    /// patterns and text nested inside reach this instance again through the handlers attached to
    /// the child parser, so deep nesting recurses here. A form without a BBox array draws nothing.
    /// </summary>
    private void OnFormXObject(PdfCosStream formStream, PdfRenderingGraphicsState state, bool isGlyph)
    {
      PdfMatrix pdfMatrix = new PdfMatrix(state.CTM);
      PdfFormXObject pdfFormXObject = new PdfFormXObject(formStream);
      PdfMatrix matrix = pdfFormXObject.Matrix;
      if (matrix != null)
      {
        pdfMatrix.Multiply(matrix, false);
      }
      PdfRenderingGraphicsState pdfRenderingGraphicsState = new PdfRenderingGraphicsState(state);
      pdfRenderingGraphicsState.ChangeToolbox = true;
      pdfRenderingGraphicsState.CTM = pdfMatrix;
      pdfRenderingGraphicsState.HideDomain = "FormXObjectGS";
      PdfCosArray pdfCosArray = formStream[PdfNames.BBox] as PdfCosArray;
      if (pdfCosArray != null)
      {
        double[] bbox = ContextAttribute.RegisterToolbox(pdfCosArray);
        // A box equal to (32768, 32768, -32768, -32768) has its corners inverted and is treated as
        // empty, so the form is skipped before any state is saved.
        if (bbox.Length >= 4 && bbox[0] == 32768.0 && bbox[1] == 32768.0 && bbox[2] == -32768.0 && bbox[3] == -32768.0)
        {
          return;
        }
        if (bbox.Length >= 4)
        {
          ExtensibleGraphicPath clipPath = new ActionDesigner(bbox);
          // Without next-gen, the box goes through PackageStack.SearchRegistry with the combined
          // matrix in one of two places. It happens here when a non-normal blend mode or a soft
          // mask is active, or below when a transparency group exists with normal blending and no
          // mask. So a group's box is processed exactly once, and a form with neither condition is
          // not processed. With next-gen the box is never processed.
          if ((state.BlendMode != PdfBlendMode.Normal || state.NavigatePage != null) && !nextGenEngine)
          {
            PackageStack.SearchRegistry(pdfMatrix, bbox);
          }
          PdfTransparencyGroup pdfTransparencyGroup = pdfFormXObject.TransparencyGroup as PdfTransparencyGroup;
          if (pdfTransparencyGroup != null)
          {
            if (state.BlendMode == PdfBlendMode.Normal && state.NavigatePage == null && !nextGenEngine)
            {
              PackageStack.SearchRegistry(pdfMatrix, bbox);
            }
            BeginTransparencyGroup(bbox, pdfRenderingGraphicsState, pdfTransparencyGroup);
          }
          // The order is save, clip to the box, parse, restore, then close the group. The group is
          // opened before the save, so it encloses the whole form.
          OnSaveState(pdfRenderingGraphicsState);
          pdfMatrix = pdfRenderingGraphicsState.CTM;
          OnClipPath(clipPath, pdfRenderingGraphicsState, PdfFillMode.Clip, false);
          // The child parser is registered in activeParsers so HideDisk can stop it, and it uses
          // the shared graphicPath and work buffer.
          PluginStack pluginStack = new PluginStack(pdfRenderingGraphicsState, resourceCache, pageIndex, errors, workBuffer, graphicPath, layerRenderTarget, layerConfiguration, directRendering, renderThreadCount);
          pluginStack.AddTextFile = errorHandling;
          pluginStack.valuesCollection = fontSubstitution;
          pluginStack.Context = new PdfFormXObject(formStream);
          pluginStack.AllocateOutline = imageDecoderContext;
          activeParsers.Add(pluginStack);
          AttachHandlers(pluginStack);
          try
          {
            pluginStack.ParseContent(formStream.DecodedStream, true, false);
          }
          catch (PdfInvalidPageContentException)
          {
            // Invalid content inside a form is rethrown under IgnoreAnyErrors and
            // ThrowExceptionForAnyErrors and otherwise swallowed, so the steps below still run.
            // Other exceptions leave through the caller's catch blocks without these steps.
            if (errorHandling == PdfRenderingErrorHandling.IgnoreAnyErrors || errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
            {
              throw;
            }
          }
          pluginStack.HandleEndParsing();
          DetachHandlers(pluginStack);
          activeParsers.Remove(pluginStack);
          OnRestoreState(pdfRenderingGraphicsState);
          if (pdfTransparencyGroup != null)
          {
            // The group is closed with the caller's state, not the child copy.
            EndTransparencyGroup(state, pdfTransparencyGroup);
          }
        }
      }
    }

    /// <summary>
    /// Applies a soft mask when state has one. target.OrderToolbox receives the mask's box, the
    /// mask form is drawn with a neutral state, and target.HideDisk finishes the mask.
    /// target.HideQueue is called afterwards in every case, including when there is no mask.
    /// </summary>
    private void OnSoftMask(PdfRenderingGraphicsState state)
    {
      if (state.NavigatePage != null)
      {
        double[] bbox = ContextAttribute.RegisterToolbox(state.NavigatePage.Mask.CosDictionary[PdfNames.BBox] as PdfCosArray);
        PdfMatrix pdfMatrix = new PdfMatrix(state.CTM);
        PdfMatrix cTM = state.CTM;
        if (state.NavigatePage.Mask.Matrix != null)
        {
          pdfMatrix.Multiply(state.NavigatePage.Mask.Matrix, false);
        }
        // Without next-gen, the box goes through SearchRegistry first with the CTM combined with
        // the mask matrix, then with pageMatrix. With next-gen the box is left as read, and
        // state.CTM holds the combined matrix only for the OrderToolbox call before being
        // restored.
        if (!nextGenEngine)
        {
          PackageStack.SearchRegistry(pdfMatrix, bbox);
          PackageStack.SearchRegistry(pageMatrix, bbox);
        }
        else
        {
          state.CTM = pdfMatrix;
        }
        target.OrderToolbox(bbox, state);
        state.CTM = cTM;
        // The mask content is drawn from a copy with no soft mask, Normal blending and both alphas
        // at 1, so the mask's own drawing is not masked, blended or faded by the state it applies
        // to.
        PdfRenderingGraphicsState pdfRenderingGraphicsState = new PdfRenderingGraphicsState(state);
        pdfRenderingGraphicsState.NavigatePage = null;
        pdfRenderingGraphicsState.BlendMode = PdfBlendMode.Normal;
        pdfRenderingGraphicsState.FillAlpha = 1.0;
        pdfRenderingGraphicsState.StrokeAlpha = 1.0;
        PdfGroupXObject transparencyGroup = state.NavigatePage.Mask.TransparencyGroup;
        // The mask's transparency group is detached while its form is drawn, so OnFormXObject
        // opens no group for it, and it is put back afterwards.
        state.NavigatePage.Mask.TransparencyGroup = null;
        OnFormXObject(state.NavigatePage.Mask.CosDictionary as PdfCosStream, pdfRenderingGraphicsState, false);
        state.NavigatePage.Mask.TransparencyGroup = transparencyGroup;
        target.HideDisk(state);
      }
      target.HideQueue(state);
    }

    /// <summary>
    /// BeginPattern and EndPattern wrap the parse of a tiling pattern's cell in OnTilingPattern.
    /// </summary>
    private void BeginPattern(GraphicPattern pattern, PdfRenderingGraphicsState state)
    {
      target.LoadDeployment(pattern, state);
    }

    private void EndPattern(GraphicPattern pattern)
    {
      target.SelectConfig(pattern);
    }

    /// <summary>
    /// Handles a pattern dictionary set as the fill or stroke pattern. Only PatternType 1, also
    /// assumed when the key is absent, is processed. Its cell content is parsed between
    /// BeginPattern and EndPattern, and the resulting GraphicPattern is stored on the state for
    /// OnStrokePath and OnFillPath to paint.
    /// </summary>
    private void OnTilingPattern(PdfCosDictionary patternDictionary, PdfRenderingGraphicsState state, bool isStroke)
    {
      if ((int)patternDictionary.GetKeyValueAsNumber(PdfNames.PatternType, 1.0) == 1)
      {
        PdfTilingPattern pdfTilingPattern = null;
        // A PaintType of 1, also assumed when the key is absent, builds a colored tiling pattern,
        // and any other value builds an uncolored one.
        int paintType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PaintType, 1.0);
        if (paintType == 1)
        {
          pdfTilingPattern = new PdfColoredTilingPattern(1.0, 1.0);
        }
        else
        {
          pdfTilingPattern = new PdfUncoloredTilingPattern(1.0, 1.0);
        }
        pdfTilingPattern.PatternContainer = new PdfFormXObject(patternDictionary as PdfCosStream);
        GraphicPattern graphicPattern = new GraphicPattern();
        // A missing XStep or YStep becomes 0, and a missing Matrix becomes the identity.
        graphicPattern.XStep = patternDictionary.GetKeyValueAsNumber(PdfNames.XStep, 0.0);
        graphicPattern.YStep = patternDictionary.GetKeyValueAsNumber(PdfNames.YStep, 0.0);
        double[] matrixValues = new double[]
        {
          1.0,
          0.0,
          0.0,
          1.0,
          0.0,
          0.0
        };
        PdfCosArray pdfCosArray = patternDictionary[PdfNames.Matrix] as PdfCosArray;
        if (pdfCosArray != null)
        {
          matrixValues = ContextAttribute.RegisterToolbox(pdfCosArray);
        }
        graphicPattern.Matrix = new PdfMatrix(matrixValues[0], matrixValues[1], matrixValues[2], matrixValues[3], matrixValues[4], matrixValues[5]);
        // The cell is parsed with a state whose CTM is the pattern matrix alone, independent of
        // the page CTM at the point of use.
        PdfRenderingGraphicsState pdfRenderingGraphicsState = new PdfRenderingGraphicsState();
        pdfRenderingGraphicsState.CTM = new PdfMatrix(graphicPattern.Matrix);
        PdfCosArray pdfCosArray2 = patternDictionary[PdfNames.BBox] as PdfCosArray;
        if (pdfCosArray2 != null)
        {
          double[] bbox = ContextAttribute.RegisterToolbox(pdfCosArray2);
          if (bbox.Length >= 4)
          {
            graphicPattern.Bbox = bbox;
            BeginPattern(graphicPattern, pdfRenderingGraphicsState);
            // The cell parser renders all layers, is not listed in activeParsers, and is given no
            // font substitution.
            PluginStack pluginStack = new PluginStack(pdfRenderingGraphicsState, resourceCache, pageIndex, errors, workBuffer, graphicPath, PdfLayerRenderTarget.AllContent, layerConfiguration, directRendering, renderThreadCount);
            pluginStack.Context = pdfTilingPattern.PatternContainer;
            pluginStack.AllocateOutline = imageDecoderContext;
            pluginStack.AddTextFile = errorHandling;
            AttachHandlers(pluginStack);
            pluginStack.ParseContent((patternDictionary as PdfCosStream).DecodedStream, true, true);
            DetachHandlers(pluginStack);
            EndPattern(graphicPattern);
          }
        }
        // The pattern is stored on the state even when BBox is missing and the cell was never
        // parsed.
        double[] color;
        PdfPatternColorSpace pdfPatternColorSpace;
        if (isStroke)
        {
          color = state.StrokeColor;
          state.StrokePattern = graphicPattern;
          pdfPatternColorSpace = (state.StrokeColorSpace as PdfPatternColorSpace);
        }
        else
        {
          color = state.FillColor;
          state.FillPattern = graphicPattern;
          pdfPatternColorSpace = (state.FillColorSpace as PdfPatternColorSpace);
        }
        // For PaintType 2 the color comes from the current color values, converted through the
        // base color space named by the second element of the pattern color-space array. Only
        // DeviceRGB, DeviceCMYK and DeviceGray are recognized; any other name leaves ArgbFill
        // unchanged.
        if (paintType == 2)
        {
          PdfColorSpace pdfColorSpace = null;
          PdfCosArray pdfCosArray3 = pdfPatternColorSpace.CosObject as PdfCosArray;
          if (pdfCosArray3 != null && pdfCosArray3.Length > 1 && pdfCosArray3[1] is PdfCosName)
          {
            string value = (pdfCosArray3[1] as PdfCosName).Value;
            if (!(value == "/DeviceRGB"))
            {
              if (!(value == "/DeviceCMYK"))
              {
                if (value == "/DeviceGray")
                {
                  pdfColorSpace = new PdfGrayColorSpace();
                }
              }
              else
              {
                pdfColorSpace = new PdfCmykColorSpace();
              }
            }
            else
            {
              pdfColorSpace = new PdfRgbColorSpace();
            }
            if (pdfColorSpace != null)
            {
              byte[] rgb = new byte[3];
              pdfColorSpace.ConvertToRgb(color, 0, rgb, 0);
              // The -16777216 term sets the top byte of ArgbFill to 0xFF, and red, green and blue
              // fill the lower three bytes. For example, rgb (255, 128, 0) gives 0xFFFF8000.
              graphicPattern.ArgbFill = -16777216 + ((int)rgb[0] << 16) + ((int)rgb[1] << 8) + (int)rgb[2];
            }
          }
        }
      }
    }

    /// <summary>
    /// Draws a text run. Fonts whose font renderer matches AssemblyList.queryHeader go to
    /// RenderType3Text. All others are turned into outline paths in graphicPath and then painted or
    /// clipped according to the text rendering mode.
    /// </summary>
    private void OnText(PdfRenderingGraphicsState state)
    {
      if (state.PrintActivator.DisposeCommand.ToggleControl.ViewToolbar == AssemblyList.queryHeader)
      {
        RenderType3Text(state);
      }
      else
      {
        PdfMatrix pdfMatrix = null;
        graphicPath.UnregisterMenu();
        int pointsCount = 0;
        // Each glyph's matrix is the FormatTemplate matrix with its translation replaced by the
        // glyph's X and Y. Every subpath of the glyph's vector outline is appended at that point,
        // and ToggleControl gets the matrix together with the point count recorded before the
        // subpath was added. Glyphs without a VectorGlyph add nothing.
        for (int i = 0; i < state.DisableClient.Count; i++)
        {
          pdfMatrix = new PdfMatrix(state.FormatTemplate);
          pdfMatrix.TX = state.DisableClient[i].X;
          pdfMatrix.TY = state.DisableClient[i].Y;
          if (state.DisableClient[i].VectorGlyph != null)
          {
            for (int j = 0; j < state.DisableClient[i].VectorGlyph.RegisterToolbox.Count; j++)
            {
              graphicPath.AddEditor(pdfMatrix.TX, pdfMatrix.TY);
              pointsCount = graphicPath.PointsCount;
              graphicPath.EditClient(state.DisableClient[i].VectorGlyph.RegisterToolbox[j]);
              graphicPath.ToggleControl(pdfMatrix, pointsCount);
              graphicPath.JoinIcon();
            }
          }
        }
        graphicPath.SplitTemplate();
        // A clip collected by earlier AddToClip runs is applied and cleared before any other mode
        // paints.
        if (state.TextRenderingMode != PdfTextRenderingMode.AddToClip)
        {
          if (state.SplitStub != null)
          {
            OnClipPath(state.SplitStub, state, PdfFillMode.Clip, false);
            state.SplitStub = null;
          }
        }
        // Fills pass PdfFillMode.Clip as their fill mode. Rendering modes not listed here draw
        // nothing.
        switch (state.TextRenderingMode)
        {
          case PdfTextRenderingMode.Fill:
            OnFillPath(graphicPath, state, PdfFillMode.Clip, true);
            break;
          case PdfTextRenderingMode.Stroke:
            OnStrokePath(graphicPath, state, true);
            break;
          case PdfTextRenderingMode.FillStroke:
            OnFillPath(graphicPath, state, PdfFillMode.Clip, true);
            OnStrokePath(graphicPath, state, true);
            break;
          case PdfTextRenderingMode.AddToClip:
            // AddToClip only collects the outline. It is appended to the pending SplitStub, or
            // becomes a new path built from graphicPath, because graphicPath is refilled by the
            // next run.
            if (state.SplitStub != null)
            {
              state.SplitStub.EditClient(graphicPath);
              return;
            }
            state.SplitStub = new ExtensibleGraphicPath(graphicPath);
            return;
          case PdfTextRenderingMode.FillClip:
            OnFillPath(graphicPath, state, PdfFillMode.Clip, true);
            OnClipPath(graphicPath, state, PdfFillMode.Clip, true);
            return;
          case PdfTextRenderingMode.StrokeClip:
            OnStrokePath(graphicPath, state, true);
            OnClipPath(graphicPath, state, PdfFillMode.Clip, true);
            return;
          case PdfTextRenderingMode.FillStrokeClip:
            OnFillPath(graphicPath, state, PdfFillMode.Clip, true);
            OnStrokePath(graphicPath, state, true);
            OnClipPath(graphicPath, state, PdfFillMode.Clip, true);
            return;
        }
      }
    }

    /// <summary>
    /// Draws text whose glyphs are content streams. Each glyph stream is wrapped in a new
    /// PdfCosStream with a BBox, the font matrix and resources, and is drawn through OnFormXObject
    /// with the glyph flag set.
    /// </summary>
    private void RenderType3Text(PdfRenderingGraphicsState state)
    {
      PdfMatrix pdfMatrix = null;
      ComponentTable fontRenderer = state.PrintActivator.DisposeCommand.ToggleControl as ComponentTable;
      // A font without Resources borrows the page's Resources, which writes into the font
      // dictionary itself.
      if (state.FontDictionary[PdfNames.Resources] == null)
      {
        state.FontDictionary[PdfNames.Resources] = page.CosDictionary[PdfNames.Resources];
      }
      // The child state strokes with the fill color and fill color space, so stroked glyph shapes
      // take the text's fill color.
      PdfRenderingGraphicsState pdfRenderingGraphicsState = new PdfRenderingGraphicsState(state);
      pdfRenderingGraphicsState.StrokeColor = state.FillColor;
      pdfRenderingGraphicsState.StrokeColorSpace = state.FillColorSpace;
      double[] glyphMetrics = new double[3];
      for (int i = 0; i < pdfRenderingGraphicsState.DisableClient.Count; i++)
      {
        pdfMatrix = new PdfMatrix(pdfRenderingGraphicsState.FormatTemplate);
        pdfMatrix.TX = pdfRenderingGraphicsState.DisableClient[i].X;
        pdfMatrix.TY = pdfRenderingGraphicsState.DisableClient[i].Y;
        // The CTM is reset from state.CTM for every glyph before the glyph matrix is applied, so
        // glyph offsets do not accumulate across the run.
        pdfRenderingGraphicsState.CTM.UpdateFrom(state.CTM);
        pdfRenderingGraphicsState.CTM.Multiply(pdfMatrix);
        PdfMatrix fontMatrix = fontRenderer.SearchXmlFile;
        PdfStream pdfStream = fontRenderer.OpenNetwork(pdfRenderingGraphicsState.DisableClient[i].GlyphIndex);
        if (pdfStream != null)
        {
          pdfRenderingGraphicsState.PrintActivator.UpdateVector(pdfRenderingGraphicsState.DisableClient[i].GlyphIndex, glyphMetrics);
          // A zero third metric becomes 10. The BBox extends that metric times 10 on each side of
          // the origin, so a metric of 0 yields [-100 -100 100 100].
          if (glyphMetrics[2] == 0.0)
          {
            glyphMetrics[2] = 10.0;
          }
          pdfStream.Position = 0L;
          // The glyph bytes are read from position 0 into a new array, which becomes the stream of
          // the synthesized form.
          byte[] glyphData = new byte[pdfStream.Length];
          pdfStream.Read(glyphData, 0, glyphData.Length);
          PdfCosStream pdfCosStream = new PdfCosStream();
          pdfCosStream.Stream = glyphData;
          PdfCosArray pdfCosArray = new PdfCosArray();
          pdfCosArray.Add(new PdfCosNumber(-glyphMetrics[2] * 10.0));
          pdfCosArray.Add(new PdfCosNumber(-glyphMetrics[2] * 10.0));
          pdfCosArray.Add(new PdfCosNumber(glyphMetrics[2] * 10.0));
          pdfCosArray.Add(new PdfCosNumber(glyphMetrics[2] * 10.0));
          pdfCosStream[PdfNames.BBox] = pdfCosArray;
          PdfCosArray pdfCosArray2 = new PdfCosArray();
          pdfCosArray2.Add(new PdfCosNumber(fontMatrix.M11));
          pdfCosArray2.Add(new PdfCosNumber(fontMatrix.M12));
          pdfCosArray2.Add(new PdfCosNumber(fontMatrix.M21));
          pdfCosArray2.Add(new PdfCosNumber(fontMatrix.M22));
          pdfCosArray2.Add(new PdfCosNumber(fontMatrix.TX));
          pdfCosArray2.Add(new PdfCosNumber(fontMatrix.TY));
          pdfCosStream[PdfNames.Matrix] = pdfCosArray2;
          pdfCosStream[PdfNames.Resources] = pdfRenderingGraphicsState.FontDictionary[PdfNames.Resources];
          OnFormXObject(pdfCosStream, pdfRenderingGraphicsState, true);
        }
      }
    }

    /// <summary>
    /// Only a copy of bbox goes through SearchRegistry with pageMatrix, so target.CheckCommand
    /// receives the box both as given and as processed.
    /// </summary>
    private void BeginTransparencyGroup(double[] bbox, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
    {
      double[] pageBox = new double[bbox.Length];
      Array.Copy(bbox, pageBox, bbox.Length);
      PackageStack.SearchRegistry(pageMatrix, pageBox);
      target.CheckCommand(bbox, pageBox, state, group);
    }

    /// <summary>
    /// Closes the group opened by BeginTransparencyGroup. OnFormXObject calls this after restoring
    /// state.
    /// </summary>
    private void EndTransparencyGroup(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
    {
      target.ClearCommand(state, group);
    }
	}
}
