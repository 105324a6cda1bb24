using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace MivaFen.View.Wpf
{
	internal class ConditionHelper
	{
		private PdfCoreView view;

		private AssemblyDesigner cache;

		private Dictionary<int, IconSettings> renderers;

		private Rendering.Core.IGraphicRendererFactory rendererFactory;

		internal ConditionHelper(PdfCoreView view)
		{
			this.view = view;

			cache = new AssemblyDesigner();

			renderers = new Dictionary<int, IconSettings>();
		}

		internal AssemblyDesigner AttachEditor
		{
			get
			{
				return cache;
			}
		}

		//provides factory to create object renderer
		internal Rendering.Core.IGraphicRendererFactory TestProject
		{
			get
			{
				return rendererFactory;
			}
			set
			{
				rendererFactory = value;
			}
		}

		//cancel rendering of tiles that are no longer requested
		internal void DeleteNetwork(Dictionary<int, TeltanexEventArgs> requestedTiles)
		{
			foreach (KeyValuePair<int, IconSettings> i in renderers)
			{
				if (!requestedTiles.ContainsKey(i.Key))
				{
					i.Value.JoinClient();
				}
			}
		}

		internal SolutionCollection DisableQueue(TeltanexEventArgs tile, double scale)
		{
			return DisableQueue(tile, scale, true, true);
		}

		/// <summary>
		/// Always returns whatever is cached, even a stale scale; rendering is queued in the
		/// background as a side effect.
		/// </summary>
		internal SolutionCollection DisableQueue(TeltanexEventArgs tile, double scale, bool renderIfMissing, bool cacheOption)
		{
			SolutionCollection cachedRenderer = this.cache.AttachEditor(tile.ExitIcon, scale, cacheOption);

			//thumbnail has no valid image cached and the preview is made visible
			if (renderIfMissing)
			{
				if (cachedRenderer == null || cachedRenderer.versionAvailable != this.view.ResolveContext)
				{
					//try to get cached rendering
					Rendering.PdfRenderList pictureInfo = this.view.Document.DeleteNetwork(this.view, tile.ListAssembly.userDataDisposed.Page);

					// if the page is not cached then renderer will be added to queue
					if (pictureInfo != null)
					{
						ShowPane(tile, pictureInfo);
					}
				}
			}

			return cachedRenderer;
		}

		//add service to queue that makes rendering
		internal void ShowPane(TeltanexEventArgs tile, Rendering.PdfRenderList renderList)
		{
			//adding rendering eervice to queue

			double currentScale = this.view.ResolveContext;

			SolutionCollection cachedRendering = this.cache.AttachEditor(tile.ExitIcon, currentScale, true);

			// check if already rendering cache
			if (cachedRendering == null || cachedRendering.versionAvailable != currentScale)
			{
				//if page request cancelled remove service from list
				if (renderers.ContainsKey(tile.ExitIcon))
				{
					IconSettings previousService = renderers[tile.ExitIcon];

					// An active renderer at the same scale is kept, so repeated requests don't
					// start duplicate work.
					if (previousService.ToggleDrive.versionAvailable != currentScale)
					{
						previousService.JoinClient();
						renderers.Remove(tile.ExitIcon);
					}
				}

				if (!renderers.ContainsKey(tile.ExitIcon))
				{
					object[] parameters = new object[1] { rendererFactory };

					cachedRendering = new SolutionCollection(tile);
					// One int per pixel over the tile's bounds range.
					cachedRendering.DisableToolbox = new int[(tile.categoryInstance - tile.userDataDisposed) * (tile.handlerAvailable - tile.messageLength)];

					cachedRendering.versionAvailable = currentScale;

					cachedRendering.DisableQueue(parameters);

					// Scale is converted from points (72 per inch) to device pixels via Dpi.
					IconSettings renderer = new IconSettings(cachedRendering, currentScale * this.view.Dpi / 72, this.view.DeleteAspect, this.view.AddPackage);

					if (rendererFactory != null)
					{
						renderer.UnregisterDirectory = rendererFactory.CreateRenderer();
					}

					// Registered before queuing, so a fast completion callback finds the entry to
					// remove.
					renderers[tile.ExitIcon] = renderer;

					renderer.categoryHandle += OnRenderCompleted;

					bool queued = ThreadPool.QueueUserWorkItem(renderer.LoadPackage, renderList);
				}
			}
		}

		//when rendering of page is over register rendering with cache
		private void OnRenderCompleted(object state)
		{
			IconSettings renderer = (IconSettings)state;

			renderer.categoryHandle -= OnRenderCompleted;

			//remove renderer from renderers queue
			bool added = renderers.Remove(renderer.ToggleDrive.nodeList.ExitIcon);

			if (!renderer.versionAvailable)
			{
				cache.ResolveView(renderer.ToggleDrive);
				this.view.EditAspect(renderer.ToggleDrive);
			}
			else
			{
				renderer.ToggleDrive.ShowPane();
			}

			renderer.ToggleDrive = null;
			//disable timer if no more rendering

			if (renderers.Count == 0)
			{
				this.view.SearchEditor();
				cache.DisableQueue(this.view.ResolveContext);
			}
		}

		//cancel all pictures rendering for page
		internal void InsertResource(int pageIndex)
		{
			foreach (KeyValuePair<int, IconSettings> renderer in renderers)
			{
				if (renderer.Value.ToggleDrive.nodeList.CheckDevice == pageIndex)
				{
					renderer.Value.JoinClient();
				}
			}
		}

		//cancele all rendering services
		internal void ToggleDrive()
		{
			foreach (KeyValuePair<int, IconSettings> renderer in renderers)
			{
				renderer.Value.JoinClient();
			}
		}

		//unregister pages before sequence for specified scale
		internal void UnregisterDirectory(TeltanexEventArgs tile)
		{
			cache.TestProject(tile);
		}

		//clear cache for all preview scales
		internal void AllocateActivator()
		{
			cache.DeleteNetwork();
		}
	}
}
