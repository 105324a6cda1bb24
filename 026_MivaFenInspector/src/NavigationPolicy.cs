/*
 * Defines two inspector node types whose settings live in the keyed store BatchBuildQueue rather
 * than in fields, so reads and writes go through that store with defaults. ToolbarTree keeps a
 * clamped number, two strings and a link to another SymbolStack, and writes them as XML attributes
 * in SelectMenu. ResolveXmlFile reads the same attribute names back. DriveTree seeds its store
 * with two SolutionList entries and opens its XML element in CleanAssistant.
 */
using System;
using System.Globalization;
using MivaFen.Core.Xml;

namespace MivaFen.Inspector
{
	public class ToolbarTree : SymbolStack
	{
		private SymbolStack nextVersion;

		/// <summary>
		/// Sets CloneBookmark to the runtime type name, so a derived class gets its own class name
		/// rather than ToolbarTree's.
		/// </summary>
		protected ToolbarTree()
		{
			BatchBuildQueue[SelectionLoader.reasonAvailable] = new BuilderResolver(AssistantEditor.ExitAssistant(DateTime.Now));
			CloneBookmark = GetType().Name;
		}

		internal ToolbarTree(AddinHelper xmlInfo) : base(xmlInfo, PaneManagerContextEditor.SaveLine(2649163) != 0)
		{
		}

		public virtual double CleanSolution
		{
			get
			{
				// Reads the stored value or a default, then forces it into a lower and an upper
				// bound before returning it.
				double targetReference = BatchBuildQueue.UnregisterWindow(IconConverterContextEditor.NavigateXmlFile(23355), PaneManagerContextEditor.AttachDrive(2649047));
				if (targetReference > PaneManagerContextEditor.AttachDrive(2649055))
				{
					targetReference = PaneManagerContextEditor.AttachDrive(2649063);
				}
				if (targetReference < PaneManagerContextEditor.AttachDrive(2649071))
				{
					targetReference = PaneManagerContextEditor.AttachDrive(2649079);
				}
				return targetReference;
			}
			set
			{
				// Storing and re-sorting happen only when the equality test, taken as 0 or 1,
				// matches the looked-up flag.
				if ((CleanSolution == value ? 1 : 0) == PaneManagerContextEditor.SaveLine(2649087))
				{
					// The value is clamped here as well, so the store never holds a number outside
					// the range the getter enforces.
					if (value > PaneManagerContextEditor.AttachDrive(2649091))
					{
						value = PaneManagerContextEditor.AttachDrive(2649099);
					}
					if (value < PaneManagerContextEditor.AttachDrive(2649107))
					{
						value = PaneManagerContextEditor.AttachDrive(2649115);
					}
					BatchBuildQueue[SelectionLoader.logInitialized] = new Component(value);
					SortRegistry(PaneManagerContextEditor.SaveLine(2649123) != 0);
				}
			}
		}

		public string SelectControl
		{
			get
			{
				return BatchBuildQueue.CleanPackage(IconConverterContextEditor.NavigateXmlFile(30349), "");
			}
			set
			{
				// Assigning the current value leaves the store untouched.
				if (value != SelectControl)
				{
					BatchBuildQueue[SelectionLoader.previousTimer] = new BuilderResolver(value);
				}
			}
		}

		public string CloneBookmark
		{
			get
			{
				return BatchBuildQueue.CleanPackage(IconConverterContextEditor.NavigateXmlFile(504664), "");
			}
			set
			{
				if (value != CloneBookmark)
				{
					BatchBuildQueue[SelectionLoader.timerMap] = new BuilderResolver(value);
				}
			}
		}

		public SymbolStack BuildSolution
		{
			get
			{
				return nextVersion;
			}
			set
			{
				// When the flag test passes, the new link also shares the other node's store under
				// namesPosition. A null link clears both linked entries.
				if (((object)value == (object)BuildSolution ? 1 : 0) == PaneManagerContextEditor.SaveLine(2649127))
				{
					nextVersion = value;
					if (nextVersion == null)
					{
						BatchBuildQueue[SelectionLoader.namesPosition] = null;
						BatchBuildQueue[SelectionLoader.lastData] = null;
					}
					else
					{
						BatchBuildQueue[SelectionLoader.namesPosition] = value.BatchBuildQueue;
						UnregisterActivity = PaneManagerContextEditor.SaveLine(2649131) != 0;
						// These two entries are filled only when empty, so values already set on
						// this node win over the default and over the linked node's entry.
						if (BatchBuildQueue[SelectionLoader.lastData] == null)
						{
							BatchBuildQueue[SelectionLoader.lastData] = SelectionLoader.currentData;
						}
						if (BatchBuildQueue[SelectionLoader.activePropStore] == null)
						{
							BatchBuildQueue[SelectionLoader.activePropStore] = nextVersion.BatchBuildQueue[SelectionLoader.activePropStore];
						}
					}
				}
			}
		}

