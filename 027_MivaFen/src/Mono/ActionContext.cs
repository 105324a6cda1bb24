/*
 * A list of WindowLoader field entries; the constructor ignores its owner argument.
 */
namespace MivaFen.Mono
{
    using System.Collections.Generic;

    internal sealed class ActionContext : List<WindowLoader>
    {
        internal ActionContext(AssistantService owner)
        {
        }

    }
}
