/*
 * Overrides ExtractIcon so the result ignores factor and the byte values, depending only on the
 * array length.
 */
namespace MivaFen.Wpf
{
    internal class MenuLayout : ConfigTable
    {
        internal MenuLayout()
        {
        }

        internal MenuLayout(char charCode, int index, byte[] data)
            : base(charCode, index, data)
        {
        }

        internal override double ExtractIcon(double factor)
        {
            double result = 0;

            if (this.currentMessage != null)
            {
                // Example: 3 bytes give 5; an empty array gives -1.
                result = 2 * this.currentMessage.Length - 1;
            }

            return result;
        }
    }
}