		protected override void SelectMenu(System.Xml.XmlWriter xmlInfo)
		{
			base.SelectMenu(xmlInfo);
			// Each attribute after the base ones is optional and is written only when its
			// condition holds. The number is formatted with the invariant culture so that
			// ResolveXmlFile's invariant parse can read it back.
			if ((CleanSolution == PaneManagerContextEditor.AttachDrive(2649135) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2649143))
			{
				object[] formatArguments = new object[PaneManagerContextEditor.SaveLine(2649147)];
				formatArguments[PaneManagerContextEditor.SaveLine(2649151)] = CleanSolution;
				xmlInfo.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(104739), String.Format(CultureInfo.InvariantCulture, IconConverterContextEditor.NavigateXmlFile(33497), formatArguments));
			}
			if ((String.IsNullOrEmpty(CloneBookmark) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2649155))
			{
				xmlInfo.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(664104), CloneBookmark);
			}
			if (BuildSolution != null)
			{
				xmlInfo.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(664119), BuildSolution.IncreaseWindow);
			}
		}

		internal override void ResolveXmlFile(XmlNode xmlInfo, XmlNameCache loadSerializers)
		{
			base.ResolveXmlFile(xmlInfo, loadSerializers);
			string nameList;
			if (xmlInfo.Attributes.TryGetValue(loadSerializers.GetName(IconConverterContextEditor.NavigateXmlFile(104739)), out nameList))
			{
				double nameUpdates;
				// A value that fails to parse leaves CleanSolution unchanged. A parsed value goes
				// through the setter, so it is clamped.
				if (Double.TryParse(nameList, (NumberStyles)PaneManagerContextEditor.SaveLine(2649159), CultureInfo.InvariantCulture, out nameUpdates))
				{
					CleanSolution = nameUpdates;
				}
			}
			string seed;
			if (xmlInfo.Attributes.TryGetValue(loadSerializers.GetName(IconConverterContextEditor.NavigateXmlFile(664104)), out seed))
			{
				CloneBookmark = seed;
			}
			string currentData;
			if (xmlInfo.Attributes.TryGetValue(loadSerializers.GetName(IconConverterContextEditor.NavigateXmlFile(664119)), out currentData))
			{
				// The link is not resolved into a SymbolStack here. Only its text is stored, under
				// a separately looked-up key.
				BatchBuildQueue[IconConverterContextEditor.NavigateXmlFile(664138)] = new BuilderResolver(currentData);
			}
		}
	}

	public class DriveTree : OutlineLoader
	{
		public DriveTree()
		{
			// Seeds the store with two SolutionList entries built from number arrays, then sets
			// sessionDisposed and re-sorts.
			BatchBuildQueue[SelectionLoader.messageID] = SelectionLoader.pathList;
			double[] firstBounds = new double[PaneManagerContextEditor.SaveLine(2649171)];
			firstBounds[PaneManagerContextEditor.SaveLine(2649175)] = PaneManagerContextEditor.AttachDrive(2649179);
			firstBounds[PaneManagerContextEditor.SaveLine(2649187)] = PaneManagerContextEditor.AttachDrive(2649191);
			BatchBuildQueue[SelectionLoader.activePropStore] = new SolutionList(firstBounds);
			double[] secondBounds = new double[PaneManagerContextEditor.SaveLine(2649199)];
			secondBounds[PaneManagerContextEditor.SaveLine(2649203)] = PaneManagerContextEditor.AttachDrive(2649207);
			BatchBuildQueue[SelectionLoader.valuesSet] = new SolutionList(secondBounds);
			sessionDisposed = (StoreContext)PaneManagerContextEditor.SaveLine(2649215);
			SortRegistry(PaneManagerContextEditor.SaveLine(2649219) != 0);
		}

		/// <summary>
		/// Only sessionDisposed is set here. The default entries from the other constructor are not
		/// added.
		/// </summary>
		internal DriveTree(AddinHelper xmlInfo) : base(xmlInfo)
		{
			sessionDisposed = (StoreContext)PaneManagerContextEditor.SaveLine(2649223);
		}

		protected override bool CleanAssistant(System.Xml.XmlWriter xmlInfo)
		{
			// Opens the element but does not close it. The returned flag is reported to the
			// caller.
			xmlInfo.WriteStartElement(IconConverterContextEditor.NavigateXmlFile(104195));
			return PaneManagerContextEditor.SaveLine(2649167) != 0;
		}
	}
}
