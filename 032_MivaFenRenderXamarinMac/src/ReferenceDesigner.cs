/*
 * Holds two long values and a long array as a plain mutable record. Every property only reads or
 * writes its backing field.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal class ReferenceDesigner
    {
        private long nodePosition;
        private long childLog;
        private long[] childMessage;

        internal long UpdateDomain
        {
            get
            {
                return this.nodePosition;
            }
            set
            {
                this.nodePosition = value;
            }
        }

        internal long ProcessControl
        {
            get
            {
                return this.childLog;
            }
            set
            {
                this.childLog = value;
            }
        }

        /// <summary>
        /// Null until set. The getter and setter pass the same array reference with no copy or
        /// length check, so changes made through one holder are seen by all.
        /// </summary>
        internal long[] UpdateSymbol
        {
            get
            {
                return this.childMessage;
            }
            set
            {
                this.childMessage = value;
            }
        }
    }

}
