/*
 * Describes one tile of a pane. A 64-bit key packs a flag, the document, a pane value, the level
 * and the tile row and column, and properties unpack each field. Row and column are turned into
 * pixel positions at 512 per step. The scope also holds its pixel size and a pending flag. Once
 * ChangeNode is called it also holds a frozen bitmap, which AttachPartition fills from a rendered
 * buffer. FreeReference copies another scope's identity into this one, and disposal through
 * Dispose or the finalizer drops the bitmap reference once.
 */
using System;
using System.Windows;
using MivaFen.Rendering;

namespace MivaFen.View.Wpf
{
    internal class TreeNodeScope : IDisposable
    {
        #region Constructors (2) 

        internal TreeNodeScope(DeploymentProvider pane, int flag, int level, int tileRow,
            int tileColumn, int width, int height)
        {
            _bindData = pane;
            _pageIndex = width;
            _zoomLevel = height;

            // New scopes start pending, which StreamHelper's FormatAssistant treats as not yet
            // ready.
            _extractResult = true;
            // Key layout: flag in bit 63, document ID in bits 56–62, pane value in bits 32–55,
            // level in bits 16–31, row in bits 8–15, column in bits 0–7. Document 3, value 5,
            // level 2, row 4, column 7 gives 3<<56 | 5<<32 | 2<<16 | 4<<8 | 7.
            _propertyChange = ((long)flag) << SHIFT_127 | ((long)pane.ExitDomain.DocumentID) << SHIFT_110;
            _propertyChange |= ((long)pane.UncheckComponent.RebuildStore) << SHIFT_98 | ((long)level) << SHIFT_82 | ((long)tileRow) << 8 | tileColumn;

            _openBuilder = pane.RegisterAssistant;
        }

        internal TreeNodeScope(ActivityResolver pane, int flag, int level, int tileRow,
            int tileColumn, int width, int height)
        {
            _bindData = pane;
            _pageIndex = width;
            _zoomLevel = height;

            _extractResult = true;
            // Same layout as the other constructor, with the document reached through HideOutline
            // and the pane value taken from HideDrive.JoinPage.
            _propertyChange = ((long)flag) << SHIFT_127 | ((long)pane.HideOutline.ExitDomain.DocumentID) << SHIFT_110;
            _propertyChange |= ((long)pane.HideDrive.JoinPage) << SHIFT_98 | ((long)level) << SHIFT_82 | ((long)tileRow) << 8 | tileColumn;

            _openBuilder = pane.RegisterAssistant;
            _extractResult = true;
        }

        #endregion Constructors 

        #region Properties (19) 

        // Internal Properties (19) 

        internal IconOptions UncheckVector
        {
            get
            {
                return _checkSymbol;
            }
        }

        /// <summary>
        /// True from the moment ChangeNode allocates a bitmap until disposal drops it.
        /// </summary>
        internal bool DisconnectBookmark
        {
            get
            {
                return _checkSymbol != null;
            }
        }

        internal LineDictionary ClonePane
        {
            get
            {
                return _bindData;
            }
            set
            {
                _bindData = value;
            }
        }

        internal int DisconnectProject
        {
            get
            {
                return _openBuilder;
            }
            set
            {
                _openBuilder = value;
            }
        }

        internal long RebuildMemory
        {
            get
            {
                return _propertyChange;
            }
        }

        /// <summary>
        /// A flag of 1 makes the key negative. The arithmetic shift by 63 then gives -1, and
        /// masking with 1 turns it back into 1.
        /// </summary>
        internal int SortEmulator
        {
            get
            {
                return (int)((_propertyChange >> SHIFT_127) & PREVIOUS_ENABLE);
            }
        }

        /// <summary>
        /// A 7-bit field, so document IDs from 0 to 127 round-trip.
        /// </summary>
        internal int CheckFunction
        {
            get
            {
                return (int)((_propertyChange >> SHIFT_110) & MASK_SHIFT_110);
            }
        }

        internal int UncheckDisk
        {
            get
            {
                return (int)((_propertyChange >> SHIFT_98) & ACTION_MASK);
            }
        }

        internal int Increase
        {
            get
            {
                return (int)((_propertyChange >> SHIFT_82) & TOTAL_MASK);
            }
        }

        internal int RegisterControl
        {
            get
            {
                return (int)((_propertyChange >> SHIFT_74) & COLUMN_MASK);
            }
        }

        internal int ViewDevice
        {
            get
            {
                return (int)(_propertyChange & COLUMN_MASK);
            }
        }

        /// <summary>
        /// Pixel x of the tile: column 7 gives 7 × 512 = 3584. ViewMemory does the same with the
        /// row, so row 4 gives 2048.
        /// </summary>
        internal int BuildMethod
        {
            get
            {
                return ViewDevice * COLUMN_RESERVE;
            }
        }

        internal int ViewMemory
        {
            get
            {
                return RegisterControl * COLUMN_RESERVE;
            }
        }

        internal int CopyForm
        {
            get
            {
                return _pageIndex;
            }
        }

