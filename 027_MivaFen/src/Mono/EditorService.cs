/*
 * Holds a flag and a count that subclasses set, exposed read-only through two internal properties.
 */
namespace MivaFen.Mono
{
    partial class EditorService
    {
        protected bool activeKeywords;
        protected int reasonList;

        internal bool OrderDeployment { get { return activeKeywords; } }
        internal int QuoteFunction { get { return reasonList; } }
    }
}
