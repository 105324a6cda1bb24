/*
 * Configures a font shaping plugin. It registers four-character tags, each with a flag mask, on
 * data.ClearStub in a fixed order, with stage objects placed between groups of tags. JoinResource
 * builds a DomainScope that holds the mask looked up for the 'rphf' tag and, when enabled, a
 * CommandStack result. RebuildDeployment later reads that DomainScope back from data.Deploy. The
 * ResourceAttribute, BuilderService and ClientInfo stages each work on the first CloneProcess
 * items of a scope. BuilderService and ClientInfo go cluster by cluster, using ShowAssistant to
 * find where each cluster ends.
 */
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics.Text;
using MivaFen.Logging;
using MivaFen.Xml.Xfa;
#pragma warning disable CS0618

namespace MivaFen.Uwp
{
	internal class ActionOptions : PluginInfo
	{
		/// <summary>
		/// Sets fixed values for the inherited PluginInfo settings; colorInitialized and lastData
		/// are copied from shared static values rather than chosen here.
		/// </summary>
		internal ActionOptions()
		{
			currentData = true;
			pathInstance = false;
			firstOptions = true;
			userDataAvailable = true;
			childContainer = false;
			variable = false;
			addressInitialized = true;
			nextVersion = true;
			categoryCollection = false;
			colorInitialized = TextFileQueue.reasonHeader;
			lastData = StreamContext.lastData;
		}

		/// <summary>
		/// EnableProject registers these tags together in one group, each with the combined
		/// currentData | addressInitialized mask.
		/// </summary>
		private static readonly uint[] _basicFeatureTags =
		{
			ComponentHelper.RebuildActivity('r', 'k', 'r', 'f'),
			ComponentHelper.RebuildActivity('a', 'b', 'v', 'f'),
			ComponentHelper.RebuildActivity('b', 'l', 'w', 'f'),
			ComponentHelper.RebuildActivity('h', 'a', 'l', 'f'),
			ComponentHelper.RebuildActivity('p', 's', 't', 'f'),
			ComponentHelper.RebuildActivity('v', 'a', 't', 'u'),
			ComponentHelper.RebuildActivity('c', 'j', 'c', 't')
		};

		/// <summary>
		/// EnableProject registers these in this order with the versionID mask, right after a null
		/// stage.
		/// </summary>
		internal static readonly uint[] wrapperToken =
		{
			ComponentHelper.RebuildActivity('i', 's', 'o', 'l'),
			ComponentHelper.RebuildActivity('i', 'n', 'i', 't'),
			ComponentHelper.RebuildActivity('m', 'e', 'd', 'i'),
			ComponentHelper.RebuildActivity('f', 'i', 'n', 'a')
		};

		/// <summary>
		/// EnableProject registers this group last, each tag with only the currentData mask.
		/// </summary>
		private static readonly uint[] _presentationFeatureTags =
		{
			ComponentHelper.RebuildActivity('a', 'b', 'v', 's'),
			ComponentHelper.RebuildActivity('b', 'l', 'w', 's'),
			ComponentHelper.RebuildActivity('h', 'a', 'l', 'n'),
			ComponentHelper.RebuildActivity('p', 'r', 'e', 's'),
			ComponentHelper.RebuildActivity('p', 's', 't', 's')
		};

		/// <summary>
		/// The calls run strictly in order, so moving a line moves a tag to the other side of a
		/// stage object. Some UncheckAssembly calls pass null instead of a stage object.
		/// </summary>
		internal override void EnableProject(LineDictionary data)
		{
			data.ClearStub.ReduceComponent(ComponentHelper.RebuildActivity('s', 't', 'c', 'h'), MenuDictionary.versionID, 1);
			data.ClearStub.UncheckAssembly(new StubStream());

			data.ClearStub.ReduceComponent(ComponentHelper.RebuildActivity('c', 'c', 'm', 'p'), MenuDictionary.currentData, 1);
			data.ClearStub.ReduceComponent(ComponentHelper.RebuildActivity('l', 'o', 'c', 'l'), MenuDictionary.currentData, 1);
			data.ClearStub.UncheckAssembly(null);

			data.ClearStub.UncheckAssembly(new TreeNodeSet());

			data.ClearStub.ReduceComponent(ComponentHelper.RebuildActivity('l', 'o', 'c', 'l'), MenuDictionary.addressInitialized, 1);
			data.ClearStub.ReduceComponent(ComponentHelper.RebuildActivity('c', 'c', 'm', 'p'), MenuDictionary.addressInitialized, 1);
			data.ClearStub.ReduceComponent(ComponentHelper.RebuildActivity('n', 'u', 'k', 't'), MenuDictionary.addressInitialized, 1);
			// 'akhn' takes both masks joined with |, unlike the single-mask 'locl', 'ccmp' and
			// 'nukt' just above.
			data.ClearStub.ReduceComponent(ComponentHelper.RebuildActivity('a', 'k', 'h', 'n'), MenuDictionary.currentData | MenuDictionary.addressInitialized, 1);
			data.ClearStub.UncheckAssembly(new ResourceAttribute());

			// 'rphf' is registered just before ClientInfo, which reads the mask that JoinResource
			// looks up for this same tag.
			data.ClearStub.ReduceComponent(ComponentHelper.RebuildActivity('r', 'p', 'h', 'f'), MenuDictionary.currentData | MenuDictionary.addressInitialized, 1);
			data.ClearStub.UncheckAssembly(new ClientInfo());
			data.ClearStub.UncheckAssembly(new ResourceAttribute());
			data.ClearStub.ReduceComponent(ComponentHelper.RebuildActivity('p', 'r', 'e', 'f'), MenuDictionary.currentData | MenuDictionary.addressInitialized, 1);

			data.ClearStub.UncheckAssembly(new BuilderService());
			for (int i = 0; i < _basicFeatureTags.Length; i++)
			{
				data.ClearStub.ReduceComponent(_basicFeatureTags[i], MenuDictionary.currentData | MenuDictionary.addressInitialized, 1);
			}

			data.ClearStub.UncheckAssembly(new PathOptions());

			data.ClearStub.UncheckAssembly(null);
			for (int i = 0; i < wrapperToken.Length; i++)
			{
				data.ClearStub.ReduceComponent(wrapperToken[i], MenuDictionary.versionID, 1);
			}

			data.ClearStub.UncheckAssembly(null);
			for (int i = 0; i < _presentationFeatureTags.Length; i++)
			{
				data.ClearStub.ReduceComponent(_presentationFeatureTags[i], MenuDictionary.currentData, 1);
			}
		}

