/*
 * Coordinates tile rendering for a view. It looks up cached bitmaps in a CommandService and starts
 * an XmlFileProvider on the thread pool for each tile that lacks a bitmap at the view's current
 * zoom. It tracks running renderers by tile hash code, at most one per tile. Each renderer's
 * posted callback lands in AttachControl, which caches and shows a finished bitmap or releases a
 * cancelled one. When no renderers remain, the view is notified and cached bitmaps at other zooms
 * are purged. Other methods cancel renderers by set, by rotation or all at once, and forward
 * removals to the cache.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Android
{
	class TemplateProvider
	{
		private PdfCoreView view;

		private CommandService bitmaps;

		private Dictionary<int, XmlFileProvider> renderers;

		private IGraphicRendererFactory rendererFactory;

		internal TemplateProvider(PdfCoreView view)
		{
			this.view = view;

			this.bitmaps = new CommandService();

			this.renderers = new Dictionary<int, XmlFileProvider>();
		}

		internal CommandService CheckDatabase
		{
			get
			{
				return this.bitmaps;
			}
		}

		internal IGraphicRendererFactory DisconnectAssistant
		{
			get
			{
				return this.rendererFactory;
			}
			set
			{
				this.rendererFactory = value;
			}
		}

		/// <summary>
		/// Cancels renderers whose tiles are absent from toGenerate. They stay tracked until their
		/// callback removes them.
		/// </summary>
		internal void CheckComponent(Dictionary<int, TileToken> toGenerate)
		{
			foreach (var item in this.renderers)
			{
				if (!toGenerate.ContainsKey(item.Key))
				{
					item.Value.CloseEditor();
				}
			}
		}

		internal QueueAttribute Replace(TileToken token, double dpi)
		{
			return Replace(token, dpi, true, true);
		}

		internal QueueAttribute Replace(TileToken token, double dpi, bool renderAllTiles, bool useLastBitmapIfPresent)
		{
			// The lookup uses dpi and may return a bitmap at an older zoom to show meanwhile,
			// while a fresh render is still started below.
			var bitmapToken = this.bitmaps.CheckDatabase(token.AddAspect, dpi, useLastBitmapIfPresent);

			if (renderAllTiles)
			{
				if (bitmapToken == null || bitmapToken.zoomFactor != this.view.EnableBitmap)
				{
					var renderList = this.view.Document.CheckComponent(this.view, token.ClearMenuItem.visualPage.Page);

					if (renderList != null)
					{
						CloneDockingPane(token, renderList);
					}
				}
			}

			return bitmapToken;
		}

		internal void CloneDockingPane(TileToken token, PdfRenderList renderList)
		{
			double zoomFactor = this.view.EnableBitmap;

			// Passing true means this lookup never evicts, even on a zoom mismatch.
			var bitmapToken = this.bitmaps.CheckDatabase(token.AddAspect, zoomFactor, true);

			if (bitmapToken == null || bitmapToken.zoomFactor != zoomFactor)
			{
				if (this.renderers.ContainsKey(token.AddAspect))
				{
					var renderer = this.renderers[token.AddAspect];

					// A running renderer at another zoom is cancelled and untracked so a new one
					// can start. One at the current zoom is left to finish.
					if (renderer.FormatAssembly.zoomFactor != zoomFactor)
					{
						renderer.CloseEditor();
						var p = this.renderers.Remove(token.AddAspect);
					}
				}

				if (!this.renderers.ContainsKey(token.AddAspect))
				{
					object[] args = new object[]
					{
						this.rendererFactory
					};

					bitmapToken = new QueueAttribute(token);

					// The array holds one int per tile pixel. For example, a 512 by 512 tile needs
					// 262144 entries.
					bitmapToken.ShowBgraPixels = new int[(token.toPixelX - token.fromPixelX) * (token.toPixelY - token.fromPixelY)];
					bitmapToken.zoomFactor = zoomFactor;

					bitmapToken.CheckComponent(args);

					// Example: zoom 100 and Dpi 144 give 200 here, which XmlFileProvider divides
					// by 100 into a scale of 2.0.
					var renderer = new XmlFileProvider(bitmapToken, zoomFactor * this.view.Dpi / 72.0, this.view.ReplaceDirectory, this.view.AllocateBookmark);

					if (this.rendererFactory != null)
					{
						renderer.ReduceTreeNode = this.rendererFactory.CreateRenderer();
					}

					this.renderers[token.AddAspect] = renderer;

					// The callback is subscribed before queuing, so the posted result cannot
					// arrive unhandled.
					renderer.callback += this.AttachControl;

					bool z = ThreadPool.QueueUserWorkItem(renderer.ClearMenuItem, renderList);
				}
			}
		}

		private void AttachControl(object state)
		{
			var renderer = (XmlFileProvider)state;

			renderer.callback -= this.AttachControl;

			XmlFileProvider current;
			// Removes the entry only if it is still this renderer, because a newer renderer for
			// the same tile may have taken its slot after a cancel.
			if (this.renderers.TryGetValue(renderer.FormatAssembly.token.AddAspect, out current) && ReferenceEquals(current, renderer))
				this.renderers.Remove(renderer.FormatAssembly.token.AddAspect);

			if (!renderer.cancelled)
			{
				this.bitmaps.FreeBitmap(renderer.FormatAssembly);

				this.view.OpenComponent(renderer.FormatAssembly);
			}

			else
			{
				renderer.FormatAssembly.Replace();
			}

			renderer.FormatAssembly = null;

			// Runs once the last tracked renderer reports, whether it completed or was cancelled.
			if (this.renderers.Count == 0)
			{
				this.view.FreeAction();

				this.bitmaps.Replace(this.view.EnableBitmap);
			}
		}

		internal void ShowControl(int rotationBit)
		{
			foreach (var renderer in this.renderers)
			{
				if (renderer.Value.FormatAssembly.token.ShowMenu == rotationBit)
				{
					renderer.Value.CloseEditor();
				}
			}
		}

		internal void FormatAssembly()
		{
			foreach (var renderer in this.renderers)
			{
				renderer.Value.CloseEditor();
			}
		}

		internal void ReduceTreeNode(TileToken tile)
		{
			this.bitmaps.DisconnectAssistant(tile);
		}

		internal void FreeXmlFile()
		{
			this.bitmaps.CheckComponent();
		}
	}
}
