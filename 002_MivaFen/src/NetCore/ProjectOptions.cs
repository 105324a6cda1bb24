#if PDF_DESIGN || PORTABLE

namespace MivaFen.NetCore
{
  internal enum ProjectOptions
  {
    syncObjectToken = 0,
    optionsList = 1,
    lockToken = 2
  }
}
#endif
