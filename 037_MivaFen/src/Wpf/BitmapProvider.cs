/*
 * Defines a base provider class, a factory that chooses its subclass, and a scanning routine over
 * a layout's items that subclasses can reuse. DisposeFile switches on the StoreService's
 * FormatResource.OrderAssistant value and returns a new ConfigEditor, TemplateHelper, PathScope,
 * StoreScope, AssistantInvoker, AssistantEditor or NodeInvoker. Subclass constructors set the
 * protected flag fields, and callers read them back through the read-only properties.
 * UnregisterAssembly walks a DeploymentLayout one position at a time. It picks a pair table by
 * ReplaceFunction.DeleteConnection and compares the ExtractIcon values of the current and next
 * items against it, running ClearCommand on each match before a closing UpdateQueue call.
 */
using System;
using System.Windows;
using MivaFen.Graphics;
using MivaFen.Graphics.FillPatterns;
using MivaFen.Graphics.Text;
using System.Windows.Controls;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Functions;
using MivaFen.Graphics.Optimization;
using has.StoreKingly.MapClary;
using MivaFen.Graphics.Text.Rendering;
using MivaFen.GraphicsModel;
using System.Windows.Threading;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
    /// <summary>
    /// Hooks that a subclass does not override either throw NotImplementedException or, for
    /// DisconnectBitmap and CopyAspect, return false with their out values zeroed. A subclass
    /// therefore only overrides the steps it supports, and callers must not invoke a throwing hook
    /// on a provider that lacks its override.
    /// </summary>
    internal class BitmapProvider
    {
		#region Private fields

		/// <summary>
		/// Evaluates to 32, which is 1 shifted left five places. Every method in this class also
		/// names a parameter activeCancel, so inside those methods the name refers to the parameter
		/// and not to this constant.
		/// </summary>
		internal const int activeCancel = 1 << 5;

		#endregion

		#region Public properties

		/// <summary>
		/// Read-only access to the protected Package field. Subclass constructors assign that
		/// field; PaneTable, for example, sets it to Package.optionsHandle.
		/// </summary>
		internal Package OrderComponent
		{
			get
			{
				return optionsHandle;
			}
		}

		/// <summary>
		/// No field backs this property, so it returns false for every instance. It is not virtual,
		/// so a subclass cannot override it.
		/// </summary>
		internal bool FindAddin
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Unlike most properties here, this one can be written, so outside code can replace the
		/// ServerSite after construction as well as read the value the subclass constructor put
		/// there.
		/// </summary>
		internal ServerSite InsertStub
		{
			get
			{
				return handlerToken;
			}
			set
			{
				handlerToken = value;
			}
		}

		/// <summary>
		/// This setter is the only way a subclass can change the private uint field dataCount.
		/// Inside DisconnectBitmap and CopyAspect, out parameters with the same name shadow that
		/// field, so those methods never write it.
		/// </summary>
		internal uint JoinIcon
		{
			get
			{
				return dataCount;
			}
			set
			{
				dataCount = value;
			}
		}

		/// <summary>
		/// This flag and the read-only flags that follow each return one protected bool that a
		/// subclass constructor sets. PaneTable sets managerDisposed to true, so this property
		/// reads true for it.
		/// </summary>
		internal bool DisconnectTeltanex
		{
			get
			{
				return managerDisposed;
			}
		}

		/// <summary>
		/// PaneTable sets currentGenerator to false, so a PaneTable reports false here.
		/// </summary>
		internal bool ExtractStore
		{
			get
			{
				return currentGenerator;
			}
		}

		/// <summary>
		/// PaneTable sets rootKeywords to true.
		/// </summary>
		internal bool CloseAspect
		{
			get
			{
				return rootKeywords;
			}
		}

		internal bool GenerateRegistry
		{
			get
			{
				return uriInstance;
			}
		}

		/// <summary>
		/// PaneTable sets lineLength to false.
		/// </summary>
		internal bool ViewComponent
		{
			get
			{
				return lineLength;
			}
		}

		internal bool RemoveWindow
		{
			get
			{
				return parentFilter;
			}
		}

		internal bool DeployImage
		{
			get
			{
				return propStoreHandle;
			}
		}

		/// <summary>
		/// PaneTable sets childUserData to false but childId to true, so for it this property reads
		/// false and InsertMenuItem below reads true.
		/// </summary>
		internal bool RegisterComponent
		{
			get
			{
				return childUserData;
			}
		}

		internal bool InsertMenuItem
		{
			get
			{
				return childId;
			}
		}

		#endregion

		/// <summary>
		/// The base hooks from here on throw unless a subclass overrides them. PaneTable overrides
		/// this one to feed its codes to the StoreService's JoinNode.
		/// </summary>
		internal virtual void ResolvePackage(StoreService activeCancel)
		{
			throw new NotImplementedException();
		}

		internal virtual void OrderPartition(StoreService activeCancel)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// PaneTable's override builds and returns a SolutionEventArgs. The base version has no
		/// default result and throws.
		/// </summary>
		internal virtual object UpdateQueue(PluginInfo activeCancel)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// PaneTable overrides this to run the shared UnregisterAssembly scan.
		/// </summary>
		internal virtual void SelectEditor(PluginInfo activeCancel, DeploymentLayout optionsHandle, OtfFont handlerToken)
		{
			throw new NotImplementedException();
		}

		internal virtual void EditSelection(PluginInfo activeCancel, DeploymentLayout optionsHandle, OtfFont handlerToken)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Default for a provider without its own logic: it sets both out values to 0 and returns
		/// false. C# requires every out parameter to be assigned on each path, so the zeroing is
		/// needed even though callers should check the false result first.
		/// </summary>
		internal virtual bool DisconnectBitmap(ClientStream activeCancel, int optionsHandle, out int handlerToken, out int dataCount)
		{
			handlerToken = 0;
			dataCount = 0;
			return false;
		}

		/// <summary>
		/// Same default as DisconnectBitmap: dataCount is 0 and the result is false. PaneTable's
		/// override may instead pass the call through to ClientStream.ChangeActivity.
		/// </summary>
		internal virtual bool CopyAspect(ClientStream activeCancel, int optionsHandle, int handlerToken, out int dataCount)
		{
			dataCount = 0;
			return false;
		}

		internal virtual void CleanDialog(PluginInfo activeCancel, DeploymentLayout optionsHandle, int handlerToken, int dataCount)
		{
			throw new NotImplementedException();
		}

		internal virtual void NavigateForm(PluginInfo activeCancel, DeploymentLayout optionsHandle, OtfFont handlerToken)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Calls CleanForm on the layout with the fixed argument 9676, then calls DisposeProcess on
		/// the object that LoadMemory returns. The order is the order of these two statements.
		/// </summary>
		static void CloneDeployment(DeploymentLayout activeCancel)
		{
			var optionsHandle = activeCancel.CleanForm(9676);
			activeCancel.LoadMemory().DisposeProcess();
		}

		/// <summary>
		/// UnregisterAssembly calls this after a matched pair. It runs CloneDeployment before
		/// DisconnectBitmap, so in that iteration the layout receives CleanForm(9676) and
		/// DisposeProcess before its second DisconnectBitmap call.
		/// </summary>
		static void ClearCommand(DeploymentLayout activeCancel)
		{
			CloneDeployment(activeCancel);
			var optionsHandle = activeCancel.DisconnectBitmap();
		}

		/// <summary>
		/// Chooses the provider subclass from activeCancel.FormatResource.OrderAssistant and
		/// returns a new instance on every call. No instance is cached, so two calls with the same
		/// code give two separate objects.
		/// </summary>
		internal static BitmapProvider DisposeFile(StoreService activeCancel)
		{
			BitmapProvider optionsHandle;
			// Most listed codes map to ConfigEditor. keywordsInitialized and activeFont give
			// TemplateHelper, lastCategory gives PathScope, parentCaption gives StoreScope,
			// propStoreList gives AssistantInvoker and managerDisposed gives AssistantEditor.
			switch (activeCancel.FormatResource.OrderAssistant)
			{
				case AspectConverter.captionList: optionsHandle = new ConfigEditor(); break;
				case AspectConverter.previousWrapper: optionsHandle = new ConfigEditor(); break;
				case AspectConverter.colorPosition: optionsHandle = new ConfigEditor(); break;
				case AspectConverter.rootQuery: optionsHandle = new ConfigEditor(); break;
				case AspectConverter.activeUserData: optionsHandle = new ConfigEditor(); break;
				case AspectConverter.versionLength: optionsHandle = new ConfigEditor(); break;
				case AspectConverter.keywordsHandle: optionsHandle = new ConfigEditor(); break;
				case AspectConverter.syncObjectID: optionsHandle = new ConfigEditor(); break;
				case AspectConverter.namesSet: optionsHandle = new ConfigEditor(); break;
				case AspectConverter.keywordsInitialized: optionsHandle = new TemplateHelper(); break;
				case AspectConverter.activeFont: optionsHandle = new TemplateHelper(); break;
				case AspectConverter.lastCategory: optionsHandle = new PathScope(); break;
				case AspectConverter.childUserData: optionsHandle = new ConfigEditor(); break;
				case AspectConverter.childId: optionsHandle = new ConfigEditor(); break;
				case AspectConverter.previousLock: optionsHandle = new ConfigEditor(); break;
				case AspectConverter.childManager: optionsHandle = new ConfigEditor(); break;
				case AspectConverter.previousOutput: optionsHandle = new ConfigEditor(); break;
				case AspectConverter.namesCache: optionsHandle = new ConfigEditor(); break;
				case AspectConverter.cancelHandle: optionsHandle = new ConfigEditor(); break;
				case AspectConverter.dataEnabled: optionsHandle = new ConfigEditor(); break;
				case AspectConverter.parentCaption: optionsHandle = new StoreScope(); break;
				case AspectConverter.outputMap: optionsHandle = new ConfigEditor(); break;
				case AspectConverter.propStoreList: optionsHandle = new AssistantInvoker(); break;
				case AspectConverter.managerDisposed: optionsHandle = new AssistantEditor(); break;


				// Any code without a case here falls back to NodeInvoker, so the method never
				// returns null.
				default:
					optionsHandle = new NodeInvoker();
					break;
			}
			return optionsHandle;
		}


		#region Private fields

		/// <summary>
		/// These fields back the properties above. The protected ones are assigned in subclass
		/// constructors such as PaneTable's.
		/// </summary>
		protected Package optionsHandle;
		protected ServerSite handlerToken;
		/// <summary>
		/// Private, so subclasses and outside code reach it only through JoinIcon.
		/// </summary>
		uint dataCount;
		protected bool managerDisposed;
		protected bool currentGenerator;
		protected bool rootKeywords;
		protected bool uriInstance;
		protected bool lineLength;
		protected bool parentFilter;
		protected bool propStoreHandle;
		protected bool childUserData;
		protected bool childId;

		#endregion

		/// <summary>
		/// A nested ConfigOptions whose DeployPartition returns false without reading any of its
		/// arguments. LineToken has the same method signature but marks items before it returns
		/// false.
		/// </summary>
		internal class MemorySet : ConfigOptions
		{
			public MemorySet()
			{
			}

			public bool DeployPartition(PluginInfo activeCancel, OtfFont optionsHandle, DeploymentLayout handlerToken)
			{
				return false;
			}
		}

		/// <summary>
		/// Runs the pair scan described below on the layout, then calls UpdateQueue on it.
		/// Subclasses reach this method through their own hooks, as PaneTable.SelectEditor does.
		/// </summary>
		internal void UnregisterAssembly(PluginInfo activeCancel, DeploymentLayout optionsHandle, OtfFont handlerToken)
		{
			// If the bit with value 16 is set in reasonAvailable, the method returns at once, so
			// DisposeFile, the scan and UpdateQueue are all skipped.
			if ((optionsHandle.reasonAvailable & 16) != 0)
				return;

			// DisposeFile runs before the count is read, so the count reflects the layout after
			// that call.
			optionsHandle.DisposeFile();
			// The count is read once here. Every loop below compares against this snapshot, even
			// if DisconnectProcess would report a different value later in the scan.
			var optionsHandle_count = optionsHandle.DisconnectProcess;
			// DeleteConnection chooses which pair table applies. A value without a case skips the
			// scan entirely but still reaches DisposeFile before it and UpdateQueue after it.
			switch (optionsHandle.ReplaceFunction.DeleteConnection)
			{
				case NetworkInvoker.managerDisposed:
                    // Each branch restarts at position 0. The condition keeps JoinXmlFile + 1
                    // below the count, matching the pair read through RegisterTreeNode() and
                    // RegisterTreeNode(1). The loop ends only when calls in its body raise
                    // JoinXmlFile.
                    optionsHandle.JoinXmlFile = 0;
                    while (optionsHandle.JoinXmlFile + 1 < optionsHandle_count)
                    {
                        // Cleared on every iteration, so a match triggers ClearCommand for that
                        // position only.
                        var command_redundancy = false;
                        // Example: current 0x0905 followed by 0x093A sets the flag. The iteration
                        // then calls DisconnectBitmap and ClearCommand, which runs
                        // CleanForm(9676), DisposeProcess and a second DisconnectBitmap.
                        switch (optionsHandle.RegisterTreeNode().ExtractIcon)
                        {
                            case 0x0905:
                                switch (optionsHandle.RegisterTreeNode(1).ExtractIcon)
                                {
                                    // A second value not in this list leaves the flag false, and
                                    // the iteration makes only the single DisconnectBitmap call
                                    // below.
                                    case 0x093A: case 0x093B: case 0x093E:
                                    case 0x0945: case 0x0946: case 0x0949:
                                    case 0x094A: case 0x094B: case 0x094C:
                                    case 0x094F: case 0x0956: case 0x0957:
                                        command_redundancy = true;
                                        break;
                                }
                                break;
                            case 0x0906:
                                switch (optionsHandle.RegisterTreeNode(1).ExtractIcon)
                                {
                                    case 0x093A:
                                    case 0x0945: case 0x0946: case 0x0947: case 0x0948:
                                        command_redundancy = true;
                                        break;
                                }
                                break;
                            // A leading value with one allowed partner is compared directly
                            // instead of through a nested switch; after 0x0909, only 0x0941
                            // matches.
                            case 0x0909:
                                command_redundancy = 0x0941 == optionsHandle.RegisterTreeNode(1).ExtractIcon;
                                break;
                            case 0x090F:
                                switch (optionsHandle.RegisterTreeNode(1).ExtractIcon)
                                {
                                    case 0x0945: case 0x0946: case 0x0947:
                                        command_redundancy = true;
                                        break;
                                }
                                break;
                            // This is a three-item match. The bound check JoinXmlFile + 2 < count
                            // comes before RegisterTreeNode(2), so the third item is read only
                            // when its position is inside the snapshot count; otherwise the &&
                            // stops before that call.
                            case 0x0930:
                                if (0x094D == optionsHandle.RegisterTreeNode(1).ExtractIcon
                                    && optionsHandle.JoinXmlFile + 2 < optionsHandle_count
                                    && 0x0907 == optionsHandle.RegisterTreeNode(2).ExtractIcon)
                                {
                                    // For the run 0x0930, 0x094D, 0x0907, this iteration calls
                                    // DisconnectBitmap three times: once here, once as the usual
                                    // call below, and once inside ClearCommand.
                                    optionsHandle.DisconnectBitmap();
                                    command_redundancy = true;
                                }
                                break;
                        }

                        // This call runs on every iteration, matched or not, and always before
                        // ClearCommand. Moving it would change the point in the scan at which
                        // CleanForm and DisposeProcess run.
                        var ret = optionsHandle.DisconnectBitmap();
                        if (command_redundancy)
                            ClearCommand(optionsHandle);
                    }
					break;
				// Same loop shape as the branch above, with a different table; each entry pairs
				// one leading value with its allowed next values.
				case NetworkInvoker.currentGenerator:
                    optionsHandle.JoinXmlFile = 0;
                    while (optionsHandle.JoinXmlFile + 1 < optionsHandle_count)
                    {
                        var command_redundancy = false;
                        switch (optionsHandle.RegisterTreeNode().ExtractIcon)
                        {
                            // Each leading value in this table has exactly one partner; for
                            // example, 0x0985 matches only when 0x09BE follows.
                            case 0x0985:
                                command_redundancy = 0x09BE == optionsHandle.RegisterTreeNode(1).ExtractIcon;
                                break;
                            case 0x098B:
                                command_redundancy = 0x09C3 == optionsHandle.RegisterTreeNode(1).ExtractIcon;
                                break;
                            case 0x098C:
                                command_redundancy = 0x09E2 == optionsHandle.RegisterTreeNode(1).ExtractIcon;
                                break;
                        }

                        var ret = optionsHandle.DisconnectBitmap();
                        if (command_redundancy)
                            ClearCommand(optionsHandle);
                    }
					break;
				case NetworkInvoker.rootKeywords:
                    optionsHandle.JoinXmlFile = 0;
                    while (optionsHandle.JoinXmlFile + 1 < optionsHandle_count)
                    {
                        var command_redundancy = false;
                        switch (optionsHandle.RegisterTreeNode().ExtractIcon)
                        {
                            // Three leading values here, each with its own list of three allowed
                            // partners.
                            case 0x0A05:
                                switch (optionsHandle.RegisterTreeNode(1).ExtractIcon)
                                {
                                    case 0x0A3E:
                                    case 0x0A48:
                                    case 0x0A4C:
                                        command_redundancy = true;
                                        break;
                                }
                                break;
                            case 0x0A72:
                                switch (optionsHandle.RegisterTreeNode(1).ExtractIcon)
                                {
                                    case 0x0A3F:
                                    case 0x0A40:
                                    case 0x0A47:
                                        command_redundancy = true;
                                        break;
                                }
                                break;
                            case 0x0A73:
                                switch (optionsHandle.RegisterTreeNode(1).ExtractIcon)
                                {
                                    case 0x0A41:
                                    case 0x0A42:
                                    case 0x0A4B:
                                        command_redundancy = true;
                                        break;
                                }
                                break;
                        }
                        var ret = optionsHandle.DisconnectBitmap();
                        if (command_redundancy)
                            ClearCommand(optionsHandle);
                    }
					break;
				case NetworkInvoker.uriInstance:
                    optionsHandle.JoinXmlFile = 0;
                    while (optionsHandle.JoinXmlFile + 1 < optionsHandle_count)
                    {
                        var command_redundancy = false;
                        switch (optionsHandle.RegisterTreeNode().ExtractIcon)
                        {
                            case 0x0A85:
                                switch (optionsHandle.RegisterTreeNode(1).ExtractIcon)
                                {
                                    case 0x0ABE:
                                    case 0x0AC5:
                                    case 0x0AC7:
                                    case 0x0AC8:
                                    case 0x0AC9:
                                    case 0x0ACB:
                                    case 0x0ACC:
                                        command_redundancy = true;
                                        break;
                                }
                                break;
                            // 0x0AC5 is also a partner of 0x0A85 above. In a run 0x0A85, 0x0AC5,
                            // 0x0ABE, the pair starting at 0x0AC5 can match as well if the scan
                            // reaches that position.
                            case 0x0AC5:
                                command_redundancy = 0x0ABE == optionsHandle.RegisterTreeNode(1).ExtractIcon;
                                break;
                        }

                        var ret = optionsHandle.DisconnectBitmap();
                        if (command_redundancy)
                            ClearCommand(optionsHandle);
                    }
					break;
				case NetworkInvoker.lineLength:
                    optionsHandle.JoinXmlFile = 0;
                    while (optionsHandle.JoinXmlFile + 1 < optionsHandle_count)
                    {
                        var command_redundancy = false;
                        switch (optionsHandle.RegisterTreeNode().ExtractIcon)
                        {
                            case 0x0B05:
                                command_redundancy = 0x0B3E == optionsHandle.RegisterTreeNode(1).ExtractIcon;
                                break;
                            // Case fall-through lets two leading values share one partner: 0x0B0F
                            // or 0x0B13 followed by 0x0B57.
                            case 0x0B0F:
                            case 0x0B13:
                                command_redundancy = 0x0B57 == optionsHandle.RegisterTreeNode(1).ExtractIcon;
                                break;
                        }

                        var ret = optionsHandle.DisconnectBitmap();
                        if (command_redundancy)
                            ClearCommand(optionsHandle);
                    }
					break;
				case NetworkInvoker.dataCount:
                    optionsHandle.JoinXmlFile = 0;
                    while (optionsHandle.JoinXmlFile + 1 < optionsHandle_count)
                    {
                        var command_redundancy = false;
                        // This table holds a single pair, 0x0B85 followed by 0x0BC2.
                        switch (optionsHandle.RegisterTreeNode().ExtractIcon)
                        {
                            case 0x0B85:
                                command_redundancy = 0x0BC2 == optionsHandle.RegisterTreeNode(1).ExtractIcon;
                                break;
                        }

                        var ret = optionsHandle.DisconnectBitmap();
                        if (command_redundancy)
                            ClearCommand(optionsHandle);
                    }
					break;
				case NetworkInvoker.parentFilter:
                    optionsHandle.JoinXmlFile = 0;
                    while (optionsHandle.JoinXmlFile + 1 < optionsHandle_count)
                    {
                        var command_redundancy = false;
                        switch (optionsHandle.RegisterTreeNode().ExtractIcon)
                        {
                            case 0x0C12:
                                switch (optionsHandle.RegisterTreeNode(1).ExtractIcon)
                                {
                                    case 0x0C4C:
                                    case 0x0C55:
                                        command_redundancy = true;
                                        break;
                                }
                                break;
                            // 0x0C55 is accepted after 0x0C12 as well as after each of these three
                            // values.
                            case 0x0C3F:
                            case 0x0C46:
                            case 0x0C4A:
                                command_redundancy = 0x0C55 == optionsHandle.RegisterTreeNode(1).ExtractIcon;
                                break;
                        }

                        var ret = optionsHandle.DisconnectBitmap();
                        if (command_redundancy)
                            ClearCommand(optionsHandle);
                    }
					break;
				case NetworkInvoker.propStoreHandle:
                    optionsHandle.JoinXmlFile = 0;
                    while (optionsHandle.JoinXmlFile + 1 < optionsHandle_count)
                    {
                        var command_redundancy = false;
                        switch (optionsHandle.RegisterTreeNode().ExtractIcon)
                        {
                            // Both leading values accept only 0x0CBE as the next item.
                            case 0x0C89:
                            case 0x0C8B:
                                command_redundancy = 0x0CBE == optionsHandle.RegisterTreeNode(1).ExtractIcon;
                                break;
                            case 0x0C92:
                                command_redundancy = 0x0CCC == optionsHandle.RegisterTreeNode(1).ExtractIcon;
                                break;
                        }

                        var ret = optionsHandle.DisconnectBitmap();
                        if (command_redundancy)
                            ClearCommand(optionsHandle);
                    }
					break;
				case NetworkInvoker.childUserData:
                    optionsHandle.JoinXmlFile = 0;
                    while (optionsHandle.JoinXmlFile + 1 < optionsHandle_count)
                    {
                        var command_redundancy = false;
                        switch (optionsHandle.RegisterTreeNode().ExtractIcon)
                        {
                            // 0x0D57 is accepted after 0x0D07 and 0x0D09 here, and again after
                            // 0x0D12 below.
                            case 0x0D07:
                            case 0x0D09:
                                command_redundancy = 0x0D57 == optionsHandle.RegisterTreeNode(1).ExtractIcon;
                                break;
                            case 0x0D0E:
                                command_redundancy = 0x0D46 == optionsHandle.RegisterTreeNode(1).ExtractIcon;
                                break;
                            case 0x0D12:
                                switch (optionsHandle.RegisterTreeNode(1).ExtractIcon)
                                {
                                    case 0x0D3E:
                                    case 0x0D57:
                                        command_redundancy = true;
                                        break;
                                }
                                break;
                        }

                        var ret = optionsHandle.DisconnectBitmap();
                        if (command_redundancy)
                            ClearCommand(optionsHandle);
                    }
					break;
				case NetworkInvoker.managerPosition:
                    optionsHandle.JoinXmlFile = 0;
                    while (optionsHandle.JoinXmlFile + 1 < optionsHandle_count)
                    {
                        var command_redundancy = false;
                        switch (optionsHandle.RegisterTreeNode().ExtractIcon)
                        {
                            case 0x0D85:
                                switch (optionsHandle.RegisterTreeNode(1).ExtractIcon)
                                {
                                    case 0x0DCF:
                                    case 0x0DD0:
                                    case 0x0DD1:
                                        command_redundancy = true;
                                        break;
                                }
                                break;
                            // These three leading values share the single partner 0x0DDF.
                            case 0x0D8B:
                            case 0x0D8F:
                            case 0x0D94:
                                command_redundancy = 0x0DDF == optionsHandle.RegisterTreeNode(1).ExtractIcon;
                                break;
                            case 0x0D8D:
                                command_redundancy = 0x0DD8 == optionsHandle.RegisterTreeNode(1).ExtractIcon;
                                break;
                            // 0x0D91 has the longest partner list in this table, six values.
                            case 0x0D91:
                                switch (optionsHandle.RegisterTreeNode(1).ExtractIcon)
                                {
                                    case 0x0DCA:
                                    case 0x0DD9:
                                    case 0x0DDA:
                                    case 0x0DDC:
                                    case 0x0DDD:
                                    case 0x0DDE:
                                        command_redundancy = true;
                                        break;
                                }
                                break;
                        }

                        var ret = optionsHandle.DisconnectBitmap();
                        if (command_redundancy)
                            ClearCommand(optionsHandle);
                    }
					break;
				case NetworkInvoker.childLock:
                    optionsHandle.JoinXmlFile = 0;
                    while (optionsHandle.JoinXmlFile + 1 < optionsHandle_count)
                    {
                        var command_redundancy = false;
                        switch (optionsHandle.RegisterTreeNode().ExtractIcon)
                        {
                            // The codes in this table and the ones that follow are larger than
                            // 0xFFFF, so ExtractIcon must hold such values for any of them to
                            // match.
                            case 0x11005:
                                command_redundancy = 0x11038 == optionsHandle.RegisterTreeNode(1).ExtractIcon;
                                break;
                            case 0x1100B:
                                command_redundancy = 0x1103E == optionsHandle.RegisterTreeNode(1).ExtractIcon;
                                break;
                            case 0x1100F:
                                command_redundancy = 0x11042 == optionsHandle.RegisterTreeNode(1).ExtractIcon;
                                break;
                        }

                        var ret = optionsHandle.DisconnectBitmap();
                        if (command_redundancy)
                            ClearCommand(optionsHandle);
                    }
					break;
				case NetworkInvoker.previousAddress:
                    optionsHandle.JoinXmlFile = 0;
                    while (optionsHandle.JoinXmlFile + 1 < optionsHandle_count)
                    {
                        var command_redundancy = false;
                        switch (optionsHandle.RegisterTreeNode().ExtractIcon)
                        {
                            case 0x11200:
                                switch (optionsHandle.RegisterTreeNode(1).ExtractIcon)
                                {
                                    case 0x1122C:
                                    case 0x11231:
                                    case 0x11233:
                                        command_redundancy = true;
                                        break;
                                }
                                break;
                            case 0x11206:
                                command_redundancy = 0x1122C == optionsHandle.RegisterTreeNode(1).ExtractIcon;
                                break;
                            // 0x1122C is a partner of 0x11200 and 0x11206, and is also a leading
                            // value whose own partners are 0x11230 and 0x11231.
                            case 0x1122C:
                                switch (optionsHandle.RegisterTreeNode(1).ExtractIcon)
                                {
                                    case 0x11230:
                                    case 0x11231:
                                        command_redundancy = true;
                                        break;
                                }
                                break;
                            case 0x11240:
                                command_redundancy = 0x1122E == optionsHandle.RegisterTreeNode(1).ExtractIcon;
                                break;
                        }

                        var ret = optionsHandle.DisconnectBitmap();
                        if (command_redundancy)
                            ClearCommand(optionsHandle);
                    }
					break;
				case NetworkInvoker.previousData:
                    optionsHandle.JoinXmlFile = 0;
                    while (optionsHandle.JoinXmlFile + 1 < optionsHandle_count)
                    {
                        var command_redundancy = false;
                        // This table has only one leading value, so an if takes the place of the
                        // outer switch. 0x112B0 followed by any of the five listed values matches.
                        if (0x112B0 == optionsHandle.RegisterTreeNode().ExtractIcon)
                            switch (optionsHandle.RegisterTreeNode(1).ExtractIcon)
                            {
                                case 0x112E0:
                                case 0x112E5:
                                case 0x112E6:
                                case 0x112E7:
                                case 0x112E8:
                                    command_redundancy = true;
                                    break;
                            }

                        var ret = optionsHandle.DisconnectBitmap();
                        if (command_redundancy)
                            ClearCommand(optionsHandle);
                    }
					break;
				case NetworkInvoker.parentWrapper:
                    optionsHandle.JoinXmlFile = 0;
                    while (optionsHandle.JoinXmlFile + 1 < optionsHandle_count)
                    {
                        var command_redundancy = false;
                        switch (optionsHandle.RegisterTreeNode().ExtractIcon)
                        {
                            case 0x11481:
                                command_redundancy = 0x114B0 == optionsHandle.RegisterTreeNode(1).ExtractIcon;
                                break;
                            case 0x1148B:
                            case 0x1148D:
                                command_redundancy = 0x114BA == optionsHandle.RegisterTreeNode(1).ExtractIcon;
                                break;
                            case 0x114AA:
                                switch (optionsHandle.RegisterTreeNode(1).ExtractIcon)
                                {
                                    case 0x114B5:
                                    case 0x114B6:
                                        command_redundancy = true;
                                        break;
                                }
                                break;
                        }
                        var ret = optionsHandle.DisconnectBitmap();
                        if (command_redundancy)
                            ClearCommand(optionsHandle);
                    }
					break;
				case NetworkInvoker.namesHandle:
                    optionsHandle.JoinXmlFile = 0;
                    while (optionsHandle.JoinXmlFile + 1 < optionsHandle_count)
                    {
                        var command_redundancy = false;
                        switch (optionsHandle.RegisterTreeNode().ExtractIcon)
                        {
                            // 0x11600 and 0x11601 share the same two partners.
                            case 0x11600:
                            case 0x11601:
                                switch (optionsHandle.RegisterTreeNode(1).ExtractIcon)
                                {
                                    case 0x11639:
                                    case 0x1163A:
                                        command_redundancy = true;
                                        break;
                                }
                                break;
                        }
                        var ret = optionsHandle.DisconnectBitmap();
                        if (command_redundancy)
                            ClearCommand(optionsHandle);
                    }
					break;
				case NetworkInvoker.captionDisposed:
                    optionsHandle.JoinXmlFile = 0;
                    while (optionsHandle.JoinXmlFile + 1 < optionsHandle_count)
                    {
                        var command_redundancy = false;
                        switch (optionsHandle.RegisterTreeNode().ExtractIcon)
                        {
                            case 0x11680:
                                switch (optionsHandle.RegisterTreeNode(1).ExtractIcon)
                                {
                                    case 0x116AD:
                                    case 0x116B4:
                                    case 0x116B5:
                                        command_redundancy = true;
                                        break;
                                }
                                break;
                            // 0x11686 matches only when 0x116B2 follows.
                            case 0x11686:
                                command_redundancy = 0x116B2 == optionsHandle.RegisterTreeNode(1).ExtractIcon;
                                break;
                        }
                        var ret = optionsHandle.DisconnectBitmap();
                        if (command_redundancy)
                            ClearCommand(optionsHandle);
                    }
					break;
			}
			// Runs after whichever branch was taken, or after none when DeleteConnection had no
			// case. It does not run after the early return on bit 16.
			optionsHandle.UpdateQueue();
		}
	}
}
