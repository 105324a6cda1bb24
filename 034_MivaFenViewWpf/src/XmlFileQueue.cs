namespace MivaFen.View.Wpf
{
	using System;
	using System.Collections.Generic;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Documents;
	using System.Windows.Input;
	using System.Windows.Media;
	using MivaFen.Annotations;
	using MivaFen.Graphics;
	using MivaFen.View.Forms;
	using MivaFen;

	/// <summary>
	/// Represents PdfVisualAnnotation view logic on WPF platform.
	/// </summary>
	internal class XmlFileQueue : ActionFactory
	{
		
		/// <summary>
		/// Holds the tooltip built by UncheckForm; it is reset to null at the start of every build,
		/// so it never outlives one mouse-enter.
		/// </summary>
		private System.Windows.Controls.ToolTip toolTip;
		/// <summary>
		/// Set on mouse down from the click count and consumed on mouse up, so a double-click is
		/// reported once and then cleared.
		/// </summary>
		private bool doubleClick;
		
		/// <summary>
		/// Initializes a new instance of PdfVisualAnnotationView class.
		/// </summary>
		internal XmlFileQueue(DockingPaneManager visualAnnotation): base(visualAnnotation)
		{
			this.doubleClick = false;
			// A zero initial delay makes the tooltip assigned in OnMouseEnter appear as soon as
			// the pointer enters.
			ToolTipService.SetInitialShowDelay(this, 0);
		}

		/// <summary>
		/// Gets or sets the field toolbox.
		/// </summary>
		/// <value>The field toolbox.</value>
		internal MenuEditor ConnectToolbox
		{
			get
			{
				return nextId;
			}
			set
			{
				nextId = value;
			}
		}

		
		/// <summary>
		/// Represents the field toolbox.
		/// </summary>
		protected MenuEditor nextId;

		#region View logic.

		/// <summary>
		/// Defines how many different visual state needed and create dictionaries to store information 
		/// about visual state and correcponding image visual representation.
		/// </summary>
		protected override void SplitResource()
		{
			// One dictionary per visual state, sized by DisconnectToolbar; RebuildCondition must
			// return an index below this count.
			this.currentVersion = new Dictionary<long, EmulatorHelper>[this.pathDisposed.DisconnectToolbar];
			for (int visualStateIndex = 0; visualStateIndex < this.currentVersion.Length; visualStateIndex++)
			{
				this.currentVersion[visualStateIndex] = new Dictionary<long, EmulatorHelper>();
			}
		}

		/// <summary>
		/// Shows how to obtain visual state from visual annotation appearance state.
		/// </summary>
		/// <returns></returns>
		internal override int RebuildCondition()
		{
			DockingPaneManager xmlFile = this.pathDisposed as DockingPaneManager;

			PdfVisualCheckWidget checkBox = xmlFile.JoinBitmap as PdfVisualCheckWidget;

			// Anything that is not a check widget has a single visual state, index 0.
			if (checkBox == null)
			{
				return 0;
			}

			// Check widgets use state 1 when checked and 0 otherwise, so they need at least two
			// state dictionaries.
			return checkBox.Checked ? 1 : 0;
		}

		/// <summary>
		/// Reloads annotation rendering if it neccessary.
		/// </summary>
		internal override void CopyReference()
		{
			// Position and size are refreshed first, before visibility is decided, and the field
			// toolbox is not shown here.
			this.DisposeDomain(false);

			DockingPaneManager xmlFile = this.pathDisposed as DockingPaneManager;

			// Form fields follow ShowFormFields and every other annotation follows
			// ShowAnnotations; a hidden control is shown again here when its flag is turned
			// back on.
			if (xmlFile is AddinEditor)
			{
				if (!xmlFile.AllocateServer.ShowFormFields)
				{
					this.Visibility = Visibility.Hidden;
					return;
				}
			}

			if (!(xmlFile is AddinEditor))
			{
				if (!xmlFile.AllocateServer.ShowAnnotations)
				{
					this.Visibility = Visibility.Hidden;
					return;
				}
			}

			this.Visibility = Visibility.Visible;
		}

		/// <summary>
		/// Removes,and resets contents information.
		/// </summary>
		internal override void EditRegistry()
		{
			base.EditRegistry();

			// After clearing the images, the field toolbox adorner is removed too, so it does not
			// stay on screen without its control.
			this.ResolveDirectory();
		}

		/// <summary>
		/// Translates visual annotation's coordinates from FrameworkElement unit to page visual rectangle corrdinate system.
		/// </summary>
		/// <param name="left"></param>
		/// <param name="top"></param>
		/// <returns></returns>
		internal override System.Windows.Point HideXmlFile(double left, double top)
		{
			// Scales control units to the visual rectangle. For example, with ActualWidth 100 and
			// a rectangle width 200, left 25 becomes 50.
			left = left / this.ActualWidth * (this.pathDisposed as DockingPaneManager).JoinBitmap.VisualRectangle.Width;
			top = top / this.ActualHeight * (this.pathDisposed as DockingPaneManager).JoinBitmap.VisualRectangle.Height;

			return new System.Windows.Point(left, top);
		}

		#region Rendering logic.


		/// <summary>
		/// Updates position and size of the control.
		/// </summary>
		/// <param name="showFieldToolbox"></param>
		internal  void DisposeDomain(bool showFieldToolbox)
		{
			DockingPaneManager xmlFile = this.pathDisposed as DockingPaneManager;

			// update size and placement only
			PdfDocumentView pdfDocumentView = xmlFile.AllocateServer;

			// Every layout value passes through BuildView, so placement follows the view's current
			// scale.
			Canvas.SetLeft(this, pdfDocumentView.BuildView(xmlFile.ExtractVector));
			Canvas.SetTop(this, pdfDocumentView.BuildView(xmlFile.UpdateAction));

			this.Width = pdfDocumentView.BuildView(xmlFile.ReplaceView);
			this.Height = pdfDocumentView.BuildView(xmlFile.DeleteGroup);

			this.IncreaseNode();

			if (showFieldToolbox)
			{
				Teltanex actionPane = pdfDocumentView.InteractionHandler as Teltanex;

				if (actionPane != null)
				{
					// The toolbox is added only when the action pane accepts this annotation and
					// no toolbox is shown yet, which prevents a second adorner.
					bool resumeEvent = actionPane.UnregisterMenu(xmlFile);

					if (resumeEvent && nextId == null)
					{
						// Index 0 is used while ReduceNetwork is set; otherwise the annotation
						// supplies the index.
						this.AddAddin(actionPane.ReduceNetwork ? 0 : xmlFile.UpdateDomain(), false);
					}
				}
			}
		}

		protected virtual void IncreaseNode()
		{
			 
		}

		#endregion

		/// <summary>
		/// On mouse enter event show tool tip
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseEnter(MouseEventArgs e)
		{
			base.OnMouseEnter(e);

			// show tool tip
			this.ToolTip = UncheckForm(this.pathDisposed as DockingPaneManager);
		}

		/// <summary>
		/// On mouse leave event hide tool tip
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseLeave(MouseEventArgs e)
		{
			base.OnMouseLeave(e);

			this.ToolTip = null;
		}

		protected override void OnToolTipOpening(ToolTipEventArgs e)
		{
			base.OnToolTipOpening(e);

		}

		/// <summary>
		/// Represents a mouse down event logic.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseDown(MouseButtonEventArgs e)
		{
			base.OnMouseDown(e);

			this.doubleClick = e.ClickCount > 1;

			// The press is marked handled only in the DockingPane interaction mode, so other modes
			// let it bubble up to the page.
			e.Handled = this.pathDisposed.AllocateServer.InteractionHandler is DockingPane;
		}
		
		/// <summary>
		/// Represents a mouse up event logic.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseUp(MouseButtonEventArgs e)
		{
			base.OnMouseUp(e);

			PdfDocumentView pdfDocumentView = this.pathDisposed.AllocateServer;

			DockingPaneManager xmlFile = this.pathDisposed as DockingPaneManager;

			System.Windows.Point pagePoint = e.GetPosition(xmlFile.AllocateServer.PagesView);

			PdfPage pdfPage = xmlFile.FreeDirectory.PublishControl.Page;

			PdfPoint visualPoint = xmlFile.FreeDirectory.AttachDialog(xmlFile.AllocateServer.BuildView(pagePoint.X), xmlFile.AllocateServer.BuildView(pagePoint.Y));

			PdfPoint standardPoint = pdfPage.ConvertVisualPointToStandardPoint(visualPoint);

			PdfVisualAnnotationClickEventArgs te = new PdfVisualAnnotationClickEventArgs(xmlFile.JoinBitmap, pagePoint, visualPoint, standardPoint, e.ChangedButton);

			// While a form field is active, neither click nor double-click is raised, but Join
			// below still runs.
			if (!pdfDocumentView.IsFormFieldActive)
			{
				if (this.doubleClick)
				{
					// The flag is cleared before the event is raised so that the next single click
					// is not taken as a double-click.
					this.doubleClick = false;
					pdfDocumentView.RebuildNetwork(te);

					// After a double-click, HideAddin is called on the pages view.
					pdfDocumentView.PagesView.HideAddin();
				}
				else
				{
					this.pathDisposed.AllocateServer.DetachClient(te);
				}
			}

			pdfDocumentView.Join(xmlFile, e.ChangedButton);
		}

		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			// The base is not called and the event is marked handled, so left-button up does not
			// bubble past the annotation.
			e.Handled = true;
		}

		/// <summary>
		/// Represents a mouse right button up event logic.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
		{
			base.OnMouseRightButtonUp(e);

			// The default context menu is requested before the click event is raised.
			if (this.pathDisposed.AllocateServer.ShowDefaultAnnotationContextMenu)
			{
				this.pathDisposed.AllocateServer.FreePane((this.pathDisposed as DockingPaneManager).JoinBitmap);
			}

			DockingPaneManager xmlFile = this.pathDisposed as DockingPaneManager;

			System.Windows.Point pagepoint = e.GetPosition(xmlFile.AllocateServer.PagesView);
			PdfPage pdfPage = xmlFile.FreeDirectory.PublishControl.Page;

			PdfPoint visualPoint = xmlFile.FreeDirectory.AttachDialog(xmlFile.AllocateServer.BuildView(pagepoint.X), xmlFile.AllocateServer.BuildView(pagepoint.Y));

			PdfPoint standardPoint = pdfPage.ConvertVisualPointToStandardPoint(visualPoint);

			PdfVisualAnnotationClickEventArgs te = new PdfVisualAnnotationClickEventArgs(xmlFile.JoinBitmap, pagepoint, visualPoint, standardPoint, e.ChangedButton);

			this.pathDisposed.AllocateServer.ProcessDomain(te);

			e.Handled = true;
		}

		
		/// <summary>
		/// Represents a mouse left button down event logic.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			DockingPaneManager xmlFile = this.pathDisposed as DockingPaneManager;

			Teltanex actionPane = xmlFile.AllocateServer.InteractionHandler as Teltanex;

			if (actionPane == null)
			{
				return;
			}

			// when in form editing mode then don't add action pane for annoation (non field form annotation)
			if (xmlFile.AllocateServer.UserInteractionMode == PdfUserInteractionMode.EditAnnotations && xmlFile.JoinBitmap.Annotation.Type == PdfAnnotationType.Widget
				|| xmlFile.AllocateServer.UserInteractionMode == PdfUserInteractionMode.EditFormFields && xmlFile.JoinBitmap.Annotation.Type != PdfAnnotationType.Widget)
			{
				return;
			}

			System.Windows.Point point = e.GetPosition(xmlFile.AllocateServer.PagesView);

			// Coordinates are rounded to the nearest pixel; clicks that CheckStore rejects do
			// nothing and stay unhandled.
			if (!this.pathDisposed.CheckStore((int)(point.X + 0.5), (int)(point.Y + 0.5)))
			{
				return;
			}

			AdornerLayer layer = AdornerLayer.GetAdornerLayer(this);

			// With Ctrl held, the selection is extended; the second argument is false when this
			// control already shows a toolbox. Without Ctrl, ExtractAspect runs first and then
			// this annotation is shown.
			if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
			{
				if (this.nextId != null)
				{
					actionPane.ShowMenu(this.pathDisposed as DockingPaneManager, false);
				}
				else
				{
					actionPane.ShowMenu(this.pathDisposed as DockingPaneManager, true);
				}
			}
			else
			{
				actionPane.ExtractAspect();
				actionPane.ShowMenu(this.pathDisposed as DockingPaneManager, true);
			}

			e.Handled = true;
		}

		/// <summary>
		/// Show field toolbox field.
		/// </summary>
		internal void AddAddin(int index, bool focused)
		{
			AdornerLayer layer = System.Windows.Documents.AdornerLayer.GetAdornerLayer(this);

			// When there is no adorner layer (the control is not yet in a visual tree), no toolbox
			// is created and nextId stays null.
			if (layer != null)
			{
				DockingPaneManager xmlFile = this.pathDisposed as DockingPaneManager;

				this.nextId = xmlFile.ConnectToolbox(index, focused);

				layer.Add(this.nextId);
			}
		}

		/// <summary>
		/// Hides field toolbox field.
		/// </summary>
		internal void ResolveDirectory()
		{
			// if field toolbox visible, then hide it.
			if (this.nextId != null)
			{
				// when tool bar is hidden then also tool tip for the tool bar must be removed, otherwise 
				// it will appear on the screen, even if tool bar is hidden.
				
				this.nextId.ToolTip = null;

				AdornerLayer layer = System.Windows.Documents.AdornerLayer.GetAdornerLayer(this);
				// nextId is cleared only when the adorner layer is found; otherwise the toolbox
				// reference is kept.
				if (layer != null)
				{
					layer.Remove(this.nextId);

					this.nextId.ViewActivity();

					this.nextId = null;
				}
			}
		}

		/// <summary>
		/// Shows annotation Title and Contents on popup ToolTip if it has none empty values. If both empty returns null.
		/// </summary>
		internal System.Windows.Controls.ToolTip UncheckForm(DockingPaneManager visualAnnotation)
		{
			// The field is always cleared here, so the null check just below never finds a
			// previous tooltip.
			this.toolTip = null;
			if (visualAnnotation.AllocateServer.AnnotationToolTips != null)
			{
				if (this.toolTip != null)
				{
					this.toolTip.Content = null;
					this.toolTip = null;
				}

				StackPanel stackPanel = new StackPanel { Orientation = Orientation.Vertical };

				TextBox titleTextBox = new TextBox { FontWeight = FontWeights.Bold, TextWrapping = TextWrapping.Wrap, Background = new SolidColorBrush(Colors.Transparent), BorderThickness = new Thickness(0.0D) };
				TextBox contentsTextBox = new TextBox { TextWrapping = TextWrapping.Wrap, Background = new SolidColorBrush(Colors.Transparent), BorderThickness = new Thickness(0.0D) };

				string title = visualAnnotation.AllocateServer.AnnotationToolTips.CheckProcess(visualAnnotation.JoinBitmap);

				if (!string.IsNullOrEmpty(title))
				{
					titleTextBox.Text = title;
				}

				string contents = visualAnnotation.AllocateServer.AnnotationToolTips.NavigateDialog(visualAnnotation.JoinBitmap);

				if (!string.IsNullOrEmpty(contents))
				{
					contentsTextBox.Text = contents;
				}

				// For field widgets, the title is cleared and the contents are replaced by the
				// field's alternate name, ignoring the tooltip provider's text.
				PdfVisualFieldWidget visualField = visualAnnotation.JoinBitmap as PdfVisualFieldWidget;
				if (visualField != null)
				{
					titleTextBox.Text = "";
					contentsTextBox.Text = visualField.VisualField.Field.AlternateName;
				}

				
				PdfVisualAnnotationToolTipContentRequestedEventArgs e = new PdfVisualAnnotationToolTipContentRequestedEventArgs(visualAnnotation.JoinBitmap, titleTextBox.Text, contentsTextBox.Text);

				// Handlers can rewrite the title and contents; the values they return take
				// precedence.
				visualAnnotation.AllocateServer.ToggleBitmap(e);

				titleTextBox.Text = e.Title;
				contentsTextBox.Text = e.Contents;

				bool uiElementsAreEmpty = true;

                int padTitle = 1;
				if (!string.IsNullOrEmpty(titleTextBox.Text))
				{
					padTitle =  stackPanel.Children.Add(titleTextBox);
					uiElementsAreEmpty = false;
				}
				if (!string.IsNullOrEmpty(contentsTextBox.Text))
				{
					int padContents = stackPanel.Children.Add(contentsTextBox);
					uiElementsAreEmpty = false;
				}

				// When both texts end up empty, no tooltip is created and null is returned.
				if (!uiElementsAreEmpty)
				{
					this.toolTip = new ToolTip();
					this.toolTip.Content = stackPanel;
				}
			}

			// Show tool tip only; if "toolTip" is not null; Otherwise, don't return empty tool tip.
			// Fire PdfVisualAnnotationToolTipPopup event for visual annotation as well as for visual field.
			if (this.toolTip != null)
			{
				/*
				 * Till the moment, when this tool tip's content equal "Title", "Contents" accordingly
				 * TextBox UI controls has been created; When ToolTip has been created. Consequently,
				 * when in event handler client requests actual size of underlined UI controls he got a
				 * zero size. To avoid this, we have to update tool tip size. 
				 */
				PdfVisualAnnotationToolTipPopupEventArgs te = new PdfVisualAnnotationToolTipPopupEventArgs(visualAnnotation.JoinBitmap, false, new Size(this.toolTip.ActualWidth, this.toolTip.ActualHeight));

				visualAnnotation.AllocateServer.UnregisterXmlFile(te);

				// A handler can cancel the tooltip, or size it by giving both a positive width and
				// a positive height; a zero in either keeps automatic sizing.
				if (te.Cancel)
				{
					this.toolTip = null;
				}
				else if (te.ToolTipSize.Width > 0.0D)
				{
					if (te.ToolTipSize.Height > 0.0D)
					{
						this.toolTip.Width = te.ToolTipSize.Width;
						this.toolTip.Height = te.ToolTipSize.Height;
					}
				}
			}

			return this.toolTip;
		}

		#endregion
	}
}
