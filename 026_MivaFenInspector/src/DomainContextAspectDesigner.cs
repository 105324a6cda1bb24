/*
 * Two public int fields, Empty and MaxFindDistance, both zero in a default instance.
 */
using System.Xml.Serialization;

namespace MivaFen.Inspector
{
    internal struct DomainContextAspectDesigner
    {
        public int Empty;
        public int MaxFindDistance;
    }
}
