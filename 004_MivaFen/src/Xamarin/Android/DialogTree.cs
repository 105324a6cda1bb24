/*
 * Declares one part of a partial class with an empty parameterless constructor.
 */
using Android.Widget;
using Android.Content;
using Android.OS;
using Android.Views;

namespace MivaFen.Xamarin.Android
{
    internal partial class DialogTree
    {
        /// <summary>
        /// Empty body, though field initializers in any part still run.
        /// </summary>
        public DialogTree()
        {
        }
    }

}
