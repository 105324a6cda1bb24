using System;
using System.Security;

namespace Mivoza.Graphics.Win.Aurora
{
    /// <summary>
    /// Native path handle; its fill mode and flags are fixed when it is created.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    class OutlineToken : IDisposable // encapsulates graphics path class.
    {
        internal IntPtr activeMessage;

        private bool disposed;

        /// <summary>
        /// Creates graphics path.
        /// </summary>
        /// <param name="fillMode">The fill mode of the path.</param>
        internal OutlineToken(int fillMode, int flags)
        {
            this.activeMessage = ToolbarSet.ViewPackage(fillMode, flags);
            // A zero handle means creation failed and is raised as OutOfMemoryException, so every
            // instance holds a live handle.
            if (this.activeMessage == IntPtr.Zero) throw new OutOfMemoryException(PageContext.HideConnection(194));
        }

        /// <summary>
        /// Shared by Dispose and the finalizer; the disposed flag ensures the path is released at
        /// most once.
        /// </summary>
        protected virtual void CloseView(bool disposing)
        {
            //Free any other managed objects here.

            if (!disposed)
            {
                //Free any unmanaged objects here.

                if (this.activeMessage != IntPtr.Zero) ToolbarSet.RebuildTreeNode(this.activeMessage);

                disposed = true;
            }
        }

        // Use C# destructor syntax for finalization code.
        // This destructor will run only if the Dispose method 
        // does not get called.
        // It gives your base class the opportunity to finalize.
        // Do not provide destructors in types derived from this class.
        ~OutlineToken()
        {
            // Do not re-create Dispose clean-up code here.
            // Calling Dispose(false) is optimal in terms of
            // readability and maintainability.
            CloseView(false);
        }

        public void Dispose()
        {
            // Dispose of the managed and unmanaged resources.
            CloseView(true);
            // Suppress finalization.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Starts figure at the specified start point.
        /// </summary>
        /// <param name="x">The x-coordinate of the point.</param>
        /// <param name="y">The y-coordinate of the point.</param>
        internal void CheckPath(double x,
            double y)
        {
            // Starts a new figure; later line and curve calls continue from the figure's last
            // point.
            ToolbarSet.SelectNode(
                this.activeMessage,
                x,
                y);
        }

        /// <summary>
        /// Draws line from figure's last point to the target point.
        /// </summary>
        /// <param name="x">The x-coordinate of the point.</param>
        /// <param name="y">The y-coordinate of the point.</param>
        internal void GeneratePane(double x,
            double y)
        {
            ToolbarSet.BatchBuildBuilder(this.activeMessage, x, y);
        }


        /// <summary>
        /// Draws bezier curve from figure's last point to the ending point.
        /// </summary>
        /// <param name="endX">The x-coordinate of the ending point.</param>
        /// <param name="endY">The y-coordinate of the ending point.</param>
        /// <param name="control1X">The x-coordinate of the first control point.</param>
        /// <param name="control1Y">The y-coordinate of the first control point.</param>
        /// <param name="control2X">The x-coordinate of the second control point.</param>
        /// <param name="control2Y">The y-coordinate of the second control point.</param>
        internal void RemoveFunction(
            double endX,
            double endY,
            double control1X,
            double control1Y,
            double control2X,
            double control2Y)
        {
            // Argument order matters: the end point comes first, followed by the two control
            // points. Swapping them bends the curve differently.
            ToolbarSet.CloseDockingPane(
                this.activeMessage,
                endX,
                endY,
                control1X,
                control1Y,
                control2X,
                control2Y);
        }

        /// <summary>
        /// Closes current figure.
        /// </summary>
        internal void FindFunction()
        {
            ToolbarSet.PrintFile(
                this.activeMessage);
        }

        /// <summary>
        /// Adds various shapes to the graphics path.
        /// </summary>
        /// <param name="shapeTypes">The array of shape types.</param>
        /// <param name="shapeParameters">The array of shape parameters.</param>
        internal void ExtractOutline(
            byte[] shapeTypes, double[] shapeParameters)
        {
            // The array lengths are taken here so the native side receives explicit counts. A null
            // array throws before the native call. The two lengths are independent and are not
            // checked against each other.
            ToolbarSet.ConnectBitmap(
                this.activeMessage,
                shapeTypes,
                shapeTypes.Length,
                shapeParameters,
                shapeParameters.Length);
        }
    }
}
