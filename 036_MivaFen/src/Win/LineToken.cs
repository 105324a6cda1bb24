/*
 * Parses an OpenType GSUB table and applies its substitution lookups to glyph ids. CheckDialog
 * reads the header and follows its three offsets to build the script list, feature list and lookup
 * list. For each feature the caller enables, it gathers that feature's lookup indices into a
 * sorted list. The mapping methods then run a glyph, or a glyph array, through the lookups of one
 * such list in ascending index order, feeding each result into the next lookup. The feature list
 * must exist before indices are gathered, and the lookup list must exist before any glyph is
 * mapped.
 */
using System;
using System.Collections.Generic;
using System.Security;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
    internal class LineToken : OtfTable
    {
        private ushort majorVersion;

        private ushort minorVersion;

        private ushort scriptListOffset;

        private ushort featureListOffset;

        private ushort lookupListOffset;

        private NetworkManager scriptList;

        private AspectScope featureList;

        private EditorConverter lookupList;

        /// <summary>
        /// Lists of lookup indices, one per feature. Each list drives exactly one mapping method
        /// below, and an empty list leaves that method's input unchanged.
        /// </summary>
        private List<int> verticalLookups;

        private List<int> smallCapsUppercaseLookups;

        private List<int> smallCapsLowercaseLookups;

        private List<int> oldStyleFigureLookups;

        private List<int> additionalLookups;

        private List<int> alternateLookups;

        private List<int> ligatureLookups;

        private List<int> additionalSequenceLookups;

        internal LineToken()
        {
            tag = 0x47535542; // GSUB

            verticalLookups = new List<int>();

            smallCapsUppercaseLookups = new List<int>();

            smallCapsLowercaseLookups = new List<int>();

            oldStyleFigureLookups = new List<int>();

            additionalLookups = new List<int>();

            alternateLookups = new List<int>();

            ligatureLookups = new List<int>();

            additionalSequenceLookups = new List<int>();
        }

        internal ushort BuildBitmap
        {
            get { return majorVersion; }
            set { majorVersion = value; }
        }

        internal ushort JoinComponent
        {
            get { return minorVersion; }
            set { minorVersion = value; }
        }

        internal ushort ShowTeltanex
        {
            get { return scriptListOffset; }
            set { scriptListOffset = value; }
        }

        internal ushort SortResource
        {
            get { return featureListOffset; }
            set { featureListOffset = value; }
        }

        internal ushort HideStub
        {
            get { return lookupListOffset; }
            set { lookupListOffset = value; }
        }

        internal NetworkManager DeployDatabase
        {
            get { return scriptList; }
            set { scriptList = value; }
        }

        internal AspectScope JoinConfig
        {
            get { return featureList; }
            set { featureList = value; }
        }

        internal EditorConverter EnableTeltanex
        {
            get { return lookupList; }
            set { lookupList = value; }
        }

        internal static LineToken CheckDialog(System.IO.Stream stream, uint length, PdfTrueTypeFontFeatures features)
        {
            long tableStart = stream.Position;

            LineToken data = new LineToken();

            if (length > 0)
            {
                data.IsValid = ((tableStart + length) <= stream.Length);
            }

            data.majorVersion = OtfTable.DetachMethod(stream, ref data.isValid);

            data.minorVersion = OtfTable.DetachMethod(stream, ref data.isValid);

            // The header is five 16-bit values. The three offsets are measured from tableStart,
            // not from the stream's start, which is why the seeks below add them to it.
            data.scriptListOffset = OtfTable.DetachMethod(stream, ref data.isValid);

            data.featureListOffset = OtfTable.DetachMethod(stream, ref data.isValid);

            data.lookupListOffset = OtfTable.DetachMethod(stream, ref data.isValid);

            long position = stream.Seek(tableStart + data.scriptListOffset, System.IO.SeekOrigin.Begin);

            data.scriptList = NetworkManager.CheckDialog(stream, 0);

            position = stream.Seek(tableStart + data.featureListOffset, System.IO.SeekOrigin.Begin);

            // The feature list is parsed before the feature checks below because UpdateDevice
            // scans featureList and would hit a null reference without it.
            data.featureList = AspectScope.CheckDialog(stream, 0, features);

            // Only enabled features get lookups. A disabled feature keeps an empty list, so its
            // mapping method returns the input unchanged.
            if (features.EnableVerticalGlyphs)
            {
                data.UpdateDevice(data.verticalLookups, EditorLayout.querySet);
            }

            if (features.EnableSmallCapsForUppercase)
            {
                data.UpdateDevice(data.smallCapsUppercaseLookups, EditorLayout.reasonList);
            }

            if (features.EnableSmallCapsForLowercase)
            {
                data.UpdateDevice(data.smallCapsLowercaseLookups, EditorLayout.addressInitialized);
            }

            if (features.EnableOldStyleFigures)
            {
                data.UpdateDevice(data.oldStyleFigureLookups, EditorLayout.lockSet);
            }

            if (features.EnableStandardLigatures)
            {
                data.UpdateDevice(data.ligatureLookups, EditorLayout.lineAvailable);
            }

            position = stream.Seek(tableStart + data.lookupListOffset, System.IO.SeekOrigin.Begin);

            // Parsed after the index lists are filled, with this table as the third argument.
            // ServerHelper passes itself as the fourth argument instead.
            data.lookupList = EditorConverter.CheckDialog(stream, 0, data, null);

            return data;
        }

        /// <summary>
        /// Appends every feature record whose tag equals featureTag, in feature-list order. Records
        /// already in the caller's list are not checked, so calling twice adds them twice.
        /// </summary>
        internal void CopyResource(List<TextFileResolver> features, EditorLayout featureTag)
        {
            for (int i = 0; i < featureList.UncheckForm.Length; i++)
            {
                if (featureList.UncheckForm[i].FreeAspect == featureTag)
                {
                    features.Add(featureList.UncheckForm[i]);
                }
            }
        }

        /// <summary>
        /// Unions the lookup indices of every feature record with this tag, drops repeats through
        /// the HashSet and sorts the result ascending. For example, matching records with indices
        /// {3, 1} and {1, 5} give 1, 3, 5. The sort runs over the whole list after AddRange, so a
        /// second call merges into earlier indices but can repeat them.
        /// </summary>
        internal void UpdateDevice(List<int> lookupIndices, EditorLayout featureTag)
        {
            HashSet<int> hashSet = new HashSet<int>();

            for (int i = 0; i < featureList.UncheckForm.Length; i++)
            {
                if (featureList.UncheckForm[i].FreeAspect == featureTag)
                {
                    for (int j = 0; j < featureList.UncheckForm[i].ProcessEmulator.DeployNode.Length; j++)
                    {
                        bool added = hashSet.Add(featureList.UncheckForm[i].ProcessEmulator.DeployNode[j]);
                    }
                }
            }

            lookupIndices.AddRange(hashSet);

            lookupIndices.Sort();
        }

        /// <summary>
        /// Passes the glyph through each vertical lookup in list order, each output feeding the
        /// next lookup. Indices below zero or at or past the lookup count are skipped: with indices
        /// 2 and 7 and five lookups, only lookup 2 runs. Each applied entry must be a
        /// TextFileStream, because any other type makes the as-cast yield null and the call throw.
        /// </summary>
        internal int EditSelection(int glyph)
        {
            int data = glyph;

            for (int i = 0; i < verticalLookups.Count; i++)
            {
                int groupIndex = verticalLookups[i];

                if (groupIndex >= 0)
                {
                    if (groupIndex < lookupList.IncreaseForm.Length)
                    {
                        data = ((lookupList.IncreaseForm[groupIndex] as TextFileStream).AllocateControl(data));
                    }
                }
            }

            return data;
        }

        /// <summary>
        /// Same chaining as EditSelection, over the uppercase small-caps lookups.
        /// </summary>
        internal int CopySolution(int glyph)
        {
            int data = glyph;

            for (int i = 0; i < smallCapsUppercaseLookups.Count; i++)
            {
                int groupIndex = smallCapsUppercaseLookups[i];

                if (groupIndex >= 0)
                {
                    if (groupIndex < lookupList.IncreaseForm.Length)
                    {
                        data = ((lookupList.IncreaseForm[groupIndex] as TextFileStream).AllocateControl(data));
                    }
                }
            }

            return data;
        }

        /// <summary>
        /// Same chaining over the lowercase small-caps lookups.
        /// </summary>
        internal int ChangeControl(int glyph)
        {
            int data = glyph;

            for (int i = 0; i < smallCapsLowercaseLookups.Count; i++)
            {
                int groupIndex = smallCapsLowercaseLookups[i];

                if (groupIndex >= 0)
                {
                    if (groupIndex < lookupList.IncreaseForm.Length)
                    {
                        data = ((lookupList.IncreaseForm[groupIndex] as TextFileStream).AllocateControl(data));
                    }
                }
            }

            return data;
        }

        /// <summary>
        /// Same chaining over the old-style figure lookups.
        /// </summary>
        internal int ClearOptions(int glyph)
        {
            int data = glyph;

            for (int i = 0; i < oldStyleFigureLookups.Count; i++)
            {
                int groupIndex = oldStyleFigureLookups[i];

                if (groupIndex >= 0)
                {
                    if (groupIndex < lookupList.IncreaseForm.Length)
                    {
                        data = ((lookupList.IncreaseForm[groupIndex] as TextFileStream).AllocateControl(data));
                    }
                }
            }

            return data;
        }

        /// <summary>
        /// Same chaining over additionalLookups.
        /// </summary>
        internal int OrderFile(int glyph)
        {
            int data = glyph;

            for (int i = 0; i < additionalLookups.Count; i++)
            {
                int groupIndex = additionalLookups[i];

                if (groupIndex >= 0)
                {
                    if (groupIndex < lookupList.IncreaseForm.Length)
                    {
                        data = ((lookupList.IncreaseForm[groupIndex] as TextFileStream).AllocateControl(data));
                    }
                }
            }

            return data;
        }

        /// <summary>
        /// Same chaining over alternateLookups.
        /// </summary>
        internal int AttachAssembly(int glyph)
        {
            int data = glyph;

            for (int i = 0; i < alternateLookups.Count; i++)
            {
                int groupIndex = alternateLookups[i];

                if (groupIndex >= 0)
                {
                    if (groupIndex < lookupList.IncreaseForm.Length)
                    {
                        data = ((lookupList.IncreaseForm[groupIndex] as TextFileStream).AllocateControl(data));
                    }
                }
            }

            return data;
        }

        /// <summary>
        /// Array form of the chaining: each ligature lookup's AttachConnection receives the array
        /// the previous lookup returned. The caller must use the return value, which is whatever
        /// array the last AttachConnection returned. With no usable lookup, glyphs itself comes
        /// back.
        /// </summary>
        internal ushort[] SelectMethod(ushort[] glyphs)
        {
            ushort[] data = glyphs;

            for (int i = 0; i < ligatureLookups.Count; i++)
            {
                int groupIndex = ligatureLookups[i];

                if (groupIndex >= 0)
                {
                    if (groupIndex < lookupList.IncreaseForm.Length)
                    {
                        data = ((lookupList.IncreaseForm[groupIndex] as TextFileStream).AttachConnection(data));
                    }
                }
            }

            return data;
        }

        /// <summary>
        /// Same array chaining over additionalSequenceLookups.
        /// </summary>
        internal ushort[] ExtractXmlFile(ushort[] glyphs)
        {
            ushort[] data = glyphs;

            for (int i = 0; i < additionalSequenceLookups.Count; i++)
            {
                int groupIndex = additionalSequenceLookups[i];

                if (groupIndex >= 0)
                {
                    if (groupIndex < lookupList.IncreaseForm.Length)
                    {
                        data = ((lookupList.IncreaseForm[groupIndex] as TextFileStream).AttachConnection(data));
                    }
                }
            }

            return data;
        }
    }
}
