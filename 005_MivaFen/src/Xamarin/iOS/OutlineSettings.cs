/*
 * Parses two ushort fields, a uint byte count and a raw byte block of that size from the stream,
 * and exposes all four through settable properties.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
    internal class OutlineSettings : OtfTable
    {
        private ushort logEnabled;

        private ushort nextPath;

        private uint currentColor;

        private byte[] pathCache;

        internal OutlineSettings()
        {
        }

        internal ushort PrintOutline
        {
            get { return this.logEnabled; }
            set { this.logEnabled = value; }
        }

        internal ushort DeleteToolbar
        {
            get { return this.nextPath; }
            set { this.nextPath = value; }
        }

        internal uint GenerateBitmap
        {
            get { return this.currentColor; }
            set { this.currentColor = value; }
        }

        internal byte[] CopyNetwork
        {
            get { return this.pathCache; }
            set { this.pathCache = value; }
        }

        internal static OutlineSettings PublishMenuItem(Stream mdsf, int length)
        {
            OutlineSettings gpos = new OutlineSettings();
            if (length > 0)
            {
                //check if there enough data
                gpos.IsValid = mdsf.Position + length <= mdsf.Length;
            }

            // These reads must stay in stream order; the third value is the size of the byte block
            // that follows.
            gpos.logEnabled = OtfTable.DeleteView(mdsf, ref gpos.isValid);
            gpos.nextPath = OtfTable.DeleteView(mdsf, ref gpos.isValid);
            gpos.currentColor = OtfTable.ReplaceDeployment(mdsf, ref gpos.isValid);

            // The count is checked against the bytes left before allocating. With a count of 1000
            // and 600 bytes remaining, the table is marked invalid and gets an empty array instead
            // of a short read. GenerateBitmap still returns the count from the stream, so it can
            // differ from CopyNetwork.Length on invalid input. When the block fits,
            // RegisterDockingPane fills pathCache from the stream.
            long remaining = mdsf.Length - mdsf.Position;
            if (gpos.currentColor > remaining)
            {
                gpos.isValid = false;
                gpos.pathCache = new byte[0];
            }
            else
            {
                gpos.pathCache = new byte[gpos.currentColor];
                OtfTable.RegisterDockingPane(mdsf, gpos.pathCache, ref gpos.isValid);
            }

            return gpos;
        }

    }
}
