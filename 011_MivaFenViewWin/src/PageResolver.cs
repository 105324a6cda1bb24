/*
 * Holds two integers that are set once at construction and exposed as fields, with no checks.
 */
using MivaFen.View;

namespace MivaFen.View.Win
{
    class PageResolver
    {
        internal int uriToken;
        internal int userDataEnabled;
        internal PageResolver(int first, int second)
        {
            this.uriToken = first;
            this.userDataEnabled = second;
        }
    }
}
