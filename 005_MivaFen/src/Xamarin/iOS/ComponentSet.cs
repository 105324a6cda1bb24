using UIKit;


namespace MivaFen.Xamarin.iOS
{
    /// <summary>
    /// Base rule type. Both entry points return false unless a subclass overrides them, and
    /// ToString gives the name passed to the constructor.
    /// </summary>
    class ComponentSet : VectorTree
    {
        protected string activePath;

        internal ComponentSet(string sessionCount)
        {
            activePath = sessionCount;
        }

        public virtual bool EnableToolbar(AssistantConverter sessionCount) { return false; }

        public virtual bool DisposeDialog(MenuItemInfo sessionCount) { return false; }

        public override string ToString() { return activePath; }
    }
}
