/*
 * Native-backed implementation of DiskManager's operations: the constructor obtains a handle from
 * ToolbarDesigner.CleanDialog using a FormSerializer's handle, and each override forwards to one
 * ToolbarDesigner function with that handle first. Wrapper arguments are unwrapped to their handle
 * fields, ViewDictionary values are packed into 32-bit words, and origin-plus-offset ints are
 * turned into end points and back. Among the operations, only PrintResource checks a native return
 * code. Release happens once through DisconnectProcess, reached from the public Dispose override
 * or the finalizer.
 */
using System;
using System.Security;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Wpf.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    internal class TeltanexList : DiskManager, IDisposable
    {
        /// <summary>
        /// Parameter names in the overrides shadow this field, which is why the calls spell it
        /// this.optionsHandle.
        /// </summary>
        internal IntPtr optionsHandle;

        /// <summary>
        /// Set once DisconnectProcess has run, so OrderComponent is never called twice for this
        /// object.
        /// </summary>
        private bool handlerToken;

        // Initializes a new instance of the TeltanexList class.
        internal TeltanexList(FormSerializer activeCancel)
        {
            // The FormSerializer must be non-null; a zero handle from CleanDialog is raised as
            // OutOfMemoryException, so a constructed instance starts with a non-zero handle.
            optionsHandle = ToolbarDesigner.CleanDialog(activeCancel.optionsHandle);

            if (optionsHandle == IntPtr.Zero)
            {
                throw (new OutOfMemoryException(Plugin.RebuildConfig(125)));
            }
        }

        /// <summary>
        /// The bool is ignored; the handle field keeps its old value after release, so calls made
        /// after Dispose still pass it to native code.
        /// </summary>
        protected virtual void DisconnectProcess(bool activeCancel)
        {
            if (!handlerToken)
            {
                if (optionsHandle != IntPtr.Zero)
                {
                    ToolbarDesigner.OrderComponent(optionsHandle);
                }

                handlerToken = true;
            }
        }

        ~TeltanexList()
        {
            DisconnectProcess(false);
        }

        /// <summary>
        /// Overrides DiskManager's no-op Dispose, so disposing through a DiskManager reference also
        /// releases the handle, and suppresses the finalizer because release is already done.
        /// </summary>
        public override void Dispose()
        {
            DisconnectProcess(true);
            GC.SuppressFinalize(this);
        }

        internal override void DeleteBookmark(double activeCancel, double optionsHandle, double handlerToken, double dataCount, double managerDisposed, double currentGenerator)
        {
            // The six doubles go through unchanged and in order; DeleteBookmark, DeleteConnection,
            // OrderAssistant and FormatResource differ only in the native function they reach.
            ToolbarDesigner.NavigateForm(this.optionsHandle, activeCancel, optionsHandle, handlerToken, dataCount, managerDisposed, currentGenerator);
        }

        internal override void DeleteConnection(double activeCancel, double optionsHandle, double handlerToken, double dataCount, double managerDisposed, double currentGenerator)
        {
            ToolbarDesigner.DisposeFile(this.optionsHandle, activeCancel, optionsHandle, handlerToken, dataCount, managerDisposed, currentGenerator);
        }

        internal override void OrderAssistant(double activeCancel, double optionsHandle, double handlerToken, double dataCount)
        {
            ToolbarDesigner.FindAddin(this.optionsHandle, activeCancel, optionsHandle, handlerToken, dataCount);
        }

        internal override void PrintResource(int activeCancel)
        {
            // A non-zero native result throws InvalidOperationException; a zero result returns
            // normally.
            if (ToolbarDesigner.InsertStub(optionsHandle, activeCancel) != 0)
            {
                throw (new InvalidOperationException(Plugin.RebuildConfig(64)));
            }
        }

        internal override void AllocateContext(int activeCancel)
        {
            // AllocateContext and LoadView pass their int straight through and, unlike
            // PrintResource, check no native result.
            ToolbarDesigner.JoinIcon(optionsHandle, activeCancel);
        }

        internal override void LoadView(int activeCancel)
        {
            ToolbarDesigner.DisconnectTeltanex(optionsHandle, activeCancel);
        }

        internal override void FormatResource(double activeCancel, double optionsHandle, double handlerToken, double dataCount, double managerDisposed, double currentGenerator)
        {
            ToolbarDesigner.ExtractStore(this.optionsHandle, activeCancel, optionsHandle, handlerToken, dataCount, managerDisposed, currentGenerator);
        }

        internal override PdfMatrix JoinNode()
        {
            // The six locals start at 1, 0, 0, 1, 0, 0 and are passed by ref, so any value
            // GenerateRegistry does not write keeps that seed; the results go to PdfMatrix in the
            // same order.
            double activeCancel = 1;
            double optionsHandle = 0;
            double handlerToken = 0;
            double dataCount = 1;
            double managerDisposed = 0;
            double currentGenerator = 0;

            ToolbarDesigner.GenerateRegistry(this.optionsHandle, ref activeCancel, ref optionsHandle, ref handlerToken, ref dataCount, ref managerDisposed, ref currentGenerator);

            return new PdfMatrix(activeCancel, optionsHandle, handlerToken, dataCount, managerDisposed, currentGenerator);
        }

        internal override PdfMatrix ChangeActivity()
        {
            // Same seeding and order as JoinNode, but the values are filled by CloseAspect
            // instead.
            double activeCancel = 1;
            double optionsHandle = 0;
            double handlerToken = 0;
            double dataCount = 1;
            double managerDisposed = 0;
            double currentGenerator = 0;

            ToolbarDesigner.CloseAspect(this.optionsHandle, ref activeCancel, ref optionsHandle, ref handlerToken, ref dataCount, ref managerDisposed, ref currentGenerator);

            return new PdfMatrix(activeCancel, optionsHandle, handlerToken, dataCount, managerDisposed, currentGenerator);
        }

        internal override void QuoteBuilder(GroupDesigner activeCancel, ConfigType optionsHandle)
        {
            // Both wrappers are dereferenced, so neither may be null, and both must still hold
            // live handles.
            ToolbarDesigner.ViewComponent(this.optionsHandle, activeCancel.activeCancel, optionsHandle.activeCancel);
        }

        internal override void UnregisterProcess(ControlLayout activeCancel, ConfigType optionsHandle, int handlerToken, int dataCount)
        {
            ToolbarDesigner.RemoveWindow(this.optionsHandle, activeCancel.activeCancel, optionsHandle.activeCancel, handlerToken, dataCount);
        }

        internal override void ExtractIcon(ConditionFactory activeCancel, double optionsHandle)
        {
            ToolbarDesigner.DeployImage(this.optionsHandle, activeCancel.activeCancel, optionsHandle);
        }

        internal override void DeleteFile(ConfigType activeCancel, GroupDesigner optionsHandle, byte handlerToken, byte dataCount)
        {
            // Only the GroupDesigner may be null, in which case IntPtr.Zero is sent; the
            // ConfigType is always dereferenced.
            IntPtr parentHandle = optionsHandle != null ? optionsHandle.activeCancel : IntPtr.Zero;

            ToolbarDesigner.RegisterComponent(this.optionsHandle, activeCancel.activeCancel, parentHandle, handlerToken, dataCount);
        }

        internal override void AllocateComponent(int activeCancel, int optionsHandle, int handlerToken, int dataCount)
        {
            // The last two arguments are offsets added to the first pair: (10, 20, 30, 40) sends
            // 10, 20, 40, 60.
            ToolbarDesigner.InsertMenuItem(this.optionsHandle, activeCancel, optionsHandle, activeCancel + handlerToken, optionsHandle + dataCount);
        }

        internal override void PublishFunction(FormSerializer activeCancel)
        {
            // A null FormSerializer is allowed and sends IntPtr.Zero.
            if (activeCancel != null)
            {
                ToolbarDesigner.CloneDeployment(optionsHandle, activeCancel.optionsHandle);
            }
            else
            {
                ToolbarDesigner.CloneDeployment(optionsHandle, IntPtr.Zero);
            }
        }

        internal override void OpenStore(ref int activeCancel, ref int optionsHandle, ref int handlerToken, ref int dataCount)
        {
            // ClearCommand reads back into the first two refs and these two locals; the locals are
            // then turned into differences from the first pair, the reverse of AllocateComponent,
            // so 10, 20, 40, 60 gives 30 and 40.
            int maxX = 0;
            int maxY = 0;

            ToolbarDesigner.ClearCommand(this.optionsHandle, ref activeCancel, ref optionsHandle, ref maxX, ref maxY);

            handlerToken = (int)(maxX - activeCancel);
            dataCount = (int)(maxY - optionsHandle);
        }

        internal override void CheckClient(FormSerializer activeCancel, int optionsHandle, int handlerToken)
        {
            // The FormSerializer is dereferenced for its handle, so it must be non-null and
            // undisposed.
            ToolbarDesigner.UnregisterAssembly(this.optionsHandle, activeCancel.optionsHandle, optionsHandle, handlerToken);
        }

        internal override void DetachDomain(byte[] activeCancel, uint optionsHandle, uint handlerToken, int dataCount, double managerDisposed)
        {
            // Each byte[] overload and its IntPtr twin reach separate native functions with every
            // other argument unchanged; this pair and the ones below follow that pattern.
            ToolbarDesigner.CleanCommand(this.optionsHandle, activeCancel, optionsHandle, handlerToken, dataCount, managerDisposed);
        }

        internal override void DetachDomain(IntPtr activeCancel, uint optionsHandle, uint handlerToken, int dataCount, double managerDisposed)
        {
            ToolbarDesigner.PrintPath(this.optionsHandle, activeCancel, optionsHandle, handlerToken, dataCount, managerDisposed);
        }

        internal override void IncreaseDomain(byte[] activeCancel, uint optionsHandle, uint handlerToken, int dataCount, double managerDisposed)
        {
            ToolbarDesigner.SearchServer(this.optionsHandle, activeCancel, optionsHandle, handlerToken, dataCount, managerDisposed);
        }

        internal override void IncreaseDomain(IntPtr activeCancel, uint optionsHandle, uint handlerToken, int dataCount, double managerDisposed)
        {
            ToolbarDesigner.TestFile(this.optionsHandle, activeCancel, optionsHandle, handlerToken, dataCount, managerDisposed);
        }

        internal override void ConnectPartition(IntPtr activeCancel, uint optionsHandle, uint handlerToken, int dataCount, double managerDisposed)
        {
            ToolbarDesigner.SplitToolbox(this.optionsHandle, activeCancel, optionsHandle, handlerToken, dataCount, managerDisposed);
        }

        internal override void TestDialog(byte[] activeCancel, uint optionsHandle, uint handlerToken, int dataCount, double managerDisposed)
        {
            ToolbarDesigner.IncreaseDevice(this.optionsHandle, activeCancel, optionsHandle, handlerToken, dataCount, managerDisposed);
        }

        internal override void TestDialog(IntPtr activeCancel, uint optionsHandle, uint handlerToken, int dataCount, double managerDisposed)
        {
            ToolbarDesigner.CopyAssembly(this.optionsHandle, activeCancel, optionsHandle, handlerToken, dataCount, managerDisposed);
        }

        internal override void AllocateRegistry(byte[] activeCancel, uint optionsHandle, uint handlerToken, int dataCount, byte[] managerDisposed, uint currentGenerator, double rootKeywords)
        {
            ToolbarDesigner.AttachMenu(this.optionsHandle, activeCancel, optionsHandle, handlerToken, dataCount, managerDisposed, currentGenerator, rootKeywords);
        }

        internal override void AllocateRegistry(IntPtr activeCancel, uint optionsHandle, uint handlerToken, int dataCount, byte[] managerDisposed, uint currentGenerator, double rootKeywords)
        {
            ToolbarDesigner.IncreaseOptions(this.optionsHandle, activeCancel, optionsHandle, handlerToken, dataCount, managerDisposed, currentGenerator, rootKeywords);
        }

        internal override void IncreaseEditor(byte[] activeCancel, uint optionsHandle, uint handlerToken, int dataCount, byte[] managerDisposed, double currentGenerator)
        {
            ToolbarDesigner.ExtractControl(this.optionsHandle, activeCancel, optionsHandle, handlerToken, dataCount, managerDisposed, currentGenerator);
        }

        internal override void IncreaseEditor(IntPtr activeCancel, uint optionsHandle, uint handlerToken, int dataCount, byte[] managerDisposed, double currentGenerator)
        {
            ToolbarDesigner.RegisterForm(this.optionsHandle, activeCancel, optionsHandle, handlerToken, dataCount, managerDisposed, currentGenerator);
        }

        internal override void FreeBitmap(double activeCancel, double optionsHandle, double handlerToken, double dataCount, ViewDictionary managerDisposed, ViewDictionary currentGenerator, bool rootKeywords)
        {
            // Each ViewDictionary is packed by its RebuildConfig into one 32-bit word, first
            // component in the top byte, and the bool becomes 1 or 0; a null ViewDictionary throws
            // before the native call.
            ToolbarDesigner.TestSymbol(this.optionsHandle, activeCancel, optionsHandle, handlerToken, dataCount, managerDisposed.RebuildConfig(), currentGenerator.RebuildConfig(), rootKeywords ? 1 : 0);
        }

        internal override void SavePartition(FormSerializer activeCancel, double optionsHandle)
        {
            // The FormSerializer is dereferenced, so null throws NullReferenceException before
            // native code is reached.
            ToolbarDesigner.ResolveRegistry(this.optionsHandle, activeCancel.optionsHandle, optionsHandle);
        }
    }
}
