/*
 * Declares eight ushort constants numbered 1 to 8, and a record type, PackageConverter, whose
 * layout depends on its first field. PackageConverter.CleanQueue reads that kind field, then two
 * signed values, then extra fields whose number depends on the kind. DeleteBookmark turns the two
 * signed values into doubles, for kinds 1 to 3 only.
 */
using System;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// None of these constants is referenced in this file. In particular, the kinds tested in
    /// PackageConverter are plain literals.
    /// </summary>
    class WindowCollection
    {
        internal const ushort currentWindow = 1;
        internal const ushort managerLength = 2;
        internal const ushort currentMessage = 3;
        internal const ushort caption = 4;
        internal const ushort colorSet = 5;
        internal const ushort generatorCount = 6;
        internal const ushort keywords = 7;
        internal const ushort idCollection = 8;
        public WindowCollection()
        {
        }
    }

    class PackageConverter : OtfTable
    {
        private ushort nameDisposed;
        private short pathSet;
        private short nextLine;
        private ushort activePropStore;
        public PackageConverter()
        {
        }

        internal short SplitAddin
        {
            get { return this.pathSet; }
        }

        internal short SplitNetwork
        {
            get { return this.nextLine; }
        }

        internal static PackageConverter CleanQueue(Stream currentWindow)
        {
            PackageConverter newTupleVariationHeader = new PackageConverter();

            // The kind is read first because it decides how many more fields belong to this
            // record.
            newTupleVariationHeader.nameDisposed = SelectSolution(currentWindow, ref newTupleVariationHeader.isValid);
            newTupleVariationHeader.pathSet = ShowEmulator(currentWindow, ref newTupleVariationHeader.isValid);
            newTupleVariationHeader.nextLine = ShowEmulator(currentWindow, ref newTupleVariationHeader.isValid);

            // Kind 2 takes one more ushort and keeps it. Kind 3 takes two more and throws them
            // away, which is still needed to move the stream past them. Any other kind reads no
            // extra fields. So a kind-2 record uses four fields and a kind-3 record uses five.
            if (newTupleVariationHeader.nameDisposed == 2)
            {
                newTupleVariationHeader.activePropStore = SelectSolution(currentWindow, ref newTupleVariationHeader.isValid);
            }

            if (newTupleVariationHeader.nameDisposed == 3)
            {
                ushort unknown1 = SelectSolution(currentWindow, ref newTupleVariationHeader.isValid);
                ushort unknown2 = SelectSolution(currentWindow, ref newTupleVariationHeader.isValid);
            }
            return newTupleVariationHeader;
        }

        /// <summary>
        /// Kinds 1, 2 and 3 all give the same output: pathSet and nextLine widened to double.
        /// CleanQueue accepts any kind value, but any other kind makes this method throw
        /// NotImplementedException.
        /// </summary>
        internal void DeleteBookmark(OtfFont currentWindow, out double managerLength, out double currentMessage)
        {
            switch (nameDisposed)
            {
                case 1:
                    managerLength = this.pathSet;
                    currentMessage = nextLine;
                    break;
                case 2:
                    managerLength = this.pathSet;
                    currentMessage = nextLine;
                    break;
                case 3:
                    managerLength = this.pathSet;
                    currentMessage = nextLine;
                    break;
                default:
                    throw new NotImplementedException();
            }
        }
    }
}
