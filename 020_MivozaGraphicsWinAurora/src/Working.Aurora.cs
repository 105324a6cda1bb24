/*
 * Wraps native drawing resources behind small managed classes that each hold one IntPtr handle
 * obtained from and released through DeploymentOptions. CommandLayout creates a pixel surface, and
 * EmulatorLoader is created from that surface's handle. The other wrappers are built from a
 * PathContext, from two capacities, or from a surface plus transform values, and their handles are
 * passed into the EmulatorLoader calls. ToolbarStack declares the drawing operations as do-nothing
 * virtual methods, and EmulatorLoader overrides them to forward to DeploymentOptions. Each
 * handle-owning class frees its handle once, either through Dispose or through its finalizer.
 */
namespace Mivoza.Graphics.Win.Aurora
{
    #region namespaces

    using System;
    using MivaFen.Graphics;
    using System.Runtime.InteropServices;
    using System.Security;

    #endregion namespaces

    /// <summary>
    /// Groups three version-like string constants, two of them visible inside the assembly.
    /// </summary>
    class ActivatorManager
    {
        #region constants

        private const string shortVersion = "15.2.0";
        internal const string rootVariable = "15.2.0.0";
        internal const string lockEnabled = "15.2.0";

        #endregion constants
    }

    /// <summary>
    /// Owns one handle created from the four values of a PathContext; the handle is also passed
    /// into EmulatorLoader.NavigateToolbox.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    class ToolboxCollection : IDisposable
    {
        #region constructor

        /// <summary>
        /// Passes the PathContext's packed four-double struct by value, not the packed uint from
        /// PathContext.SplitSolution; a zero handle is reported as OutOfMemoryException, so a
        /// constructed instance always starts with a non-zero handle.
        /// </summary>
        internal ToolboxCollection(PathContext color)
        {
            this.nodeDisposed = DeploymentOptions.ConnectAspect(color.nodeDisposed);
            if (this.nodeDisposed == IntPtr.Zero)
                throw new OutOfMemoryException(AssistantEditor.SplitSolution(1));
        }

        #endregion constructor

        #region methods

        /// <summary>
        /// The disposed flag makes the release run at most once, whether Dispose or the finalizer
        /// gets there first; both paths release the handle in the same way.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (this.nodeDisposed != IntPtr.Zero)
                    DeploymentOptions.ExtractPackage(this.nodeDisposed);
                disposed = true;
            }
        }

        #endregion methods

        #region destructor

        /// <summary>
        /// Runs only if Dispose was never called, because Dispose suppresses finalization.
        /// </summary>
        ~ToolboxCollection()
        {
            Dispose(false);
        }

        #endregion destructor

        #region public methods

        public void Dispose()
        {
            Dispose(true);
            // The handle has already been released, so the finalizer is cancelled to avoid a
            // second pass and the cost of finalization.
            GC.SuppressFinalize(this);
        }

        #endregion public methods

        #region internal methods

        /// <summary>
        /// Forwards four values for this handle to DeploymentOptions.SplitResource unchanged.
        /// </summary>
        internal void BuildProcess(double first, double second, double third, double fourth)
        {
            DeploymentOptions.SplitResource(this.nodeDisposed, first, second, third, fourth);
        }

        /// <summary>
        /// Links this handle to the handle of a SolutionCollection; pattern must not be null.
        /// </summary>
        internal void ExitGroup(SolutionCollection pattern)
        {
            DeploymentOptions.AddQueue(this.nodeDisposed, pattern.nodeDisposed);
        }

        #endregion internal methods

        #region internal fields

        /// <summary>
        /// Non-zero after construction; other classes read this field directly to pass the handle
        /// to native calls.
        /// </summary>
        internal IntPtr nodeDisposed;

        #endregion internal fields

        #region private fields

        private bool disposed;

        #endregion private fields
    }

    /// <summary>
    /// Keeps four doubles and can hand them over either as a struct, for handle construction, or
    /// packed into one 32-bit value by SplitSolution.
    /// </summary>
    class PathContext
    {
        #region internal fields

        internal ReferenceSerializer nodeDisposed;

        #endregion internal fields

        #region constructors

        internal PathContext(double first, double second, double third, double fourth)
        {
            // The constructor arguments keep their order: first, second, third and fourth fill the
            // struct fields that SplitSolution packs from the highest byte down to the lowest.
            this.nodeDisposed = new ReferenceSerializer()
            {
                nodeDisposed = first,
                rootVariable = second,
                lockEnabled = third,
                nextLog = fourth
            };
        }

        #endregion constructors

        #region internal methods

        /// <summary>
        /// Scales each component by 255 and rounds by adding 0.5 before the truncating cast. The
        /// results go into bytes 3, 2, 1 and 0. Example: 1.0, 0.5, 0.0, 1.0 gives 255, 128 (127.5 +
        /// 0.5), 0 and 255, so the result is 0xFF8000FF.
        /// </summary>
        internal uint SplitSolution()
        {
            uint value = (uint)(nodeDisposed.nodeDisposed * 255.0 + 0.5) << 24;
            value += (uint)(nodeDisposed.rootVariable * 255.0 + 0.5) << 16;
            value += (uint)(nodeDisposed.lockEnabled * 255.0 + 0.5) << 8;
            value += (uint)(nodeDisposed.nextLog * 255.0 + 0.5);
            return value;
        }

        #endregion internal methods

        #region embedded types

        /// <summary>
        /// Sequential layout with Pack = 1 keeps the four doubles contiguous and in declaration
        /// order. This matters because the struct is passed by value to DeploymentOptions.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct ReferenceSerializer
        {
            #region internal fields

            internal double nodeDisposed;
            internal double rootVariable;
            internal double lockEnabled;
            internal double nextLog;

            #endregion internal fields
        } // struct ReferenceSerializer

        #endregion embedded types
    } // class PathContext

    /// <summary>
    /// Base class whose virtual methods do nothing, so a caller can run any drawing sequence
    /// without effect. The two matrix getters return a default PdfMatrix, and SavePage reports zero
    /// size. EmulatorLoader overrides every one of them.
    /// </summary>
    class ToolbarStack
    {
        #region internal fields

        /// <summary>
        /// Not read or written anywhere in this class or in EmulatorLoader.
        /// </summary>
        internal object nodeDisposed;

        #endregion internal fields

        #region constructors

        internal ToolbarStack()
        {
        }

        #endregion constructors

        #region public methods

        public virtual void Dispose()
        {
        }

        #endregion public methods

        #region internal methods

        internal virtual void BuildProcess(double m11, double m12, double m21, double m22, double dx, double dy)
        {
        }

        internal virtual void ExitGroup(double m11, double m12, double m21, double m22, double dx, double dy)
        {
        }

        internal virtual void SaveNetwork(double x, double y, double width, double height)
        {
        }

        internal virtual void HideTreeNode(int value)
        {
        }

        internal virtual void DisconnectSolution(int value)
        {
        }

        internal virtual void EnableNetwork(int value)
        {
        }

        internal virtual void HideGroup(double m11, double m12, double m21, double m22, double dx, double dy)
        {
        }

        internal virtual PdfMatrix ResolveMenu()
        {
            return new PdfMatrix();
        }

        internal virtual PdfMatrix ConnectComponent()
        {
            return new PdfMatrix();
        }

        internal virtual void ReplaceStub(GroupContext pen, PackageInvoker path)
        {
        }

        internal virtual void NavigateToolbox(ToolboxCollection brush, PackageInvoker path, int firstMode, int secondMode)
        {
        }

        internal virtual void CheckContext(SolutionCollection pattern, double value)
        {
        }

        internal virtual void RemoveComponent(PackageInvoker path, GroupContext pen, byte firstFlag, byte secondFlag)
        {
        }

        internal virtual void FindDirectory(int x, int y, int width, int height)
        {
        }

        internal virtual void ConnectActivator(CommandLayout surface)
        {
        }

        /// <summary>
        /// Leaves x and y as passed in and clears only the size, so callers see an empty area at
        /// their own origin.
        /// </summary>
        internal virtual void SavePage(ref int x, ref int y, ref int width, ref int height)
        {
            width = 0;
            height = 0;
        }

        internal virtual void TestDeployment(CommandLayout surface, int x, int y)
        {
        }

        internal virtual void RemoveTeltanex(byte[] data, UInt32 width, UInt32 height, int stride, double alpha)
        {
        }

        internal virtual void RemoveTeltanex(IntPtr data, UInt32 width, UInt32 height, int stride, double alpha)
        {
        }

        internal virtual void DetachCondition(byte[] data, UInt32 width, UInt32 height, int stride, double alpha)
        {
        }

        internal virtual void DetachCondition(IntPtr data, UInt32 width, UInt32 height, int stride, double alpha)
        {
        }

        internal virtual void UnregisterEditor(IntPtr data, UInt32 width, UInt32 height, int stride, double alpha)
        {
        }

        internal virtual void ShowTextFile(byte[] data, UInt32 width, UInt32 height, int stride, double alpha)
        {
        }

        internal virtual void ShowTextFile(IntPtr data, UInt32 width, UInt32 height, int stride, double alpha)
        {
        }

        internal virtual void ChangeImage(byte[] data, UInt32 width, UInt32 height, int stride, byte[] extraData, UInt32 extraLength, double alpha)
        {
        }

        internal virtual void ChangeImage(IntPtr data, UInt32 width, UInt32 height, int stride, byte[] extraData, UInt32 extraLength, double alpha)
        {
        }

        internal virtual void LoadDomain(byte[] data, UInt32 width, UInt32 height, int stride, byte[] extraData, double alpha)
        {
        }

        internal virtual void LoadDomain(IntPtr data, UInt32 width, UInt32 height, int stride, byte[] extraData, double alpha)
        {
        }

        internal virtual void ResolveResource(double x, double y, double width, double height, PathContext firstColor, PathContext secondColor, bool flag)
        {
        }

        internal virtual void ClearAspect(CommandLayout surface, double alpha)
        {
        }

        #endregion internal methods
    }

    /// <summary>
    /// Owns the handle created from a CommandLayout surface and turns every ToolbarStack operation
    /// into the matching DeploymentOptions call on that handle.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    class EmulatorLoader : ToolbarStack, IDisposable
    {
        #region constructor

        /// <summary>
        /// surface must not be null. Its handle is read once here; this object keeps only its own
        /// handle.
        /// </summary>
        internal EmulatorLoader(CommandLayout surface)
        {
            rootVariable = DeploymentOptions.RebuildGroup(surface.rootVariable);
            if (rootVariable == IntPtr.Zero)
                throw new OutOfMemoryException(AssistantEditor.SplitSolution(125));
        }

        #endregion constructor

        #region methods

        /// <summary>
        /// Releases through CloneDialog once, guarded by disposed, the same way for both the
        /// Dispose and the finalizer paths.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (rootVariable != IntPtr.Zero)
                    DeploymentOptions.CloneDialog(rootVariable);
                disposed = true;
            }
        }

        #endregion methods

        #region destructor

        ~EmulatorLoader()
        {
            Dispose(false);
        }

        #endregion destructor

        #region public methods

        /// <summary>
        /// Overrides the empty virtual Dispose of ToolbarStack, so calling Dispose through a
        /// ToolbarStack reference also frees the handle.
        /// </summary>
        public override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion public methods

        #region internal methods

        internal override void BuildProcess(double m11, double m12, double m21, double m22, double dx, double dy)
        {
            DeploymentOptions.ExitStore(this.rootVariable, m11, m12, m21, m22, dx, dy);
        }

        internal override void ExitGroup(double m11, double m12, double m21, double m22, double dx, double dy)
        {
            DeploymentOptions.PrintWindow(this.rootVariable, m11, m12, m21, m22, dx, dy);
        }

        internal override void SaveNetwork(double x, double y, double width, double height)
        {
            DeploymentOptions.RemoveCommand(this.rootVariable, x, y, width, height);
        }

        /// <summary>
        /// The only override that checks a native result: any non-zero return becomes an
        /// InvalidOperationException.
        /// </summary>
        internal override void HideTreeNode(int value)
        {
            if (DeploymentOptions.UncheckTeltanex(rootVariable, value) != 0)
                throw new InvalidOperationException(AssistantEditor.SplitSolution(64));
        }

        internal override void DisconnectSolution(int value)
        {
            DeploymentOptions.BatchBuildTeltanex(rootVariable, value);
        }

        internal override void EnableNetwork(int value)
        {
            DeploymentOptions.ClearToolbar(rootVariable, value);
        }

        internal override void HideGroup(double m11, double m12, double m21, double m22, double dx, double dy)
        {
            DeploymentOptions.EditBuilder(this.rootVariable, m11, m12, m21, m22, dx, dy);
        }

        /// <summary>
        /// The six locals start as the identity values 1, 0, 0, 1, 0, 0 and are passed by ref.
        /// Whatever values they hold after the call become the returned PdfMatrix.
        /// </summary>
        internal override PdfMatrix ResolveMenu()
        {
            double a = 1.0;
            double b = 0.0;
            double c = 0.0;
            double d = 1.0;
            double e = 0.0;
            double f = 0.0;
            DeploymentOptions.BatchBuildDockingPane(rootVariable, ref a, ref b, ref c, ref d, ref e, ref f);
            return new PdfMatrix(a, b, c, d, e, f);
        }

        /// <summary>
        /// Same pattern as ResolveMenu, but reads through BatchBuildResource.
        /// </summary>
        internal override PdfMatrix ConnectComponent()
        {
            double a = 1.0;
            double b = 0.0;
            double c = 0.0;
            double d = 1.0;
            double e = 0.0;
            double f = 0.0;
            DeploymentOptions.BatchBuildResource(rootVariable, ref a, ref b, ref c, ref d, ref e, ref f);
            return new PdfMatrix(a, b, c, d, e, f);
        }

        /// <summary>
        /// Both pen and path must be non-null, because their handles are read directly.
        /// </summary>
        internal override void ReplaceStub(GroupContext pen, PackageInvoker path)
        {
            DeploymentOptions.ReduceSolution(this.rootVariable, pen.nodeDisposed, path.nodeDisposed);
        }

        /// <summary>
        /// The brush handle and path handle are passed together with the two mode integers,
        /// unchanged.
        /// </summary>
        internal override void NavigateToolbox(ToolboxCollection brush, PackageInvoker path, int firstMode, int secondMode)
        {
            DeploymentOptions.BatchBuildLine(this.rootVariable, brush.nodeDisposed, path.nodeDisposed, firstMode, secondMode);
        }

        internal override void CheckContext(SolutionCollection pattern, double value)
        {
            DeploymentOptions.ExitControl(this.rootVariable, pattern.nodeDisposed, value);
        }

        /// <summary>
        /// A null pen is allowed and is sent as IntPtr.Zero; path must not be null.
        /// </summary>
        internal override void RemoveComponent(PackageInvoker path, GroupContext pen, byte firstFlag, byte secondFlag)
        {
            IntPtr ptr = pen != null ? pen.nodeDisposed : IntPtr.Zero;
            DeploymentOptions.SplitConfig(this.rootVariable, path.nodeDisposed, ptr, firstFlag, secondFlag);
        }

        /// <summary>
        /// Converts a size to a far corner: x = 10, width = 20 gives a right edge of 30, and the
        /// same is done for y and height.
        /// </summary>
        internal override void FindDirectory(int x, int y, int width, int height)
        {
            DeploymentOptions.DeleteConfig(this.rootVariable, x, y, x + width, y + height);
        }

        /// <summary>
        /// A null surface is passed on as IntPtr.Zero rather than causing a NullReferenceException.
        /// </summary>
        internal override void ConnectActivator(CommandLayout surface)
        {
            if (surface != null)
                DeploymentOptions.GenerateNode(rootVariable, surface.rootVariable);
            else DeploymentOptions.GenerateNode(rootVariable, IntPtr.Zero);
        }

        /// <summary>
        /// The reverse of FindDirectory. The native call fills x, y and the right and bottom edges,
        /// and the size is computed from the updated x and y. Example: x = 5 and right = 25 give
        /// width = 20.
        /// </summary>
        internal override void SavePage(ref int x, ref int y, ref int width, ref int height)
        {
            int right = 0;
            int bottom = 0;
            DeploymentOptions.SplitDomain(this.rootVariable, ref x, ref y, ref right, ref bottom);
            width = right - x;
            height = bottom - y;
        }

        /// <summary>
        /// surface must not be null; x and y are passed through as integer coordinates.
        /// </summary>
        internal override void TestDeployment(CommandLayout surface, int x, int y)
        {
            DeploymentOptions.InsertAction(this.rootVariable, surface.rootVariable, x, y);
        }

        /// <summary>
        /// Each overload pair forwards the same width, height, stride and alpha. The byte[]
        /// versions and the IntPtr versions go to different DeploymentOptions entry points.
        /// </summary>
        internal override void RemoveTeltanex(byte[] data, UInt32 width, UInt32 height, int stride, double alpha)
        {
            DeploymentOptions.PrintGroup(this.rootVariable, data, width, height, stride, alpha);
        }

        internal override void RemoveTeltanex(IntPtr data, UInt32 width, UInt32 height, int stride, double alpha)
        {
            DeploymentOptions.DeleteStore(this.rootVariable, data, width, height, stride, alpha);
        }

        internal override void DetachCondition(byte[] data, UInt32 width, UInt32 height, int stride, double alpha)
        {
            DeploymentOptions.RebuildActivator(this.rootVariable, data, width, height, stride, alpha);
        }

        internal override void DetachCondition(IntPtr data, UInt32 width, UInt32 height, int stride, double alpha)
        {
            DeploymentOptions.ReduceRegistry(this.rootVariable, data, width, height, stride, alpha);
        }

        internal override void UnregisterEditor(IntPtr data, UInt32 width, UInt32 height, int stride, double alpha)
        {
            DeploymentOptions.JoinEditor(this.rootVariable, data, width, height, stride, alpha);
        }

        internal override void ShowTextFile(byte[] data, UInt32 width, UInt32 height, int stride, double alpha)
        {
            DeploymentOptions.OrderFunction(this.rootVariable, data, width, height, stride, alpha);
        }

        internal override void ShowTextFile(IntPtr data, UInt32 width, UInt32 height, int stride, double alpha)
        {
            DeploymentOptions.DeployFile(this.rootVariable, data, width, height, stride, alpha);
        }

        /// <summary>
        /// extraData and extraLength are passed as given; this method does not check that the
        /// length matches the array.
        /// </summary>
        internal override void ChangeImage(byte[] data, UInt32 width, UInt32 height, int stride, byte[] extraData, UInt32 extraLength, double alpha)
        {
            DeploymentOptions.UncheckIcon(this.rootVariable, data, width, height, stride, extraData, extraLength, alpha);
        }

        internal override void ChangeImage(IntPtr data, UInt32 width, UInt32 height, int stride, byte[] extraData, UInt32 extraLength, double alpha)
        {
            DeploymentOptions.JoinDisk(this.rootVariable, data, width, height, stride, extraData, extraLength, alpha);
        }

        internal override void LoadDomain(byte[] data, UInt32 width, UInt32 height, int stride, byte[] extraData, double alpha)
        {
            DeploymentOptions.JoinSelection(this.rootVariable, data, width, height, stride, extraData, alpha);
        }

        internal override void LoadDomain(IntPtr data, UInt32 width, UInt32 height, int stride, byte[] extraData, double alpha)
        {
            DeploymentOptions.CheckWindow(this.rootVariable, data, width, height, stride, extraData, alpha);
        }

        /// <summary>
        /// Each PathContext is packed by SplitSolution into one uint before the call, and the bool
        /// is sent as 1 or 0. Both PathContext arguments must be non-null.
        /// </summary>
        internal override void ResolveResource(double x, double y, double width, double height, PathContext firstColor, PathContext secondColor, bool flag)
        {
            DeploymentOptions.BatchBuildFunction(this.rootVariable, x, y, width, height, firstColor.SplitSolution(), secondColor.SplitSolution(), flag ? 1 : 0);
        }

        /// <summary>
        /// surface must not be null; only its handle and the alpha value are forwarded.
        /// </summary>
        internal override void ClearAspect(CommandLayout surface, double alpha)
        {
            DeploymentOptions.RegisterDisk(this.rootVariable, surface.rootVariable, alpha);
        }

        #endregion internal methods

        #region internal fields

        /// <summary>
        /// Non-zero after construction; every override above passes this handle as its first
        /// argument.
        /// </summary>
        internal IntPtr rootVariable;

        #endregion internal fields

        #region private fields

        private bool disposed;

        #endregion private fields
    }

    /// <summary>
    /// Owns a handle created from two capacity values. The handle is filled through the point
    /// methods below and then passed into EmulatorLoader calls as the path argument.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    class PackageInvoker : IDisposable
    {
        #region constructor

        internal PackageInvoker(int firstCapacity, int secondCapacity)
        {
            // A zero handle throws OutOfMemoryException, so a constructed instance always holds a
            // non-zero handle.
            this.nodeDisposed = DeploymentOptions.RebuildConnection(firstCapacity, secondCapacity);
            if (this.nodeDisposed == IntPtr.Zero)
                throw new OutOfMemoryException(AssistantEditor.SplitSolution(194));
        }

        #endregion constructor

        #region methods

        /// <summary>
        /// Releases through DisposeEditor at most once, using the same guarded pattern as the other
        /// wrappers.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (this.nodeDisposed != IntPtr.Zero)
                    DeploymentOptions.DisposeEditor(this.nodeDisposed);
                disposed = true;
            }
        }

        #endregion methods

        #region destructor

        ~PackageInvoker()
        {
            Dispose(false);
        }

        #endregion destructor

        #region public methods

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion public methods

        #region internal methods

        /// <summary>
        /// Each of these forwards plain coordinates for the handle; SaveNetwork sends three x, y
        /// pairs in order.
        /// </summary>
        internal void BuildProcess(double x, double y)
        {
            DeploymentOptions.SearchFile(this.nodeDisposed, x, y);
        }

        internal void ExitGroup(double x, double y)
        {
            DeploymentOptions.UncheckStream(this.nodeDisposed, x, y);
        }

        internal void SaveNetwork(double x1, double y1, double x2, double y2, double x3, double y3)
        {
            DeploymentOptions.EditGroup(this.nodeDisposed, x1, y1, x2, y2, x3, y3);
        }

        /// <summary>
        /// Takes no arguments and passes only the handle.
        /// </summary>
        internal void HideTreeNode()
        {
            DeploymentOptions.RemoveMemory(nodeDisposed);
        }

        /// <summary>
        /// Both arrays must be non-null, because their Length is read here. Each array is sent with
        /// its own length, so the two lengths may differ.
        /// </summary>
        internal void DisconnectSolution(byte[] types, double[] points)
        {
            DeploymentOptions.NavigateTeltanex(this.nodeDisposed, types, types.Length, points, points.Length);
        }

        #endregion internal methods

        #region internal fields

        internal IntPtr nodeDisposed;

        #endregion internal fields

        #region private fields

        private bool disposed;

        #endregion private fields
    }

    /// <summary>
    /// Owns a handle created from a surface, a six-value transform, bounds, two step sizes and a
    /// tiling mode. The handle is passed to ToolboxCollection.ExitGroup, GroupContext.SaveNetwork
    /// and EmulatorLoader.CheckContext.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    class SolutionCollection : IDisposable
    {
        #region constructor

        internal SolutionCollection(CommandLayout surface, double m11, double m12, double m21, double m22, double dx, double dy, double left, double top, double right, double bottom, double xStep, double yStep, int tilingMode)
        {
            // surface must not be null. Every other argument is forwarded in declaration order to
            // ConnectCommand.
            this.nodeDisposed = DeploymentOptions.ConnectCommand(surface.rootVariable, m11, m12, m21, m22, dx, dy, left, top, right, bottom, xStep, yStep, tilingMode);
            if (this.nodeDisposed == IntPtr.Zero)
                throw new OutOfMemoryException(AssistantEditor.SplitSolution(255));
        }

        #endregion constructor

        #region methods

        /// <summary>
        /// The handle is released through ChangeConfig once, guarded by the disposed flag.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (this.nodeDisposed != IntPtr.Zero)
                    DeploymentOptions.ChangeConfig(this.nodeDisposed);
                disposed = true;
            }
        }

        #endregion methods
        #region destructor

        ~SolutionCollection()
        {
            Dispose(false);
        }

        #endregion destructor

        #region public methods

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion public method

        #region fields

        internal IntPtr nodeDisposed;

        private bool disposed;
        #endregion fields
    }

    /// <summary>
    /// Owns a handle created from a PathContext and a width value; it is passed as pen to
    /// EmulatorLoader.ReplaceStub and EmulatorLoader.RemoveComponent.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    class GroupContext : IDisposable
    {
        #region constructor

        internal GroupContext(PathContext color, double width)
        {
            // As in ToolboxCollection, the four-double struct is passed rather than the packed
            // value, and a zero handle throws OutOfMemoryException.
            this.nodeDisposed = DeploymentOptions.Uncheck(color.nodeDisposed, width);
            if (this.nodeDisposed == IntPtr.Zero)
                throw new OutOfMemoryException(AssistantEditor.SplitSolution(322));
        }

        #endregion constructor

        #region methods

        /// <summary>
        /// Releases through QuoteTextFile once, guarded by the disposed flag.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (this.nodeDisposed != IntPtr.Zero)
                    DeploymentOptions.QuoteTextFile(this.nodeDisposed);
                disposed = true;
            }
        }

        #endregion methods
        #region destructor

        ~GroupContext()
        {
            Dispose(false);
        }

        #endregion destructor

        #region public methods

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion public methods

        #region internal methods

        internal void BuildProcess(double first, double second, double third, double fourth)
        {
            DeploymentOptions.ReduceForm(this.nodeDisposed, first, second, third, fourth);
        }

        /// <summary>
        /// A null dashPattern is allowed and is sent together with a count of 0; otherwise the
        /// count is the array length.
        /// </summary>
        internal void ExitGroup(double m11, double m12, double m21, double m22, double dx, double dy, double[] dashPattern, int lineCap, int lineJoin, double miterLimit)
        {
            int dashCount = dashPattern != null ? dashPattern.Length : 0;
            DeploymentOptions.Rebuild(this.nodeDisposed, m11, m12, m21, m22, dx, dy, dashPattern, dashCount, lineCap, lineJoin, miterLimit);
        }

        /// <summary>
        /// pattern must not be null, because its handle is read directly.
        /// </summary>
        internal void SaveNetwork(SolutionCollection pattern)
        {
            DeploymentOptions.SelectDirectory(this.nodeDisposed, pattern.nodeDisposed);
        }

        #endregion internal methods

        #region internal fields

        internal IntPtr nodeDisposed;

        #endregion internal fields

        #region private fields

        private bool disposed;
        #endregion  private fields
    }

    /// <summary>
    /// Owns a surface handle and records its width, height and bytes per pixel. The handle is read
    /// by EmulatorLoader and SolutionCollection when they are built, and by several EmulatorLoader
    /// drawing calls.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    class CommandLayout : IDisposable
    {
        #region constructors

        /// <summary>
        /// Defaults to the 4-bytes-per-pixel path.
        /// </summary>
        internal CommandLayout(int left, int top, int right, int bottom)
            : this(left, top, right, bottom, true)
        {
        }

        /// <summary>
        /// The width and height are stored as right - left and bottom - top before the handle is
        /// created. For example, 0 to 100 by 0 to 50 gives 100 by 50. isColor chooses between
        /// CloseStore at 4 bytes per pixel and DeleteSymbol at 1 byte per pixel.
        /// </summary>
        internal CommandLayout(int left, int top, int right, int bottom, bool isColor)
        {
            this.lockEnabled = right - left;
            this.nextLog = bottom - top;
            if (isColor)
            {
                this.bytesPerPixel = 4;
                this.rootVariable = DeploymentOptions.CloseStore(left, top, right, bottom);
            }
            else
            {
                this.bytesPerPixel = 1;
                this.rootVariable = DeploymentOptions.DeleteSymbol(left, top, right, bottom);
            }
            if (this.rootVariable == IntPtr.Zero)
                throw new OutOfMemoryException(AssistantEditor.SplitSolution(381));
        }

        /// <summary>
        /// With isColor true, the caller's data pointer goes to ShowProcess along with the bounds.
        /// </summary>
        internal CommandLayout(IntPtr data, int left, int top, int right, int bottom, bool isColor)
        {
            this.lockEnabled = right - left;
            this.nextLog = bottom - top;
            if (isColor)
            {
                this.bytesPerPixel = 4;
                this.rootVariable = DeploymentOptions.ShowProcess(data, left, top, right, bottom);
            }
            else
            {
                this.bytesPerPixel = 1;
                this.rootVariable = DeploymentOptions.DeleteSymbol(left, top, right, bottom);
            }
            if (this.rootVariable == IntPtr.Zero)
                throw new OutOfMemoryException(AssistantEditor.SplitSolution(381));
        }

        /// <summary>
        /// Copies bytesPerPixel from source and builds the new handle from the source handle and
        /// the given bounds; source must not be null.
        /// </summary>
        internal CommandLayout(CommandLayout source, int left, int top, int right, int bottom)
        {
            this.bytesPerPixel = source.bytesPerPixel;
            this.lockEnabled = right - left;
            this.nextLog = bottom - top;
            this.rootVariable = DeploymentOptions.SearchFunction(source.rootVariable, left, top, right, bottom);
            if (this.rootVariable == IntPtr.Zero)
                throw new OutOfMemoryException(AssistantEditor.SplitSolution(381));
        }

        #endregion constructors

        #region methods

        /// <summary>
        /// Releases through EnableDevice once, guarded by the disposed flag.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (rootVariable != IntPtr.Zero)
                    DeploymentOptions.EnableDevice(rootVariable);
                disposed = true;
            }
        }

        #endregion methods
        #region destructor

        ~CommandLayout()
        {
            Dispose(false);
        }

        #endregion destructor

        #region public methods

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion public methods

        #region internal methods

        /// <summary>
        /// Uses the stored width and height, so the whole surface size is sent starting at x, y.
        /// </summary>
        internal void HideTreeNode(int x, int y)
        {
            DeploymentOptions.IncreaseMenu(this.rootVariable, x, y, lockEnabled, nextLog);
        }

        /// <summary>
        /// Same call as HideTreeNode, but with a size chosen by the caller.
        /// </summary>
        internal void DisconnectSolution(int x, int y, int width, int height)
        {
            DeploymentOptions.IncreaseMenu(this.rootVariable, x, y, width, height);
        }

        /// <summary>
        /// Passes the array as given to OpenVector; its size is not checked here against the width,
        /// height or bytes per pixel.
        /// </summary>
        internal void EnableNetwork(byte[] data)
        {
            DeploymentOptions.OpenVector(rootVariable, data);
        }

        /// <summary>
        /// Passes the array as given to AddPackage, with no length check in this method.
        /// </summary>
        internal void HideGroup(byte[] data)
        {
            DeploymentOptions.AddPackage(rootVariable, data);
        }

        #endregion internal methods

        #region fields

        /// <summary>
        /// 4 or 1, set by whichever constructor ran; it is not read within this class.
        /// </summary>
        private int bytesPerPixel;
        internal IntPtr rootVariable;
        /// <summary>
        /// Width and height in pixels, as computed by the constructors; HideTreeNode reads both.
        /// </summary>
        internal int lockEnabled;
        internal int nextLog;

        private bool disposed;
        #endregion
    }
}
