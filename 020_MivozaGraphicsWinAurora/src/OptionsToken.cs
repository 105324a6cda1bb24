/*
 * Defines the base operation set with do-nothing defaults, so code holding an OptionsToken can
 * call any operation whether or not a subclass backs it with a handle. DeviceCollection overrides
 * every virtual member here and forwards each one to ActionQueue.
 */
using System;

namespace Mivoza.Graphics.Win.Aurora
{
    class OptionsToken
    {
        internal object uriToken;

        internal OptionsToken()
        {
        }

        /// <summary>
        /// Public and empty; DeviceCollection's override is what releases a handle, so disposing a
        /// plain OptionsToken does nothing.
        /// </summary>
        public virtual void Dispose()
        {
        }

        /// <summary>
        /// Matrix values arrive as six doubles, the same count and order of values that
        /// DeviceCollection hands to the PdfMatrix constructor.
        /// </summary>
        internal virtual void DeployMethod(double m11, double m12, double m21, double m22, double offsetX, double offsetY)
        {
        }

        internal virtual void IncreaseDomain(double m11, double m12, double m21, double m22, double offsetX, double offsetY)
        {
        }

        internal virtual void LoadAddin(double x, double y, double width, double height)
        {
        }

        /// <summary>
        /// The default ignores count and never throws, whereas DeviceCollection's version throws on
        /// a nonzero ActionQueue result.
        /// </summary>
        internal virtual void RegisterDisk(int count)
        {
        }

        internal virtual void NavigateXmlFile(int value)
        {
        }

        internal virtual void ClearBitmap(int value)
        {
        }

        internal virtual void ResolveStream(double m11, double m12, double m21, double m22, double offsetX, double offsetY)
        {
        }

        /// <summary>
        /// Returns a PdfMatrix from its parameterless constructor rather than reading any state;
        /// PrintPath below does the same.
        /// </summary>
        internal virtual MivaFen.Graphics.PdfMatrix PrintPlugin()
        {
            return new MivaFen.Graphics.PdfMatrix();
        }

        internal virtual MivaFen.Graphics.PdfMatrix PrintPath()
        {
            return new MivaFen.Graphics.PdfMatrix();
        }

        internal virtual void DetachRegistry(EmulatorType paint, BitmapStack path)
        {
        }

        internal virtual void CopyStream(ContextToken context, BitmapStack path, int firstOption, int secondOption)
        {
        }

        internal virtual void UpdateForm(VectorFactory shader, double value)
        {
        }

        internal virtual void RegisterCommand(BitmapStack path, EmulatorType paint, byte firstFlag, byte secondFlag)
        {
        }

        internal virtual void IncreaseNode(int x, int y, int width, int height)
        {
        }

        internal virtual void AddStub(NetworkInvoker bitmap)
        {
        }

        /// <summary>
        /// Leaves x and y as passed and reports an empty size by setting width and height to 0.
        /// </summary>
        internal virtual void QuoteTemplate(ref int x, ref int y, ref int width, ref int height)
        {
            width = 0;
            height = 0;
        }

        internal virtual void AddView(NetworkInvoker bitmap, int x, int y)
        {
        }

        /// <summary>
        /// The byte[] and IntPtr overloads that follow mirror DeviceCollection's pairs; all of them
        /// do nothing here and accept null arguments without error.
        /// </summary>
        internal virtual void OrderAction(byte[] data, uint width, uint height, int stride, double value)
        {
        }

        internal virtual void OrderAction(IntPtr data, uint width, uint height, int stride, double value)
        {
        }

        internal virtual void CloseMethod(byte[] data, uint width, uint height, int stride, double value)
        {
        }

        internal virtual void CloseMethod(IntPtr data, uint width, uint height, int stride, double value)
        {
        }

        internal virtual void SearchOptions(IntPtr data, uint width, uint height, int stride, double value)
        {
        }

        internal virtual void ProcessCondition(byte[] data, uint width, uint height, int stride, double value)
        {
        }

        internal virtual void ProcessCondition(IntPtr data, uint width, uint height, int stride, double value)
        {
        }

        internal virtual void RegisterForm(byte[] data, uint width, uint height, int stride, byte[] secondData, uint secondLength, double value)
        {
        }

        internal virtual void RegisterForm(IntPtr data, uint width, uint height, int stride, byte[] secondData, uint secondLength, double value)
        {
        }

        internal virtual void SplitWindow(byte[] data, uint width, uint height, int stride, byte[] secondData, double value)
        {
        }

        internal virtual void SplitWindow(IntPtr data, uint width, uint height, int stride, byte[] secondData, double value)
        {
        }

        /// <summary>
        /// Unlike DeviceCollection's override, this default does not touch either color, so null
        /// colors pass without error.
        /// </summary>
        internal virtual void UpdateClient(double x1, double y1, double x2, double y2, AssistantCollection firstColor, AssistantCollection secondColor, bool flag)
        {
        }

        internal virtual void JoinTreeNode(NetworkInvoker bitmap, double value)
        {
        }
    }
}
