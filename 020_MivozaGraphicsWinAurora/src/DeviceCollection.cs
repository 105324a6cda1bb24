/*
 * Implements OptionsToken over a handle that ActionQueue creates from a NetworkInvoker's handle,
 * so every overridden operation sends this handle plus its arguments to ActionQueue. Most members
 * pass values straight through, but a few reshape them. Rectangles switch between width-height and
 * right-bottom forms, matrices are read back through ref variables preset to identity, colors are
 * packed into 32-bit values, and null objects become a zero handle. The handle is released once,
 * by Dispose or the finalizer, and RegisterDisk is the only call that checks a result and throws.
 */
using System;

namespace Mivoza.Graphics.Win.Aurora
{
    [System.Security.SuppressUnmanagedCodeSecurity]
    class DeviceCollection : OptionsToken, IDisposable
    {
        internal IntPtr userDataEnabled;
        bool disposed;

        /// <summary>
        /// Keeps only the bitmap's IntPtr, not the NetworkInvoker object; a zero handle from
        /// ActionQueue is turned into OutOfMemoryException.
        /// </summary>
        internal DeviceCollection(NetworkInvoker bitmap)
        {
            userDataEnabled = ActionQueue.RebuildActivator(bitmap.userDataEnabled);

            if (userDataEnabled == IntPtr.Zero)
            {
                throw new OutOfMemoryException(IconStream.IncreaseFunction(125));
            }
        }

        /// <summary>
        /// The disposed flag limits release to a single time, and disposing does not change the
        /// path taken.
        /// </summary>
        protected virtual void ProcessPackage(bool disposing)
        {
            if (!disposed)
            {
                if (userDataEnabled != IntPtr.Zero)
                {
                    ActionQueue.QuoteCondition(userDataEnabled);
                }

                disposed = true;
            }
        }

        ~DeviceCollection()
        {
            ProcessPackage(false);
        }

        /// <summary>
        /// Overrides OptionsToken's empty Dispose, so a call through a base reference also releases
        /// the handle, and SuppressFinalize keeps the finalizer from running afterwards.
        /// </summary>
        public override void Dispose()
        {
            ProcessPackage(true);
            GC.SuppressFinalize(this);
        }

        internal override void DeployMethod(double m11, double m12, double m21, double m22, double offsetX, double offsetY)
        {
            ActionQueue.BatchBuildIcon(this.userDataEnabled, m11, m12, m21, m22, offsetX, offsetY);
        }

        internal override void IncreaseDomain(double m11, double m12, double m21, double m22, double offsetX, double offsetY)
        {
            ActionQueue.BatchBuildCommand(this.userDataEnabled, m11, m12, m21, m22, offsetX, offsetY);
        }

        internal override void LoadAddin(double x, double y, double width, double height)
        {
            ActionQueue.IncreaseStore(this.userDataEnabled, x, y, width, height);
        }

        /// <summary>
        /// Any nonzero result from ActionQueue is treated as failure and raised as
        /// InvalidOperationException; a zero result returns quietly.
        /// </summary>
        internal override void RegisterDisk(int count)
        {
            if (ActionQueue.QuoteTextFile(userDataEnabled, count) != 0)
            {
                throw new InvalidOperationException(IconStream.IncreaseFunction(64));
            }
        }

        internal override void NavigateXmlFile(int value)
        {
            ActionQueue.UnregisterXmlFile(userDataEnabled, value);
        }

        internal override void ClearBitmap(int value)
        {
            ActionQueue.OrderPlugin(userDataEnabled, value);
        }

        internal override void ResolveStream(double m11, double m12, double m21, double m22, double offsetX, double offsetY)
        {
            ActionQueue.EnableAction(this.userDataEnabled, m11, m12, m21, m22, offsetX, offsetY);
        }

        /// <summary>
        /// The six locals start at the identity values 1, 0, 0, 1, 0, 0 and are sent by ref.
        /// Whatever ActionQueue leaves in them becomes the PdfMatrix, in the order a, b, d, e,
        /// offsetX, offsetY. PrintPath below follows the same steps with a different call.
        /// </summary>
        internal override MivaFen.Graphics.PdfMatrix PrintPlugin()
        {
            double a = 1, b = 0, d = 0, e = 1, offsetX = 0, offsetY = 0;

            ActionQueue.CloneForm(userDataEnabled, ref a, ref b, ref d, ref e, ref offsetX, ref offsetY);

            return new MivaFen.Graphics.PdfMatrix(a, b, d, e, offsetX, offsetY);
        }

        internal override MivaFen.Graphics.PdfMatrix PrintPath()
        {
            double a = 1, b = 0, d = 0, e = 1, offsetX = 0, offsetY = 0;

            ActionQueue.ChangeMemory(userDataEnabled, ref a, ref b, ref d, ref e, ref offsetX, ref offsetY);
        
            return new MivaFen.Graphics.PdfMatrix(a, b, d, e, offsetX, offsetY);
        }
        
        internal override void DetachRegistry(EmulatorType paint, BitmapStack path)
        {
            ActionQueue.OrderAssistant(this.userDataEnabled, paint.uriToken, path.uriToken);
        }

        internal override void CopyStream(ContextToken context, BitmapStack path, int firstOption, int secondOption)
        {
            ActionQueue.RemoveXmlFile(this.userDataEnabled, context.uriToken, path.uriToken, firstOption, secondOption);
        }

        internal override void UpdateForm(VectorFactory shader, double value)
        {
            ActionQueue.Publish(this.userDataEnabled, shader.uriToken, value);
        }

