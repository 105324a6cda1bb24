/*
 * Parses a table from the base class's stream whose header gives a row count and a column count.
 * One descriptor byte per column follows; its bit 7 marks a signed column and its low seven bits
 * hold the bit width minus one. Then come row-major cell values, each 1 or 2 bytes wide depending
 * on its column's width. Each value is masked to its width, or sign-extended for signed columns,
 * and stored in optionsHandle, which FreeSelection later reads by column and row.
 */
namespace MivaFen.Xamarin.Android
{
    using System;

    internal sealed class ReferenceProvider :
        DialogScope
    {
    #region
        private short[] optionsDisposed;

        private int[][] optionsHandle;

        private int fontCache;

        private int containerInitialized;
    #endregion

        static ReferenceProvider()
        {
            // This static belongs to DialogScope and is shared with other subclasses, PluginLoader
            // among them.
            DialogScope.address = 1885564018;
        }

        internal ReferenceProvider(
            PackageManager versionCache,
            int rootContainer
            ) :
            base(versionCache, rootContainer)
        {
            this.DisposeIcon();
        }

    #region
        internal int TestActivity
        {
            get { return this.fontCache; }
            private set { this.fontCache = value; }
        }

        internal int TestContext
        {
            get { return this.containerInitialized; }
            private set { this.containerInitialized = value; }
        }
    #endregion

        internal void DisposeIcon()
        {
            // The buffer has four bytes, but only three are read: a two-byte row count followed by
            // a one-byte column count.
            byte[] fontFileData = new byte[4];

            this.childSession.OrderTeltanex(this.namePosition);

            this.childSession.ConnectRegistry(fontFileData, 0, 3);

            // The row count is masked to 16 bits, so it ranges from 0 to 65535.
            this.TestActivity = ViewList.AttachTemplate(fontFileData, 0) & 0xffff;

            // The column count comes from a single byte, so it is 0–255, and the mask has no
            // effect.
            this.TestContext = fontFileData[2] & 0xffff;

            this.optionsDisposed = new short[this.TestContext];

            fontFileData = new byte[this.TestContext];

            this.childSession.ConnectRegistry(fontFileData, 0, this.TestContext);

            for (int i = 0; i < this.TestContext; i++)
            {
                // Masking a byte with 4095 keeps all eight bits, so each descriptor is stored
                // unchanged.
                this.optionsDisposed[i] = (short)(fontFileData[i] & 4095);
            }

            this.optionsHandle = new int[this.TestActivity][];

            // A two-byte scratch buffer is enough because SortProject returns only 1 or 2 on paths
            // that do not throw.
            fontFileData = new byte[2];

            for (int i = 0; i < this.TestActivity; i++)
            {
                this.optionsHandle[i] = new int[this.TestContext];

                for (int j = 0; j < this.TestContext; j++)
                {
                    int currentStart, mask;
                    int currentBitLen = this.ResolveOutline(j);

                    bool isReverse = this.IncreaseIcon(j);

                    // The width is 1–128 bits. Widths 1–8 read one byte, 9–16 read two bytes, and
                    // anything wider gives 3 or more, which throws.
                    switch (this.SortProject(j))
                    {
                        case 1:
                            {
                                this.childSession.ConnectRegistry(fontFileData, 0, 1);

                                currentStart = fontFileData[0];
                            }

                            break;
                        case 2:
                            {
                                this.childSession.ConnectRegistry(fontFileData, 0, 2);

                                currentStart = ViewList.AttachTemplate(fontFileData, 0);
                            }

                            break;
                        default:
                            throw new Exception();
                    }

                    // For example, with width 4 and a raw value of 0xC, bit 3 is set, so the mask
                    // is -1 << 4 and the stored value is -4. For a raw value of 0x5, the mask is
                    // 0xF and the result is 5.
                    if (isReverse)
                    {
                        if ((currentStart & (1 << (currentBitLen - 1))) == 0)
                        {
                            mask = (1 << currentBitLen) - 1;

                            this.optionsHandle[i][j] = (int)(mask & currentStart); // positive int
                        }
                        else
                        {
                            mask = -1 << currentBitLen;

                            this.optionsHandle[i][j] = (int)(mask | currentStart); // negative int
                        }
                    }
                    else
                    {
                        mask = (1 << currentBitLen) - 1;

                        this.optionsHandle[i][j] = (int)(mask & currentStart); // rest of integer
                    }
                }
            }
        }

        internal bool IncreaseIcon(
            int versionCache
            )
        {
            // Bit 7 of the column descriptor is the signed flag.
            return (this.optionsDisposed[versionCache] & 128) != 0;
        }

        internal bool ConnectRegistry(
            int versionCache
            )
        {
            // This is true for unsigned columns, the exact inverse of IncreaseIcon.
            return !this.IncreaseIcon(versionCache);
        }

        internal short ResolveOutline(
            int versionCache
            )
        {
            // The low seven bits plus one give a bit width from 1 to 128.
            return ((short)((this.optionsDisposed[versionCache] & 127) + 1));
        }

        internal int FreeSelection(
            int versionCache,
            int rootContainer
            )
        {
            // Only the row index is replaced when it is out of range. The column index,
            // versionCache, is then used unchanged against row 0.
            if (rootContainer < 0 ||
                rootContainer >= this.optionsHandle.Length ||
                this.optionsHandle[rootContainer] == null ||
                versionCache >= this.optionsHandle[rootContainer].Length)
            {
                rootContainer = 0;
            }

            return this.optionsHandle[rootContainer][versionCache];
        }

        private int SortProject(
            int versionCache
            )
        {
            int totalBits = this.ResolveOutline(versionCache);

            // This is a ceiling division, so 12 bits gives 1 + 1 = 2 bytes and 8 bits gives
            // exactly 1.
            return (totalBits / 8) + (totalBits % 8 != 0 ? 1 : 0);
        }
    }
}
