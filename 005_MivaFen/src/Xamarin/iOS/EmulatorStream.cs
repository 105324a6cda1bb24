/*
 * A DriveEditor subclass whose one override derives a number from the length of the inherited
 * buffer and ignores its scaling argument.
 */
namespace MivaFen.Xamarin.iOS
{
    internal class EmulatorStream : DriveEditor
    {
        internal EmulatorStream()
            : base()
        {

        }

        internal EmulatorStream(char charCode, int associationID, byte[] buffer)
            : base(charCode, associationID, buffer)
        {

        }

        /// <summary>
        /// Returns 2 * length - 1: a 3-byte buffer yields 5, an empty one -1 and a null one 0.
        /// </summary>
        internal override double NavigateTemplate(double horizontalScaling)
        {
            double textRenderingModeYScaling = 0;
            if (buffer != null)
            {
                textRenderingModeYScaling = (2 * buffer.Length) - 1;
            }
            return textRenderingModeYScaling;
        }
    }
}
