namespace SeldaZo
{
    /// <summary>
    /// Holds numeric values used while rendering.
    /// </summary>
    internal class RenderValues
    {
        /// <summary>
        /// All five values start at zero and are written directly by the renderer.
        /// </summary>
        internal double Value1;
        internal double Value2;
        internal double Value3;
        internal double Value4;
        internal double Value5;

        /// <summary>
        /// Initializes a new instance of the RenderValues class.
        /// </summary>
        public RenderValues()
        {
        }
    }
}
