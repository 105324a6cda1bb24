namespace MivaFen.Uwp
{
    /// <summary>
    /// Several names share a value here (0, 1, 6 and 9 each have two names), so the enum has ten
    /// distinct values, 0 through 9. Converting one of these values back to a name can give either
    /// alias. A switch cannot list both names of a pair, because that duplicates a case label. Keep
    /// each pair's values together if you renumber.
    /// </summary>
    internal enum ServerStream
    {
        /// <summary>
        /// The parent line .
        /// </summary>
        parentLine = 0,
        /// <summary>
        /// The child lock .
        /// </summary>
        childLock = 0,
        /// <summary>
        /// The current url.
        /// </summary>
        currentUrl = 1,
        
        /// <summary>
        /// The filter set .
        /// </summary>
        filterSet = 1,
      
        /// <summary>
        /// The next name.
        /// </summary>
        nextName = 2,
        
        /// <summary>
        /// The next reason .
        /// </summary>
        nextReason = 3,
        
        /// <summary>
        /// The options cache .
        /// </summary>
        optionsCache = 4,
      
        /// <summary>
        /// The manager collection .
        /// </summary>
        managerCollection = 5,
       
        /// <summary>
        /// The line id.
        /// </summary>
        lineID = 6,
       
        /// <summary>
        /// The caption length .
        /// </summary>
        captionLength = 6,
        
        /// <summary>
        /// The reason position .
        /// </summary>
        reasonPosition = 7,
        
        /// <summary>
        /// The filter header.
        /// </summary>
        filterHeader = 8,
      
        /// <summary>
        /// The options collection .
        /// </summary>
        optionsCollection = 9,
      
        /// <summary>
        /// The color enabled.
        /// </summary>
        colorEnabled = 9
    }
}
