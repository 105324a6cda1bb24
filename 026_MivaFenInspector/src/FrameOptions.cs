/*
 * Declares an internal callback receiving an ActivitySet and OptionsInvoker, returning nothing.
 */
namespace MivaFen.Inspector
{
    internal delegate void OptionsSite(ActivitySet img, OptionsInvoker gs);
}
