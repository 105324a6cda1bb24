/*
 * Wraps an unmanaged pixel buffer in a 32-bit ARGB Bitmap, so GDI+ can draw into the bitmap while
 * AllocateRegistry exposes the raw pointer to the same pixels. The constructor allocates the
 * buffer before it builds the Bitmap on it, and DisconnectComponent releases the two in the
 * reverse order.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
namespace MivaFen.View.Win
{
    internal class ClientDictionary : IDisposable
    {
        private LineDictionary dataSet;
        private IntPtr keywordsList;
        private bool lineList;
        private Bitmap valuesHandle;
        internal ClientDictionary(int dataSet, int keywordsList, float lineList, LineDictionary valuesHandle)
        {
            this.dataSet = valuesHandle;
            // Four bytes per pixel with no row padding, so 512 by 256 pixels needs 524,288 bytes.
            this.keywordsList = Marshal.AllocHGlobal(dataSet * keywordsList * 4);
            this.valuesHandle = new Bitmap(dataSet, keywordsList, dataSet * 4, PixelFormat.Format32bppArgb, this.keywordsList);
            this.valuesHandle.SetResolution(lineList, lineList);
        }
        internal IntPtr AllocateRegistry
        {
            get { return keywordsList; }
        }
        internal Bitmap LoadRegistry
        {
            get { return valuesHandle; }
        }
        protected virtual void DisconnectComponent(bool dataSet)
        {
            if (!lineList)
            {
                if (dataSet)
                {
                    // The Bitmap reads its pixels from the buffer, so it is disposed before that
                    // memory is freed.
                    valuesHandle.Dispose();
                    valuesHandle = null;
                    Marshal.FreeHGlobal(keywordsList);
                }
                // This flag is set on the first call, so later calls do nothing and the buffer is
                // not freed twice.
                lineList = true;
            }
        }
        public void Dispose()
        {
            DisconnectComponent(true);
            GC.SuppressFinalize(this);
        }
    }
}
