/*
 * Internal enum of four members, implicitly valued 0 through 3.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal enum ToolboxDesigner
    {
        nextName,
        firstOutput,
        optionsHandle,
        userDataDisposed,
    }
}
