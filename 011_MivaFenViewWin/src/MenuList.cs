/*
 * Schedules background rendering of page tiles and tracks running renderers by tile key.
 * BuildDialog serves a cached tile and, when it is missing or made at another zoom, HideEmulator
 * starts a renderer on the thread pool. OnRenderCompleted then runs through the viewer's
 * synchronization context, hands finished tiles to the cache and the viewer, and drops the
 * renderer from the dictionary. The cancel methods only flag renderers, so entries leave the
 * dictionary on completion.
 */
using System.Collections.Generic;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Win
{
	internal class MenuList
	{
		private PdfCoreView viewer;

		private PluginScope cache;

		private Dictionary<int, TextFileEventArgs> renderers;

		private IGraphicRendererFactory rendererFactory;

		internal MenuList(PdfCoreView viewer)
		{
			this.viewer = viewer;
			this.cache = new PluginScope();
			this.renderers = new Dictionary<int, TextFileEventArgs>();
		}

		internal PluginScope GenerateAssistant
		{
			get { return this.cache; }
		}

		internal IGraphicRendererFactory EditActivity
		{
			get { return this.rendererFactory; }
			set { this.rendererFactory = value; }
		}

		/// <summary>
		/// Cancels renderers for tiles no longer visible; they stay in the dictionary until their
		/// completion callback removes them.
		/// </summary>
		internal void GeneratePackage(Dictionary<int, RegistryStack> visibleTiles)
		{
			foreach (KeyValuePair<int, TextFileEventArgs> keyValuePair in this.renderers)
			{
				if (!visibleTiles.ContainsKey(keyValuePair.Key))
				{
					keyValuePair.Value.DeleteSolution();
				}
			}
		}

		internal DeploymentEventArgs BuildDialog(RegistryStack tag, double zoom)
		{
			return this.BuildDialog(tag, zoom, true, true);
		}

        /// <summary>
        /// Returns the cached tile even when it is stale or null, so the caller can show it while a
        /// fresh one renders; no render starts when renderHintsEnabled is false or no render list
        /// comes back.
        /// </summary>
        internal DeploymentEventArgs BuildDialog(RegistryStack tag, double zoom, bool renderHintsEnabled, bool textLoadingHintEnabled)
        {
            DeploymentEventArgs priority = this.cache.GenerateAssistant(tag.DeployClient, zoom, textLoadingHintEnabled);
            bool flag = renderHintsEnabled;
            if (flag)
            {
                bool flag2 = priority == null || priority.firstHandler != this.viewer.GenerateRegistry;
                if (flag2)
                {
                    PdfRenderList interiorList = this.viewer.Document.GeneratePackage(this.viewer, tag.DisableIcon.reasonHandle.Page);
                    bool flag3 = interiorList != null;
                    if (flag3)
                    {
                        this.HideEmulator(tag, interiorList);
                    }
                }
            }
            return priority;
        }

        internal void HideEmulator(RegistryStack tag,
            PdfRenderList interiorList)
        {
            double currentZoom = this.viewer.GenerateRegistry;
            DeploymentEventArgs tile = this.cache.GenerateAssistant(tag.DeployClient, currentZoom, true);
            // A renderer for this key at the current zoom is left running, so the same tile is not
            // rendered twice at once; one at an older zoom is cancelled and replaced.
            if (tile == null || tile.firstHandler != currentZoom)
            {
                if (this.renderers.ContainsKey(tag.DeployClient))
                {
                    TextFileEventArgs renderer = this.renderers[tag.DeployClient];
                    if (renderer.SortPath.firstHandler != currentZoom)
                    {
                        renderer.DeleteSolution();
                        bool flag = this.renderers.Remove(tag.DeployClient);
                    }
                }
                if (!this.renderers.ContainsKey(tag.DeployClient))
                {
                    object[] args = new object[] { rendererFactory };
                    tile = new DeploymentEventArgs(tag);
                    tile.HideEmulator = new int[(tag.windowPosition - tag.reasonHandle) * (tag.currentCaption - tag.parentMessage)];
                    tile.firstHandler = currentZoom;
                    tile.GeneratePackage(args);

                    // Scale goes in as a percentage: zoom 100 at 96 dpi gives 100 * 96 / 72 =
                    // 133.3, which TextFileEventArgs divides by 100 into 1.333.
                    TextFileEventArgs renderer = new TextFileEventArgs(tile, currentZoom * this.viewer.Dpi / 72.0, this.viewer.PrintFile, this.viewer.UpdateDisk);

                	if (this.rendererFactory != null)
					{
						renderer.JoinPath = this.rendererFactory.CreateRenderer();
					}
                    
					this.renderers[tag.DeployClient] = renderer;
                    // Subscribed before queuing so the completion posted by the worker reaches
                    // OnRenderCompleted.
                    renderer.nextData += OnRenderCompleted;

					bool f = ThreadPool.QueueUserWorkItem(renderer.DisableIcon, interiorList);
                }
            }
        }

		private void OnRenderCompleted(object state)
		{
			TextFileEventArgs renderer = (TextFileEventArgs)state;
			renderer.nextData -= OnRenderCompleted;

			TextFileEventArgs current;
			// Removes the entry only when it still holds this renderer, so a replacement queued
			// under the same key is kept.
			bool flag = this.renderers.TryGetValue(renderer.SortPath.propStoreID.DeployClient, out current)
				&& object.ReferenceEquals(current, renderer)
				&& this.renderers.Remove(renderer.SortPath.propStoreID.DeployClient);

			// A cancelled tile is not cached: its bitmap is disposed and its pixels unpinned
			// instead.
			if (!renderer.firstHandler)
			{
				cache.FindDomain(renderer.SortPath);
				viewer.RegisterProject(renderer.SortPath);
			}
			else
			{
				renderer.SortPath.BuildDialog();
			}

            renderer.SortPath = null;

            // Once the last renderer finishes, the viewer is notified and the cache is given the
            // current zoom.
            if (this.renderers.Count == 0)
            {
                this.viewer.DeployDeployment();
                cache.BuildDialog(viewer.GenerateRegistry);
            }
        }

		internal void QuoteFunction(int pageIndex)
		{
			foreach (KeyValuePair<int, TextFileEventArgs> keyValuePair in this.renderers)
			{
				if (keyValuePair.Value.SortPath.propStoreID.JoinAspect == pageIndex)
				{
					keyValuePair.Value.DeleteSolution();
				}
			}
		}

		internal void SortPath()
		{
			foreach (KeyValuePair<int, TextFileEventArgs> keyValuePair in this.renderers)
			{
				keyValuePair.Value.DeleteSolution();
			}
		}

		internal void JoinPath(RegistryStack tag)
		{
			cache.EditActivity(tag);
		}

		internal void EnableAspect()
		{
			cache.GeneratePackage();
		}
	}
}
