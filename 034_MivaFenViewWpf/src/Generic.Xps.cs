/*
 * A Canvas-free ContextFactory subclass that only hands its OptionsManager to the base
 * constructor.
 */
namespace MivaFen.View.Wpf
{
    internal class ClientScope : ContextFactory
    {
        // Methods
        internal ClientScope(OptionsManager options) : base(options)
        {
        }
    }
}
