// Stand-in for Silverlight's UI automation of a button (System.Windows.Automation.Peers and .Provider): how a
// test or an accessibility tool clicks a Button, the stand-in having no mouse.
namespace System.Windows.Automation.Provider
{
    public interface IInvokeProvider
    {
        void Invoke();
    }
}

namespace System.Windows.Automation.Peers
{
    using System.Windows.Automation.Provider;
    using System.Windows.Controls;

    public class ButtonAutomationPeer : IInvokeProvider
    {
        private readonly Button owner;

        public ButtonAutomationPeer(Button owner)
        {
            this.owner = owner;
        }

        void IInvokeProvider.Invoke()
        {
            this.owner.RaiseClick();
        }
    }
}
