/*
 * Adds two virtual checks to AssistantContext, on a SelectionEditor and an AssemblySettings; both
 * throw NotSupportedException unless a subclass overrides them.
 */
using System;

namespace MivaFen.Xamarin.Mac
{
    internal class ConnectionService : AssistantContext
    {
        public ConnectionService()
        {
        }
        public virtual bool CheckNode(SelectionEditor activeOptions)
        {
            throw new NotSupportedException();
        }
        public virtual bool OrderMenuItem(AssemblySettings activeOptions)
        {
            throw new NotSupportedException();
        }
    }
}
