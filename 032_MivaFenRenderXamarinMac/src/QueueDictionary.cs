/*
 * Holds two floats and an int; both constructors are private, so only code inside the class can
 * construct it.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal class QueueDictionary
    {
        internal float variableID;

        internal float categoryHeader;

        internal int urlID;

        private QueueDictionary()
        {
        }

        /// <summary>
        /// urlID is 0 when omitted.
        /// </summary>
        private QueueDictionary(float variableID, float categoryHeader, int urlID = 0)
        {
            this.variableID = variableID;
            this.categoryHeader = categoryHeader;
            this.urlID = urlID;
        }
    }
}
