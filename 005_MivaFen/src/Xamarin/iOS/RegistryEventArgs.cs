/*
 * Builds three FunctionFactory matchers from the Toolbox arrays UncheckDrive, ExitEmulator and
 * ListToolbox, and packs them into a WindowToken. TestIcon passes them to CheckTextFile for the
 * test only. DisconnectWindow passes them to SearchActivity, which matches and then applies
 * DisposeBookmark.
 */
using MivaFen;

namespace MivaFen.Xamarin.iOS
{
	class RegistryEventArgs : ConnectionSettings
	{
		private Toolbox keywordsMap;

		internal RegistryEventArgs (Toolbox activeValues)
		: base ()
		{
			keywordsMap = activeValues;

			return;
		}

		/// <summary>
		/// The matchers are rebuilt on each call. The input count is one less than UncheckDrive's
		/// length, while the other two counts are full lengths.
		/// </summary>
		public override bool TestIcon (PaneQueue activeValues)
		{
			ConnectionSettings.FunctionFactory inputMatcher;
			ConnectionSettings.FunctionFactory backtrackMatcher;
			ConnectionSettings.FunctionFactory lookaheadMatcher;
			WindowToken context;
			inputMatcher = new ConnectionSettings.FunctionFactory (this.keywordsMap.UncheckDrive);
			backtrackMatcher = new ConnectionSettings.FunctionFactory (this.keywordsMap.ExitEmulator);
			lookaheadMatcher = new ConnectionSettings.FunctionFactory (this.keywordsMap.ListToolbox);
			context = new WindowToken (backtrackMatcher, null, inputMatcher, null, lookaheadMatcher, null);
			return CheckTextFile (activeValues, this.keywordsMap.UncheckDrive.Length - 1, inputMatcher.CopyPackage, 1, this.keywordsMap.ExitEmulator.Length, this.keywordsMap.ListToolbox.Length, this.keywordsMap.DisposeBookmark, context);
		}

		public override bool DisconnectWindow (IconEventArgs activeValues)
		{
			// The current EditIcon must pass the Toolbox's DisconnectEmulator before any matcher
			// is built.
			if (!this.keywordsMap.DisconnectEmulator (activeValues.BatchBuildEditor.GeneratePartition ().EditIcon))
			{
				return false;
			}
			ConnectionSettings.FunctionFactory inputMatcher;
			ConnectionSettings.FunctionFactory backtrackMatcher;
			ConnectionSettings.FunctionFactory lookaheadMatcher;
			WindowToken context;
			inputMatcher = new ConnectionSettings.FunctionFactory (this.keywordsMap.UncheckDrive);
			backtrackMatcher = new ConnectionSettings.FunctionFactory (this.keywordsMap.ExitEmulator);
			lookaheadMatcher = new ConnectionSettings.FunctionFactory (this.keywordsMap.ListToolbox);
			context = new WindowToken (backtrackMatcher, null, inputMatcher, null, lookaheadMatcher, null);
			return SearchActivity (activeValues, this.keywordsMap.UncheckDrive.Length - 1, inputMatcher.CopyPackage, 1, backtrackMatcher.CopyPackage, this.keywordsMap.ExitEmulator.Length, lookaheadMatcher.CopyPackage, this.keywordsMap.ListToolbox.Length, this.keywordsMap.DisposeBookmark, context);
		}

		/// <summary>
		/// Each override returns a new matcher: OpenPlugin over UncheckDrive, ReplaceToolbar over
		/// ListToolbox and OpenContext over ExitEmulator.
		/// </summary>
		protected override PaneList.PageConverter OpenPlugin ()
		{
			return new ConnectionSettings.FunctionFactory (this.keywordsMap.UncheckDrive);
		}

		protected override PaneList.PageConverter ReplaceToolbar ()
		{
			return new ConnectionSettings.FunctionFactory (this.keywordsMap.ListToolbox);
		}

		protected override PaneList.PageConverter OpenContext ()
		{
			return new ConnectionSettings.FunctionFactory (this.keywordsMap.ExitEmulator);
		}
	}
}
