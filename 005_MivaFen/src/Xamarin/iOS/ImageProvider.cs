/*
 * Holds two unsigned 16-bit numbers whose sum is exposed as BuildPage, plus a CommandTable and a
 * third 16-bit value. It also supplies a comparison that orders instances by the first number.
 */
namespace MivaFen.Xamarin.iOS
{
    internal class ImageProvider
    {
        private ushort nodeInitialized;
        private ushort nextData;
        private CommandTable childId;
        private ushort sessionLength;

        /// <summary>
        /// Leaves every field at its default, meaning all three numbers are zero and the
        /// CommandTable is null.
        /// </summary>
        internal ImageProvider()
        {

        }

        internal ImageProvider(ushort nodeInitialized, ushort nextData, CommandTable childId, ushort sessionLength)
        {
            this.nodeInitialized = nodeInitialized;
            this.nextData = nextData;
            this.childId = childId;
            this.sessionLength = sessionLength;
        }
        internal ushort EditAspect
        {
            get { return this.nodeInitialized; }
            set { this.nodeInitialized = value; }
        }

        internal ushort DeleteAddin
        {
            get { return this.nextData; }
            set { this.nextData = value; }
        }

        internal ushort BuildPage
        {
            // The sum is computed as an int and cast back to ushort, so it wraps past 65535. For
            // example, 65000 + 1000 gives 66000, which is stored as 464.
            get { return (ushort)(this.nodeInitialized + this.nextData); }
        }


        internal CommandTable SplitBookmark
        {
            get
            {
                return this.childId;
            }

            set
            {
                this.childId = value;
            }
        }


        internal ushort ReplaceFile
        {
            get
            {
                return this.sessionLength;
            }

            set
            {
                this.sessionLength = value;
            }
        }

        /// <summary>
        /// Returns a negative, zero or positive value as the first instance's EditAspect is smaller
        /// than, equal to or larger than the second's, so it fits Comparison&lt;ImageProvider&gt;.
        /// Both ushorts widen to int before subtracting, so the result stays between -65535 and
        /// 65535 with no overflow; for example, 3 and 10 give -7. Both arguments are dereferenced,
        /// so neither may be null.
        /// </summary>
        internal static int BatchBuildTreeNode(ImageProvider nodeInitialized, ImageProvider nextData)
        {
            return nodeInitialized.EditAspect - nextData.EditAspect;
        }
    }
}
