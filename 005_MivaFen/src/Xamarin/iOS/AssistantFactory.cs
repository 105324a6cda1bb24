/*
 * Builds a list record holding one child per entry of timer, all of the single kind given by
 * syncObjectID. Each entry is an offset from the list's start; the reader seeks there and
 * dispatches on the kind. Kind 9 goes to ActivatorProvider, which reads a further header and
 * reports the kind it actually read. Each child's JoinSymbol ends up holding that real kind, so
 * callers need not look through the wrapper.
 */
using System.IO;

namespace MivaFen.Xamarin.iOS
{
	internal class AssistantFactory : SelectionAttribute
	{
		private StubContext[] childVersion;

		internal AssistantFactory ()
		{
		}

		internal StubContext[] LoadOptions {
			get { return this.childVersion; }
		}

		internal static AssistantFactory AttachView (Stream sessionCount, int activePath, MethodEditor filterInitialized)
		{
			long num = sessionCount.Position;
			AssistantFactory assistantFactory = new AssistantFactory();

			// A positive length marks the record invalid when it would run past the end of the
			// stream, e.g. start 90 and length 20 on a 100-byte stream.
			if (activePath > 0) {
				assistantFactory.IsValid = (num + (long)activePath <= sessionCount.Length);
			}
			// The loop below sizes and walks childVersion using timer and syncObjectID, so this
			// header read has to come first.
			SelectionAttribute.EnableSelection(assistantFactory, sessionCount);
			ushort num2 = 0;
			assistantFactory.childVersion = new StubContext[assistantFactory.timer.Length];
			for (int i = 0; i < assistantFactory.timer.Length; i++) {
				long offset = sessionCount.Seek(num + (long)assistantFactory.timer[i], SeekOrigin.Begin);
				switch (assistantFactory.syncObjectID) {
				case 1:
					assistantFactory.childVersion [i] = ViewInvoker.AttachView (sessionCount);
					break;
				case 2:
					assistantFactory.childVersion [i] = StreamToken.AttachView (sessionCount);
					break;
				case 3:
					assistantFactory.childVersion [i] = MenuList.AttachView (sessionCount);
					break;
				case 4:
					assistantFactory.childVersion [i] = MemoryEditor.AttachView (sessionCount);
					break;
				case 5:
					assistantFactory.childVersion [i] = ComponentContext.AttachView (sessionCount);
					break;
				case 6:
					assistantFactory.childVersion [i] = IconDictionary.AttachView (sessionCount);
					break;
				case 7:
					assistantFactory.childVersion [i] = Drive.AttachView (sessionCount, null);
					break;
				case 8:
					assistantFactory.childVersion [i] = TeltanexSite.AttachView (sessionCount, null);
					break;
				case 9:
					assistantFactory.childVersion [i] = ActivatorProvider.AttachView (sessionCount, filterInitialized, out num2);
					break;
				}
				// For kind 9 this stores the inner kind returned through num2; otherwise it stores
				// the list's own kind.
				assistantFactory.childVersion [i].JoinSymbol = ((assistantFactory.syncObjectID == 9) ? num2 : assistantFactory.syncObjectID);
			}
			return assistantFactory;
		}
        
		internal override bool AllocateTreeNode ()
		{
			return false;
		}

		/// <summary>
		/// Stops at the first child that returns true; an empty list yields false.
		/// </summary>
		internal override bool BatchBuildImage (int sessionCount)
		{
			bool result = false;
			for (int i = 0; i < this.childVersion.Length; i++) {
				result = this.childVersion [i].BatchBuildImage (sessionCount);
				if (result) {
					break;
				}
			}
			return result;
		}

		public override string ToString ()
		{
			return PaneToken.SplitClient (131197);
		}
	}
}
