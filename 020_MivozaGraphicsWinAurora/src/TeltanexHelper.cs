/*
 * Defines the drawing operations as virtual members that do nothing, so code holding a
 * TeltanexHelper can call any of them whether or not a subclass backs it with a handle.
 * ServerQueue overrides every one of them to forward to ResourceOptions. The base versions accept
 * any arguments, null wrappers included, without reading them. The two matrix getters return a
 * newly constructed PdfMatrix instead of reading state.
 */
using System;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Win.Aurora
{
    internal class TeltanexHelper
    {
        internal object nextPropStore;

        internal TeltanexHelper()
        {
        }

        /// <summary>
        /// A virtual Dispose, though this class does not itself implement IDisposable. ServerQueue
        /// overrides it to release its handle.
        /// </summary>
        public virtual void Dispose()
        {
        }

        internal virtual void ViewConfig(double value1, double value2, double value3, double value4, double value5, double value6)
        {
        }

        internal virtual void RegisterServer(double value1, double value2, double value3, double value4, double value5, double value6)
        {
        }

        internal virtual void RebuildDevice(double value1, double value2, double value3, double value4)
        {
        }

        /// <summary>
        /// Unlike the ServerQueue override, this version never throws.
        /// </summary>
        internal virtual void PublishDialog(int value)
        {
        }

        internal virtual void ClearCommand(int value)
        {
        }

        internal virtual void InsertMenuItem(int value)
        {
        }

        internal virtual void ExtractTeltanex(double value1, double value2, double value3, double value4, double value5, double value6)
        {
        }

        internal virtual PdfMatrix PrintControl()
        {
            // Returns a PdfMatrix from its parameterless constructor, whereas ServerQueue starts
            // from explicit identity values.
            return new PdfMatrix();
        }

        internal virtual PdfMatrix ConnectAssembly()
        {
            return new PdfMatrix();
        }

        internal virtual void ExtractAction(TreeNodeStream nodeStream, TextFileLayout layout)
        {

        }

        internal virtual void DeployForm(BitmapDesigner designer, TextFileLayout layout, int value1, int value2)
        {

        }

        internal virtual void CopyRegistry(SelectionResolver resolver, double value)
        {

        }

        internal virtual void InsertSolution(TextFileLayout layout, TreeNodeStream nodeStream, byte value1, byte value2)
        {

        }

        internal virtual void ClearQueue(int x, int y, int width, int height)
        {

        }

        internal virtual void DisposeReference(ComponentContext context)
        {

        }

        /// <summary>
        /// Only width and height are reset to 0, so x and y come back as passed in, giving an empty
        /// area at the given origin.
        /// </summary>
        internal virtual void AddProcess(ref int x, ref int y, ref int width, ref int height)
        {
            width = 0;
            height = 0;
        }

        internal virtual void ResolveDevice(ComponentContext context, int x, int y)
        {

        }

        /// <summary>
        /// The overload pairs below mirror ServerQueue, where the byte[] and IntPtr forms reach
        /// different functions. Here both forms do nothing.
        /// </summary>
        internal virtual void OpenAspect(byte[] data, UInt32 value1, UInt32 value2, int value3, double value4)
        {
        }

        internal virtual void OpenAspect(IntPtr data, UInt32 value1, UInt32 value2, int value3, double value4)
        {
        }

        internal virtual void NavigateTreeNode(byte[] data, UInt32 value1, UInt32 value2, int value3, double value4)
        {
        }

        internal virtual void NavigateTreeNode(IntPtr data, UInt32 value1, UInt32 value2, int value3, double value4)
        {
        }

        internal virtual void ListPackage(IntPtr data, UInt32 value1, UInt32 value2, int value3, double value4)
        {
        }

        internal virtual void NavigateSolution(byte[] data, UInt32 value1, UInt32 value2, int value3, double value4)
        {
        }

        internal virtual void NavigateSolution(IntPtr data, UInt32 value1, UInt32 value2, int value3, double value4)
        {
        }

        internal virtual void SelectRegistry(byte[] data, UInt32 value1, UInt32 value2, int value3, byte[] extraData, UInt32 value4, double value5)
        {
        }

        internal virtual void SelectRegistry(IntPtr data, UInt32 value1, UInt32 value2, int value3, byte[] extraData, UInt32 value4, double value5)
        {
        }

        internal virtual void FreePage(byte[] data, UInt32 value1, UInt32 value2, int value3, byte[] extraData, double value4)
        {
        }

        internal virtual void FreePage(IntPtr data, UInt32 value1, UInt32 value2, int value3, byte[] extraData, double value4)
        {
        }

        /// <summary>
        /// Neither color is packed here, so null colors pass without error in the base.
        /// </summary>
        internal virtual void RebuildDialog(double value1, double value2, double value3, double value4, MemoryOptions color1, MemoryOptions color2, bool flag)
        {
        }

		internal virtual void SortMethod(ComponentContext context, double value)
		{

		}
    }
}
