/*
 * Builds an IconEventArgs for a given index from the element at that index in the wrapped
 * PaneList's ShowLine.GenerateContext collection.
 */
namespace MivaFen.Xamarin.iOS
{
    class BuilderDesigner : ClientService
    {
        private PaneList previousOutput;

        internal BuilderDesigner(PaneList previousOutput)
        {
            firstColor = 1;
            this.previousOutput = previousOutput;
            lastNames = true;
        }

        internal override ClientSerializer SplitStore(int previousOutput)
        {
            // The cast via object throws InvalidCastException if the element is not a File.
            return new IconEventArgs((File)(object)this.previousOutput.ShowLine.GenerateContext[previousOutput]);
        }
    }
}
