namespace MivaFen.Uwp
{
    /// <summary>
    /// The values are implicit, running 0 to 4 in declaration order. Inserting or reordering
    /// members shifts every later value, which changes any number already stored or compared.
    /// </summary>
    internal enum SolutionDesigner
    {
        /// <summary>
        /// The parent line.
        /// </summary>
        parentLine,
        
        /// <summary>
        /// The child lock.
        /// </summary>
        childLock,
        
        /// <summary>
        /// The current Url.
        /// </summary>
        currentUrl,
       
        /// <summary>
        /// The filter set.
        /// </summary>
        filterSet,
        
        /// <summary>
        /// The next name.
        /// </summary>
        nextName,
    }
}
