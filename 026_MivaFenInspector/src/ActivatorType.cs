/*
 * Builds a NodeProvider node around its attribute dictionary, DetachVector. The public constructor
 * fills that dictionary itself, while the internal constructor adopts one from the caller. Where
 * BuildBitmap is set, it is derived from the finished dictionary through
 * PluginList.ToggleDatabase, and OpenQueue runs last in both constructors. The AddMethod and
 * SaveEmulator setters mirror their objects into DetachVector entries. AddMethod then calls
 * EditBuilder to update the TemplateSet held in QuoteComponent.
 */
namespace MivaFen.Inspector
{
	public class ActivatorType : NodeProvider
	{
		private DomainProvider m_domainProvider;
		private ConditionQueue m_conditionQueue;

		public ActivatorType(string file)
			: base(file)
		{
			ExtractTemplate(file);

			ChangeDomain = (ResourceType)PaneManagerContextEditor.SaveLine(1639812);

			DetachVector[SelectionLoader.valuesLength] = (OptionsConverter)SelectionLoader.fontLength;
			DetachVector[SelectionLoader.previousTimer] = (OptionsConverter)new BuilderResolver(file);
			DetachVector[SelectionLoader.categoryHandle] = (OptionsConverter)SelectionLoader.firstVersion;
			DetachVector[SelectionLoader.messageID] = (OptionsConverter)SelectionLoader.parentCategory;

			// The array length and both slot indices come from SaveLine lookups, and the filled
			// array is stored under activePropStore as a SolutionList.
			double[] values = new double[PaneManagerContextEditor.SaveLine(1639816)];
			values[PaneManagerContextEditor.SaveLine(1639820)] = PaneManagerContextEditor.AttachDrive(1639824);
			values[PaneManagerContextEditor.SaveLine(1639832)] = PaneManagerContextEditor.AttachDrive(1639836);
			DetachVector[SelectionLoader.activePropStore] = (OptionsConverter)new SolutionList(values);

			DetachVector[SelectionLoader.uriCache] = (OptionsConverter)new Component(PaneManagerContextEditor.AttachDrive(1639844));

			AddinHelper childAttributes = new AddinHelper();
			childAttributes[SelectionLoader.userDataPosition] = (OptionsConverter)SelectionLoader.userDataPosition;
			childAttributes[SelectionLoader.lastVariable] = (OptionsConverter)new Component(PaneManagerContextEditor.AttachDrive(1639852));
			DetachVector[SelectionLoader.timerHandle] = (OptionsConverter)childAttributes;

			// Computed from DetachVector as it stands at this point, so it follows every entry
			// written above.
			BuildBitmap = PluginList.ToggleDatabase(DetachVector);

			OpenQueue(PaneManagerContextEditor.SaveLine(1639860) != 0);
		}

		/// <summary>
		/// Wraps a dictionary read from a file, as the other node kinds do.
		/// </summary>
		internal ActivatorType(string file, AddinHelper values, bool useValues, bool isObject)
			: base(file)
		{
			ExtractTemplate(file);

			ChangeDomain = (ResourceType)PaneManagerContextEditor.SaveLine(1639812);
			// The caller's dictionary is used as is. nameCount and BuildBitmap are recomputed only
			// when useValues is true; otherwise they keep what the base constructor left.
			DetachVector = values;
			if (useValues)
			{
				nameCount = file;
				BuildBitmap = PluginList.ToggleDatabase(DetachVector);
			}

			OpenQueue(isObject);
		}

		public DomainProvider AddMethod
		{
			get
			{
				return m_domainProvider;
			}
			set
			{
				m_domainProvider = value;

				// A null provider also clears the mirrored entry, so it does not keep a previous
				// provider's value; EditBuilder runs after the write in both branches.
				if (m_domainProvider == null)
				{
					DetachVector[SelectionLoader.parentVariable] = (OptionsConverter)null;
				}
				else
				{
					DetachVector[SelectionLoader.parentVariable] = (OptionsConverter)m_domainProvider.RemoveProcess;
				}

				EditBuilder();
			}
		}

		public ConditionQueue SaveEmulator
		{
			get
			{
				return m_conditionQueue;
			}
			set
			{
				m_conditionQueue = value;

				if (m_conditionQueue == null)
				{
					DetachVector[SelectionLoader.variableID] = (OptionsConverter)null;
				}
				else
				{
					DetachVector[SelectionLoader.variableID] = (OptionsConverter)m_conditionQueue.NavigateXmlFile;
				}
			}
		}

		protected internal override void EditBuilder()
		{
			// The QuoteComponent element at this index has to be a TemplateSet, because any other
			// type makes the as cast give null and the next member access throws.
			TemplateSet template = (object)QuoteComponent[PaneManagerContextEditor.SaveLine(1639804)] as TemplateSet;

			if (m_domainProvider == null)
			{
				template.CleanPackage = null;
			}
			else
			{
				template.SortRegistry(PaneManagerContextEditor.SaveLine(1639808) != 0);
			}
		}
	}
}
