/*
 * Applies a feature's rules to the state held in moduleHandle. configFileContent and the font
 * assemblyVersion supply what individual rule types need. RemoveProject is the entry point:
 * ShowAssembly walks the rules, and its per-rule overload dispatches by type to
 * BatchBuildActivator or EnableComponent.
 */
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
	internal partial class LineOptions
	{
		private BitmapStack configFileContent;
		private OtfFont assemblyVersion;
		private SelectionToken moduleHandle;
		private int refreshMemory;

		public LineOptions (BitmapStack configFileContent, OtfFont assemblyVersion, SelectionToken moduleHandle)
		{
			this.configFileContent = configFileContent;
			this.assemblyVersion = assemblyVersion;
			this.moduleHandle = moduleHandle;
			this.refreshMemory = 0;
		}

		internal void RemoveProject (AspectService feature)
		{
			// Only features whose first rule is of type 0 are processed, an empty rule list does
			// nothing, and the changed result is dropped.
			if (feature.DeployFunction.Length > 0 && feature.DeployFunction [0].RegisterResource == 0) {
				bool changed = this.ShowAssembly (feature);
			}
		}

		private bool ShowAssembly (AspectService feature)
		{
			this.moduleHandle.DisconnectAspect (0, -1);
			bool changed = false;
			bool started = false;
			this.refreshMemory = 0;
			for (int ruleCount = feature.DeployFunction.Length, i = 0; i < ruleCount; i++) {
				ToolboxResolver rule = feature.DeployFunction [i];
				if (AspectInvoker.UncheckImage (this.moduleHandle.GenerateFile.previousCancel) == rule.QuoteForm) {
					// reverse is true when the rule's InsertEmulator flag differs from whether the
					// GenerateFile value is SelectionSerializer.valuesID or currentCaption.
					bool reverse = !(rule.InsertEmulator == (this.moduleHandle.GenerateFile.previousCancel == SelectionSerializer.valuesID || this.moduleHandle.GenerateFile.previousCancel == SelectionSerializer.currentCaption));
					if (!started) {
						// Only the first matching rule with AddMenu resets items, and only the
						// first ShowClient of them, so ShowClient must not exceed the array's
						// length. ReduceOptions is set to -1 when the GenerateFile value is
						// SelectionSerializer.previousCancel or addressAvailable, and to 1
						// otherwise.
						if (rule.AddMenu) {
							started = true;
							CommandSerializer[] items = this.moduleHandle.InsertDockingPane;
							for (int itemCount = this.moduleHandle.ShowClient, itemIndex = 0; itemIndex < itemCount; itemIndex++) {
								items[itemIndex].ExtractMemory = 2;
								items[itemIndex].ReduceOptions = (short)(this.moduleHandle.GenerateFile.previousCancel != SelectionSerializer.previousCancel && this.moduleHandle.GenerateFile.previousCancel != SelectionSerializer.addressAvailable ? 1 : -1);
							}
						}
					}
					// FreeFunction runs once before and once after the rule, so a reversed rule is
					// enclosed by a matching pair of calls.
					if (reverse) {
						this.moduleHandle.FreeFunction ();
					}
					changed |= this.ShowAssembly (rule);
					if (reverse) {
						this.moduleHandle.FreeFunction ();
					}
				}
				// Every rule is counted, matched or not, so refreshMemory holds the index of the
				// next rule.
				this.refreshMemory ++;
			}
			return changed;
		}

		private bool ShowAssembly (ToolboxResolver rule)
		{
			byte ruleType = rule.RegisterResource;
			// Types other than 0 and 2 are ignored and report no change.
			switch (ruleType) {
			case 0:
				return this.BatchBuildActivator (rule);
			case 2:
				return this.EnableComponent (rule);
			default:
				break;
			}
			return false;
		}

		private bool BatchBuildActivator (ToolboxResolver rule)
		{
			// A type 0 rule does nothing unless CopySolution is set and InsertEmulator is clear;
			// otherwise TemplateHelper applies it and it counts as a change.
			if (!this.configFileContent.CopySolution) {
				return false;
			}
			if (rule.InsertEmulator) {
				return false;
			}
			TemplateHelper helper = new TemplateHelper (rule, rule.AddMenu);
			helper.EnableDialog (this.assemblyVersion, this.moduleHandle, this.configFileContent.GenerateFile, true);
			return true;
		}
	}
}
