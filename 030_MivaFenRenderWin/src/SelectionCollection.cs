/*
 * Carries two long values and a long array as a plain property bag. Each property reads and writes
 * its own field with no checks, so the array is shared by reference with whoever assigned it.
 */
namespace MivaFen.Render.Win
{
    internal class SelectionCollection
    {
        private long navigateView;
        private long joinImage;
        private long[] formatStream;

        public SelectionCollection()
        {
        }

        internal long NavigateView
        {
            get
            {
                return navigateView;
            }

            set
            {
                navigateView = value;
            }
        }

        internal long JoinImage
        {
            get
            {
                return joinImage;
            }

            set
            {
                joinImage = value;
            }
        }

        internal long[] FormatStream
        {
            get
            {
                return formatStream;
            }

            set
            {
                formatStream = value;
            }
        }
    }
}
