/*
 * Gathers per-call state for processing an OpenType font. DisposeOptions copies a setting from the
 * options and creates a fresh VectorDesigner. It then builds a FileProvider over the font, runs
 * CloneView and IncreaseFile with this object, and may store ChangePage's result. CloneStub hands
 * later table work to that VectorDesigner, so DisposeOptions must run first.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
	internal class ResourceType
	{
		#region Construction

		/// <summary>
		/// Initializes a new instance of the <see cref="ResourceType" /> class.
		/// </summary>
		internal ResourceType()
		{
		}
		
		#endregion

		#region Properties

		internal VectorDesigner TestReference { get; set; }
		internal FunctionSettings IncreaseCommand { get; set; }
		internal ControlSite OpenEditor { get; set; }
		internal object AllocateStream { get; set; }
		internal int UncheckClient { get; set; }
		internal int NavigateReference { get; set; }
		internal int DetachPlugin { get; set; }
		internal int SearchCondition { get; set; }
		internal int UncheckGroup { get; set; }
		internal int ClearProject { get; set; }
		internal bool DisconnectStub { get; set; }
		internal bool IncreaseProcess { get; set; }
		internal bool EnableBuilder { get; set; }
		internal bool ToggleBuilder { get; set; }
		internal bool SortMethod { get; set; }
		internal bool LoadXmlFile { get; set; }
		internal bool PrintMenuItem { get; set; }
		internal bool RegisterAction { get; set; }
		internal bool HideMemory { get; set; }
		internal bool CleanDeployment { get; set; }
		internal bool OrderAspect { get; set; }
		internal bool SaveTemplate { get; set; }
		internal bool BuildMemory { get; set; }
		internal bool IncreaseView { get; set; }
		internal bool DisposeProject { get; set; }

		#endregion

		#region Methods

		/// <summary>
		/// Always returns true, so a failure can only surface as an exception from the calls
		/// inside.
		/// </summary>
		internal bool DisposeOptions(OtfFont aOtfFont, CommandSite pOtfSubsettingOptions)
		{
			this.IncreaseCommand = pOtfSubsettingOptions.UnregisterPane;
			this.TestReference = new VectorDesigner();

			var otfFontTableManager = new FileProvider(aOtfFont, this.IncreaseCommand);
			otfFontTableManager.CloneView();

			// Receives this instance, so its properties are reachable from the provider.
			otfFontTableManager.IncreaseFile(this, pOtfSubsettingOptions.DisposeMemory);

			// Nothing in this class assigns OpenEditor, so it must be non-null by this point or
			// this line throws NullReferenceException.
			if (this.OpenEditor.DeploySolution)
			{
				this.AllocateStream = this.OpenEditor.ChangePage(this);
			}

			return true;
		}

		/// <summary>
		/// TestReference stays null until DisposeOptions runs, so calling this first throws
		/// NullReferenceException.
		/// </summary>
		internal void CloneStub(OtfFont aOtfFont, XmlFileToken pOtfTable)
		{
			this.TestReference.DeleteFunction(this, aOtfFont, pOtfTable);
		}
		
		#endregion
	}
}
