/*
 * Parses a GSUB table from a stream and applies its substitution lookups to glyphs. FreeBookmark
 * reads the header. It then seeks to the script, feature and lookup lists using offsets measured
 * from the table start. For each feature switched on in the passed features object, it collects
 * the lookup indexes of the matching feature records into a sorted list. The per-feature methods
 * then run those lookups in ascending index order, feeding each lookup's output into the next, on
 * either a single glyph id or a glyph array.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
    internal class ActivatorScope : OtfTable
    {
        private ushort majorVersion;
        private ushort minorVersion;
        /// <summary>
        /// Offsets to the script, feature and lookup lists, counted from the byte where the table
        /// starts rather than from the start of the stream.
        /// </summary>
        private ushort scriptListOffset;
        private ushort featureListOffset;
        private ushort lookupListOffset;
        private ProjectSite scriptList;
        private ConfigTable featureList;
        private ControlFactory lookupList;
        /// <summary>
        /// Lookup indexes per feature, kept in ascending order by CopyServer; the apply methods
        /// walk them in that order, so a lower-numbered lookup runs before a higher one.
        /// </summary>
        private List<int> verticalLookups;
        private List<int> upperSmallCapsLookups;
        private List<int> lowerSmallCapsLookups;
        private List<int> oldStyleFigureLookups;
        private List<int> firstExtraLookups;
        private List<int> secondExtraLookups;
        private List<int> ligatureLookups;
        private List<int> extraLigatureLookups;

        /// <summary>
        /// All lists are created here, so an apply method whose feature was not enabled loops zero
        /// times and returns its input unchanged.
        /// </summary>
        internal ActivatorScope() : base()
        {
            // 'GSUB'
            this.tag = 0x47535542;
            this.verticalLookups = new List<int>();
            this.upperSmallCapsLookups = new List<int>();
            this.lowerSmallCapsLookups = new List<int>();
            this.oldStyleFigureLookups = new List<int>();
            this.firstExtraLookups = new List<int>();
            this.secondExtraLookups = new List<int>();
            this.ligatureLookups = new List<int>();
            this.extraLigatureLookups = new List<int>();
        }

        internal ushort ViewSolution
        {
            get { return this.majorVersion; }
            set { this.majorVersion = value; }
        }

        internal ushort EditStub
        {
            get { return this.minorVersion; }
            set { this.minorVersion = value; }
        }

        internal ushort DeleteDevice
        {
            get { return this.scriptListOffset; }
            set { this.scriptListOffset = value; }
        }

        internal ushort SelectResource
        {
            get { return this.featureListOffset; }
            set { this.featureListOffset = value; }
        }

        internal ushort QuoteMethod
        {
            get { return this.lookupListOffset; }
            set { this.lookupListOffset = value; }
        }

        internal ProjectSite ToggleTemplate
        {
            get { return this.scriptList; }
            set { this.scriptList = value; }
        }

        internal ConfigTable DeleteImage
        {
            get { return this.featureList; }
            set { this.featureList = value; }
        }

        internal ControlFactory TestProject
        {
            get { return this.lookupList; }
            set { this.lookupList = value; }
        }

        /// <summary>
        /// Reads the table from the stream's current position. A nonzero length is used only for
        /// the bounds check, and features decides which lookup lists get filled.
        /// </summary>
        internal static ActivatorScope FreeBookmark(Stream stream, uint length, PdfTrueTypeFontFeatures features)
        {
            long start;
            ActivatorScope instance;

            start = stream.Position;
            instance = new ActivatorScope();
            // With length 0 no bounds check is done; otherwise the table is marked invalid when
            // start + length runs past the stream end, e.g. start 100, length 50 and stream length
            // 140 give false.
            if (length > 0)
                instance.IsValid = start + length <= stream.Length;
            // Header fields are read in file order, each read passing isValid by reference so
            // every read works on the same flag.
            instance.majorVersion = OtfTable.CloseDomain(stream, ref instance.isValid);
            instance.minorVersion = OtfTable.CloseDomain(stream, ref instance.isValid);
            instance.scriptListOffset = OtfTable.CloseDomain(stream, ref instance.isValid);
            instance.featureListOffset = OtfTable.CloseDomain(stream, ref instance.isValid);
            instance.lookupListOffset = OtfTable.CloseDomain(stream, ref instance.isValid);
            // Each list is found by seeking to start plus its offset, so these seeks do not depend
            // on where the previous read stopped.
            stream.Seek(start + instance.scriptListOffset, SeekOrigin.Begin);
            instance.scriptList = ProjectSite.FreeBookmark(stream, 0);
            stream.Seek(start + instance.featureListOffset, SeekOrigin.Begin);
            instance.featureList = ConfigTable.FreeBookmark(stream, 0, features);
            // CopyServer reads featureList, so these calls must stay after the feature list is
            // parsed; they also run before the lookup list is read, and that read is handed this
            // instance.
            if (features.EnableVerticalGlyphs)
                instance.CopyServer(instance.verticalLookups, BookmarkInvoker.parentHandler);
            if (features.EnableSmallCapsForUppercase)
                instance.CopyServer(instance.upperSmallCapsLookups, BookmarkInvoker.outputInstance);
            if (features.EnableSmallCapsForLowercase)
                instance.CopyServer(instance.lowerSmallCapsLookups, BookmarkInvoker.filterInitialized);
            if (features.EnableOldStyleFigures)
                instance.CopyServer(instance.oldStyleFigureLookups, BookmarkInvoker.nextSession);
            if (features.EnableStandardLigatures)
                instance.CopyServer(instance.ligatureLookups, BookmarkInvoker.generatorEnabled);
            stream.Seek(start + instance.lookupListOffset, SeekOrigin.Begin);
            instance.lookupList = ControlFactory.FreeBookmark(stream, 0, instance, null);
            return instance;
        }

        /// <summary>
        /// Appends, in table order, every feature record whose tag equals feature; records is not
        /// cleared first, so repeated calls accumulate.
        /// </summary>
        internal void QuoteFunction(List<StoreContext> records, BookmarkInvoker feature)
        {
            int i;

            i = 0;
            while (i < this.featureList.CleanWindow.Length)
            {
                if (this.featureList.CleanWindow[i].RemoveStore == feature)
                    records.Add(this.featureList.CleanWindow[i]);
                i++;
            }
        }

        /// <summary>
        /// Gathers the lookup indexes of every feature record matching feature, with the set
        /// dropping duplicates. For example, two matching records listing [3, 1] and [1, 5] give
        /// the set {3, 1, 5} and then the sorted list [1, 3, 5].
        /// </summary>
        internal void CopyServer(List<int> lookups, BookmarkInvoker feature)
        {
            HashSet<int> indexes;
            int i;
            int j;

            indexes = new HashSet<int>();
            i = 0;
            while (i < this.featureList.CleanWindow.Length)
            {
                if (this.featureList.CleanWindow[i].RemoveStore == feature)
                {
                    j = 0;
                    while (j < this.featureList.CleanWindow[i].UncheckEditor.SelectBookmark.Length)
                    {
                        indexes.Add(this.featureList.CleanWindow[i].UncheckEditor.SelectBookmark[j]);
                        j++;
                    }
                }
                i++;
            }
            // AddRange keeps whatever lookups already held, and Sort then orders the old and new
            // entries together.
            lookups.AddRange(indexes);
            lookups.Sort();
        }

        /// <summary>
        /// Runs the vertical-glyph lookups on one glyph id, passing each result on as the next
        /// input; with lookups [2, 7], glyph g becomes lookup 7 applied to the output of lookup 2
        /// applied to g.
        /// </summary>
        internal int ToggleComponent(int glyph)
        {
            int result;
            int index;

            result = glyph;
            for (int i = 0; i < this.verticalLookups.Count; i++)
            {
                index = this.verticalLookups[i];
                // An index outside the lookup list is skipped, so that step leaves the glyph as it
                // was.
                if (index >= 0)
                {
                    if (index < this.lookupList.ListWindow.Length)
                    {
                        result = (this.lookupList.ListWindow[index] as ImageInfo).OpenStream(result);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Same chaining over the uppercase small-caps lookups, with both bounds tested in one
        /// condition.
        /// </summary>
        internal int CleanView(int glyph)
        {
            int result;
            int index;

            result = glyph;
            for (int i = 0; i < this.upperSmallCapsLookups.Count; i++)
            {
                index = this.upperSmallCapsLookups[i];
                if (index >= 0 && index < this.lookupList.ListWindow.Length)
                {
                    result = (this.lookupList.ListWindow[index] as ImageInfo).OpenStream(result);
                }
            }
            return result;
        }

        /// <summary>
        /// Same chaining over the lowercase small-caps lookups.
        /// </summary>
        internal int ResolveTeltanex(int glyph)
        {
            int result;
            int index;

            result = glyph;
            for (int i = 0; i < this.lowerSmallCapsLookups.Count; i++)
            {
                index = this.lowerSmallCapsLookups[i];
                if (index >= 0)
                {
                    if (index < this.lookupList.ListWindow.Length)
                    {
                        result = (this.lookupList.ListWindow[index] as ImageInfo).OpenStream(result);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Same chaining over the old-style figure lookups.
        /// </summary>
        internal int ToggleDisk(int glyph)
        {
            int result;
            int index;

            result = glyph;
            for (int i = 0; i < this.oldStyleFigureLookups.Count; i++)
            {
                index = this.oldStyleFigureLookups[i];
                if (index >= 0)
                {
                    if (index < this.lookupList.ListWindow.Length)
                    {
                        result = (this.lookupList.ListWindow[index] as ImageInfo).OpenStream(result);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Same chaining over firstExtraLookups.
        /// </summary>
        internal int ExtractFile(int glyph)
        {
            int result;
            int index;

            result = glyph;
            for (int i = 0; i < this.firstExtraLookups.Count; i++)
            {
                index = this.firstExtraLookups[i];
                if (index >= 0)
                {
                    if (index < this.lookupList.ListWindow.Length)
                    {
                        result = (this.lookupList.ListWindow[index] as ImageInfo).OpenStream(result);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Same chaining over secondExtraLookups.
        /// </summary>
        internal int ResolvePane(int glyph)
        {
            int result;
            int index;

            result = glyph;
            for (int i = 0; i < this.secondExtraLookups.Count; i++)
            {
                index = this.secondExtraLookups[i];
                if (index >= 0)
                {
                    if (index < this.lookupList.ListWindow.Length)
                    {
                        result = (this.lookupList.ListWindow[index] as ImageInfo).OpenStream(result);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Applies the standard ligature lookups to a whole glyph sequence, each lookup receiving
        /// the array the previous one returned; with no lookups the passed array itself is
        /// returned.
        /// </summary>
        internal ushort[] PublishProject(ushort[] glyphs)
        {
            ushort[] result;
            int index;

            result = glyphs;
            for (int i = 0; i < this.ligatureLookups.Count; i++)
            {
                index = this.ligatureLookups[i];
                if (index >= 0)
                {
                    if (index < this.lookupList.ListWindow.Length)
                    {
                        result = (this.lookupList.ListWindow[index] as ImageInfo).AllocateDomain(result);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Same array chaining over extraLigatureLookups.
        /// </summary>
        internal ushort[] EnableEditor(ushort[] glyphs)
        {
            ushort[] result;
            int index;

            result = glyphs;
            for (int i = 0; i < this.extraLigatureLookups.Count; i++)
            {
                index = this.extraLigatureLookups[i];
                if (index >= 0)
                {
                    if (index < this.lookupList.ListWindow.Length)
                    {
                        result = (this.lookupList.ListWindow[index] as ImageInfo).AllocateDomain(result);
                    }
                }
            }
            return result;
        }
    }
}
