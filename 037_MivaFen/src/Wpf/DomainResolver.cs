/*
 * Resolves an index into a ServerToken by wrapping the ActionConverter at that position of the
 * window factory's FindView.ToggleGroup in a RegistryQueue.
 */
namespace MivaFen.Wpf
{
    internal class DomainResolver : ActivatorAttribute
    {
        private WindowFactory timerID;
        internal DomainResolver(WindowFactory handlerHeader)
        {
            // StreamList sets these inherited fields to 1 and true instead.
            this.reasonHeader = 0;
            this.timerID = handlerHeader;
            this.uriMap = false;
        }

        internal override ServerToken LoadDisk(int handlerHeader)
        {
            return this.LoadDisk((ActionConverter)timerID.FindView.ToggleGroup[handlerHeader]);
        }

        internal ServerToken LoadDisk(ActionConverter handlerHeader)
        {
            return new RegistryQueue(handlerHeader);
        }
    }
}
