/*
 * Applies a configuration to the current element when its stub is found in the ClientTable's
 * ShowFile. With AllocateDirectory 1, the table is cast to FunctionSet and its single
 * UpdateAssistant is used. With 2, it is cast to AddinSettings and the FreeBookmark entry at the
 * found index is used. Both paths pass the options and the element's QuoteImage entry to
 * ConfigToken.GeneratePlugin. Both then advance ListSelection by one and return true whatever
 * GeneratePlugin returns.
 */
using MivaFen;
using MivaFen.Content;
using MivaFen.Graphics;

namespace MivaFen.Xamarin.Mac
{
	internal class RegistryContext : StreamCollection
	{
		private ClientTable addressInstance;

		internal RegistryContext (ClientTable addressInstance)
			: base (FileCollection.DetachQueue(82987))
		{
			this.addressInstance = addressInstance;
		}

        public override bool PrintDockingPane(PageCollection addressInstance)
		{
            OutlineStack outline;
            outline = addressInstance.NavigateConnection;
			int index = this.addressInstance.ShowFile.SortLine(outline.ShowAspect().TestStub);

			if (index == -1)
			{
				return false;
			}

			if (this.addressInstance.AllocateDirectory == 1)
			{
                return PrintActivity(addressInstance);
			}
			
			if (this.addressInstance.AllocateDirectory == 2)
			{
                return TestStub(addressInstance, index);
			}

			return false;
		}

        private bool PrintActivity(PageCollection addressInstance)
		{
            OutlineStack outline;
            outline = addressInstance.NavigateConnection;
			// Casting through object reinterprets the table as FunctionSet; if it is not one, an
			// InvalidCastException is thrown.
			EmulatorOptions options = ((FunctionSet)(object)this.addressInstance).UpdateAssistant;
			
            bool generated = ConfigToken.GeneratePlugin(addressInstance, options, outline.QuoteImage[outline.ListSelection]);

			// Stepping past the handled element makes the caller continue with the next one.
			outline.ListSelection++;

			return true;
		}

        private bool TestStub(PageCollection addressInstance, int queryHeader)
		{
            OutlineStack outline;
            outline = addressInstance.NavigateConnection;
			AddinSettings settings = (AddinSettings)(object)this.addressInstance;

			// An index beyond FreeBookmark declines without moving the position.
			if (queryHeader >= settings.FreeBookmark.Length)
			{
				return false;
			}

			EmulatorOptions options = settings.FreeBookmark[queryHeader];
			
            bool generated = ConfigToken.GeneratePlugin(addressInstance, options, outline.QuoteImage[outline.ListSelection]);

			outline.ListSelection++;

			return true;
		}
	}
}
