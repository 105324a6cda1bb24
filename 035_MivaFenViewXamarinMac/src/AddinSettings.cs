/*
 * Coordinates background rendering of page images for a PdfCoreView. Finished images are held in a
 * ToolboxInvoker cache keyed by the page's ViewBookmark, and jobs still running are held in a map
 * of ActivityOptions under the same key. ToggleFile starts a thread-pool job when the cache holds
 * no image at the view's ProcessPage value. AddDockingPane runs on the view's synchronization
 * context when a job ends and either caches and shows the image or disposes it. The remaining
 * methods cancel jobs or clear cache entries.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using MivaFen;
using MivaFen.Effects;
using MivaFen.Graphics;
using MivaFen.Operators;
using MivaFen.Forms;
using MivaFen.Functions;
using MivaFen.Advanced;
using MivaFen.Advanced.WebCapture;
using MivaFen.Advanced.DigitalSignatures;
using MivaFen.Advanced.OptionalContents;
using MivaFen.Advanced.MarkedContent;
using MivaFen.Advanced.RichMedia;
using MivaFen.Advanced.ActionInitiation;
using MivaFen.Attachments;
using MivaFen.Objects;
using MivaFen.Advanced.Navigation;
using MivaFen.Advanced.ViewerPreferences;
using MivaFen.Actions;
using MivaFen.Contents;
using MivaFen.Contents.PostScript;
using MivaFen.Contents.ColorSpaces;
using MivaFen.Popups;
using MivaFen.Annotations;
using MivaFen.IO;
using MivaFen.Security;
using MivaFen.Fonts;
using MivaFen.Barcodes;
using MivaFen.Barcodes.QR;
using MivaFen.Parsing;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Mac
{
	class AddinSettings
	{
		private PdfCoreView view;
		private ToolboxInvoker pageImageCache;
		/// <summary>
		/// Jobs still running, keyed by ViewBookmark; an entry leaves only when it is replaced or
		/// when its job posts back.
		/// </summary>
		private Dictionary<int, ActivityOptions> pageRenderThreads;
		private IGraphicRendererFactory factory;

		internal AddinSettings(PdfCoreView view)
		{
			this.view = view;
			pageImageCache = new ToolboxInvoker();
			pageRenderThreads = new Dictionary<int, ActivityOptions>();
		}

		internal ToolboxInvoker ProcessSymbol
		{
			get
			{
				return pageImageCache;
			}
		}

		internal IGraphicRendererFactory DisposeMenuItem
		{
			get { return factory; }
			set { factory = value; }
		}

		/// <summary>
		/// Cancels each job whose key is missing from pageRects. Removal is left to AddDockingPane,
		/// which keeps this loop from changing the dictionary while it enumerates it.
		/// </summary>
		internal void ConnectFunction(Dictionary<int, AssemblyFactory> pageRects)
		{
			foreach (KeyValuePair<int, ActivityOptions> item in pageRenderThreads)
			{
				if (!pageRects.ContainsKey(item.Key))
				{
					item.Value.ExtractToolbox();
				}
			}
		}

		internal TeltanexSerializer EnablePage(AssemblyFactory renderer, double pageProResionIndex)
		{
			return EnablePage(renderer, pageProResionIndex, true, true);
		}

		/// <summary>
		/// When setPageRenderList is set and the cache misses or holds a different index, this asks
		/// the document for a render list and starts a job. It still returns the earlier lookup,
		/// which may be null or stale; the new image reaches the view later through ChangeResource.
		/// </summary>
		internal TeltanexSerializer EnablePage(AssemblyFactory renderer, double pageProResionIndex, bool setPageRenderList, bool isViewerRender)
		{
			TeltanexSerializer pageCache = pageImageCache.ProcessSymbol(renderer.ViewBookmark, pageProResionIndex, isViewerRender);

			if (setPageRenderList)
			{
				if (pageCache == null || pageCache.FindProduct != view.ProcessPage)
				{
					PdfRenderList redrawPageRenderList = view.Document.EnablePage(view, renderer.TestWindow.page.Page);
					if (redrawPageRenderList != null)
					{
						ToggleFile(renderer, redrawPageRenderList);
					}
				}
			}
			return pageCache;
		}

		internal void ToggleFile(AssemblyFactory renderer, PdfRenderList renderList)
		{
			double proResionIndex = view.ProcessPage;

			TeltanexSerializer page = pageImageCache.ProcessSymbol(renderer.ViewBookmark, proResionIndex, true);
			// Work starts only when no cached image exists at the current index.
			if(page == null || page.FindProduct != proResionIndex)
			{
				if(pageRenderThreads.ContainsKey(renderer.ViewBookmark))
				{
					ActivityOptions options = pageRenderThreads[renderer.ViewBookmark];
					// A job for this page at another index is cancelled and replaced. A job at the
					// same index is left running, so no second one starts.
					if (options.ResolveActivator.FindProduct != proResionIndex)
					{
						options.ExtractToolbox();
						pageRenderThreads.Remove(renderer.ViewBookmark);
					}
				}
				if (!pageRenderThreads.ContainsKey(renderer.ViewBookmark))
				{
					// Passing the factory makes TeltanexSerializer.ConnectFunction select the
					// premultiplied byte order exactly when a renderer factory is set.
					Object[] addinSettings = { factory };
					page = new TeltanexSerializer(renderer);
					// One int per pixel: a 612 by 792 pixel area gives 484,704 entries.
					page.ToggleFile = new int[(renderer.urlHeader - renderer.cancelLength) * (renderer.wrapperCount - renderer.currentLine)];
					page.FindProduct = proResionIndex;
					page.ConnectFunction(addinSettings);
					// Dpi/72 scales the index for the display: index 100 at Dpi 144 becomes 200,
					// which ActivityOptions turns into a scale of 2.0.
					ActivityOptions options = new ActivityOptions(page, proResionIndex * view.Dpi/72.0, view.EditTeltanex, view.ExitMenuItem);
					if (factory != null)
					{
						options.SplitMemory = factory.CreateRenderer();
					}
					pageRenderThreads[renderer.ViewBookmark] = options;
					// The handler is attached before the job is queued, so the job's Post always
					// finds it.
					options.nextSyncObject += AddDockingPane;
					bool task = ThreadPool.QueueUserWorkItem(options.TestWindow, renderList);
				}
			}
		}

		/// <summary>
		/// Detaches itself and drops the job. An uncancelled job's image is cached and passed to
		/// the view, while a cancelled job's image is disposed. After the last running job ends,
		/// the view's SaveSymbol is called and cached images at other indexes are evicted.
		/// </summary>
		void AddDockingPane(object state)
		{
			ActivityOptions options = (ActivityOptions)state;
			options.nextSyncObject -= AddDockingPane;
			bool remove = pageRenderThreads.Remove(options.ResolveActivator.FindNetwork.ViewBookmark);
			if (!options.DisplayHelper)
			{
				pageImageCache.InsertDialog(options.ResolveActivator); 
				view.ChangeResource(options.ResolveActivator);
			}
			else
			{
				options.ResolveActivator.EnablePage();
			}
			options.ResolveActivator = null;

			if (pageRenderThreads.Count == 0)
			{
				view.SaveSymbol();
				pageImageCache.EnablePage(view.ProcessPage);
			}
		}

		/// <summary>
		/// Matches on the renderer's FindNetwork field, not on the ViewBookmark key of the map.
		/// </summary>
		internal void DetachStub(int bookmark)
		{
			foreach (KeyValuePair<int, ActivityOptions> item in pageRenderThreads)
			{
				if (item.Value.ResolveActivator.FindNetwork.FindNetwork == bookmark)
				{
					item.Value.ExtractToolbox();
				}
			}
		}

		/// <summary>
		/// Cancels every running job; each entry leaves the map when its job posts back.
		/// </summary>
		internal void DisconnectAspect()
		{
			foreach (KeyValuePair<int, ActivityOptions> item in pageRenderThreads)
			{
				item.Value.ExtractToolbox();
			}
		}

		/// <summary>
		/// Drops the cached image for this renderer's bookmark.
		/// </summary>
		internal void ResolveActivator(AssemblyFactory renderer)
		{
			pageImageCache.DisposeMenuItem(renderer);
		}

		/// <summary>
		/// Disposes every cached image and empties the cache.
		/// </summary>
		internal void SplitMemory()
		{
			pageImageCache.ConnectFunction();
		}
	}
}
