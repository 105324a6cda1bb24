/*
 * Hands out string names for resources kept in a chain of nested dictionaries and resolves those
 * names back to values. Each registration method finds the resource dictionary by walking from the
 * owner up its parent links, creating one on the owner if none is found. It then picks a group for
 * one kind of resource and reuses the name an equal entry already has, or builds the first free
 * name from a template and counter. The static AttachAspect walks the same chain to resolve a
 * name, and each public lookup method passes the group key used by one registration method.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MivaFen.Inspector
{
	/// <summary>
	/// Line provider.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class LineProvider
	{

		/// <summary>
		/// Prefix for the names CopyAddin generates; set once in the constructor.
		/// </summary>
		private string firstContainer;
		/// <summary>
		/// Running counter appended to CopyAddin names; it advances after every CopyAddin call, so
		/// names from one provider do not repeat unless the counter wraps.
		/// </summary>
		private int activeAddress;
		/// <summary>
		/// Owning dictionary; every lookup and registration starts from it, and BuildDialog climbs
		/// from it through parent links.
		/// </summary>
		protected ActivityAttribute userDataDisposed;
		/// <summary>
		/// Another provider held by HideTreeNode; the code here only stores and returns it.
		/// </summary>
		private LineProvider currentNode;

		#region Class methods

		/// <summary>
		/// Initializes a new instance of the <see cref="LineProvider"/> class.
		/// </summary>
		/// <param name="firstContainer">The dictionary that owns the resources.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public LineProvider(ActivityAttribute firstContainer)
		{

			this.userDataDisposed = firstContainer;
			// The prefix and the starting counter come from constants, so every provider built
			// here starts with the same CopyAddin name sequence.
			this.firstContainer = ClientStack.ReplaceConnection(PaneScopeAspectDesigner.HideSolution(4160));
			this.activeAddress = PaneScopeAspectDesigner.HideSolution(4164);

		}
		/// <summary>
		/// Gets or sets the dictionary that owns the resources.
		/// </summary>
		/// <value>The owning dictionary.</value>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public ActivityAttribute SaveActivator
		{
			get { return userDataDisposed; }
			set { userDataDisposed = value; }
		}

		internal LineProvider HideTreeNode
		{
			get { return currentNode; }
			set { currentNode = value; }
		}

		internal int DeployRegistry
		{
			get
			{
				// Asks the owner with the first key; if that yields the sentinel constant tested
				// below, the value for the second key is returned instead.
				int result = userDataDisposed.DeleteXmlFile(SolutionEventArgs.pathLength, PaneScopeAspectDesigner.HideSolution(4036));
				if (result == PaneScopeAspectDesigner.HideSolution(4040))
					result = userDataDisposed.DeleteXmlFile(SolutionEventArgs.timerHeader, PaneScopeAspectDesigner.HideSolution(4044));

				return result;
			}
		}

		/// <summary>
		/// Empty in this class; derived providers may override it.
		/// </summary>
		internal virtual void SortDisk()
		{
		}
		internal virtual void NavigateIcon()
		{
		}

		/// <summary>
		/// Returns the name under which this resource is registered in its group, registering it
		/// first if no entry in the group equals it, so repeated calls with the same resource give
		/// the same name.
		/// </summary>
		internal string CleanPage(QueueType firstContainer)
		{

			// The resource dictionary may belong to an ancestor of the owner, in which case the
			// group below is shared with every dictionary beneath that ancestor.
			QueueType resources = BuildDialog();
			if (resources == null)
			{

				resources = new QueueType();
				// No dictionary exists anywhere in the chain, so a new one is attached to the
				// owner itself; later BuildDialog calls from this owner or its children then find
				// it.
				userDataDisposed[SolutionEventArgs.dataDisposed] = resources;
			}

			QueueType group = resources[SolutionEventArgs.activeVariable] as QueueType;
			if (group == null)
			{

				group = new QueueType();
				resources[SolutionEventArgs.activeVariable] = group;
			}

			string name = "";
			// Linear scan of the group; the first entry whose value compares equal to the resource
			// supplies the name, and later matches are ignored.
			foreach (KeyValuePair<ImageList, WindowLoader> entry in group.FindEmulator)
			{

				if (entry.Value == firstContainer)
				{

					name = entry.Key.DisconnectToolbar;
					break;
				}
			}

			// This length test decides whether the scan left the name unset and a new one must be
			// generated.
			if (name.Length == PaneScopeAspectDesigner.HideSolution(4048))
			{

				int index = PaneScopeAspectDesigner.HideSolution(4052);

				name = string.Format(ImageOptionsAspectDesigner.BuildDomain(13890), index);
				// Steps the index until the formatted name has no entry in the group, so the new
				// registration never overwrites an existing one in this group.
				while (group[name] != null)
				{

					index += PaneScopeAspectDesigner.HideSolution(4056);
					name = string.Format(ImageOptionsAspectDesigner.BuildDomain(13890), index);
				}

				group[name] = firstContainer;

			}

			return name;
		}
		/// <summary>
		/// Same registration pattern as CleanPage, but some resource kinds return their own name
		/// and are never stored in a group.
		/// </summary>
		internal string ExitReference(ImageAttribute firstContainer)
		{

			// The kind value read from the argument decides whether the argument's own name is
			// used.
			int kind = (int)firstContainer.SortDisk;
			bool ownName;
			if (kind == PaneScopeAspectDesigner.HideSolution(4060) || kind == PaneScopeAspectDesigner.HideSolution(4064))
				ownName = PaneScopeAspectDesigner.HideSolution(4072) != 0;
			else
				ownName = kind == PaneScopeAspectDesigner.HideSolution(4068);

			// Early return: no group is created or changed for resources that keep their own name.
			if (ownName)
				return firstContainer.FreeCommand;

			QueueType resources = BuildDialog();
			if (resources == null)
			{

				resources = new QueueType();
				userDataDisposed[SolutionEventArgs.dataDisposed] = resources;
			}

			QueueType group = resources[SolutionEventArgs.previousManager] as QueueType;
			if (group == null)
			{

				group = new QueueType();
				resources[SolutionEventArgs.previousManager] = group;
			}

			string name = "";
			foreach (KeyValuePair<ImageList, WindowLoader> entry in group.FindEmulator)
			{

				if (entry.Value == firstContainer.QuoteView)
				{

					name = entry.Key.DisconnectToolbar;
					break;
				}
			}

			if (name.Length == PaneScopeAspectDesigner.HideSolution(4076))
			{

				int index = PaneScopeAspectDesigner.HideSolution(4080);

				name = string.Format(ImageOptionsAspectDesigner.BuildDomain(13903), index);
				while (group[name] != null)
				{

					index += PaneScopeAspectDesigner.HideSolution(4084);
					name = string.Format(ImageOptionsAspectDesigner.BuildDomain(13903), index);
				}

				group[name] = firstContainer.QuoteView;

			}

			return name;
		}

		/// <summary>
		/// Same find-or-generate naming as CleanPage, applied to the argument's ReplaceServer value
		/// in a group of its own with its own name template.
		/// </summary>
		internal string DisablePane(ViewSet firstContainer)
		{

			QueueType resources = BuildDialog();
			if (resources == null)
			{

				resources = new QueueType();
				userDataDisposed[SolutionEventArgs.dataDisposed] = resources;
			}

			QueueType group = resources[SolutionEventArgs.sessionCache] as QueueType;
			if (group == null)
			{

				group = new QueueType();
				resources[SolutionEventArgs.sessionCache] = group;
			}

			string name = "";
			foreach (KeyValuePair<ImageList, WindowLoader> entry in group.FindEmulator)
			{

				if (entry.Value == firstContainer.ReplaceServer)
				{

					name = entry.Key.DisconnectToolbar;
					break;
				}
			}

			if (name.Length == PaneScopeAspectDesigner.HideSolution(4088))
			{

				int index = PaneScopeAspectDesigner.HideSolution(4092);

				name = string.Format(ImageOptionsAspectDesigner.BuildDomain(13916), index);
				while (group[name] != null)
				{

					index += PaneScopeAspectDesigner.HideSolution(4096);
					name = string.Format(ImageOptionsAspectDesigner.BuildDomain(13916), index);
				}

				group[name] = firstContainer.ReplaceServer;

			}

			return name;
		}

		/// <summary>
		/// Unlike the other registration methods, this does not search for an existing entry, so
		/// registering the same value twice yields two different names.
		/// </summary>
		internal string CopyAddin(ResourceDictionary firstContainer)
		{

			QueueType resources = BuildDialog();
			if (resources == null)
			{

				resources = new QueueType();
				userDataDisposed[SolutionEventArgs.dataDisposed] = resources;
			}

			QueueType group = resources[SolutionEventArgs.filterDisposed] as QueueType;
			if (group == null)
			{

				group = new QueueType();
				resources[SolutionEventArgs.filterDisposed] = group;
			}

			// The name is prefix plus counter, for example a counter of 5 gives prefix followed by
			// "5"; the counter then advances so the next call gets a new name.
			string name = ImageOptionsAspectDesigner.BuildDomain(13927) + this.firstContainer + activeAddress.ToString();
			// A name already present in the group is overwritten here, because no existence check
			// is made.
			group[name] = firstContainer.BuildDomain;

			activeAddress += PaneScopeAspectDesigner.HideSolution(4100);
			return name;
		}

		/// <summary>
		/// Same find-or-generate naming as CleanPage, applied to the argument's OrderPackage value.
		/// </summary>
		internal string OpenDeployment(AddinSerializer firstContainer)
		{

			QueueType resources = BuildDialog();
			if (resources == null)
			{

				resources = new QueueType();
				userDataDisposed[SolutionEventArgs.dataDisposed] = resources;
			}

			QueueType group = resources[SolutionEventArgs.cancelInstance] as QueueType;
			if (group == null)
			{

				group = new QueueType();
				resources[SolutionEventArgs.cancelInstance] = group;
			}

			string name = "";
			foreach (KeyValuePair<ImageList, WindowLoader> entry in group.FindEmulator)
			{

				if (entry.Value == firstContainer.OrderPackage)
				{

					name = entry.Key.DisconnectToolbar;
					break;
				}
			}

			if (name.Length == PaneScopeAspectDesigner.HideSolution(4104))
			{

				int index = PaneScopeAspectDesigner.HideSolution(4108);

				name = string.Format(ImageOptionsAspectDesigner.BuildDomain(13934), index);
				while (group[name] != null)
				{

					index += PaneScopeAspectDesigner.HideSolution(4112);
					name = string.Format(ImageOptionsAspectDesigner.BuildDomain(13934), index);
				}

				group[name] = firstContainer.OrderPackage;

			}

			return name;
		}

		/// <summary>
		/// Same find-or-generate naming as CleanPage, applied to the argument's QuoteReference
		/// value.
		/// </summary>
		internal string DisposeDirectory(ClientType firstContainer)
		{

			QueueType resources = BuildDialog();
			if (resources == null)
			{

				resources = new QueueType();
				userDataDisposed[SolutionEventArgs.dataDisposed] = resources;
			}

			QueueType group = resources[SolutionEventArgs.parentCategory] as QueueType;
			if (group == null)
			{

				group = new QueueType();
				resources[SolutionEventArgs.parentCategory] = group;
			}

			string name = "";
			foreach (KeyValuePair<ImageList, WindowLoader> entry in group.FindEmulator)
			{

				if (entry.Value == firstContainer.QuoteReference)
				{

					name = entry.Key.DisconnectToolbar;
					break;
				}
			}

			if (name.Length == PaneScopeAspectDesigner.HideSolution(4116))
			{

				int index = PaneScopeAspectDesigner.HideSolution(4120);

				name = string.Format(ImageOptionsAspectDesigner.BuildDomain(13949), index);
				while (group[name] != null)
				{

					index += PaneScopeAspectDesigner.HideSolution(4124);
					name = string.Format(ImageOptionsAspectDesigner.BuildDomain(13949), index);
				}

				group[name] = firstContainer.QuoteReference;

			}

			return name;
		}

		/// <summary>
		/// Uses the same group as ShowBookmark, so names generated by either method are checked
		/// against all entries in that shared group.
		/// </summary>
		internal string CheckDisk(QueueType firstContainer)
		{

			QueueType resources = BuildDialog();
			if (resources == null)
			{

				resources = new QueueType();
				userDataDisposed[SolutionEventArgs.dataDisposed] = resources;
			}

			QueueType group = resources[SolutionEventArgs.handlerInstance] as QueueType;
			if (group == null)
			{

				group = new QueueType();
				resources[SolutionEventArgs.handlerInstance] = group;
			}

			string name = "";
			foreach (KeyValuePair<ImageList, WindowLoader> entry in group.FindEmulator)
			{

				if (entry.Value == firstContainer)
				{

					name = entry.Key.DisconnectToolbar;
					break;
				}
			}

			if (name.Length == PaneScopeAspectDesigner.HideSolution(4128))
			{

				int index = PaneScopeAspectDesigner.HideSolution(4132);

				name = string.Format(ImageOptionsAspectDesigner.BuildDomain(13962), index);
				while (group[name] != null)
				{

					index += PaneScopeAspectDesigner.HideSolution(4136);
					name = string.Format(ImageOptionsAspectDesigner.BuildDomain(13962), index);
				}

				group[name] = firstContainer;

			}

			return name;
		}

		/// <summary>
		/// Shares CheckDisk's group but formats names from its own template, storing the argument's
		/// OrderPackage value.
		/// </summary>
		internal string ShowBookmark(AssistantTable firstContainer)
		{

			QueueType resources = BuildDialog();
			if (resources == null)
			{

				resources = new QueueType();
				userDataDisposed[SolutionEventArgs.dataDisposed] = resources;
			}

			QueueType group = resources[SolutionEventArgs.handlerInstance] as QueueType;
			if (group == null)
			{

				group = new QueueType();
				resources[SolutionEventArgs.handlerInstance] = group;
			}

			string name = "";
			foreach (KeyValuePair<ImageList, WindowLoader> entry in group.FindEmulator)
			{

				if (entry.Value == firstContainer.OrderPackage)
				{

					name = entry.Key.DisconnectToolbar;
					break;
				}
			}

			if (name.Length == PaneScopeAspectDesigner.HideSolution(4140))
			{

				int index = PaneScopeAspectDesigner.HideSolution(4144);

				name = string.Format(ImageOptionsAspectDesigner.BuildDomain(13979), index);
				while (group[name] != null)
				{

					index += PaneScopeAspectDesigner.HideSolution(4148);
					name = string.Format(ImageOptionsAspectDesigner.BuildDomain(13979), index);
				}

				group[name] = firstContainer.OrderPackage;

			}

			return name;
		}

		/// <summary>
		/// Base version finds nothing and returns null; derived providers may override it.
		/// </summary>
		internal virtual AssistantTable CheckTeltanex(string firstContainer)
		{

			return null;
		}

		/// <summary>
		/// Returns the nearest resource dictionary, first on the owner and then on each ancestor in
		/// turn, or null when the chain holds none.
		/// </summary>
		internal QueueType BuildDialog()
		{

			QueueType resources = userDataDisposed[SolutionEventArgs.dataDisposed] as QueueType;
			QueueType current = userDataDisposed;
			while (resources == null)
			{

				QueueType parent = current[SolutionEventArgs.nextOptions] as QueueType;
				// Stops at the top of the chain, and also when a dictionary names itself as
				// parent, which would otherwise loop forever.
				if (parent == null || parent == current)
					break;

				current = parent;

				resources = current[SolutionEventArgs.dataDisposed] as QueueType;
			}

			return resources;
		}

		/// <summary>
		/// Resolves a name within one group, starting at the given dictionary and moving to parents
		/// only while no group of that kind has been seen.
		/// </summary>
		internal static WindowLoader AttachAspect(QueueType firstContainer, ImageList activeAddress, ImageList userDataDisposed)
		{

			WindowLoader result = null;
			QueueType group = null;
			QueueType resources = firstContainer[SolutionEventArgs.dataDisposed] as QueueType;
			QueueType current = firstContainer;
			while (result == null)
			{

				if (resources != null)
				{

					// The group key and the name are both looked up as keys; a missing group
					// leaves the search free to climb.
					group = resources[activeAddress] as QueueType;
					if (group != null)
						result = group[userDataDisposed];
				}

				if (result == null)
				{

					// A nearer group that exists but lacks the name hides any group further up, so
					// the search ends with null instead of climbing.
					if (group != null)
						break;

					QueueType parent = current[SolutionEventArgs.nextOptions] as QueueType;
					// With no parent, a constant decides whether to stop; a dictionary that is its
					// own parent always stops the search.
					if (parent == null ? PaneScopeAspectDesigner.HideSolution(4152) != 0 : parent == current)
						break;

					current = parent;
					resources = current[SolutionEventArgs.dataDisposed] as QueueType;
				}
			}

			return result;
		}

		#endregion

		#region Lookup methods

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public QueueType RemoveToolbar(ImageList firstContainer)
		{
			return AttachAspect(userDataDisposed, SolutionEventArgs.filterDisposed, firstContainer) as QueueType;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public WindowLoader DisposeOutline(ImageList firstContainer)
		{
			return AttachAspect(userDataDisposed, SolutionEventArgs.activeVariable, firstContainer);
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public QueueType BatchBuildDeployment(ImageList firstContainer)
		{
			return AttachAspect(userDataDisposed, SolutionEventArgs.sessionCache, firstContainer) as QueueType;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public WindowLoader DeleteProject(ImageList firstContainer)
		{
			return AttachAspect(userDataDisposed, SolutionEventArgs.previousManager, firstContainer);
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public QueueType DeployPartition(ImageList firstContainer)
		{
			return AttachAspect(userDataDisposed, SolutionEventArgs.cancelInstance, firstContainer) as QueueType;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public QueueType ReplaceTemplate(ImageList firstContainer)
		{
			return AttachAspect(userDataDisposed, SolutionEventArgs.parentCategory, firstContainer) as QueueType;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public QueueType JoinForm(ImageList firstContainer)
		{
			return AttachAspect(userDataDisposed, SolutionEventArgs.handlerInstance, firstContainer) as QueueType;
		}

		/// <summary>
		/// Validates both arguments before anything is changed, so a rejected call leaves the owner
		/// untouched.
		/// </summary>
		public void SortConfig(int firstContainer, AspectContext activeAddress)
		{

			if (firstContainer < PaneScopeAspectDesigner.HideSolution(4156))
				throw new ArgumentOutOfRangeException(ImageOptionsAspectDesigner.BuildDomain(13992));

			if (activeAddress == null)
				throw new ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(14079));

			// Unlike the resource dictionary, the options object is looked up and created only on
			// the owner, never on its ancestors.
			QueueOptions options = userDataDisposed[PartitionSet.activeAddress] as QueueOptions;
			if (options == null)
			{

				options = new QueueOptions();
				userDataDisposed[PartitionSet.activeAddress] = options;
			}

			// Passes the number, converted to double, and then the context's CopyConfig value, in
			// that order.
			options.DisposeOutline(new ConnectionLayout((double)firstContainer));
			options.DisposeOutline(activeAddress.CopyConfig);

		}

		/// <summary>
		/// Base version returns null; derived providers may override it to produce values from the
		/// four inputs.
		/// </summary>
		internal virtual double[] EditStub(
	  double firstContainer,
	  double activeAddress,
	  double userDataDisposed,
	  double currentNode
	  )
		{

			return null;
		}

		#endregion
	}
}
