/*
 * Describes a choice node whose options are DeploymentContext entries in QuoteComponent and whose
 * settings live in the DetachVector dictionary. The public constructor fills that dictionary with
 * fixed entries, derives BuildBitmap from it, builds the options through OpenQueue, and then
 * styles specific options. The internal constructor wraps an existing dictionary instead.
 * Selection is held in each option's ReduceOptions flag: RemoveGroup applies to all options,
 * DisableAssistant reports the first selected option, and AddAssembly selects by bool or by
 * matching text. DisposeGroup and SaveAspect set ResolveImage with ExtractStub changed for the
 * assignment and restored afterwards.
 */
using System;

namespace MivaFen.Inspector
{
	public class NetworkStream : NodeProvider
	{
		/// <summary>
		/// The name is passed to ExtractTemplate before any dictionary entries are written.
		/// </summary>
		public NetworkStream(String lineAvailable) : base(lineAvailable)
		{
			this.ExtractTemplate(lineAvailable);
			this.ChangeDomain = (ResourceType)PaneManagerContextEditor.SaveLine(1633996);

			this.DetachVector[SelectionLoader.valuesLength] = SelectionLoader.lineToken;
			this.DetachVector[SelectionLoader.categoryHandle] = SelectionLoader.firstVersion;
			this.DetachVector[SelectionLoader.messageID] = SelectionLoader.parentCategory;
			this.DetachVector[SelectionLoader.childWrapper] = SelectionLoader.parentKeywords;
			this.DetachVector[SelectionLoader.rootLine] = SelectionLoader.handlerLength;
			this.DetachVector[SelectionLoader.parentVariable] = SelectionLoader.handlerLength;

            AddinHelper dictionary = this.DetachVector;
            DriveLoader key = SelectionLoader.activePropStore;
            // The array size and its two filled slots come from lookups, and the array is stored
            // under activePropStore wrapped as a SolutionList.
            double[] values = new double[PaneManagerContextEditor.SaveLine(1634000)];
            values[PaneManagerContextEditor.SaveLine(1634004)] = PaneManagerContextEditor.AttachDrive(1634008);
            values[PaneManagerContextEditor.SaveLine(1634016)] = PaneManagerContextEditor.AttachDrive(1634020);
            dictionary[key] = new SolutionList(values);
			this.DetachVector[SelectionLoader.uriCache] = new Component(PaneManagerContextEditor.AttachDrive(1634028));
			this.DetachVector[SelectionLoader.previousTimer] = new BuilderResolver(lineAvailable);

			// The nested settings dictionary maps its userDataPosition key to itself.
			AddinHelper settings = new AddinHelper();
			settings[SelectionLoader.userDataPosition] = SelectionLoader.userDataPosition;
			settings[SelectionLoader.lastVariable] = new Component(PaneManagerContextEditor.AttachDrive(1634036));
			this.DetachVector[SelectionLoader.timerHandle] = settings;

			// The caption value sits two dictionaries deep: lastWindow holds captionHolder, which
			// holds captionEntry.
			AddinHelper captionEntry = new AddinHelper();
			captionEntry[SelectionLoader.activeCaption] = WindowTree.PublishNode;

            AddinHelper captionHolder = new AddinHelper();
			captionHolder[SelectionLoader.parentSyncObject] = captionEntry;
			this.DetachVector[SelectionLoader.lastWindow] = captionHolder;

			// Computed only after every entry above is written, so it is derived from the complete
			// dictionary.
			this.BuildBitmap = PluginList.ToggleDatabase(this.DetachVector);

			this.OpenQueue(PaneManagerContextEditor.SaveLine(1634044) != 0);


			// These lines index QuoteComponent, so they need OpenQueue to have run first. The `as`
			// casts require the indexed options to be DeploymentContext instances, or the member
			// access throws.
			this.QuoteComponent[PaneManagerContextEditor.SaveLine(1634048)].ChangeNetwork = new TeltanexConverter((ConfigDesigner)PaneManagerContextEditor.SaveLine(1634052), PaneManagerContextEditor.AttachDrive(1634056));
			this.QuoteComponent[PaneManagerContextEditor.SaveLine(1634064)].ResolveDialog = new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1634068), (byte)PaneManagerContextEditor.SaveLine(1634072), (byte)PaneManagerContextEditor.SaveLine(1634076));

