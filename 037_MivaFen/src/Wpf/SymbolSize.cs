/*
 * Holds the fixed dimensions of one symbol size and derives per-tile sizes from them. Every field
 * is set once in the constructor and only read afterwards.
 */
namespace MivaFen.Wpf
{
    internal class SymbolSize
    {
        private int nTileFigure;
        private int mTileFigure;
        private int nTileCount;
        private int mTileCount;
        private int nTileSize;
        private int mTileSize;
        private int maskCount;
        private int lastSize;

        internal SymbolSize(int nTileFigure, int mTileFigure, int nTileCount, int mTileCount, int nTileSize, int mTileSize, int maskCount, int lastSize)
        {
            this.nTileFigure = nTileFigure;
            this.mTileFigure = mTileFigure;
            this.nTileCount = nTileCount;
            this.mTileCount = mTileCount;
            this.nTileSize = nTileSize;
            this.mTileSize = mTileSize;
            this.maskCount = maskCount;
            this.lastSize = lastSize;
        }

        internal int NTileFigure
        {
            get { return nTileFigure; }
        }

        internal int MTileFigure
        {
            get { return mTileFigure; }
        }

        internal int NTile
        {
            // Crosses the axes: the n-direction figure size, minus 2*mTileCount, is divided by the
            // m-direction count. nTileFigure=36 with mTileCount=2 gives (36-4)/2 = 16. Integer
            // division truncates, and a zero count throws on read.
            get { return (nTileFigure - 2 * mTileCount) / mTileCount; }
        }

        internal int MTile
        {
            // Same rule with the roles swapped: (mTileFigure - 2*nTileCount) / nTileCount.
            get { return (mTileFigure - 2 * nTileCount) / nTileCount; }
        }

        internal int NTileCount
        {
            get { return nTileCount; }
        }

        internal int MTileCount
        {
            get { return mTileCount; }
        }

        internal int NTileCoeff
        {
            // Multiplies the tile size back by the count: 16*2 = 32 in the example above. This
            // equals nTileFigure - 2*mTileCount when the division is exact.
            get { return NTile * mTileCount; }
        }

        internal int MTileCoeff
        {
            get { return MTile * nTileCount; }
        }

        internal int NTileSize
        {
            get { return nTileSize; }
        }

        internal int MTileSize
        {
            get { return mTileSize; }
        }

        internal int MaskCount
        {
            get { return maskCount; }
        }

        internal int LastSize
        {
            get { return lastSize; }
        }
    }
}
