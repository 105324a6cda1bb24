namespace MivaFen.Mono
{
    /// <summary>
    /// Describes the position of the action inside the PDF document.
    /// </summary>
    internal enum ActionSite
    {
        First = 0,

        Second = 1,

        Third = 2,

        Fourth = 3,

        Fifth = 4,

        /// <summary>
        /// Equal to Fifth (4), so a switch cannot list both, and either name may print.
        /// </summary>
        FifthAlias = 4,
    }
}
