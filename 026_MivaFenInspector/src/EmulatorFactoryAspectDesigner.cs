/*
 * Same two int fields as DomainContextAspectDesigner, but a distinct struct type.
 */
using System.Xml.Serialization;

namespace MivaFen.Inspector
{
    internal struct EmulatorFactoryAspectDesigner
    {
        public int Empty;
        public int MaxFindDistance;
    }
}
