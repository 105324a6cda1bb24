/*
 * CommandEventArgs subclass that sets a fixed group of inherited flags and registers, on a
 * TeltanexDesigner, an ordered mix of PublishTreeNode values and AddinConverter passes.
 * DetachOptions creates the PageDesigner that SolutionResolver.GeneratePartition stores in
 * GeneratePlugin. That object is what ActivatorQueue and ResolveGroup later cast back.
 * ResolveGroup applies an optional ViewStream step and then assigns RemoveTemplate for every entry
 * from its EditIcon.
 */
namespace MivaFen.Xamarin.iOS
{
	internal class OptionsContext : CommandEventArgs
	{
		/// <summary>
		/// Registered in a loop right after TemplateTable, each with NodeInfo.valuesLength |
		/// NodeInfo.variableAvailable.
		/// </summary>
		private static uint[] idCollection = new uint[]
		{
			ViewProvider.TestIcon(114u, 107u, 114u, 102u),
			ViewProvider.TestIcon(97u, 98u, 118u, 102u),
			ViewProvider.TestIcon(98u, 108u, 119u, 102u),
			ViewProvider.TestIcon(104u, 97u, 108u, 102u),
			ViewProvider.TestIcon(112u, 115u, 116u, 102u),
			ViewProvider.TestIcon(118u, 97u, 116u, 117u),
			ViewProvider.TestIcon(99u, 106u, 99u, 116u)
		};

		/// <summary>
		/// Registered with NodeInfo.activeValues after a null CheckTextFile call. Unlike the other
		/// two arrays, it is internal.
		/// </summary>
		internal static uint[] childReason = new uint[]
		{
			ViewProvider.TestIcon(105u, 115u, 111u, 108u),
			ViewProvider.TestIcon(105u, 110u, 105u, 116u),
			ViewProvider.TestIcon(109u, 101u, 100u, 105u),
			ViewProvider.TestIcon(102u, 105u, 110u, 97u)
		};

		/// <summary>
		/// Registered last, each with NodeInfo.valuesLength only.
		/// </summary>
		private static uint[] queryInstance = new uint[]
		{
			ViewProvider.TestIcon(97u, 98u, 118u, 115u),
			ViewProvider.TestIcon(98u, 108u, 119u, 115u),
			ViewProvider.TestIcon(104u, 97u, 108u, 110u),
			ViewProvider.TestIcon(112u, 114u, 101u, 115u),
			ViewProvider.TestIcon(112u, 115u, 116u, 115u)
		};

		/// <summary>
		/// Sets inherited CommandEventArgs fields. keywordsMap and urlDisposed are copied from
		/// static fields of FunctionAttribute and FunctionScope.
		/// </summary>
		internal OptionsContext()
		{
			this.valuesLength = true;
			this.nextData = false;
			this.variable = true;
			this.handlerInstance = true;
			this.namesSet = false;
			this.lastUrl = false;
			this.variableAvailable = true;
			this.filterHandle = true;
			this.addressCount = false;
			this.keywordsMap = FunctionAttribute.versionSet;
			this.urlDisposed = FunctionScope.urlDisposed;
		}

