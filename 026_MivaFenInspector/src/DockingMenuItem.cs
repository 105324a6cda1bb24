/*
 * Implements a drag tool: on release, the rectangle the user dragged on a BookmarkStack becomes a
 * new FunctionTable entry. Mouse down records the start point. Mouse move repaints the affected
 * screen area through an offscreen bitmap. Mouse up builds an entry of the kind held in
 * addressMap, copies the style's colours and pen width into it, and hands it to ChangeVector to be
 * added. The style comes from the designer's DeploymentType, taken when the tool is built.
 */
using System;

using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using MivaFen;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Represents a mouse tool.
    /// </summary>
    internal class ProcessEventArgs : AddinSet
    {

        internal ProcessEventArgs(TemplateDesigner firstContainer) : base(firstContainer)
        {
        }
    }

    /// <summary>
    /// Represents a shape mouse tool.
    /// </summary>
    internal class AssistantService : ProcessEventArgs
    {

        /// <summary>
        /// The kind of entry to create on mouse up, taken from the designer in the constructor.
        /// </summary>
        private AssemblyTable addressMap;
        /// <summary>
        /// True between a left-button press on a target and the next release. Move and release
        /// events do nothing while it is false.
        /// </summary>
        private bool firstContainer;
        private Point activeAddress, userDataDisposed;
        /// <summary>
        /// The screen area repainted by the last DisableAspect call. It is joined with the next
        /// rectangle so that the old area is repainted too.
        /// </summary>
        private Rectangle currentNode;
        private DeploymentType timer;


        internal AssistantService(TemplateDesigner firstContainer) : base(firstContainer)
        {
            currentNode = new Rectangle();
            timer = firstContainer.FreeResource;
            addressMap = firstContainer.LoadAspect;
        }

        internal override bool AttachAspect(Point firstContainer, MouseButtons activeAddress)
        {
            // True once the pointer has moved away from the press point while the left button is
            // down. The point argument is not used.
            return (this.activeAddress.X != userDataDisposed.X || this.activeAddress.Y != userDataDisposed.Y) && activeAddress == MouseButtons.Left;
        }

        internal override void RemoveToolbar(BookmarkStack firstContainer, Point activeAddress, MouseButtons userDataDisposed)
        {
            if (userDataDisposed == MouseButtons.Left & (firstContainer != null))
            {
                this.firstContainer = true;
                this.activeAddress = activeAddress;
                this.userDataDisposed = activeAddress;
                // Kept so that mouse up reaches the target that was pressed on, whatever stack the
                // release event reports.
                reasonInstance = firstContainer;
            }
        }

        internal override void DisposeOutline(BookmarkStack firstContainer, Point activeAddress, MouseButtons userDataDisposed)
        {
            if (this.firstContainer)
            {
                if (versionToken.BuildPlugin)
                {
                    activeAddress = GenerateImage(activeAddress);
                }

                DisableAspect(firstContainer, activeAddress, false);
            }
        }

        internal override void BatchBuildDeployment(BookmarkStack firstContainer, Point activeAddress, MouseButtons userDataDisposed)
        {
            if (!this.firstContainer)
                return;
            // Cleared first, so further move events do nothing until the next press.
            this.firstContainer = false;

            if (versionToken.BuildPlugin)
            {
                activeAddress = GenerateImage(activeAddress);
            }

            DisableAspect(reasonInstance, activeAddress, true);
            FunctionTable annotationElement = null;
            string filePath = @"program/example_documents/project_info/Action_Provider_Setting_" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss");
            // Picks the entry type from addressMap. Directory and Deployment entries also set a
            // collection action on their first item and a disabled state on their second.
            // Deployment appends a MemoryAttribute before that.
            switch (addressMap)
            {
                case AssemblyTable.Package:
                    {
                        annotationElement = new DirectoryDictionary(filePath);
                        break;
                    }
                case AssemblyTable.Directory:
                    {
                        annotationElement = new ConfigList(filePath);
                        (annotationElement.EditStub[0] as FileSet).OrderAction = @"Collection";
                        (annotationElement.EditStub[1] as DockingPaneSite).OpenControl = ConfigQueue.Disable;
                        break;
                    }
                case AssemblyTable.Deployment:
                    {
                        annotationElement = new MenuToken(filePath);
                        annotationElement.EditStub.Add(new MemoryAttribute());
                        (annotationElement.EditStub[0] as FileSet).OrderAction = @"Collection";
                        (annotationElement.EditStub[1] as DockingPaneSite).OpenControl = ConfigQueue.Disable;
                        break;
                    }
                case AssemblyTable.Symbol:
                    {
                        annotationElement = new DriveScope(filePath);
                        break;
                    }
                case AssemblyTable.Action:
                    {
                        annotationElement = new SymbolSettings(filePath);
                        break;
                    }
                case AssemblyTable.Property:
                    {
                        annotationElement = new SolutionSite(filePath);
                        break;
                    }
                case AssemblyTable.Provider:
                    {
                        annotationElement = new Pane(filePath);
                        break;
                    }

            }
            // By now DisableAspect has reset currentNode to the final normalised rectangle, so the
            // entry's first item gets UpdatePage of exactly the dragged area.
            annotationElement.EditStub[0].InsertContext = reasonInstance.UpdatePage(currentNode);
            var fillBrush = timer.ReduceAspect;
            if (fillBrush is object)
            {
                // Only the red, green and blue parts of the brush colour are copied. Alpha is not
                // carried over.
                OptionsOptions pageA = new OptionsOptions(fillBrush.Color.R, fillBrush.Color.G, fillBrush.Color.B);
                annotationElement.EditStub[0].UpdateControl = pageA;
            }
            var drawPen = timer.Publish;
            if (drawPen is object)
            {
                OptionsOptions pageA1 = new OptionsOptions(drawPen.Color.R, drawPen.Color.G, drawPen.Color.B);
                annotationElement.EditStub[0].IncreaseTemplate = pageA1;
                // The pen colour goes to IncreaseTemplate and its width to EditSelection, again
                // without alpha.
                annotationElement.EditStub[0].EditSelection = drawPen.Width;
            }
            ChangeVector(annotationElement);
        }

        /// <summary>
        /// Wraps the entry with ProjectInfo.NavigateDevice and adds it to the target's
        /// RemoveToolbar collection. When SaveToolbar is set, a LineOptions record goes to
        /// IncreaseTextFile first. Its HideSolution value, read back afterwards, decides whether
        /// the add happens. Without SaveToolbar the add always happens.
        /// </summary>
        protected void ChangeVector(FunctionTable firstContainer)
        {
            ProjectInfo annotationForm = ProjectInfo.NavigateDevice(firstContainer);
            // DisablePane stays false while the item is set up and is set to true only after the
            // item has been added.
            annotationForm.DetachControl[0].DisablePane = false;
            annotationForm.ReplaceConnection = false;
            bool redoResult = true;
            if (versionToken.SaveToolbar)
            {
                annotationForm.DetachControl[0].DisposeDirectory = reasonInstance.RemoveToolbar;
                LineOptions addingRecord = new LineOptions(annotationForm);
                versionToken.IncreaseTextFile(addingRecord);
                redoResult = addingRecord.HideSolution;
            }

            if (redoResult)
            {
                reasonInstance.RemoveToolbar.DetachControl.Add(annotationForm);

                if (versionToken.UpdateTeltanex)
                {

                    LineOptions redoRecord = new LineOptions(annotationForm);
                    versionToken.ViewBitmap(redoRecord);
                }


                annotationForm.DetachControl[0].DisablePane = true;
                annotationForm.DetachControl[0].AllocatePane();
            }
        }

        /// <summary>
        /// Moves the current point, then repaints the union of the previous and new rectangles
        /// offscreen and copies the result to the screen in one draw. The third argument decides
        /// whether DeleteProject paints the shape into that bitmap.
        /// </summary>
        private void DisableAspect(BookmarkStack firstContainer, Point activeAddress, bool userDataDisposed)
        {
            this.userDataDisposed = activeAddress;
            int currentNodeX = this.activeAddress.X;
            // Normalises the rectangle so width and height are never negative. For example,
            // dragging from (50,40) to (20,70) gives x 20, width 30, y 40 and height 30.
            int currentNodeWidth = this.userDataDisposed.X - this.activeAddress.X;
            if (currentNodeWidth < 0)
            {
                currentNodeX = this.userDataDisposed.X;
                currentNodeWidth = -currentNodeWidth;
            }

            int currentNodeY = this.activeAddress.Y;
            int currentNodeHeight = this.userDataDisposed.Y - this.activeAddress.Y;
            if (currentNodeHeight < 0)
            {
                currentNodeY = this.userDataDisposed.Y;
                currentNodeHeight = -currentNodeHeight;
            }

            Rectangle rectangle = new Rectangle(currentNodeX, currentNodeY, currentNodeWidth, currentNodeHeight);
            // IsEmpty is true only when X, Y, width and height are all zero, as before the first
            // call. In that case no union is made, and only a margin-sized square at the origin is
            // redrawn.
            if (!currentNode.IsEmpty)
            {
                if (!currentNode.Contains(rectangle))
                {
                    currentNode = Rectangle.Union(currentNode, rectangle);
                }
            }

            int index = 1;
            if (timer.Publish is object)
            {
                // Adds a margin around the area so that the pen's stroke is covered. A width of
                // 1.875 gives (int)2.875 = 2 pixels on each side. With no pen the margin stays 1.
                index = (int)(timer.Publish.Width + 1f);
            }

            using (Bitmap drawingImage = new Bitmap(currentNode.Width + 2 * index, currentNode.Height + 2 * index, PixelFormat.Format32bppArgb))
            {
                using (System.Drawing.Graphics drawingGraphics = Graphics.FromImage(drawingImage))
                {
                    // Shifts drawing so that the area's top-left corner, minus the margin, lands
                    // at bitmap pixel (0,0). CheckToolbar and DeleteProject can then draw in stack
                    // coordinates.
                    drawingGraphics.TranslateTransform(-currentNode.X + index, -currentNode.Y + index);
                    versionToken.CheckToolbar(drawingGraphics, new Rectangle(currentNode.X - index, currentNode.Y - index, currentNode.Width + 2 * index, currentNode.Height + 2 * index), true, null);
                    if (userDataDisposed)
                    {
                        DeleteProject(drawingGraphics);
                    }
                }

                using (System.Drawing.Graphics displaySurface = versionToken.CreateGraphics())
                {
                    displaySurface.DrawImageUnscaled(drawingImage, currentNode.X - index, currentNode.Y - index);
                }
            }

            // Only the new rectangle is kept, so the next call repaints this one together with the
            // one after it.
            currentNode.X = currentNodeX;
            currentNode.Y = currentNodeY;
            currentNode.Width = currentNodeWidth;
            currentNode.Height = currentNodeHeight;
        }

        /// <summary>
        /// Draws the current drag rectangle through ShowPane(0).DeployProject using the tool's
        /// style, normalised the same way as in DisableAspect. It does nothing when no drag is
        /// active.
        /// </summary>
        internal override void DeleteProject(System.Drawing.Graphics firstContainer)
        {
            if (this.firstContainer)
            {
                int currentNodeX = activeAddress.X;
                int currentNodeWidth = userDataDisposed.X - activeAddress.X;
                if (currentNodeWidth < 0)
                {
                    currentNodeX = userDataDisposed.X;
                    currentNodeWidth = -currentNodeWidth;
                }

                int currentNodeY = activeAddress.Y;
                int currentNodeHeight = userDataDisposed.Y - activeAddress.Y;
                if (currentNodeHeight < 0)
                {
                    currentNodeY = userDataDisposed.Y;
                    currentNodeHeight = -currentNodeHeight;
                }

                versionToken.ShowPane(0).DeployProject(firstContainer, new Rectangle(currentNodeX, currentNodeY, currentNodeWidth, currentNodeHeight), timer);
            }
        }
    }
}
