/*
 * Per-resolver state built once in the constructor and then only read through properties, apart
 * from one lazily cached number. ToolbarOptions reaches it by casting
 * SolutionResolver.GeneratePlugin, uses the five TextFileSettings to test sequences of EditIcon
 * values, and ORs entries of the int array into ExtractDeployment. IncreaseTextFile fills the
 * cache from a font on its first call.
 */
namespace MivaFen.Xamarin.iOS
{
	class PageQueue
	{
		private TextFileManager activeValues;

		private bool urlDisposed;

		private int keywordsMap;

		private TextFileSettings versionSet;

		private TextFileSettings valuesLength;

		private TextFileSettings nextData;

		private TextFileSettings variable;

		private TextFileSettings handlerInstance;

		private int[] namesSet;

		internal PageQueue(SolutionResolver activeValues)
		{
			namesSet = new int[ImageQueue.currentContainer.Length];
			// Element 0 is the fallback when no later TextFileManager has a ReplaceToolbar equal
			// to the resolver's DisconnectWindow; only the first match is taken.
			this.activeValues = TextFileManager.variable[0];
			for (var i = 1; i < TextFileManager.variable.Length; i++) {
				if (activeValues.RegisterImage.DisconnectWindow == TextFileManager.variable[i].ReplaceToolbar) {
					this.activeValues = TextFileManager.variable[i];
					break;
				}
			}

			// True only when the chosen manager has OpenContext and the low byte of
			// RemoveTemplate.keywordsMap[0] is not 50; the -1 that follows marks the
			// IncreaseTextFile cache as not yet computed.
			urlDisposed = this.activeValues.OpenContext && !((activeValues.RemoveTemplate.keywordsMap[0] & 255u) == 50);
			keywordsMap = -1;
			// The same flag is stored in all five settings and passed on to each
			// PaneStack.JoinVector call they make.
			var flag = !urlDisposed && !(activeValues.RegisterImage.DisconnectWindow == PageStream.addressCount);
			versionSet = new TextFileSettings();
			versionSet.CheckVector(activeValues.RemoveTemplate, ViewProvider.OpenPlugin(114u, 112u, 104u, 102u), flag);
			valuesLength = new TextFileSettings();
			valuesLength.CheckVector(activeValues.RemoveTemplate, ViewProvider.OpenPlugin(112u, 114u, 101u, 102u), flag);
			nextData = new TextFileSettings();
			nextData.CheckVector(activeValues.RemoveTemplate, ViewProvider.OpenPlugin(98u, 108u, 119u, 102u), flag);
			variable = new TextFileSettings();
			variable.CheckVector(activeValues.RemoveTemplate, ViewProvider.OpenPlugin(112u, 115u, 116u, 102u), flag);
			handlerInstance = new TextFileSettings();
			handlerInstance.CheckVector(activeValues.RemoveTemplate, ViewProvider.OpenPlugin(118u, 97u, 116u, 117u), flag);
			for (var i = 0; i < namesSet.Length; i++) {
				// An entry whose CopyPackage has the NodeInfo.urlDisposed bit gets 0, so ORing it
				// into ExtractDeployment adds nothing.
				namesSet[i] = (ImageQueue.currentContainer[i].CopyPackage & NodeInfo.urlDisposed) != 0 ? 0 : activeValues.RemoveTemplate.JoinVector((FunctionSite)ImageQueue.currentContainer[i].CheckVector);
			}
		}

		internal TextFileManager RemoveDirectory {
			get {
				return activeValues;
			}
		}

		internal bool ShowActivity {
			get {
				return urlDisposed;
			}
		}

		internal bool FindXmlFile {
			get {
				return false;
			}
		}

		internal int ExtractImage {
			get {
				return keywordsMap;
			}
		}

		internal TextFileSettings JoinVector {
			get {
				return versionSet;
			}
		}

		internal TextFileSettings EditIcon {
			get {
				return valuesLength;
			}
		}

		internal TextFileSettings PublishTreeNode {
			get {
				return nextData;
			}
		}

		internal TextFileSettings ExtractDeployment {
			get {
				return variable;
			}
		}

		internal TextFileSettings CheckTextFile {
			get {
				return handlerInstance;
			}
		}

		internal int[] SearchActivity {
			get {
				return namesSet;
			}
		}

		internal int IncreaseTextFile(MivaFen.Graphics.Fonts.Otf.OtfFont activeValues)
		{
			// The first call computes the value from its font and caches it; later calls return
			// the cache and ignore their font. A manager RemoveDirectory of 0 or a DeployMethod
			// result of -1 both cache 0.
			var num = keywordsMap;
			if (num == -1) {
				if (this.activeValues.RemoveDirectory == 0 || (num = activeValues.DeployMethod(this.activeValues.RemoveDirectory, null)) == -1) {
					num = 0;
				}

				keywordsMap = num;
			}

			return num;
		}
	}
}
