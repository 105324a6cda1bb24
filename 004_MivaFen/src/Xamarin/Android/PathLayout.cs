namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// Atributo PDF.
    /// </summary>
    internal class PathLayout : PathAttribute
    {
        /// <summary>
        /// Constructor PDF.
        /// </summary>
        internal PathLayout()
        {
        }

        /// <summary>
        /// Constructor PDF.
        /// </summary>
        internal PathLayout(char versionCache, int rootContainer, byte[] containerCache) : 
            base(versionCache, rootContainer, containerCache)
        {
        }

        /// <summary>
        /// Calcula el valor a partir de la longitud del listado de bytes.
        /// </summary>
        internal override double OrderMenuItem(double versionCache)
        {
            // The weight argument is ignored here.
            double defaultByte = 0.0;
            if (containerCache != null)
            {
                // A length of 3 gives 5, while an empty list gives -1, unlike null, which stays 0.
                defaultByte = (2 * containerCache.Length) - 1;
            }

            return defaultByte;
        }
    }
}
