/*
 * Shows one annotation element as a tiled view on a page canvas and turns mouse input on it into
 * viewer actions. UpdatePlacement and UpdateBounds size and place it from the element's
 * DPI-adjusted bounds, and hide it according to the viewer's form-field or annotation display
 * option. A mouse-down records whether it was a double click, and the next mouse-up uses that to
 * raise either a double-click or a click event before activating the annotation. Left-button-down
 * changes the selection of an AnnotationEditAssistant, and ShowSelectionAdorner and
 * HideSelectionAdorner add and remove the adorner whose presence marks this view as selected.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using MivaFen.Graphics;


namespace MivaFen.View.Wpf
{
    /// <summary>
    /// The base annotation element adorner implementation.
    /// </summary>
    internal class AnnotationView : TiledView
    {
	    #region Declarations

		/// <summary>
		/// Holds the tooltip last built by CreateToolTip; it is reset to null at the start of every
		/// build, so a stale tooltip is never returned.
		/// </summary>
		private ToolTip toolTip;

		/// <summary>
		/// Whether the last mouse down was a double click.
		/// </summary>
		private bool isDoubleClick;

		#endregion Declarations

		#region Methods

		#region Initialization

		/// <summary>
		/// Initializes a new instance of the <see cref="MivaFen.View.Wpf.AnnotationView"/> class.
		/// </summary>
		/// <param name="annotationElement">The annotation element.</param>
		internal AnnotationView(AnnotationElement annotationElement)
            : base(annotationElement)
        {
            // The flag is set by OnMouseDown and consumed and cleared by OnMouseUp.
            isDoubleClick = false;
            // A zero initial delay makes the tooltip assigned in OnMouseEnter appear at once
            // instead of after the default hover delay.
            ToolTipService.SetInitialShowDelay(this, 0);
        }

		#endregion Initialization

		#region Properties

		/// <summary>
		/// Gets or sets the annotation transformator.
		/// </summary>
		/// <value>The annotation transformator.</value>
		internal SelectionAdorner SelectionAdorner
        {
			get
			{
				return selectionAdorner;
			}
			set
			{
				selectionAdorner = value;
			}
        }

		/// <summary>
		/// Gets the annotation element.
		/// </summary>
		/// <value>The annotation element.</value>
		private AnnotationElement AnnotationElement
        {
            get
            {
                // Null when the viewed item is not an AnnotationElement; every member that reads
                // this property assumes it is one.
                return item as AnnotationElement;
            }
        }

		/// <summary>
		/// Non-null only while an adorner added by ShowSelectionAdorner is in the adorner layer;
		/// Ctrl-click and UpdateBounds read this null check as "this view is currently selected".
		/// </summary>
		protected SelectionAdorner selectionAdorner;

		#endregion Properties

		/// <summary>
		/// Replaces any existing tile dictionaries with one empty dictionary per layer of the item,
		/// so all cached tiles are dropped.
		/// </summary>
		protected override void CreateLayerTiles()
		{
			// One dictionary per entry, sized from the owner's LayerCount.
			layerTiles = new Dictionary<long, Tile>[item.LayerCount];

			// Each dictionary maps a long key to a Tile for that layer; the keys are supplied by
			// code outside this class.
			for (int i = 0; i < this.layerTiles.Length; i++)
			{
				this.layerTiles[i] = new Dictionary<long, Tile>();
			}
		}

		/// <summary>
		/// Returns the layer index: 1 for a check widget whose Checked value is true, and 0 for an
		/// unchecked check widget and for any other kind of annotation.
		/// </summary>
		internal override int GetLayer()
		{
			MivaFen.View.Forms.PdfVisualCheckWidget cb = (item as AnnotationElement).VisualAnnotation as MivaFen.View.Forms.PdfVisualCheckWidget;
			if (cb == null)
			{
				return 0;
			}
			else
			{
				// Checked is compared with true, so a false value, or a missing value if the
				// property is nullable, gives layer 0.
				return cb.Checked == true ? 1 : 0;
			}
		}

		/// <summary>
		/// Re-places the view without showing a selection adorner, then applies visibility; the two
		/// branches below are mutually exclusive, because every element either is or is not a
		/// WidgetAnnotationElement.
		/// </summary>
		internal override void UpdatePlacement()
		{
			// Passing false means placement updates never create a selection adorner; only callers
			// that pass true can do that.
			this.UpdateBounds(false);

			AnnotationElement annotation = item as AnnotationElement;

			if (annotation is WidgetAnnotationElement)
			{
				if (annotation.Viewer.ShowFormFields == false)
				{
					// Form fields and other annotations are hidden by separate display options;
					// each branch hides or shows the element again.
					this.Visibility = Visibility.Hidden;
				}
				else
				{
					this.Visibility = Visibility.Visible;
				}
			}

            if (annotation is WidgetAnnotationElement == false)
            {
                if (annotation.Viewer.ShowAnnotations == false)
                {
                    this.Visibility = Visibility.Hidden;
                }
                else
                {
                    this.Visibility = Visibility.Visible;
                }
            }
		}

		/// <summary>
		/// Call this method after annotation or form field state changed.
		/// </summary>
		internal override void Reset()
		{
			base.Reset();
			this.HideSelectionAdorner();
		}


		/// <summary>
		/// Scales a point local to this element to the size of the annotation's visual rectangle;
		/// for example, with an ActualWidth of 200, a rectangle width of 100 and x = 50, the result
		/// is 25 (50 / 200 * 100).
		/// </summary>
		internal override Point ToPageUnits(double x, double y)
		{
			x = ((double)x / this.ActualWidth) * this.AnnotationElement.VisualAnnotation.VisualRectangle.Width;
			y = ((double)y / this.ActualHeight) * this.AnnotationElement.VisualAnnotation.VisualRectangle.Height;

			return new Point(x, y);
		}

		/// <summary>
		/// Call this method when page preview width or height changes or on page preview layouting.
		/// </summary>
		internal void UpdateBounds(bool showSelection)
		{

			// The element's left, top, width and height are all passed through the viewer's screen
			// DPI adjustment before they set the canvas position and the size.
			AnnotationElement annotation = (item as AnnotationElement);
			IPdfView options = annotation.Viewer;

            Canvas.SetLeft(this, options.AdjustSizeWithScreenDpi(annotation.Left));
            Canvas.SetTop(this, options.AdjustSizeWithScreenDpi(annotation.Top));
            
			this.Width = options.AdjustSizeWithScreenDpi(annotation.Width);
			this.Height= options.AdjustSizeWithScreenDpi(annotation.Height);

			// A hook that subclasses can override to react after the new position and size have
			// been set.
			this.OnBoundsUpdated();

			if (showSelection == true)
			{
				AnnotationEditAssistant interactionHandler = options.ActiveInteractionHandler as AnnotationEditAssistant;

				if (interactionHandler != null)
				{
					// The null check keeps a second adorner from being added on top of one that is
					// already shown when bounds are updated repeatedly.
					if (interactionHandler.IsSelected(annotation) == true && this.selectionAdorner == null)
					{
                      	// When the handler reports HasSelection, the mask passed is 0; otherwise
                      	// the annotation's own resizable mask is used, and skipFirstMouseUp is
                      	// false.
                      	this.ShowSelectionAdorner( interactionHandler.HasSelection == true ? 0: annotation.GetResizableMask(), false);
					}
				}
			}
		}

		protected virtual void OnBoundsUpdated()
        {
        }

		/// <summary>
		/// Overload this method to display annotation tool tip. You can create tool tip by yourself also.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseEnter(MouseEventArgs e)
		{
			base.OnMouseEnter(e);

			// Only shown annotations that are not replies get a tooltip, and it is rebuilt on
			// every mouse enter so that it reflects the current content and the event handlers.
			if (this.AnnotationElement.IsShown == true)
			{
				if (AnnotationElement.IsReply == false)
				{
                    this.ToolTip = this.CreateToolTip(this.AnnotationElement);
				}
			}
		}

		/// <summary>
		/// Occurs when the mouse leaves the AnnotationElement.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseLeave(MouseEventArgs e)
		{
			base.OnMouseLeave(e);
			// Clearing the tooltip on leave means the next enter always builds a new one through
			// CreateToolTip.
			this.ToolTip = null;
		}

		protected override void OnToolTipOpening(ToolTipEventArgs e)
		{
			base.OnToolTipOpening(e);
		}

		/// <summary>
		/// Overload this method to process MouseDown System.Windows.RoutedEvent. You must set e.Handled = true to prevent event bubbling.
		/// </summary>
		/// <param name="e"></param>
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);

			// Hidden annotations and replies are ignored, so no double-click state is recorded for
			// them and the event is not marked handled.
			if (this.AnnotationElement.IsShown == false || AnnotationElement.IsReply == true)
			{
				return;
			}

			// A ClickCount above 1 marks the following mouse-up as a double click.
			this.isDoubleClick = e.ClickCount > 1;

            // The event stops here only under the PanAndScanAssistant handler; otherwise it bubbles on to
            // the page canvas.
            e.Handled = this.item.Viewer.ActiveInteractionHandler is PanAndScanAssistant;
         }

		/// <summary>
		/// Overload this method to process MouseLeftButtonUp System.Windows.RoutedEvent. You must set e.Handled = true to prevent event bubbling.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseUp(MouseButtonEventArgs e)
		{
			base.OnMouseUp(e);

            AnnotationElement annotation = item as AnnotationElement;
            // The click path below runs only when the viewer is a PdfDocumentView and the
            // annotation is shown and is not a reply.
            PdfDocumentView documentView = annotation.Viewer as PdfDocumentView;

            if (documentView != null)
            {
                if (annotation.IsShown == true)
                {
                    if (annotation.IsReply == false)
                    {
                        Point pointOnPagesView = e.GetPosition(documentView.PagesView);

                        PdfPage page = annotation.Page.VisualPage.Page;
                        // The position relative to the pages view is DPI-adjusted and mapped to a
                        // point on the visual page, then converted to a standard page point; all
                        // three points go into the event arguments.
                        PdfPoint pointOnPage = annotation.Page.ToPagePoint(annotation.Viewer.AdjustSizeWithScreenDpi(pointOnPagesView.X), annotation.Viewer.AdjustSizeWithScreenDpi(pointOnPagesView.Y));
                        PdfPoint pointOnStandardPage = page.ConvertVisualPointToStandardPoint(pointOnPage);

						PdfVisualAnnotationClickEventArgs eventArgs = new PdfVisualAnnotationClickEventArgs(annotation.VisualAnnotation, pointOnPagesView,
                            pointOnPage, pointOnStandardPage, e.ChangedButton);

                        // Click events are suppressed while a form field is active, but
                        // ActivateAnnotation below still runs.
                        if (documentView.IsFormFieldActive == false)
                        {
                            if (this.isDoubleClick == true)
                            {
                                // Clearing the flag before raising the event ensures that the next
                                // mouse-up, unless it is preceded by another double click, raises
                                // a plain click.
                                this.isDoubleClick = false;
                                documentView.RaiseAnnotationDoubleClick(eventArgs);
                                // Also clears the pages view's double-click state, so the same
                                // double click is not handled a second time further up.
                                documentView.PagesView.ResetDoubleClick();
                            }
                            else
                            {
								documentView.RaiseAnnotationClick(eventArgs);
							}
						}

						documentView.ActivateAnnotation(annotation, e.ChangedButton);
                    }
                }
            }
        }

        /// <summary>
        /// Base is not called; the event is marked handled only for shown annotations that are not
        /// replies, so those left-button-ups go no further.
        /// </summary>
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            e.Handled = this.AnnotationElement.IsShown == true && this.AnnotationElement.IsReply == false;
        }

		/// <summary>
		/// Runs the right-click path: the default context menu is shown first if the viewer allows
		/// it, and then the context-menu event is raised with the same three points that a click
		/// computes.
		/// </summary>
		protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
		{
			base.OnMouseRightButtonUp(e);

            AnnotationElement annotation = item as AnnotationElement;
            PdfDocumentView documentView = annotation.Viewer as PdfDocumentView;

            if (documentView != null)
            {
                if (annotation.IsShown == true)
                {
                    if (annotation.IsReply == false)
                    {
                        if (documentView.ShowDefaultAnnotationContextMenu == true)
                        {
                            documentView.ShowAnnotationContextMenu(this.AnnotationElement.VisualAnnotation);
                        }

                        Point pointOnPagesView = e.GetPosition(documentView.PagesView);

                        PdfPage page = annotation.Page.VisualPage.Page;
                        PdfPoint pointOnPage = annotation.Page.ToPagePoint(annotation.Viewer.AdjustSizeWithScreenDpi(pointOnPagesView.X), annotation.Viewer.AdjustSizeWithScreenDpi(pointOnPagesView.Y));
                        PdfPoint pointOnStandardPage = page.ConvertVisualPointToStandardPoint(pointOnPage);

						PdfVisualAnnotationClickEventArgs eventArgs = new PdfVisualAnnotationClickEventArgs(annotation.VisualAnnotation, pointOnPagesView,
                            pointOnPage, pointOnStandardPage, e.ChangedButton);

						documentView.RaiseAnnotationContextMenu(eventArgs);

                        // Marking the event handled keeps the right-click from also being
                        // processed by elements further up.
                        e.Handled = true;
                    }
                }
            }
        }

		/// <summary>
		/// Occurs when System.Windows.UIElement.MouseLeftButtonDown event occurs on annotation element.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
		{
            // Selects or deselects this annotation on left-button-down; base is not called, and
            // the event is marked handled only when the selection was actually changed.
            AnnotationElement annotation = item as AnnotationElement;
            PdfDocumentView documentView = annotation.Viewer as PdfDocumentView;

            if (documentView != null)
            {
                if (annotation.IsShown == true)
                {
                    if (annotation.IsReply == false)
                    {
						AnnotationEditAssistant interactionHandler = documentView.ActiveInteractionHandler as AnnotationEditAssistant;

						// Selection applies only while an AnnotationEditAssistant is the active
						// interaction handler.
						if (interactionHandler == null)
                        {
							return;
                        }

						// Because && binds tighter than ||, this reads as (EditAnnotations and
						// widget) or (EditFormFields and not widget): in annotation-edit mode
						// widgets are not selectable, and in form-field mode only widgets are.
						if ((documentView.UserInteractionMode == PdfUserInteractionMode.EditAnnotations) && annotation.VisualAnnotation.Annotation.Type == MivaFen.Annotations.PdfAnnotationType.Widget ||
							(documentView.UserInteractionMode == PdfUserInteractionMode.EditFormFields) && annotation.VisualAnnotation.Annotation.Type != MivaFen.Annotations.PdfAnnotationType.Widget)
						{
							return;
						}

						Point pointOnPagesView = e.GetPosition(documentView.PagesView);

						// Hit-tests the item with coordinates rounded to the nearest integer, for
						// example (10.6, 4.4) becomes (11, 4); a press outside the item's area
						// leaves the selection unchanged.
						if (item.Contains((int)(pointOnPagesView.X + 0.5), (int)(pointOnPagesView.Y + 0.5)) == false)
						{
							return;
						}

						AdornerLayer layer = AdornerLayer.GetAdornerLayer(this);

						// With either Ctrl key held, the selection of this annotation is toggled,
						// using the adorner reference as its current state; without Ctrl, the
						// selection becomes this annotation alone.
						if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
						{
							if (this.selectionAdorner != null)
							{
								interactionHandler.SetSelected(item as AnnotationElement, false);
							}
							else
							{
								interactionHandler.SetSelected(item as AnnotationElement, true);
							}
						}
						else
						{
							interactionHandler.ClearSelection();
							interactionHandler.SetSelected(item as AnnotationElement, true);
						}

						e.Handled = true;
                    }
                }
            }
		}

		/// <summary>
		/// Call this method to display selection adorner.
		/// </summary>
		/// <param name="resizableMask"></param>
		/// <param name="skipFirstMouseUp"></param>
		internal void ShowSelectionAdorner(int resizableMask, bool skipFirstMouseUp)
		{
			// No adorner layer exists before the element is in a visual tree; then nothing is
			// shown and selectionAdorner stays null.
			AdornerLayer layer = AdornerLayer.GetAdornerLayer(this);

			if (layer != null)
			{
                AnnotationElement annotation = item as AnnotationElement;
				// The adorner is created by the annotation element from the given resizable mask
				// and skip flag, and the reference is kept so that HideSelectionAdorner can remove
				// it later.
				this.selectionAdorner = annotation.CreateSelectionAdorner(resizableMask, skipFirstMouseUp);
				layer.Add(this.selectionAdorner);
			}
		}

		/// <summary>
		/// Call this method to hide annotation resizing adorner.
		/// </summary>
		internal void HideSelectionAdorner()
		{
			// Nothing happens when no adorner is shown, so this can be called freely, as Reset
			// does.
			if (this.selectionAdorner != null)
			{
				this.selectionAdorner.ToolTip = null;

				AdornerLayer layer = AdornerLayer.GetAdornerLayer(this);

				// If the layer cannot be found, selectionAdorner is kept, so a later call can still
				// remove it.
				if (layer != null)
				{
					layer.Remove(this.selectionAdorner);
					// Handlers are detached after removal, and the field is set to null so that
					// UpdateBounds and Ctrl-click see the view as unselected.
					selectionAdorner.DetachHandlers();
					this.selectionAdorner = null;
				}
			}
		}

        /// <summary>
        /// Builds a tooltip for the annotation, or returns null when the viewer is not a
        /// PdfDocumentView, has no AnnotationToolTips, ends up with both texts empty, or has the
        /// popup cancelled by a handler.
        /// </summary>
        internal ToolTip CreateToolTip(AnnotationElement annotationElement)
        {
            this.toolTip = null;

            PdfDocumentView documentView = annotationElement.Viewer as PdfDocumentView;
            if (documentView != null)
            {
                if (documentView.AnnotationToolTips != null)
                {
                    if (this.toolTip != null)
                    {
                        this.toolTip.Content = null;
                        this.toolTip = null;
                    }

                    StackPanel panel = new StackPanel()
                    {
                        Orientation = Orientation.Vertical
                    };

                    // The title and the contents are borderless, transparent, wrapping text boxes;
                    // the title is bold, and they are stacked vertically in the panel.
                    TextBox titleText = new TextBox()
                    {
                        FontWeight = FontWeights.Bold,
                        TextWrapping = TextWrapping.Wrap,
                        Background = new SolidColorBrush(Colors.Transparent),
                        BorderThickness = new Thickness(0),
                    };

                    TextBox contentsText = new TextBox()
                    {
                        TextWrapping = TextWrapping.Wrap,
                        Background = new SolidColorBrush(Colors.Transparent),
                        BorderThickness = new Thickness(0),
                    };

                    string title = documentView.AnnotationToolTips.ResolveTitle(annotationElement.VisualAnnotation);

                    if (!string.IsNullOrEmpty(title))
                    {
                        titleText.Text = title;
                    }

                    string contents = documentView.AnnotationToolTips.ResolveContents(annotationElement.VisualAnnotation);

                    if (!string.IsNullOrEmpty(contents))
                    {
                        contentsText.Text = contents;
                    }

                    // For a field widget, the resolved texts are replaced: the title is cleared
                    // and the contents become the field's alternate name.
                    Forms.PdfVisualFieldWidget fw = annotationElement.VisualAnnotation as Forms.PdfVisualFieldWidget;
                    if (fw != null)
                    {
                        titleText.Text = "";
                        contentsText.Text = fw.VisualField.Field.AlternateName;
                    }

                    // The handlers of the content-requested event receive the current title and
                    // contents, and the values they leave in the arguments replace both texts.
                    PdfVisualAnnotationToolTipContentRequestedEventArgs eventArgs = new PdfVisualAnnotationToolTipContentRequestedEventArgs(annotationElement.VisualAnnotation, titleText.Text, contentsText.Text);

                    documentView.RaiseAnnotationToolTipContentRequested(eventArgs);

                    titleText.Text = eventArgs.Title;
                    contentsText.Text = eventArgs.Contents;

                    // Despite its name, this flag turns false as soon as either text is added, and
                    // the tooltip is created only in that case.
                    bool addContent = true;

                    // Only non-empty texts are added, so an empty title gives a tooltip that holds
                    // only the contents.
                    if (!string.IsNullOrEmpty(titleText.Text))
                    {
                        int titleTextIndex = panel.Children.Add(titleText);
                        addContent = false;
                    }

                    if (!string.IsNullOrEmpty(contentsText.Text))
                    {
                        int contentsTextIndex = panel.Children.Add(contentsText);
                        addContent = false;
                    }

                    if (!addContent)
                    {
                        this.toolTip = new ToolTip();
                        this.toolTip.Content = panel;
                    }
                }
            }

            if (this.toolTip != null)
            {
                // Raises the popup event with the tooltip's current actual size; a handler can
                // cancel the tooltip or request a size.
                PdfVisualAnnotationToolTipPopupEventArgs eventArgs = new PdfVisualAnnotationToolTipPopupEventArgs(annotationElement.VisualAnnotation, false, new Size(this.toolTip.ActualWidth, this.toolTip.ActualHeight));

                documentView.RaiseAnnotationToolTipPopup(eventArgs);

                if (eventArgs.Cancel)
                {
                    this.toolTip = null;
                }
                else if (eventArgs.ToolTipSize.Width > 0)
                {
                    if (eventArgs.ToolTipSize.Height > 0)
                    {
                        this.toolTip.Width = eventArgs.ToolTipSize.Width;
                        this.toolTip.Height = eventArgs.ToolTipSize.Height;
                    }
                }
            }

            return this.toolTip;
		}
		#endregion Methods
    }
}
