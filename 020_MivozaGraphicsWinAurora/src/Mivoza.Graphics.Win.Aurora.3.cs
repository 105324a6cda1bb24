/*
 * Wraps native graphics objects, each reached through an IntPtr handle that an IconFactory call
 * returns, in small IDisposable classes. Each wrapper's constructor throws OutOfMemoryException
 * when that call returns IntPtr.Zero, and its dispose routine hands the handle to one matching
 * IconFactory release call at most once. Wrappers pass each other's handle fields into IconFactory
 * calls, so one object's handle is often an argument to another's method. XmlFileDictionary
 * declares a set of no-op virtual operations, and VectorDesigner overrides them to forward each
 * one to IconFactory with its own handle. StubCollection turns four doubles into a packed struct
 * or a packed uint.
 */
using System;
using System.Security;
using System.Runtime.InteropServices;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Win.Aurora
{
    /// <summary>
    /// Holds three string constants and no other members; the two internal ones can be read
    /// anywhere in the assembly.
    /// </summary>
    internal class ToolboxStream
    {
        private const string version = "15.1.1";
        internal const string containerToken = "15.1.1.0";
        internal const string reasonSet = "15.1.1";
    }
}
namespace Mivoza.Graphics.Win.Aurora
{
    /// <summary>
    /// Owns a native handle created from a StubCollection's four-double struct and released through
    /// IconFactory.ExitReference.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    internal class AssistantAttribute : IDisposable
    {
        /// <summary>
        /// Other wrappers read this raw handle directly, for example
        /// VectorDesigner.BatchBuildAssembly. Disposal releases the handle but does not reset this
        /// field, so the object must not be used after Dispose.
        /// </summary>
        internal IntPtr previousFont;
        private bool disposed = false;
        /// <summary>
        /// The color argument must not be null; only its struct value goes to the native call, so
        /// the StubCollection is not kept.
        /// </summary>
        internal AssistantAttribute(StubCollection color)
        {
            this.previousFont = IconFactory.ToggleDomain(color.previousFont);
            if (this.previousFont == IntPtr.Zero) { throw new OutOfMemoryException(QueueStack.ListMethod(1)); }
        }
        /// <summary>
        /// The disposing flag is not consulted, so Dispose and the finalizer release the handle in
        /// the same way. The disposed flag stops a second release when both run.
        /// </summary>
        protected virtual void DisconnectToolbar(bool disposing)
        {
            if (disposed == false)
            {
                if (this.previousFont != IntPtr.Zero) { IconFactory.ExitReference(this.previousFont); }
                disposed = true;
            }
        }
        /// <summary>
        /// Runs only if Dispose was never called, because Dispose suppresses finalization.
        /// </summary>
        ~AssistantAttribute()
        {
            DisconnectToolbar(false);
        }
        public void Dispose()
        {
            DisconnectToolbar(true);
            // After the explicit release the finalizer has nothing left to do, so it is taken off
            // the finalization queue.
            GC.SuppressFinalize(this);
        }
        internal void CleanSelection(double value1, double value2, double value3, double value4)
        {
            IconFactory.RebuildPage(this.previousFont, value1, value2, value3, value4);
        }
        /// <summary>
        /// Passes the queue's handle as it stands, so the queue must still be undisposed when this
        /// runs.
        /// </summary>
        internal void ClearAction(QueueCollection queue)
        {
            IconFactory.LoadBuilder(this.previousFont, queue.previousFont);
        }
    }
}
namespace Mivoza.Graphics.Win.Aurora
{
    /// <summary>
    /// Holds four doubles in a packed struct that IconFactory calls receive by value, and can also
    /// pack them into one 32-bit value.
    /// </summary>
    internal class StubCollection
    {
        internal DeploymentLayout previousFont;
        /// <summary>
        /// The components are stored in argument order, so component1 becomes the first field of
        /// the struct and the highest byte of ListMethod.
        /// </summary>
        internal StubCollection(double component1, double component2, double component3, double component4)
        {
            this.previousFont = new DeploymentLayout();
            this.previousFont.previousFont = component1;
            this.previousFont.containerToken = component2;
            this.previousFont.reasonSet = component3;
            this.previousFont.idInitialized = component4;
        }
        internal uint ListMethod()
        {
            // Scales each component by 255 and adds 0.5 before truncating, which rounds to the
            // nearest byte. It then shifts the first component into bits 24 to 31 and the fourth
            // into bits 0 to 7. For example, (1.0, 0.5, 0.0, 1.0) gives 255, 128 (127.5 + 0.5
            // truncated), 0 and 255, which is 0xFF8000FF. Each component should lie in 0 to 1 so
            // that its byte stays in range, because the parts are added and not masked.
            return (((uint)(this.previousFont.previousFont * 255.0 + 0.5) << 24) + ((uint)(this.previousFont.containerToken * 255.0 + 0.5) << 16) + ((uint)(this.previousFont.reasonSet * 255.0 + 0.5) << 8) + ((uint)(this.previousFont.idInitialized * 255.0 + 0.5)));
        }
        /// <summary>
        /// Sequential layout with Pack = 1 keeps the four doubles in declaration order with no
        /// padding, 32 bytes in all. Native code receiving it depends on that order.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct DeploymentLayout
        {
            internal double previousFont;
            internal double containerToken;
            internal double reasonSet;
            internal double idInitialized;
        }
    }
}
namespace Mivoza.Graphics.Win.Aurora
{
    /// <summary>
    /// Base type whose virtual operations do nothing, so a caller holding this type can run any of
    /// them without effect unless a subclass such as VectorDesigner overrides them.
    /// </summary>
    internal class XmlFileDictionary
    {
        internal object previousFont;
        internal XmlFileDictionary() { }
        /// <summary>
        /// Public so that the override in VectorDesigner can satisfy IDisposable.
        /// </summary>
        public virtual void Dispose() { }
        internal virtual void CleanSelection(double value1, double value2, double value3, double value4, double value5, double value6) { }
        internal virtual void ClearAction(double value1, double value2, double value3, double value4, double value5, double value6) { }
        internal virtual void DisconnectGroup(double value1, double value2, double value3, double value4) { }
        internal virtual void FreeSelection(int value) { }
        internal virtual void BuildControl(int value) { }
        internal virtual void CopyTextFile(int value) { }
        internal virtual void SplitSolution(double value1, double value2, double value3, double value4, double value5, double value6) { }
        /// <summary>
        /// The base returns a default-constructed PdfMatrix; the VectorDesigner override returns
        /// values filled in by native code.
        /// </summary>
        internal virtual PdfMatrix ProcessFunction() { return new PdfMatrix(); }
        internal virtual PdfMatrix HideDatabase() { return new PdfMatrix(); }
        internal virtual void ChangeContext(ProcessScope processScope, AssemblyDictionary assemblyDictionary) { }
        internal virtual void BatchBuildAssembly(AssistantAttribute assistant, AssemblyDictionary assemblyDictionary, int value1, int value2) { }
        internal virtual void ClearPartition(QueueCollection queue, double value) { }
        internal virtual void FormatToolbox(AssemblyDictionary assemblyDictionary, ProcessScope processScope, byte value1, byte value2) { }
        internal virtual void SplitClient(int x, int y, int width, int height) { }
        internal virtual void LoadActivator(DriveEventArgs bitmap) { }
        /// <summary>
        /// The base leaves x and y unchanged and reports a zero width and height.
        /// </summary>
        internal virtual void DetachControl(ref int x, ref int y, ref int width, ref int height) { width = 0; height = 0; }
        internal virtual void CleanProcess(DriveEventArgs bitmap, int x, int y) { }
        internal virtual void ExitTemplate(byte[] data, uint value1, uint value2, int value3, double value4) { }
        internal virtual void ExitTemplate(IntPtr data, uint value1, uint value2, int value3, double value4) { }
        internal virtual void ProcessOutline(byte[] data, uint value1, uint value2, int value3, double value4) { }
        internal virtual void ProcessOutline(IntPtr data, uint value1, uint value2, int value3, double value4) { }
        internal virtual void ListImage(IntPtr data, uint value1, uint value2, int value3, double value4) { }
        internal virtual void SortClient(byte[] data, uint value1, uint value2, int value3, double value4) { }
        internal virtual void SortClient(IntPtr data, uint value1, uint value2, int value3, double value4) { }
        internal virtual void ListTextFile(byte[] data, uint value1, uint value2, int value3, byte[] extraData, uint value4, double value5) { }
        internal virtual void ListTextFile(IntPtr data, uint value1, uint value2, int value3, byte[] extraData, uint value4, double value5) { }
        internal virtual void SearchSelection(byte[] data, uint value1, uint value2, int value3, byte[] extraData, double value4) { }
        internal virtual void SearchSelection(IntPtr data, uint value1, uint value2, int value3, byte[] extraData, double value4) { }
        internal virtual void CloseNode(double value1, double value2, double value3, double value4, StubCollection color1, StubCollection color2, bool flag) { }
        internal virtual void ClearClient(DriveEventArgs bitmap, double value) { }
    }
}

