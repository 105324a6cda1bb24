/*
 * Wraps a PdfFixedDocument for display. It keeps one PdfVisualPage per page, the attached viewers,
 * a page image cache, and one background renderer per page. A viewer asking for a page either gets
 * the cached render list, or is registered as waiting while a CommandLoader for that page is
 * queued on the thread pool. When rendering completes, the result is cached and passed to every
 * waiting viewer, but only if the renderer's RebuildToolbar flag is clear and the document still
 * holds the page. Inserts and removals in Pages are mirrored into the fixed document and the
 * viewers.
 */
using System;
using System.IO;
using System.Collections.Generic;

using MivaFen.Rendering;
using MivaFen.View.Xamarin.Android;

namespace MivaFen.View
{
	public class PdfVisualDocument
	{
		private OptionsConverter imageCache;
		private Dictionary<PdfPage, CommandLoader> pageRenderers;
		private Dictionary<PdfPage, Dictionary<PdfCoreView, PdfCoreView>> pageViewers;

		public PdfVisualDocument()
		{
			viewerCollection = new PdfCoreViewCollection(this);
			imageCache = new OptionsConverter();
			pageRenderers = new Dictionary<PdfPage, CommandLoader>();
			pageViewers = new Dictionary<PdfPage, Dictionary<PdfCoreView, PdfCoreView>>();
			visualPages = new PdfVisualPageCollection(this);
		}

		private PdfCoreViewCollection viewerCollection;

		public PdfCoreViewCollection Viewers
		{
			get
			{
				return viewerCollection;
			}
		}

		private PdfFixedDocument document;

		public PdfFixedDocument Document
		{
			get
			{
				return document;
			}
		}

		private PdfVisualPageCollection visualPages;

		public PdfVisualPageCollection Pages
		{
			get
			{
				return visualPages;
			}
		}

		public int PageCacheSize
		{
			get
			{
				return imageCache.NavigateMenuItem;
			}

			set
			{
				// Negative sizes are stored as 0.
				if (value < 0)
				{
					value = 0;
				}
				imageCache.NavigateMenuItem = value;
			}
		}

		public void Load(Stream stream)
		{
			Load(stream, null);
		}

		public void Load(Stream stream, string password)
		{
			Load(new PdfFixedDocument(stream, password));
		}

		/// <summary>
		/// The loading flag stops InsertItem from inserting these pages into document.Pages a
		/// second time. Viewers are refreshed only after every page has been added.
		/// </summary>
		public void Load(PdfFixedDocument fixedDocument)
		{
			visualPages.Clear();

			document = fixedDocument;

			visualPages.OrderMenuItem = true;
			for (int i = 0; i < document.Pages.Count; i++)
			{
				visualPages.Add(new PdfVisualPage(document.Pages[i]));
			}
			visualPages.OrderMenuItem = false;

			for (int i = 0; i < viewerCollection.Count; i++)
			{
				viewerCollection[i].EnableImage();
			}
		}

		/// <summary>
		/// Viewers are told first. The waiting lists are then cleared, so a renderer that completes
		/// later finds no waiting viewers to hand its result to.
		/// </summary>
		public void Close()
		{
			for (int i = 0; i < viewerCollection.Count; i++)
			{
				viewerCollection[i].EditView();
			}

			visualPages.Clear();
			imageCache.EnableMenu();
			pageViewers.Clear();

			document = null;
		}

		/// <summary>
		/// Null means a cache miss, and the result reaches the viewer later through ResolveOutline.
		/// The inner dictionary acts as a set, so repeated requests register a viewer once. The
		/// renderer uses the settings of the first viewer that asks for the page.
		/// </summary>
		internal PdfRenderList EnableMenu(PdfCoreView viewer, PdfPage page)
		{
			Dictionary<PdfCoreView, PdfCoreView> viewers = null;

			var result = imageCache.QuoteSolution(page);
			if (result == null)
			{
				if (pageViewers.ContainsKey(page))
				{
					viewers = pageViewers[page];
				}
				else
				{
					viewers = new Dictionary<PdfCoreView, PdfCoreView>();
					pageViewers[page] = viewers;
				}

				viewers[viewer] = viewer;
				if (!pageRenderers.ContainsKey(page))
				{
					var pageRenderer = new CommandLoader(page, viewer.ConnectRegistry, viewer.GraphicRendererFactory);
					pageRenderer.activeCancel += OnRenderCompleted;

					pageRenderers[page] = pageRenderer;
					var success = System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(pageRenderer.RemoveStream), pageRenderer);
				}
			}

			return result;
		}

		/// <summary>
		/// The page's renderer is stopped with SplitTextFile and dropped when no viewers are left
		/// waiting, or when the page never had any.
		/// </summary>
		internal void RebuildToolbar(PdfCoreView viewer, PdfPage page)
		{
			var done = true;
			if (pageViewers.ContainsKey(page))
			{
				var viewers = pageViewers[page];
				if (viewers.ContainsKey(viewer))
				{
					var removed = viewers.Remove(viewer);

					done = viewers.Count == 0;
				}
			}

			if (done)
			{
				if (pageRenderers.ContainsKey(page))
				{
					pageRenderers[page].SplitTextFile();
					var removed = pageRenderers.Remove(page);
				}
			}
		}

