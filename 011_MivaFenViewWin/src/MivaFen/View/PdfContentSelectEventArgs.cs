/*
 * Base class for selection event arguments; its protected constructor means only derived classes
 * create instances.
 */
using System;

namespace MivaFen.View
{
  public class PdfContentSelectEventArgs : EventArgs
  {
    protected PdfContentSelectEventArgs()
    {
    }
  }
}
