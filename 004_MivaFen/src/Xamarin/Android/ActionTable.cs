namespace MivaFen.Xamarin.Android {
    /// <summary>
    ///Constant field
    /// </summary>
    internal class ActionTable {
        
        /// <summary>
        ///Constant field
        /// </summary>
        internal const int handlerID = 1;
        
        /// <summary>
        ///Constant field
        /// </summary>
        internal const int wrapperHandle = 2;
        
        /// <summary>
        ///Constant field
        /// </summary>
        internal const int previousReason = 4;
        
        /// <summary>
        ///Constant field
        /// </summary>
        internal const int fontHeader = 7;
    }
}
