/*
 * A focusable, clipped, transparent canvas over the viewer's pages that turns keyboard and mouse
 * input into viewer actions. Each mouse event is hit-tested against the visible pages by
 * ExtractIcon. It is then forwarded, with its point in viewer and in handler coordinates, to the
 * active interaction handler, which is cast to TreeNodeOptions. Key presses become scrolling and
 * navigation calls when the handler accepts them. On mouse up the class picks the hit annotation
 * or page, converts the point to PDF coordinates and raises click or double-click events.
 * optionsCollection carries a double click from mouse down until the next mouse up or until
 * SearchTextFile clears it.
 */
using MivaFen.Annotations;
using MivaFen.Graphics;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MivaFen.Forms;
using System.Windows.Media;

namespace MivaFen.View.Wpf
{
    internal class ResourceInfo : Canvas
    {
        /// <summary>
        /// The owning viewer. Its ActiveInteractionHandler is cast directly to TreeNodeOptions, so
        /// it must be of that type or the cast throws InvalidCastException.
        /// </summary>
        private PdfDocumentView valuesEnabled;
        /// <summary>
        /// Double-click flag: set in OnMouseDown, read and cleared in OnMouseUp, and also cleared
        /// by SearchTextFile.
        /// </summary>
        private bool optionsCollection;

        internal ResourceInfo(PdfDocumentView valuesEnabled)
        {
            this.valuesEnabled = valuesEnabled;
            this.ClipToBounds = true;
            // A Transparent brush, unlike a null background, makes the whole canvas hit-testable,
            // so it receives mouse events over empty areas. Focusable lets it receive key events.
            this.Background = Brushes.Transparent;
            this.SnapsToDevicePixels = true;
            optionsCollection = false;
            this.Focusable = true;
        }

        /// <summary>
        /// Clears a pending double click so that the next mouse up here is handled as a single
        /// click.
        /// </summary>
        internal void SearchTextFile()
        {
            optionsCollection = false;
        }

        /// <summary>
        /// Returns the first visible page whose CleanBitmap accepts the truncated point, for
        /// example (12.9, 4.2) tested as (12, 4). Returns null when no page is hit.
        /// </summary>
        private StoreLayout ExtractIcon(double valuesEnabled, double optionsCollection)
        {
            StoreLayout callbackCollector = null;

            foreach (var view in this.valuesEnabled.VisiblePages)
            {
                if (view.CleanBitmap((int)valuesEnabled, (int)optionsCollection))
                {
                    callbackCollector = view;
                    break;
                }
            }

            return callbackCollector;
        }



        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            // Keys act only when the handler's ResolveAction accepts the event. Home calls
            // BatchBuildDialog and End calls DisableNetwork. PageUp/PageDown move by the full
            // client height and the arrow keys by a tenth of it. Up and Left pass positive
            // offsets, Down and Right negative ones; with a height of 800, PageUp passes 800 and
            // Down passes -80.
            if (((TreeNodeOptions)valuesEnabled.ActiveInteractionHandler).ResolveAction(e))
            {
                switch (e.Key)
                {
                    case Key.Home:
                    {
                        valuesEnabled.BatchBuildDialog();
                        e.Handled = true;
                        break;
                    }

                    case Key.End:
                    {
                        valuesEnabled.DisableNetwork();
                        e.Handled = true;
                        break;
                    }

                    case Key.PageUp:
                    {
                        valuesEnabled.ShowXmlFile(0, valuesEnabled.AvailableClientSize.Height);
                        e.Handled = true;
                        break;
                    }

                    case Key.PageDown:
                    {
                        valuesEnabled.ShowXmlFile(0, -valuesEnabled.AvailableClientSize.Height);
                        e.Handled = true;
                        break;
                    }

                    case Key.Up:
                    {
                        valuesEnabled.ShowXmlFile(0, valuesEnabled.AvailableClientSize.Height / 10);
                        e.Handled = true;
                        break;
                    }

                    case Key.Down:
                    {
                        valuesEnabled.ShowXmlFile(0, -valuesEnabled.AvailableClientSize.Height / 10);
                        e.Handled = true;
                        break;
                    }

                    case Key.Left:
                    {
                        valuesEnabled.ShowXmlFile(valuesEnabled.AvailableClientSize.Width / 10, 0);
                        e.Handled = true;
                        break;
                    }

                    case Key.Right:
                    {
                        valuesEnabled.ShowXmlFile(-valuesEnabled.AvailableClientSize.Width / 10, 0);
                        e.Handled = true;
                        break;
                    }
                }
            }
        }

        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(e);

