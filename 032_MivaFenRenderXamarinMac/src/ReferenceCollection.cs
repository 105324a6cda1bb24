/*
 * Int enum of three values, 0–2, named like DeploymentDesigner's first three.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal enum ReferenceCollection : int
    {
        Preview = 0,
        SafeArea = 1,
        CancelBorder = 2
    }
}
