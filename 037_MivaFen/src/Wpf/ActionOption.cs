/*
 * Two action options, Option0 and Option1, valued zero and one.
 */
namespace MivaFen.Wpf
{
    internal enum ActionOption
    {
        Option0,
        Option1,
    }
}
