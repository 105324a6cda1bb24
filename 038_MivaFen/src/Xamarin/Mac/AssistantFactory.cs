/*
 * Adds to the partial AssistantFactory class a public parameterless constructor that does no work.
 */
using AppKit;
using Foundation;
using MivaFen.Actions;

namespace MivaFen.Xamarin.Mac
{
    internal partial class AssistantFactory
    {
        public AssistantFactory()
        {
        }
    }
}
