/*
 * Wraps a keyed store as typed properties that read and write entries of the inherited
 * DisableAction table. The parameterless constructor fills defaults on a fresh PackageLoader. The
 * FormSet constructor adopts an existing store and rebuilds the PluginService wrapper from that
 * store's firstHandler entry.
 */
namespace MivaFen.Inspector
{
	internal class BookmarkHelper : SymbolScope
	{
		protected PluginService lineEnabled;

		internal BookmarkHelper()
			: this(new PackageLoader())
		{
			this.DisableAction[TextFileConverter.messageCollection] = (FormToken)TextFileConverter.filterPosition;
			this.DisableAction[TextFileConverter.addressCount] = (FormToken)TextFileConverter.propStoreAvailable;

			this.UncheckServer = new PluginService();
			this.EditMenuItem = ConfigSetDomainLoader.ReplaceFile(2423200);

			this.DisableAction[TextFileConverter.urlLength] = (FormToken)null;
		}

		internal BookmarkHelper(FormSet logID)
			: base(logID)
		{
			// Set on the field, not through UncheckServer, so the entry just read is not written
			// back. Without a PackageLoader under firstHandler, the wrapper stays null.
			this.lineEnabled = null;
			var loader = (logID[TextFileConverter.firstHandler] as PackageLoader);
			if (loader != null)
			{
				this.lineEnabled = new PluginService(loader);
			}
		}

		internal PluginService UncheckServer
		{
			get
			{
				return this.lineEnabled;
			}
			set
			{
				this.lineEnabled = value;
				if (this.lineEnabled != null)
					this.DisableAction[TextFileConverter.firstHandler] = (FormToken)this.lineEnabled.ReplaceFile;
				else
					this.DisableAction[TextFileConverter.firstHandler] = (FormToken)null;
			}
		}

		internal BuilderQueue PrintReference
		{
			set
			{
				// value must not be null, since DetachProcess is read from it without a check.
				this.DisableAction[TextFileConverter.filterLength] = (FormToken)value.DetachProcess;
			}
		}

		internal int EditMenuItem
		{
			get
			{
				return this.DisableAction.ViewProcess(TextFileTokenDomainLoader.CloneDialog(90973), ConfigSetDomainLoader.ReplaceFile(2423196));
			}
			set
			{
				// The int is widened to double before it is wrapped.
				this.DisableAction[TextFileConverter.categoryHeader] = (FormToken)new StoreStack((double)value);
			}
		}
	}
}
