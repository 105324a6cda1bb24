/*
 * Provides one shared TextFileDesigner, exposed as ExtractForm, with resolveFile set and each
 * userData entry holding its own index as a byte.
 */
using MivaFen.Core;

namespace MivaFen.Wpf
{
  internal class DomainList : TextFileDesigner
  {
    internal DomainList()
      : base()
    {
      resolveFile = ToolboxDesigner.EnableMenuItem(607160);

      for (int i = 0; i < this.userData.Length; i++)
      {
        this.userData[i] = (byte)i;
      }
    }

    static DomainList m_SafeInstance = new DomainList();

    internal static DomainList ExtractForm
    {
      get { return m_SafeInstance; }
    }
  }
}
