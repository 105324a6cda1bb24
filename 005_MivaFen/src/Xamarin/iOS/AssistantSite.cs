/*
 * Parses a table whose header holds two leading values, offsets to up to four optional subtables
 * and one more value kept as CopyIcon, then seeks to each non-zero offset relative to the table
 * start and parses it into a VectorSettings, SelectionService or StoreLayout. DisableCondition
 * looks a value up in the first VectorSettings and, for one result, in the second, packing the
 * outcome into a short of flag bits. Check AddAssembly before calling DisableCondition, which uses
 * the first subtable without a null check.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
    internal class AssistantSite : OtfTable
    {
        /// <summary>
        /// Flag values: DisableCondition's low bits are 2, 4 or 8, matching the first three
        /// constants, and containerToken equals 16 | 32 | 64.
        /// </summary>
        internal const int outputAvailable = 2;
        internal const int windowToken = 4;
        internal const int colorMap = 8;
        internal const int generatorMap = 16;
        internal const int dataDisposed = 32;
        internal const int colorInstance = 64;
        internal const int containerToken = 112;

        private ushort nodeInitialized;
        private ushort nextData;
        private VectorSettings parentContainer;
        private SelectionService rootValues;
        private ushort nextNames;
        private VectorSettings windowCollection;
        private StoreLayout filterCache;

        internal AssistantSite() : base()
        {
            this.tag = 1195656518u;
        }

        internal ushort SortServer
        {
            get
            {
                return nodeInitialized;
            }
            set
            {
                this.nodeInitialized = value;
            }
        }

        internal ushort CloseReference
        {
            get
            {
                return this.nextData;
            }
            set
            {
                this.nextData = value;
            }
        }

        internal VectorSettings CheckPackage
        {
            get
            {
                return this.parentContainer;
            }
            set
            {
                this.parentContainer = value;
            }
        }

        internal SelectionService ExtractConnection
        {
            get
            {
                return this.rootValues;
            }
            set
            {
                this.rootValues = value;
            }
        }

        internal ushort CopyIcon
        {
            get
            {
                return this.nextNames;
            }
            set
            {
                this.nextNames = value;
            }
        }

        internal VectorSettings EditCommand
        {
            get
            {
                return this.windowCollection;
            }
            set
            {
                this.windowCollection = value;
            }
        }

        internal StoreLayout SortRegistry
        {
            get
            {
                return this.filterCache;
            }
            set
            {
                this.filterCache = value;
            }
        }

        /// <summary>
        /// True only when the header's first offset was non-zero, so its subtable was parsed;
        /// DisableCondition depends on it.
        /// </summary>
        internal bool AddAssembly
        {
            get
            {
                return this.parentContainer != null;
            }
        }

        /// <summary>
        /// Parses from the stream's current position, so the caller must seek to the table start
        /// first; index, when non-zero, is the length checked against the stream.
        /// </summary>
        internal static AssistantSite CopyTreeNode(Stream filterInitialized, uint index)
        {
            long tableStart = filterInitialized.Position;
            AssistantSite assistantSite = new AssistantSite();
            if (index > 0u)
            {
                assistantSite.IsValid = (tableStart + (long)((ulong)index) <= filterInitialized.Length);
            }

            assistantSite.nodeInitialized = OtfTable.ProcessEditor(filterInitialized, ref assistantSite.isValid);
            assistantSite.nextData = OtfTable.ProcessEditor(filterInitialized, ref assistantSite.isValid);
            ushort glyphClassOffset = OtfTable.ProcessEditor(filterInitialized, ref assistantSite.isValid);
            ushort attachListOffset = OtfTable.ProcessEditor(filterInitialized, ref assistantSite.isValid);
            assistantSite.nextNames = OtfTable.ProcessEditor(filterInitialized, ref assistantSite.isValid);
            ushort markAttachClassOffset = OtfTable.ProcessEditor(filterInitialized, ref assistantSite.isValid);
            // Read only when the second header value is 2 or more; otherwise it stays 0 and no
            // StoreLayout is parsed.
            ushort markGlyphSetsOffset = 0;
            if (assistantSite.nextData >= 2)
            {
                markGlyphSetsOffset = OtfTable.ProcessEditor(filterInitialized, ref assistantSite.isValid);
            }

            // Every header value is read before the first Seek, since the seeks move the stream
            // off the header. Offsets count from tableStart: a table at 1000 with offset 12 is
            // parsed from 1012, and a zero offset leaves the field null.
            if (glyphClassOffset > 0)
            {
                filterInitialized.Seek(tableStart + (long)((ulong)glyphClassOffset), SeekOrigin.Begin);
                assistantSite.parentContainer = VectorSettings.CopyTreeNode(filterInitialized);
            }

            if (attachListOffset > 0)
            {
                filterInitialized.Seek(tableStart + (long)((ulong)attachListOffset), SeekOrigin.Begin);
                assistantSite.ExtractConnection = SelectionService.CopyTreeNode(filterInitialized);
            }

            if (markAttachClassOffset > 0)
            {
                filterInitialized.Seek(tableStart + (long)((ulong)markAttachClassOffset), SeekOrigin.Begin);
                assistantSite.windowCollection = VectorSettings.CopyTreeNode(filterInitialized);
            }

            if (markGlyphSetsOffset > 0)
            {
                filterInitialized.Seek(tableStart + (long)((ulong)markGlyphSetsOffset), SeekOrigin.Begin);
                assistantSite.filterCache = StoreLayout.CopyTreeNode(filterInitialized);
            }

            // The stream is left wherever the last parsed subtable ended.
            return assistantSite;
        }

        /// <summary>
        /// Example: a first lookup of 3 and a second of 5 give 8 | (5 &lt;&lt; 8) = 1288. Results 1
        /// and 2 give 2 and 4, any other gives 0.
        /// </summary>
        internal short DisableCondition(int nodeInitialized)
        {
            int classValue = this.parentContainer.ReplaceActivity(nodeInitialized);
            switch (classValue)
            {
                case 1:
                    return 2;
                case 2:
                    return 4;
                case 3:
                    // Reset so a missing second subtable yields plain 8.
                    classValue = 0;
                    if (this.windowCollection != null)
                    {
                        classValue = this.windowCollection.ReplaceActivity(nodeInitialized);
                    }

                    // Second results of 128 or more set the sign bit in the cast: 200 gives 51208
                    // as int and -14328 as short.
                    return (short)(8 | classValue << 8);
            }

            return 0;
        }
    }
}