namespace Mivoza.Graphics.Win.Aurora
{
    /// <summary>
    /// Native-backed implementation of XmlFileDictionary built over a DriveEventArgs handle. Nearly
    /// every override passes containerToken as the first argument to one IconFactory call.
    /// Byte-array and IntPtr overloads of the same operation go to different IconFactory functions.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    internal class VectorDesigner : XmlFileDictionary, IDisposable
    {
        internal IntPtr containerToken;
        private bool disposed = false;
        /// <summary>
        /// The bitmap must be non-null; only its handle is taken, so its lifetime is not tied to
        /// this object.
        /// </summary>
        internal VectorDesigner(DriveEventArgs bitmap)
        {
            containerToken = IconFactory.RebuildSelection(bitmap.containerToken);
            if (containerToken == IntPtr.Zero) { throw new OutOfMemoryException(QueueStack.ListMethod(125)); }
        }
        /// <summary>
        /// Releases through IconFactory.CloneTemplate once. The disposing flag does not change what
        /// happens.
        /// </summary>
        protected virtual void SelectMemory(bool disposing)
        {
            if (disposed == false)
            {
                if (containerToken != IntPtr.Zero) { IconFactory.CloneTemplate(containerToken); }
                disposed = true;
            }
        }
        ~VectorDesigner()
        {
            SelectMemory(false);
        }
        public override void Dispose()
        {
            SelectMemory(true);
            GC.SuppressFinalize(this);
        }
        internal override void CleanSelection(double value1, double value2, double value3, double value4, double value5, double value6)
        {
            IconFactory.NavigateTeltanex(this.containerToken, value1, value2, value3, value4, value5, value6);
        }
        internal override void ClearAction(double value1, double value2, double value3, double value4, double value5, double value6)
        {
            IconFactory.EnableDeployment(this.containerToken, value1, value2, value3, value4, value5, value6);
        }
        internal override void DisconnectGroup(double value1, double value2, double value3, double value4)
        {
            IconFactory.ExitTextFile(this.containerToken, value1, value2, value3, value4);
        }
        internal override void FreeSelection(int value)
        {
            // A nonzero return from the native call is treated as failure and raised as
            // InvalidOperationException; zero returns normally.
            if (IconFactory.RebuildRegistry(this.containerToken, value) != 0) { throw new InvalidOperationException(QueueStack.ListMethod(64)); }
        }
        internal override void BuildControl(int value)
        {
            IconFactory.DeleteComponent(this.containerToken, value);
        }
        internal override void CopyTextFile(int value)
        {
            IconFactory.CloseNetwork(this.containerToken, value);
        }
        internal override void SplitSolution(double value1, double value2, double value3, double value4, double value5, double value6)
        {
            IconFactory.TogglePartition(this.containerToken, value1, value2, value3, value4, value5, value6);
        }
        internal override PdfMatrix ProcessFunction()
        {
            // The six values start as the identity matrix (1, 0, 0, 1, 0, 0). Whatever the native
            // call leaves in them after it writes through the refs is returned.
            double m11 = (1);
            double m12 = (0);
            double m21 = (0);
            double m22 = (1);
            double offsetX = (0);
            double offsetY = (0);
            IconFactory.UpdateOptions(this.containerToken, ref m11, ref m12, ref m21, ref m22, ref offsetX, ref offsetY);
            return new PdfMatrix(m11, m12, m21, m22, offsetX, offsetY);
        }
        internal override PdfMatrix HideDatabase()
        {
            // Uses the same identity start and ref pattern as ProcessFunction, but reads through
            // IconFactory.RebuildConnection.
            double m11 = (1);
            double m12 = (0);
            double m21 = (0);
            double m22 = (1);
            double offsetX = (0);
            double offsetY = (0);
            IconFactory.RebuildConnection(this.containerToken, ref m11, ref m12, ref m21, ref m22, ref offsetX, ref offsetY);
            return new PdfMatrix(m11, m12, m21, m22, offsetX, offsetY);
        }
        internal override void ChangeContext(ProcessScope processScope, AssemblyDictionary assemblyDictionary)
        {
            // Both arguments must be non-null, since their handles are read directly.
            IconFactory.SplitMethod(this.containerToken, processScope.previousFont, assemblyDictionary.previousFont);
        }
        internal override void BatchBuildAssembly(AssistantAttribute assistant, AssemblyDictionary assemblyDictionary, int value1, int value2)
        {
            IconFactory.UncheckStub(this.containerToken, assistant.previousFont, assemblyDictionary.previousFont, value1, value2);
        }
        internal override void ClearPartition(QueueCollection queue, double value)
        {
            IconFactory.Deploy(this.containerToken, queue.previousFont, value);
        }
        internal override void FormatToolbox(AssemblyDictionary assemblyDictionary, ProcessScope processScope, byte value1, byte value2)
        {
            // A null processScope is sent as IntPtr.Zero, but assemblyDictionary must not be null.
            IntPtr scopeHandle = processScope != null ? processScope.previousFont : IntPtr.Zero;
            IconFactory.PublishToolbar(this.containerToken, assemblyDictionary.previousFont, scopeHandle, value1, value2);
        }
        internal override void SplitClient(int x, int y, int width, int height)
        {
            // Turns a width and height into right and bottom edges. For example, x = 10 and width
            // = 30 give right = 40.
            IconFactory.Uncheck(this.containerToken, x, y, x + width, y + height);
        }
        internal override void LoadActivator(DriveEventArgs bitmap)
        {
            // A null bitmap is sent as IntPtr.Zero rather than causing an exception.
            if (bitmap != null)
            {
                IconFactory.CloseDockingPane(this.containerToken, bitmap.containerToken);
            }
            else { IconFactory.CloseDockingPane(this.containerToken, IntPtr.Zero); }
        }
        internal override void DetachControl(ref int x, ref int y, ref int width, ref int height)
        {
            // The native call writes left, top, right and bottom. The subtraction turns them back
            // into a size, so x = 10 and right = 40 give width = 30, which reverses SplitClient.
            int right = (0); int bottom = (0);
            IconFactory.GenerateView(this.containerToken, ref x, ref y, ref right, ref bottom);
            width = right - x;
            height = bottom - y;
        }
        internal override void CleanProcess(DriveEventArgs bitmap, int x, int y)
        {
            IconFactory.ProcessCondition(this.containerToken, bitmap.containerToken, x, y);
        }
        internal override void ExitTemplate(byte[] data, uint value1, uint value2, int value3, double value4)
        {
            IconFactory.FindDatabase(this.containerToken, data, value1, value2, value3, value4);
        }
        internal override void ExitTemplate(IntPtr data, uint value1, uint value2, int value3, double value4)
        {
            IconFactory.ViewDirectory(this.containerToken, data, value1, value2, value3, value4);
        }
        internal override void ProcessOutline(byte[] data, uint value1, uint value2, int value3, double value4)
        {
            IconFactory.EditTextFile(this.containerToken, data, value1, value2, value3, value4);
        }
        internal override void ProcessOutline(IntPtr data, uint value1, uint value2, int value3, double value4)
        {
            IconFactory.SelectEditor(this.containerToken, data, value1, value2, value3, value4);
        }
        internal override void ListImage(IntPtr data, uint value1, uint value2, int value3, double value4)
        {
            IconFactory.GenerateBitmap(this.containerToken, data, value1, value2, value3, value4);
        }
        internal override void SortClient(byte[] data, uint value1, uint value2, int value3, double value4)
        {
            IconFactory.DisablePartition(this.containerToken, data, value1, value2, value3, value4);
        }
        internal override void SortClient(IntPtr data, uint value1, uint value2, int value3, double value4)
        {
            IconFactory.FormatContext(this.containerToken, data, value1, value2, value3, value4);
        }
        internal override void ListTextFile(byte[] data, uint value1, uint value2, int value3, byte[] extraData, uint value4, double value5)
        {
            IconFactory.ExitRegistry(this.containerToken, data, value1, value2, value3, extraData, value4, value5);
        }
        internal override void ListTextFile(IntPtr data, uint value1, uint value2, int value3, byte[] extraData, uint value4, double value5)
        {
            IconFactory.DisposeBuilder(this.containerToken, data, value1, value2, value3, extraData, value4, value5);
        }
        internal override void SearchSelection(byte[] data, uint value1, uint value2, int value3, byte[] extraData, double value4)
        {
            IconFactory.OpenEmulator(this.containerToken, data, value1, value2, value3, extraData, value4);
        }
        internal override void SearchSelection(IntPtr data, uint value1, uint value2, int value3, byte[] extraData, double value4)
        {
            IconFactory.OrderRegistry(this.containerToken, data, value1, value2, value3, extraData, value4);
        }
        internal override void CloseNode(double value1, double value2, double value3, double value4, StubCollection color1, StubCollection color2, bool flag)
        {
            // Each color is packed into a uint by StubCollection.ListMethod, and the bool goes
            // across as 1 or 0. Both colors must be non-null.
            IconFactory.InsertServer(this.containerToken, value1, value2, value3, value4, color1.ListMethod(), color2.ListMethod(), flag ? 1 : 0);
        }
        internal override void ClearClient(DriveEventArgs bitmap, double value)
        {
            IconFactory.PrintFile(this.containerToken, bitmap.containerToken, value);
        }
    }
}
namespace Mivoza.Graphics.Win.Aurora
{
    /// <summary>
    /// Owns a native handle created from two integers and released through
    /// IconFactory.DisableStore. The same once-only dispose pattern applies.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    internal class AssemblyDictionary : IDisposable
    {
        /// <summary>
        /// VectorDesigner and other wrappers read this handle directly when it is passed to them.
        /// </summary>
        internal IntPtr previousFont;
        private bool disposed = false;
        internal AssemblyDictionary(int value1, int value2)
        {
            this.previousFont = IconFactory.CloneOptions(value1, value2);
            if (this.previousFont == IntPtr.Zero) { throw new OutOfMemoryException(QueueStack.ListMethod(194)); }
        }
        protected virtual void DisconnectToolbar(bool disposing)
        {
            if (disposed == false)
            {
                if (this.previousFont != IntPtr.Zero) { IconFactory.DisableStore(this.previousFont); }
                disposed = true;
            }
        }
        ~AssemblyDictionary()
        {
            DisconnectToolbar(false);
        }
        public void Dispose()
        {
            DisconnectToolbar(true);
            GC.SuppressFinalize(this);
        }
        internal void CleanSelection(double value1, double value2)
        {
            IconFactory.AllocateBitmap(this.previousFont, value1, value2);
        }
        internal void ClearAction(double value1, double value2)
        {
            IconFactory.ConnectStore(this.previousFont, value1, value2);
        }
        internal void DisconnectGroup(double value1, double value2, double value3, double value4, double value5, double value6)
        {
            IconFactory.UncheckReference(this.previousFont, value1, value2, value3, value4, value5, value6);
        }
        internal void FreeSelection()
        {
            IconFactory.CheckTeltanex(previousFont);
        }
        internal void BuildControl(byte[] data, double[] values)
        {
            // The counts come from the arrays' own lengths, so both arrays must be non-null. An
            // empty array sends a count of zero.
            IconFactory.CheckImage(this.previousFont, data, data.Length, values, values.Length);
        }
    }
}

