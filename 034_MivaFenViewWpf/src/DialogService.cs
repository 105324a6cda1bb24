/*
 * Holds only three version string constants and has no other members.
 */
using System.Windows;
using System.Windows.Controls;

namespace MivaFen.View.Wpf
{
    internal class DialogService
    {
        private const string productVersion = "15.3.0";
        internal const string optionsHandle = "15.3.0.0";
        internal const string handlerToken = "15.3.0";
    }
}
