/*
 * Carries three values through internal get/set properties that only read and write their backing
 * fields, with no checks.
 */
using System.Windows;


namespace MivaFen.Wpf
{
   internal class NodeOptions
   {
      private int m_CharX;
      private VectorDesigner m_Sel;
      private bool m_Canvas;

      /// <summary>
      /// Leaves all three at their defaults of 0, null and false.
      /// </summary>
      public NodeOptions()
      {
      }

      internal int CopyAddin
      {
         get { return m_CharX; }
         set { m_CharX = value; }
      }

      internal VectorDesigner ProcessSelection
      {
         get { return m_Sel; }
         set { m_Sel = value; }
      }

      internal bool ShowCondition
      {
         get { return m_Canvas; }
         set { m_Canvas = value; }
      }
   }
}
