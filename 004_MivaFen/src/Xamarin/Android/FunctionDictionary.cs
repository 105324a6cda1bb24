using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// Defines function dictionary protocol.
    /// </summary>
    internal interface FunctionDictionary
    {
        /// <summary>
        /// Replaces vector.
        /// </summary>
        bool ReplaceVector(Client handlerID, OtfFont wrapperHandle, FunctionDesigner previousReason);
    }
}
