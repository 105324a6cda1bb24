/*
 * Holds the state used to resolve scanline values and tile indexes: callers fill the scalar and
 * array properties, and the lookup methods read the paired arrays. Both value lookups go through
 * one binary search over fixed-width integer records, which copies either the matching record or a
 * fallback array into the caller's buffer. The tile index lookup depends on TileResult, whose
 * resolver may be null when PaneLayout.CreateMemory could not build one. In that case indexes pass
 * through unchanged.
 */
using System;

namespace MivaFen.Render.Win
{

    internal class DomainToken
    {
        private int _paintOperationsCompleted;
        private double _shadingTypeRequested;
        private double _inputComputedValueListLength;
        private double _firstPixelScanlineSet;
        private double _currentPixelScanlineCount;
        private double _currentPixelScanlinePosition;
        private double _currentPixelScanlineWidth;
        private PaneLayout _tileResult;
        private bool _isVariableLength;
        private bool _canUsePatternRendering;
        private ToolboxSerializer _imageWorkingBufferScanlineList;
        private ToolboxSerializer _colorConverter;
        private ToolboxSerializer _deviceConverter;
        private ushort[] _valuesArray;
        private ushort[] _colorComponentValuesArray;
        private int[] _scanlineX0;
        private int[] _scanlineColor;
        private int[] _normalizedScanlineValuesStack;
        private int[] _scanlineValueHits;


        /// <summary>
        /// Seeds the fallback arrays for both searches, while the searched tables _scanlineColor
        /// and _scanlineValueHits stay null. Until those tables are assigned, every search copies
        /// its fallback and returns false. ColorComponentValues starts empty rather than null, and
        /// RequestedTileListEmpty starts true.
        /// </summary>
        internal DomainToken()
        {
            _scanlineX0 = new int[] { 0, 65535, 1000 };
            _normalizedScanlineValuesStack = new int[] { 0, 65535, -1000, 500, 880 };
            _colorComponentValuesArray = new ushort[] { };
            _isVariableLength = true;
        }


        /// <summary>
        /// Property names do not match their backing fields; this one reads and writes
        /// _paintOperationsCompleted, so trace values by field name rather than by property name.
        /// </summary>
        internal int ScanlineWidth
        {
            get { return _paintOperationsCompleted; }
            set { _paintOperationsCompleted = value; }
        }

        internal double ScanlineHeight
        {
            get { return _shadingTypeRequested; }
            set { _shadingTypeRequested = value; }
        }

        internal double InputColorComponentValue
        {
            get { return _inputComputedValueListLength; }
            set { _inputComputedValueListLength = value; }
        }

        internal double PixelWeightedRatioSum
        {
            get { return _firstPixelScanlineSet; }
            set { _firstPixelScanlineSet = value; }
        }

        internal double PixelWeightedRatioAverage
        {
            get { return _currentPixelScanlineCount; }
            set { _currentPixelScanlineCount = value; }
        }

        internal double OutputColorComponentValue
        {
            get { return _currentPixelScanlinePosition; }
            set { _currentPixelScanlinePosition = value; }
        }

        internal double OutputNormalizedColorComponentValue
        {
            get { return _currentPixelScanlineWidth; }
            set { _currentPixelScanlineWidth = value; }
        }

        internal PaneLayout TileResult
        {
            get { return _tileResult; }
            set { _tileResult = value; }
        }

        internal bool RequiresWindow
        {
            get { return _canUsePatternRendering; }
            set { _canUsePatternRendering = value; }
        }

        internal bool RequestedTileListEmpty
        {
            get { return _isVariableLength; }
            set { _isVariableLength = value; }
        }

        internal ToolboxSerializer ImageWorkingBuffer
        {
            get { return _imageWorkingBufferScanlineList; }
            set { _imageWorkingBufferScanlineList = value; }
        }

        internal ToolboxSerializer ImageWorkingBufferLowers
        {
            get { return _colorConverter; }
            set { _colorConverter = value; }
        }

        internal ToolboxSerializer ColorConverter
        {
            get { return _deviceConverter; }
            set { _deviceConverter = value; }
        }

        internal ushort[] ColorConverterType
        {
            get { return _valuesArray; }
            set { _valuesArray = value; }
        }

        internal ushort[] ColorComponentValues
        {
            get { return _colorComponentValuesArray; }
            set { _colorComponentValuesArray = value; }
        }

        /// <summary>
        /// Fallback record for the first lookup. Its length, three by default, also sets the record
        /// width used to read NormalizedScanlineValues.
        /// </summary>
        internal int[] NormalizedScanlineBaseValues
        {
            get { return _scanlineX0; }
            set { _scanlineX0 = value; }
        }

        /// <summary>
        /// Searched table for the first lookup; while it is null, the lookup always copies the
        /// fallback.
        /// </summary>
        internal int[] NormalizedScanlineValues
        {
            get { return _scanlineColor; }
            set { _scanlineColor = value; }
        }

