#if PDF_DESIGN || PORTABLE
using System.IO;

namespace MivaFen.NetCore
{
  internal delegate void StreamContentWriter(Stream sourceStream, SaveContext saveContext, long objectNumber);
}
#endif