        internal int EnableAssembly
        {
            get
            {
                return _zoomLevel;
            }
        }

        /// <summary>
        /// Set while the tile still needs rendering. SelectionSite clears it after copying pixels,
        /// and StreamHelper's currentCategory handler clears it again.
        /// </summary>
        internal bool DetachLine
        {
            get
            {
                return _extractResult;
            }
            set
            {
                _extractResult = value;
            }
        }

        internal int[] EnableAddin
        {
            get
            {
                return _lastLegend;
            }
            set
            {
                _lastLegend = value;
            }
        }

        internal bool InsertProcess
        {
            get
            {
                return _disposedValue;
            }
        }

        internal bool DisableRegistry
        {
            get
            {
                return _previousGroup;
            }
            set
            {
                _previousGroup = value;
            }
        }
        #endregion Properties 

        #region Methods (7) 

        // Internal Methods (3) 

        internal void AttachPartition(int[] source, int offsetX, int offsetY, int sourceStride)
        {
            // Bytes per destination row at 4 per pixel, so a 512-pixel-wide scope copies 2048
            // bytes per row.
            var maxFirst = _pageIndex * 4;

            for (var i = 0; i < _zoomLevel; i++)
            {
                // Offsets and stride count pixels of the int source, so each row starts at byte
                // (row × stride + x) × 4. With stride 1024 and x 512, row 0 starts at byte 2048. A
                // bitmap must already exist.
                Buffer.BlockCopy(source, ((i + offsetY) * sourceStride + offsetX) * 4, _checkSymbol.RebuildStore, i * maxFirst, maxFirst);
            }
        }

        internal void ChangeNode(bool clear, double scale)
        {
            // Replaces any existing bitmap with a new one of the scope's size at the given scale,
            // freezes it, then zeroes its pixels.
            _axesIndex = clear;
            _delayCompare = scale;
            _checkSymbol = new IconOptions(_pageIndex, _zoomLevel, scale);
            _checkSymbol.Freeze();

            SelectMethod(clear);
        }

        internal void FreeReference(TreeNodeScope other)
        {
            // Copies the key, size, pane and _openBuilder value; the bitmap, pending flag and
            // _lastLegend are left as they were.
            _propertyChange = other.RebuildMemory;
            _pageIndex = other.CopyForm;
            _zoomLevel = other.EnableAssembly;
            _bindData = other.ClonePane;
            _openBuilder = other.DisconnectProject;
        }

        // Protected Methods (1) 

        protected virtual void FreeTemplate(bool disposing)
        {
            // The flag makes disposal run once, even when both Dispose and the finalizer reach it.
            if (!_disposedValue)
            {
                if (_checkSymbol != null)
                {
                    _checkSymbol = null;
                    _selectData = IntPtr.Zero;
                }

                _disposedValue = true;
            }
        }

        // Internal Methods (3) 

        internal void RemoveSolution()
        {
        }

        internal void ResolvePath()
        {
            if (_lastLegend != null)
            {
                for (var i = 0; i < _lastLegend.Length; i++)
                {
                    // Every entry becomes ~(255 << 8), with all bits set except bits 8–15, which
                    // is -65,281 as an int.
                    _lastLegend[i] = ~(COLUMN_MASK << SHIFT_74);
                }
            }
        }

        internal void SelectMethod(bool clear)
        {
            // With no bitmap yet allocated nothing happens; otherwise every pixel is zeroed.
            if (_checkSymbol != null)
            {
                Array.Clear(_checkSymbol.RebuildStore, 0, _checkSymbol.RebuildStore.Length);
            }
        }

        #endregion Methods 

        #region Fields (24) 

        // Constants (11) 

        internal const int COLUMN_RESERVE = 512;
        /// <summary>
        /// Each field is read by shifting by its SHIFT_ value and masking: row with 8 and 255,
        /// level with 16 and 65535, pane value with 32 and 16777215, document with 56 and 127, flag
        /// with 63 and 1.
        /// </summary>
        private const int COLUMN_MASK = 255;
        private const int SHIFT_74 = 8;
        private const int TOTAL_MASK = 65535;
        private const int SHIFT_98 = 32;
        private const int ACTION_MASK = 16777215;
        private const int SHIFT_110 = 56;
        private const int MASK_SHIFT_110 = 127;
        internal const int SHIFT_127 = 63;
        private const int SHIFT_82 = 16;
        internal const int PREVIOUS_ENABLE = 1;

        // Private Fields (13) 

        private LineDictionary _bindData;
        private IconOptions _checkSymbol = null;
        private int _pageIndex;
        private int _zoomLevel;
        private double _delayCompare;
        private int _openBuilder;

        private long _propertyChange;
        private bool _axesIndex;
        private bool _extractResult;
        private int[] _lastLegend;
        private bool _previousGroup;

        private IntPtr _selectData = IntPtr.Zero;
        private bool _disposedValue = false;

        #endregion Fields 

        #region IDisposable Members

        ~TreeNodeScope()
        {
            FreeTemplate(false);
        }

        public void Dispose()
        {
            FreeTemplate(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
