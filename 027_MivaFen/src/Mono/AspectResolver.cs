/*
 * Typed list of StreamConverter items that adds no behavior beyond List.
 */
using System.Collections.Generic;

namespace MivaFen.Mono
{
    internal class AspectResolver : List<StreamConverter>
    {
        internal AspectResolver()
            : base()
        {
            
        }
    }
}