		/// <summary>
		/// versionID gets the 'rphf' mask; a zero mask makes ClientInfo return at once. lastData
		/// stays null unless BuildAction on HideRegistry is true.
		/// </summary>
		internal override object JoinResource(AddinEditor data)
		{
			DomainScope optimizationApplied = new DomainScope();
			optimizationApplied.versionID = data.DisconnectBookmark.BatchBuildDrive((DomainConverter) ComponentHelper.RebuildActivity('r', 'p', 'h', 'f'));

			if (StubSerializer.BuildAction(data.PublishReference.HideRegistry))
			{
				CommandStack fontReader = new CommandStack();
				optimizationApplied.lastData = (BookmarkInvoker) fontReader.JoinResource(data);
			}

			return optimizationApplied;
		}

		internal override void ToggleMethod(AddinEditor data, ActivityScope scope, OtfFont font)
		{
			SaveGroup(data, scope, font);
		}

		/// <summary>
		/// widths is set before the early false return, so it is always assigned; in the other case
		/// stream.SelectBitmap supplies both the result and widths.
		/// </summary>
		internal override bool ShowReference(ToolboxStream stream, int id, int initializedId, out int widths)
		{
			widths = 0;

			if (Bookmark.SplitAssistant(DiskSettings.RemoveProject(id)))
			{
				return false;
			}

			return stream.SelectBitmap(id, initializedId, out widths);
		}

		internal override void RebuildDeployment(AddinEditor data, ActivityScope scope, OtfFont font)
		{
			// data.Deploy must hold a DomainScope, the type JoinResource returns; any other type
			// throws InvalidCastException.
			DomainScope optimizationApplied = (DomainScope) data.Deploy;

			if (optimizationApplied.lastData != null)
			{
				CommandStack.RebuildDeployment(optimizationApplied.lastData, scope, data.PublishReference.HideRegistry);
			}

			// Only the first CloneProcess entries are updated, so the array can be longer than the
			// item count.
			int count = scope.CloneProcess;
			WindowConverter[] optionsMembers = scope.PublishReference;
			for (int i = 0; i < count; i++)
			{
				optionsMembers[i].PublishReference = PluginFactory.ViewDialog(optionsMembers[i].UnregisterStub);
			}
		}
	}

	internal class ResourceAttribute : FormDictionary
	{
		public ResourceAttribute()
		{

		}

		/// <summary>
		/// Calls DisableDeployment on each of the first CloneProcess items and always returns
		/// false.
		/// </summary>
		public bool EnableClient(AddinEditor data, OtfFont font, ActivityScope scope)
		{
			WindowConverter[] optionsMembers = scope.PublishReference;
			int count = scope.CloneProcess;
			for (int i = 0; i < count; i++)
			{
				optionsMembers[i].DisableDeployment();
			}

			return false;
		}
	}

	internal class BuilderService : FormDictionary
	{
		public BuilderService()
		{

		}

		public bool EnableClient(AddinEditor data, OtfFont font, ActivityScope scope)
		{
			WindowConverter[] items = scope.PublishReference;
			int count = scope.CloneProcess;
			int i = 0;
			// j is the end of the cluster that starts at i. With no items, j stays 0 and the loop
			// never runs. For example, in cluster [0,3), if UncheckOptions is first true at item
			// 1, only item 1 gets 22.
			int j = count != 0 ? scope.ShowAssistant(0) : 0;
			while (i < count)
			{
				for (int k = i; k < j; k++)
				{
					if (items[k].UncheckOptions())
					{
						items[k].PublishReference = 22;
						break;
					}
				}

				// ShowAssistant must return an end past i for the loop to advance.
				i = j;
				j = scope.ShowAssistant(i);
			}

			return false;
		}
	}

	internal class ClientInfo : FormDictionary
	{
		public ClientInfo()
		{

		}

		public bool EnableClient(AddinEditor data, OtfFont font, ActivityScope scope)
		{
			// Reads the 'rphf' mask that JoinResource stored; with zero no item can match, so the
			// stage returns at once.
			int descriptionIndex = ((DomainScope) data.Deploy).versionID;
			if (descriptionIndex == 0)
			{
				return false;
			}

			WindowConverter[] items = scope.PublishReference;
			int count = scope.CloneProcess;
			int i = 0;
			int j = count != 0 ? scope.ShowAssistant(0) : 0;
			while (i < count)
			{
				// The scan stops at the first item that lacks a mask bit, so only the leading run
				// of masked items is checked. For example, with mask 4 and SortImage values
				// 4,4,0,4, only items 0 and 1 are checked, and the first of those whose
				// UncheckOptions is true gets 18.
				for (int k = i; k < j && (items[k].SortImage & descriptionIndex) != 0; k++)
				{
					if (items[k].UncheckOptions())
					{
						items[k].PublishReference = 18;
						break;
					}
				}

				i = j;
				j = scope.ShowAssistant(i);
			}

			return false;
		}
	}
}
