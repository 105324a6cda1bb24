namespace MivaFen.Uwp
{
    /// <summary>
    /// Plain data holder; callers set its fields directly, with no checks.
    /// </summary>
    internal class ConditionSet
    {
        internal bool lineSet;
        internal uint colorInitialized;
        internal uint cancelInitialized;
        internal uint generatorAvailable;
        internal int firstNames;
    } // end of class ConditionSet

} // end of MivaFen.Uwp
