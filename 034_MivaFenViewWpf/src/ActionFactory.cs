namespace MivaFen.View.Wpf
{
	using System.Collections.Generic;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Media;
	using MivaFen;
	using MivaFen.Graphics;
	using MivaFen.Annotations;
	using MivaFen.Content;

	/// <summary>
	/// Represents a base class for visual annotation control implementation. The control provides functionality
	/// to show annotation on screen.
	/// </summary>
	internal class ActionFactory : Canvas
	{
		/// <summary>
		/// Images currently shown, keyed by the RebuildStream of their render information.
		/// </summary>
		protected Dictionary<long, QueueEditor> propStore;
		/// <summary>
		/// Render information for each visual state, indexed by RebuildCondition.
		/// </summary>
		protected Dictionary<long, EmulatorHelper>[] currentVersion;
		protected EditorTable pathDisposed;

		/******** view logic **************************/
		/// <summary>
		/// The constructor assigns <paramref name="visualAnnotation"/> to current control and creats dictionary to store
		/// information about visual states and corresponding renderering.
		/// </summary>
		/// <param name="visualAnnotation"></param>
		internal ActionFactory(EditorTable visualAnnotation)
		{
			this.pathDisposed = visualAnnotation;

			if (visualAnnotation != null)
			{
				// Back-links the annotation to this control so it can reach its view.
				visualAnnotation.DisposeRegistry = this;
			}

			this.propStore = new Dictionary<long, QueueEditor>();

			// A virtual call from the constructor, so an override runs before the derived
			// constructor body.
			this.SplitResource();
		}

		#region View logic.

		/// <summary>
		/// Gets annotation.
		/// </summary>
		/// <value>The visual annotation.</value>
		internal EditorTable CleanDomain
		{
			get
			{
				return this.pathDisposed;
			}
			set
			{
				if (this.pathDisposed != value)
				{
					this.pathDisposed = value;

					if (this.pathDisposed != null)
					{
						this.pathDisposed.DisposeRegistry = this;

						this.ChangeStream();
					}
				}
			}
		}

		internal bool JoinDialog
		{
			get
			{
				bool visible = true;
				int visualState = this.RebuildCondition();
				foreach (KeyValuePair<long, EmulatorHelper> itemVisualAnnotation in this.currentVersion[visualState])
				{
					// True only when no item of the current state has ConnectToolbox set; an empty
					// state counts as visible.
					visible = visible && !itemVisualAnnotation.Value.ConnectToolbox;
					if (!visible)
					{
						break;
					}
				}

				return visible;
			}
		}

		internal virtual void CopyReference()
		{

		}

		/// <summary>
		/// Defines how many different visual state needed and create dictionaries to store information 
		/// about visual state and correcponding image visual representation.
		/// </summary>
		protected virtual void SplitResource()
		{
			this.currentVersion = new Dictionary<long, EmulatorHelper>[1];
			this.currentVersion[0] = new Dictionary<long, EmulatorHelper>();
		}

		/// <summary>
		/// Shows how to obtain visual state from visual annotation appearance state.
		/// </summary>
		/// <returns></returns>
		internal virtual int RebuildCondition()
		{
			return 0;
		}

		internal virtual void ChangeStream()
		{

		}

		internal virtual void ViewActivity(IEnumerable<EmulatorHelper> renderInformations)
		{
			this.ViewActivity(this, renderInformations, 0);
		}

		internal void ViewActivity(Canvas canvas, IEnumerable<EmulatorHelper> renderInformations, int index)
		{
			// Render offsets are multiplied by BuildView(512).
			int scale = this.pathDisposed.AllocateServer.BuildView(512d);

			foreach (EmulatorHelper itemRenderInformation in renderInformations)
			{
				// An existing image keeps its position and only gets a new source.
				if (this.propStore.ContainsKey(itemRenderInformation.RebuildStream))
				{
					QueueEditor image = this.propStore[itemRenderInformation.RebuildStream];
					image.Source = itemRenderInformation.ViewActivity;
				}
				else
				{
					QueueEditor image = new QueueEditor(itemRenderInformation);

					image.SnapsToDevicePixels = true;
					image.Source = itemRenderInformation.ViewActivity;
					image.Width = itemRenderInformation.ViewActivity.Width;
					image.Height = itemRenderInformation.ViewActivity.Height;


					Canvas.SetLeft(image, itemRenderInformation.UpdateDomain * scale);
					Canvas.SetTop(image, itemRenderInformation.CheckStore * scale);

					// New images are inserted in order starting at index, so they sit below
					// children added earlier.
					canvas.Children.Insert(index, image);

					index++;

					this.propStore[itemRenderInformation.RebuildStream] = image;
				}
			}
		}

		/// <summary>
		/// Removes images which are not in the given render information and have the same scale.
		/// </summary>
		internal virtual void UncheckFile(Dictionary<long, EmulatorHelper> renderInformations)
		{
			this.UncheckFile(this, renderInformations);
		}

		/// <summary>
		/// Removes images which are not in the given render information and have the same scale.
		/// </summary>
		internal void UncheckFile(Canvas canvas, Dictionary<long, EmulatorHelper> renderInformations)
		{
			int deployCondition = 0;

			foreach (EmulatorHelper itemRenderInformation in renderInformations.Values)
			{
				// The scale is taken from the first item only; an empty dictionary leaves it 0.
				deployCondition = itemRenderInformation.DeployCondition;
                break;
			}

			// Iterates a copy because entries are removed from propStore inside the loop.
			Dictionary<long, QueueEditor> keyValuePairs = new Dictionary<long, QueueEditor>(this.propStore);

			foreach (KeyValuePair<long, QueueEditor> itemPair in keyValuePairs)
			{
				if (!renderInformations.ContainsKey(itemPair.Key))
				{
					// Only images at the same scale as the new set are removed; images at other
					// scales are left for SearchDisk.
					if (itemPair.Value.DisconnectOutline.DeployCondition == deployCondition)
					{
						canvas.Children.Remove(itemPair.Value);

						bool removed = this.propStore.Remove(itemPair.Key);
					}
				}
			}
		}

		/// <summary>
		/// Removes from the given render information the items which are already shown.
		/// </summary>
		internal virtual void AttachSymbol(Dictionary<long, EmulatorHelper> renderInformations)
		{
			this.AttachSymbol(this, renderInformations);
		}

		/// <summary>
		/// Removes from the given render information the items which are already shown.
		/// </summary>
		internal void AttachSymbol(Canvas canvas, Dictionary<long, EmulatorHelper> renderInformations)
		{
			foreach (KeyValuePair<long, QueueEditor> itemPair in this.propStore)
			{
				if (renderInformations.ContainsKey(itemPair.Key))
				{
					bool removed = renderInformations.Remove(itemPair.Key);
				}
			}

		}


		internal virtual void BuildAssembly()
		{
			this.BuildAssembly(this);
		}

		internal void BuildAssembly(Canvas canvas)
		{
			// search for rendered annotation images
			for (int itemChildIndex = canvas.Children.Count - 1; itemChildIndex >= 0; itemChildIndex--)
			{
				UIElement itemChild = canvas.Children[itemChildIndex] as UIElement;

				if (itemChild is QueueEditor)
				{
					canvas.Children.RemoveAt(itemChildIndex);
				}
			}

			this.propStore.Clear();

			this.TestRegistry(canvas);
		}

		internal virtual void BatchBuildSymbol()
		{
			this.BatchBuildSymbol(this);
		}

		internal void BatchBuildSymbol(Canvas canvas)
		{
		}

		internal virtual void ToggleGroup()
		{
			this.ToggleGroup(this);
		}

		internal void ToggleGroup(Canvas canvas)
		{
			// replace old rendered image with new image with new scale
			for(int child = 0; child < canvas.Children.Count; child++) 
            {
				QueueEditor image = canvas.Children[child] as QueueEditor;
				if (image != null)
				{
					if (image.DisconnectOutline.DeployCondition != this.pathDisposed.SelectDisk)
					{
						// For example, an image rendered at 1024 and shown at 512 gets a scale of
						// 0.5 and is placed at half its offsets plus one pixel.
						double scale = (double)this.pathDisposed.SelectDisk / (double)image.DisconnectOutline.DeployCondition;
						Canvas.SetLeft(image, (int)(image.DisconnectOutline.FormatConfig * scale) + 1);
						Canvas.SetTop(image, (int)(image.DisconnectOutline.AllocateTeltanex * scale) + 1);
						image.RenderTransform = new ScaleTransform(scale, scale);
					}
				}
			}
		}

		internal virtual void SearchDisk()
		{
			this.SearchDisk(this);
		}

		internal void SearchDisk(Canvas canvas)
		{
			// remove old rendered image.
			for (int child = canvas.Children.Count - 1; child >= 0; child--)
			{
				QueueEditor image = canvas.Children[child] as QueueEditor;
				if (image != null)
				{
					if (image.DisconnectOutline.DeployCondition != this.pathDisposed.SelectDisk)
					{
						bool removed = this.propStore.Remove(image.DisconnectOutline.RebuildStream);

						this.pathDisposed.AllocateServer.TileManager.NavigateDialog.ChangeDialog(image.DisconnectOutline);

						canvas.Children.RemoveAt(child);
					}
				}
			}
		}

		internal virtual void TestRegistry()
		{
			this.TestRegistry(this);
		}

		internal void TestRegistry(Canvas canvas)
		{
			for (int child = 0; child < canvas.Children.Count; child++)
			{
				QueueEditor image = canvas.Children[child] as QueueEditor;

				if (image != null)
				{
					this.pathDisposed.AllocateServer.TileManager.NavigateDialog.ChangeDialog(image.DisconnectOutline);
				}
			}
		}

		internal virtual void EditRegistry()
		{
			this.Children.Clear();
			this.propStore.Clear();
		}

		internal virtual System.Windows.Point HideXmlFile(double left, double top)
		{
			return new System.Windows.Point(0, 0);
		}

		#endregion
	}
}
