/*
 * Defines a virtual operation surface whose members the shown subclass TeltanexList overrides one
 * for one, so a plain DiskManager acts as a do-nothing sink and a TeltanexList forwards each call
 * to its native handle. Several operations come as a byte[] overload and an IntPtr overload with
 * otherwise identical parameters.
 */
using System;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Wpf.Aurora
{
    /// <summary>
    /// Base with no-op operations; TeltanexList overrides them with native calls. Calls that are not
    /// overridden do nothing, and the two matrix getters return a default PdfMatrix.
    /// </summary>
    internal class DiskManager
    {
        internal object activeCancel;

        internal DiskManager()
        {
        }

        /// <summary>
        /// Dispose is public virtual but DiskManager does not implement IDisposable; only the
        /// subclass adds the interface, so a using statement needs the subclass type or a cast.
        /// </summary>
        public virtual void Dispose()
        {
        }

        internal virtual void DeleteBookmark(double activeCancel, double optionsHandle, double handlerToken, double dataCount, double managerDisposed, double currentGenerator)
        {
        }

        internal virtual void DeleteConnection(double activeCancel, double optionsHandle, double handlerToken, double dataCount, double managerDisposed, double currentGenerator)
        {
        }

        internal virtual void OrderAssistant(double activeCancel, double optionsHandle, double handlerToken, double dataCount)
        {
        }

        internal virtual void PrintResource(int activeCancel)
        {
        }

        internal virtual void AllocateContext(int activeCancel)
        {
        }

        internal virtual void LoadView(int activeCancel)
        {
        }

        internal virtual void FormatResource(double activeCancel, double optionsHandle, double handlerToken, double dataCount, double managerDisposed, double currentGenerator)
        {
        }

        internal virtual PdfMatrix JoinNode()
        {
            return new PdfMatrix();
        }

        internal virtual PdfMatrix ChangeActivity()
        {
            return new PdfMatrix();
        }

        /// <summary>
        /// The subclass dereferences the wrapper arguments of these operations, so nulls that pass
        /// harmlessly here throw there; only DeleteFile's GroupDesigner and PublishFunction's
        /// FormSerializer may be null in both.
        /// </summary>
        internal virtual void QuoteBuilder(GroupDesigner activeCancel, ConfigType optionsHandle)
        {
        }

        internal virtual void UnregisterProcess(ControlLayout activeCancel, ConfigType optionsHandle, int handlerToken, int dataCount)
        {
        }

        internal virtual void ExtractIcon(ConditionFactory activeCancel, double optionsHandle)
        {
        }

        internal virtual void DeleteFile(ConfigType activeCancel, GroupDesigner optionsHandle, byte handlerToken, byte dataCount)
        {
        }

        /// <summary>
        /// In the subclass the last two ints are added to the first two before the native call, so
        /// callers pass offsets from the first pair, not end points.
        /// </summary>
        internal virtual void AllocateComponent(int activeCancel, int optionsHandle, int handlerToken, int dataCount)
        {
        }

        internal virtual void PublishFunction(FormSerializer activeCancel)
        {
        }

        /// <summary>
        /// Only the last two refs are zeroed; the first two keep the caller's values, so a caller
        /// reading all four gets its own inputs back as the first pair.
        /// </summary>
        internal virtual void OpenStore(ref int activeCancel, ref int optionsHandle, ref int handlerToken, ref int dataCount)
        {
            handlerToken = 0;
            dataCount = 0;
        }

        internal virtual void CheckClient(FormSerializer activeCancel, int optionsHandle, int handlerToken)
        {
        }

        /// <summary>
        /// In the subclass each array form and its pointer form reach separate native functions, so
        /// a caller picks the overload by how its buffer is held.
        /// </summary>
        internal virtual void DetachDomain(byte[] activeCancel, uint optionsHandle, uint handlerToken, int dataCount, double managerDisposed)
        {
        }

        internal virtual void DetachDomain(IntPtr activeCancel, uint optionsHandle, uint handlerToken, int dataCount, double managerDisposed)
        {
        }

        internal virtual void IncreaseDomain(byte[] activeCancel, uint optionsHandle, uint handlerToken, int dataCount, double managerDisposed)
        {
        }

        internal virtual void IncreaseDomain(IntPtr activeCancel, uint optionsHandle, uint handlerToken, int dataCount, double managerDisposed)
        {
        }

        internal virtual void ConnectPartition(IntPtr activeCancel, uint optionsHandle, uint handlerToken, int dataCount, double managerDisposed)
        {
        }

        internal virtual void TestDialog(byte[] activeCancel, uint optionsHandle, uint handlerToken, int dataCount, double managerDisposed)
        {
        }

        internal virtual void TestDialog(IntPtr activeCancel, uint optionsHandle, uint handlerToken, int dataCount, double managerDisposed)
        {
        }

        internal virtual void AllocateRegistry(byte[] activeCancel, uint optionsHandle, uint handlerToken, int dataCount, byte[] managerDisposed, uint currentGenerator, double rootKeywords)
        {
        }

        internal virtual void AllocateRegistry(IntPtr activeCancel, uint optionsHandle, uint handlerToken, int dataCount, byte[] managerDisposed, uint currentGenerator, double rootKeywords)
        {
        }

        internal virtual void IncreaseEditor(byte[] activeCancel, uint optionsHandle, uint handlerToken, int dataCount, byte[] managerDisposed, double currentGenerator)
        {
        }

        internal virtual void IncreaseEditor(IntPtr activeCancel, uint optionsHandle, uint handlerToken, int dataCount, byte[] managerDisposed, double currentGenerator)
        {
        }

        /// <summary>
        /// The subclass packs both ViewDictionary values into 32-bit words and turns the bool into
        /// 1 or 0.
        /// </summary>
        internal virtual void FreeBitmap(double activeCancel, double optionsHandle, double handlerToken, double dataCount, ViewDictionary managerDisposed, ViewDictionary currentGenerator, bool rootKeywords)
        {
        }

        internal virtual void SavePartition(FormSerializer activeCancel, double optionsHandle)
        {
        }
    }
}
