/*
 * Reads a glyph substitution table and applies selected lookups to glyphs. OrderDirectory parses
 * the header offsets and then, in order, the script list and the feature list. For each feature
 * enabled in the PdfTrueTypeFontFeatures argument, it collects the lookup indexes of matching
 * feature records. Only after that does it read the lookup list, passing itself along. The
 * per-feature methods then chain single-glyph or glyph-array substitutions through those lookups
 * in ascending index order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
    internal class DeploymentOptions : OtfTable
    {
        private ushort majorVersion;
        private ushort minorVersion;
        private ushort scriptListOffset;
        private ushort featureListOffset;
        private ushort lookupListOffset;
        private MenuType scriptList;
        private Editor featureList;
        private MenuItemStream lookupList;


        /// <summary>
        /// Each list holds sorted, de-duplicated lookup indexes for one feature. The single-glyph
        /// and array methods below walk these lists.
        /// </summary>
        private List<int> verticalLookups;
        private List<int> upperSmallCapsLookups;
        private List<int> lowerSmallCapsLookups;
        private List<int> oldStyleFigureLookups;
        private List<int> extraLookups;
        private List<int> auxiliaryLookups;
        private List<int> ligatureLookups;
        private List<int> auxiliaryLigatureLookups;

        internal DeploymentOptions()
        {
            tag = (int)TableTag.Gsub;

            verticalLookups = new List<int>();
            upperSmallCapsLookups = new List<int>();
            lowerSmallCapsLookups = new List<int>();
            oldStyleFigureLookups = new List<int>();
            extraLookups = new List<int>();
            auxiliaryLookups = new List<int>();
            ligatureLookups = new List<int>();
            auxiliaryLigatureLookups = new List<int>();
        }

        internal ushort RemoveNode { get => majorVersion; set => majorVersion = value; }
        internal ushort CloneOutline { get => minorVersion; set => minorVersion = value; }
        internal ushort CopyStore { get => scriptListOffset; set => scriptListOffset = value; }
        internal ushort ReduceDockingPane { get => featureListOffset; set => featureListOffset = value; }
        internal ushort ExitStream { get => lookupListOffset; set => lookupListOffset = value; }
        internal MenuType OrderDeployment { get => scriptList; set => scriptList = value; }
        internal Editor ExtractDatabase { get => featureList; set => featureList = value; }
        internal MenuItemStream DeleteTextFile { get => lookupList; set => lookupList = value; }

        internal static DeploymentOptions OrderDirectory(Stream stream, uint length, PdfTrueTypeFontFeatures features)
        {
            long start = stream.Position;

            DeploymentOptions table = new DeploymentOptions();

            if (length > 0)
            {
                // Validity is only judged when a length is given: the table must end within the
                // stream. The same flag is passed by reference to every read below.
                table.IsValid = (start + length <= stream.Length);
            }

            table.majorVersion = QuoteFile(stream, ref table.isValid);
            table.minorVersion = QuoteFile(stream, ref table.isValid);
            table.scriptListOffset = QuoteFile(stream, ref table.isValid);
            table.featureListOffset = QuoteFile(stream, ref table.isValid);
            table.lookupListOffset = QuoteFile(stream, ref table.isValid);

            // All three offsets are relative to the table start, so each seek is absolute from
            // start rather than from the current position.
            stream.Seek(start + table.scriptListOffset, SeekOrigin.Begin);

            table.scriptList = MenuType.OrderDirectory(stream, 0);

            stream.Seek(start + table.featureListOffset, SeekOrigin.Begin);

            // The feature list must be read before any RemoveDockingPane call, since those calls
            // scan its records.
            table.featureList = Editor.OrderDirectory(stream, 0, features);

            // Each enabled feature fills one index list from the feature records carrying the
            // paired DomainConverter tag. Disabled features leave their list empty, so the
            // matching apply method returns its input unchanged.
            if (features.EnableVerticalGlyphs)
            {
                table.RemoveDockingPane(table.verticalLookups, DomainConverter.optionsInitialized);
            }

            if (features.EnableSmallCapsForUppercase)
            {
                table.RemoveDockingPane(table.upperSmallCapsLookups, DomainConverter.uriAvailable);
            }

            if (features.EnableSmallCapsForLowercase)
            {
                table.RemoveDockingPane(table.lowerSmallCapsLookups, DomainConverter.nodeSet);
            }

            if (features.EnableOldStyleFigures)
            {
                table.RemoveDockingPane(table.oldStyleFigureLookups, DomainConverter.nextData);
            }

            if (features.EnableStandardLigatures)
            {
                table.RemoveDockingPane(table.ligatureLookups, DomainConverter.fontHeader);
            }

            // The lookup list is read last and receives this table as its third argument. By this
            // point the index lists are already filled.
            stream.Seek(start + table.lookupListOffset, SeekOrigin.Begin);

            table.lookupList = MenuItemStream.OrderDirectory(stream, 0, table, null);

            return table;
        }

        /// <summary>
        /// Appends every feature record whose tag matches, in feature-list order. It keeps
        /// duplicates and does not clear the records already in the list.
        /// </summary>
        internal void FreeIcon(List<AspectAttribute> records, DomainConverter featureTag)
        {
            for (int i = 0; i < featureList.PublishAddin.Length; i++)
            {
                if (featureList.PublishAddin[i].CheckWindow == featureTag)
                {
                    records.Add(featureList.PublishAddin[i]);
                }
            }
        }

        /// <summary>
        /// Gathers lookup indexes from all feature records with the given tag. The HashSet drops an
        /// index shared by several records, and the final sort makes the lookups apply in ascending
        /// index order. Indexes are appended, so an existing list is extended rather than replaced.
        /// </summary>
        internal void RemoveDockingPane(List<int> lookupIndexes, DomainConverter featureTag)
        {
            HashSet<int> indexes = new HashSet<int>();

            for (int i = 0; i < featureList.PublishAddin.Length; i++)
            {
                if (featureList.PublishAddin[i].CheckWindow == featureTag)
                {
                    for (int j = 0; j < featureList.PublishAddin[i].HideOptions.DeleteView.Length; j++)
                    {
                        indexes.Add(featureList.PublishAddin[i].HideOptions.DeleteView[j]);
                    }
                }
            }

            lookupIndexes.AddRange(indexes);
            lookupIndexes.Sort();
        }

        /// <summary>
        /// Feeds the glyph through each vertical lookup in turn, so each output is the next input.
        /// Indexes outside the lookup list are skipped, and with no lookups the glyph comes back
        /// unchanged.
        /// </summary>
        internal int CloseDevice(int glyph)
        {
            int result = glyph;
            foreach (var index in verticalLookups)
            {
                if (index >= 0 && index < lookupList.DisableContext.Length)
                {
                    result = (lookupList.DisableContext[index] as PartitionTable).AddMenu(result);
                }
            }

            return result;
        }

        /// <summary>
        /// Same chaining as CloseDevice, driven by the uppercase small-caps index list.
        /// </summary>
        internal int PrintPartition(int glyph)
        {
            int result = glyph;
            foreach (var index in upperSmallCapsLookups)
            {
                if (index >= 0 && index < lookupList.DisableContext.Length)
                {
                    result = (lookupList.DisableContext[index] as PartitionTable).AddMenu(result);
                }
            }

            return result;
        }

        /// <summary>
        /// Same chaining as CloseDevice, driven by the lowercase small-caps index list.
        /// </summary>
        internal int SelectEmulator(int glyph)
        {
            int result = glyph;
            foreach (var index in lowerSmallCapsLookups)
            {
                if (index >= 0 && index < lookupList.DisableContext.Length)
                {
                    result = (lookupList.DisableContext[index] as PartitionTable).AddMenu(result);
                }
            }

            return result;
        }

        /// <summary>
        /// Same chaining as CloseDevice, driven by the old-style figure index list.
        /// </summary>
        internal int CloneForm(int glyph)
        {
            int result = glyph;
            foreach (var index in oldStyleFigureLookups)
            {
                if (index >= 0 && index < lookupList.DisableContext.Length)
                {
                    result = (lookupList.DisableContext[index] as PartitionTable).AddMenu(result);
                }
            }

            return result;
        }

        internal int SortVector(int glyph)
        {
            int result = glyph;

            foreach (var index in extraLookups)
            {
                if (index >= 0 && index < lookupList.DisableContext.Length)
                {
                    result = (lookupList.DisableContext[index] as PartitionTable).AddMenu(result);
                }
            }

            return result;
        }

        internal int NavigateDevice(int glyph)
        {
            int result = glyph;

            foreach (var index in auxiliaryLookups)
            {
                if (index >= 0 && index < lookupList.DisableContext.Length)
                {
                    result = (lookupList.DisableContext[index] as PartitionTable).AddMenu(result);
                }
            }

            return result;
        }

        /// <summary>
        /// Passes the whole glyph array through each ligature lookup in sorted order, so each
        /// lookup sees the previous lookup's output. Out-of-range indexes are skipped, and with no
        /// lookups the input array itself is returned.
        /// </summary>
        internal ushort[] NavigateServer(ushort[] glyphs)
        {
            ushort[] result = glyphs;

            foreach (var index in ligatureLookups)
            {
                if (index >= 0 && index < lookupList.DisableContext.Length)
                {
                    result = (lookupList.DisableContext[index] as PartitionTable).Clean(result);
                }
            }

            return result;
        }

        /// <summary>
        /// Same array chaining as NavigateServer, over auxiliaryLigatureLookups.
        /// </summary>
        internal ushort[] CloneLine(ushort[] glyphs)
        {
            ushort[] result = glyphs;

            foreach (var index in auxiliaryLigatureLookups)
            {
                if (index >= 0 && index < lookupList.DisableContext.Length)
                {
                    result = (lookupList.DisableContext[index] as PartitionTable).Clean(result);
                }
            }

            return result;
        }
    }

}
