/*
 * Declares three enum members with implicit values 0, 1 and 2.
 */
namespace MivaFen.Uwp
{
    internal enum FunctionEditor
    {
        KeywordsSet,
        HandlerInstance,
        WrapperCollection
    }
}
