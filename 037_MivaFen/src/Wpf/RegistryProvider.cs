/*
 * Stores a set of ints, flags, two ImageLoader references and an EmulatorManager value behind
 * internal get/set properties that do nothing but read and write their fields, so values can be
 * set in any order and are never validated.
 */
using System.Windows;


namespace MivaFen.Wpf
{
   internal class RegistryProvider
   {
      private int m_CharX;
      private ImageLoader m_Sel;
      private ImageLoader m_Canvas;
      private bool m_Bounds;
      private bool m_ActivePopup;
      private int m_UpdateWindow;
      private EmulatorManager m_UncheckGroup;
      private int m_CleanBuilder;
      private int m_OrderContext;
      private int m_CleanContext;
      private int m_BuildResource;

      /// <summary>
      /// Gives UpdateWindow -1 and UncheckGroup EmulatorManager.pathHeader as starting values;
      /// every other field keeps its default of 0, null or false.
      /// </summary>
      internal RegistryProvider()
      {
         m_UpdateWindow = -1;
         m_UncheckGroup = EmulatorManager.pathHeader;
      }

      internal int DeployOutline
      {
         get { return m_CharX; }
         set { m_CharX = value; }
      }

      internal ImageLoader TestAssembly
      {
         get { return m_Sel; }
         set { m_Sel = value; }
      }

      internal ImageLoader RegisterMemory
      {
         get { return m_Canvas; }
         set { m_Canvas = value; }
      }

      internal bool ListCondition
      {
         get { return m_Bounds; }
         set { m_Bounds = value; }
      }

      internal bool ClearDisk
      {
         get { return m_ActivePopup; }
         set { m_ActivePopup = value; }
      }

      internal int UpdateWindow
      {
         get { return m_UpdateWindow; }
         set { m_UpdateWindow = value; }
      }

      internal EmulatorManager UncheckGroup
      {
         get { return m_UncheckGroup; }
         set { m_UncheckGroup = value; }
      }

      /// <summary>
      /// Reads and writes m_CleanBuilder, while the CleanBuilder property uses m_CleanContext, so a
      /// change to either field must follow the property that owns it rather than the field name.
      /// </summary>
      internal int CleanContext
      {
         get { return m_CleanBuilder; }
         set { m_CleanBuilder = value; }
      }

      internal int OrderContext
      {
         get { return m_OrderContext; }
         set { m_OrderContext = value; }
      }

      internal int CleanBuilder
      {
         get { return m_CleanContext; }
         set { m_CleanContext = value; }
      }

      internal int BuildResource
      {
         get { return m_BuildResource; }
         set { m_BuildResource = value; }
      }
   }
}
