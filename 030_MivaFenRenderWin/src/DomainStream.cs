/*
 * Samples an image whose values are held in queryMap with a row stride equal to the image width;
 * the image palette is passed to the base class.
 */
using MivaFen.Content;

namespace MivaFen.Render.Win
{
    internal class DomainStream : ConditionService
    {
        internal DomainStream(PdfVisualImage previousFont, ResourceHelper containerToken, RegistryQueue reasonSet, byte idInitialized)
            : base(previousFont, containerToken, reasonSet, previousFont.Palette, idInitialized)
        {
            session = 1;
        }

        /// <summary>
        /// Coordinates are clamped first, so x = −3 reads column 0 and a y at or past idEnabled
        /// reads row idEnabled − 1.
        /// </summary>
        internal override int EnableEditor(int previousFont, int containerToken)
        {
            if (previousFont < 0)
            {
                previousFont = 0;
            }
            if (previousFont >= outputMap)
            {
                previousFont = outputMap - 1;
            }
            if (containerToken < 0)
            {
                containerToken = 0;
            }
            if (containerToken >= idEnabled)
            {
                containerToken = idEnabled - 1;
            }
            return queryMap[containerToken * timerSet.Width + previousFont];
        }
    }
}
