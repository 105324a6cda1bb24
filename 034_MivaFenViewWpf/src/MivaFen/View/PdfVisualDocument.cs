/*
 * Binds a PdfFixedDocument to its WPF views. Loading builds one visual page per document page and
 * has every registered view and outline view reload; Close tears the same state down. Drawing is
 * handed to a RenderWorker thread through RequestPageRender and RequestAnnotationRender. Finished
 * page results return through OnRenderCompleted, which moves them from pendingPageRequests into
 * the small PageRenderCache. ProcessDocumentChange applies edits made in one view to the document
 * and the render state, then forwards them to the other views.
 */
namespace MivaFen.View
{
	#region Using Directives
	using MivaFen.View.Annotations;
	using MivaFen.Annotations;
	using MivaFen.Forms;
	using MivaFen.Rendering;
	using MivaFen.View.Wpf;
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.IO;
	using System.Threading;
	#endregion

	public class PdfVisualDocument : Component
	{
		#region Constructors

		public PdfVisualDocument()
		{
			this.views = new PdfViewCollection(this);
			this.outlineViews = new List<PdfDocumentOutlineView>();
			this.pages = new PdfVisualPageCollection(this);

			this.renderCache = new PageRenderCache();
			this.pendingPageRequests = new Dictionary<PdfPage, RenderRequest>();
			this.pendingAnnotationRequests = new Dictionary<PdfAnnotation, RenderRequest>();

			this.isDisposed = false;

			this.workerStarted = false;
		}

		public PdfVisualDocument(IContainer container)
			: this()
		{
			container.Add(this);
		}

		#endregion

		#region Properties

		internal bool HasPages
		{
			get
			{
				return this.pages.Count > 0;
			}
		}

		[Browsable(false)]
		public PdfFixedDocument FixedDocument
		{
			get
			{
				return this.document;
			}
		}

		internal PdfViewCollection Views
		{
			get
			{
				return this.views;
			}
		}

		internal List<PdfDocumentOutlineView> OutlineViews
		{
			get
			{
				return this.outlineViews;
			}
		}

		[Browsable(false)]
		public PdfVisualPageCollection Pages
		{
			get
			{
				return this.pages;
			}
		}


