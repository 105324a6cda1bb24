/*
 * Holds range tables and mapping arrays that turn an integer key either into a row of numbers or
 * into another integer. HideIcon and QuoteStore both go through ResolveStub, which binary-searches
 * flat int arrays whose rows each begin with an inclusive low and high bound, and falls back to a
 * default row when no range holds the key. AddControl instead remaps a key through the DeleteDrive
 * tree, then the serializer of the FormatConfig context, then the CleanBuilder table.
 */
namespace MivaFen.Render.Win
{
using System;

    internal class Assistant
    {
        private int versionAvailable;
        private double generator;
        private double parentCaption;
        private double handlerEnabled;
        private double urlInitialized;
        private double colorDisposed;
        private double dataInitialized;
        private ComponentContext firstAddress;
        private bool urlPosition;
        private bool nameCollection;
        private FormTree pathPosition;
        private FormTree urlToken;
        private FormTree childId;
        private ushort[] lastHandler;
        private ushort[] nameHandle;
        private int[] fontHeader;
        private int[] fontHandle;
        private int[] currentVariable;
        private int[] generatorHeader;

        internal Assistant()
        {
            // Default row for HideIcon: its first two entries span 0 to 65535, and its length, 3,
            // sets the row width that ResolveStub uses when reading UnregisterConnection.
            this.fontHeader = new int[] {
                0, 65535, 1000
            };
            // Default row for QuoteStore, five entries wide, so UpdateAspect rows must also be
            // five ints with the low and high bounds first.
            this.currentVariable = new int[] {
                0, 65535, -1000, 500, 880
            };
            this.nameHandle = new ushort[0];
            this.nameCollection = true;
        }

        /// <summary>
        /// Fills generator, which needs at least three slots, with the UnregisterConnection row
        /// that covers the key, or with ResolveProject when no row does or the table is null. The
        /// result tells the two cases apart.
        /// </summary>
        internal bool HideIcon(int versionAvailable, double[] generator) => 
            this.ResolveStub(versionAvailable, generator, this.fontHandle, this.fontHeader);

        /// <summary>
        /// Returns the key unchanged when the context's serializer is null, for example after
        /// ComponentContext.QuoteNode failed to load it; FormatConfig itself must be set, or this
        /// check throws.
        /// </summary>
        internal int AddControl(int versionAvailable)
        {
            if (this.firstAddress.FormatBookmark != null)
            {
                if (this.childId != null)
                {
                    versionAvailable = this.childId.QuoteNode(versionAvailable);
                    versionAvailable = this.firstAddress.FormatBookmark.GenerateGroup(versionAvailable);
                }
                // A null table, or a negative or out-of-range result, passes through as is instead
                // of throwing; a hit widens the ushort entry to int.
                if ((this.lastHandler != null) && (versionAvailable < this.lastHandler.Length) && (versionAvailable >= 0))
                {
                    return this.lastHandler[versionAvailable];
                }
                return versionAvailable;
            }
            return versionAvailable;
        }

        /// <summary>
        /// Fills generator, which needs at least five slots, from the UpdateAspect row that covers
        /// the key. On a miss, generator already holds the ViewMethod defaults, and only entry 3 is
        /// replaced, by half of entry 2 from the HideIcon-style lookup: with the default
        /// ResolveProject row that is 1000 / 2.0 = 500.
        /// </summary>
        internal void QuoteStore(int versionAvailable, double[] generator)
        {
            if (!this.ResolveStub(versionAvailable, generator, this.generatorHeader, this.currentVariable))
            {
                double[] destinationArray = new double[3];
                this.ResolveStub(versionAvailable, destinationArray, this.fontHandle, this.fontHeader);
                generator[3] = destinationArray[2] / 2.0;
            }
        }

