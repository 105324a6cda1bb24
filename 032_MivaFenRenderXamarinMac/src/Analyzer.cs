/*
 * Turns a PDF image into ARGB int pixels by sampling source pixels at coordinates that childPort
 * yields, one run at a time. Separate classes cover packed or byte-wide colour indices looked up
 * through a 4-byte colour table, 4-byte RGBA data and 3-byte RGB data; all read the first strip of
 * the image stream. The sampling loops clamp every coordinate to the image and mirror the row
 * before reading. The rest are small geometry helpers: a point that records its distance to
 * another, a reusable linked chain of points, a point list that drops coincident points, and a
 * code lookup table.
 */
using System;
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Reads colour indices packed at 1, 2 or 4 bits per pixel, or one byte per pixel, from the
    /// first strip; MemoryContext maps each index through the colour table.
    /// </summary>
    class DiskCollection : MemoryContext
    {
        private int w;
        private int scale;
        private int imSpan;
        private int bpc;

        /// <summary>
        /// scale is pixels per byte, w the mask for one pixel and imSpan the bytes per row, rounded
        /// up so every row starts on a byte. For example, 2 bits and width 10 give scale 4, mask 3
        /// and (10+3)/4 = 3 bytes per row.
        /// </summary>
        internal DiskCollection(PdfVisualImage im, Project proj, byte[] CT, byte A) : base(im, proj, CT, A) {

            dit = 1;
            bpc = im.BitsPerComponent;
            scale = 8 / bpc;

            switch (bpc)
            {
                case 1:
                    w = 1;
                    imSpan = (im.Width + 7) / 8;
                    break;
                case 2:
                    w = 3;
                    imSpan = (im.Width + 3) / 4;
                    break;
                case 4:
                    w = 15;
                    imSpan = (im.Width + 1) / 2;
                    break;
                default:
                    w = 255;
                    imSpan = im.Width;
                    break;
            }
        }

        /// <summary>
        /// The leftmost pixel of a byte sits in its highest bits. With 2 bits per pixel and i = 5,
        /// the byte is j*imSpan + 1 and pos is 1, so the shift is (4-1-1)*2 = 4 and the result is
        /// bits 5..4 masked with 3.
        /// </summary>
        internal override int CalcPix(int i, int j)
        {
            byte[] arrayOfBytes = (currImage.ImageStream as PdfImageStream).Strips[0];
            int index = j * imSpan + i / scale;
            int pos = i % scale;
            int posArray = (scale - 1 - pos) * bpc;
            int rez = (arrayOfBytes[index] >> posArray) & w;

            return rez;
        }
    }

    /// <summary>
    /// Treats each byte of the first strip as one palette index, with rows exactly Width bytes long
    /// and no padding.
    /// </summary>
    class PaneManager : MemoryContext
    {
        internal PaneManager(PdfVisualImage im, Project proj, byte A) : base(im, proj, im.Palette, A) {

            dit = 1;
        }

        internal override int CalcPix(int i, int j)
        {
            return (currImage.ImageStream as PdfImageStream).Strips[0][j * currImage.Width + i];
        }
    }

    /// <summary>
    /// Base class for indexed images: CT holds 4 bytes per entry in R, G, B, A order, and
    /// subclasses return the index through CalcPix.
    /// </summary>
    class MemoryContext : WindowInvoker
    {
        byte[] CT;

        internal MemoryContext(PdfVisualImage im, Project proj, byte[] CT, byte A) : base(im, proj, A) {

            dit = 1;
            this.CT = CT;
        }

        /// <summary>
        /// Subclasses that don't override this always sample colour-table entry 0.
        /// </summary>
        internal virtual int CalcPix(int i, int j)
        {
            return 0;
        }

        /// <summary>
        /// Writes it pixels into arr starting at nup. Each position from childPort has 8 fractional
        /// bits, so &gt;&gt; 8 keeps the whole pixel, and clamping makes positions outside the
        /// image repeat the edge pixel. The row is mirrored, so jc = 0 reads the last stored row. A
        /// table entry R=0x10, G=0x20, B=0x30, A=0xFF packs to 0xFF102030; with alpha 0x80 or more
        /// the int is negative but has the same bits.
        /// </summary>
        internal override void ArrCalc(int[] arr, int nup, int n, int it, int ij, int cnid)
        {
            childPort.PrintServer(n + x0, it + source, cnid);
            int w = currImage.Width;
            int h = currImage.Height;
            // The body runs at least once, even when it is zero or negative.
            do
            {
                int col;

                int vi = 0;
                int vj = 0;
                childPort.BuildActivity(ref vi, ref vj);

                int ic = vi >> 8;
                int jc = vj >> 8;

                if (ic < 0)
                {
                    ic = 0;
                }
                if (ic >= w)
                {
                    ic = w - 1;
                }
                if (jc < 0)
                {
                    jc = 0;
                }
                if (jc >= h)
                {
                    jc = h - 1;
                }

                //color index in RGBA
                col = CalcPix(ic, currImage.Height - jc - 1);

                //this image pixel color in ARGB int format
                arr[nup] = (CT[4 * col + 3] << 24) + (CT[4 * col + 0] << 16) +
                        (CT[4 * col + 1] << 8) + CT[4 * col + 2];

                nup++;
                // Each step replaces childPort with the value ProcessLine returns, and the next
                // BuildActivity reads from it.
                childPort = Project.ProcessLine(childPort);
                it--;
            } while (it > 0);
        }
    }

    /// <summary>
    /// Samples 4-byte RGBA pixels directly, with the same clamping and row mirroring, and reorders
    /// them into ARGB.
    /// </summary>
    class OutlineQueue : WindowInvoker
    {
        internal OutlineQueue(PdfVisualImage im, Project proj, byte A) : base(im, proj, A) {

            dit = 4;
        }

        internal override void ArrCalc(int[] arr, int nup, int n, int it, int ij, int cnid)
        {

            childPort.PrintServer(n + x0, it + source, cnid);
            byte[] arrayOfBytes = (currImage.ImageStream as PdfImageStream).Strips[0];

            //color image in RGBA
            int w = currImage.Width;
            int h = currImage.Height;
            do
            {
                int id;

                int vi = 0;
                int vj = 0;
                childPort.BuildActivity(ref vi, ref vj);

                int ic = vi >> 8;
                int jc = vj >> 8;

                if (ic < 0)
                {
                    ic = 0;
                }
                if (ic >= w)
                {
                    ic = w - 1;
                }
                if (jc < 0)
                {
                    jc = 0;
                }
                if (jc >= h)
                {
                    jc = h - 1;
                }

                // dit is the byte size of one pixel. With width 10, height 5, ic = 2 and jc = 0,
                // the offset is ((5-0-1)*10+2)*4 = 168.
                id = ((currImage.Height - jc - 1) * w + ic) * dit;

                arr[nup] = (arrayOfBytes[id + 3] << 24) + (arrayOfBytes[id] << 16) +
                        (arrayOfBytes[id + 1] << 8) + arrayOfBytes[id + 2];

                nup++;

                childPort = Project.ProcessLine(childPort);
                it--;

            } while (it > 0);
        }
    }

    /// <summary>
    /// Samples 3-byte RGB pixels; each output pixel takes its alpha from en rather than from the
    /// data.
    /// </summary>
    class ConfigLayout : WindowInvoker
    {
        internal ConfigLayout(PdfVisualImage im, Project proj, byte A) : base(im, proj, A) {

            dit = 3;
        }

        internal override void ArrCalc(int[] arr, int nup, int n, int it, int ij, int cnid)
        {
            childPort.PrintServer(n + x0, it + source, cnid);
            byte[] arrayOfBytes = (currImage.ImageStream as PdfImageStream).Strips[0];

            //color image in RGB
            int w = currImage.Width;
            int h = currImage.Height;
            do
            {
                int id;

                int vi = 0;
                int vj = 0;
                childPort.BuildActivity(ref vi, ref vj);

                int ic = vi >> 8;
                int jc = vj >> 8;

                if (ic < 0)
                {
                    ic = 0;
                }
                if (ic >= w)
                {
                    ic = w - 1;
                }
                if (jc < 0)
                {
                    jc = 0;
                }
                if (jc >= h)
                {
                    jc = h - 1;
                }

                // With width 10, height 5, ic = 2 and jc = 0, the offset is ((5-0-1)*10+2)*3 =
                // 126.
                id = ((currImage.Height - jc - 1) * w + ic) * dit;

                //this image pixel color in ARGB int format
                arr[nup] = (en << 24) + (arrayOfBytes[id] << 16) +
                        (arrayOfBytes[id + 1] << 8) + arrayOfBytes[id + 2];

                nup++;

                childPort = Project.ProcessLine(childPort);
                it--;

            } while (it > 0);
        }
    }

    /// <summary>
    /// Reads palette indices from ARR through ContextSet, passing the image palette as the colour
    /// table.
    /// </summary>
    class TextFileSettings : ContextSet
    {
        internal TextFileSettings(PdfVisualImage im, Project proj, WindowEditor EE, byte A) : base(im, proj, EE, im.Palette, A) {

            dit = 1;
        }

        /// <summary>
        /// Clamps i to W and j to H, but steps through rows using currImage.Width.
        /// </summary>
        internal override int CalcPix(int i, int j)
        {
            //do not allow to get out of ranges
            if (i < 0)
            {
                i = 0;
            }
            if (i >= W)
            {
                i = W - 1;
            }

            if (j < 0)
            {
                j = 0;
            }
            if (j >= H)
            {
                j = H - 1;
            }

            return ARR[j * currImage.Width + i];
        }
    }

    /// <summary>
    /// A 2D point that caches in d its distance to the last point it was compared with.
    /// </summary>
    class Emulator
    {
        internal const double Eps = 9.9999998245167e-15;
        internal double X, Y;
        internal double d;

        internal Emulator(double x, double y) {
            X = x;
            Y = y;
            d = 0;
        }

        /// <summary>
        /// Overwrites d with the Euclidean distance to emul and returns true only when it exceeds
        /// Eps. For example, (0,0) against (3,4) sets d to 5 and returns true.
        /// </summary>
        internal bool PrintServer(Emulator emul) {
            double dx = emul.X - X;
            double dy = emul.Y - Y;

            d = System.Math.Sqrt(dx*dx + dy*dy);

            return d > Emulator.Eps;
        }
    }

    /// <summary>
    /// Hands out ServerSet nodes from a chain that is reused between passes. ps is a sentinel head
    /// at (0,0,0) and cur is the node last handed out.
    /// </summary>
    class OptionsContext
    {
        private ServerSet ps;
        private ServerSet cur;

        /// <summary>
        /// The head must exist before ExtractWindow runs, because that method dereferences cur.
        /// </summary>
        internal OptionsContext() {
            PrintDockingPane();
        }

        /// <summary>
        /// Overwrites the node after cur if one exists, or appends a new one, then moves cur onto
        /// it, so a second pass after JoinPlugin allocates nothing until it outgrows the first
        /// pass.
        /// </summary>
        internal ServerSet ExtractWindow(double x, double y, int cnr) {
            ServerSet tmp = cur.next;

            if (tmp == null)
            {
                tmp = new ServerSet(x, y, cnr);
                cur.next = tmp;
            }
            else
            {
                tmp.X = x;
                tmp.Y = y;
                tmp.CW = cnr;
            }

            cur = cur.next;
            return tmp;
        }

        /// <summary>
        /// Rewinds to the head, so later ExtractWindow calls overwrite earlier nodes in order.
        /// </summary>
        internal void JoinPlugin() {
            cur = ps;
        }

        /// <summary>
        /// Drops the whole chain by starting a new head, so the old nodes are no longer reused.
        /// </summary>
        internal void PrintDockingPane() {
            cur = ps = new ServerSet(0.0, 0.0, 0);
        }
    }

    /// <summary>
    /// Chain node that adds the integer CW and the next link to a point.
    /// </summary>
    class ServerSet : Emulator
    {
        internal int CW;
        internal ServerSet next;

        internal ServerSet(double x, double y, int cnr) : base(x, y) {
            CW = cnr;
        }
    }

    /// <summary>
    /// Base hooks that do nothing; ListDatabase returns 0 and leaves X and Y unchanged.
    /// </summary>
    class WindowHelper
    {
        public WindowHelper() {

        }

        internal virtual void OpenStream(double x, double y, int cnr)
        {

        }

        internal virtual void CheckAssistant(int param)
        {

        }

        internal virtual int ListDatabase(ref double X, ref double Y)
        {
            return 0;
        }

        internal virtual void CheckDatabase()
        {

        }
    }

    class ImageToken
    {
        internal System.Collections.Generic.List<Emulator> arr;
        internal ImageToken() {
            arr = new System.Collections.Generic.List<Emulator>();
        }

        /// <summary>
        /// Before appending p, drops the last point if it coincides with the one before it, so a
        /// duplicate goes one call late. For example, [A, B] with B equal to A becomes [A, C] when
        /// C is added.
        /// </summary>
        internal void DetachQueue(Emulator p) {
            int n = arr.Count;
            if (n > 1)
            {
                if (!arr[n - 2].PrintServer(arr[n - 1]))
                {
                    arr.RemoveAt(n - 1);
                }
            }
            arr.Add(p);
        }

        /// <summary>
        /// Replaces the last point, or adds p when the list is empty.
        /// </summary>
        internal void ExtractWindow(Emulator p) {
            if (arr.Count > 0)
            {
                arr[arr.Count - 1] = p;
            }
            else
            {
                arr.Add(p);
            }
        }

        /// <summary>
        /// Collapses trailing coincident points, keeping the newest object in the earlier slot.
        /// When last is true, it also removes trailing points that coincide with the first one. For
        /// example, [A, B, C, A2] with A2 equal to A becomes [A, B, C].
        /// </summary>
        internal void JoinPlugin(bool last) {
            int n = arr.Count;
            while (n > 1)
            {
                if (arr[n - 2].PrintServer(arr[n - 1]))
                {
                    break;
                }
                else
                {
                    Emulator e = arr[n - 1];
                    arr.RemoveAt(n - 1);
                    n = arr.Count;
                    arr[n - 1] = e;
                }
            }

            if (last)
            {
                while (n > 1)
                {
                    if (!arr[n - 1].PrintServer(arr[0]))
                    {
                        arr.RemoveAt(n - 1);
                        n = arr.Count;
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Base hooks that do nothing; ListDatabase returns 0.
    /// </summary>
    class PackageDesigner
    {
        public PackageDesigner() {

        }

        internal virtual int ListDatabase(ref double X, ref double Y)
        {
            return 0;
        }

        internal virtual void DisconnectPlugin(int param)
        {

        }
    }

    class EditorScope
    {
        internal float x, y;
        internal int cnr;

        /// <summary>
        /// Both constructors have the default private access, so only code inside this class can
        /// create instances.
        /// </summary>
        EditorScope() {

        }

        EditorScope(float ax, float ay, int acnr = 0) {
            x = ax;
            y = ay;
            cnr = acnr;
        }
    }

    /// <summary>
    /// Holds a ushort code table; only cmap and cmapl are used here.
    /// </summary>
    class StubList
    {
        internal uint len;
        internal ushort[] cmap1;
        internal ushort[] cmap;
        internal uint cmapl;

        public StubList() {

        }

        /// <summary>
        /// Indexes up to and including cmapl are read from cmap, and larger ones return 0.
        /// </summary>
        internal ushort PrintDockingPane(ushort ic)
        {
            ushort rez = 0;
            if (ic <= cmapl)
            {
                rez = cmap[ic];
            }
            return rez;
        }
    }
}
