/*
 * Wraps native graphics objects in managed classes and loads an assembly stored as an embedded
 * resource. IconSettings, XmlFileSite, PluginService and ClientService each hold one IntPtr
 * returned by a MenuItemOptions call. Each throws OutOfMemoryException when that handle comes back
 * zero, passes the handle to every forwarding method, and releases it once through a shared
 * dispose-or-finalize routine. DriveSite keeps four double color channels in a packed struct that
 * goes to native calls by value, and can pack them into a 32-bit integer. EditorAttribute hooks
 * AppDomain resolution so the embedded assembly is loaded on first use, and StoreFactory supplies
 * do-nothing virtual defaults.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using MivaFen.Graphics;

namespace  Mivoza.Graphics.Wpf.Aurora
{
    /// <summary>
    /// Holds version strings as compile-time constants; AssemblyVersion is the three-part product
    /// and file version with a fourth component added.
    /// </summary>
    internal class ToolbarScope
    {
        private const string ProductVersion = "13.2.3";

        internal const string AssemblyVersion = "13.2.3.0";

        internal const string FileVersion = "13.2.3";
    }
}

namespace  Mivoza.Graphics.Wpf.Aurora
{
    /// <summary>
    /// Owns one native handle made from a DriveSite color. The handle is released with
    /// HideAssembly.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    internal class IconSettings : IDisposable
    {
        /// <summary>
        /// Never zero after construction. It is passed as the first argument of both forwarding
        /// methods.
        /// </summary>
        internal IntPtr handle;

        /// <summary>
        /// Set after the first release, so a later Dispose, or the finalizer after Dispose, does
        /// not call HideAssembly a second time.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// color must be non-null, and its DomainManager struct is passed by value. A zero handle
        /// becomes OutOfMemoryException with a message from TemplateContext.BatchBuildDisk(1), so a
        /// constructed instance never holds IntPtr.Zero.
        /// </summary>
        internal IconSettings(DriveSite color)
        {
            this.handle = MenuItemOptions.ProcessProcess(color.value);
            if (this.handle == IntPtr.Zero)
            {
                throw new OutOfMemoryException(TemplateContext.BatchBuildDisk(1));
            }
        }

        /// <summary>
        /// Shared release path for Dispose (disposing true) and the finalizer (false); both do the
        /// same work. The handle is not reset to zero afterwards, so only the disposed flag
        /// prevents a second release.
        /// </summary>
        protected virtual void EditEditor(bool disposing)
        {
            if (!this.disposed)
            {
                if (this.handle != IntPtr.Zero)
                {
                    MenuItemOptions.HideAssembly(this.handle);
                }
                this.disposed = true;
            }
        }

        /// <summary>
        /// Releases the handle when Dispose was never called.
        /// </summary>
        ~IconSettings()
        {
            this.EditEditor(false);
        }

        public void Dispose()
        {
            this.EditEditor(true);
            // Dispose has already released the handle, so finalization would have nothing left to
            // do.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Passes the rectangle edges to ResolvePartition in left, top, right, bottom order.
        /// </summary>
        internal void AllocateXmlFile(double left, double top, double right, double bottom)
        {
            MenuItemOptions.ResolvePartition(this.handle, left, top, right, bottom);
        }

        /// <summary>
        /// gradient must be non-null, because its handle field is read directly and passed
        /// alongside this handle.
        /// </summary>
        internal void HideSelection(PluginService gradient)
        {
            MenuItemOptions.RemoveFunction(this.handle, gradient.handle);
        }
    }
}

namespace  Mivoza.Graphics.Wpf.Aurora
{
    /// <summary>
    /// All work happens in the static constructor, which runs on the first access to the class.
    /// </summary>
    internal class EditorAttribute
    {
        /// <summary>
        /// Set once in the static constructor; OnResourceResolve answers resource requests from it.
        /// </summary>
        private static readonly Assembly resourceAssembly;

        static EditorAttribute()
        {
            // Both handlers must be attached before the Assembly.Load below. That way, if the
            // runtime raises AssemblyResolve for the requested name, OnAssemblyResolve can supply
            // it.
            AppDomain.CurrentDomain.ResourceResolve += OnResourceResolve;
            AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            // For example, a full name beginning "Foo," yields "Foo&".
            string text = GetResourceName(executingAssembly);
            EditorAttribute.resourceAssembly = Assembly.Load(text);
        }

        /// <summary>
        /// Has an empty body; calling it only forces the static constructor to run first, which
        /// installs the handlers and loads the embedded assembly.
        /// </summary>
        internal static void BatchBuildDisk()
        {
        }

        /// <summary>
        /// Called for every failed assembly load in the domain. Only names starting with the
        /// resource name are answered; all others get null, leaving them to other handlers or the
        /// normal failure.
        /// </summary>
        private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            string text = GetResourceName(executingAssembly);
            if (args.Name.StartsWith(text))
            {
                // The manifest resource has the same name as the prefix. Its stream passes through
                // PackageQueue.RebuildGroup with 97L, and the resulting bytes are loaded with
                // Assembly.Load(byte[]).
                Stream manifestResourceStream = executingAssembly.GetManifestResourceStream(text);
                byte[] array = PackageQueue.RebuildGroup(97L, manifestResourceStream);
                return Assembly.Load(array);
            }
            return null;
        }

        /// <summary>
        /// Takes FullName up to its first comma and appends '&amp;'. When there is no comma, the
        /// whole name is kept.
        /// </summary>
        private static string GetResourceName(Assembly assembly)
        {
            string text = assembly.FullName;
            int num = text.IndexOf(',');
            if (num >= 0)
            {
                text = text.Substring(0, num);
            }
            return text + '&';
        }

        /// <summary>
        /// Returns resourceAssembly only when one of its manifest resource names equals args.Name
        /// exactly (ordinal, case-sensitive); otherwise it returns null.
        /// </summary>
        private static Assembly OnResourceResolve(object sender, ResolveEventArgs args)
        {
            if (EditorAttribute.resourceAssembly != null)
            {
                string[] manifestResourceNames = EditorAttribute.resourceAssembly.GetManifestResourceNames();
                string[] array = manifestResourceNames;
                int i = 0;
                while (i < array.Length)
                {
                    if (array[i] == args.Name)
                    {
                        return EditorAttribute.resourceAssembly;
                    }
                    i++;
                }
                return null;
            }
            // Reached only when resourceAssembly is null, so the result is null.
            return EditorAttribute.resourceAssembly;
        }
    }
}

namespace  Mivoza.Graphics.Wpf.Aurora
{
    /// <summary>
    /// A color with double channels in alpha, red, green, blue order. They are stored in a struct
    /// so native calls can take them by value.
    /// </summary>
    internal class DriveSite
    {
        internal DomainManager value;

        internal DriveSite(double alpha, double red, double green, double blue)
        {
            this.value = default(DomainManager);
            this.value.alpha = alpha;
            this.value.red = red;
            this.value.green = green;
            this.value.blue = blue;
        }

        /// <summary>
        /// Scales each channel by 255, adds 0.5 and truncates to round, then shifts the results to
        /// bits 24, 16, 8 and 0. Example: alpha 1.0, red 0.5, green 0, blue 0.2 give 255, 128, 0,
        /// 51, which is 0xFF800033. Each byte stays within 0..255 only for channel values from 0 to
        /// 1.
        /// </summary>
        internal uint BatchBuildDisk()
        {
            return (uint)((uint)((uint)((uint)((uint)(this.value.alpha * 255.0 + 0.5) << 24) + (uint)((uint)(this.value.red * 255.0 + 0.5) << 16)) + (uint)((uint)(this.value.green * 255.0 + 0.5) << 8)) + (uint)(this.value.blue * 255.0 + 0.5));
        }

        /// <summary>
        /// The sequential layout with Pack=1 places the doubles at offsets 0, 8, 16 and 24 (32
        /// bytes). This is the order native code reads them in.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct DomainManager
        {
            internal double alpha;

            internal double red;

            internal double green;

            internal double blue;
        }
    }
}

namespace  Mivoza.Graphics.Wpf.Aurora
{
    /// <summary>
    /// Every virtual member here either does nothing, returns a new PdfMatrix, or zeroes sizes, so
    /// a subclass can override only the operations it handles.
    /// </summary>
    internal class StoreFactory
    {
        /// <summary>
        /// Untyped slot for caller data; nothing in this class reads it.
        /// </summary>
        internal object tag;

        internal StoreFactory()
        {
        }

        internal virtual void AllocateXmlFile(double m11, double m12, double m21, double m22, double dx, double dy)
        {
        }

        internal virtual void HideSelection(double m11, double m12, double m21, double m22, double dx, double dy)
        {
        }

        internal virtual void ExitTeltanex(double x, double y, double width, double height)
        {
        }

        internal virtual void ReducePlugin(int value)
        {
        }

        internal virtual void DetachTextFile(int value)
        {
        }

        internal virtual void ViewForm(int value)
        {
        }

        internal virtual void ProcessBookmark(double m11, double m12, double m21, double m22, double dx, double dy)
        {
        }

        /// <summary>
        /// Both matrix getters return a freshly constructed PdfMatrix on every call, never a shared
        /// instance.
        /// </summary>
        internal virtual PdfMatrix RebuildGroup()
        {
            return new PdfMatrix();
        }

        internal virtual PdfMatrix DeleteActivator()
        {
            return new PdfMatrix();
        }

        internal virtual void UnregisterDomain(ClientService pen, XmlFileSite path)
        {
        }

        internal virtual void SaveTreeNode(IconSettings brush, XmlFileSite path, int fillMode, int flags)
        {
        }

        internal virtual void TestStream(PluginService gradient, double opacity)
        {
        }

        internal virtual void FormatDockingPane(XmlFileSite path, ClientService pen, byte first, byte second)
        {
        }

        internal virtual void DeploySelection(int x, int y, int width, int height)
        {
        }

        internal virtual void DeployImage(StoreEventArgs args)
        {
        }

        /// <summary>
        /// Default result: width and height become zero, while x and y keep the values the caller
        /// passed in.
        /// </summary>
        internal virtual void ReplaceLine(ref int x, ref int y, ref int width, ref int height)
        {
            width = 0;
            height = 0;
        }

        internal virtual void ReduceContext(StoreEventArgs args, int x, int y)
        {
        }

        /// <summary>
        /// The paired overloads take the same pixel block either as a managed array or as a raw
        /// pointer, with identical width, height, stride and opacity.
        /// </summary>
        internal virtual void BuildBitmap(byte[] data, uint width, uint height, int stride, double opacity)
        {
        }

        internal virtual void BuildBitmap(IntPtr data, uint width, uint height, int stride, double opacity)
        {
        }

        internal virtual void ProcessNetwork(byte[] data, uint width, uint height, int stride, double opacity)
        {
        }

        internal virtual void ProcessNetwork(IntPtr data, uint width, uint height, int stride, double opacity)
        {
        }

        internal virtual void ConnectPage(IntPtr data, uint width, uint height, int stride, double opacity)
        {
        }

        internal virtual void SortPackage(byte[] data, uint width, uint height, int stride, double opacity)
        {
        }

        internal virtual void SortPackage(IntPtr data, uint width, uint height, int stride, double opacity)
        {
        }

        /// <summary>
        /// The mask variants also take a mask byte array; only SplitConnection carries a separate
        /// maskStride.
        /// </summary>
        internal virtual void SplitConnection(byte[] data, uint width, uint height, int stride, byte[] mask, uint maskStride, double opacity)
        {
        }

        internal virtual void SplitConnection(IntPtr data, uint width, uint height, int stride, byte[] mask, uint maskStride, double opacity)
        {
        }

        internal virtual void DeleteNode(byte[] data, uint width, uint height, int stride, byte[] mask, double opacity)
        {
        }

        internal virtual void DeleteNode(IntPtr data, uint width, uint height, int stride, byte[] mask, double opacity)
        {
        }

        internal virtual void ConnectTeltanex(double x, double y, double width, double height, DriveSite firstColor, DriveSite secondColor, bool flag)
        {
        }

        internal virtual void ListPlugin(StoreEventArgs args, double value)
        {
        }

        public virtual void Dispose()
        {
        }
    }
}

namespace  Mivoza.Graphics.Wpf.Aurora
{
    /// <summary>
    /// Owns one native handle created from two integers, released with ViewTemplate. StoreFactory
    /// methods receive instances of it as path arguments.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    internal class XmlFileSite : IDisposable
    {
        internal IntPtr handle;

        private bool disposed;

        /// <summary>
        /// A zero handle becomes OutOfMemoryException with the message from
        /// TemplateContext.BatchBuildDisk(194).
        /// </summary>
        internal XmlFileSite(int first, int second)
        {
            this.handle = MenuItemOptions.ExtractActivity(first, second);
            if (this.handle == IntPtr.Zero)
            {
                throw new OutOfMemoryException(TemplateContext.BatchBuildDisk(194));
            }
        }

        /// <summary>
        /// Releases the handle at most once, following the same disposed-flag rule as IconSettings.
        /// </summary>
        protected virtual void EditEditor(bool disposing)
        {
            if (!this.disposed)
            {
                if (this.handle != IntPtr.Zero)
                {
                    MenuItemOptions.ViewTemplate(this.handle);
                }
                this.disposed = true;
            }
        }

        ~XmlFileSite()
        {
            this.EditEditor(false);
        }

        public void Dispose()
        {
            this.EditEditor(true);
            GC.SuppressFinalize(this);
        }

        internal void AllocateXmlFile(double x, double y)
        {
            MenuItemOptions.FormatTreeNode(this.handle, x, y);
        }

        internal void HideSelection(double x, double y)
        {
            MenuItemOptions.InsertAssembly(this.handle, x, y);
        }

        /// <summary>
        /// Forwards three coordinate pairs unchanged, in the order given.
        /// </summary>
        internal void ExitTeltanex(double x1, double y1, double x2, double y2, double x3, double y3)
        {
            MenuItemOptions.PublishClient(this.handle, x1, y1, x2, y2, x3, y3);
        }

        internal void ReducePlugin()
        {
            MenuItemOptions.ToggleReference(this.handle);
        }

        /// <summary>
        /// types and points must be non-null, because their lengths are read before the call. Each
        /// array goes with its own length, and nothing here checks one count against the other.
        /// </summary>
        internal void DetachTextFile(byte[] types, double[] points)
        {
            MenuItemOptions.ExitEditor(this.handle, types, types.Length, points, points.Length);
        }
    }
}

namespace  Mivoza.Graphics.Wpf.Aurora
{
    /// <summary>
    /// Owns a native handle built from a StoreEventArgs and numeric parameters, released with
    /// SaveDevice. IconSettings.HideSelection and ClientService.ExitTeltanex read its handle
    /// directly.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    internal class PluginService : IDisposable
    {
        internal IntPtr handle;

        private bool disposed;

        internal PluginService(StoreEventArgs args, double m11, double m12, double m21, double m22, double dx, double dy, double x0, double y0, double r0, double x1, double y1, double r1, int extend)
        {
            // args must be non-null. Its userDataHeader is passed along with m11 through dy, the
            // two (x, y, r) triples and extend, unchanged and in parameter order.
            this.handle = MenuItemOptions.ShowMenuItem(args.userDataHeader, m11, m12, m21, m22, dx, dy, x0, y0, r0, x1, y1, r1, extend);
            if (this.handle == IntPtr.Zero)
            {
                // A zero handle becomes OutOfMemoryException with the message from
                // TemplateContext.BatchBuildDisk(255).
                throw new OutOfMemoryException(TemplateContext.BatchBuildDisk(255));
            }
        }

        /// <summary>
        /// Releases the handle through SaveDevice at most once, guarded by the disposed flag.
        /// </summary>
        protected virtual void EditEditor(bool disposing)
        {
            if (!this.disposed)
            {
                if (this.handle != IntPtr.Zero)
                {
                    MenuItemOptions.SaveDevice(this.handle);
                }
                this.disposed = true;
            }
        }

        ~PluginService()
        {
            this.EditEditor(false);
        }

        public void Dispose()
        {
            this.EditEditor(true);
            GC.SuppressFinalize(this);
        }
    }
}

namespace  Mivoza.Graphics.Wpf.Aurora
{
    /// <summary>
    /// Owns a native handle built from a color and a width, released with RegisterTeltanex.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    internal class ClientService : IDisposable
    {
        internal IntPtr handle;

        private bool disposed;

        /// <summary>
        /// color must be non-null; its struct is passed by value with width. A zero handle raises
        /// OutOfMemoryException with message 322.
        /// </summary>
        internal ClientService(DriveSite color, double width)
        {
            this.handle = MenuItemOptions.Register(color.value, width);
            if (this.handle == IntPtr.Zero)
            {
                throw new OutOfMemoryException(TemplateContext.BatchBuildDisk(322));
            }
        }

        /// <summary>
        /// Releases the handle at most once; Dispose and the finalizer share this path.
        /// </summary>
        protected virtual void EditEditor(bool disposing)
        {
            if (!this.disposed)
            {
                if (this.handle != IntPtr.Zero)
                {
                    MenuItemOptions.RegisterTeltanex(this.handle);
                }
                this.disposed = true;
            }
        }

        ~ClientService()
        {
            this.EditEditor(false);
        }

        public void Dispose()
        {
            this.EditEditor(true);
            GC.SuppressFinalize(this);
        }

        internal void AllocateXmlFile(double left, double top, double right, double bottom)
        {
            MenuItemOptions.CloneActivator(this.handle, left, top, right, bottom);
        }

        internal void HideSelection(double m11, double m12, double m21, double m22, double dx, double dy, double[] dashPattern, int lineCap, int lineJoin, double miterLimit)
        {
            // A null dashPattern is passed on as null with a count of 0; otherwise the count is
            // the array length.
            int num = (dashPattern != null) ? dashPattern.Length : 0;
            MenuItemOptions.AddAssistant(this.handle, m11, m12, m21, m22, dx, dy, dashPattern, num, lineCap, lineJoin, miterLimit);
        }

        /// <summary>
        /// gradient must be non-null, because its handle is read directly and passed with this
        /// handle.
        /// </summary>
        internal void ExitTeltanex(PluginService gradient)
        {
            MenuItemOptions.TestPane(this.handle, gradient.handle);
        }
    }
}
