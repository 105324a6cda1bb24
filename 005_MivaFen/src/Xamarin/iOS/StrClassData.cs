/*
 * Holds flag constants and two data classes. PaneDictionary is a mutable record of small integer
 * fields. ToolboxScope holds parallel arrays of pattern lengths, colours and offsets together with
 * one PaneDictionary per entry, all taken from tags or from a slice of another scope.
 * ToolboxScope.NavigateEditor splits a scope into pieces: each entry with a nonzero offset gets
 * its own single-entry scope, and runs of zero-offset entries are grouped. Every piece shares the
 * parent's ContextList reference.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Xamarin.iOS
{
    class AspectToken
    {
        /// <summary>
        /// The values are single bits except LNBCDR, whose 0x70 equals LNSZDR | LNRLDR | LNARDR.
        /// </summary>
        internal const int LNCMDR = 0x02;
        internal const int LNBGDR = 0x04;
        internal const int LNMNDR = 0x08;

        internal const int LNSZDR = 0x10;

        internal const int LNRLDR = 0x20;


        internal const int LNARDR = 0x40;
        internal const int LNBCDR = 0x70;
    }

    class BuilderStack
    {
        internal const int STRLIN = 0x1;
        internal const int STRWRD = 0x2;
        internal const int STRCHR = 0x4;
        /// <summary>
        /// Union of the three flags, 0x1 | 0x2 | 0x4 = 0x7.
        /// </summary>
        internal const int ALL = STRLIN | STRWRD | STRCHR;
    }

    class PaneDictionary
    {
        private int mPatternOffset;
        private int mPatternLength;
        private int mPatternColor;
        private int mEndChar;

        private int mNoEndChar;

        private Int16 mIsRTL;

        private Byte mEscapeChar;
        public PaneDictionary()
        {
        }

        internal int LoadDialog
        {
            get { return mPatternOffset; }
            set { mPatternOffset = value; }
        }

        internal int FindClient
        {
            get { return mPatternLength; }
            set { mPatternLength = value; }
        }

        internal int OpenAddin
        {
            get { return mPatternColor; }
            set { mPatternColor = value; }
        }

        internal int EnableForm
        {
            get { return mEndChar; }
            set { mEndChar = value; }
        }

        internal int NavigateNode
        {
            get { return mNoEndChar; }
            set { mNoEndChar = value; }
        }

        internal Int16 CheckActivator
        {
            get { return mIsRTL; }
            set { mIsRTL = value; }
        }

        internal Byte ReduceMenu
        {
            get { return mEscapeChar; }
            set { mEscapeChar = value; }
        }

        internal void NavigateEditor()
        {
            // Clears every field except mPatternOffset, so LoadDialog keeps its value across a
            // reset.
            mPatternLength = 0;
            mPatternColor = 0;
            mEndChar = 0;
            mNoEndChar = 0;
            mIsRTL = 0;
            mEscapeChar = 0;
        }


        public override string ToString()
        {
            return String.Format("Bidi Class: {0}, Bracket Type: {1}, Pattern Length {2}, Pattern Color: {3}", mEndChar, mNoEndChar, mPatternLength, mPatternColor);
        }
    }

    class ToolboxScope
    {
        private ContextList mParanLevels;

        private byte[] mPatternOffsets;
        private int[] mPatternLengths;
        private int[] mPatternColors;
        private PaneDictionary[] mShortCodeList;
        private bool mIsStart;
        internal ToolboxScope(SelectionList[] pTags, PaneDictionary[] pBidiTags, int pCount)
        {

            // Starts from the static ContextList.activePath; splitting in NavigateEditor copies
            // this reference into every piece.
            mParanLevels = ContextList.activePath;

            mPatternColors = new int[pCount];
            mPatternLengths = new int[pCount];
            mPatternOffsets = new byte[pCount];

            // Reads the first pCount tags, so pTags and pBidiTags must each hold at least pCount
            // entries or indexing and Array.Copy throw.
            for (int i = 0; i < mPatternColors.Length; i++)
            {
                mPatternLengths[i] = pTags[i].NavigateAction;
                mPatternColors[i] = pTags[i].NavigateEditor;
                mPatternOffsets[i] = pTags[i].ReduceMenu;

            }

            mShortCodeList = new PaneDictionary[pCount];

            Array.Copy(pBidiTags, 0, mShortCodeList, 0, pCount);

        }

        internal ToolboxScope(int[] pMatchingLengths, int[] pMatchingColors, byte[] pMatchingOffsets, PaneDictionary[] pMatches, int pStart, int pCount)
        {

            mParanLevels = ContextList.activePath;


            mPatternLengths = new int[pCount];
            mPatternColors = new int[pCount];
            mPatternOffsets = new byte[pCount];

            // Copies the slice [pStart, pStart + pCount) into new arrays; the PaneDictionary array
            // gets references, so the objects themselves are shared with the source.
            Array.Copy(pMatchingLengths, pStart, mPatternLengths, 0, pCount);
            Array.Copy(pMatchingColors, pStart, mPatternColors, 0, pCount);
            Array.Copy(pMatchingOffsets, pStart, mPatternOffsets, 0, pCount);

            mShortCodeList = new PaneDictionary[pCount];

            Array.Copy(pMatches, pStart, mShortCodeList, 0, pCount);

        }

        internal ContextList BatchBuildAction
        {
            get { return mParanLevels; }

            set { mParanLevels = value; }
        }

        internal byte[] LoadDialog
        {
            get { return mPatternOffsets; }
        }

        internal int[] FindClient
        {
            get { return mPatternLengths; }

        }

        internal int[] OpenAddin
        {
            get { return mPatternColors; }

        }

        internal PaneDictionary[] EnableForm
        {
            get { return mShortCodeList; }
        }

        internal double NavigateNode
        {
            get
            {
                double count = 0;

                for (int i = 0; i < mShortCodeList.Length; i++)
                {
                    // Total of the PaneDictionary pattern lengths (their FindClient values), not
                    // the length of this scope's own mPatternLengths array.
                    count = count + mShortCodeList[i].FindClient;
                }

                return count;
            }
        }

        internal bool CheckActivator
        {

            get
            {
                // True only for a scope of exactly one entry whose offset is nonzero, which is the
                // shape NavigateEditor produces for such entries.
                return mPatternOffsets.Length == 1 && mPatternOffsets[0] > 0;
            }
        }

        internal bool ReduceMenu
        {
            get { return mIsStart; }
            set { mIsStart = value; }
        }

        internal List<ToolboxScope> NavigateEditor()
        {
            List<ToolboxScope> returnSegs = new List<ToolboxScope>();

            int start = 0;
            int count = 0;


            for (int i = 0; i < mPatternLengths.Length; i++)
            {
                // An entry with a nonzero offset first closes any pending run of zero-offset
                // entries and then becomes its own scope. Offsets [0, 0, 3, 0] give pieces [0..1],
                // [2] and [3].
                if (mPatternOffsets[i] != 0)
                {
                    if (count > 0)
                    {
                        ToolboxScope seg = new ToolboxScope(mPatternLengths, mPatternColors, mPatternOffsets, mShortCodeList, start, count);
                        // Grouped pieces inherit mIsStart; the single-entry pieces made below keep
                        // the default false.
                        seg.ReduceMenu = mIsStart;

                        seg.mParanLevels = this.mParanLevels;
                        returnSegs.Add(seg);

                        count = 0;
                    }

                    ToolboxScope other = new ToolboxScope(mPatternLengths, mPatternColors, mPatternOffsets, mShortCodeList, i, 1);

                    other.mParanLevels = this.mParanLevels;
                    returnSegs.Add(other);
                }
                else
                {
                    if (count == 0)
                    {
                        start = i;
                    }

                    count++;

                }
            }


            // Closes the run of zero-offset entries that reaches the end of the arrays; an empty
            // scope returns an empty list.
            if (count > 0)
            {
                ToolboxScope seg = new ToolboxScope(mPatternLengths, mPatternColors, mPatternOffsets, mShortCodeList, start, count);
                seg.ReduceMenu = mIsStart;

                seg.mParanLevels = this.mParanLevels;
                returnSegs.Add(seg);
            }

            return returnSegs;
        }

    }
}
