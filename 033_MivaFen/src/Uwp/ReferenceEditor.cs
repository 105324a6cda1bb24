/*
 * Holds a header read by FindStub, plus base members for derived types. FindStub fills the fields
 * in stream order: a ushort, the StubDictionary flags, a count, that many ushorts, and then a
 * trailing ushort only when userDataToken is set in the flags. UnregisterActivator folds that
 * trailing value into the high bits of the flags.
 */
using MivaFen.Graphics.Fonts.Otf;
using System;
using System.IO;

namespace MivaFen.Uwp
{
    internal class ReferenceEditor : OtfTable
    {
        protected ushort colorCollection;
        protected StubDictionary nameSet;
        protected ushort nextGenerator;
        protected ushort[] propStorePosition;
        protected ushort windowID;

        internal ReferenceEditor() { }

        internal ushort SaveLine
        {
            get { return this.colorCollection; }
            set { this.colorCollection = value; }
        }

        internal StubDictionary ShowNode
        {
            get { return this.nameSet; }
            set { this.nameSet = value; }
        }

        internal ushort PrintMenuItem
        {
            get { return this.nextGenerator; }
            set { this.nextGenerator = value; }
        }

        internal ushort[] RemoveImage
        {
            get { return this.propStorePosition; }
            set { this.propStorePosition = value; }
        }

        internal ushort ViewForm
        {
            get { return this.windowID; }
            set { this.windowID = value; }
        }

        /// <summary>
        /// Returns the flags as an int. When userDataToken is set, windowID goes into the upper 16
        /// bits, so flags value v with windowID 3 gives 3 &lt;&lt; 16 | v, which is 196608 + v.
        /// </summary>
        internal int UnregisterActivator()
        {
            int numberofSignatures = (int)this.nameSet;

            if ((this.nameSet & StubDictionary.userDataToken) == StubDictionary.userDataToken)
            {
                numberofSignatures = (this.windowID << 16 | numberofSignatures);
            }

            return numberofSignatures;
        }

        /// <summary>
        /// These base versions throw NotSupportedException, so any derived type that is asked for
        /// these results must override them.
        /// </summary>
        internal virtual bool SplitFile()
        {
            throw new NotSupportedException();
        }

        internal virtual bool SelectFunction(int activeCategory)
        {
            throw new NotSupportedException();
        }

        internal static void FindStub(ReferenceEditor activeCategory, Stream nextLine)
        {
            activeCategory.colorCollection = OtfTable.SortTemplate(nextLine, ref activeCategory.isValid);
            activeCategory.nameSet = (StubDictionary)OtfTable.SortTemplate(nextLine, ref activeCategory.isValid);
            activeCategory.nextGenerator = OtfTable.SortTemplate(nextLine, ref activeCategory.isValid);
            // The array length comes from the count just read, so a count of zero gives an empty
            // array.
            activeCategory.propStorePosition = new ushort[activeCategory.nextGenerator];
            OtfTable.RebuildImage(nextLine, activeCategory.propStorePosition, ref activeCategory.isValid);

            if ((activeCategory.ShowNode & StubDictionary.userDataToken) == StubDictionary.userDataToken)
            {
                activeCategory.windowID = OtfTable.SortTemplate(nextLine, ref activeCategory.isValid);
            }
        }
    }
}
