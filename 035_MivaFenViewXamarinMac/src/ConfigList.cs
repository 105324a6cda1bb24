/*
 * Holds three string constants: one private and two visible within the assembly.
 */
using CoreGraphics;

namespace MivaFen.View.Xamarin.Mac
{
    internal class ConfigList
    {
      private const string version = "15.2.2";
		internal const string categoryHeader = "15.2.2.0";
		internal const string urlID = @"15.2.2";
    }
}