namespace Mivoza.Graphics.Win.Aurora
{
    /// <summary>
    /// Owns a native handle built from a DriveEventArgs handle, twelve doubles and an int, released
    /// through IconFactory.RegisterConnection. It has no operations of its own, and its handle is
    /// used by AssistantAttribute, ProcessScope and VectorDesigner.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    internal class QueueCollection : IDisposable
    {
        internal IntPtr previousFont;
        private bool disposed = false;
        /// <summary>
        /// The bitmap must be non-null. It is read only while the handle is being created.
        /// </summary>
        internal QueueCollection(DriveEventArgs bitmap, double value1, double value2, double value3, double value4, double value5, double value6, double value7, double value8, double value9, double value10, double value11, double value12, int value13)
        {
            this.previousFont = IconFactory.BuildPane(bitmap.containerToken, value1, value2, value3, value4, value5, value6, value7, value8, value9, value10, value11, value12, value13);
            if (this.previousFont == IntPtr.Zero) { throw new OutOfMemoryException(QueueStack.ListMethod(255)); }
        }
        protected virtual void DisconnectToolbar(bool disposing)
        {
            if (disposed == false)
            {
                if (this.previousFont != IntPtr.Zero) { IconFactory.RegisterConnection(this.previousFont); }
                disposed = true;
            }
        }
        ~QueueCollection()
        {
            DisconnectToolbar(false);
        }
        public void Dispose()
        {
            DisconnectToolbar(true);
            GC.SuppressFinalize(this);
        }
    }
}

