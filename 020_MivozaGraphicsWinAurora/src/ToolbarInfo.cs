/*
 * Declares the drawing operations as virtual members whose bodies do nothing, except that
 * IncreaseControl zeroes the size and the two matrix getters return a new PdfMatrix. NodeDesigner
 * overrides every one of them to forward to native calls. A caller holding a ToolbarInfo therefore
 * gets either native work or a silent no-op.
 */
using System;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Win.Aurora
{
    internal class ToolbarInfo
    {
        internal object reasonSet;

        internal ToolbarInfo()
        {
        }

        /// <summary>
        /// Public, so that a derived class listing IDisposable can satisfy it with an override, as
        /// NodeDesigner does.
        /// </summary>
        public virtual void Dispose()
        {
        }

        internal virtual void CloneStore(Double m11, double m12, double m21, double m22, double dx, double dy)
        {
        }

        internal virtual void SearchQueue(Double m11, double m12, double m21, double m22, double dx, double dy)
        {
        }

        internal virtual void InsertOutline(double x, double y, double width, double height)
        {
        }

        internal virtual void IncreaseStream(int value)
        {
        }

        internal virtual void ProcessResource(int value)
        {
        }

        internal virtual void DetachPane(int value)
        {
        }

        internal virtual void ReplaceEmulator(Double m11, double m12, double m21, double m22, double dx, double dy)
        {
        }

        /// <summary>
        /// Both getters return a default-constructed PdfMatrix instead of reading anything.
        /// </summary>
        internal virtual PdfMatrix ReplaceMenuItem()
        {
            return new PdfMatrix();
        }

        internal virtual PdfMatrix PublishDatabase()
        {
            return new PdfMatrix();
        }

        internal virtual void SaveTreeNode(NodeAttribute pen, TeltanexService path)
        {
        }

        internal virtual void ShowStore(DeviceSet brush, TeltanexService path, int firstOption, int secondOption)
        {
        }

        internal virtual void DisconnectView(XmlFileLoader pattern, double value)
        {
        }

        /// <summary>
        /// The override accepts a null pen; keep that contract when adding another implementation.
        /// </summary>
        internal virtual void DisconnectClient(TeltanexService path, NodeAttribute pen, byte firstFlag, byte secondFlag)
        {
        }

        /// <summary>
        /// Takes position and size; the override converts them to corners.
        /// </summary>
        internal virtual void ExtractConfig(int x, int y, int width, int height)
        {
        }

        /// <summary>
        /// The override accepts a null surface.
        /// </summary>
        internal virtual void NavigateMemory(OutlineEventArgs surface)
        {
        }

        /// <summary>
        /// x and y pass through unchanged; only width and height are reset to 0.
        /// </summary>
        internal virtual void IncreaseControl(ref int x, ref int y, ref int width, ref int height)
        {
            width = 0;
            height = 0;
        }

        internal virtual void OrderOptions(OutlineEventArgs surface, int x, int y)
        {
        }

        /// <summary>
        /// Pixel operations come in byte-array and IntPtr pairs, except FormatDisk, which has only
        /// the pointer form.
        /// </summary>
        internal virtual void ListFile(Byte[] data, UInt32 width, UInt32 height, int stride, Double value)
        {
        }
        internal virtual void ListFile(IntPtr data, UInt32 width, UInt32 height, int stride, Double value)
        {
        }
        internal virtual void ResolveConfig(Byte[] data, UInt32 width, UInt32 height, int stride, Double value)
        {
        }

        internal virtual void ResolveConfig(IntPtr data, UInt32 width, UInt32 height, int stride, Double value)
        {
        }

        internal virtual void FormatDisk(IntPtr data, UInt32 width, UInt32 height, int stride, Double value)
        {
        }

        internal virtual void ListClient(Byte[] data, UInt32 width, UInt32 height, int stride, Double value)
        {
        }

        internal virtual void ListClient(IntPtr data, UInt32 width, UInt32 height, int stride, Double value)
        {
        }

        internal virtual void ResolveTeltanex(Byte[] data, UInt32 width, UInt32 height, int stride, Byte[] extraData, UInt32 extraLength, double value)
        {
        }

        internal virtual void ResolveTeltanex(IntPtr data, UInt32 width, UInt32 height, int stride, Byte[] extraData, UInt32 extraLength, double value)
        {
        }

        internal virtual void CleanDialog(Byte[] data, UInt32 width, UInt32 height, int stride, Byte[] extraData, double value)
        {
        }

        internal virtual void CleanDialog(IntPtr data, UInt32 width, UInt32 height, int stride, Byte[] extraData, double value)
        {
        }

        /// <summary>
        /// The override reads both colors, so null isn't accepted there.
        /// </summary>
        internal virtual void ProcessDockingPane(double x, double y, double width, double height, ToolbarFactory firstColor, ToolbarFactory secondColor, Boolean flag)
        {
        }

        internal virtual void DeleteMenu(OutlineEventArgs surface, Double value)
        {
        }
    }
}
