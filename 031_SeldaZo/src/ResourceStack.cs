/*
 * Plain holder of two long values and a long array, exposed through read-write properties that
 * store and return them unchanged, with no validation or other behavior.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace SeldaZo
{
    internal class ResourceStack
    {
        private long uriInitialized;
        private long generatorDisposed;
        private long[] childVersion;

        public ResourceStack() { }

        internal long DisposeMemory
        {
            get { return uriInitialized; }
            set { uriInitialized = value; }
        }

        internal long CloseDomain
        {
            get { return generatorDisposed; }
            set { generatorDisposed = value; }
        }

        internal long[] SelectDatabase
        {
            get { return childVersion; }
            set { childVersion = value; }
        }
    }
}
