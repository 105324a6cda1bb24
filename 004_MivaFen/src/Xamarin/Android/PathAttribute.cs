/*
 * Holds a char, an int and a byte array behind read-write properties, and derives a double from
 * the bytes in the virtual OrderMenuItem, which subclasses may override. The char and int fields
 * play no part in that calculation.
 */
namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// Atributo PDF.
    /// </summary>
    internal class PathAttribute
    {
        protected char versionCache;
        protected int rootContainer;
        protected byte[] containerCache;
        /// <summary>
        /// Constructor PDF.
        /// </summary>
        internal PathAttribute()
        {
        }
        /// <summary>
        /// Constructor PDF.
        /// </summary>
        internal PathAttribute(char versionCache, int rootContainer, byte[] containerCache)
        {
            this.versionCache = versionCache;
            this.rootContainer = rootContainer;
            // The array reference is kept as given, not copied, so later changes by the caller
            // affect OrderMenuItem.
            this.containerCache = containerCache;
        }
        internal char QuoteSolution
        {
            get { return versionCache; }
            set { versionCache = value; }
        }
        internal int ExtractDisk
        {
            get { return rootContainer; }
            set { rootContainer = value; }
        }
        internal byte[] EnableMenu
        {
            get { return containerCache; }
            set { containerCache = value; }
        }
        /// <summary>
        /// Calcula el total ponderado de los bytes.
        /// </summary>
        internal virtual double OrderMenuItem(double versionCache)
        {
            double defaultByte = 0.0;
            double isDefaultByte = 1.0;
            // A null or empty array yields 0.0.
            if (containerCache != null)
            {
                // The parameter hides the field of the same name, so the weight comes from the
                // argument; exactly 1.0 sums raw byte values, e.g. {0, 5, 1} gives 6.0.
                if (versionCache == 1.0)
                {
                    for (int index = 0; index < containerCache.Length; index++)
                        defaultByte += containerCache[index];
                }
                else
                {
                    for (int index = 0; index < containerCache.Length; index++)
                    {
                        // Only bytes above 1 take the weight, others count 1: {0, 5, 1} with
                        // weight 3.0 gives 1 + 3 + 1 = 5.0.
                        if (containerCache[index] > 1)
                            defaultByte += versionCache * isDefaultByte;
                        else
                            defaultByte += isDefaultByte;
                    }
                }
            }
            return defaultByte;
        }
    }
}