		internal void NavigateRegistry(PdfPage page)
		{
			imageCache.ExtractDisk(page);
		}

		/// <summary>
		/// The handler unhooks itself and removes the renderer entry whatever the outcome.
		/// </summary>
		private void OnRenderCompleted(object state)
		{
			var pageRenderer = state as CommandLoader;
			pageRenderer.activeCancel -= OnRenderCompleted;

			var result = pageRenderers.Remove(pageRenderer.EnableMenu);

			if (pageViewers.ContainsKey(pageRenderer.EnableMenu))
			{
				if (!pageRenderer.RebuildToolbar && document != null)
				{
					// A page removed while it was rendering is neither cached nor delivered.
					if (document.Pages.IndexOf(pageRenderer.EnableMenu) != -1)
					{
						imageCache.OrderMenuItem(pageRenderer.EnableMenu, pageRenderer.NavigateRegistry);
						foreach (var viewer in pageViewers[pageRenderer.EnableMenu])
						{
							viewer.Value.ResolveOutline(pageRenderer.EnableMenu, pageRenderer.NavigateRegistry);
						}
					}
				}

				var result2 = pageViewers.Remove(pageRenderer.EnableMenu);
			}
		}
	}

	#region PdfVisualPage class

	public class PdfVisualPage
	{
		#region Construction and finalization

		public PdfVisualPage(PdfPage page)
		{
			if (page == null)
			{
				throw new ArgumentNullException(MivaFen.View.Xamarin.Android.NetworkOptions.OpenNode(258));
			}

			this.page = page;
		}

		#endregion

		#region Public members

		private PdfVisualDocument document;

		internal PdfVisualDocument OrderMenuItem
		{
			get
			{
				return document;
			}
			set
			{
				document = value;
			}
		}

		private PdfPage page;

		public PdfPage Page
		{
			get
			{
				return page;
			}
		}

		#endregion

		#region Private, internal members

		private int index;

		internal int QuoteSolution
		{
			get
			{
				return index;
			}

			set
			{
				index = value;
			}
		}

		/// <summary>
		/// Scales points by zoom × 96/72 and rounds to nearest. Width 612 at zoom 1 gives 816.5,
		/// truncated to 816.
		/// </summary>
		internal void ExtractDisk(double zoom, out int width, out int height)
		{
			width = (int)(page.Width * zoom * 96d / 72d + 0.5);
			height = (int)(page.Height * zoom * 96d / 72d + 0.5);
		}

		#endregion
	}

	#region PdfVisualPageCollection class

	public class PdfVisualPageCollection : System.Collections.ObjectModel.Collection<PdfVisualPage>
	{
		#region Private members

		private int nextIndex;
		private PdfVisualDocument document;
		private bool loading;

		#endregion

		#region Construction

		internal PdfVisualPageCollection(PdfVisualDocument document)
		{
			this.document = document;
			this.nextIndex = 0;
		}

		#endregion

		#region Internal members

		internal bool OrderMenuItem
		{
			get
			{
				return loading;
			}

			set
			{
				loading = value;
			}
		}

		#endregion

		#region Private members

		/// <summary>
		/// Each page gets the next value of nextIndex rather than its position. Indices are never
		/// reused, even across Clear, so they stay unique in tile keys.
		/// </summary>
		protected override void InsertItem(int index, PdfVisualPage item)
		{
			if (item == null)
			{
				throw new ArgumentNullException(MivaFen.View.Xamarin.Android.NetworkOptions.OpenNode(267));
			}

			base.InsertItem(index, item);
			item.QuoteSolution = nextIndex;
			item.OrderMenuItem = document;
			nextIndex++;

			// Outside Load, the insert is mirrored into the fixed document at the same position
			// and each viewer is told.
			if (!loading)
			{
				document.Document.Pages.Insert(index, item.Page);

				for (int i = 0; i < document.Viewers.Count; i++)
				{
					document.Viewers[i].CheckOutline(index, item);
				}
			}
		}

		/// <summary>
		/// Removing the only remaining page is silently ignored. Otherwise the page is detached,
		/// removed from the fixed document and from the cache, its per-viewer waits are cancelled,
		/// and viewers get its old position and index.
		/// </summary>
		protected override void RemoveItem(int index)
		{
			if (Count == 1)
			{
				return;
			}

			var page = this[index];
			base.RemoveItem(index);
			page.OrderMenuItem = null;

			var result = document.Document.Pages.Remove(page.Page);
			document.NavigateRegistry(page.Page);

			for (int i = 0; i < document.Viewers.Count; i++)
			{
				document.RebuildToolbar(document.Viewers[i], page.Page);
				document.Viewers[i].RebuildDatabase(index, page.QuoteSolution);
			}
		}

		#endregion
	}

	#endregion
	#endregion
}