        /// <summary>
        /// Fallback for PopulateScanlineValuesWithNormalizedValue, five entries by default. That
        /// makes ScanlineValues records five wide, and the caller's buffer needs room for five
        /// values.
        /// </summary>
        internal int[] ScanlineCount
        {
            get { return _normalizedScanlineValuesStack; }
            set { _normalizedScanlineValuesStack = value; }
        }

        internal int[] ScanlineValues
        {
            get { return _scanlineValueHits; }
            set { _scanlineValueHits = value; }
        }

        /// <summary>
        /// Searches NormalizedScanlineValues, with NormalizedScanlineBaseValues as the record width
        /// and fallback. Returns true only when a record's range contains index.
        /// </summary>
        internal bool RequestWriterForNormalizedScanlineValuesWithinScanlineValues(int index, double[] scanlineValues)
        {

            return SearchForStoreWhereElementRangeContainsIndex(index, scanlineValues, _scanlineColor, _scanlineX0);
        }

        /// <summary>
        /// Searches ScanlineValues first; on a miss the buffer already holds the five-entry
        /// fallback. Slot 3 is then overwritten with half of slot 2 from the three-wide lookup.
        /// With the default arrays and no tables set, slot 2 is 1000, so scanlineValues[3] becomes
        /// 500.
        /// </summary>
        internal void PopulateScanlineValuesWithNormalizedValue(int index, double[] scanlineValues)
        {
            if (!SearchForStoreWhereElementRangeContainsIndex(index, scanlineValues, _scanlineValueHits, _normalizedScanlineValuesStack))
            {
                double[] locScanlineValues = new double[3];
                bool tmp = SearchForStoreWhereElementRangeContainsIndex(index, locScanlineValues, _scanlineColor, _scanlineX0);
                scanlineValues[3] = locScanlineValues[2] / 2.0;
            }
        }


        /// <summary>
        /// Binary search over a flat table of records, each as long as the fallback array, whose
        /// first two ints are the inclusive low and high bounds for index. Records must be sorted
        /// by bounds and must not overlap for the probe to land on the right one.
        /// </summary>
        internal bool SearchForStoreWhereElementRangeContainsIndex(int index, double[] scanlineValues, int[] normalizedindexRangeIntervalPairs, int[] normalizedscanlineValueRangeIntervalPairs)
        {
            int length = normalizedscanlineValueRangeIntervalPairs.Length;
            bool res = false;
            if (normalizedindexRangeIntervalPairs == null)
            {
                System.Array.Copy(normalizedscanlineValueRangeIntervalPairs, scanlineValues, length);
            }
            else
            {
                int lo = 0;
                // This is the record count minus one. Integer division ignores a trailing partial
                // record, so nine ints of width three give hi = 2. An empty table gives -1, the
                // loop is skipped, and the fallback is copied.
                int hi = normalizedindexRangeIntervalPairs.Length / length - 1;
                while (lo <= hi)
                {
                    // Addition binds tighter than the shift, so this is (lo + hi) / 2. With lo 0
                    // and hi 2, the first probe reads bounds at offsets 3 and 4.
                    int midpoint = lo + hi >> 1;
                    if (index < normalizedindexRangeIntervalPairs[length * midpoint])
                    {
                        hi = midpoint - 1;
                    }
                    else if (index > normalizedindexRangeIntervalPairs[length * midpoint + 1])
                    {
                        lo = midpoint + 1;
                    }
                    else
                    {
                        // Copies the whole matching record, bounds included, and Array.Copy widens
                        // each int to double.
                        System.Array.Copy(normalizedindexRangeIntervalPairs, length * midpoint, scanlineValues, 0, length);
                        res = true;
                        break;
                    }
                }

                if (!res)
                {
                    // A miss leaves the buffer holding the fallback, so callers always receive a
                    // full record.
                    System.Array.Copy(normalizedscanlineValueRangeIntervalPairs, scanlineValues, length);
                }
            }

            return res;
        }

        /// <summary>
        /// TileResult must be set before calling, or the first check throws. Without a resolver,
        /// index is returned as is. With a resolver and a ColorConverter, index passes through
        /// ColorConverter.NavigateMemory and then the resolver's DisposeCommand.
        /// </summary>
        internal int GetTilesetScanlineIndex(int index)
        {
            if (_tileResult.StoreManagerResolver != null)
            {
                if (_deviceConverter != null)
                {
                    index = _deviceConverter.NavigateMemory(index);
                    index = _tileResult.StoreManagerResolver.DisposeCommand(index);
                }

                // The bounds check makes ColorConverterType an optional remap. With {7, 9}, an
                // index of 1 returns 9, while 5 or -1 is returned unchanged.
                if (_valuesArray != null && index < _valuesArray.Length && index >= 0)
                {
                    return _valuesArray[index];
                }
                else
                {
                    return index;
                }
            }
            else
            {
                return index;
            }
        }

    }
}
