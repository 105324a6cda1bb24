/*
 * Declares four enum members with implicit values 0 to 3.
 */
namespace MivaFen.Uwp
{
    internal enum GroupCollection
    {

        KeywordsSet,


        HandlerInstance,


        WrapperCollection,


        PathInitialized
    }
}
