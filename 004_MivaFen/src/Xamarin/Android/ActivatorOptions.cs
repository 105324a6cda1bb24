/*
 * Maps a key to a string by finding its index in versionCache and returning the entry at that
 * index in currentHandler, or an empty string.
 */
namespace MivaFen.Xamarin.Android
{
    using System;

    internal partial class ActivatorOptions
    {
        internal static string JoinImage(string key) {
            string result = "";
            int index = Array.IndexOf(ActivatorOptions.versionCache, key);

            if (index >= 0 && index < currentHandler.Length) {
                result = currentHandler[index];
            }

            return result;
        }
    }
}