			(this.QuoteComponent[PaneManagerContextEditor.SaveLine(1634080)] as DeploymentContext).NavigateActivity = new ContextSettings(PaneManagerContextEditor.AttachDrive(1634084), PaneManagerContextEditor.AttachDrive(1634092));
			(this.QuoteComponent[PaneManagerContextEditor.SaveLine(1634100)] as DeploymentContext).PublishNode = new ContextSettings(PaneManagerContextEditor.AttachDrive(1634104), PaneManagerContextEditor.AttachDrive(1634112));
		}

		/// <summary>
		/// Adopts the caller's dictionary as is. The name and BuildBitmap are refreshed only when
		/// the third argument is true, and the fourth is forwarded to OpenQueue.
		/// </summary>
		internal NetworkStream(String lineAvailable, AddinHelper managerInitialized, Boolean activeMessage, Boolean lastPropStore) : base(lineAvailable)
		{
			this.ChangeDomain = (ResourceType)PaneManagerContextEditor.SaveLine(1634120);
			this.DetachVector = managerInitialized;
			if (activeMessage) 
			{
				this.nameCount = lineAvailable;
				this.BuildBitmap = PluginList.ToggleDatabase(this.DetachVector);
			}
			this.OpenQueue(lastPropStore);
		}
		public bool RemoveGroup
		{
			// Reads true when every option is selected, the state the setter gives them all.
			get
			{
				for (int i = PaneManagerContextEditor.SaveLine(1633936); i < this.QuoteComponent.Count; i += PaneManagerContextEditor.SaveLine(1633940))
				{
					DeploymentContext builder = this.QuoteComponent[i] as DeploymentContext;
					if (!builder.ReduceOptions)
					{
						return false;
					}
				}
				return true;
			}
			set 
			{
				for (int i = PaneManagerContextEditor.SaveLine(1633936); i < this.QuoteComponent.Count; i += PaneManagerContextEditor.SaveLine(1633940))
				{
					DeploymentContext builder = this.QuoteComponent[i] as DeploymentContext;
					builder.ReduceOptions = value;
				}
			}
		}

		/// <summary>
		/// Scans in list order and returns the GenerateBuilder of the first selected option, or ""
		/// when none is selected or the list is empty.
		/// </summary>
		protected override object DisableAssistant()
		{
			for (int i = PaneManagerContextEditor.SaveLine(1633944); i < this.QuoteComponent.Count; i += PaneManagerContextEditor.SaveLine(1633948))
			{
				DeploymentContext builder = this.QuoteComponent[i] as DeploymentContext;
				if (builder.ReduceOptions)
				{
					return builder.GenerateBuilder;
				}
			}
			return "";
		}

		/// <summary>
		/// A null value sets every option from a lookup flag, and a bool is applied to all options.
		/// Any other value first resets all options from a lookup flag, then sets only the first
		/// option whose GenerateBuilder equals its text. For options "w", "x", "x" and text "x",
		/// only the second option changes, because of the break.
		/// </summary>
		protected override void AddAssembly(Object lineAvailable)
		{
			if (lineAvailable == null)
			{
				this.RemoveGroup = PaneManagerContextEditor.SaveLine(1633952) != 0;
			}
			else 
			{
				if (lineAvailable.GetType() == typeof(bool))
				{
					this.RemoveGroup = (bool)lineAvailable;
				}
				else 
				{
					String text = lineAvailable.ToString();
					this.RemoveGroup = PaneManagerContextEditor.SaveLine(1633956) != 0;
					for (int i = PaneManagerContextEditor.SaveLine(1633960); i < this.QuoteComponent.Count; i += PaneManagerContextEditor.SaveLine(1633968))
					{
						DeploymentContext builder = this.QuoteComponent[i] as DeploymentContext;
						if (builder.GenerateBuilder == text)
						{
							builder.ReduceOptions = PaneManagerContextEditor.SaveLine(1633964) != 0;
							break;
						}
					}
				}
			}
		}

		protected override void CopyMethod(Object lineAvailable)
		{
			// The handlerList entry is replaced only when the comparison with the current
			// ResolveImage matches the lookup flag. The new DriveLoader is built from the value's
			// text, or from "" for null.
			if ((lineAvailable == this.ResolveImage ? 1 : 0) == PaneManagerContextEditor.SaveLine(1633972)) 
			{
				String text = lineAvailable == null ? "" : lineAvailable.ToString();
				DriveLoader loader = new DriveLoader(text);
				this.DetachVector[SelectionLoader.handlerList] = loader;
			}
		}

		/// <summary>
		/// ExtractStub is saved, changed around the ResolveImage assignment, and restored before
		/// base processing runs. ResolveImage changes only when EditSymbol is longer than the
		/// lookup threshold, and the substring offset depends on a prefix test.
		/// </summary>
		internal override void DisposeGroup(MenuAttribute lineAvailable)
		{
			bool previous = this.ExtractStub;
			this.ExtractStub = PaneManagerContextEditor.SaveLine(1633976) != 0;
			if (lineAvailable.EditSymbol.Length > PaneManagerContextEditor.SaveLine(1633980))
			{
				int offset = lineAvailable.EditSymbol.StartsWith(IconConverterContextEditor.NavigateXmlFile(1671)) ? PaneManagerContextEditor.SaveLine(1633988) : PaneManagerContextEditor.SaveLine(1633984);
				this.ResolveImage = lineAvailable.EditSymbol.Substring(offset);
			}
			this.ExtractStub = previous;
			base.DisposeGroup(lineAvailable);
		}

		/// <summary>
		/// Uses the same save, change and restore pattern around copying AttachDrive into
		/// ResolveImage, but does not call the base method.
		/// </summary>
		internal override void SaveAspect(ToolboxTree lineAvailable)
		{
			bool previous = this.ExtractStub;
			this.ExtractStub = PaneManagerContextEditor.SaveLine(1633992) != 0;
			this.ResolveImage = lineAvailable.AttachDrive;
			this.ExtractStub = previous;
		}
	}
}
