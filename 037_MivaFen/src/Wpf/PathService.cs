/*
 * Holds a toolbar flag, an integer and a DriveList list; the parameterless constructor leaves
 * m_Drives null.
 */
using System.Collections.Generic;

namespace MivaFen.Wpf
{
  internal class PathService
  {
    internal bool m_ShowToolbars;
    internal int m_Posibility;
    internal List<DriveList> m_Drives;

    internal PathService()
    {
    }

    internal PathService(bool showToolbars, int showContexMenu, DriveList[] usedFonts)
    {
      m_ShowToolbars = showToolbars;
      m_Posibility = showContexMenu;
      // Copies the array into a new list, so later changes to the list do not touch the array.
      m_Drives = new List<DriveList>(usedFonts);
    }
  }
}
