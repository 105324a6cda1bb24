namespace MivaFen.Render.Mono
{
#if MONO
	internal class ConfigInfo
	{
		private EmulatorSite head;

		private EmulatorSite current;

		internal ConfigInfo() {
			TestSymbol();
		}

		internal EmulatorSite BatchBuildEditor(int first, int second, int third, int fourth) {
			EmulatorSite emulatorSite = current.versionDisposed;
			if (emulatorSite == null) {
				emulatorSite = new EmulatorSite(first, second, third, fourth);
				current.versionDisposed = emulatorSite;
			} else {
				emulatorSite.optionsCache = first;
				emulatorSite.previousSyncObject = second;
				emulatorSite.lineCache = third;
				emulatorSite.currentLog = fourth;
				emulatorSite.reasonHeader = null;
				emulatorSite.colorHandle = null;
			}
			current = current.versionDisposed;
			return emulatorSite;
		}

		internal void ViewCondition() {
			current = head;
		}

		internal void TestSymbol() {
			head = (current = new EmulatorSite(32767, 32767, 0, 0));
		}
	}
#endif
}
