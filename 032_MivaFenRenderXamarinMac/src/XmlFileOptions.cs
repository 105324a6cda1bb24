/*
 * Holds numeric settings, layout objects and range tables, and answers lookups against those
 * tables. ViewPackage is the core routine: it binary-searches a flat int array of fixed-width
 * records, each starting with an inclusive key range, and writes either the matching record or a
 * default record into a caller's double buffer. FindDockingPane searches SplitPath with the
 * three-entry CloseDevice default, and UncheckAssistant searches AttachBuilder with the five-entry
 * ChangeConfig default, patching one value from a SplitPath lookup when that search misses.
 * FreeSelection maps a code through SortComponent, the command set in SplitOptions and the
 * LoadFunction table.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class XmlFileOptions
    {
        private int _CleanEditor;
        private double _FindVector;
        private double _TestPath;
        private double _EditStub;
        private double _LoadAssembly;
        private double _ClearDatabase;
        private double _ClonePage;
        private ActionInfo _SplitOptions;
        private bool _UpdateContext;
        private bool _ExtractStore;
        private NodeLayout _SearchMenu;
        private NodeLayout _ProcessImage;
        private NodeLayout _SortComponent;
        private ushort[] _LoadFunction;
        private ushort[] _AttachDevice;
        private int[] _CloseDevice;
        private int[] _SplitPath;
        private int[] _ChangeConfig;
        private int[] _AttachBuilder;

        // Initialization
        internal XmlFileOptions()
        {
            // The default record for SplitPath lookups; its length of 3 also sets the record width
            // used to search SplitPath. Its range 0..65535 covers every 16-bit key.
            _CloseDevice = new int[] { 0, 65535, 1000 };
            // The default record for AttachBuilder lookups; its length of 5 sets the record width
            // used to search AttachBuilder.
            _ChangeConfig = new int[] { 0, 65535, -1000, 500, 880 };
            _AttachDevice = new ushort[] { };

            _ExtractStore = true;
        }
          
        // Properties
        // ......................................................

        internal int CleanEditor
        {
            get { return _CleanEditor; }
            set { _CleanEditor = value; }
        }

        internal double FindVector
        {
            get { return _FindVector; }
            set { _FindVector = value; }
        }

        internal double TestPath
        {
            get { return _TestPath; }
            set { _TestPath = value; }
        }

        internal double EditStub
        {
            get { return _EditStub; }
            set { _EditStub = value; }
        }

        internal double LoadAssembly
        {
            get { return _LoadAssembly; }
            set { _LoadAssembly = value; }
        }

        internal double ClearDatabase
        {
            get { return _ClearDatabase; }
            set { _ClearDatabase = value; }
        }

        internal double ClonePage
        {
            get { return _ClonePage; }
            set { _ClonePage = value; }
        }

        internal ActionInfo SplitOptions
        {
            get { return _SplitOptions; }
            set { _SplitOptions = value; }
        }

        internal bool UpdateContext
        {
            get { return _UpdateContext; }
            set { _UpdateContext = value; }
        }

        internal bool ExtractStore
        {
            get { return _ExtractStore; }
            set { _ExtractStore = value; }
        }

        internal NodeLayout SearchMenu
        {
            get { return _SearchMenu; }
            set { _SearchMenu = value; }
        }

        internal NodeLayout ProcessImage
        {
            get { return _ProcessImage; }
            set { _ProcessImage = value; }
        }

        internal NodeLayout SortComponent
        {
            get { return _SortComponent; }
            set { _SortComponent = value; }
        }

        internal ushort[] LoadFunction
        {
            get { return _LoadFunction; }
            set { _LoadFunction = value; }
        }

        internal ushort[] AttachDevice
        {
            get { return _AttachDevice; }
            set { _AttachDevice = value; }
        }

        internal int[] CloseDevice
        {
            get { return _CloseDevice; }
            set { _CloseDevice = value; }
        }

        internal int[] SplitPath
        {
            get { return _SplitPath; }
            set { _SplitPath = value; }
        }

        internal int[] ChangeConfig
        {
            get { return _ChangeConfig; }
            set { _ChangeConfig = value; }
        }

        internal int[] AttachBuilder
        {
            get { return _AttachBuilder; }
            set { _AttachBuilder = value; }
        }

        // Methods
        // ......................................................

        internal bool FindDockingPane(int fontHeader, double[] reasonPosition)
        {
            // reasonPosition needs room for three values. On a miss it receives the CloseDevice
            // defaults.
            return ViewPackage(fontHeader, reasonPosition, _SplitPath, _CloseDevice);
        }

        internal void UncheckAssistant(int fontHeader, double[] reasonPosition)
        {
            // A null AttachBuilder also counts as a miss, because ViewPackage copies the defaults
            // and returns false.
            if (!ViewPackage(fontHeader, reasonPosition, _AttachBuilder, _ChangeConfig))
            {
                // Sized to the three-entry width of CloseDevice records.
                double[] maxLowHigh = new double[3];
                var found = ViewPackage(fontHeader, maxLowHigh, _SplitPath, _CloseDevice);
                // Every value except index 3 keeps the ChangeConfig default. For example, a
                // SplitPath miss yields 1000 at index 2, so index 3 becomes 500. reasonPosition
                // needs at least five entries.
                reasonPosition[3] = maxLowHigh[2] / 2;
            }
        }

        internal bool ViewPackage(int fontHeader, double[] reasonPosition, int[] messageToken, int[] outputHeader)
        {
            // The default record's length sets the width of every record in the table. The table's
            // records must be sorted by non-overlapping [start, end] ranges stored in their first
            // two entries.
            int sizeInt32 = outputHeader.Length;
            bool found = false;

            if (messageToken == null)
            {
                // With no table, the defaults are copied and false is returned.
                Array.Copy(outputHeader, reasonPosition, sizeInt32);
            }
            else
            {
                int low = 0;
                // Integer division ignores a trailing partial record. For example, a length of 7
                // with width 3 gives high = 1, so only two records are searched.
                int high = (messageToken.Length / sizeInt32) - 1;

                int lowTimesSizeInt32PlusSizeInt32;

                while (low <= high)
                {
                    int middle = (low + high) >> 1;

                    // The key lies below this record's start, so the search continues in the lower
                    // half.
                    if (fontHeader < messageToken[(lowTimesSizeInt32PlusSizeInt32 = sizeInt32 * middle)])
                    {
                        high = middle - 1;
                    }
                    else if (fontHeader > messageToken[lowTimesSizeInt32PlusSizeInt32 + 1])
                    {
                        low = middle + 1;
                    }
                    else
                    {
                        // The whole record is copied, range bounds included; Array.Copy widens
                        // each int to a double.
                        Array.Copy(messageToken, lowTimesSizeInt32PlusSizeInt32, reasonPosition, 0, sizeInt32);
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    // A miss overwrites whatever reasonPosition held with the defaults.
                    Array.Copy(outputHeader, reasonPosition, sizeInt32);
                }
            }

            return found;
        }

        internal int FreeSelection(int fontHeader)
        {
            // _SplitOptions must be set, or this throws; when its command set failed to load, the
            // code passes through unchanged.
            if (_SplitOptions.UncheckPartition != null)
            {
                if (_SortComponent != null)
                {
                    // The code passes through the layout first and then through the command set,
                    // in that order. Both steps are skipped when SortComponent is null.
                    fontHeader = _SortComponent.DisableNetwork(fontHeader);
                    fontHeader = _SplitOptions.UncheckPartition.ExtractPartition(fontHeader);
                }

                // An index outside LoadFunction passes through unchanged. For example, a table of
                // length 3 returns 5 for index 5.
                if (_LoadFunction != null && fontHeader < _LoadFunction.Length && fontHeader >= 0)
                {
                    return _LoadFunction[fontHeader];
                }
                else
                {
                    return fontHeader;
                }
            }
            else
            {
                return fontHeader;
            }
        }
    }
}
