namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Represents the ProjectManager class.
    /// </summary>
    internal class ProjectManager
    {
        /// <summary>
        /// Initializes a new instance of the ProjectManager type class.
        /// </summary>
        public ProjectManager() { }

        /// <summary>
        /// One mesh vertex: the first two fields hold the transformed position, the last three the
        /// red, green and blue in 0..1.
        /// </summary>
        internal double dataHeader, wrapperSet, variableHandle, firstLine, keywordsHeader;
    }
}
