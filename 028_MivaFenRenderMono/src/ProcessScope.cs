/*
 * Fills width consecutive bytes of array, starting at index value, with one color byte.
 */
namespace MivaFen.Render.Mono
{
    internal class ProcessScope
    {
        #region Constructors

        public ProcessScope()
        {
        }

        #endregion

        #region Methods

        internal static void DisableToolbox(byte[] array, int value, byte color, int width)
        {
            for (int i = 0; i < width; i++)
            {
                array[value + i] = color;
            }
        }

        #endregion

    }
}
