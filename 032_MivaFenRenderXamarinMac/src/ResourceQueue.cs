/*
 * Holds two long values and a long array behind plain properties, with no checks. The array setter
 * keeps the caller's array reference, so later changes to that array show through ChangePane.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal class ResourceQueue
    {
        private long firstValue;
        private long secondValue;
        private long[] values;

        public ResourceQueue() { }

        internal long CloseTemplate
        {
            get
            {
                return firstValue;
            }
            set
            {
                firstValue = value;
            }
        }

        internal long ChangeStub
        {
            get
            {
                return secondValue;
            }
            set
            {
                secondValue = value;
            }
        }

        internal long[] ChangePane
        {
            get
            {
                return values;
            }
            set
            {
                values = value;
            }
        }
    }
}