		public PdfVisualOutlineItemCollection VisualOutline
		{
			get
			{
				return this.visualOutline;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// The first call creates the render worker and hooks its callbacks; later calls reuse it.
		/// Close runs before the new document is stored, so old pages, cached data and pending
		/// requests are gone before anything new is added. The outline is loaded after the views
		/// and before the outline views rebind, so BindOutline sees the new VisualOutline, which is
		/// null when the document has no outline.
		/// </summary>
		public void Load(PdfFixedDocument fixedDocument)
		{
			if (!this.workerStarted)
			{
				this.renderWorker = new RenderWorker();
				this.renderWorker.RenderCompleted += OnRenderCompleted;
				this.renderWorker.RenderSkipped += OnRenderSkipped;
				this.workerStarted = true;
			}

			Close();

			this.document = fixedDocument;

			// SuppressInsertNotifications is on only while the initial pages are added.
			this.pages.SuppressInsertNotifications = true;

			for (int i = 0; i < document.Pages.Count; i++)
			{
				pages.Add(new PdfVisualPage(document.Pages[i]));
			}

			this.pages.SuppressInsertNotifications = false;

			for (int i = 0; i < views.Count; i++)
			{
				views[i].LoadNewDocument();
			}

			LoadVisualOutline();

			for (int i = 0; i < outlineViews.Count; i++)
			{
				outlineViews[i].BindOutline();
			}
		}

		public void Load(string fileName, string password = null)
		{
			if (this.fileStream != null)
			{
				this.fileStream.Flush();
				this.fileStream.Close();
				this.fileStream = null;
				this.loadedFileName = null;
			}

			this.loadedFileName = fileName;
			this.fileStream = new FileStream(fileName, FileMode.Open, FileAccess.ReadWrite, FileShare.Read);

			Load(this.fileStream, password);
		}

		public void Load(Stream stream, string password = null)
		{
			PdfDocumentFeatures features = new PdfDocumentFeatures();
			features.IncrementalViewLoad = true;

			PdfFixedDocument fixedDocument = new PdfFixedDocument(stream, password, features);

			// When called from Load(string), fileStream is the stream just opened. Detaching it
			// keeps the Close inside Load(PdfFixedDocument) from closing that stream or clearing
			// loadedFileName, and the assignment below reattaches it. A stream passed in directly
			// by a caller is never kept, so Close and Dispose leave it open.
			if (this.loadedFileName != null && ReferenceEquals(stream, this.fileStream))
			{
				this.fileStream = null;
			}

			Load(fixedDocument);

			if (this.loadedFileName != null)
			{
				this.fileStream = stream;
			}
		}

		/// <summary>
		/// Views clear first, while the old pages still exist; then queued and cached render data
		/// is dropped and the pages are released. The worker keeps running, so a render already in
		/// progress can still complete, and OnRenderCompleted then sees a null document and does
		/// not cache it.
		/// </summary>
		public void Close()
		{
			for (int i = 0; i < views.Count; i++)
			{
				views[i].ClearDocument(true);
			}

			this.pendingPageRequests.Clear();
			this.renderCache.Clear();

			this.pages.ReleasePages();
			this.visualOutline = null;

			for (int i = 0; i < outlineViews.Count; i++)
			{
				outlineViews[i].BindOutline();
			}

			this.document = null;

			if (this.fileStream != null)
			{
				this.fileStream.Flush();
				this.fileStream.Close();
				this.fileStream = null;
				this.loadedFileName = null;
			}
		}

		/// <summary>
		/// Names are compared exactly. The loaded file stays open with only reads shared, so saving
		/// under that name writes through the open stream; any other name is written as a new file.
		/// </summary>
		public void Save(string fileName)
		{
			if (fileName == loadedFileName)
			{
				document.Save(fileStream);
				fileStream.Flush();
			}
			else
			{
				document.Save(fileName);
			}
		}

		public void Save(Stream stream)
		{
			document.Save(stream);
		}

		internal int GetNextId()
		{
			return ++this.lastId;
		}

		/// <summary>
		/// Returns data that may still be filling: the cached result if there is one, else the data
		/// of the page's pending request, else new data queued for the worker. Repeated calls for
		/// one page therefore share one PageRenderData, and only one page request per page is
		/// queued at a time.
		/// </summary>
		internal PageRenderData RequestPageRender(SynchronizationContext context, PdfPage page)
		{
			page.LoadGraphics(true);

			PageRenderData result = renderCache.Get(page);

			if (result == null)
			{
				if (!this.pendingPageRequests.ContainsKey(page))
				{
					// Two slots per annotation: the worker converts into slot 2*i with argument 0,
					// and into slot 2*i+1 with argument 1, skipping that slot when it is null.
					// Example: annotations [text, check, link] give [list, null, list, list, list,
					// null].
					result = new PageRenderData(new PdfRenderList(), page.Annotations.Count);

					for (int i = 0; i < page.Annotations.Count; i++)
					{
						result.AnnotationRenderLists.Add(new PdfRenderList());

						if (page.Annotations[i] is PdfCheckWidget)
						{
							result.AnnotationRenderLists.Add(new PdfRenderList());
						}
						else
						{
							result.AnnotationRenderLists.Add(null);
						}
					}

					RenderRequest request = new RenderRequest(context, page, null, result);
					this.pendingPageRequests.Add(page, request);

					renderWorker.Enqueue(request, GetVisiblePageHashCodes());
				}
				else
				{
					result = pendingPageRequests[page].RenderData;
				}
			}

			return result;
		}

		/// <summary>
		/// If the page's data is cached, this annotation's two slots in that shared data get fresh
		/// lists, so views holding it see the new drawing. Otherwise a standalone object is built,
		/// with no page list and all slots null. The annotation must be in page.Annotations; index
		/// 2 uses slots 4 and 5.
		/// </summary>
		internal PageRenderData RequestAnnotationRender(SynchronizationContext context, PdfAnnotation annotation)
		{
			PdfPage page = annotation.Page;

			PageRenderData result = renderCache.Get(page);

			if (result == null)
			{
				result = new PageRenderData(null, page.Annotations.Count);

				for (int i = 0; i < page.Annotations.Count; i++)
				{
					result.AnnotationRenderLists.Add(null);
					result.AnnotationRenderLists.Add(null);
				}
			}

			int index = page.Annotations.IndexOf(annotation);

			result.AnnotationRenderLists[2 * index] = new PdfRenderList();

			if (annotation is PdfCheckWidget)
			{
				result.AnnotationRenderLists[2 * index + 1] = new PdfRenderList();
			}
			else
			{
				result.AnnotationRenderLists[2 * index + 1] = null;
			}

			RenderRequest request = new RenderRequest(context, page, annotation, result);

			renderWorker.Enqueue(request, GetVisiblePageHashCodes());

			return result;
		}

		/// <summary>
		/// Runs on the requesting SynchronizationContext, where the worker posts it. Only
		/// whole-page results leave pendingPageRequests and are cached, and only while the page
		/// still belongs to the current document.
		/// </summary>
		private void OnRenderCompleted(object state)
		{
			RenderRequest request = state as RenderRequest;

			if (request.Annotation == null)
			{
				this.pendingPageRequests.Remove(request.Page);

				if (this.document != null && this.document.Pages.IndexOf(request.Page) >= 0)
				{
					this.renderCache.Add(request.Page, request.RenderData);
				}
			}
		}

		/// <summary>
		/// Removing the pending entry lets the next RequestPageRender for this page queue a fresh
		/// request instead of returning the stopped, empty data.
		/// </summary>
		private void OnRenderSkipped(object state)
		{
			RenderRequest request = state as RenderRequest;
			bool removed = pendingPageRequests.Remove(request.Page);
		}

		/// <summary>
		/// Change types are grouped by number. Below 200 are page and annotation changes: they are
		/// applied here, then replayed on every view except source. 200 to 299 are outline changes,
		/// passed to every outline view; anything higher is ignored.
		/// </summary>
		internal void ProcessDocumentChange(DocumentChange change, IPdfView source)
		{
			if ((int)change.ChangeType < 200)
			{
				switch (change.ChangeType)
				{
					case DocumentChangeType.PageInserted:
						{
							int createIndex = ((PageChange)change).PageIndex;

							if (this.document.Pages.IndexOf(this.pages[createIndex].Page) == -1)
							{
								this.document.Pages.Insert(createIndex, this.pages[createIndex].Page);
							}
							break;
						}
					case DocumentChangeType.PageRemoved:
						{
							int createIndex = ((PageChange)change).PageIndex;
							PdfVisualPage page = ((PageChange)change).Pages[0];

							if (this.document.Pages.IndexOf(page.Page) != -1)
							{
								this.document.Pages.RemoveAt(createIndex);
							}

							bool removed = this.pendingPageRequests.Remove(page.Page);
							renderCache.Remove(page.Page);

							break;
						}
					case DocumentChangeType.PageSizeChanged:
						{
							// Dropping both the cached and the pending data makes the next request
							// render the page at its new size.
							int createIndex = ((PageChange)change).PageIndex;
							pendingPageRequests.Remove(this.pages[createIndex].Page);
							renderCache.Remove(this.pages[createIndex].Page);
							break;
						}
					case DocumentChangeType.AnnotationsAdded:
						{
							AnnotationChange annotations = (AnnotationChange)change;
							int createIndex = annotations.PageIndex;
							PageRenderData renderData = this.renderCache.Get(this.pages[createIndex].Page);

							if (renderData == null)
							{
								if (pendingPageRequests.ContainsKey(this.pages[createIndex].Page))
								{
									renderData = pendingPageRequests[this.pages[createIndex].Page].RenderData;
								}
							}

							if (renderData != null)
							{
								foreach (KeyValuePair<PdfVisualAnnotation, int> item in annotations.Annotations)
								{
									item.Key.Marked = true;
								}

								// The indices are positions after the insert, and inserting in
								// ascending order keeps each one correct. Example: a page with 2
								// annotations (4 slots) gains annotations at 1 and 3. Two nulls
								// inserted at slot 2 give 6 slots, then two at slot 6 give 8.
								int[] indices = new int[annotations.Annotations.Count];
								annotations.Annotations.Values.CopyTo(indices, 0);
								Array.Sort(indices);

								for (int i = 0; i < indices.Length; i++)
								{
									renderData.AnnotationRenderLists.Insert(2 * indices[i], null);
									renderData.AnnotationRenderLists.Insert(2 * indices[i], null);
								}
							}

							break;
						}
					case DocumentChangeType.AnnotationsRemoved:
						{
							AnnotationChange annotations = (AnnotationChange)change;
							int createIndex = annotations.PageIndex;
							PageRenderData renderData = this.renderCache.Get(pages[createIndex].Page);

							if (renderData != null)
							{
								if (annotations.Annotations != null)
								{
									int[] indices = new int[annotations.Annotations.Count];
									annotations.Annotations.Values.CopyTo(indices, 0);
									Array.Sort(indices);

									// Going from the highest index down, and removing the odd slot
									// before the even one, keeps the remaining positions valid.
									// Example: removing indices 0 and 2 removes slots 5, 4, 1 and
									// then 0.
									for (int i = indices.Length - 1; i >= 0; i--)
									{
										renderData.AnnotationRenderLists.RemoveAt(2 * indices[i] + 1);
										renderData.AnnotationRenderLists.RemoveAt(2 * indices[i]);
									}
								}
								else
								{
									renderData.AnnotationRenderLists.Clear();
								}
							}

							break;
						}
					case DocumentChangeType.AnnotationsResized:
						{
							if (source == null)
							{
								AnnotationChange annotations = (AnnotationChange)change;

								foreach (KeyValuePair<PdfVisualAnnotation, int> item in annotations.Annotations)
								{
									item.Key.Marked = true;
								}
							}
							break;
						}
					case DocumentChangeType.AnnotationsChanged:
						{
							if (source == null)
							{
								AnnotationChange annotations = (AnnotationChange)change;

								foreach (KeyValuePair<PdfVisualAnnotation, int> item in annotations.Annotations)
								{
									item.Key.Marked = true;
								}
							}
							break;
						}
				}

				for (int i = 0; i < this.views.Count; i++)
				{
					if (!ReferenceEquals(this.views[i], source))
					{
						this.views[i].ExecuteDocumentChange(change);
					}
				}
			}

			if ((int)change.ChangeType >= 200)
			{
				if ((int)change.ChangeType < 300)
				{
					OutlineChange outlineChange = (OutlineChange)change;

					for (int j = 0; j < outlineViews.Count; j += 1)
					{
						outlineViews[j].ExecuteOutlineChange(outlineChange);
					}
				}
			}
		}

		/// <summary>
		/// Builds new arrays on every call, one per view, so the worker thread reads copies rather
		/// than the views' live sets. Each VisiblePages must be a HashSet&lt;PageContainer&gt; for
		/// the cast to succeed.
		/// </summary>
		private List<int[]> GetVisiblePageHashCodes()
		{
			List<int[]> result = new List<int[]>();

			foreach (IPdfView view in views)
			{
				var visiblePages = (HashSet<PageContainer>)view.VisiblePages;

				int[] hashCodes = new int[visiblePages.Count];
				int index = 0;

				foreach (PageContainer visiblePage in visiblePages)
				{
					hashCodes[index] = visiblePage.VisualPage.Page.GetHashCode();
					index++;
				}

				result.Add(hashCodes);
			}

			return result;
		}

		#region LoadVisualOutline

		private void LoadVisualOutline()
		{
			if (document.Outline != null)
			{
				this.visualOutline = new PdfVisualOutlineItemCollection(null, this);
				this.visualOutline.LoadItems(this.document.Outline);
				this.visualOutline.Document = this;
			}
		}

		#endregion

		#region Dispose

		/// <summary>
		/// Runs only once. It blocks until the worker thread has left its loop and set
		/// stoppedEvent, so no render is in progress when the handlers are detached.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (this.isDisposed)
				return;

			if (workerStarted)
			{
				ManualResetEventSlim stoppedEvent = new ManualResetEventSlim(false);

				renderWorker.Stop(stoppedEvent);

				stoppedEvent.Wait();
				stoppedEvent.Dispose();

				this.renderWorker.RenderCompleted -= this.OnRenderCompleted;
				this.renderWorker.RenderSkipped -= this.OnRenderSkipped;
			}

			if (disposing && this.fileStream != null)
			{
				this.fileStream.Close();
				this.fileStream = null;
				this.loadedFileName = null;
			}

			base.Dispose(disposing);

			this.isDisposed = true;
		}

		#endregion

		#endregion

		#region Private fields

		private string loadedFileName = null;
		private Stream fileStream = null;
		private int lastId = 0;
		private PageRenderCache renderCache;
		private RenderWorker renderWorker;
		private Dictionary<PdfPage, RenderRequest> pendingPageRequests;
		private Dictionary<PdfAnnotation, RenderRequest> pendingAnnotationRequests;
		private bool workerStarted = false;
		private bool isDisposed;
		private PdfFixedDocument document;
		private PdfViewCollection views;
		private List<PdfDocumentOutlineView> outlineViews;
		private PdfVisualPageCollection pages;
		private PdfVisualOutlineItemCollection visualOutline;

		#endregion
	}
}
