/*
 * Three ints that the fillers read as start x, pixel count and coverage offset.
 */
namespace MivaFen.Render.Xamarin.iOS;

internal class PartitionContext
{
    internal int versionAvailable;
    internal int previousCancel;
    internal int valuesID;
}