        /// <summary>
        /// A null paint is allowed and is sent as a zero handle; path must not be null, since its
        /// handle is read directly.
        /// </summary>
        internal override void RegisterCommand(BitmapStack path, EmulatorType paint, byte firstFlag, byte secondFlag)
        {
            IntPtr paintHandle = paint != null ? paint.uriToken : IntPtr.Zero;

            ActionQueue.InsertDirectory(this.userDataEnabled, path.uriToken, paintHandle, firstFlag, secondFlag);
        }

        /// <summary>
        /// Converts width and height to right and bottom: x 10, y 20, width 100, height 50 become
        /// 10, 20, 110, 70. The additions use unchecked int arithmetic.
        /// </summary>
        internal override void IncreaseNode(int x, int y, int width, int height)
        {
            ActionQueue.BatchBuildFunction(this.userDataEnabled, x, y, x + width, y + height);
        }

        /// <summary>
        /// A null bitmap sends a zero handle instead of throwing.
        /// </summary>
        internal override void AddStub(NetworkInvoker bitmap)
        {
            if (bitmap != null)
            {
                ActionQueue.BuildGroup(userDataEnabled, bitmap.userDataEnabled);
            }
            else
            {
                ActionQueue.BuildGroup(userDataEnabled, IntPtr.Zero);
            }
        }

        /// <summary>
        /// The incoming x and y are sent by ref and may be replaced by what ActionQueue returns,
        /// along with right and bottom. Width and height are derived from those values, so a
        /// returned 10, 20, 110, 70 gives width 100 and height 50. Incoming width and height are
        /// ignored.
        /// </summary>
        internal override void QuoteTemplate(ref int x, ref int y, ref int width, ref int height)
        {
            int right = 0, bottom = 0;

            ActionQueue.SelectBuilder(this.userDataEnabled, ref x, ref y, ref right, ref bottom);

            width = right - x;
            height = bottom - y;
        }

        internal override void AddView(NetworkInvoker bitmap, int x, int y)
        {
            ActionQueue.UncheckView(this.userDataEnabled, bitmap.userDataEnabled, x, y);
        }

        /// <summary>
        /// Each image operation comes in a byte[] overload and an IntPtr overload, which reach
        /// different ActionQueue calls with the same other arguments. Width and height are
        /// unsigned, while stride stays signed.
        /// </summary>
        internal override void OrderAction(byte[] data, uint width, uint height, int stride, double value)
        {
            ActionQueue.OpenConfig(this.userDataEnabled, data, width, height, stride, value);
        }

        internal override void OrderAction(IntPtr data, uint width, uint height, int stride, double value)
        {
            ActionQueue.ConnectDrive(this.userDataEnabled, data, width, height, stride, value);
        }

        internal override void CloseMethod(byte[] data, uint width, uint height, int stride, double value)
        {
            ActionQueue.ResolveDeployment(this.userDataEnabled, data, width, height, stride, value);
        }

        internal override void CloseMethod(IntPtr data, uint width, uint height, int stride, double value)
        {
            ActionQueue.ShowWindow(this.userDataEnabled, data, width, height, stride, value);
        }

        /// <summary>
        /// This operation has only an IntPtr form.
        /// </summary>
        internal override void SearchOptions(IntPtr data, uint width, uint height, int stride, double value)
        {
            ActionQueue.ClearImage(this.userDataEnabled, data, width, height, stride, value);
        }

        internal override void ProcessCondition(byte[] data, uint width, uint height, int stride, double value)
        {
            ActionQueue.FindDirectory(this.userDataEnabled, data, width, height, stride, value);
        }

        internal override void ProcessCondition(IntPtr data, uint width, uint height, int stride, double value)
        {
            ActionQueue.ToggleProject(this.userDataEnabled, data, width, height, stride, value);
        }

        /// <summary>
        /// secondLength is sent as given and is not compared with secondData's length; SplitWindow
        /// below sends its second array without any length.
        /// </summary>
        internal override void RegisterForm(byte[] data, uint width, uint height, int stride, byte[] secondData, uint secondLength, double value)
        {
            ActionQueue.NavigateDisk(this.userDataEnabled, data, width, height, stride, secondData, secondLength, value);
        }

        internal override void RegisterForm(IntPtr data, uint width, uint height, int stride, byte[] secondData, uint secondLength, double value)
        {
            ActionQueue.ProcessDisk(this.userDataEnabled, data, width, height, stride, secondData, secondLength, value);
        }

        internal override void SplitWindow(byte[] data, uint width, uint height, int stride, byte[] secondData, double value)
        {
            ActionQueue.DisposeXmlFile(this.userDataEnabled, data, width, height, stride, secondData, value);
        }

        internal override void SplitWindow(IntPtr data, uint width, uint height, int stride, byte[] secondData, double value)
        {
            ActionQueue.ReduceDeployment(this.userDataEnabled, data, width, height, stride, secondData, value);
        }

        /// <summary>
        /// Both colors are packed by AssistantCollection.IncreaseFunction, so (1, 0, 0.5, 1)
        /// becomes 0xFF0080FF, and flag is sent as 1 or 0. A null color throws
        /// NullReferenceException before the call.
        /// </summary>
        internal override void UpdateClient(double x1, double y1, double x2, double y2, AssistantCollection firstColor, AssistantCollection secondColor, bool flag)
        {
            ActionQueue.ExtractCondition(this.userDataEnabled, x1, y1, x2, y2, firstColor.IncreaseFunction(), secondColor.IncreaseFunction(), flag != false ? 1 : 0);
        }

        internal override void JoinTreeNode(NetworkInvoker bitmap, double value)
        {
            ActionQueue.SplitView(this.userDataEnabled, bitmap.userDataEnabled, value);
        }
    }
}
