#if PDF_DESIGN || PORTABLE
using System.IO;

namespace MivaFen.NetCore
{
  internal delegate void ReferenceAttribute(Stream sourceStream, SaveContext saveContext, long objectNumber);
}
#endif
