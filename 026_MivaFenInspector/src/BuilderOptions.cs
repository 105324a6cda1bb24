/*
 * Its single public member, Default, is fixed at 0, the type's zero value.
 */
namespace MivaFen.Inspector
{
    public enum BuilderOptions
    {
        Default = 0
    }
}
