/*
 * Adapts a SymbolDictionary to the WindowSite interface by wrapping its three arrays,
 * DeleteReference, ReplaceVector and DisableAspect, in new NodeContext objects on every call.
 * DisconnectGroup and ClearAction both pack those contexts into a StreamHelper and pass array
 * lengths to base-class routines. The dictionary is the only state kept between calls.
 */
namespace MivaFen.Win
{
	#region class ServerResolver

	internal class ServerResolver : WindowSite
	{
		private SymbolDictionary reasonSet;

		// <summary>
		// ServerResolver constructor.
		// </summary>
		// <param name="previousFont">SymbolDictionary</param>
		internal ServerResolver(SymbolDictionary previousFont)
		{
			reasonSet = previousFont;
		}

		/// <summary>
		/// NodeContext and StreamHelper objects are rebuilt on each call, so nothing carries over
		/// from earlier calls. The StreamHelper takes ReplaceVector first, DeleteReference third
		/// and DisableAspect fifth, with null in the other slots.
		/// </summary>
		public override bool DisconnectGroup(DeviceResolver previousFont)
		{
			WindowSite.NodeContext isMS = new WindowSite.NodeContext(reasonSet.DeleteReference);

			StreamHelper isSymbol = new StreamHelper(new WindowSite.NodeContext(reasonSet.ReplaceVector), null, isMS, null, new WindowSite.NodeContext(reasonSet.DisableAspect), null);

			return LoadActivator(previousFont, reasonSet.DeleteReference.Length - 1, isMS.CleanSelection, 1, reasonSet.ReplaceVector.Length, reasonSet.DisableAspect.Length, reasonSet.FreeConfig, isSymbol);
		}

		public override bool ClearAction(PluginQueue previousFont)
		{
			// If the dictionary rejects the value taken from the plugin queue, the method returns
			// false without building any contexts.
			if (!reasonSet.PublishAddin(previousFont.ExitTemplate.OrderDomain().ClearPartition))
			{
				return false;
			}

			WindowSite.NodeContext isMS = new WindowSite.NodeContext(reasonSet.DeleteReference);
			WindowSite.NodeContext isLogin = new WindowSite.NodeContext(reasonSet.ReplaceVector);
			WindowSite.NodeContext isMS2 = new WindowSite.NodeContext(reasonSet.DisableAspect);

			StreamHelper isSymbol = new StreamHelper(isLogin, null, isMS, null, isMS2, null);

			// Unlike DisconnectGroup, all three contexts are kept in locals so that their
			// CleanSelection values can be passed along.
			return DetachControl(previousFont, reasonSet.DeleteReference.Length - 1, isMS.CleanSelection, 1, isLogin.CleanSelection, reasonSet.ReplaceVector.Length, isMS2.CleanSelection, reasonSet.DisableAspect.Length, reasonSet.FreeConfig, isSymbol);
		}

		protected override DatabaseSite.PaneCollection FreeSelection()
		{
			return new WindowSite.NodeContext(reasonSet.DeleteReference);
		}

		protected override DatabaseSite.PaneCollection BuildControl()
		{
			return new WindowSite.NodeContext(reasonSet.DisableAspect);
		}

		protected override DatabaseSite.PaneCollection CopyTextFile()
		{
			return new WindowSite.NodeContext(reasonSet.ReplaceVector);
		}
	}
	#endregion ServerResolver
}