        /// <summary>
        /// Reads parentCaption as consecutive rows of handlerEnabled.Length ints, sorted by range,
        /// and copies the whole matching row, bounds included. With width 3 and table {32,126,600,
        /// 127,200,500}, key 150 gives high 1 and middle 0; since 150 &gt; 126, low becomes 1, and
        /// middle 1 matches, giving 127,200,500.
        /// </summary>
        internal bool ResolveStub(int versionAvailable, double[] generator, int[] parentCaption, int[] handlerEnabled)
        {
            int stride = handlerEnabled.Length;
            bool found = false;
            if (parentCaption == null)
            {
                Array.Copy(handlerEnabled, generator, stride);
            }
            else
            {
                int low = 0;
                // Integer division ignores any trailing ints that don't fill a row; an empty table
                // gives high -1 and skips the loop.
                int high = (parentCaption.Length / stride) - 1;
                while (low <= high)
                {
                    int middle = (low + high) / 2;
                    if (versionAvailable < parentCaption[stride * middle])
                    {
                        high = middle - 1;
                        continue;
                    }
                    if (versionAvailable <= parentCaption[(stride * middle) + 1])
                    {
                        Array.Copy(parentCaption, stride * middle, generator, 0, stride);
                        found = true;
                    }
                    else
                    {
                        low = middle + 1;
                        continue;
                    }
                    break;
                }
                // A miss leaves generator holding the default row, the same as a null table, so
                // callers get a full row either way and rely on the return value.
                if (!found)
                {
                    Array.Copy(handlerEnabled, generator, stride);
                }
            }
            return found;
        }

        internal int ShowDevice
        {
            get => 
                this.versionAvailable;
            set => 
                this.versionAvailable = value;
        }

        internal double ViewView
        {
            get => 
                this.generator;
            set => 
                this.generator = value;
        }

        internal double DisconnectOutline
        {
            get => 
                this.parentCaption;
            set => 
                this.parentCaption = value;
        }

        internal double DeployTeltanex
        {
            get => 
                this.handlerEnabled;
            set => 
                this.handlerEnabled = value;
        }

        internal double SaveMenu
        {
            get => 
                this.urlInitialized;
            set => 
                this.urlInitialized = value;
        }

        internal double CheckTeltanex
        {
            get => 
                this.colorDisposed;
            set => 
                this.colorDisposed = value;
        }

        internal double TogglePartition
        {
            get => 
                this.dataInitialized;
            set => 
                this.dataInitialized = value;
        }

        internal ComponentContext FormatConfig
        {
            get => 
                this.firstAddress;
            set => 
                this.firstAddress = value;
        }

        internal bool InsertControl
        {
            get => 
                this.urlPosition;
            set => 
                this.urlPosition = value;
        }

        internal bool SearchXmlFile
        {
            get => 
                this.nameCollection;
            set => 
                this.nameCollection = value;
        }

        internal FormTree ListServer
        {
            get => 
                this.pathPosition;
            set => 
                this.pathPosition = value;
        }

        internal FormTree RebuildFile
        {
            get => 
                this.urlToken;
            set => 
                this.urlToken = value;
        }

        internal FormTree DeleteDrive
        {
            get => 
                this.childId;
            set => 
                this.childId = value;
        }

        /// <summary>
        /// Final lookup in AddControl, indexed by the remapped key.
        /// </summary>
        internal ushort[] CleanBuilder
        {
            get => 
                this.lastHandler;
            set => 
                this.lastHandler = value;
        }

        internal ushort[] PrintPage
        {
            get => 
                this.nameHandle;
            set => 
                this.nameHandle = value;
        }

        internal int[] ResolveProject
        {
            get => 
                this.fontHeader;
            set => 
                this.fontHeader = value;
        }

        /// <summary>
        /// Searched by HideIcon and by QuoteStore's fallback; its row width follows
        /// ResolveProject's length, so changing that array changes how this one is read.
        /// </summary>
        internal int[] UnregisterConnection
        {
            get => 
                this.fontHandle;
            set => 
                this.fontHandle = value;
        }

        internal int[] ViewMethod
        {
            get => 
                this.currentVariable;
            set => 
                this.currentVariable = value;
        }

        /// <summary>
        /// Searched first by QuoteStore, with rows as wide as ViewMethod.
        /// </summary>
        internal int[] UpdateAspect
        {
            get => 
                this.generatorHeader;
            set => 
                this.generatorHeader = value;
        }
    }
}
