/*
 * Wraps native drawing handles from DeviceLoader in managed classes that each own one IntPtr.
 * EditorStack owns a pixel surface handle, and OptionsSite is created from an EditorStack and
 * forwards every virtual operation declared by TreeNodeSettings to DeviceLoader together with its
 * own handle. AssemblyProvider, LineSite and TextFileHelper wrap further handles that OptionsSite
 * methods take as arguments, reading their handle fields at call time. AspectInvoker keeps four
 * colour channels as doubles and packs them into a 32-bit integer when a native call needs one.
 * Each handle-owning class throws OutOfMemoryException when creation yields IntPtr.Zero, and
 * releases its handle at most once, from Dispose or its finalizer.
 */
using System;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Win.Aurora
{
    /// <summary>
    /// Holds string constants; only the two internal ones can be read by other types in the
    /// assembly.
    /// </summary>
    class DockingPaneSet
    {
        const string shortVersion = "14.0.2";
        internal const string queryList = "14.0.2.0";
        internal const string lastReason = "14.0.2";
    }

    /// <summary>
    /// Colour value built from alpha, red, green and blue doubles, handed to native code either as
    /// its raw struct (see LineSite) or packed into a uint by OrderActivator.
    /// </summary>
    class AspectInvoker
    {
        /// <summary>
        /// Sequential layout with Pack = 1 fixes the struct as four consecutive doubles in
        /// declaration order with no padding, so native code receiving it sees alpha, red, green,
        /// blue in that order.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
        internal struct ProjectManager
        {
            internal double filterInstance;
            internal double queryList;
            internal double lastReason;
            internal double firstGenerator;
        }

        /// <summary>
        /// Passed by value to DeviceLoader.DetachPlugin when a LineSite is created; its field order
        /// must match the constructor's channel order.
        /// </summary>
        internal ProjectManager filterInstance;

        /// <summary>
        /// Stores the channels unchanged; OrderActivator's rounding assumes each lies between 0 and
        /// 1.
        /// </summary>
        internal AspectInvoker(double alpha, double red, double green, double blue)
        {
            this.filterInstance = new ProjectManager();
            this.filterInstance.filterInstance = alpha;
            this.filterInstance.queryList = red;
            this.filterInstance.lastReason = green;
            this.filterInstance.firstGenerator = blue;
        }

        internal uint OrderActivator()
        {
            // Scales each channel by 255, adds 0.5 so the uint cast rounds rather than truncates,
            // and places alpha, red, green, blue in bytes 3 to 0. Example: alpha 1.0 gives 255.5,
            // cast to 255, shifted to 0xFF000000; red 0.5 gives 128.0, so 0x00800000; green and
            // blue 0 give 0; the sum is 0xFF800000. Parts are combined by addition, so a channel
            // above 1 produces more than 255 and carries into the next byte.
            return ((uint)(filterInstance.filterInstance * 255 + 0.5) << 24) + ((uint)(filterInstance.queryList * 255 + 0.5) << 16) + ((uint)(filterInstance.lastReason * 255 + 0.5) << 8) + (uint)(filterInstance.firstGenerator * 255 + 0.5);
        }
    }

    /// <summary>
    /// Base class whose virtual operations do nothing, so a caller can hold this type and get
    /// native behaviour only from an override such as OptionsSite.
    /// </summary>
    class TreeNodeSettings
    {
        internal object filterInstance;

        internal TreeNodeSettings()
        {
        }

        public virtual void Dispose()
        {
        }

        internal virtual void UncheckDockingPane(double value1, double value2, double value3, double value4, double value5, double value6)
        {
        }

        internal virtual void EnableDialog(double value1, double value2, double value3, double value4, double value5, double value6)
        {
        }

        internal virtual void ResolveActivity(double value1, double value2, double value3, double value4)
        {
        }

        internal virtual void SearchQueue(int value)
        {
        }

        internal virtual void AttachXmlFile(int value)
        {
        }

        internal virtual void UnregisterAddin(int value)
        {
        }

        internal virtual void OrderCondition(double value1, double value2, double value3, double value4, double value5, double value6)
        {
        }

        /// <summary>
        /// Without an override, returns a PdfMatrix from its parameterless constructor rather than
        /// querying any native state; DisposeResource behaves the same.
        /// </summary>
        internal virtual PdfMatrix ExitIcon()
        {
            return new PdfMatrix();
        }

        internal virtual PdfMatrix DisposeResource()
        {
            return new PdfMatrix();
        }

        internal virtual void UnregisterResource(LineSite site, AssemblyProvider provider)
        {
        }

        internal virtual void SelectNetwork(XmlFileService service, AssemblyProvider provider, int value1, int value2)
        {
        }

        internal virtual void ProcessDeployment(TextFileHelper helper, double value)
        {
        }

        internal virtual void ProcessPackage(AssemblyProvider provider, LineSite site, byte flag1, byte flag2)
        {
        }

        internal virtual void PrintOutline(int x, int y, int width, int height)
        {
        }

        internal virtual void ProcessTeltanex(EditorStack stack)
        {
        }

        /// <summary>
        /// Default reports an empty rectangle: width and height become 0 while x and y keep
        /// whatever the caller passed in.
        /// </summary>
        internal virtual void CleanAction(ref int x, ref int y, ref int width, ref int height)
        {
            width = 0;
            height = 0;
        }

        internal virtual void DisconnectForm(EditorStack stack, int x, int y)
        {
        }

        internal virtual void ReplaceAddin(byte[] data, uint width, uint height, int stride, double value)
        {
        }

        internal virtual void ReplaceAddin(IntPtr data, uint width, uint height, int stride, double value)
        {
        }

        internal virtual void ListFunction(byte[] data, uint width, uint height, int stride, double value)
        {
        }

        internal virtual void ListFunction(IntPtr data, uint width, uint height, int stride, double value)
        {
        }

        internal virtual void DisposeEmulator(IntPtr data, uint width, uint height, int stride, double value)
        {
        }

        internal virtual void AttachDevice(byte[] data, uint width, uint height, int stride, double value)
        {
        }

        internal virtual void AttachDevice(IntPtr data, uint width, uint height, int stride, double value)
        {
        }

        internal virtual void IncreaseSymbol(byte[] data, uint width, uint height, int stride, byte[] maskData, uint maskStride, double value)
        {
        }

        internal virtual void IncreaseSymbol(IntPtr data, uint width, uint height, int stride, byte[] maskData, uint maskStride, double value)
        {
        }

        internal virtual void ReduceOutline(byte[] data, uint width, uint height, int stride, byte[] maskData, double value)
        {
        }

        internal virtual void ReduceOutline(IntPtr data, uint width, uint height, int stride, byte[] maskData, double value)
        {
        }

        internal virtual void HideGroup(double value1, double value2, double value3, double value4, AspectInvoker firstColor, AspectInvoker secondColor, bool flag)
        {
        }

        internal virtual void ConnectReference(EditorStack stack, double value)
        {
        }
    }

    /// <summary>
    /// Drawing context bound to an EditorStack's surface; each override passes its own handle as
    /// the first argument to a matching DeviceLoader call.
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal class OptionsSite : TreeNodeSettings, IDisposable
    {
        /// <summary>
        /// Native context handle created from the EditorStack; stays non-zero after construction
        /// and is released by UnregisterTextFile.
        /// </summary>
        internal IntPtr queryList;

        private bool disposed;

        internal OptionsSite(EditorStack stack)
        {
            // Reads stack.queryList only here, so a null stack throws NullReferenceException
            // before any native call.
            queryList = DeviceLoader.EditDevice(stack.queryList);
            if (queryList == IntPtr.Zero)
            {
                throw new OutOfMemoryException(PageInvoker.OrderActivator(125));
            }
        }

        /// <summary>
        /// The disposed flag makes release happen at most once even when Dispose runs and the
        /// finalizer would also run; the disposing argument does not change what is released.
        /// </summary>
        protected virtual void UnregisterTextFile(bool disposing)
        {
            if (!disposed)
            {
                if (queryList != IntPtr.Zero)
                {
                    DeviceLoader.ExitAddin(queryList);
                }
                disposed = true;
            }
        }

        /// <summary>
        /// Runs only if Dispose was never called, because Dispose suppresses finalization.
        /// </summary>
        ~OptionsSite()
        {
            UnregisterTextFile(false);
        }

        /// <summary>
        /// Overrides the base no-op so a TreeNodeSettings reference still frees the native handle.
        /// </summary>
        public override void Dispose()
        {
            UnregisterTextFile(true);
            GC.SuppressFinalize(this);
        }

        internal override void UncheckDockingPane(double value1, double value2, double value3, double value4, double value5, double value6)
        {
            DeviceLoader.UnregisterMenu(this.queryList, value1, value2, value3, value4, value5, value6);
        }

        internal override void EnableDialog(double value1, double value2, double value3, double value4, double value5, double value6)
        {
            DeviceLoader.ShowDomain(this.queryList, value1, value2, value3, value4, value5, value6);
        }

        internal override void ResolveActivity(double value1, double value2, double value3, double value4)
        {
            DeviceLoader.AllocateStream(this.queryList, value1, value2, value3, value4);
        }

        internal override void SearchQueue(int value)
        {
            // A non-zero status from DeviceLoader.IncreaseView becomes an
            // InvalidOperationException; zero means the call succeeded and nothing is returned.
            if (DeviceLoader.IncreaseView(queryList, value) != 0)
            {
                throw new InvalidOperationException(PageInvoker.OrderActivator(64));
            }
        }

        internal override void AttachXmlFile(int value)
        {
            DeviceLoader.RegisterOptions(queryList, value);
        }

        internal override void UnregisterAddin(int value)
        {
            DeviceLoader.ListProject(queryList, value);
        }

        internal override void OrderCondition(double value1, double value2, double value3, double value4, double value5, double value6)
        {
            DeviceLoader.UnregisterBitmap(this.queryList, value1, value2, value3, value4, value5, value6);
        }

        internal override PdfMatrix ExitIcon()
        {
            // Starts from the identity matrix (1, 0, 0, 1, 0, 0) so these values are what the
            // PdfMatrix receives if the native call leaves the ref arguments unchanged.
            double m11 = 1.0;
            double m12 = 0;
            double m21 = 0;
            double m22 = 1.0;
            double dx = 0;
            double dy = 0;

            // The six ref arguments are filled in by native code and then copied into a new
            // PdfMatrix in the order m11, m12, m21, m22, dx, dy; DisposeResource below follows the
            // same pattern with InsertTeltanex.
            DeviceLoader.SortEmulator(queryList, ref m11, ref m12, ref m21, ref m22, ref dx, ref dy);
            return new PdfMatrix(m11, m12, m21, m22, dx, dy);
        }

        internal override PdfMatrix DisposeResource()
        {
            double m11 = 1.0;
            double m12 = 0;
            double m21 = 0;
            double m22 = 1.0;
            double dx = 0;
            double dy = 0;

            DeviceLoader.InsertTeltanex(queryList, ref m11, ref m12, ref m21, ref m22, ref dx, ref dy);
            return new PdfMatrix(m11, m12, m21, m22, dx, dy);
        }

        internal override void UnregisterResource(LineSite site, AssemblyProvider provider)
        {
            // Both wrappers must be non-null, since their handle fields are read directly.
            DeviceLoader.ResolveOutline(this.queryList, site.filterInstance, provider.filterInstance);
        }

        internal override void SelectNetwork(XmlFileService service, AssemblyProvider provider, int value1, int value2)
        {
            DeviceLoader.SelectLine(this.queryList, service.filterInstance, provider.filterInstance, value1, value2);
        }

        internal override void ProcessDeployment(TextFileHelper helper, double value)
        {
            DeviceLoader.FreeSelection(this.queryList, helper.filterInstance, value);
        }

        internal override void ProcessPackage(AssemblyProvider provider, LineSite site, byte flag1, byte flag2)
        {
            // The LineSite argument is optional: null is sent to native code as IntPtr.Zero,
            // whereas the AssemblyProvider must be non-null.
            IntPtr siteHandle = site != null ? site.filterInstance : IntPtr.Zero;

            DeviceLoader.CloneDeployment(this.queryList, provider.filterInstance, siteHandle, flag1, flag2);
        }

        internal override void PrintOutline(int x, int y, int width, int height)
        {
            // Converts width and height to right and bottom edges, e.g. x 10, y 20, width 30,
            // height 40 becomes 10, 20, 40, 60.
            DeviceLoader.SelectSelection(this.queryList, x, y, x + width, y + height);
        }

        internal override void ProcessTeltanex(EditorStack stack)
        {
            // A null stack is passed on as IntPtr.Zero instead of throwing, unlike DisconnectForm
            // and ConnectReference, which dereference the stack directly.
            if (stack != null)
            {
                DeviceLoader.RemoveTextFile(queryList, stack.queryList);
            }
            else
            {
                DeviceLoader.RemoveTextFile(queryList, IntPtr.Zero);
            }
        }

        internal override void CleanAction(ref int x, ref int y, ref int width, ref int height)
        {
            int right = 0;
            int bottom = 0;

            // Native code fills x, y, right and bottom; the next two lines turn the edges back
            // into a size, e.g. x 5, right 25 gives width 20.
            DeviceLoader.ExitQueue(this.queryList, ref x, ref y, ref right, ref bottom);
            width = right - x;
            height = bottom - y;
        }

        internal override void DisconnectForm(EditorStack stack, int x, int y)
        {
            // stack must be non-null; its surface handle is passed together with the x and y
            // offset.
            DeviceLoader.SaveSolution(this.queryList, stack.queryList, x, y);
        }

        /// <summary>
        /// Each pixel method has a byte[] overload and an IntPtr overload that call different
        /// DeviceLoader functions; width, height and stride are passed unchanged, so the buffer
        /// layout is whatever those functions expect.
        /// </summary>
        internal override void ReplaceAddin(byte[] data, uint width, uint height, int stride, double value)
        {
            DeviceLoader.GenerateDrive(this.queryList, data, width, height, stride, value);
        }

        internal override void ReplaceAddin(IntPtr data, uint width, uint height, int stride, double value)
        {
            DeviceLoader.OpenStream(this.queryList, data, width, height, stride, value);
        }

        internal override void ListFunction(byte[] data, uint width, uint height, int stride, double value)
        {
            DeviceLoader.GenerateQueue(this.queryList, data, width, height, stride, value);
        }

        internal override void ListFunction(IntPtr data, uint width, uint height, int stride, double value)
        {
            DeviceLoader.IncreaseResource(this.queryList, data, width, height, stride, value);
        }

        internal override void DisposeEmulator(IntPtr data, uint width, uint height, int stride, double value)
        {
            DeviceLoader.CopyActivity(this.queryList, data, width, height, stride, value);
        }

        internal override void AttachDevice(byte[] data, uint width, uint height, int stride, double value)
        {
            DeviceLoader.EditCommand(this.queryList, data, width, height, stride, value);
        }

        internal override void AttachDevice(IntPtr data, uint width, uint height, int stride, double value)
        {
            DeviceLoader.UncheckGroup(this.queryList, data, width, height, stride, value);
        }

        internal override void IncreaseSymbol(byte[] data, uint width, uint height, int stride, byte[] maskData, uint maskStride, double value)
        {
            DeviceLoader.SortResource(this.queryList, data, width, height, stride, maskData, maskStride, value);
        }

        internal override void IncreaseSymbol(IntPtr data, uint width, uint height, int stride, byte[] maskData, uint maskStride, double value)
        {
            DeviceLoader.PrintView(this.queryList, data, width, height, stride, maskData, maskStride, value);
        }

        internal override void ReduceOutline(byte[] data, uint width, uint height, int stride, byte[] maskData, double value)
        {
            DeviceLoader.ChangeBookmark(this.queryList, data, width, height, stride, maskData, value);
        }

        internal override void ReduceOutline(IntPtr data, uint width, uint height, int stride, byte[] maskData, double value)
        {
            DeviceLoader.UpdateAssembly(this.queryList, data, width, height, stride, maskData, value);
        }

        internal override void HideGroup(double value1, double value2, double value3, double value4, AspectInvoker firstColor, AspectInvoker secondColor, bool flag)
        {
            // Both colours are packed to uints by AspectInvoker.OrderActivator before the call,
            // and the bool becomes 1 or 0 because the native function takes an integer; both
            // colours must be non-null.
            DeviceLoader.CloseAssistant(this.queryList, value1, value2, value3, value4, firstColor.OrderActivator(), secondColor.OrderActivator(), flag ? 1 : 0);
        }

        internal override void ConnectReference(EditorStack stack, double value)
        {
            DeviceLoader.CopyBuilder(this.queryList, stack.queryList, value);
        }
    }

    /// <summary>
    /// Wraps a native handle created from two integers; OptionsSite methods read its filterInstance
    /// to pass it on.
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal class AssemblyProvider : IDisposable
    {
        internal IntPtr filterInstance;
        private bool disposed;

        internal AssemblyProvider(int value1, int value2)
        {
            // A zero handle means native creation failed and is reported as OutOfMemoryException,
            // so a constructed instance always has a non-zero handle.
            this.filterInstance = DeviceLoader.ResolveSolution(value1, value2);
            if (this.filterInstance == IntPtr.Zero)
            {
                throw new OutOfMemoryException(PageInvoker.OrderActivator(194));
            }
        }

        /// <summary>
        /// Releases through DeviceLoader.InsertAssembly at most once, guarded by the disposed flag.
        /// </summary>
        protected virtual void ListComponent(bool disposing)
        {
            if (!disposed)
            {
                if (this.filterInstance != IntPtr.Zero)
                {
                    DeviceLoader.InsertAssembly(this.filterInstance);
                }
                disposed = true;
            }
        }

        ~AssemblyProvider()
        {
            ListComponent(false);
        }

        public void Dispose()
        {
            ListComponent(true);
            GC.SuppressFinalize(this);
        }

        internal void UncheckDockingPane(double value1, double value2)
        {
            DeviceLoader.EnableEditor(this.filterInstance, value1, value2);
        }

        internal void EnableDialog(double value1, double value2)
        {
            DeviceLoader.FormatDeployment(this.filterInstance, value1, value2);
        }

        internal void ResolveActivity(double value1, double value2, double value3, double value4, double value5, double value6)
        {
            DeviceLoader.ResolveToolbox(this.filterInstance, value1, value2, value3, value4, value5, value6);
        }

        internal void SearchQueue()
        {
            DeviceLoader.LoadAction(filterInstance);
        }

        internal void AttachXmlFile(byte[] data, double[] values)
        {
            // Array lengths are taken from the arrays themselves, so neither argument may be null.
            DeviceLoader.RemoveDockingPane(this.filterInstance, data, data.Length, values, values.Length);
        }
    }

    /// <summary>
    /// Wraps a native handle created from an EditorStack, twelve doubles and a mode;
    /// OptionsSite.ProcessDeployment and LineSite.ResolveActivity pass its handle on.
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal class TextFileHelper : IDisposable
    {
        internal IntPtr filterInstance;
        private bool disposed;

        internal TextFileHelper(EditorStack stack, double value1, double value2, double value3, double value4, double value5, double value6, double value7, double value8, double value9, double value10, double value11, double value12, int mode)
        {
            // stack must be non-null; only its handle is read, here at construction.
            this.filterInstance = DeviceLoader.AttachPlugin(stack.queryList, value1, value2, value3, value4, value5, value6, value7, value8, value9, value10, value11, value12, mode);
            if (this.filterInstance == IntPtr.Zero)
            {
                throw new OutOfMemoryException(PageInvoker.OrderActivator(255));
            }
        }

        /// <summary>
        /// Releases through DeviceLoader.DisposeComponent at most once.
        /// </summary>
        protected virtual void ListComponent(bool disposing)
        {
            if (!disposed)
            {
                if (this.filterInstance != IntPtr.Zero)
                {
                    DeviceLoader.DisposeComponent(this.filterInstance);
                }
                disposed = true;
            }
        }

        ~TextFileHelper()
        {
            ListComponent(false);
        }

        public void Dispose()
        {
            ListComponent(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Wraps a native handle created from an AspectInvoker colour and a double; OptionsSite methods
    /// take it as an argument.
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal class LineSite : IDisposable
    {
        internal IntPtr filterInstance;
        private bool disposed;

        internal LineSite(AspectInvoker color, double value)
        {
            // Passes the colour's packed struct, not the uint from OrderActivator, so the struct
            // layout above matters here.
            this.filterInstance = DeviceLoader.DetachPlugin(color.filterInstance, value);
            if (this.filterInstance == IntPtr.Zero)
            {
                throw new OutOfMemoryException(PageInvoker.OrderActivator(322));
            }
        }

        /// <summary>
        /// Releases through DeviceLoader.ShowForm at most once.
        /// </summary>
        protected virtual void ListComponent(bool disposing)
        {
            if (!disposed)
            {
                if (this.filterInstance != IntPtr.Zero)
                {
                    DeviceLoader.ShowForm(this.filterInstance);
                }
                disposed = true;
            }
        }

        ~LineSite()
        {
            ListComponent(false);
        }

        public void Dispose()
        {
            ListComponent(true);
            GC.SuppressFinalize(this);
        }

        internal void UncheckDockingPane(double value1, double value2, double value3, double value4)
        {
            DeviceLoader.GenerateClient(this.filterInstance, value1, value2, value3, value4);
        }

        internal void EnableDialog(double value1, double value2, double value3, double value4, double value5, double value6, double[] values, int option1, int option2, double value7)
        {
            // A null array is allowed and is sent with a count of 0; otherwise the count is the
            // array length.
            int count = values != null ? values.Length : 0;

            DeviceLoader.IncreaseNode(this.filterInstance, value1, value2, value3, value4, value5, value6, values, count, option1, option2, value7);
        }

        internal void ResolveActivity(TextFileHelper helper)
        {
            DeviceLoader.ExtractImage(this.filterInstance, helper.filterInstance);
        }
    }

    /// <summary>
    /// Owns a native pixel surface together with its width and height; OptionsSite and
    /// TextFileHelper are created from its queryList handle.
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal class EditorStack : IDisposable
    {
        /// <summary>
        /// 4 for full colour surfaces and 1 otherwise; copied by the sub-region constructor.
        /// </summary>
        private int bytesPerPixel;
        /// <summary>
        /// Native surface handle, non-zero after any constructor returns.
        /// </summary>
        internal IntPtr queryList;
        /// <summary>
        /// Width computed as right minus left, used by SearchQueue as the default size;
        /// firstGenerator holds the height.
        /// </summary>
        internal int lastReason;
        internal int firstGenerator;
        private bool disposed;

        internal EditorStack(int left, int top, int right, int bottom) : this(left, top, right, bottom, true)
        {

        }

        internal EditorStack(int left, int top, int right, int bottom, bool fullColor)
        {
            // Edges are exclusive on the right and bottom, e.g. left 10, right 110 gives width
            // 100.
            this.lastReason = right - left;
            this.firstGenerator = bottom - top;

            // fullColor picks the native creation call: HideRegistry for four bytes per pixel,
            // CloneGroup for one.
            if (fullColor)
            {
                this.bytesPerPixel = 4;
                this.queryList = DeviceLoader.HideRegistry(left, top, right, bottom);
            }
            else
            {
                this.bytesPerPixel = 1;
                this.queryList = DeviceLoader.CloneGroup(left, top, right, bottom);
            }

            if (this.queryList == IntPtr.Zero)
            {
                throw new OutOfMemoryException(PageInvoker.OrderActivator(381));
            }
        }

        /// <summary>
        /// Only the full colour path hands data to native code; the one-byte path creates its
        /// surface the same way as the constructor above and does not use data.
        /// </summary>
        internal EditorStack(IntPtr data, int left, int top, int right, int bottom, bool fullColor)
        {
            this.lastReason = right - left;
            this.firstGenerator = bottom - top;

            if (fullColor)
            {
                this.bytesPerPixel = 4;
                this.queryList = DeviceLoader.UnregisterConfig(data, left, top, right, bottom);
            }
            else
            {
                this.bytesPerPixel = 1;
                this.queryList = DeviceLoader.CloneGroup(left, top, right, bottom);
            }

            if (this.queryList == IntPtr.Zero)
            {
                throw new OutOfMemoryException(PageInvoker.OrderActivator(381));
            }
        }

        /// <summary>
        /// Creates a surface for a rectangle of source, keeping source's bytes per pixel; source
        /// must be non-null and its handle is read here.
        /// </summary>
        internal EditorStack(EditorStack source, int left, int top, int right, int bottom)
        {
            this.bytesPerPixel = source.bytesPerPixel;
            this.lastReason = right - left;
            this.firstGenerator = bottom - top;

            this.queryList = DeviceLoader.AddDirectory(source.queryList, left, top, right, bottom);
            if (this.queryList == IntPtr.Zero)
            {
                throw new OutOfMemoryException(PageInvoker.OrderActivator(381));
            }
        }

        /// <summary>
        /// Releases through DeviceLoader.JoinClient at most once, guarded by the disposed flag.
        /// </summary>
        protected virtual void ResolveActivity(bool disposing)
        {
            if (!disposed)
            {
                if (queryList != IntPtr.Zero)
                {
                    DeviceLoader.JoinClient(queryList);
                }
                disposed = true;
            }
        }

        ~EditorStack()
        {
            ResolveActivity(false);
        }

        public void Dispose()
        {
            ResolveActivity(true);
            GC.SuppressFinalize(this);
        }

        internal void SearchQueue(int x, int y)
        {
            // Uses the stored width and height, so the whole surface is sent with its origin at x,
            // y; AttachXmlFile sends an explicit size instead.
            DeviceLoader.OrderBuilder(this.queryList, x, y, lastReason, firstGenerator);
        }

        internal void AttachXmlFile(int x, int y, int width, int height)
        {
            DeviceLoader.OrderBuilder(this.queryList, x, y, width, height);
        }

        internal void UnregisterAddin(byte[] data)
        {
            // Passes the array as is with no length, so its size must match what the native call
            // expects for this surface.
            DeviceLoader.InsertLine(queryList, data);
        }

        internal void OrderCondition(byte[] data)
        {
            DeviceLoader.ReduceView(queryList, data);
        }
    }

}
