/*
 * Exposes the ViewOptions of a wrapped StubType as SelectMenu. The setter writes through and then
 * calls PublishPane with a looked-up value and the wrapped object.
 */
namespace MivaFen.Inspector
{
    public class TextFileDesigner : ContextInvoker
    {
        private StubType portThreaded;
        public TextFileDesigner(StubType pageBinding) : base(pageBinding)
        {
            portThreaded = pageBinding;
            lockMap = PaneManagerContextEditor.SaveLine(17309) != 0;
        }

        public MenuType SelectMenu
        {
            get
            {
                return portThreaded.ViewOptions;
            }
            set
            {
                portThreaded.ViewOptions = value;
                PublishPane((DockingPaneTree)PaneManagerContextEditor.SaveLine(17305), portThreaded);
            }
        }
    }
    }
