/*
 * Defines a base drawing surface whose virtual members all do nothing, so callers can hold a
 * ControlService and issue transform, path, fill, clip and bitmap calls whether or not a native
 * renderer backs it. EmulatorEditor overrides every member and forwards each call to native code
 * through its renderer handle. Methods that return a value give back a PdfMatrix from its
 * parameterless constructor, and InsertToolbox reports an empty size.
 */
namespace Mivoza.Graphics.Wpf.Aurora
{
    using System;
    using MivaFen.Graphics;

    internal class ControlService
    {
        internal object uriInitialized;

        internal ControlService()
        {
        }

        /// <summary>
        /// Dispose is virtual here rather than coming from IDisposable, and the base version
        /// releases nothing. EmulatorEditor overrides it to free its native renderer, so calling
        /// Dispose through a ControlService reference reaches that release.
        /// </summary>
        public virtual void Dispose()
        {
        }

        internal virtual void DisposeMemory(double value1, double value2, double value3, double value4, double value5, double value6)
        {
        }

        internal virtual void CloseDomain(double value1, double value2, double value3, double value4, double value5, double value6)
        {
        }

        internal virtual void SelectDatabase(double value1, double value2, double value3, double value4)
        {
        }

        internal virtual void PublishPartition(int mode)
        {
        }

        internal virtual void QuoteEmulator(int value)
        {
        }

        internal virtual void ClearView(int value)
        {
        }

        internal virtual void AddPackage(double value1, double value2, double value3, double value4, double value5, double value6)
        {
        }

        /// <summary>
        /// The base returns whatever the parameterless PdfMatrix constructor yields. The override
        /// reads the renderer's current matrix back from native code.
        /// </summary>
        internal virtual PdfMatrix PublishTreeNode()
        {
            return new PdfMatrix();
        }

        /// <summary>
        /// Like PublishTreeNode, this returns a parameterless PdfMatrix. The override reads the
        /// renderer's default matrix instead of its current one.
        /// </summary>
        internal virtual PdfMatrix IncreaseFile()
        {
            return new PdfMatrix();
        }

        internal virtual void CloneView(ComponentEditor pen, PathFactory path)
        {
        }

        internal virtual void UncheckPage(XmlFileInfo brush, PathFactory path, int width, int height)
        {
        }

        internal virtual void UnregisterActivator(PackageDictionary pattern, double value)
        {
        }

        /// <summary>
        /// The override accepts a null pen and passes it as a zero handle. The path must not be
        /// null.
        /// </summary>
        internal virtual void UnregisterMethod(PathFactory path, ComponentEditor pen, byte flag1, byte flag2)
        {
        }

        internal virtual void JoinToolbar(int x, int y, int width, int height)
        {
        }

        internal virtual void UnregisterTemplate(ConnectionProvider context)
        {
        }

        /// <summary>
        /// Only width and height are cleared, so left and top keep whatever the caller passed in.
        /// The override fills all four from native code.
        /// </summary>
        internal virtual void InsertToolbox(ref int left, ref int top, ref int width, ref int height)
        {
            width = 0;
            height = 0;
        }

        internal virtual void GenerateBuilder(ConnectionProvider context, int x, int y)
        {
        }

        /// <summary>
        /// Each bitmap operation comes in a managed-array form and a raw-pointer form. The override
        /// sends them to different native functions.
        /// </summary>
        internal virtual void ToggleAssistant(byte[] data, uint width, uint height, int stride, double alpha)
        {
        }

        internal virtual void ToggleAssistant(IntPtr data, uint width, uint height, int stride, double alpha)
        {
        }

        internal virtual void UncheckAssembly(byte[] data, uint width, uint height, int stride, double alpha)
        {
        }

        internal virtual void UncheckAssembly(IntPtr data, uint width, uint height, int stride, double alpha)
        {
        }

        internal virtual void DeleteFunction(IntPtr data, uint width, uint height, int stride, double alpha)
        {
        }

        internal virtual void ShowGroup(byte[] data, uint width, uint height, int stride, double alpha)
        {
        }

        internal virtual void ShowGroup(IntPtr data, uint width, uint height, int stride, double alpha)
        {
        }

        /// <summary>
        /// The mask carries its own stride here. TestReference takes a mask but no mask stride.
        /// </summary>
        internal virtual void EditRegistry(byte[] data, uint width, uint height, int stride, byte[] mask, uint maskStride, double alpha)
        {
        }

        internal virtual void EditRegistry(IntPtr data, uint width, uint height, int stride, byte[] mask, uint maskStride, double alpha)
        {
        }

        internal virtual void TestReference(byte[] data, uint width, uint height, int stride, byte[] mask, double alpha)
        {
        }

        internal virtual void TestReference(IntPtr data, uint width, uint height, int stride, byte[] mask, double alpha)
        {
        }

        internal virtual void IncreaseCommand(double x1, double y1, double x2, double y2, DomainSet startColor, DomainSet endColor, bool flag)
        {
        }

        internal virtual void OpenEditor(ConnectionProvider context, double value)
        {
        }
    }
}
