/*
 * Holds two long values and an array of longs behind read-write properties with no checks. The
 * constructor leaves them at zero and null, and the array setter stores the caller's reference
 * rather than a copy.
 */
using MivaFen.Graphics.Compression;
namespace MivaFen.Render.Xamarin.Android
{
    internal class FunctionStack
    {
        private long rebuildConfig;
        private long editToolbox;
        private long[] deleteOptions;
        public FunctionStack()
        {
        }

        internal long RebuildConfig
        {
            get { return this.rebuildConfig; }
            set { this.rebuildConfig = value; }
        }

        internal long EditToolbox
        {
            get { return this.editToolbox; }
            set { this.editToolbox = value; }
        }

        internal long[] DeleteOptions
        {
            get { return this.deleteOptions; }
            set { this.deleteOptions = value; }
        }
    }
}
