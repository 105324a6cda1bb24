/*
 * Base type whose virtual members do nothing or return defaults. ConnectionEventArgs overrides
 * them to reach native code, so callers can use any operation through a ViewConverter reference.
 * The two matrix getters return a new PdfMatrix, and DisposeAddin zeroes width and height while
 * leaving x and y as passed in.
 */
using System;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Win.Aurora
{
    class ViewConverter
    {
        internal object activeMessage;

        internal ViewConverter()
        {
        }

        /// <summary>
        /// Public and virtual so that a base reference can be disposed; the base holds no resource,
        /// so the body is empty. ViewConverter does not implement IDisposable itself, so a using
        /// statement needs the derived type.
        /// </summary>
        public virtual void Dispose()
        {
        }

        internal virtual void CheckPath(
            double a,
            double b,
            double c,
            double d,
            double e,
            double f)
        {
        }

        internal virtual void GeneratePane(
            double a,
            double b,
            double c,
            double d,
            double e,
            double f)
        {
        }

        internal virtual void RemoveFunction(
            double a,
            double b,
            double c,
            double d)
        {
        }

        /// <summary>
        /// The override throws InvalidOperationException on a native failure; the base accepts any
        /// parameterId silently.
        /// </summary>
        internal virtual void FindFunction(int parameterId)
        {
        }

        internal virtual void ExtractOutline(int value)
        {
        }

        internal virtual void ConnectToolbox(int value)
        {
        }

        internal virtual void DisconnectControl(
            double a,
            double b,
            double c,
            double d,
            double e,
            double f)
        {
        }

        /// <summary>
        /// Returns a default-constructed PdfMatrix, whereas the override fills one from native
        /// code, starting from identity values.
        /// </summary>
        internal virtual PdfMatrix TestProcess()
        {
            return new PdfMatrix();
        }


        internal virtual PdfMatrix ExitStub()
        {
            return new PdfMatrix();
        }

        internal virtual void ViewFunction(ActivatorHelper graphics, OutlineToken path)
        {
        }

        internal virtual void ProcessTeltanex(BitmapInvoker bitmap, OutlineToken path, int x, int y)
        {
        }

        internal virtual void UpdateBitmap(MethodEventArgs frame, double value)
        {
        }

        internal virtual void PrintOutline(OutlineToken path, ActivatorHelper graphics, byte firstFlag, byte secondFlag)
        {
        }

        internal virtual void DisableEditor(int x, int y, int width, int height)
        {
        }

        internal virtual void PrintToolbar(XmlFileResolver pen)
        {
        }

        /// <summary>
        /// Both ref outputs are set so callers always get defined values; x and y keep what the
        /// caller passed.
        /// </summary>
        internal virtual void DisposeAddin(ref int x, ref int y, ref int width, ref int height)
        {
            width = 0;
            height = 0;
        }

        internal virtual void ResolveSelection(XmlFileResolver pen, int x, int y)
        {
        }


        /// <summary>
        /// The pixel methods come in byte[] and IntPtr overloads, so a caller with either a managed
        /// array or a native buffer reaches the same operation. In the base, all of them are
        /// no-ops.
        /// </summary>
        internal virtual void DisconnectIcon(byte[] data, UInt32 width, UInt32 height, int stride, double value)
        {
        }

        internal virtual void DisconnectIcon(IntPtr data, UInt32 width, UInt32 height, int stride, double value)
        {
        }


        internal virtual void ListMethod(byte[] data, UInt32 width, UInt32 height, int stride, double value)
        {
        }

        internal virtual void ListMethod(IntPtr data, UInt32 width, UInt32 height, int stride, double value)
        {
        }

        internal virtual void AttachForm(IntPtr data, UInt32 width, UInt32 height, int stride, double value)
        {
        }

        internal virtual void SaveSolution(byte[] data, UInt32 width, UInt32 height, int stride, double value)
        {
        }

        internal virtual void SaveSolution(IntPtr data, UInt32 width, UInt32 height, int stride, double value)
        {
        }

        internal virtual void InsertTemplate(byte[] data, UInt32 width, UInt32 height, int stride,
             byte[] mask, UInt32 maskStride, double value)
        {
        }

        internal virtual void InsertTemplate(IntPtr data, UInt32 width, UInt32 height, int stride,
            byte[] mask, UInt32 maskStride, double value)
        {
        }

        internal virtual void AttachSolution(byte[] data, UInt32 width, UInt32 height, int stride,
            byte[] mask, double value)
        {
        }

        internal virtual void AttachSolution(IntPtr data, UInt32 width, UInt32 height, int stride,
            byte[] mask, double value)
        {
        }

        /// <summary>
        /// No-op here; the override packs both colors and dereferences them, so null colors are
        /// tolerated only by the base.
        /// </summary>
        internal virtual void OrderConnection(double x1, double y1, double x2, double y2, ActivatorConverter startColor, ActivatorConverter endColor, bool option)
        {
        }

        internal virtual void ChangeAddin(XmlFileResolver pen, double value)
        {
        }
    }
}
