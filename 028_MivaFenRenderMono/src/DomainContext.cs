/*
 * Declares three string constants; only the two internal ones can be used from other types.
 */
namespace MivaFen.Render.Mono
{
    class DomainContext
    {
        const string nameDisposed = "14.0.1";
        internal const string filterAvailable = "14.0.1.0";

        internal const string reasonDisposed = "14.0.1";
    }
}
