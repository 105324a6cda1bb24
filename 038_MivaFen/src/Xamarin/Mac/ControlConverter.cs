/*
 * Builds a converter by running a serializer and then a drive manager over a font. The result is
 * then applied to a form designer through a fixed sequence of DockingPaneQueue steps.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
    internal class ControlConverter
    {
        private DriveManager _plan;

        private TeltanexSerializer _serializer;

        internal ControlConverter()
        {
            _serializer = new TeltanexSerializer();

            _plan = new DriveManager();
        }

        internal static ControlConverter RemoveCondition(OtfFont font, SelectionToken token)
        {
            ControlConverter converter = new ControlConverter();

            if (token.childLog != DisplayType.ConnectionExpire)
            {
                // If either step fails, the partly filled converter is discarded and a fresh one
                // is returned. When childLog equals ConnectionExpire, both steps are skipped and
                // the converter is returned as built.
                if (!converter._serializer.ProcessControl(font, token))
                {
                    return new ControlConverter();
                }

                if (!converter._plan.CloneNode(font, converter._serializer))
                {
                    return new ControlConverter();
                }
            }

            return converter;
        }

        internal void UpdateDomain(OtfFont font, FormDesigner formDesigner)
        {
            // The factory captures the designer's HideAction.childLog at this moment, before any
            // of the steps below can change it.
            ToolboxFactory boxFactory = new ToolboxFactory(_plan, font, formDesigner);

            DockingPaneQueue.AttachStore(boxFactory);
            DockingPaneQueue.ListControl(formDesigner);
            DockingPaneQueue.RemoveCondition(formDesigner, font);
            DockingPaneQueue.UpdateDomain(formDesigner);
            DockingPaneQueue.ProcessControl(formDesigner);

            if (_plan.FindPath.InsertBookmark)
            {
                _plan.FindPath.OrderMenuItem(_plan, formDesigner, font);
            }

            DockingPaneQueue.UnregisterStub(boxFactory);
            DockingPaneQueue.RegisterToolbar(boxFactory);
            DockingPaneQueue.DisposeMenu(boxFactory);
            DockingPaneQueue.RegisterActivator(formDesigner);

            // Puts back the HideAction.childLog value captured when the factory was created, which
            // undoes any replacement made by the steps above.
            boxFactory.DisconnectForm.HideAction.childLog = boxFactory.BuildPlugin;
        }

        internal delegate void ActionDictionary(ControlConverter shapingPlan, OtfFont font, FormDesigner shapingBuffer);
    }
}
