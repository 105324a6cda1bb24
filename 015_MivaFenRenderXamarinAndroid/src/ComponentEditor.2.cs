/*
 * Builds one preconfigured ComponentEditor through the private static factory AddClient, which
 * fills its settings and three lists from fixed constants. A table of ushort triples becomes
 * TeltanexList entries, with each row's second column split into a shifted value and a two-bit
 * EmulatorHelper code, and a short array is appended to QuoteDisk.
 */
using System.Collections.Generic;

using Android.OS;
using Android.Media;
using Android.App;
using Android.Runtime;
using Android.Content;
using Android.Hardware;
using Android.Views;
using System.Runtime.CompilerServices;
using Java.Interop;
using Java.IO;
using Android.Widget;
using Java.Lang;

namespace MivaFen.Render.Xamarin.Android
{
    class ComponentEditor
    {
        internal string DeleteAction { get; set; }
        internal bool QuotePath { get; set; }
        internal List<MenuLayout> CopyAddin { get; }
        /// <summary>
        /// AddClient fills this with one entry per row of its constant table, in row order.
        /// </summary>
        internal List<TeltanexList> CopyResource { get; }
        internal List<ushort> QuoteDisk { get; }

        /// <summary>
        /// Each call returns a new instance and nothing is cached, so every caller gets its own
        /// lists.
        /// </summary>
        private static ComponentEditor AddClient()
        {
            ComponentEditor BackgroundCaputre = new ComponentEditor();
            BackgroundCaputre.DeleteAction = StreamSettings.UpdateDisk(0x05BA);
            BackgroundCaputre.QuotePath = true;
            BackgroundCaputre.CopyAddin.Add(new MenuLayout(0, 0, 0));
            ushort[,] Shepherd = new ushort[,]
            {
                {0x2014,0x0000,0x0256 },
                {0x2026,0x0000,0x0257 },
                {0x2225,0x0000,0x1E1C },
                {0x3001,0x0006,0x0000 },
                {0x3008,0x001D,0x0248 },
                {0x3010,0x0005,0x0252 },
                {0x3013,0x0000,0x1E1A },
                {0x3014,0x0005,0x0246 },
                {0x3016,0x0005,0x0250 },
                {0xFF01,0x0000,0x0242 },
                {0xFF08,0x0005,0x0244 },
                {0xFF0C,0x0000,0x023D },
                {0xFF0E,0x0000,0x1E1B },
                {0xFF1A,0x0005,0x0240 },
                {0xFF1D,0x0000,0x1E1C },
                {0xFF1F,0x0000,0x0243 },
                {0xFF3B,0x0000,0x1E1D },
                {0xFF3D,0x0000,0x1E1E },
                {0xFF3F,0x0000,0x0258 },
                {0xFF5B,0x0000,0x0254 },
                {0xFF5D,0x0006,0x0002 },
                {0xFFE3,0x0000,0x1E1F },
            };
            // The row count is read once, so the loop adds exactly one TeltanexList per table row,
            // in table order.
            for (int GifHandler = 0, MpegDecoder = Shepherd.GetLength(0); GifHandler < MpegDecoder; ++GifHandler)
            {
                // Column 1 packs two values: the bits above the lowest two, shifted right by 2,
                // and the lowest two bits as an EmulatorHelper. For 0x001D (29) that gives 7 and
                // 1, and for 0x0006 it gives 1 and 2.
                BackgroundCaputre.CopyResource.Add(new TeltanexList(
                Shepherd[GifHandler, 0],
                (ushort)((Shepherd[GifHandler, 1] >> 2) & 0xFFFF),
                (EmulatorHelper)(Shepherd[GifHandler, 1] & 0x0003),
                Shepherd[GifHandler, 2]
                ));
            }
            ushort[] userip
                = new ushort[] { 0x023F, 0x023E, 0x0255, 0x1E18 };
            BackgroundCaputre.QuoteDisk.AddRange(userip);
            return BackgroundCaputre;
        }
    }
}