            // Focus is taken so keys reach OnKeyDown, except while a form field is active, so the
            // field keeps focus.
            if (!valuesEnabled.IsFormFieldActive)
            {
                this.Focus();
            }
        }

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);

            if (!valuesEnabled.IsDocumentAvailable)
            {
                return;
            }

            // Stays (0,0) when no page is under the pointer.
            Point p = new Point();
            
            Point con = e.GetPosition(valuesEnabled);
            StoreLayout recInf = ExtractIcon(con.X, con.Y);

            if (recInf != null)
            {
                // The viewer-relative point goes through screen coordinates to land in the space
                // of the hit page's UpdateProject element.
                Point screenPoint = valuesEnabled.PointToScreen(con);
                p = (recInf.RebuildAddin as MenuDesigner).UpdateProject.PointFromScreen(screenPoint);
            }
            
            // A double click only sets the flag and returns. The handler's BuildReference is not
            // called for it; OnMouseUp then takes the double-click path.
            if (e.ClickCount > 1)
            {
                optionsCollection = true;
                return;
            }
              
            ((TreeNodeOptions)valuesEnabled.ActiveInteractionHandler).BuildReference(recInf, con, p, e.ChangedButton);
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // Only defers to the base class.
            base.OnMouseLeftButtonDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (!valuesEnabled.IsDocumentAvailable)
            {
                return;
            }

            // Stays (0,0) unless the handler has a CopyView with a RebuildAddin. The conversion
            // uses the handler's CopyView, not the page under the pointer.
            Point systeminfo = new Point();

            Point visualAssembly = e.GetPosition(valuesEnabled);
            StoreLayout serAssemblie = ExtractIcon(visualAssembly.X, visualAssembly.Y);

            TreeNodeOptions tabContainer = (TreeNodeOptions)valuesEnabled.ActiveInteractionHandler;

            if (tabContainer.CopyView != null)
            {
                if (tabContainer.CopyView.RebuildAddin != null)
                {
                    Point screenPoint = valuesEnabled.PointToScreen(visualAssembly);
                    systeminfo = ((MenuDesigner)tabContainer.CopyView.RebuildAddin).UpdateProject.PointFromScreen(screenPoint);
                }
            }

            // Always reports MouseButton.Left, whatever button is pressed, and may pass a null
            // page when the pointer is between pages.
            tabContainer.CleanStore(serAssemblie, visualAssembly, systeminfo, System.Windows.Input.MouseButton.Left);
        }

        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            base.OnMouseUp(e);

            if (!valuesEnabled.IsDocumentAvailable)
            {
                return;
            }

            Point systeminfo = e.GetPosition(valuesEnabled);
            StoreLayout serAssemblie = ExtractIcon(systeminfo.X, systeminfo.Y);
            TreeNodeOptions tabContainer = (TreeNodeOptions)valuesEnabled.ActiveInteractionHandler;

            if (serAssemblie != null)
            {
                if (tabContainer.EnableDockingPane(systeminfo, e.ChangedButton))
                {
                    // Makes the clicked page current when its index differs from PageNumber,
                    // before any click event is raised.
                    if (valuesEnabled.PageNumber != valuesEnabled.Document.Pages.IndexOf(serAssemblie.EnableDockingPane))
                    {
                        valuesEnabled.UpdateActivator(valuesEnabled.Document.Pages.IndexOf(serAssemblie.EnableDockingPane));
                    }

                    if (tabContainer.EnableDockingPane(systeminfo, e.ChangedButton))
                    {
                        PdfPage page = serAssemblie.EnableDockingPane.Page;
                        // Same conversion as in PartitionScope: DPI-adjusted viewer point to page
                        // visual point, then to a standard PDF point.
                        PdfPoint pdfVisualPoint = serAssemblie.DisableCondition(valuesEnabled.AdjustSizeWithScreenDpi(systeminfo.X), valuesEnabled.AdjustSizeWithScreenDpi(systeminfo.Y));
                        PdfPoint pdfPoint = page.ConvertVisualPointToStandardPoint(pdfVisualPoint);

                        // Rounds to the nearest pixel and looks for an annotation there. A hit
                        // raises annotation events; a miss raises page events.
                        ConnectionScope lineClick = serAssemblie.FindLine((int)(systeminfo.X + 0.5), (int)(systeminfo.Y + 0.5));

                        if (lineClick != null)
                        {
                            PdfVisualAnnotationClickEventArgs eventArgs = new PdfVisualAnnotationClickEventArgs(lineClick.OrderProcess, systeminfo, pdfVisualPoint, pdfPoint, e.ChangedButton);

                            // The double-click flag picks DisconnectServer over ShowMemory. A
                            // right-button release also sets up the context menu when allowed and
                            // calls BuildToolbar.
                            if (optionsCollection)
                            {
                                valuesEnabled.DisconnectServer(eventArgs);
                            }
                            else
                            {
                                valuesEnabled.ShowMemory(eventArgs);
                            }

                            if (e.ChangedButton == MouseButton.Right)
                            {
                                if (valuesEnabled.ShowDefaultAnnotationContextMenu)
                                {
                                    valuesEnabled.ReplaceConfig(lineClick.OrderProcess);
                                }

                                valuesEnabled.BuildToolbar(eventArgs);
                            }

                            valuesEnabled.ReduceAssembly(lineClick, e.ChangedButton);
                        }
                        else
                        {
                            PdfVisualPageClickEventArgs pageClick = new PdfVisualPageClickEventArgs(serAssemblie.EnableDockingPane,  valuesEnabled.PageNumber, systeminfo, pdfVisualPoint, pdfPoint, e.ChangedButton);

                            // Page clicks follow the same pattern: AllocatePackage for a double
                            // click, DeployContext otherwise, and the page context menu plus
                            // ChangeMethod on the right button.
                            if (optionsCollection)
                            {
                                valuesEnabled.AllocatePackage(pageClick);
                            }
                            else
                            {
                                valuesEnabled.DeployContext(pageClick);
                            }

                            if (e.ChangedButton == MouseButton.Right)
                            {
                                if (valuesEnabled.ShowDefaultPageContextMenu)
                                {
                                    valuesEnabled.DeleteBitmap(serAssemblie.EnableDockingPane);
                                }
                                valuesEnabled.ChangeMethod(pageClick);
                            }
                        }

                    }
                }


            }

            // Same handler-space conversion as in OnMouseMove; it stays (0,0) without a CopyView
            // and RebuildAddin.
            Point screenPoint = new Point();

            if (tabContainer.CopyView != null)
            {
                if (tabContainer.CopyView.RebuildAddin != null)
                {
                    Point actualP = valuesEnabled.PointToScreen(systeminfo);
                    screenPoint = ((MenuDesigner)tabContainer.CopyView.RebuildAddin).UpdateProject.PointFromScreen(actualP);
                }
            }



            // Runs even when no page was hit. A pending double click is cleared and goes to
            // DisableXmlFile; otherwise the release goes to HideControl.
            if (optionsCollection)
            {
                optionsCollection = false;
                tabContainer.DisableXmlFile(serAssemblie, systeminfo, screenPoint, e.ChangedButton);
            }
            else
            {
                tabContainer.HideControl(serAssemblie, systeminfo, screenPoint, e.ChangedButton);
            }
        }
    }
}
