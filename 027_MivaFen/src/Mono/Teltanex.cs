namespace MivaFen.Mono
{
    /// <summary>
    /// This class describes DataMatrix picture.
    /// </summary>
    internal class Teltanex : EditorSettings
    {
        /// <summary>
        /// Creates the  DataMatrixBarcodePicture instance.
        /// </summary>
        internal Teltanex()
        {
        }

        internal Teltanex(char character, int id, byte[] modules)
            : base(character, id, modules)
        {
        }

        /// <summary>
        /// Gets picture size.
        /// </summary>
        /// <param name="xDimension">X dimension.</param>
        /// <returns>Picture size.</returns>
        internal override double DeployDatabase(double xDimension)
        {
            double retVal = 0;

            if (this.nodeInstance != null)
            {
                // The picture width is counted as one unit per module plus one gap between each
                // pair of neighbours. For example, 4 modules give 7, and an empty array would give
                // -1.
                retVal = 2 * this.nodeInstance.Length - 1;
            }

            return retVal;
        }
    }
}
