/*
 * Reads a table header and, for one layout, a list of glyph-pair values scaled by lockHandle, then
 * answers lookups by pair. QuoteTextFile reads three ushort fields, and the high byte of the third
 * decides whether pair records follow. ShowPlugin returns the stored value for a pair. The low
 * bits of the third field are exposed as separate flags.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
    internal class SelectionAttribute : OtfTable
    {
        private ushort lineCache;
        private ushort parentNames;
        private ushort keywordsToken;
        /// <summary>
        /// Keys pack the first ID in the upper 16 bits and the second ID in the lower 16.
        /// </summary>
        private Dictionary<int, short> rootCaption;

        internal SelectionAttribute()
        {
            rootCaption = new Dictionary<int, short>();
        }

        internal ushort CloneDatabase
        {
            get
            {
                return(this.keywordsToken);
            }
        }
        /// <summary>
        /// Each of these flags tests one of the four low bits of keywordsToken; example: 0x0005
        /// sets the first and third.
        /// </summary>
        internal bool ClearAssistant
        {
            get
            {
                return (this.keywordsToken & 1) == 1;
            }
        }
        internal bool UnregisterTemplate
        {
            get
            {
                return (this.keywordsToken & 2) == 2;
            }
        }
        internal bool RegisterSolution
        {
            get
            {
                return (this.keywordsToken & 4) == 4;
            }
        }
        internal bool ProcessTeltanex
        {
            get
            {
                return (this.keywordsToken & 8) == 8;
            }
        }
        /// <summary>
        /// Always false, whatever was read; SplitDrive below does the same.
        /// </summary>
        internal bool Resolve
        {
            get
            {
                return false;
            }
        }
        internal bool SplitDrive
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// High byte of keywordsToken; example: 0x0105 gives 1.
        /// </summary>
        internal byte AddResource
        {
            get
            {
                return (byte)(this.keywordsToken >> 8);
            }
        }
        internal Dictionary<int, short> GenerateStream
        {
            get
            {
                return(this.rootCaption);
            }
            set
            {
                this.rootCaption = value;
            }
        }

        internal short ShowPlugin(int previousFilter, int firstValues)
        {
            // Builds the same key used when reading; example: (3, 7) gives 0x00030007. A missing
            // pair yields 0.
            int x = (previousFilter << 16) | (firstValues & 0xFFFF);
            if (rootCaption.ContainsKey(x))
            {
                return rootCaption[x];
            }

            return 0;
        }

        internal static SelectionAttribute QuoteTextFile(Stream previousFilter, uint firstValues, ushort lockHandle)
        {
            long offset = previousFilter.Position;

            var result = new SelectionAttribute();

            // A positive length marks the table invalid when the stream holds fewer bytes from the
            // table's start.
            if (firstValues > 0)
            {
                result.IsValid = offset + firstValues <= previousFilter.Length;
            }

            result.lineCache = OtfTable.SelectCommand(previousFilter, ref result.isValid);
            result.parentNames = OtfTable.SelectCommand(previousFilter, ref result.isValid);
            result.keywordsToken = OtfTable.SelectCommand(previousFilter, ref result.isValid);

            // Pair records are read only when the high byte is 0; any other value leaves the
            // dictionary empty.
            if (result.AddResource == 0)
            {
                // Caps the record count at what fits in the stored length after a 14-byte header,
                // at 6 bytes per record; example: 50 allows (50 - 14) / 6 = 6 records.
                ushort maxClasses = (ushort)((result.parentNames - 6 - 8) / 6);
                ushort classCount = OtfTable.SelectCommand(previousFilter, ref result.isValid);
                if (classCount > maxClasses)
                {
                    classCount = maxClasses;
                }

                // Skips the 6 bytes that follow the count before the first record.
                long position = previousFilter.Seek(6, SeekOrigin.Current);
                for (int i = 0; i < classCount; i++)
                {
                    ushort firstTag = OtfTable.SelectCommand(previousFilter, ref result.isValid);
                    ushort lastTag = OtfTable.SelectCommand(previousFilter, ref result.isValid);
                    short value = OtfTable.UpdateTextFile(previousFilter, ref result.isValid);
                    // Rescales the value to units per 1000 of lockHandle, adding 0.5 before
                    // truncation; example: 512 with lockHandle 2048 gives 250.
                    value = (short)(value * 1000.0 / lockHandle + 0.5);
                    // A repeated pair keeps its last value.
                    result.GenerateStream[(firstTag << 16) + lastTag] = value;
                }
            }

            return(result);
        }
    }
}