		/// <summary>
		/// Calls run in source order on ShowActivity, interleaving PublishTreeNode registrations
		/// with CheckTextFile calls. Some of those calls pass a converter and some pass null. Every
		/// registration passes 1u, and ProjectEventArgs appears twice, once on each side of
		/// ActivatorQueue.
		/// </summary>
		internal override void LoadDirectory(TeltanexDesigner activeValues)
		{
			activeValues.ShowActivity.PublishTreeNode(ViewProvider.TestIcon(115u, 116u, 99u, 104u), NodeInfo.activeValues, 1u);
			activeValues.ShowActivity.CheckTextFile(new MethodLoader());
			activeValues.ShowActivity.PublishTreeNode(ViewProvider.TestIcon(99u, 99u, 109u, 112u), NodeInfo.valuesLength, 1u);
			activeValues.ShowActivity.PublishTreeNode(ViewProvider.TestIcon(108u, 111u, 99u, 108u), NodeInfo.valuesLength, 1u);
			activeValues.ShowActivity.CheckTextFile(null);
			activeValues.ShowActivity.CheckTextFile(new ContextScope());
			activeValues.ShowActivity.PublishTreeNode(ViewProvider.TestIcon(108u, 111u, 99u, 108u), NodeInfo.variableAvailable, 1u);
			activeValues.ShowActivity.PublishTreeNode(ViewProvider.TestIcon(99u, 99u, 109u, 112u), NodeInfo.variableAvailable, 1u);
			activeValues.ShowActivity.PublishTreeNode(ViewProvider.TestIcon(110u, 117u, 107u, 116u), NodeInfo.variableAvailable, 1u);
			activeValues.ShowActivity.PublishTreeNode(ViewProvider.TestIcon(97u, 107u, 104u, 110u), NodeInfo.valuesLength | NodeInfo.variableAvailable, 1u);
			activeValues.ShowActivity.CheckTextFile(new ProjectEventArgs());
			activeValues.ShowActivity.PublishTreeNode(ViewProvider.TestIcon(114u, 112u, 104u, 102u), NodeInfo.valuesLength | NodeInfo.variableAvailable, 1u);
			activeValues.ShowActivity.CheckTextFile(new ActivatorQueue());
			activeValues.ShowActivity.CheckTextFile(new ProjectEventArgs());
			activeValues.ShowActivity.PublishTreeNode(ViewProvider.TestIcon(112u, 114u, 101u, 102u), NodeInfo.valuesLength | NodeInfo.variableAvailable, 1u);
			activeValues.ShowActivity.CheckTextFile(new TemplateTable());
			for (int i = 0; i < OptionsContext.idCollection.Length; i++)
			{
				activeValues.ShowActivity.PublishTreeNode(OptionsContext.idCollection[i], NodeInfo.valuesLength | NodeInfo.variableAvailable, 1u);
			}
			activeValues.ShowActivity.CheckTextFile(new ConditionLoader());
			activeValues.ShowActivity.CheckTextFile(null);
			for (int i = 0; i < OptionsContext.childReason.Length; i++)
			{
				activeValues.ShowActivity.PublishTreeNode(OptionsContext.childReason[i], NodeInfo.activeValues, 1u);
			}
			activeValues.ShowActivity.CheckTextFile(null);
			for (int i = 0; i < OptionsContext.queryInstance.Length; i++)
			{
				activeValues.ShowActivity.PublishTreeNode(OptionsContext.queryInstance[i], NodeInfo.valuesLength, 1u);
			}
		}

		internal override object DetachOptions(SolutionResolver activeValues)
		{
			PageDesigner pageDesigner = new PageDesigner();
			// This int becomes the mask ActivatorQueue tests. It comes from JoinVector on the
			// resolver's VectorService.
			pageDesigner.activeValues = activeValues.RemoveTemplate.JoinVector((FunctionSite)ViewProvider.TestIcon(114u, 112u, 104u, 102u));
			// ViewStream state is built only when JoinLine accepts the ConfigScope's
			// DisconnectWindow. Otherwise urlDisposed stays null, which ResolveGroup checks.
			if (ConnectionEventArgs.JoinLine(activeValues.RegisterImage.DisconnectWindow))
			{
				ViewStream viewStream = new ViewStream();
				pageDesigner.urlDisposed = (WindowSettings)viewStream.DetachOptions(activeValues);
			}
			return pageDesigner;
		}

		internal override void IncreaseNode(SolutionResolver activeValues, DriveResolver urlDisposed, MivaFen.Graphics.Fonts.Otf.OtfFont keywordsMap)
		{
			base.SearchTemplate(activeValues, urlDisposed, keywordsMap);
		}

		internal override bool PrintAssembly(MenuLayout activeValues, int urlDisposed, int keywordsMap, out int versionSet)
		{
			versionSet = 0;
			// Returns false with versionSet 0 when SymbolList.GenerateDeployment accepts
			// ProjectCollection.RemoveDirectory(urlDisposed). Otherwise the MenuLayout's
			// DiskProvider decides through FindXmlFile.
			if (SymbolList.GenerateDeployment(ProjectCollection.RemoveDirectory(urlDisposed)))
			{
				return false;
			}
			return activeValues.FindXmlFile(urlDisposed, keywordsMap, out versionSet);
		}

		internal override void ResolveGroup(SolutionResolver activeValues, DriveResolver urlDisposed, MivaFen.Graphics.Fonts.Otf.OtfFont keywordsMap)
		{
			// The cast expects GeneratePlugin to hold the PageDesigner from DetachOptions. Any
			// other type throws InvalidCastException, and null throws on the next line.
			PageDesigner pageDesigner = (PageDesigner)activeValues.GeneratePlugin;
			if (pageDesigner.urlDisposed != null)
			{
				ViewStream.ResolveGroup(pageDesigner.urlDisposed, urlDisposed, activeValues.RegisterImage.DisconnectWindow);
			}
			int insertOutline = urlDisposed.InsertOutline;
			FileProvider[] registerImage = urlDisposed.RegisterImage;
			// Every entry's RemoveTemplate is overwritten from
			// StreamDictionary.SearchControl(EditIcon), replacing any earlier value. These are the
			// values the AddinConverter passes compare and set.
			for (int i = 0; i < insertOutline; i++)
			{
				registerImage[i].RemoveTemplate = StreamDictionary.SearchControl(registerImage[i].EditIcon);
			}
		}
	}
}