namespace Mivoza.Graphics.Win.Aurora
{
    /// <summary>
    /// Owns a native handle built from a color struct and a double, released through
    /// IconFactory.FreePane.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    internal class ProcessScope : IDisposable
    {
        internal IntPtr previousFont;
        private bool disposed = false;
        internal ProcessScope(StubCollection color, double value)
        {
            this.previousFont = IconFactory.TestPartition(color.previousFont, value);
            if (this.previousFont == IntPtr.Zero) { throw new OutOfMemoryException(QueueStack.ListMethod(322)); }
        }
        protected virtual void DisconnectToolbar(bool disposing)
        {
            if (disposed == false)
            {
                if (this.previousFont != IntPtr.Zero) { IconFactory.FreePane(this.previousFont); }
                disposed = true;
            }
        }
        ~ProcessScope()
        {
            DisconnectToolbar(false);
        }
        public void Dispose()
        {
            DisconnectToolbar(true);
            GC.SuppressFinalize(this);
        }
        internal void CleanSelection(double value1, double value2, double value3, double value4)
        {
            IconFactory.ViewActivator(this.previousFont, value1, value2, value3, value4);
        }
        internal void ClearAction(double value1, double value2, double value3, double value4, double value5, double value6, double[] values, int value7, int value8, double value9)
        {
            // A null values array is sent with a count of zero instead of throwing.
            int valueCount = values != null ? values.Length : 0;
            IconFactory.ShowSolution(this.previousFont, value1, value2, value3, value4, value5, value6, values, valueCount, value7, value8, value9);
        }
        internal void DisconnectGroup(QueueCollection queue)
        {
            // The queue must be non-null and not yet disposed, since its raw handle is passed.
            IconFactory.CopyEditor(this.previousFont, queue.previousFont);
        }
    }
}
namespace Mivoza.Graphics.Win.Aurora
{
    /// <summary>
    /// Owns a native pixel-area handle along with its width and height. Other wrappers pass this
    /// handle to IconFactory calls.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    internal class DriveEventArgs : IDisposable
    {
        /// <summary>
        /// Set to 4 or 1 by the constructors and copied into sub-regions.
        /// </summary>
        private int bytesPerPixel;
        internal IntPtr containerToken;
        /// <summary>
        /// Width in pixels (right minus left). The matching height is idInitialized.
        /// </summary>
        internal int reasonSet;
        internal int idInitialized;
        private bool disposed = false;
        /// <summary>
        /// Delegates with useFourChannels set to true, so the default is four bytes per pixel.
        /// </summary>
        internal DriveEventArgs(int left, int top, int right, int bottom) : this(left, top, right, bottom, true)
        {
        }
        internal DriveEventArgs(int left, int top, int right, int bottom, bool useFourChannels)
        {
            // For example, left = 5 and right = 25 store a width of 20. The edges are not checked,
            // so reversed edges store a negative size.
            this.reasonSet = right - left;
            this.idInitialized = bottom - top;
            // The flag picks both the bytes per pixel and which IconFactory creation call runs.
            if (useFourChannels)
            {
                this.bytesPerPixel = 4;
                this.containerToken = IconFactory.QuoteForm(left, top, right, bottom);
            }
            else
            {
                this.bytesPerPixel = 1;
                this.containerToken = IconFactory.CopyActivity(left, top, right, bottom);
            }
            if (this.containerToken == IntPtr.Zero) { throw new OutOfMemoryException(QueueStack.ListMethod(381)); }
        }
        /// <summary>
        /// In this constructor the pixels pointer is passed on only in the four-channel branch.
        /// </summary>
        internal DriveEventArgs(IntPtr pixels, int left, int top, int right, int bottom, bool useFourChannels)
        {
            this.reasonSet = right - left;
            this.idInitialized = bottom - top;
            if (useFourChannels)
            {
                this.bytesPerPixel = 4;
                this.containerToken = IconFactory.EditMenu(pixels, left, top, right, bottom);
            }
            else
            {
                this.bytesPerPixel = 1;
                this.containerToken = IconFactory.CopyActivity(left, top, right, bottom);
            }
            if (this.containerToken == IntPtr.Zero) { throw new OutOfMemoryException(QueueStack.ListMethod(381)); }
        }

        /// <summary>
        /// Creates a region over an existing object's handle with the given edges. The new object
        /// keeps the source's bytes per pixel, and its size comes from the edges, not from the
        /// source.
        /// </summary>
        internal DriveEventArgs(DriveEventArgs source, int left, int top, int right, int bottom)
        {
            this.bytesPerPixel = source.bytesPerPixel;
            this.reasonSet = right - left;
            this.idInitialized = bottom - top;
            this.containerToken = IconFactory.FormatSymbol(source.containerToken, left, top, right, bottom);
            if (this.containerToken == IntPtr.Zero) { throw new OutOfMemoryException(QueueStack.ListMethod(381)); }
        }
        protected virtual void DisconnectGroup(bool disposing)
        {
            if (disposed == false)
            {
                // Released through IconFactory.BatchBuildCondition once. Objects created from this
                // one by the sub-region constructor hold their own handles.
                if (containerToken != IntPtr.Zero) { IconFactory.BatchBuildCondition(containerToken); }
                disposed = true;
            }
        }
        ~DriveEventArgs()
        {
            DisconnectGroup(false);
        }
        public void Dispose()
        {
            DisconnectGroup(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Uses the stored full width and height. BuildControl makes the same native call with a
        /// size supplied by the caller.
        /// </summary>
        internal void FreeSelection(int x, int y)
        {
            IconFactory.DisposeCommand(this.containerToken, x, y, reasonSet, idInitialized);
        }
        internal void BuildControl(int x, int y, int width, int height)
        {
            IconFactory.DisposeCommand(this.containerToken, x, y, width, height);
        }
        /// <summary>
        /// Passes the array as it is, with no length argument, so its size has to fit what the
        /// native side expects for this object.
        /// </summary>
        internal void CopyTextFile(byte[] data)
        {
            IconFactory.ExtractServer(containerToken, data);
        }
        internal void SplitSolution(byte[] data)
        {
            IconFactory.DisconnectXmlFile(containerToken, data);
        }
    }
}
