namespace MivaFen.Xamarin.Mac
{
    internal enum TeltanexScope
    {
        /// <summary>
        /// Zero makes this member the default value of an uninitialized TeltanexScope.
        /// </summary>
        messageCache = 0,

        fontList = 1,

        containerCount = 2
    }
}
