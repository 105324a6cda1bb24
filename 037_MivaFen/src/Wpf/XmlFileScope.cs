/*
 * Holds three flags, one integer and an eight-byte array, with no logic of its own.
 */
using System.Windows;

namespace MivaFen.Wpf
{
  internal class XmlFileScope
  {
    public XmlFileScope()
    {
    }

    internal bool matchItem;
    internal int copyItem;
    internal bool workerMethodCommand;
    internal bool processUsing;
    internal byte[] matchIndex = new byte[8];
  }
}
