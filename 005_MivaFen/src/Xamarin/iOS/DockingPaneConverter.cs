/*
 * Delegate type taking a source Stream, a DeploymentQueue and a long number, returning nothing.
 */
using System.IO;

namespace MivaFen.Xamarin.iOS
{
    internal delegate void DockingPaneConverter(Stream sourceStream, DeploymentQueue saveContext, long objectNumber);
}
