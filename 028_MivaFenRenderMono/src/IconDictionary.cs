/*
 * Scan-converts outlines into per-row coverage. Path points arrive in fixed point (coordinates
 * times 256), are optionally clipped against a box, and are passed as move and line steps to the
 * MenuItemAttribute held in dataInstance. firstFont records whether an outline is idle, open or
 * closed, and the last point and its outcode are kept between calls for clipping. After the last
 * outline, SavePath must run before DisconnectDockingPane, which walks rows from first to last and
 * turns accumulated cover and area into alpha spans in a MenuItemFactory. EditWindow first turns a
 * stroke into such an outline.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Mono
{
	internal class IconDictionary
	{
		private OutlineStack namesAvailable;
		private MenuInfo captionCache;
		private TextFileType namesID;
		private TextFileDictionary outputMap;
		private const int activeKeywords = 0;
		private const int activeHandler = 1;
		private const int parentColor = 2;
		private PdfFillMode queryPosition;
		/// <summary>
		/// valuesEnabled and wrapperLength hold the first point emitted for the open outline, which
		/// ViewGroup draws back to. syncObjectList and reasonInitialized keep the unclipped start
		/// point. currentUrl and sessionMap keep the last point seen, and currentLine keeps that
		/// point's outcode.
		/// </summary>
		private int valuesEnabled;
		private int wrapperLength;
		private int syncObjectList;
		private int reasonInitialized;
		private int currentUrl;
		private int sessionMap;
		private int currentLine;
		/// <summary>
		/// Outline state: namesAvailable means no outline is open, captionCache means one is open,
		/// and namesID means ViewGroup closed the last one. lineCache is the next row
		/// DisconnectDockingPane will produce.
		/// </summary>
		private IconDictionary.AddinList firstFont;
		private BoundingBox reasonInstance;
		private bool currentHandler;
		private int lineCache;
		internal MenuItemAttribute dataInstance;

		internal IconDictionary (MenuItemAttribute namesAvailable)
		{
			this.queryPosition = PdfFillMode.DoNotFill;
			this.valuesEnabled = 0;
			this.wrapperLength = 0;
			this.firstFont = IconDictionary.AddinList.namesAvailable;
			this.currentHandler = false;
			this.reasonInstance = new BoundingBox ();
			this.dataInstance = namesAvailable;
			this.namesAvailable = new OutlineStack ();
			this.captionCache = new MenuInfo ();
			this.namesID = new TextFileType (this.namesAvailable, this.captionCache);
			this.outputMap = new TextFileDictionary ();
		}

		internal void AttachDevice (PdfFillMode namesAvailable)
		{
			this.queryPosition = namesAvailable;
		}

		internal void ExitSolution ()
		{
			this.dataInstance.JoinFile ();
			this.queryPosition = PdfFillMode.DoNotFill;
			this.valuesEnabled = 0;
			this.wrapperLength = 0;
			this.firstFont = IconDictionary.AddinList.namesAvailable;
			this.currentHandler = false;
			this.firstFont = IconDictionary.AddinList.namesAvailable;
			this.namesAvailable.UpdateXmlFile ();
			this.captionCache.UpdateXmlFile ();
		}

		internal void CleanStore (double namesAvailable, double captionCache, double namesID, double outputMap)
		{
			// Example: a left edge of 10.5 becomes 2688 and a right edge of 20 becomes 5120. The
			// casts truncate toward zero.
			this.reasonInstance.X1 = (int)(namesAvailable * 256.0);
			this.reasonInstance.Y1 = (int)(captionCache * 256.0);
			this.reasonInstance.X2 = (int)(namesID * 256.0);
			this.reasonInstance.Y2 = (int)(outputMap * 256.0);
			this.currentHandler = true;
		}

		internal void EnablePackage (double namesAvailable, double captionCache, int namesID)
		{
			// The checks run in this order and the first match wins. A code accepted by CleanStore
			// closes the open outline, one accepted by ResolveStore starts a new outline at the
			// point, and one accepted by PublishFunction extends it. Any other code is ignored.
			if (SymbolEventArgs.CleanStore (namesID))
			{
				this.RebuildPackage ();
			}
			else
			{
				if (SymbolEventArgs.ResolveStore (namesID))
				{
					this.UnregisterPath ((int)(namesAvailable * 256.0), (int)(captionCache * 256.0));
					return;
				}
				if (!SymbolEventArgs.PublishFunction (namesID))
					return;
				this.EditControl ((int)(namesAvailable * 256.0), (int)(captionCache * 256.0));
			}
		}

		internal void UnregisterPath (int namesAvailable, int captionCache)
		{
			// With clipping on, any open outline is closed first and the point becomes both the
			// start point and the last point. Nothing is emitted when the point lies outside the
			// box; a later segment enters through the clipped edge. ExitSolution here also clears
			// currentHandler, but the rest of this branch still runs.
			if (this.currentHandler)
			{
				if (this.dataInstance.ListView)
					this.ExitSolution ();
				if (this.firstFont == IconDictionary.AddinList.captionCache)
					this.RebuildPackage ();
				this.currentUrl = this.syncObjectList = namesAvailable;
				this.sessionMap = this.reasonInitialized = captionCache;
				this.firstFont = IconDictionary.AddinList.namesAvailable;
				this.currentLine = this.BatchBuildComponent (namesAvailable, captionCache, this.reasonInstance);
				if (this.currentLine != 0)
					return;
			}
			this.SplitOutline (namesAvailable, captionCache);
		}

		internal void EditControl (int namesAvailable, int captionCache)
		{
			if (this.currentHandler)
				this.EnableCondition (namesAvailable, captionCache);
			else
				this.ShowActivity (namesAvailable, captionCache);
		}

		/// <summary>
		/// Closes an open outline. With clipping on, the edge back to the unclipped start is
		/// clipped first, so any box corners on the way are emitted; ViewGroup then joins to the
		/// first emitted point.
		/// </summary>
		internal void RebuildPackage ()
		{
			if (this.firstFont != IconDictionary.AddinList.captionCache)
				return;
			if (this.currentHandler)
				this.EnableCondition (this.syncObjectList, this.reasonInitialized);
			this.ViewGroup ();
		}

		/// <summary>
		/// Shifting right by 9 divides by 512 and the sign is dropped. Even-odd filling folds the
		/// value into 0..256 with period 512. The result is then either thresholded at 127 to 0 or
		/// 255, or clamped to 255. Example: 300 folds to 212 under even-odd, which gives 255 in
		/// threshold mode and 212 otherwise.
		/// </summary>
		internal int HideCondition (int namesAvailable, bool captionCache)
		{
			int alpha = namesAvailable >> 9;
			if (alpha < 0)
				alpha = -alpha;
			if (this.queryPosition == PdfFillMode.FillEvenOdd)
			{
				alpha &= 511;
				if (alpha > 256)
					alpha = 512 - alpha;
			}
			if (captionCache)
				alpha = alpha > 127 ? (int)byte.MaxValue : 0;
			else if (alpha > (int)byte.MaxValue)
				alpha = (int)byte.MaxValue;
			return alpha;
		}

		/// <summary>
		/// Closes any open outline, lets dataInstance prepare its cells, and starts the row cursor
		/// at dataInstance.activeHandler. It returns false when FindStub is null, which leaves
		/// nothing to draw.
		/// </summary>
		internal bool SavePath ()
		{
			this.RebuildPackage ();
			this.dataInstance.CleanStore ();
			if (this.dataInstance.FindStub == null)
				return false;
			this.lineCache = this.dataInstance.activeHandler;
			return true;
		}

		/// <summary>
		/// Returns true with the factory holding the next row that has spans. Returns false once
		/// lineCache passes dataInstance.queryPosition. Rows that yield no spans are skipped.
		/// </summary>
		internal bool DisconnectDockingPane (MenuItemFactory namesAvailable, bool captionCache)
		{
			bool pending = true;
			while (pending)
			{
				if (this.lineCache > this.dataInstance.queryPosition)
				{
					pending = false;
				}
				else
				{
					namesAvailable.ResolveStore (this.lineCache);
					PackageService packageService = this.dataInstance.EnablePackage ((uint)this.lineCache);
					int coverage = 0;
					// Only consecutive cells with the same x are merged. coverage is a running sum
					// of cover values from the start of the row, and it sets the alpha of the run
					// that follows.
					while (packageService != null)
					{
						int x = packageService.namesAvailable;
						int area = packageService.outputMap;
						coverage += packageService.namesID;
						while ((packageService = packageService.activeKeywords) != null && packageService.namesAvailable == x)
						{
							area += packageService.outputMap;
							coverage += packageService.namesID;
						}
						// A nonzero area marks a partly covered pixel at x. That pixel is drawn
						// alone with alpha from (coverage << 9) - area, and then x moves past it.
						if (area != 0)
						{
							int alpha = this.HideCondition ((coverage << 9) - area, captionCache);
							if (alpha != 0)
								namesAvailable.PublishFunction (x, alpha);
							++x;
						}
						// The gap up to the next cell is a run whose alpha comes from the running
						// coverage alone. Example: coverage 256 gives 131072, which HideCondition
						// turns into 255. A zero alpha adds no span.
						if (packageService != null && packageService.namesAvailable > x)
						{
							int spanAlpha = this.HideCondition (coverage << 9, captionCache);
							if (spanAlpha != 0)
								namesAvailable.FindStub (x, packageService.namesAvailable - x, spanAlpha);
						}
					}
					if (namesAvailable.DeployNetwork () != 0)
						break;
					++this.lineCache;
				}
			}
			if (pending)
			{
				namesAvailable.SortServer (this.lineCache);
				++this.lineCache;
			}
			return pending;
		}

		/// <summary>
		/// Replays a path source from position captionCache. Each SplitConnection call yields a
		/// command and a point until SymbolEventArgs.SortServer accepts the code, and that final
		/// code is not dispatched.
		/// </summary>
		internal void NavigateServer (TextFileDictionary namesAvailable, int captionCache = 0)
		{
			double x = 0.0;
			double y = 0.0;
			namesAvailable.GenerateComponent (captionCache);
			int command;
			while (!SymbolEventArgs.SortServer (command = namesAvailable.SplitConnection (ref x, ref y)))
				this.EnablePackage (x, y, command);
		}

		internal void NavigateServer (MemoryList namesAvailable, int captionCache = 0)
		{
			double x = 0.0;
			double y = 0.0;
			namesAvailable.GenerateComponent (captionCache);
			int command;
			while (!SymbolEventArgs.SortServer (command = namesAvailable.SplitConnection (ref x, ref y)))
				this.EnablePackage (x, y, command);
		}

		/// <summary>
		/// Each point is mapped through the matrix before dispatch, so clipping happens in
		/// transformed coordinates.
		/// </summary>
		internal void ConnectStore (TextFileDictionary namesAvailable, PdfMatrix captionCache, int namesID = 0)
		{
			double x = 0.0;
			double y = 0.0;
			namesAvailable.GenerateComponent (namesID);
			int command;
			while (!SymbolEventArgs.SortServer (command = namesAvailable.SplitConnection (ref x, ref y)))
			{
				captionCache.TransformPoint (ref x, ref y);
				this.EnablePackage (x, y, command);
			}
		}

		private void SplitOutline (int namesAvailable, int captionCache)
		{
			if (this.firstFont == IconDictionary.AddinList.captionCache)
				this.ViewGroup ();
			this.dataInstance.AttachDevice (namesAvailable, captionCache);
			this.valuesEnabled = namesAvailable;
			this.wrapperLength = captionCache;
			this.firstFont = IconDictionary.AddinList.captionCache;
		}

		private void ShowActivity (int namesAvailable, int captionCache)
		{
			// Line steps are dropped while no outline is open.
			if (this.firstFont == IconDictionary.AddinList.namesAvailable)
				return;
			this.dataInstance.ExitSolution (namesAvailable, captionCache);
			this.firstFont = IconDictionary.AddinList.captionCache;
		}

		internal void ViewGroup ()
		{
			if (this.firstFont != IconDictionary.AddinList.captionCache)
				return;
			this.dataInstance.ExitSolution (this.valuesEnabled, this.wrapperLength);
			this.firstFont = IconDictionary.AddinList.namesID;
		}

		/// <summary>
		/// Clips the segment from the last point to (x, y). Equal nonzero outcodes mean both ends
		/// lie past the same box edge, so the segment is dropped and only the last point is
		/// updated. Both outcodes zero means the point is emitted directly. In every other case
		/// TestWindow supplies the points.
		/// </summary>
		internal void EnableCondition (int namesAvailable, int captionCache)
		{
			int outcode = this.BatchBuildComponent (namesAvailable, captionCache, this.reasonInstance);
			if (this.currentLine == outcode)
			{
				if (outcode != 0)
				{
					this.currentUrl = namesAvailable;
					this.sessionMap = captionCache;
					return;
				}
				if (this.firstFont == IconDictionary.AddinList.namesAvailable)
					this.SplitOutline (namesAvailable, captionCache);
				else
					this.ShowActivity (namesAvailable, captionCache);
			}
			else
			{
				int[] xs = new int[4];
				int[] ys = new int[4];
				int count = this.TestWindow (this.currentUrl, this.sessionMap, namesAvailable, captionCache, this.reasonInstance, xs, ys);
				for (int index = 0; count-- > 0; ++index)
				{
					if (this.firstFont == IconDictionary.AddinList.namesAvailable)
						this.SplitOutline (xs[index], ys[index]);
					else
						this.ShowActivity (xs[index], ys[index]);
				}
			}
			this.currentLine = outcode;
			this.currentUrl = namesAvailable;
			this.sessionMap = captionCache;
		}

		/// <summary>
		/// Outcode bits are 1 for right of X2, 2 for above Y2, 4 for left of X1 and 8 for below Y1;
		/// a point on or inside the box gives 0. Example: x &lt; X1 and y &lt; Y1 gives 4 | 8 = 12.
		/// </summary>
		internal int BatchBuildComponent (int namesAvailable, int captionCache, BoundingBox namesID)
		{
			int left = namesAvailable < namesID.X1 ? 1 : 0;
			int below = captionCache < namesID.Y1 ? 1 : 0;
			bool right = namesAvailable > namesID.X2;
			int above = captionCache > namesID.Y2 ? 1 : 0;
			return (right ? 1 : 0) | above << 1 | left << 2 | below << 3;
		}

		/// <summary>
		/// Parametric clipping of the segment from (x0, y0) to (x1, y1) over t in 0..1. Besides the
		/// visible entry and exit points, it adds box corners where the segment passes outside, so
		/// a clipped polygon keeps edges along the box. Returns how many points it wrote, at most
		/// three.
		/// </summary>
		internal int TestWindow (int namesAvailable, int captionCache, int namesID, int outputMap, BoundingBox activeKeywords, int[] activeHandler, int[] parentColor)
		{
			int index = 0;
			double dx = (double)namesID - (double)namesAvailable;
			double dy = (double)outputMap - (double)captionCache;
			int count = 0;
			// A zero delta becomes a tiny value whose sign makes the entry parameter huge.
			// Example: x0 = 5 with X1 = 0 and X2 = 10 makes dx negative and xEntry equal to X2, so
			// txEntry is about -5e30 and x never limits entry.
			if (dx == 0.0)
				dx = namesAvailable > activeKeywords.X1 ? -1e-30f : 1e-30f;
			float xEntry;
			float xExit;
			if (dx > 0.0)
			{
				xEntry = activeKeywords.X1;
				xExit = activeKeywords.X2;
			}
			else
			{
				xEntry = activeKeywords.X2;
				xExit = activeKeywords.X1;
			}
			double txEntry = (xEntry - (double)namesAvailable) / dx;
			if (dy == 0.0)
				dy = captionCache > activeKeywords.Y1 ? -1e-30f : 1e-30f;
			double yEntry;
			double yExit;
			if (dy > 0.0)
			{
				yEntry = (double)activeKeywords.Y1;
				yExit = (double)activeKeywords.Y2;
			}
			else
			{
				yEntry = (double)activeKeywords.Y2;
				yExit = (double)activeKeywords.Y1;
			}
			double tyEntry = (yEntry - (double)captionCache) / dy;
			double tMin;
			double tMax;
			if (txEntry < tyEntry)
			{
				tMin = txEntry;
				tMax = tyEntry;
			}
			else
			{
				tMin = tyEntry;
				tMax = txEntry;
			}
			if (tMin <= 1.0)
			{
				if (0.0 < tMin)
				{
					activeHandler[index] = (int)xEntry;
					parentColor[index] = (int)yEntry;
					++index;
					++count;
				}
				if (tMax <= 1.0)
				{
					double txExit = (xExit - (double)namesAvailable) / dx;
					double tyExit = (yExit - (double)captionCache) / dy;
					double tExit = txExit < tyExit ? txExit : tyExit;
					// The segment reaches the box only when the later entry is no later than the
					// earlier exit.
					if (tMax > 0.0 || tExit > 0.0)
					{
						if (tMax <= tExit)
						{
							if (tMax > 0.0)
							{
								if (txEntry > tyEntry)
								{
									activeHandler[index] = (int)(xEntry + 0.5);
									parentColor[index] = (int)((double)captionCache + dy * txEntry + 0.5);
								}
								else
								{
									activeHandler[index] = (int)((double)namesAvailable + dx * tyEntry + 0.5);
									parentColor[index] = (int)(yEntry + 0.5);
								}
								++index;
								++count;
							}
							if (tExit < 1.0)
							{
								if (txExit < tyExit)
								{
									activeHandler[index] = (int)(xExit + 0.5);
									parentColor[index] = (int)((double)captionCache + dy * txExit + 0.5);
								}
								else
								{
									activeHandler[index] = (int)((double)namesAvailable + dx * tyExit + 0.5);
									parentColor[index] = (int)(yExit + 0.5);
								}
							}
							else
							{
								activeHandler[index] = namesID;
								parentColor[index] = outputMap;
							}
							++index;
							++count;
						}
						else
						{
							// Entry after exit means the segment misses the box, so the corner
							// where it turns is added instead.
							if (txEntry > tyEntry)
							{
								activeHandler[index] = (int)(xEntry + 0.5);
								parentColor[index] = (int)(yExit + 0.5);
							}
							else
							{
								activeHandler[index] = (int)(xExit + 0.5);
								parentColor[index] = (int)(yEntry + 0.5);
							}
							++index;
							++count;
						}
					}
				}
			}
			return count;
		}

		/// <summary>
		/// Strokes a MemoryList outline and feeds the result through ConnectStore with the matrix.
		/// outputMap scales the dash lengths and the phase.
		/// </summary>
		internal void EditWindow (MemoryList namesAvailable, StrokeContext captionCache, PdfMatrix namesID, double outputMap = 1.0, bool activeKeywords = false, bool activeHandler = false)
		{
			double scale = PageFactory.TestAspect (namesID);
			double lineWidth = captionCache.LineWidth;
			// Keeps the width at least one device unit. Example: width 0.1 at scale 2 gives 0.2,
			// which is under 0.3, so the width becomes 0.5.
			if (lineWidth * scale < 0.3)
				lineWidth = 1.0 / scale;
			// When activeHandler is set, widths of 1 or more are cut to 70 percent.
			double strokeWidth = lineWidth >= 1.0 & activeHandler ? lineWidth * 0.7 : lineWidth;
			if (captionCache.DashPattern != null && captionCache.DashPattern.Length != 0)
			{
				SelectionScope selectionScope = new SelectionScope ();
				double[] dashPattern = captionCache.DashPattern;
				// An odd-length pattern is repeated once so entries pair as dash and gap; for
				// example [2, 1, 4] becomes [2, 1, 4, 2, 1, 4].
				if (dashPattern.Length % 2 == 1)
				{
					double[] doubledPattern = new double[dashPattern.Length * 2];
					Array.Copy (dashPattern, 0, doubledPattern, 0, dashPattern.Length);
					Array.Copy (dashPattern, 0, doubledPattern, dashPattern.Length, dashPattern.Length);
					dashPattern = doubledPattern;
				}
				for (int index = 0; index < dashPattern.Length; index += 2)
				{
					double dash = dashPattern[index];
					// A near-zero dash becomes 0.1 and a negative gap becomes 0, so every dash has
					// length and no gap goes backwards.
					if (dash <= 1e-6f)
						dash = 0.1f;
					double gap = dashPattern[index + 1];
					if (gap < 0.0)
						gap = 0.0;
					selectionScope.SplitOutline (dash * outputMap, gap * outputMap);
				}
				selectionScope.ShowActivity (captionCache.DashPhase * outputMap);
				this.namesID.ListServer ();
				this.namesID.ChangeDockingPane = captionCache.LineJoin;
				this.namesID.InsertAssembly = captionCache.LineCap;
				this.namesID.TestWindow = (float)captionCache.MiterLimit;
				this.namesID.BatchBuildComponent = (float)strokeWidth;
				TextFileDictionary textFileDictionary = new TextFileDictionary ();
				textFileDictionary.ListView (namesAvailable, selectionScope);
				this.outputMap.ListView (textFileDictionary, this.namesID);
				this.ConnectStore (this.outputMap, namesID);
			}
			else
			{
				this.namesID.ListServer ();
				this.namesID.ChangeDockingPane = captionCache.LineJoin;
				this.namesID.InsertAssembly = captionCache.LineCap;
				this.namesID.TestWindow = (float)captionCache.MiterLimit;
				this.namesID.BatchBuildComponent = (float)strokeWidth;
				this.outputMap.ListView (namesAvailable, this.namesID);
				this.ConnectStore (this.outputMap, namesID);
			}
		}

		private enum AddinList
		{
			namesAvailable,
			captionCache,
			namesID,
		}

		private enum ContextEditor
		{
			namesAvailable = 256,
			captionCache = 255,
			namesID = 512,
			outputMap = 511,
		}
	}
}
