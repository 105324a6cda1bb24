/*
 * A COS object that carries an arbitrary payload through CheckOutline. ToString returns a fixed
 * resolved string.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Android
{
    internal class ConnectionConverter : PdfCosObject
    {
        private object content;

        internal ConnectionConverter()
        {
        }

        internal ConnectionConverter(object filters)
        {
            content = filters;
        }

        internal object CheckOutline
        {
            get
            {
                return content;
            }

            set
            {
                content = value;
            }
        }

        public override string ToString()
        {
            return FunctionResolver.OpenNode(621985);
        }

        /// <summary>
        /// Writes nothing, so serializing this object adds no bytes to the output stream.
        /// </summary>
        internal override void ResolveOutline(CommandConverter table, long objMin)
        {
        }
    }
}
