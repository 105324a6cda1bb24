using MivaFen.Annotations;
using MivaFen.Content;
using MivaFen.View.Content;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace MivaFen.View.Wpf
{
	/// <summary>
	/// AssemblyStream element.
	/// </summary>
	internal class AssemblyStream : EmulatorOptions
	{
		#region Private fields

		/// <summary>
		/// Border for Canvas draw area.
		/// </summary>
		private Border m_caption;

		/// <summary>
		/// Page graphics canvas.
		/// </summary>
		private DeploymentConverter m_AssemblyStream;

		/// <summary>
		/// Area handler.
		/// </summary>
		private PartitionLayout m_path;

		/// <summary>
		/// Search results highlight.
		/// </summary>
		private CommandEditor m_selection;

		/// <summary>
		/// Mouse position at the start of the drag operation.
		/// </summary>
		private Point m_FormPosition;

		/// <summary>
		/// Indicates mouse leftbutton is pressed.
		/// </summary>
		private bool m_Sorted;

		/// <summary>
		/// Indicates drag operation started.
		/// </summary>
		private bool m_queue;

		/// <summary>
		/// Left position at the start of the drag operation.
		/// </summary>
		private double m_dragLeft;

		/// <summary>
		/// Top position at the start of the drag operation.
		/// </summary>
		private double m_dragTop;

		/// <summary>
		/// Drop target.
		/// </summary>
		private ConnectionEditor m_EmulatorWindow;

		/// <summary>
		/// Drag adorner.
		/// </summary>
		private QueueAttribute m_templateAdorner;

		/// <summary>
		/// Indicates that the element can be dragged.
		/// </summary>
		private bool m_valuesDisposed;

		/// <summary>
		/// Drop target location.
		/// </summary>
		private string m_KeywordsProperties;

		#endregion

		#region Constructors (1)

		/// <summary>
		/// Initializes a new instance of the <see cref="AssemblyStream"/> class.
		/// </summary>
		/// <param name="project">The project.</param>
		/// <param name="valuesDisposed">if set to <c>true</c> the element can be dragged.</param>
		internal AssemblyStream(ConnectionEditor project, bool valuesDisposed)
			: base(project)
		{

			// The border is added first so the page canvas, the text selection layer and the
			// search highlight stack above it in child order.
			this.m_caption = new Border();
			this.Children.Add(this.m_caption);

			this.m_AssemblyStream = new DeploymentConverter(project);
			this.m_caption.Child = this.m_AssemblyStream;
		    this.m_valuesDisposed = valuesDisposed;

			for (int i = 0; i < project.QuoteCommand.Count; i++)
			{
				CommandSite Route = project.QuoteCommand[i].ListStream();
				this.m_AssemblyStream.Children.Add(Route);
			}

			this.m_path = new PartitionLayout(this);
			this.Children.Add(this.m_path);

			this.m_selection = new CommandEditor(this);
			this.Children.Add(this.m_selection);
		}

		#endregion

		#region Properties (2)

		/// <summary>
		/// Gets page graphics Canvas.
		/// </summary>
		internal DeploymentConverter RebuildMenu
		{
			get { return this.m_AssemblyStream; }
		}

		/// <summary>
		/// Gets index of the first element that is not an activator image.
		/// </summary>
		internal int ConnectMemory
		{
			get
			{
				int i = 0;
				// Activator images are inserted at the front of the canvas, so the scan stops at
				// the first other child; with no children, or only activator images, the result
				// equals the child count.
				for (i = 0; i < this.m_AssemblyStream.Children.Count; i++)
				{
					if (this.m_AssemblyStream.Children[i] as ActivityQueue == null)
						break;
				}

				return i;
			}
		}

		#endregion Properties

		#region Methods (27)

		// Protected Methods (4) 

		/// <summary>
		/// Raises the <see cref="E:System.Windows.UIElement.PreviewMouseLeftButtonDown"/> event.
		/// </summary>
		/// <param name="e">Event data.</param>
		protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			base.OnPreviewMouseLeftButtonDown(e);

			if (this.m_valuesDisposed)
			{
				this.m_Sorted = true;
				this.m_FormPosition = e.GetPosition(this);
			}
		}

		/// <summary>
		/// Raises the <see cref="E:System.Windows.UIElement.PreviewMouseMove"/> event.
		/// </summary>
		/// <param name="e">Event data.</param>
		protected override void OnPreviewMouseMove(MouseEventArgs e)
		{
			base.OnPreviewMouseMove(e);

			bool clonePageMode = false;
			// Dragging is only possible when the parent is a MenuSet that allows it; any other
			// parent leaves clonePageMode false.
			MenuSet SortManager = this.Parent as MenuSet;
			if (SortManager != null)
			{
				clonePageMode = SortManager.CopyAddin;
			}

			if (this.m_Sorted && this.m_valuesDisposed && clonePageMode)
			{
				if (!this.m_queue)
				{
					// The drag starts only after the pointer travels past the system drag
					// threshold on either axis, so an ordinary click never starts one.
					if ((Math.Abs(e.GetPosition(this).X - this.m_FormPosition.X) > SystemParameters.MinimumHorizontalDragDistance) || (Math.Abs(e.GetPosition(this).Y - this.m_FormPosition.Y) > SystemParameters.MinimumVerticalDragDistance))
					{
						this.ClonePane();
						// Capture keeps move and button-up events coming here while the pointer is
						// outside the element.
						bool capturedCapture = this.CaptureMouse();
						e.Handled = true;
					}
				}

				// Checked again rather than using else, so the first move that starts the drag
				// also updates the feedback.
				if (this.m_queue)
				{
					this.GenerateIcon();
				}
			}
		}

		/// <summary>
		/// Raises the <see cref="E:System.Windows.UIElement.PreviewMouseLeftButtonUp"/> event.
		/// </summary>
		/// <param name="e">Event data.</param>
		protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			base.OnPreviewMouseLeftButtonUp(e);

			// A button-up without a started drag only resets the flags, so clicks pass through
			// unhandled.
			if (this.m_Sorted)
			{
				if (this.m_queue)
				{
					this.DisconnectAspect();
					e.Handled = true;
				}
			}

			// Flags are reset on every button-up, even when no drag was in progress.
			this.m_Sorted = false;
			this.m_queue = false;
		}

		/// <summary>
		/// Raises the <see cref="E:System.Windows.UIElement.PreviewKeyDown"/> event.
		/// </summary>
		/// <param name="e">Event data.</param>
		protected override void OnPreviewKeyDown(KeyEventArgs e)
		{
			base.OnPreviewKeyDown(e);

			if (e.Key == Key.Escape)
			{
				if (this.m_queue)
				{
					// Escape cancels: the adorner is removed and the drop is skipped.
					this.DisconnectAspect(true);
				}
			}
		}

		// Internal Methods (20) 

		/// <summary>
		/// Converts a page position to an element position.
		/// </summary>
		/// <param name="screenX">Page position.</param>
		/// <param name="screenY">Page position.</param>
		/// <returns>Converted element position.</returns>
		internal Point ExitComponent(double screenX, double screenY)
		{
			// Scales a page coordinate into element units; for a 612-wide page and a 306-wide
			// element, x = 100 becomes 50. A zero page size yields infinity or NaN.
			screenX = (screenX / ((this.activeCaption as ConnectionEditor).SplitSelection.Page.Width)) * this.Width;
			screenY = (screenY / ((this.activeCaption as ConnectionEditor).SplitSelection.Page.Height)) * this.Height;
			return new Point(screenX, screenY);
		}

		/// <summary>
		/// Converts an element position to a page position.
		/// </summary>
		/// <param name="screenX">Element position.</param>
		/// <param name="screenY">Element position.</param>
		/// <returns>Converted page position.</returns>
		internal override Point ResolveSelection(double screenX, double screenY)
		{
			// Inverse of ExitComponent; with a 306-wide element and a 612-wide page, x = 50
			// becomes 100. Width must already be set by DetachOutline or CleanWindow, otherwise it
			// is NaN.
			screenX = (screenX / this.Width) * ((this.activeCaption as ConnectionEditor).SplitSelection.Page.Width);
			screenY = (screenY / this.Height) * ((this.activeCaption as ConnectionEditor).SplitSelection.Page.Height);
			return new Point(screenX, screenY);
		}

		/// <summary>
		/// Updates position, size and appearance of the element.
		/// </summary>
		internal override void DetachOutline()
		{
			ConnectionEditor project = this.activeCaption as ConnectionEditor;
			this.m_AssemblyStream.Width = project.ListMenu.AdjustSizeWithScreenDpi(project.SortGroup);
			this.m_AssemblyStream.Height = project.ListMenu.AdjustSizeWithScreenDpi(project.ReplacePath);
			// The element sits one unit up and left of the page position so the one-unit border
			// surrounds the page canvas instead of covering it.
			Canvas.SetLeft(this, project.ListMenu.AdjustSizeWithScreenDpi(project.RegisterDrive) - 1);
			Canvas.SetTop(this, project.ListMenu.AdjustSizeWithScreenDpi(project.PrintToolbox) - 1);
			// Two extra units hold the border on both sides; the canvas is offset by one below to
			// sit inside it.
			this.Width = 2 + this.m_AssemblyStream.Width;
			this.Height = 2 + this.m_AssemblyStream.Height;
			this.Background = Brushes.White;
			this.m_caption.Width = this.Width;
			this.m_caption.Height = this.Height;
			this.m_caption.BorderBrush = Brushes.Black;
			this.m_caption.BorderThickness = new Thickness(1);
			Canvas.SetLeft(this.m_AssemblyStream, 1);
			Canvas.SetTop(this.m_AssemblyStream, 1);

			for (int i = 0; i < this.m_AssemblyStream.Children.Count; i++)
			{
				CommandSite route = this.m_AssemblyStream.Children[i] as CommandSite;
				if (route != null)
				{
					route.DetachOutline();
				}
			}

			// Search highlights are rebuilt after resizing because their geometry is computed in
			// element units.
			this.FindDeployment(project.EnableTextFile);
		}

		/// <summary>
		/// Updates size of the element and refreshes page graphics.
		/// </summary>
		internal void CleanWindow()
		{
			ConnectionEditor project = this.activeCaption as ConnectionEditor;
		    this.m_AssemblyStream.Width = project.ListMenu.AdjustSizeWithScreenDpi(project.SortGroup);
		    this.m_AssemblyStream.Height = project.ListMenu.AdjustSizeWithScreenDpi(project.ReplacePath);
			this.Width = 2 + this.m_AssemblyStream.Width;
			this.Height = 2 + this.m_AssemblyStream.Height;
			this.m_caption.Width = this.Width;
			this.m_caption.Height = this.Height;

			for (int i = 0; i < this.m_AssemblyStream.Children.Count; i++)
			{
				CommandSite route = this.m_AssemblyStream.Children[i] as CommandSite;
				if (route != null)
				{
					route.DeployBuilder(true);
				}
			}

			this.FindDeployment((this.activeCaption as ConnectionEditor).EnableTextFile);
		}

		/// <summary>
		/// Reloads page graphics from the project.
		/// </summary>
		internal override void UncheckMethod()
		{
			ConnectionEditor project = this.activeCaption as ConnectionEditor;

			this.UnregisterXmlFile();

			// Page graphics are reinserted after any activator images so the images stay at the
			// front of the child list.
			int index = this.ConnectMemory;
			for (int i = 0; i < project.QuoteCommand.Count; i++)
			{
				CommandSite Route = project.QuoteCommand[i].ListStream();
				this.m_AssemblyStream.Children.Insert(index, Route);
				index++;
			}
		}

		/// <summary>
		/// Removes page graphics elements.
		/// </summary>
		internal void UnregisterXmlFile()
		{
			// Iterates backwards so RemoveAt does not shift the indices still to be visited.
			for (int i = this.m_AssemblyStream.Children.Count - 1; i >= 0; i--)
			{
				if (this.m_AssemblyStream.Children[i] is CommandSite)
				{
					this.m_AssemblyStream.Children.RemoveAt(i);
				}
			}
		}

		/// <summary>
		/// Updates text selection.
		/// </summary>
		/// <param name="value">Markup type.</param>
		/// <param name="states">Selected text fragments.</param>
		/// <param name="screenX">X position.</param>
		/// <param name="screenY">Y position.</param>
		/// <param name="width">Width.</param>
		/// <param name="height">Height.</param>
		internal void FormatDrive(PdfTextMarkupAnnotationType value, PdfTextFragmentCollection states, int screenX, int screenY, int width, int height)
		{
			this.m_path.ProcessSelection(value, states, screenX, screenY, width, height);
		}

		/// <summary>
		/// Calls m_path.ShowCondition.
		/// </summary>
		internal void RebuildTextFile()
		{
			this.m_path.ShowCondition();
		}

		/// <summary>
		/// Highlights searched text selection.
		/// </summary>
		/// <param name="results">Search results.</param>
		internal void FindDeployment(List<PdfVisualTextSearchResult> results)
		{
			this.m_selection.SortAddin(results);
			this.m_selection.InvalidateVisual();
		}

		/// <summary>
		/// Clears text search results.
		/// </summary>
		internal void DeletePane()
		{
			this.m_selection.CopyAddin();
		}

		/// <summary>
		/// Forwards the request to the project.
		/// </summary>
		/// <param name="first">First value.</param>
		/// <param name="second">Second value.</param>
		/// <param name="third">Third value.</param>
		internal void GenerateCommand(int first, int second, int third)
		{
			this.activeCaption.CheckPath(0, first, second, third);
		}

		/// <summary>
		/// Adds or updates activator elements.
		/// </summary>
		/// <param name="activatorList">New activator list.</param>
		internal override void ToggleToolbar(IEnumerable<ActivatorContext> activatorList)
		{
			this.ToggleToolbar(this.m_AssemblyStream, activatorList, 0);
		}

		/// <summary>
		/// Removes unused elements if any.
		/// </summary>
		/// <param name="content">Current activators.</param>
		internal override void RebuildTeltanex(Dictionary<long, ActivatorContext> content)
		{
			this.RebuildTeltanex(this.m_AssemblyStream, content);
		}

		/// <summary>
		/// Scales graphics rendered at another zoom level.
		/// </summary>
		internal override void HideAddin()
		{
			// Activator images are rescaled first, then each page graphics element rescales its
			// own content.
			this.HideAddin(this.m_AssemblyStream);

			for (int i = 0; i < this.m_AssemblyStream.Children.Count; i++)
			{
				CommandSite route = this.m_AssemblyStream.Children[i] as CommandSite;
				if (route != null)
				{
					route.HideAddin();
				}
			}
		}

		/// <summary>
		/// Removes unused graphics.
		/// </summary>
		internal override void CheckPath()
		{
			this.CheckPath(this.m_AssemblyStream);
		}

		/// <summary>
		/// Releases activator graphics.
		/// </summary>
		internal override void AttachBitmap()
		{
			this.AttachBitmap(this.m_AssemblyStream);

			for (int i = 0; i < this.m_AssemblyStream.Children.Count; i++)
			{
				CommandSite route = this.m_AssemblyStream.Children[i] as CommandSite;
				if (route != null)
				{
					route.AttachBitmap();
				}
			}
		}

		/// <summary>
		/// Removes already displayed activators from the list.
		/// </summary>
		/// <param name="content">Activator list.</param>
		internal override void ChangeVector(Dictionary<long, ActivatorContext> content)
		{
			this.ChangeVector(this.m_AssemblyStream, content);
		}

		/// <summary>
		/// Applies new page scale.
		/// </summary>
		internal override void CopyForm()
		{
			this.CopyForm(this.m_AssemblyStream);

			for (int i = 0; i < this.m_AssemblyStream.Children.Count; i++)
			{
				CommandSite route = this.m_AssemblyStream.Children[i] as CommandSite;
				if (route != null)
				{
					route.CopyForm();
				}
			}
		}

		/// <summary>
		/// Removes all activator graphics.
		/// </summary>
		internal override void SelectSolution()
		{
			this.SelectSolution(this.m_AssemblyStream);

			for (int i = 0; i < this.m_AssemblyStream.Children.Count; i++)
			{
				CommandSite route = this.m_AssemblyStream.Children[i] as CommandSite;
				if (route != null)
				{
					route.SelectSolution();
				}
			}
		}

		/// <summary>
		/// Removes all graphics.
		/// </summary>
		internal override void DisablePackage()
		{
			// Page graphics are released before the children list is cleared, while they can still
			// be reached.
			for (int i = 0; i < this.m_AssemblyStream.Children.Count; i++)
			{
				CommandSite route = this.m_AssemblyStream.Children[i] as CommandSite;
				if (route != null)
				{
					route.DisablePackage();
				}
			}

			this.m_AssemblyStream.Children.Clear();
			this.versionEnabled.Clear();
		}

		// Private Methods (3) 

		/// <summary>
		/// Starts drag operation.
		/// </summary>
		private void ClonePane()
		{
			this.m_queue = true;
			this.m_dragLeft = Canvas.GetLeft(this);
			this.m_dragTop = Canvas.GetTop(this);

			PdfThumbnailsView SelHandler = (PdfThumbnailsView)this.activeCaption.ListMenu;
			// The adorner is told whether more than one page is selected.
			this.m_templateAdorner = new QueueAttribute(this, SelHandler.SelectionManager.ProcessSelection > 1);
			AdornerLayer.GetAdornerLayer(this).Add(this.m_templateAdorner);
		}

		/// <summary>
		/// Ends drag operation.
		/// </summary>
		/// <param name="cancel">True to cancel the drop.</param>
		private void DisconnectAspect(bool cancel = false)
		{
			// Capture is released even when no drag is active, so a stray capture cannot remain.
			Mouse.Capture(null);
			if (this.m_queue)
			{
				// The adorner is removed through the layer of its adorned element, the same layer
				// it was added to in ClonePane.
				AdornerLayer.GetAdornerLayer(this.m_templateAdorner.AdornedElement).Remove(this.m_templateAdorner);
				this.m_templateAdorner = null;

				MenuSet SortManager = this.Parent as MenuSet;
				if (SortManager != null)
				{
					// Drop target feedback is cleared before the drop, both on cancel and on
					// commit.
					SortManager.SelectControl();
					if (this.m_EmulatorWindow != null && cancel == false)
					{
						// A drop needs both a target and a non-empty location; otherwise the drag
						// ends with no effect.
						if (!String.IsNullOrEmpty(this.m_KeywordsProperties))
						{
							SortManager.PrintDisk(this.activeCaption as ConnectionEditor, this.m_EmulatorWindow, this.m_KeywordsProperties);
						}
					}
				}
			}

			this.m_queue = false;
			this.m_Sorted = false;
		}

		/// <summary>
		/// Updates drag feedback and drop target.
		/// </summary>
		private void GenerateIcon()
		{
			// The pointer position is taken relative to this element so the adorner offset matches
			// m_FormPosition, which uses the same coordinates.
			Point SelHandlerArea = Mouse.GetPosition(this);

			MenuSet SortManager = this.Parent as MenuSet;
			if (SortManager != null)
			{
				PdfThumbnailsView SelHandler = (PdfThumbnailsView)this.activeCaption.ListMenu;
				Point windowArea = Mouse.GetPosition(SortManager);

				this.m_EmulatorWindow = SortManager.PublishComponent(windowArea.X, windowArea.Y, out this.m_KeywordsProperties);

				// Dropping onto the dragged page itself, or onto a target the selection manager
				// rejects, is not allowed, so the target is cleared.
				if (((object)this.m_EmulatorWindow == (object)this.activeCaption) || (SelHandler.SelectionManager.PrintDisk(this.m_EmulatorWindow)))
				{
					this.m_EmulatorWindow = null;
				}

				this.m_templateAdorner.ProcessAssistant(SelHandlerArea.X - this.m_FormPosition.X, SelHandlerArea.Y - this.m_FormPosition.Y, this.m_EmulatorWindow, this.m_KeywordsProperties);
				if (this.m_EmulatorWindow != null)
				{
					// A valid target gets insertion feedback; otherwise any previous feedback is
					// cleared.
					SortManager.BatchBuildPage(this.m_EmulatorWindow, this.m_KeywordsProperties);
				}
				else
				{
					SortManager.SelectControl();
				}
			}
		}

		#endregion Methods
	}
}
