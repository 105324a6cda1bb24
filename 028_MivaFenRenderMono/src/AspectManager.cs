namespace MivaFen.Render.Mono
{
    class AspectManager
    {
        const string categoryList = @"15.3.0";
        /// <summary>
        /// Four-part form of the version; the other two constants hold the three-part form.
        /// </summary>
        internal const string parentValues = @"15.3.0.0";
        internal const string nodeCache = @"15.3.0";
    }
}
