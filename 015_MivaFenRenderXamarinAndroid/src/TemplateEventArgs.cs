/*
 * Internal enum of three members, implicitly valued 0, 1 and 2.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal enum TemplateEventArgs
    {
        nextName,
        firstOutput,
        optionsHandle,
    }
}
