/*
 * Int enum with values 0–3, named like ProcessStack's first four.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal enum DeploymentDesigner : int
    {
        Preview = 0,
        SafeArea = 1,
        CancelBorder = 2,
        CancelBorderMask = 3
    }
}
