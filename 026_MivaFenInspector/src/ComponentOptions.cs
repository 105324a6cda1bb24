/*
 * Specialises TemplateSet around a QueueSettings object. The constructor sets two inherited fields
 * from fetched values and keeps the settings, and Publish wraps the indexed entry of those
 * settings in a PaneFactory.
 */
using System;

namespace MivaFen.Inspector
{
  internal class ComponentOptions :
    TemplateSet
  {
    #region fields

    private QueueSettings settings;

    #endregion

    #region Constructors

    internal ComponentOptions(QueueSettings settings)
    {
      this.currentNode = PaneScopeAspectDesigner.HideSolution(1464217);
      this.settings = settings;
      this.userDataDisposed = PaneScopeAspectDesigner.HideSolution(1464221) != 0;
    }

    #endregion

    #region Methods

    internal override BitmapResolver Publish(Int32 index)
    {
      return new PaneFactory((DirectoryFactory)this.settings.AttachAddin.ChangeTemplate[index]);
    }

    #endregion
  }
}
