/*
 * Base for the inspector's pointer tools and the factory that picks one. Create maps an
 * ActionScope value to a tool class, falling back to a plain PointerTool whose mouse, key, paint
 * and value hooks do nothing. Subclasses use ClampToView to keep points inside the page and
 * AddElement to add a new item through the owner's adding and added events. Dispose runs
 * FindPartition, which calls the DeployNode hook depending on currentSyncObject.
 */
#region Usings

using System;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace MivaFen.Inspector
{
    internal class PointerTool : IDisposable
    {
        protected DiskScope owner;
        protected ViewerPage page;
        /// <summary>
        /// Set from the owner's CloneMemory in the constructor and replaced by AttachBitmap.
        /// </summary>
        protected int currentCategory = 0;
        /// <summary>
        /// Flag checked by FindPartition before it calls DeployNode; subclasses may also set it.
        /// </summary>
        protected bool currentSyncObject;

        internal PointerTool(DiskScope owner)
        {
            this.owner = owner;
            currentCategory = owner.CloneMemory;
        }

        internal ViewerPage Page => page;

        internal virtual void OnMouseDown(ViewerPage view, Point location, MouseButtons buttons)
        {
        }

        internal virtual void OnMouseMove(ViewerPage view, Point location, MouseButtons buttons)
        {
        }

        internal virtual void OnMouseUp(ViewerPage view, Point location, MouseButtons buttons)
        {
        }

        internal virtual void TestSelection(ViewerPage view, Point location, MouseButtons buttons)
        {
        }

        internal virtual void AddAspect(ViewerPage view, Point location, MouseButtons buttons)
        {
        }

        /// <summary>
        /// Default answers here and in QuoteWindow come from configured values; subclasses override
        /// them.
        /// </summary>
        internal virtual bool FreeActivator(Point location, MouseButtons buttons)
        {
            return PaneManagerContextEditor.SaveLine(11364) != 0;
        }

        internal virtual bool QuoteWindow(KeyEventArgs e)
        {
            return PaneManagerContextEditor.SaveLine(11368) != 0;
        }

        internal virtual void Paint(System.Drawing.Graphics graphics)
        {
        }

        internal virtual void AttachBitmap(int category)
        {
            currentCategory = category;
        }

        internal virtual void ExitImage(object value)
        {
        }

        /// <summary>
        /// Clamps each coordinate into page's rectangle on its own, e.g. a page at (0, 0) sized 200
        /// by 100 turns (250, -5) into (200, 0). page must be set first.
        /// </summary>
        protected PointF ClampToView(PointF point)
        {
            if (point.X < page.X)
            {
                point.X = page.X;
            }

            if (point.Y < page.Y)
            {
                point.Y = page.Y;
            }

            if (point.X > page.X + page.Width)
            {
                point.X = page.X + page.Width;
            }

            if (point.Y > page.Y + page.Height)
            {
                point.Y = page.Y + page.Height;
            }

            return point;
        }

        /// <summary>
        /// Integer overload: clamps as floats, then the casts truncate any fractional page edge
        /// toward zero.
        /// </summary>
        protected Point ClampToView(Point point)
        {
            PointF p = point;
            p = ClampToView(p);
            point.X = (Int32)p.X;
            point.Y = (Int32)p.Y;
            return point;
        }

        /// <summary>
        /// Creates an item for source, attaches it to the page's document and lets the owner's
        /// handlers accept or refuse it through RaisePictureAdding.
        /// </summary>
        protected void AddElement(SymbolStack source)
        {
            ContextInvoker item = ContextInvoker.CleanComponent(source);
            // FreeActivator takes one configured value while handlers decide and another after the
            // item is added.
            item.FreeActivator = PaneManagerContextEditor.SaveLine(11372) != 0;
            item.TestOutline = page.DocumentPage;
            ActionService args = new ActionService(item);
            owner.RaisePictureAdding(args);
            // ReplaceTextFile, as the handlers left it, decides acceptance; when it is false the
            // item is not added to DisposeMethod and no added event is raised.
            bool accepted = args.ReplaceTextFile;
            if (accepted)
            {
                page.DocumentPage.DisposeMethod.Add(item);
                // A fresh ActionService is built for the added event instead of reusing the one
                // the adding handlers saw.
                args = new ActionService(item);
                owner.RaisePictureAdded(args);
                item.FreeActivator = PaneManagerContextEditor.SaveLine(11376) != 0;
                item.OrderComponent();
            }
        }

        /// <summary>
        /// Every branch, including default, assigns a tool, so the result is never null. Several
        /// values share a class and differ only by constructor arguments: EditTool,
        /// DockingPaneProvider and SymbolService take configured values, and PathEditTool also
        /// takes a different owner member for each value.
        /// </summary>
        internal static PointerTool Create(ActionScope tool, DiskScope owner)
        {
            PointerTool editTool = null;
            switch (tool)
            {
                case ActionScope.managerInitialized:
                    editTool = new PanTool(owner);
                    break;
                case ActionScope.activeMessage:
                    editTool = new EditTool(owner, PaneManagerContextEditor.SaveLine(11380) != 0);
                    break;
                case ActionScope.lastPropStore:
                    editTool = new MethodResolver(owner);
                    break;
                case ActionScope.childVariable:
                    editTool = new NoteTool(owner);
                    break;
                case ActionScope.messageCollection:
                    editTool = new EllipseTool(owner);
                    break;
                case ActionScope.activeManager:
                    editTool = new DockingPaneProvider(owner, PaneManagerContextEditor.SaveLine(11384) != 0);
                    break;
                case ActionScope.addressAvailable:
                    editTool = new DockingPaneProvider(owner, PaneManagerContextEditor.SaveLine(11388) != 0);
                    break;
                case ActionScope.lockMap:
                    editTool = new RectangleTool(owner);
                    break;
                case ActionScope.rootUri:
                    editTool = new RectangleSelectionTool(owner);
                    break;
                case ActionScope.currentName:
                    editTool = new LineTool(owner, null);
                    break;
                case ActionScope.categoryEnabled:
                    editTool = new InkTool(owner);
                    break;
                case ActionScope.childAddress:
                    editTool = new SymbolService(owner, (StoreContext)PaneManagerContextEditor.SaveLine(11392));
                    break;
                case ActionScope.logHeader:
                    editTool = new SymbolService(owner, (StoreContext)PaneManagerContextEditor.SaveLine(11396));
                    break;
                case ActionScope.sessionEnabled:
                    editTool = new SymbolService(owner, (StoreContext)PaneManagerContextEditor.SaveLine(11400));
                    break;
                case ActionScope.dataHeader:
                    editTool = new ShapeTool(owner);
                    break;
                case ActionScope.categorySet:
                    editTool = new EditTool(owner, PaneManagerContextEditor.SaveLine(11404) != 0);
                    break;
                // These seven values all map to FigureTool.
                case ActionScope.nextWrapper:
                case ActionScope.managerEnabled:
                case ActionScope.idAvailable:
                case ActionScope.rootWindow:
                case ActionScope.sessionDisposed:
                case ActionScope.firstPath:
                case ActionScope.lineHeader:
                    editTool = new FigureTool(owner);
                    break;
                case ActionScope.reasonPosition:
                    editTool = new PathEditTool(owner, owner.LoadQueue, (WindowService)PaneManagerContextEditor.SaveLine(11408));
                    break;
                case ActionScope.nameCount:
                    editTool = new PathEditTool(owner, owner.ReplaceMenu, (WindowService)PaneManagerContextEditor.SaveLine(11412));
                    break;
                case ActionScope.currentCategory:
                    editTool = new PathEditTool(owner, owner.FreeMenu, (WindowService)PaneManagerContextEditor.SaveLine(11416));
                    break;
                case ActionScope.currentSyncObject:
                    editTool = new PathEditTool(owner, owner.RegisterMemory, (WindowService)PaneManagerContextEditor.SaveLine(11420));
                    break;
                case ActionScope.pathCount:
                    editTool = new PathEditTool(owner, owner.JoinAction, (WindowService)PaneManagerContextEditor.SaveLine(11424));
                    break;
                // lineAvailable and any unlisted value get the do-nothing base tool.
                case ActionScope.lineAvailable:
                default:
                    editTool = new PointerTool(owner);
                    break;
            }

            return editTool;
        }

        /// <summary>
        /// Turns the flag into 1 or 0 and compares it with a configured value; on a match
        /// DeployNode runs and the flag is reset from another configured value.
        /// </summary>
        private void FindPartition(bool disposing)
        {
            if ((currentSyncObject ? 1 : 0) == PaneManagerContextEditor.SaveLine(11428))
            {
                DeployNode();
                currentSyncObject = PaneManagerContextEditor.SaveLine(11432) != 0;
            }
        }

        /// <summary>
        /// Cleanup hook for subclasses, reached only through Dispose and FindPartition.
        /// </summary>
        protected virtual void DeployNode()
        {
        }

        public void Dispose()
        {
            FindPartition(PaneManagerContextEditor.SaveLine(11436) != 0);
            // Tells the runtime not to finalize this instance after explicit disposal.
            GC.SuppressFinalize(this);
        }
    }
}
