using System;

namespace MivaFen.Inspector
{
	class MethodHelper
	{
		internal DriveResolver SaveAspect { get; set; }
		internal DatabaseQueue OrderComponent { get; set; }
		internal PluginManager ExitToolbar { get; set; }
		internal object EditBuilder { get; set; }
		internal int FreeView { get; set; }
		internal int RemoveGroup { get; set; }
		internal int ShowConnection { get; set; }
		internal int SelectProcess { get; set; }
		internal int DetachVector { get; set; }
		internal int BuildBitmap { get; set; }
		internal bool CloneMenuItem { get; set; }
		internal bool DetachRegistry { get; set; }
		internal bool ResolveNetwork { get; set; }
		internal bool ViewVector { get; set; }
		internal bool LoadReference { get; set; }
		internal bool QuoteComponent { get; set; }
		internal bool ChangeDomain { get; set; }
		internal bool CleanComponent { get; set; }
		internal bool ClearResource { get; set; }
		internal bool ResolveImage { get; set; }
		internal bool SelectIcon { get; set; }
		internal bool SaveDevice { get; set; }
		internal bool ExtractStub { get; set; }
		internal bool AttachCommand { get; set; }
		internal bool FormatTeltanex { get; set; }

		/// <summary>
		/// Resets SaveAspect and OrderComponent, then loads through StubLoader. TestOutline is
		/// called only when ExitToolbar reports ExtractSelection. The return value comes from a
		/// constant, not from the loading result.
		/// </summary>
		internal bool LoadCommand(NetworkDictionary resourceReference,
			PluginFactory factory)
		{
			OrderComponent = factory.SaveLine;
			SaveAspect = new DriveResolver();

			StubLoader loader = new StubLoader(
				resourceReference, OrderComponent);

			loader.AttachNetwork();
			loader.EditSymbol(
				this, factory.RebuildAddin);

			if (ExitToolbar.ExtractSelection)
			{
				EditBuilder = ExitToolbar.TestOutline(this);
			}
			return PaneManagerContextEditor.SaveLine(1467994) != 0;
		}

		internal void IncreaseDockingPane(NetworkDictionary resourceReference,
			PackageSettings settings)
		{
			SaveAspect.DisableAssistant(this,
				resourceReference, settings);
		}

		/// <summary>
		/// Runs each enabled step in turn. An option that falls through to an unsupported branch
		/// throws NotSupportedException, and any earlier step has already run by then.
		/// </summary>
		internal void CheckAddin(NetworkDictionary resourceReference,
			PackageSettings settings)
		{
			if (ResolveImage)
			{
				SaveAspect.AddAssembly(this, resourceReference, settings);
			}
			else if (ExtractStub)
			{
				throw new NotSupportedException();
			}

			if (SelectIcon)
			{
				LineHelper.SelectMenuItem(this, resourceReference, settings);
			}
			else if (SaveDevice)
			{
				throw new NotSupportedException();
			}

			if (FormatTeltanex)
			{
				throw new NotSupportedException();
			}
		}
	}
}
