/*
 * Value types for a point and a rectangle, plus a class chain that pairs a PaneManager kind with
 * page data. NetworkInvoker holds an AssemblyStream position and a FormDictionary size and exposes
 * their four numbers as flat properties. ConnectGroup intersects two rectangles in place, and
 * DisposeDrive merges two into one bounding rectangle. ConnectionManager holds the kind and a free
 * object slot, ServerContext adds a page and its index, and TeltanexStack and DockingPaneEditor
 * build on ServerContext.
 */
using System;

namespace MivaFen.View.Win
{
    internal struct AssemblyStream
    {
        private int x;
        private int y;

        /// <summary>
        /// Both fields are zeroed first because a struct constructor must assign every field before
        /// it may call the X and Y setters.
        /// </summary>
        internal AssemblyStream(int x, int y)
        {
            this.x = 0;
            this.y = 0;
            X = x;
            Y = y;
        }

        internal int X
        {
            get { return x; }
            set { x = value; }
        }

        internal int Y
        {
            get { return y; }
            set { y = value; }
        }
    }

    internal struct NetworkInvoker
    {
        private AssemblyStream location;
        private FormDictionary size;

        public NetworkInvoker(int x, int y, int width, int height)
        {
            this.location = new AssemblyStream(x, y);
            this.size = new FormDictionary(width, height);
        }

        public NetworkInvoker(AssemblyStream location, FormDictionary size)
        {
            this.location = location;
            this.size = size;
        }

        /// <summary>
        /// AssemblyStream is a struct, so this getter returns a copy, and changes made to that copy
        /// never reach the rectangle. UnregisterDirectory and TogglePage write the stored field
        /// directly.
        /// </summary>
        internal AssemblyStream JoinSymbol
        {
            get { return location; }
            set { location = value; }
        }

        internal FormDictionary CheckStub
        {
            get { return size; }
            set { size = value; }
        }

        internal int UnregisterDirectory
        {
            get { return location.X; }
            set { location.X = value; }
        }

        internal int TogglePage
        {
            get { return location.Y; }
            set { location.Y = value; }
        }

        internal int JoinSelection
        {
            get { return size.Width; }
            set { size.Width = value; }
        }

        internal int EditMethod
        {
            get { return size.Height; }
            set { size.Height = value; }
        }

        /// <summary>
        /// Shrinks this rectangle to its overlap with other: left and top take the larger start,
        /// while right and bottom take the smaller end. For example, (0,0,10,10) and (5,5,10,10)
        /// give (5,5,5,5). Rectangles that only touch keep a zero width or height.
        /// </summary>
        internal void ConnectGroup(NetworkInvoker other)
        {
            int left, top;
            int right, bottom;
            left = Math.Max(this.UnregisterDirectory, other.UnregisterDirectory);
            top = Math.Max(this.TogglePage, other.TogglePage);
            right = Math.Min(this.UnregisterDirectory + this.JoinSelection, other.UnregisterDirectory + other.JoinSelection);
            bottom = Math.Min(this.TogglePage + this.EditMethod, other.TogglePage + other.EditMethod);
            // With no overlap, such as (0,0,2,2) against (5,5,2,2) where left 5 exceeds right 2,
            // the result is (0,0,0,0) instead of a negative size.
            if (left > right || top > bottom)
            {
                left = top = right = bottom = 0;
            }
            this.location.X = left;
            this.location.Y = top;
            this.size.Width = right - left;
            this.size.Height = bottom - top;
        }

        /// <summary>
        /// Returns a new bounding rectangle and leaves both inputs unchanged: (0,0,2,2) and
        /// (5,5,2,2) give (0,0,7,7). A zero-size input still pulls the bounds toward its position.
        /// </summary>
        internal static NetworkInvoker DisposeDrive(NetworkInvoker first, NetworkInvoker second)
        {
            int left, top;
            int right, bottom;
            left = Math.Min(first.UnregisterDirectory, second.UnregisterDirectory);
            top = Math.Min(first.TogglePage, second.TogglePage);
            right = Math.Max(first.UnregisterDirectory + first.JoinSelection, second.UnregisterDirectory + second.JoinSelection);
            bottom = Math.Max(first.TogglePage + first.EditMethod, second.TogglePage + second.EditMethod);
            return new NetworkInvoker(left, top, right - left, bottom - top);
        }
    }

    internal class TeltanexStack : ServerContext
    {
        protected System.Collections.Generic.Dictionary<Annotations.PdfVisualAnnotation, int> userDataCollection;

        /// <summary>
        /// The dictionary reference is stored, not copied, so the caller's later changes show
        /// through JoinSelection.
        /// </summary>
        internal TeltanexStack(PaneManager kind, System.Collections.Generic.Dictionary<Annotations.PdfVisualAnnotation, int> annotations, PdfVisualPage page, int pageIndex) : base(kind, page, pageIndex)
        {
            this.userDataCollection = annotations;
        }

        internal System.Collections.Generic.Dictionary<Annotations.PdfVisualAnnotation, int> JoinSelection
        {
            get { return userDataCollection; }
        }
    }

    internal class ConnectionManager
    {
        protected PaneManager urlDisposed;
        /// <summary>
        /// An untyped slot that stays null until something assigns it through ConnectGroup. The
        /// kind beside it has no setter and is fixed at construction.
        /// </summary>
        protected object valuesAvailable;

        internal ConnectionManager(PaneManager kind)
        {
            urlDisposed = kind;
        }

        internal PaneManager EditMethod
        {
            get { return urlDisposed; }
        }

        internal object ConnectGroup
        {
            get { return valuesAvailable; }
            set { valuesAvailable = value; }
        }
    }

    internal class ServerContext : ConnectionManager
    {
        protected int captionSet;
        protected PdfVisualPage parentWrapper;

        internal ServerContext(PaneManager kind, PdfVisualPage page, int pageIndex) : base(kind)
        {
            parentWrapper = page;
            captionSet = pageIndex;
        }

        internal int DisposeDrive
        {
            get { return captionSet; }
        }

        internal PdfVisualPage BuildReference
        {
            get { return parentWrapper; }
        }
    }

    internal class DockingPaneEditor : ServerContext
    {
        /// <summary>
        /// Always uses the captionSet kind, so callers pass only the page and its index.
        /// </summary>
        internal DockingPaneEditor(PdfVisualPage page, int pageIndex) : base(PaneManager.captionSet, page, pageIndex)
        {

        }
    }

	internal enum DockingPaneManager
    {
        userDataCollection,
        urlDisposed,
        valuesAvailable,
        captionSet,
        parentWrapper,
        variableHeader,
        outputDisposed,
        dataList,
        nodeAvailable,
        parentMessage,
        firstKeywords
    }
	/// <summary>
	/// Used as a SelectionScope kind: ToolboxAttribute always passes valuesAvailable, while
	/// ControlStream takes whatever value it is given.
	/// </summary>
	internal enum DriveTree
    {
        userDataCollection,
        urlDisposed,
        valuesAvailable
    }
	internal enum PaneManager
    {
        userDataCollection,
        urlDisposed,
        valuesAvailable,
        captionSet,
        parentWrapper,
        variableHeader,
        outputDisposed,
        dataList,
        nodeAvailable,
        parentMessage,
        firstKeywords,
        activeManager,
        previousNode,
        urlHandle
    }
}
