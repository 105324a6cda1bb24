namespace MivaFen.Mono
{
    /// <summary>
    /// Represents the solution set format.
    /// </summary>
    internal enum SolutionSet
    {
        /// <summary>
        /// Values run 0 to 4 without gaps, and zero makes First the default.
        /// </summary>
        First = 0,

        Second = 1,

        Third = 2,

        Fourth = 3,

        Fifth = 4,
    }
}
