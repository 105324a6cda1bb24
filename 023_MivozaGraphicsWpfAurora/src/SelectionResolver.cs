/*
 * Acts as a base of overridable drawing operations whose default bodies do nothing. The void
 * members return at once, the two matrix getters return a new default PdfMatrix, and
 * ListDeployment zeroes its last two ref arguments. A subclass overrides only the operations it
 * supports, and callers may invoke any member on the base without effect. Several operations come
 * in pairs that take their data either as a managed byte array or as an IntPtr, with the same
 * trailing arguments.
 */
using System;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Wpf.Aurora
{
    internal class SelectionResolver
    {
        internal virtual void LoadDeployment(double value1, double value2, double value3, double value4, double value5, double value6)
        {
        }

        internal virtual void SearchPage(double value1, double value2, double value3, double value4, double value5, double value6)
        {
        }

        internal virtual void UpdateComponent(double value1, double value2, double value3, double value4)
        {
        }

        internal virtual void IncreaseIcon(int value)
        {
        }

        internal virtual void TestSelection(int value)
        {
        }

        internal virtual void SaveDomain(int value)
        {
        }

        internal virtual void ExtractControl(double value1, double value2, double value3, double value4, double value5, double value6)
        {
        }

        /// <summary>
        /// A new PdfMatrix is created on each call, so a caller that changes the result does not
        /// affect later calls.
        /// </summary>
        internal virtual PdfMatrix AttachSolution()
        {
            return new PdfMatrix();
        }

        /// <summary>
        /// Like AttachSolution, returns a freshly created default PdfMatrix on every call.
        /// </summary>
        internal virtual PdfMatrix CheckServer()
        {
            return new PdfMatrix();
        }

        /// <summary>
        /// The base ignores the FormSite and token it is given; an override can reach the pen's
        /// native handle through its activeVersion field.
        /// </summary>
        internal virtual void ExitStore(FormSite pen, XmlFileToken token)
        {
        }

        internal virtual void FreeProcess(BitmapList bitmap, XmlFileToken token, int value1, int value2)
        {
        }

        internal virtual void DisposeActivity(ProcessLoader loader, double value)
        {
        }

        internal virtual void ListDevice(XmlFileToken token, FormSite pen, byte value1, byte value2)
        {
        }

        internal virtual void InsertMethod(int value1, int value2, int value3, int value4)
        {
        }

        internal virtual void SelectDeployment(TreeNodeCollection image)
        {
        }

        /// <summary>
        /// Only value3 and value4 are set to 0. value1 and value2 keep whatever the caller passed
        /// in, so callers should initialize them before reading them after the call.
        /// </summary>
        internal virtual void ListDeployment(ref int value1, ref int value2, ref int value3, ref int value4)
        {
            value3 = 0;
            value4 = 0;
        }

        internal virtual void RebuildPlugin(TreeNodeCollection image, int value1, int value2)
        {
        }

        /// <summary>
        /// The byte[] and IntPtr overloads of SearchNetwork, ToggleDevice, UnregisterDirectory,
        /// AllocatePartition and AllocateDeployment differ only in how the data is supplied. The
        /// base ignores both forms.
        /// </summary>
        internal virtual void SearchNetwork(byte[] data, uint value1, uint value2, int value3, double value4)
        {
        }

        internal virtual void SearchNetwork(IntPtr data, uint value1, uint value2, int value3, double value4)
        {
        }

        internal virtual void ToggleDevice(byte[] data, uint value1, uint value2, int value3, double value4)
        {
        }

        internal virtual void ToggleDevice(IntPtr data, uint value1, uint value2, int value3, double value4)
        {
        }

        internal virtual void JoinMethod(IntPtr data, uint value1, uint value2, int value3, double value4)
        {
        }

        internal virtual void UnregisterDirectory(byte[] data, uint value1, uint value2, int value3, double value4)
        {
        }

        internal virtual void UnregisterDirectory(IntPtr data, uint value1, uint value2, int value3, double value4)
        {
        }

        /// <summary>
        /// This overload adds a second byte array and a uint between the data arguments and the
        /// final double; AllocateDeployment takes the extra array without that uint.
        /// </summary>
        internal virtual void AllocatePartition(byte[] data, uint value1, uint value2, int value3, byte[] extraData, uint value4, double value5)
        {
        }

        internal virtual void AllocatePartition(IntPtr data, uint value1, uint value2, int value3, byte[] extraData, uint value4, double value5)
        {
        }

        internal virtual void AllocateDeployment(byte[] data, uint value1, uint value2, int value3, byte[] extraData, double value4)
        {
        }

        internal virtual void AllocateDeployment(IntPtr data, uint value1, uint value2, int value3, byte[] extraData, double value4)
        {
        }

        /// <summary>
        /// The base does nothing with the four doubles, the two ClientSet colors or the flag.
        /// </summary>
        internal virtual void PublishSymbol(double value1, double value2, double value3, double value4, ClientSet color1, ClientSet color2, bool flag)
        {
        }

        internal virtual void EditMemory(TreeNodeCollection image, double value)
        {
        }

        /// <summary>
        /// Dispose is public and virtual, although the class does not declare IDisposable. The base
        /// releases nothing.
        /// </summary>
        public virtual void Dispose()
        {
        }

        internal object activeVersion;
    }
}
