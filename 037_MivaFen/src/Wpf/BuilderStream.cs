/*
 * Wraps any object, exposed through ShowProcess, as a COS object that has a fixed ToString text
 * and writes nothing when saved.
 */
namespace MivaFen.Wpf
{
    using MivaFen.Core.Cos;

    internal class BuilderStream : PdfCosObject
    {
        private object payload;

        internal BuilderStream()
        {
        }

        internal BuilderStream(object payload) => this.payload = payload;

        internal object ShowProcess
        {
            get => payload;
            set => payload = value;
        }

        /// <summary>Returns string representation of PDF COS object.</summary>
        /// <returns>String representation of PDF COS object.</returns>
        public override string ToString() => MemoryInfo.BatchBuildMethod(609963);

        /// <summary>
        /// Writes nothing, so the payload never reaches the saved output.
        /// </summary>
        internal override void ConnectClient(ComponentTable saveContext, long objectNumber)
        {
        }
    }
}
