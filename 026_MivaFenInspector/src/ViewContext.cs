namespace MivaFen.Inspector
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    /// <summary>
    /// Represents a read-only collection of <see cref="SolutionOptions"/>.
    /// </summary>
    public class ViewContext : ReadOnlyCollection<SolutionOptions>
    {
        /// <summary>
        /// Wraps the given list without copying, so later changes to that list show through.
        /// </summary>
        internal ViewContext(IList<SolutionOptions> lineAvailable) : base(lineAvailable)
        {
        }
    }
}
