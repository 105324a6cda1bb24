/*
 * Splits page rendering across threads. One background thread runs the page parse and then always
 * posts a ParseComplete command. Commands given to the tiling renderer are enqueued to a worker
 * per tile; each worker has its own tile renderer, a cloned graphic renderer, a command queue and
 * a thread. Parse and tile threads report completion through ManualResetEventSlim objects and keep
 * failures as PdfRenderingError values instead of throwing. A queue-based pool recycles command
 * objects, and integer 0..255 colour arithmetic, constants, empty drawing hooks and a rectangle
 * path complete the file.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace MivaFen.Render.Mono
{
	/// <summary>
	/// Tiling renderer that owns one TemplateOptions worker per tile and forwards start, command,
	/// post-process and error calls to all of them; _tilePipeline is both the tile count and the
	/// worker-thread count.
	/// </summary>
	class LineEventArgs : MivaFen.Rendering.PdfTileRenderer
	{
		int _tileSize;
		int _tilePipeline;
		/// <summary>
		/// Built only in UpdateTreeNode, so LoadPath, RemoveFunction, ListOutline and
		/// ExtractTemplate need that call first or they reach a null array.
		/// </summary>
		TemplateOptions[] _tiles;
		/// <summary>
		/// Shared with the caller; tile i uses slot i + 1 and slot 0 is never written here, so the
		/// array must hold at least _tilePipeline + 1 entries.
		/// </summary>
		ManualResetEventSlim[] _renderCompleteEvents;

		internal LineEventArgs(int tileSize, int tilePipeline, MivaFen.Rendering.Core.IGraphicRenderer graphicRenderer, ManualResetEventSlim[] renderCompleteEvents) :
			base(0, tilePipeline)
		{
			_tileSize = tileSize;
			_tilePipeline = tilePipeline;
			// May be null; UpdateTreeNode then creates a Directory renderer from the settings.
			this.graphicRenderer = graphicRenderer;
			_renderCompleteEvents = renderCompleteEvents;
		}

		internal override void UpdateTreeNode(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface renderingSurface, Rendering.Core.BoundingBox boundingBox,
			Rendering.Core.BoundingBox bounds, Graphics.PdfStandardRectangle cropBox, Rendering.PdfRendererSettings renderingSettings, int pdfFileVersion, double scale)
		{
			if (graphicRenderer == null)
			{
				graphicRenderer = new Directory(_tilePipeline, renderingSettings);
			}

			// Moves the box to the origin but keeps its size: X1=10, Y1=20, X2=110, Y2=220 becomes
			// 0, 0, 100, 200. X2 and Y2 must change before X1 and Y1 are zeroed, because they read
			// the old origin.
			boundingBox.X2 = boundingBox.X2 - boundingBox.X1;
			boundingBox.Y2 = boundingBox.Y2 - boundingBox.Y1;
			boundingBox.X1 = 0;
			boundingBox.Y1 = 0;

			renderingSurface.Bounds = boundingBox;

			Rendering.Core.BoundingBox[] tiles;
			// With one tile the whole box is used as is and Split is not called.
			if (_tilePipeline > 1)
				tiles = boundingBox.Split(_tilePipeline);
			else
				tiles = new Rendering.Core.BoundingBox[] { boundingBox };

			_tiles = new TemplateOptions[_tilePipeline];
			for (int i = 0; i < _tilePipeline; i++)
			{
				Rendering.PdfTileRenderer tile = new Rendering.PdfTileRenderer(i, _tilePipeline, renderingSettings.EnableRenderingCache);
				// Every tile gets a clone, so the tiles do not share one renderer object.
				tile.GraphicRenderer = graphicRenderer.Clone();
				// The tile is given both the full page box and its own tile bounds.
				tile.UpdateTreeNode(renderingSurface, boundingBox, tiles[i], cropBox, renderingSettings, pdfFileVersion, scale);
				// A fresh unsignalled event per tile; the worker sets it when its loop ends.
				_renderCompleteEvents[i + 1] = new ManualResetEventSlim(false);
				_tiles[i] = new TemplateOptions(tile, _tileSize, renderingSettings, _renderCompleteEvents[i + 1]);
				// Fixed text plus the tile index, so the worker threads have distinct names.
				_tiles[i].UpdateTreeNode = AssistantSet.EditComponent(28913) + i.ToString();
				// The worker starts inside the loop, so earlier tiles already poll their queues
				// while later ones are still being set up.
				_tiles[i].LoadPath();
			}
		}

		/// <summary>
		/// Runs LoadPath on each inner tile renderer; the worker threads themselves were started in
		/// UpdateTreeNode.
		/// </summary>
		internal override void LoadPath()
		{
			for (int i = 0; i < _tilePipeline; i++)
			{
				_tiles[i].FindContext.LoadPath();
			}
		}

		/// <summary>
		/// Post-processes every tile's graphic renderer in turn on the calling thread, not on the
		/// workers.
		/// </summary>
		internal void RemoveFunction()
		{
			for (int i = 0; i < _tilePipeline; i++)
			{
				_tiles[i].FindContext.GraphicRenderer.PostProcessRenderingSurface();
			}
		}

		internal override void ListOutline(Rendering.Core.PdfRenderNode renderNode, Rendering.PdfRendererSettings renderingSettings)
		{
			for (int i = 0; i < _tilePipeline; i++)
			{
				// The same node object is cast and enqueued to every tile, so every worker sees
				// every command, including the ParseComplete that ends its loop; a node that is
				// not a SelectionScope throws InvalidCastException.
				_tiles[i].ListOutline((SelectionScope)renderNode);
			}
		}

		/// <summary>
		/// Gathers the errors of failed tiles; an empty list means no tile recorded one. Workers
		/// write their error on their own threads, so the result is final only after their events
		/// are set.
		/// </summary>
		internal List<Rendering.PdfRenderingError> ExtractTemplate()
		{
			List<Rendering.PdfRenderingError> loadStatus = new List<Rendering.PdfRenderingError>();
			for (int i = 0; i < _tiles.Length; i++)
			{
				if (_tiles[i].EnablePath != null)
				{
					loadStatus.Add(_tiles[i].EnablePath);
				}
			}
			return loadStatus;
		}
	}

	/// <summary>
	/// Runs the page parse on a background thread and reports through an error field and a
	/// completion event.
	/// </summary>
	class SymbolToken
	{
		Thread _renderThread;
		SymbolEventArgs _pdfPage;
		AspectService _mainSurface;
		double _scale;
		Dictionary<string, string> _uriMap;
		Rendering.PdfRendererSettings _renderingSettings;
		ManualResetEventSlim _renderCompleteEvent;
		Rendering.PdfRenderingError _loadStatus;

		internal SymbolToken(SymbolEventArgs pdfPage, AspectService mainSurface, double scale, Rendering.PdfRendererSettings renderingSettings,
			Dictionary<string, string> uriMap, ManualResetEventSlim renderCompleteEvent)
		{
			// Created here but started only by LoadPath; IsBackground lets the process exit
			// without waiting for it.
			_renderThread = new Thread(UpdateTreeNode);
			_renderThread.Name = AssistantSet.EditComponent(28932);
			_renderThread.IsBackground = true;
			_pdfPage = pdfPage;
			_mainSurface = mainSurface;
			_scale = scale;
			_renderingSettings = renderingSettings;
			_uriMap = uriMap;
			_renderCompleteEvent = renderCompleteEvent;
		}

		/// <summary>
		/// Null unless the parse threw.
		/// </summary>
		internal Rendering.PdfRenderingError EnablePath { get { return _loadStatus; } }

		void UpdateTreeNode()
		{
			try
			{
				// Converts the scale from 72 units per inch to device dpi: scale 1.5 at DpiX 96
				// gives 1.5 * 96 / 72 = 2.
				_pdfPage.ReduceEditor(_mainSurface.FormatAssembly, _mainSurface, _scale * _renderingSettings.DpiX / 72, _scale * _renderingSettings.DpiY / 72, _renderingSettings, _uriMap);
			}
			catch (Core.Exceptions.PdfException e)
			{
				// A PdfException becomes a generic error and any other exception an unhandled one;
				// neither leaves the thread.
				_loadStatus = new Rendering.PdfRenderingError(_pdfPage.OpenXmlFile, Rendering.PdfRenderingErrorType.GenericError, e.Message);
			}
			catch (Exception e)
			{
				_loadStatus = new Rendering.PdfRenderingError(_pdfPage.OpenXmlFile, Rendering.PdfRenderingErrorType.UnhandledException, e.Message);
			}

			// Posted whether or not the parse failed, so anything waiting for ParseComplete still
			// finishes.
			SelectionScope ri = new SelectionScope(Rendering.Core.PdfRenderCommand.ParseComplete, null, 999);
			_mainSurface.FormatAssembly.ListOutline(ri, _renderingSettings);

			// Set last, after the error field and ParseComplete, so a waiter that wakes sees the
			// final status.
			_renderCompleteEvent.Set();
		}

		/// <summary>
		/// Thread.Start throws on a second call, so this can run once per instance.
		/// </summary>
		internal void LoadPath()
		{
			_renderThread.Start();
		}
	}

	/// <summary>
	/// Pool of reusable SelectionScope commands in a ConcurrentQueue, so objects can be taken and
	/// returned from different threads.
	/// </summary>
	class ImageList
	{
		int _maxCommands;
		ConcurrentQueue<SelectionScope> _pool;

		internal ImageList(int maxCommands)
		{
			_pool = new ConcurrentQueue<SelectionScope>();
			_maxCommands = maxCommands;
			// Seeds the pool with one object that already has a matrix and a stroke context.
			SelectionScope ri = new SelectionScope(Rendering.Core.PdfRenderCommand.None, this, maxCommands);
			ri.CTM = new Graphics.PdfMatrix();

			ri.StrokeCtx = new Rendering.Core.StrokeContext();

			_pool.Enqueue(ri);
		}

		internal SelectionScope ClearPlugin(Rendering.Core.PdfRenderCommand renderCommand)
		{
			SelectionScope ri;
			// A reused object keeps its old CTM and stroke context; only ClearPlugin and Command
			// are reset. An empty pool yields a new object with a fresh PdfMatrix and no stroke
			// context.
			if (_pool.TryDequeue(out ri))
			{
				ri.ClearPlugin = _maxCommands;
			}
			else
			{
				ri = new SelectionScope(renderCommand, this, _maxCommands);
				ri.CTM = new Graphics.PdfMatrix();
			}

			ri.Command = renderCommand;
			// Only the three stroking commands get a stroke context, made on demand; for other
			// commands StrokeCtx stays as it was, null on new objects.
			switch (renderCommand)
			{
				case Rendering.Core.PdfRenderCommand.StrokePath:
				case Rendering.Core.PdfRenderCommand.FillAndStrokePath:
				case Rendering.Core.PdfRenderCommand.ClipStrokePath:
					{
						if (ri.StrokeCtx == null)
						{
							ri.StrokeCtx = new Rendering.Core.StrokeContext();
						}
						break;
					}
			}

			return ri;
		}

		/// <summary>
		/// Puts the object back for a later ClearPlugin; the pool has no size limit.
		/// </summary>
		internal void OpenPackage(SelectionScope renderer)
		{
			_pool.Enqueue(renderer);
		}
	}

	/// <summary>
	/// Tile worker: its thread drains a private command queue and draws each command with its tile
	/// renderer until ParseComplete arrives.
	/// </summary>
	class TemplateOptions
	{
		int _tileSize;
		Rendering.PdfTileRenderer _tile;
		Rendering.PdfRendererSettings _renderingSettings;
		Thread _renderThread;
		ConcurrentQueue<SelectionScope> _renderCommands;
		ManualResetEventSlim _renderCompleteEvent;
		Rendering.PdfRenderingError _loadStatus;

		internal TemplateOptions(Rendering.PdfTileRenderer tile, int tileSize, Rendering.PdfRendererSettings renderingSettings, ManualResetEventSlim renderCompleteEvent)
		{
			_tile = tile;
			_tileSize = tileSize;
			_renderingSettings = renderingSettings;
			_renderThread = new Thread(RemoveFunction);
			_renderThread.IsBackground = true;
			_renderCommands = new ConcurrentQueue<SelectionScope>();
			_renderCompleteEvent = renderCompleteEvent;
			_loadStatus = null;
		}

		internal Rendering.PdfTileRenderer FindContext { get { return _tile; } }

		internal Rendering.PdfRenderingError EnablePath { get { return _loadStatus; } }

		internal string UpdateTreeNode { get { return _renderThread.Name; } set { _renderThread.Name = value; } }

		internal void LoadPath()
		{
			_renderThread.Start();
		}

		/// <summary>
		/// ConcurrentQueue lets this enqueue run at the same time as the worker's TryDequeue.
		/// </summary>
		internal void ListOutline(SelectionScope renderingData)
		{
			_renderCommands.Enqueue(renderingData);
		}

		internal void RemoveFunction()
		{
			// Polls without waiting or sleeping, so the thread keeps spinning on an empty queue
			// and leaves only on ParseComplete or an exception.
			while (true)
			{
				SelectionScope ri;
				if (_renderCommands.TryDequeue(out ri))
				{
					// ParseComplete ends the loop before drawing and is not passed to OpenPackage.
					if (ri.Command == Rendering.Core.PdfRenderCommand.ParseComplete)
						break;

					try
					{
						_tile.ListOutline(ri, _renderingSettings);
					}
					catch (Exception e)
					{
						// The first exception is stored with the managed thread id and the full
						// exception text, and the loop stops; commands still queued stay undrawn
						// and this one skips OpenPackage.
						_loadStatus = new Rendering.PdfRenderingError(_tileSize, Rendering.PdfRenderingErrorType.UnhandledException, string.Format(AssistantSet.EditComponent(28945), Thread.CurrentThread.ManagedThreadId) + e.ToString());
						break;
					}
					ri.OpenPackage();
				}
			}

			// Reached after a normal end and after a failure, so a waiter is released either way.
			_renderCompleteEvent.Set();
		}
	}

	/// <summary>
	/// Integer colour arithmetic on 8-bit channel values, using 256 or 255 as the fixed-point one.
	/// </summary>
	class BookmarkQueue
	{
		internal static int SortPane(int duration)
		{
			// Stretches 0..255 to 0..256 for use as a >> 8 weight: 255 becomes 256 while 127 stays
			// 127.
			return duration + (duration >> 7);
		}

		internal static int EditComponent(int d0, int pcoeff)
		{
			// Truncated d0 * pcoeff / 256: 200 * 128 >> 8 = 100.
			return (d0 * pcoeff) >> 8;
		}

		internal static int ClearPlugin(int d0, int pcoeff, int d1, int qcoeff)
		{
			return ((d0 * pcoeff) >> 8) + ((d1 * qcoeff) >> 8);
		}

		internal static int OpenPackage(int duration0, int pcoeff, int duration1, int qcoeff)
		{
			// Blends two packed ARGB ints channel by channel; each channel is shifted out, masked,
			// weighted, summed and cast to Byte, which keeps only the low 8 bits if the sum passes
			// 255.
			Byte a = (Byte)(((((duration0 >> 24) & 255) * pcoeff) >> 8) + ((((duration1 >> 24) & 255) * qcoeff) >> 8));
			Byte r = (Byte)(((((duration0 >> 16) & 255) * pcoeff) >> 8) + ((((duration1 >> 16) & 255) * qcoeff) >> 8));
			Byte g = (Byte)(((((duration0 >> 8) & 255) * pcoeff) >> 8) + ((((duration1 >> 8) & 255) * qcoeff) >> 8));
			Byte b = (Byte)((((duration0 & 255) * pcoeff) >> 8) + (((duration1 & 255) * qcoeff) >> 8));

			// Alpha above 127 sets the sign bit, so the packed result can be negative.
			return (a << 24) | (r << 16) | (g << 8) | b;
		}

		internal static int FormatActivity(int duration0, int pcoeff, int duration1, int qcoeff)
		{
			// Same computation as OpenPackage.
			Byte a = (Byte)(((((duration0 >> 24) & 255) * pcoeff) >> 8) + ((((duration1 >> 24) & 255) * qcoeff) >> 8));
			Byte r = (Byte)(((((duration0 >> 16) & 255) * pcoeff) >> 8) + ((((duration1 >> 16) & 255) * qcoeff) >> 8));
			Byte g = (Byte)(((((duration0 >> 8) & 255) * pcoeff) >> 8) + ((((duration1 >> 8) & 255) * qcoeff) >> 8));
			Byte b = (Byte)((((duration0 & 255) * pcoeff) >> 8) + (((duration1 & 255) * qcoeff) >> 8));

			return (a << 24) | (r << 16) | (g << 8) | b;
		}

		internal static int SearchTemplate(int next, int components, int stable)
		{
			// Moves from components toward next by stable/256: components 100, next 200, stable
			// 128 gives (12800 + 25600) >> 8 = 150.
			return ((next - components) * stable + (components << 8)) >> 8;
		}

		internal static int ClearBitmap(int d0, int pcoeff)
		{
			// Rounded d0 * pcoeff / 255 without division: 128 * 255 gives m = 32768, then (32768 +
			// 128) >> 8 = 128; 255 * 255 gives 255.
			int m = (d0 * pcoeff) + 128;
			return (m + (m >> 8)) >> 8;
		}

		internal static int FindContext(int d0, int pcoeff)
		{
			// Sum minus rounded product: 128 and 128 give 256 - 64 = 192.
			return d0 + pcoeff - ClearBitmap(d0, pcoeff);
		}

		/// <summary>
		/// The coefficient is doubled. Up to 127 it uses the product path; from 128 the doubled
		/// value less 255 (1..255) goes through the a + b - product path.
		/// </summary>
		internal static int EnablePath(int d0, int pcoeff)
		{
			int v = pcoeff << 1;
			// pcoeff 100 gives ClearBitmap(d0, 200); pcoeff 200 gives FindContext(d0, 145).
			if (pcoeff <= 127)
				return ClearBitmap(d0, v);
			return FindContext(d0, v - 255);
		}

		internal static int UpdateTreeNode(int pcoeff0, int pcoeff1)
		{
			// With pcoeff1 inverted the result is rounded 255 * pcoeff0 / pcoeff1, capped at 255:
			// (50, 155) turns 155 into 100 and gives 25600 / 200 = 128.
			pcoeff1 = 255 - pcoeff1;
			if (pcoeff0 == 0)
				return 0;
			if (pcoeff0 >= pcoeff1)
				return 255;
			return (510 * pcoeff0 + pcoeff1) / (pcoeff1 << 1);
		}

		internal static int LoadPath(int pcoeff0, int pcoeff1)
		{
			// Inverts pcoeff0 and returns 255 minus rounded 255 * pcoeff0 / pcoeff1, floored at 0:
			// (200, 110) gives 55, then 255 - 28160 / 220 = 127.
			pcoeff0 = 255 - pcoeff0;
			if (pcoeff0 == 0)
				return 255;
			if (pcoeff0 >= pcoeff1)
				return 0;
			return 255 - (510 * pcoeff0 + pcoeff1) / (pcoeff1 << 1);
		}

		internal static int ListOutline(int lerp, int vanishing)
		{
			// Below 128 the result drops by a product term: lerp 128, vanishing 0 gives 128 - 64 =
			// 64. From 128 it moves toward v2, a cubic for lerp under 64 (the inner value is then
			// negative) and sqrt(255 * lerp) above: lerp 100, vanishing 255 gives 159.
			if (vanishing < 128)
			{
				return lerp - ClearBitmap(ClearBitmap(255 - (vanishing << 1), lerp), 255 - lerp);
			}
			else
			{
				int v2;
				if (lerp < 64)
				{
					v2 = ClearBitmap(ClearBitmap((lerp << 4) - 12 * 255, lerp) + 4 * 255, lerp);
				}
				else
				{
					v2 = (int)(Math.Sqrt(255d * lerp));
				}
				return lerp + ClearBitmap((vanishing << 1) - 255, v2 - lerp);
			}
		}

		internal static void RemoveFunction(int pcoeff0, int pcoeff1, int pcoeff2, int qcoeff0, int qcoeff1, int qcoeff2, out int _pcoeff0, out int _pcoeff1, out int _pcoeff2)
		{
			// Swapped arguments: the q colour is shifted to the luminance of p.
			IncreaseCommand(qcoeff0, qcoeff1, qcoeff2, pcoeff0, pcoeff1, pcoeff2, out _pcoeff0, out _pcoeff1, out _pcoeff2);
		}

		internal static void ExtractTemplate(int pcoeff0, int pcoeff1, int pcoeff2, int qcoeff0, int qcoeff1, int qcoeff2, out int _pcoeff0, out int _pcoeff1, out int _pcoeff2)
		{
			int t0, t1, t2;
			// Takes the q colour at p's luminance, then rescales its spread to that of p.
			IncreaseCommand(qcoeff0, qcoeff1, qcoeff2, pcoeff0, pcoeff1, pcoeff2, out t0, out t1, out t2);
			ToggleAspect(t0, t1, t2, pcoeff0, pcoeff1, pcoeff2, out _pcoeff0, out _pcoeff1, out _pcoeff2);
		}

		internal static void IncreaseCommand(int pcoeff0, int pcoeff1, int pcoeff2, int qcoeff0, int qcoeff1, int qcoeff2, out int _pcoeff0, out int _pcoeff1, out int _pcoeff2)
		{
			// The weights 77, 151 and 28 sum to 256, so y is the rounded luminance difference of q
			// over p, added to every p channel. p (255,0,0), q (200,200,200): y = 123, n =
			// (378,123,123).
			int y = ((qcoeff0 - pcoeff0) * 77 + (qcoeff1 - pcoeff1) * 151 + (qcoeff2 - pcoeff2) * 28 + 128) >> 8;

			int n0 = pcoeff0 + y;
			int n1 = pcoeff1 + y;
			int n2 = pcoeff2 + y;

			int vrgb = n0 | n1 | n2;
			// For values from -256 to 511, bit 8 is set exactly when a channel lies outside
			// 0..255.
			if ((vrgb & 256) != 0)
			{
				int l = (qcoeff0 * 77 + qcoeff1 * 151 + qcoeff2 * 28 + 128) >> 8;

				int sf;
				// Scales the channels toward luminance l in 16.16 fixed point so the extreme
				// channel lands on 255 or 0: the example gets sf = 20249 and ends as
				// (255,176,176).
				if (y > 0)
				{
					int mx = Math.Max(n0, Math.Max(n1, n2));
					sf = ((255 - l) << 16) / (mx - l);
				}
				else
				{
					int mn = Math.Min(n0, Math.Min(n1, n2));
					sf = (l << 16) / (l - mn);
				}

				n0 = l + (((n0 - l) * sf + (1 << 15)) >> 16);
				n1 = l + (((n1 - l) * sf + (1 << 15)) >> 16);
				n2 = l + (((n2 - l) * sf + (1 << 15)) >> 16);
			}
			_pcoeff0 = n0;
			_pcoeff1 = n1;
			_pcoeff2 = n2;
		}

		internal static void ToggleAspect(int pcoeff0, int pcoeff1, int pcoeff2, int qcoeff0, int qcoeff1, int qcoeff2, out int _pcoeff0, out int _pcoeff1, out int _pcoeff2)
		{
			int mn = Math.Min(pcoeff0, Math.Min(pcoeff1, pcoeff2));
			int mx = Math.Max(pcoeff0, Math.Max(pcoeff1, pcoeff2));
			// A grey input has no spread to scale, so all three outputs take the middle channel.
			if (mn == mx)
			{
				_pcoeff0 = pcoeff1;
				_pcoeff1 = pcoeff1;
				_pcoeff2 = pcoeff1;
				return;
			}

			int vmn0 = Math.Min(qcoeff0, Math.Min(qcoeff1, qcoeff2));
			int mx0 = Math.Max(qcoeff0, Math.Max(qcoeff1, qcoeff2));
			// Ratio of q's max-min spread to p's in 16.16: p (100,150,200) with q spread 50 gives
			// sf = 32768, l = 140 and (120,145,170).
			int sf = ((mx0 - vmn0) << 16) / (mx - mn);

			int l = (pcoeff0 * 77 + pcoeff1 * 151 + pcoeff2 * 28 + 128) >> 8;

			int x0 = l + (((pcoeff0 - l) * sf + (1 << 15)) >> 16);
			int x1 = l + (((pcoeff1 - l) * sf + (1 << 15)) >> 16);
			int x2 = l + (((pcoeff2 - l) * sf + (1 << 15)) >> 16);

			int vrgb = x0 | x1 | x2;
			// Out-of-range channels are pulled back toward l by the smaller of the two factors
			// that keep the lowest channel at or above 0 and the highest at or below 255.
			if ((vrgb & 256) != 0)
			{
				int vmn = Math.Min(x0, Math.Min(x1, x2));
				int mxn = Math.Max(x0, Math.Max(x1, x2));

				int sf1;
				if (vmn < 0)
					sf1 = (l << 16) / (l - vmn);
				else
					sf1 = 1 << 16;

				int sf2;
				if (mxn > 255)
					sf2 = ((255 - l) << 16) / (mxn - l);
				else
					sf2 = 1 << 16;

				sf = Math.Min(sf1, sf2);

				x0 = l + (((x0 - l) * sf + (1 << 15)) >> 16);
				x1 = l + (((x1 - l) * sf + (1 << 15)) >> 16);
				x2 = l + (((x2 - l) * sf + (1 << 15)) >> 16);
			}
			_pcoeff0 = x0;
			_pcoeff1 = x1;
			_pcoeff2 = x2;
		}
	}

	/// <summary>
	/// Shared constants: filterList equals the double machine epsilon 2^-52, rootVersion is pi as a
	/// float, activeUserData and generatorHandle are minus and plus 2^20, nextFont is pathID - 1
	/// and nextQuery is handlerInstance - 1.
	/// </summary>
	class DeploymentDesigner
	{
		internal const int activeUserData = -1048576;
		internal const int generatorHandle = 1048576;
		internal const double filterList = 2.220446049250313e-16;
		internal const double optionsToken = 1.4142135623730951; // SQRT_2
		internal const int uriMap = 32;
		internal const float rootVersion = 3.1415927f;
		internal const int syncObjectCount = 17;
		internal const int lineCollection = 15;
		internal const int lastVariable = 256;
		internal const int syncObjectSet = 8;
		internal const int handlerInstance = 256;
		internal const int nextQuery = 255;
		internal const int handlerSet = 12;
		internal const int pathID = 4096;
		internal const int nextFont = 4095;
	}

	/// <summary>
	/// Base type whose drawing hooks are empty virtual methods, so a subclass overrides only those
	/// it needs; EditorBrowsable(Never) hides them from code completion.
	/// </summary>
	class DiskLoader
	{
		protected Rendering.Core.PdfRenderNode optionsToken;
		protected Rendering.Core.PdfRenderNode uriMap;

		internal DiskLoader()
		{
			optionsToken = new Rendering.Core.PdfRenderNode(Rendering.Core.PdfRenderCommand.None);
			optionsToken.CTM = new Graphics.PdfMatrix();
			// Both fields start as the same node; the ClearAssistant setter replaces only
			// optionsToken, so ReplaceTextFile keeps returning the first node.
			uriMap = optionsToken;
		}

		internal Rendering.Core.PdfRenderNode ClearAssistant { get { return optionsToken; } set { optionsToken = value; } }
		internal Rendering.Core.PdfRenderNode ReplaceTextFile { get { return uriMap; } }

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void ClearBitmap(Rendering.PdfRenderingGraphicsState state)
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void FindContext(Rendering.PdfRenderingGraphicsState state)
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void EnablePath(Rendering.PdfRenderingGraphicsState state)
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void UpdateTreeNode(Rendering.Core.ExtensibleGraphicPath path, Rendering.PdfRenderingGraphicsState state, bool stroke)
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void LoadPath(Rendering.Core.ExtensibleGraphicPath path, Rendering.PdfRenderingGraphicsState state, Graphics.PdfFillMode mode, bool isStroked)
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void SortDomain(Rendering.Core.ExtensibleGraphicPath path, Rendering.PdfRenderingGraphicsState state, Graphics.PdfFillMode mode, bool isStroked)
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void ListOutline(Rendering.Core.ExtensibleGraphicPath path, Rendering.PdfRenderingGraphicsState state, Graphics.PdfFillMode mode, bool forStroking)
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void RemoveFunction(Rendering.Core.ExtensibleGraphicPath path, Rendering.PdfRenderingGraphicsState state)
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void ConnectAddin()
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void ExtractTemplate(Rendering.Core.GraphicShading shading, Rendering.PdfRenderingGraphicsState state, bool doShading, bool stroke)
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void IncreaseCommand(Rendering.Core.GraphicImage image, Rendering.PdfRenderingGraphicsState state)
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void ToggleAspect(Rendering.Core.GraphicImage image, Rendering.PdfRenderingGraphicsState state)
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void ReduceAssistant(Rendering.Core.GraphicPattern pattern, Rendering.PdfRenderingGraphicsState state)
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void DisconnectDomain(Rendering.Core.GraphicPattern pattern)
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void OpenXmlFile(Rendering.Core.ExtensibleGraphicPath clippingPath, Rendering.PdfRenderingGraphicsState state, Graphics.PdfMatrix gridCTM, bool isStroked)
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void ReduceEditor(double[] backdrop, Rendering.PdfRenderingGraphicsState state)
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void OpenIcon(Rendering.PdfRenderingGraphicsState state)
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void FreeStore(Rendering.PdfRenderingGraphicsState state)
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void LoadConnection(double[] group, Rendering.PdfRenderingGraphicsState state)
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void DisableStream(Rendering.PdfRenderingGraphicsState state)
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void EditXmlFile(double[] backdrop, double[] alphaMask, Rendering.PdfRenderingGraphicsState state, Graphics.PdfTransparencyGroup group)
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void HideSymbol(Rendering.PdfRenderingGraphicsState state, Graphics.PdfTransparencyGroup group)
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void ExitEditor()
		{
		}
	}

	/// <summary>
	/// Closed rectangle path built from rect = [x1, y1, x2, y2].
	/// </summary>
	class AssistantSite : Rendering.Core.ExtensibleGraphicPath
	{
		internal AssistantSite(double[] rect) :
			base(8)
		{
			// Corners go (x1,y1), (x2,y1), (x2,y2), (x1,y2): rect [0,0,10,5] gives 0,0 10,0 10,5
			// 0,5.
			points[0] = rect[0]; points[1] = rect[1];
			points[2] = rect[2]; points[3] = rect[1];
			points[4] = rect[2]; points[5] = rect[3];
			points[6] = rect[0]; points[7] = rect[3];
			pointsCount = points.Length; pointsStart = 0;

			// One operator per corner plus a fifth entry; operatorsCount keeps reads to these
			// five.
			operators[0] = 0;
			operators[1] = 1;
			operators[2] = 1;
			operators[3] = 1;
			operators[4] = 5;
			operatorsCount = 5; operatorsStart = 0;
		}

		/// <summary>
		/// Empty override, so the base version does not run for this path.
		/// </summary>
		internal override void ClearBitmap()
		{
		}
	}
}
