/*
 * Holds two numeric helpers: a rounded product scaled down by 255, and a linear remap from one
 * range to another.
 */
namespace MivaFen.Win
{
    internal class TreeNodeStreamAddinService
    {
        public TreeNodeStreamAddinService()
        {
        }

        
        internal static int OpenClient(int uriHeader, int keywordsCollection)
        {
            // Computes a rounded a*b/255 without division: 255*255 gives 65153, then 65407, then
            // 255.
            int n = uriHeader * keywordsCollection + 128;
            n += n >> 8;
            return n >> 8;
        }
        internal static double EditPlugin(double uriHeader, double keywordsCollection, double versionToken, double dataHeader, double currentCaption)
        {
            // A zero-width source range or equal targets returns dataHeader, which avoids a
            // division by zero; 5 in 0–10 maps to 150 in 100–200.
            if (keywordsCollection == versionToken)
            {
                return (double)dataHeader;
            }
            else if (dataHeader == currentCaption)
            {
                return (double)dataHeader;
            }
            else
            {
                return (double)(dataHeader) + (uriHeader - keywordsCollection) * (currentCaption - dataHeader) / (versionToken - keywordsCollection);
            }
        }
    }
}
