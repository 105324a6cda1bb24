/*
 * Pairs a cache of page bitmaps (the Stub) with a table of in-flight rendering tasks keyed by
 * data.HideDeployment. ShowAspect looks up a cached bitmap. If it is missing or was made for
 * another OpenTreeNode value, ShowAspect fetches the page's render list and DetachAssembly starts
 * a background task. When a task raises handlerCache, ChangeWindow removes it from the table. It
 * then either stores the result in the cache and notifies the view, or releases the result when
 * the task reports syncObjectCache. The remaining methods cancel all tasks or a filtered subset.
 */
using System.Threading;
using System.Collections.Generic;

using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Wpf
{
	class TemplateTree
	{
		PdfCoreView urlPosition;

		Stub colorDisposed;

		Dictionary<int, DomainProvider> nameHandle;

		IGraphicRendererFactory filterEnabled;

		internal TemplateTree(PdfCoreView urlPosition)
		{
			this.urlPosition = urlPosition;

			colorDisposed = new Stub();

			nameHandle = new Dictionary<int, DomainProvider>();
		}

		internal Stub AllocateCommand
		{
			get
			{
				return colorDisposed;
			}
		}

		internal IGraphicRendererFactory UncheckDisk
		{
			get
			{
				return filterEnabled;
			}
			set
			{
				filterEnabled = value;
			}
		}

		/// <summary>
		/// Cancels every task whose key is absent from handlerCache, that is, pages that are no
		/// longer requested.
		/// </summary>
		internal void ConnectNode(Dictionary<int, ActivatorEventArgs> handlerCache)
		{
			foreach (KeyValuePair<int, DomainProvider> item in nameHandle)
			{
				if (!handlerCache.ContainsKey(item.Key))
				{
					item.Value.UnregisterMenuItem();
				}
			}
		}

		internal TreeNodeManager ShowAspect(ActivatorEventArgs data, double dpi)
		{
			return ShowAspect(data, dpi, true, true);
		}

		internal TreeNodeManager ShowAspect(ActivatorEventArgs data, double dpi, bool cache, bool window)
		{
			// The cached entry is returned even when its lastModified differs from the current
			// OpenTreeNode value, so the caller can show a stale bitmap while a new one renders.
			TreeNodeManager result = colorDisposed.AllocateCommand(data.HideDeployment, dpi, window);

			if (cache)
			{
				// A render is started when nothing is cached or the cache holds a bitmap made for
				// another value; a null render list means no task is queued.
				if (result == null || result.lastModified != urlPosition.OpenTreeNode)
				{
					PdfRenderList renderList = urlPosition.Document.ConnectNode(urlPosition, data.UpdateDialog.colorDisposed.Page);

					if (renderList != null)
					{
						DetachAssembly(data, renderList);
					}
				}
			}

			return result;
		}

		internal void DetachAssembly(ActivatorEventArgs data, PdfRenderList renderList)
		{
			double dpi = urlPosition.OpenTreeNode;

			TreeNodeManager infoContainer = colorDisposed.AllocateCommand(data.HideDeployment, dpi, true);

			// Nothing is queued when the cache already holds a bitmap for the current value.
			if (infoContainer == null || infoContainer.lastModified != dpi)
			{
				if (nameHandle.ContainsKey(data.HideDeployment))
				{
					DomainProvider renderingTask = nameHandle[data.HideDeployment];

					// A task already running for another value is canceled and dropped so a new
					// one can start. A task running for the current value is left alone, so no
					// duplicate is started.
					if (renderingTask.FormatTreeNode.lastModified != dpi)
					{
						renderingTask.UnregisterMenuItem();

						nameHandle.Remove(data.HideDeployment);
					}
				}

				if (!nameHandle.ContainsKey(data.HideDeployment))
				{
					object[] parentDisk = new object[] { filterEnabled };

					infoContainer = new TreeNodeManager(data);

					// One int per pixel, sized from two coordinate differences in data; for
					// example, 100 by 50 gives 5000 ints.
					infoContainer.ChangeWindow = new int[(data.urlPosition - data.colorDisposed) * (data.nameHandle - data.filterEnabled)];
					infoContainer.lastModified = dpi;

					infoContainer.ShowAspect(parentDisk);

					// The task's resolution is OpenTreeNode times the view's Dpi over 72 points
					// per inch; for example, 1.5 * 96 / 72 = 2.0.
					DomainProvider renderingTask = new DomainProvider(infoContainer, dpi * urlPosition.Dpi / 72, urlPosition.TestFunction, urlPosition.ShowAction);

					if (filterEnabled != null)
					{
						renderingTask.FindActivator = filterEnabled.CreateRenderer();
					}

					nameHandle[data.HideDeployment] = renderingTask;

					// Subscribing before queuing means the completion event cannot fire before a
					// handler is attached.
					renderingTask.handlerCache += ChangeWindow;

					ThreadPool.QueueUserWorkItem(renderingTask.UpdateDialog, renderList);
				}
			}
		}

		void ChangeWindow(object state)
		{
			DomainProvider renderingTask = (DomainProvider)state;
			// Detaching lets the finished task stop referencing this tree.
			renderingTask.handlerCache -= ChangeWindow;

			DomainProvider current;
			// Removes the entry only if it is still this task. A newer task for the same key,
			// started after this one was canceled, must stay in the table.
			if (nameHandle.TryGetValue(renderingTask.FormatTreeNode.data.HideDeployment, out current) && ReferenceEquals(current, renderingTask))
			{
				nameHandle.Remove(renderingTask.FormatTreeNode.data.HideDeployment);
			}

			// A task flagged syncObjectCache has its bitmap released instead of cached and shown.
			if (!renderingTask.syncObjectCache)
			{
				colorDisposed.ShowSymbol(renderingTask.FormatTreeNode);
				urlPosition.DisablePath(renderingTask.FormatTreeNode);
			}
			else
			{
				renderingTask.FormatTreeNode.DetachAssembly();
			}

			renderingTask.FormatTreeNode = null;

			// Once no task remains, the view is told and the cache is given the current
			// OpenTreeNode value.
			if (nameHandle.Count == 0)
			{
				urlPosition.OrderStub();

				colorDisposed.ShowAspect(urlPosition.OpenTreeNode);
			}
		}

		/// <summary>
		/// Cancels only the tasks whose data carries the given QuoteOutline.
		/// </summary>
		internal void DeleteAssembly(int quoteOutline)
		{
			foreach (KeyValuePair<int, DomainProvider> item in nameHandle)
			{
				if (item.Value.FormatTreeNode.data.QuoteOutline == quoteOutline)
				{
					item.Value.UnregisterMenuItem();
				}
			}
		}

		internal void FormatTreeNode()
		{
			foreach (KeyValuePair<int, DomainProvider> item in nameHandle)
			{
				item.Value.UnregisterMenuItem();
			}
		}

		internal void FindActivator(ActivatorEventArgs data)
		{
			colorDisposed.UncheckDisk(data);
		}

		internal void ListDomain()
		{
			colorDisposed.ConnectNode();
		}
	}
}
