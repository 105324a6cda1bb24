/*
 * Routes keyboard and mouse input on the document's pages surface to the owning PdfDocumentView
 * and its InteractionHandler. For each pointer event, DockingPaneDesigner finds the visible
 * GroupDictionary under the pointer and converts the point into that page's local, visual and
 * standard coordinates. On mouse up it raises page or annotation click callbacks. A double-click
 * is noticed on mouse down and kept in allowUserDefaultAction. Only the following mouse up acts on
 * it: that release picks the double-click variants of the callbacks and then clears the flag.
 * GroupService is a canvas that reaches the view through its GroupDictionary.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using MivaFen.View.Forms;
using MivaFen;
using MivaFen.Graphics;
using System.Windows.Automation.Peers;
using System.Windows.Input;
using MivaFen.View;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Canvas tied to one GroupDictionary; it keeps no state of its own beyond that reference.
    /// </summary>
    class GroupService : Canvas
    {
        GroupDictionary parent;
        internal GroupService(GroupDictionary parent)
        {
            this.parent = parent;
        }
        
        /// <summary>
        /// Reads the view through the GroupDictionary on every call, so it follows whatever
        /// DisconnectStream the parent currently returns.
        /// </summary>
        internal PdfDocumentView RegisterTemplate
        {
            get
            {                
                return this.parent.DisconnectStream;                
            }
        }
    }
   
    class DockingPaneDesigner : Canvas
    {
        PdfDocumentView pdfView;

        /// <summary>
        /// Set true by a mouse down with ClickCount above 1, and cleared by the next mouse up or by
        /// UnregisterPane. While true, mouse up raises the double-click callbacks instead of the
        /// single-click ones.
        /// </summary>
        bool allowUserDefaultAction;
        
        internal DockingPaneDesigner(PdfDocumentView pdfView)            
        {
            this.pdfView = pdfView;
            this.ClipToBounds = true;
            // A Transparent brush, unlike no background, makes the whole canvas hit-testable, so
            // clicks on empty space between pages still reach these handlers.
            this.Background = System.Windows.Media.Brushes.Transparent;
            this.SnapsToDevicePixels = true;
            this.allowUserDefaultAction = false;
            // Lets OnPreviewMouseDown give the canvas keyboard focus, so OnKeyDown receives the
            // scroll keys.
            this.Focusable = true;
        }

        /// <summary>
        /// Drops a pending double-click so the next mouse up is handled as a single click;
        /// WindowEditor calls it after raising the annotation double-click itself.
        /// </summary>
        internal void UnregisterPane()
        {
            this.allowUserDefaultAction = false;
        }  
       
        /// <summary>
        /// Returns the first visible page container whose SortMethod accepts the point, or null
        /// when the point lies outside every visible page. Coordinates are truncated by the int
        /// cast, so x 12.9 is tested as 12.
        /// </summary>
        private GroupDictionary DisposeMemory(double x, double y)
        {
            GroupDictionary pageContainer = null;
            foreach (var item in this.pdfView.VisiblePages)
            {
                if (item.SortMethod((int)x, (int)y))
                {
                    pageContainer = item;
                    break;
                }
            }
            return pageContainer;
        }       

        protected override void OnKeyDown(System.Windows.Input.KeyEventArgs e)
        {
            base.OnKeyDown(e);
            // Keys are acted on only when the interaction handler's DisposeOptions accepts the
            // event; any key not listed below is left unhandled so it keeps routing.
            if (this.pdfView.InteractionHandler.DisposeOptions(e))
            {
                switch (e.Key)
                {
                    case System.Windows.Input.Key.Home:
                        this.pdfView.BatchBuildDrive();                        
                        e.Handled = true;
                        break;
                    case System.Windows.Input.Key.End:
                        this.pdfView.TestTreeNode();
                        e.Handled = true;
                        break;
                    case System.Windows.Input.Key.PageUp:
                        // Page keys move by one full client height, arrow keys by a tenth of the
                        // height or width. Up and Left pass positive values, Down and Right
                        // negative ones; with a client height of 800, PageUp passes 800 and Down
                        // passes -80.
                        this.pdfView.SearchVector(0, this.pdfView.AvailableClientSize.Height);
                        e.Handled = true;
                        break;
                    case System.Windows.Input.Key.PageDown:
                        this.pdfView.SearchVector(0, -this.pdfView.AvailableClientSize.Height);
                        e.Handled = true;
                        break;
                    case System.Windows.Input.Key.Up:
                        this.pdfView.SearchVector(0, this.pdfView.AvailableClientSize.Height / 10);
                        e.Handled = true;
                        break;
                    case System.Windows.Input.Key.Down:
                        this.pdfView.SearchVector(0, -this.pdfView.AvailableClientSize.Height / 10);
                        e.Handled = true;
                        break;
                    case System.Windows.Input.Key.Left:
                        this.pdfView.SearchVector(this.pdfView.AvailableClientSize.Width / 10, 0);
                        e.Handled = true;
                        break;
                    case System.Windows.Input.Key.Right:
                        this.pdfView.SearchVector(-this.pdfView.AvailableClientSize.Width / 10, 0);
                        e.Handled = true;
                        break;
                }
            }
        }                

        protected override void OnPreviewMouseDown(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(e);            
            // Takes keyboard focus on every press so the arrow and page keys work, but leaves
            // focus where it is while a form field is active.
            if (!this.pdfView.IsFormFieldActive)
            {
                this.Focus();
            }
        }

        protected override void OnMouseDown(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);
            // With no document available the press is ignored entirely.
            if (!this.pdfView.IsDocumentAvailable)
            {
                return;
            }
            // stackPoint stays at (0,0) when the press misses every page.
            Point stackPoint = new Point();
            Point position = e.GetPosition(this.pdfView);
            GroupDictionary pageContainer = this.DisposeMemory(position.X, position.Y);
            if (pageContainer != null)
            {
                
                // Goes through screen coordinates to turn a point relative to the view into one
                // relative to the element reached through GenerateTextFile and DisposeOptions,
                // whatever lies between them in the visual tree.
                Point screenPoint = this.pdfView.PointToScreen(position);
                stackPoint = (pageContainer.GenerateTextFile as ProjectFactory).DisposeOptions.PointFromScreen(screenPoint);
            }

            // A second or later click only sets the flag and returns, so DisposeWindow is not
            // called for it; the double-click is acted on at mouse up.
            if (e.ClickCount > 1)
            {
                this.allowUserDefaultAction = true;
                return;
            }

            this.pdfView.InteractionHandler.DisposeWindow(pageContainer, position, stackPoint, e.ChangedButton);
        }

        protected override void OnMouseLeftButtonDown(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
        }



        protected override void OnMouseMove(System.Windows.Input.MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (!this.pdfView.IsDocumentAvailable)
            {
                return;
            }
            Point stackPoint = new Point();
            Point position = e.GetPosition(this.pdfView);
            GroupDictionary pageContainer = this.DisposeMemory(position.X, position.Y);

            // Unlike mouse down, the local point is measured against the element the handler
            // tracks in InsertPath, not the page under the pointer, so it follows that element
            // even when the pointer is over another page or none.
            if (this.pdfView.InteractionHandler.InsertPath != null)
            {
                if (this.pdfView.InteractionHandler.InsertPath.GenerateTextFile != null)
                {                    
                    Point screenPoint = this.pdfView.PointToScreen(position);
                    stackPoint = (this.pdfView.InteractionHandler.InsertPath.GenerateTextFile as ProjectFactory).DisposeOptions.PointFromScreen(screenPoint);
                }
            }

            // Moves are always reported as the left button, whichever buttons are pressed.
            this.pdfView.InteractionHandler.AttachFunction(pageContainer, position, stackPoint, MouseButton.Left);
        }

        protected override void OnMouseUp(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnMouseUp(e);
            if (!this.pdfView.IsDocumentAvailable)
            {
                return;
            }
            Point position = e.GetPosition(this.pdfView);
            GroupDictionary pageContainer = this.DisposeMemory(position.X, position.Y);
            if (pageContainer != null)
            {                
                // Page and annotation click events are raised only when CloneStub accepts the
                // release position and button.
                if (this.pdfView.InteractionHandler.CloneStub(position, e.ChangedButton))
                {
                    // A click on a page other than the current one first navigates to that page's
                    // index; CloneStub is then asked again because navigation happens in between.
                    if (this.pdfView.PageNumber != this.pdfView.Document.Pages.IndexOf(pageContainer.DisposeOptions))
                    {                       
                        this.pdfView.NavigateNode(this.pdfView.Document.Pages.IndexOf(pageContainer.DisposeOptions));
                    }
                    if (this.pdfView.InteractionHandler.CloneStub(position, e.ChangedButton))
                    {
                        PdfPage page = pageContainer.DisposeOptions.Page;                        
                        PdfPoint visualPoint = pageContainer.SearchNode(this.pdfView.ExtractEmulator(position.X), this.pdfView.ExtractEmulator(position.Y));                        
                        PdfPoint point = page.ConvertVisualPointToStandardPoint(visualPoint);                        
                        // Adding 0.5 before the int cast rounds non-negative coordinates to the
                        // nearest pixel, so 10.6 becomes 11, whereas the page lookup truncates.
                        AspectLoader annotationContainer = pageContainer.ResolveComponent((int)((position.X) + 0.5), (int)((position.Y) + 0.5));
                        // A hit annotation gets annotation events; otherwise the click is reported
                        // on the page itself.
                        if (annotationContainer != null)
                        {
                            PdfVisualAnnotationClickEventArgs args = new PdfVisualAnnotationClickEventArgs(annotationContainer.PrintBitmap, position, visualPoint, point, e.ChangedButton);
                            // The double-click flag picks the callback: ExtractStore for a
                            // double-click, GenerateAssembly for a single one.
                            if(this.allowUserDefaultAction)
                            {                               
                                this.pdfView.ExtractStore(args);
                            }
                            else
                            {
                                this.pdfView.GenerateAssembly(args);
                            }
                            // On the right button the default context menu is shown only if
                            // enabled, and RegisterStream is raised either way.
                            if (e.ChangedButton == MouseButton.Right)
                            {
                                if(this.pdfView.ShowDefaultAnnotationContextMenu)
                                {
                                    this.pdfView.LoadAssistant(annotationContainer.PrintBitmap);
                                }
                                this.pdfView.RegisterStream(args);
                            }
                            // BuildView runs for every annotation hit, whatever the button or
                            // click count.
                            this.pdfView.BuildView(annotationContainer, e.ChangedButton);
                        }
                        else
                        {
                            
                            PdfVisualPageClickEventArgs args = new PdfVisualPageClickEventArgs(pageContainer.DisposeOptions, this.pdfView.PageNumber, position, visualPoint, point, e.ChangedButton);
                            if (this.allowUserDefaultAction)
                            {
                                this.pdfView.CheckVector(args);
                            }
                            else
                            {                                
                                this.pdfView.InsertOutline(args);                                
                            }
                            if (e.ChangedButton == MouseButton.Right)
                            {
                                if(this.pdfView.ShowDefaultPageContextMenu)
                                {
                                    this.pdfView.RemoveForm(pageContainer.DisposeOptions);
                                }
                                this.pdfView.CloseForm(args);
                            }
                        }
                    }
                }
            }            
            // This step runs even when no page was hit, so the interaction handler sees every
            // release; pageContainer may be null here.
            Point stackPoint = new Point();
            if (this.pdfView.InteractionHandler.InsertPath != null)
            {
                if (this.pdfView.InteractionHandler.InsertPath.GenerateTextFile != null)
                {
                    Point screenPoint = this.pdfView.PointToScreen(position);
                    stackPoint = (this.pdfView.InteractionHandler.InsertPath.GenerateTextFile as ProjectFactory).DisposeOptions.PointFromScreen(screenPoint);
                }
            }
            // Clearing the flag ends the double-click, so the next press starts fresh.
            if (this.allowUserDefaultAction)
            {
                this.allowUserDefaultAction = false;
                this.pdfView.InteractionHandler.SearchNode(pageContainer, position, stackPoint, e.ChangedButton);
            }
            else
            {
                this.pdfView.InteractionHandler.BatchBuildProject(pageContainer, position, stackPoint, e.ChangedButton);
            }
        }        
    }
}
