using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace MivaFen.View.Wpf
{
	/// <summary>
	/// ActivatorSet attributes.
	/// </summary>
	internal class EmulatorOptions : Canvas
	{
		#region Protected fields

		/// <summary>
		/// Container of ActivatorSet elements.
		/// </summary>
		protected Dictionary<long, ActivityQueue> versionEnabled;

		/// <summary>
		/// ActivatorSet instances.
		/// </summary>
		protected Dictionary<long, ActivatorContext>[] variableSet;

		/// <summary>
		/// Instance of the EmulatorOptions.
		/// </summary>
		protected ActionCollection activeCaption;
		#endregion

		#region Constructors (1)

		/// <summary>
		/// Initializes a new instance of the <see cref="EmulatorOptions"/> class.
		/// </summary>
		/// <param name="project">The project.</param>
		internal EmulatorOptions(ActionCollection project)
		{
			this.activeCaption = project;
			if (project != null)
			{
				project.QuoteProject = this;
			}

			// Created before ViewAspect so overrides can rely on the dictionary existing.
			this.versionEnabled = new Dictionary<long, ActivityQueue>();

			this.ViewAspect();
		}

		#endregion

		#region Properties (2)

		/// <summary>
		/// Gets or sets project.
		/// </summary>
		internal ActionCollection ReduceStore
		{
			get
			{
				return this.activeCaption;
			}

			set
			{
				// Setting the same project again does nothing; a new non-null project is linked
				// back to this element and its content reloaded.
				if (this.activeCaption != value)
				{
					this.activeCaption = value;
					if (this.activeCaption != null)
					{
						this.activeCaption.QuoteProject = this;
						this.UncheckMethod();
					}
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether [is document complete].
		/// </summary>
		/// <value>
		///   <c>true</c> if [is document complete]; otherwise, <c>false</c>.
		/// </value>
		internal bool ViewGroup
		{
			get
			{
				bool consistent = true;

				// True only when no activator in the container chosen by FindSymbol has
				// ProcessRegistry set; an empty container gives true.
				int index = this.FindSymbol();
				foreach (KeyValuePair<long, ActivatorContext> item in this.variableSet[index])
				{
					consistent = consistent && !item.Value.ProcessRegistry;
				}

				return consistent;
			}
		}

		#endregion Properties

		#region Methods (21)

		/// <summary>
		/// Changes page screen size to standard size.
		/// </summary>
		/// <param name="screenX">X position.</param>
		/// <param name="screenY">Y position.</param>
		/// <returns>Output position.</returns>
		internal virtual Point ResolveSelection(double screenX, double screenY)
		{
			return new Point(0, 0);
		}

		/// <summary>
		/// Updates layout of the element.
		/// </summary>
		internal virtual void DetachOutline()
		{
		}

		/// <summary>
		/// Creates activator containers.
		/// </summary>
		protected virtual void ViewAspect()
		{
			this.variableSet = new Dictionary<long, ActivatorContext>[1];
			this.variableSet[0] = new Dictionary<long, ActivatorContext>();
		}

		/// <summary>
		/// Scales graphics rendered at another zoom level.
		/// </summary>
		internal virtual void HideAddin()
		{
			this.HideAddin(this);
		}

		/// <summary>
		/// Removes unused elements if any.
		/// </summary>
		/// <param name="content">Current activators.</param>
		internal virtual void RebuildTeltanex(Dictionary<long, ActivatorContext> content)
		{
			this.RebuildTeltanex(this, content);
		}

		/// <summary>
		/// Finds index of unprocessed or failed activator.
		/// </summary>
		/// <returns>Index of activator.</returns>
		internal virtual int FindSymbol()
		{
			return 0;
		}

		/// <summary>
		/// Called when the project is changed.
		/// </summary>
		internal virtual void UncheckMethod()
		{
		}

		/// <summary>
		/// Adds or updates activator elements.
		/// </summary>
		/// <param name="activatorList">New activator list.</param>
		internal virtual void ToggleToolbar(IEnumerable<ActivatorContext> activatorList)
		{
			this.ToggleToolbar(this, activatorList, 0);
		}

		/// <summary>
		/// Adds or updates activator elements.
		/// </summary>
		/// <param name="page">Page content.</param>
		/// <param name="activatorList">New activator list.</param>
		/// <param name="index">Insert position of new elements.</param>
		internal void ToggleToolbar(Canvas page, IEnumerable<ActivatorContext> activatorList, int index)
		{
			// Activator offsets are multiplied by the DPI-adjusted 512, so an offset of 2 becomes
			// 1024 at 96 DPI.
			double usw1 = this.activeCaption.ListMenu.AdjustSizeWithScreenDpi(512);
			foreach (ActivatorContext activator in activatorList)
			{
				// An activator already shown only gets its image replaced, which keeps its
				// position and child order.
				if (this.versionEnabled.ContainsKey(activator.ToggleToolbar))
				{
					this.versionEnabled[activator.ToggleToolbar].Source = activator.ReduceMenuItem;
				}
				else
				{
					ActivityQueue e = new ActivityQueue(activator);

					e.SnapsToDevicePixels = true;
					e.Source = activator.ReduceMenuItem;
					e.Width = activator.ReduceMenuItem.Width;
					e.Height = activator.ReduceMenuItem.Height;

					Canvas.SetLeft(e, activator.CopyForm * usw1);
					Canvas.SetTop(e, activator.ChangeVector * usw1);
					// New images are inserted in sequence from the given index, keeping their
					// order together at the front.
					page.Children.Insert(index, e);
					index++;

					this.versionEnabled[activator.ToggleToolbar] = e;
				}
			}
		}

		/// <summary>
		/// Removes unused elements if any.
		/// </summary>
		/// <param name="page">Page content.</param>
		/// <param name="content">Current activators.</param>
		internal void RebuildTeltanex(Canvas page, Dictionary<long, ActivatorContext> content)
		{
			// The first activator's sequence is taken as current; with an empty content the
			// sequence stays 0.
			int sequence = 0;
			foreach (ActivatorContext activator in content.Values)
			{
				sequence = activator.AttachBitmap;
				break;
			}

			// Iterates a copy because entries are removed from versionEnabled inside the loop.
			Dictionary<long, ActivityQueue> b = new Dictionary<long, ActivityQueue>(this.versionEnabled);
			foreach (KeyValuePair<long, ActivityQueue> item in b)
			{
				if (!content.ContainsKey(item.Key))
				{
					// Only images of the current sequence are removed; those from other sequences
					// stay until CheckPath drops them.
					if (item.Value.SearchEditor.AttachBitmap == sequence)
					{
						page.Children.Remove(item.Value);
						this.versionEnabled.Remove(item.Key);
					}
				}
			}
		}

		/// <summary>
		/// Removes already displayed activators from the list.
		/// </summary>
		/// <param name="content">Activator list.</param>
		internal virtual void ChangeVector(Dictionary<long, ActivatorContext> content)
		{
			this.ChangeVector(this, content);
		}

		/// <summary>
		/// Removes already displayed activators from the list.
		/// </summary>
		/// <param name="page">Page content.</param>
		/// <param name="content">Activator list.</param>
		internal void ChangeVector(Canvas page, Dictionary<long, ActivatorContext> content)
		{
			// Removing from content while iterating versionEnabled is allowed because a different
			// collection is enumerated.
			foreach (KeyValuePair<long, ActivityQueue> item in this.versionEnabled)
			{
				if (content.ContainsKey(item.Key))
				{
					content.Remove(item.Key);
				}
			}
		}

		/// <summary>
		/// Removes all activator graphics.
		/// </summary>
		internal virtual void SelectSolution()
		{
			this.SelectSolution(this);
		}

		/// <summary>
		/// Removes all activator graphics.
		/// </summary>
		/// <param name="page">Page content.</param>
		internal void SelectSolution(Canvas page)
		{
			for (int i = page.Children.Count - 1; i >= 0; i--)
			{
				if (page.Children[i] as ActivityQueue != null)
				{
					page.Children.RemoveAt(i);
				}
			}

			this.versionEnabled.Clear();
			this.AttachBitmap(page);
		}

		/// <summary>
		/// Applies new page scale.
		/// </summary>
		internal virtual void CopyForm()
		{
			this.CopyForm(this);
		}

		/// <summary>
		/// Applies new page scale.
		/// </summary>
		/// <param name="page">Page content.</param>
		internal void CopyForm(Canvas page)
		{
		}

		/// <summary>
		/// Scales graphics rendered at another zoom level.
		/// </summary>
		/// <param name="page">Page content.</param>
		internal void HideAddin(Canvas page)
		{
			for (int i = 0; i < page.Children.Count; i++)
			{
				ActivityQueue a = page.Children[i] as ActivityQueue;
				if (a != null)
				{
					// Images rendered at another zoom are repositioned and scaled; at zoom 200 for
					// an image rendered at 100 the scale is 2 and a left of 10 becomes 21,
					// including the one-unit border offset.
					if (a.SearchEditor.AttachBitmap != this.activeCaption.UncheckAssistant)
					{
						double scale = (double)this.activeCaption.UncheckAssistant / (double)a.SearchEditor.AttachBitmap;
						Canvas.SetLeft(a, (int)(a.SearchEditor.SelectSolution * scale) + 1);
						Canvas.SetTop(a, (int)(a.SearchEditor.ToggleActivator * scale) + 1);

						a.RenderTransform = new ScaleTransform(scale, scale);
					}
				}
			}
		}

		/// <summary>
		/// Removes unused graphics.
		/// </summary>
		internal virtual void CheckPath()
		{
			this.CheckPath(this);
		}

		/// <summary>
		/// Removes unused graphics.
		/// </summary>
		/// <param name="page">Page content.</param>
		internal void CheckPath(Canvas page)
		{
			for (int i = page.Children.Count - 1; i >= 0; i--)
			{
				ActivityQueue a = page.Children[i] as ActivityQueue;
				if (a != null)
				{
					// Images from another zoom level are removed from the lookup and handed back
					// to the tile manager.
					if (a.SearchEditor.AttachBitmap != this.activeCaption.UncheckAssistant)
					{
						this.versionEnabled.Remove(a.SearchEditor.ToggleToolbar);
						((ServerFactory)this.activeCaption.ListMenu.TileManager).ProcessAssistant.PublishComponent(a.SearchEditor);
						page.Children.RemoveAt(i);
					}
				}
			}
		}

		/// <summary>
		/// Releases activator graphics.
		/// </summary>
		internal virtual void AttachBitmap()
		{
			this.AttachBitmap(this);
		}

		/// <summary>
		/// Releases activator graphics.
		/// </summary>
		/// <param name="page">Page content.</param>
		internal void AttachBitmap(Canvas page)
		{
			int i = 0;
			while (i < page.Children.Count)
			{
				ActivityQueue a = page.Children[i] as ActivityQueue;
				if (a != null)
				{
					((ServerFactory)this.activeCaption.ListMenu.TileManager).ProcessAssistant.PublishComponent(a.SearchEditor);
				}

				i++;
			}
		}

		/// <summary>
		/// Removes all children.
		/// </summary>
		internal virtual void DisablePackage()
		{
			this.Children.Clear();
			this.versionEnabled.Clear();
		}

		#endregion Methods
	}
}
