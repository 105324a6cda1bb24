/*
 * Base for the navigation handlers: both hooks throw NotSupportedException, so a subclass answers
 * only the calls it overrides.
 */
using System;

namespace MivaFen.Xamarin.Android
{
    internal class ToolboxList : ComponentToken
    {
        public ToolboxList() : base() { }
        public virtual bool QuoteSolution(Bookmark managerCandidate)
        {
            throw new NotSupportedException();
        }
        public virtual bool ExtractDisk(OutlineSite managerCandidate)
        {
            throw new NotSupportedException();
        }
    }
}
