/*
 * List of CommandEditor items with no members beyond those of List<T>.
 */
using System.Collections.Generic;
namespace MivaFen.Win
{
    internal class TemplateCollection:List<CommandEditor>
    {
        internal TemplateCollection()
        {
        }
    }
}
