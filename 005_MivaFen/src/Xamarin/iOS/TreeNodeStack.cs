/*
 * Parses a versioned table holding a ushort list and a uint list reached through a stored offset.
 * TestConnection combines the two to pick one uint entry.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
    internal class TreeNodeStack : OtfTable
    {
        private ushort majorVersion;
        private ushort minorVersion;

        private uint[] _langSysTables;

        private ushort[] _langTags;

        internal TreeNodeStack()
        {
            this.tag = 0x4350414C;
        }

        internal uint[] UpdateResource
        {
            get { return this._langSysTables; }
        }



        internal static TreeNodeStack PublishMenuItem(Stream mdsf, uint length)
        {
            // start is the table's base; the uint list is read after seeking to start plus the
            // stored offset.
            long start = mdsf.Position;

            TreeNodeStack jstf = new TreeNodeStack();
            if (length > 0)
            {
                //check if there enough data
                jstf.IsValid = start + length <= mdsf.Length;
            }

            //read header
            jstf.majorVersion = OtfTable.DeleteView(mdsf, ref jstf.isValid);
            jstf.minorVersion = OtfTable.DeleteView(mdsf, ref jstf.isValid);

            // Fields are read in stream order: two counts, the offset, then the ushort list. Both
            // arrays are sized from the counts before any data is read.
            ushort _scriptCount = OtfTable.DeleteView(mdsf, ref jstf.isValid);
            jstf._langTags = new ushort[_scriptCount];
            ushort _jstfLangCount = OtfTable.DeleteView(mdsf, ref jstf.isValid);
            jstf._langSysTables = new uint[_jstfLangCount];

            uint _scriptOffset = OtfTable.ReplaceDeployment(mdsf, ref jstf.isValid);
            OtfTable.ProcessSolution(mdsf, jstf._langTags, ref jstf.isValid);

            // After this seek, the stream is left at the end of the uint list rather than after
            // the header.
            mdsf.Seek((long)(start + _scriptOffset), SeekOrigin.Begin);
            OtfTable.SplitSelection(mdsf, jstf._langSysTables, ref jstf.isValid);


            return jstf;
        }


        internal uint TestConnection(int scriptIndex, int jlangIndex)
        {
            // Each _langTags entry is the index in _langSysTables where a script's entries begin.
            // Script 1 with a stored value of 3 and jlangIndex 2 reads entry 5. Neither index is
            // range-checked, so an out-of-range value throws IndexOutOfRangeException.
            int langIndex = _langTags[scriptIndex] + jlangIndex;
            return _langSysTables[langIndex];
        }
    }
}
