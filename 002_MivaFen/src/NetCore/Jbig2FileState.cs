#if PDF_DESIGN || PORTABLE

namespace MivaFen.NetCore
{
  internal enum Jbig2FileState
  {
    FileHeader = 0,
    SequentialHeader = 1,
    SequentialBody = 2,
    RandomHeaders = 3,
    RandomBodies = 4,
    EndOfFile = 5
  }
}
#endif
