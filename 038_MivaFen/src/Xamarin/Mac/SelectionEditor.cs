/*
 * Carries the settings for one pass over a FormScope with a given font, and writes flag bits into
 * the form's entries. Exit binds two MenuInfo helpers to the editor. FindRegistry, and every
 * setter called with a second argument of true, rebinds them so they pick up the new settings.
 * ConnectDomain runs the current AspectInfo under a nesting budget. UnregisterReference, ShowPage
 * and HideNode share SearchDevice to build the flags of the form's next entry.
 */
using MivaFen.Graphics.Colorspaces;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Html;

namespace MivaFen.Xamarin.Mac
{
	internal class SelectionEditor
	{
		private FormScope parentFilter;
		private OtfFont messageCount;
		private XmlFileConverter cancelID;
		private AssemblyConverter versionPosition;
		private bool pathSet;
		/// <summary>
		/// Nesting budget for ConnectDomain. It is decremented before the AspectInfo runs and
		/// restored after, so at most 64 calls can be active at once.
		/// </summary>
		private int queryToken = 64;
		private int namesInstance;
		private MenuInfo pathInitialized;
		private MenuInfo lastFilter;
		private bool uriCount;
		private bool parentLine;
		private bool closeDialog;
		private int activePropStore;
		private int userDataHeader;
		private AspectInfo urlEnabled;
		private int idHandle;
		private int variableHandle;
		private int currentNames;
		private bool handlerPosition;
		private int firstAddress;

		public SelectionEditor( int updateOptions, OtfFont addOptions, FormScope createOptions, PageScope deleteOptions )
		{
			this.firstAddress = updateOptions;
			this.messageCount = addOptions;
			this.parentFilter = createOptions;
			this.cancelID = addOptions.UnregisterOptions;
			this.versionPosition = createOptions.CloseDialog.parentFilter;
			this.pathSet = this.cancelID.ToggleToolbar;
			this.pathInitialized = new MenuInfo();
			this.lastFilter = new MenuInfo();
			this.currentNames = 0;
			this.uriCount = true;
			this.parentLine = true;
			this.handlerPosition = false;
			this.idHandle = 1;
			// -1 marks these fields as unset; SearchDevice leaves DetachQueue alone while
			// userDataHeader is -1.
			this.variableHandle = -1;
			this.userDataHeader = -1;
			this.activePropStore = -1;
			this.namesInstance = 0;
			this.Exit();
		}

		internal FormScope DetachQueue
		{
			get
			{
				return this.parentFilter;
			}
		}

		internal OtfFont ExtractFile
		{
			get
			{
				return this.messageCount;
			}
		}

		internal AssemblyConverter ReduceSymbol
		{
			get
			{
				return this.versionPosition;
			}
		}

		internal MenuInfo UnregisterAddin
		{
			get
			{
				return this.pathInitialized;
			}
		}

		internal MenuInfo DeleteQueue
		{
			get
			{
				return this.lastFilter;
			}
		}

		internal int UnregisterOptions
		{
			get
			{
				return this.activePropStore;
			}
			set
			{
				this.activePropStore = value;
			}
		}

		internal int OpenTreeNode
		{
			get
			{
				return this.namesInstance;
			}
			set
			{
				this.namesInstance = value;
			}
		}

		internal int ReplaceBitmap
		{
			get
			{
				return this.idHandle;
			}
		}

		internal int SavePane
		{
			get
			{
				return this.currentNames;
			}
		}

		internal bool PublishCommand
		{
			get
			{
				return this.uriCount;
			}
			set
			{
				this.uriCount = value;
			}
		}

		internal bool OpenPane
		{
			get
			{
				return this.parentLine;
			}
			set
			{
				this.parentLine = value;
			}
		}

		internal bool SearchDatabase
		{
			get
			{
				return this.handlerPosition;
			}
		}

		internal int RemoveView
		{
			get
			{
				return this.firstAddress;
			}
		}

		internal bool CloseDialog
		{
			get
			{
				return this.closeDialog;
			}
			set
			{
				this.closeDialog = value;
			}
		}

		void Exit()
		{
			this.pathInitialized.BuildAspect( this, false );
			this.lastFilter.BuildAspect( this, true );
		}

		internal void DisconnectClient( int updateOptions, bool addOptions )
		{
			this.idHandle = updateOptions;
			this.activePropStore = -1;
			this.namesInstance = 0;
			if(addOptions)
				this.Exit();
		}

		internal void AllocateClient( bool updateOptions, bool addOptions )
		{
			this.parentLine = updateOptions;
			if(addOptions)
				this.Exit();
		}

		internal void IncreaseStore( bool updateOptions, bool addOptions )
		{
			this.uriCount = updateOptions;
			if(addOptions)
				this.Exit();
		}

		internal void PublishStore( bool updateOptions, bool addOptions )
		{
			this.handlerPosition = updateOptions;
			if(addOptions)
				this.Exit();
		}

		internal void ViewMemory( AspectInfo updateOptions )
		{
			this.urlEnabled = updateOptions;
		}

		internal void JoinFile( int updateOptions )
		{
			this.variableHandle = updateOptions;
		}

		internal void FindRegistry( int updateOptions )
		{
			this.currentNames = updateOptions;
			this.Exit();
		}

		internal bool ConnectDomain( int updateOptions )
		{
			// The call fails when the budget is used up, no AspectInfo is set, or the form's
			// counter drops below zero. The counter is decremented only when the first two checks
			// pass, and any failure sets the form's UnregisterOptions. With the counter at 1, the
			// first call proceeds at 0 and the next one fails at -1.
			if(( this.queryToken == 0 ) || ( this.urlEnabled == null ) || ( --this.parentFilter.parentFilter < 0 ))
			{
				this.parentFilter.UnregisterOptions = true;
				return false;
			}
			this.queryToken--;
			var ret = this.urlEnabled.ClearVector( this, updateOptions );
			this.queryToken++;
			return ret;
		}

		internal bool UnregisterDatabase( MenuSerializer updateOptions, int addOptions )
		{
			var propertyValue = updateOptions.AddStub;
			// 14 is 2|4|8, so an entry that shares any of those bits with the mask is rejected. An
			// entry with bit 8 that passes this check goes on to UncheckStore.
			if(( propertyValue & addOptions & 14 ) != 0)
				return false;
			if(( propertyValue & 8 ) != 0)
				return this.UncheckStore( updateOptions.ClearBookmark, propertyValue, addOptions );
			return true;
		}

		internal bool UncheckStore( int updateOptions, int addOptions, int createOptions )
		{
			// When bit 16 is set, the bits from 16 up index a DeploySymbol that decides the
			// result. Otherwise an empty 0xff00 byte in the mask accepts the entry, and a set byte
			// must equal the entry's. For example, mask 0x0300 matches entry 0x0308 but not
			// 0x0208.
			if(( createOptions & 16 ) != 0)
				return this.cancelID.ChangeDeployment.DeploySymbol[ (createOptions >> 16) ].PublishQueue( updateOptions );
			else if(( createOptions & 0xff00 ) == 0)
				return true;
			return ( createOptions & 0xff00 ) == ( addOptions & 0xff00 );
		}

		internal void UnregisterReference( int updateOptions )
		{
			this.SearchDevice( updateOptions, 0, false, false );
			this.parentFilter.GenerateRegistry( updateOptions );
		}

		internal void ShowPage( int updateOptions, int addOptions )
		{
			this.SearchDevice( updateOptions, addOptions, true, false );
			this.parentFilter.GenerateRegistry( updateOptions );
		}

		private void SearchDevice( int updateOptions, int addOptions, bool createOptions, bool deleteOptions )
		{
			// Flags the form's next entry: bit 16 always, bit 32 for ShowPage (which also clears
			// 64), and bit 64 for HideNode. If the font's ToggleToolbar is set or a non-zero value
			// is given, only bits 112 (16|32|64) are kept, and FindMemory's result or that value
			// is ORed in; otherwise the earlier bits survive. Example with ToggleToolbar off:
			// AddStub 0x0301, ShowPage and value 0x0200 give 0x0331, which is masked to 0x30 and
			// stored as 0x0230.
			var prop = this.parentFilter.FreeAddin();
			if(this.userDataHeader != -1)
				prop.DetachQueue = ( byte ) this.userDataHeader;

			var propValue = prop.AddStub;
			propValue |= 16;
			if(createOptions)
			{
				propValue |= 32;
				propValue &= ~64;
			}
			if(deleteOptions)
			{
				propValue |= 64;
			}
			if(this.cancelID.ToggleToolbar)
			{
				propValue &= 112;
				prop.AddStub = ( short ) ( propValue | this.cancelID.FindMemory( updateOptions ) );
			}
			else if(addOptions != 0)
			{
				propValue &= 112;
				prop.AddStub = ( short ) ( propValue | ( short ) addOptions );
			}
			else
			{
				prop.AddStub = propValue;
			}
		}

		internal void HideNode( int updateOptions, int addOptions )
		{
			this.SearchDevice( updateOptions, addOptions, false, true );
			this.parentFilter.FormatGroup( updateOptions );
		}

		internal class AspectInfo
		{
			private PageScope activeOptions;
			internal AspectInfo( PageScope updateOptions )
			{
				this.activeOptions = updateOptions;
			}
			/// <summary>
			/// Runs the node for index addOptions with variableHandle set to that index and
			/// currentNames taken from the node's OpenBuilder. It then restores both old values,
			/// rebinding the helpers each time, so a nested run leaves the caller's editor state as
			/// it found it.
			/// </summary>
			internal virtual bool ClearVector( SelectionEditor updateOptions, int addOptions )
			{
				var parent = this.activeOptions.CheckNode( addOptions );
				var savedRuleIndex = updateOptions.currentNames;
				var savedArrayIndexForThisIteration = updateOptions.variableHandle;
				updateOptions.JoinFile( addOptions );
				updateOptions.FindRegistry( parent.OrderMenuItem.OpenBuilder() );
				var found = parent.UpdateSelection( updateOptions );
				updateOptions.JoinFile( savedArrayIndexForThisIteration );
				updateOptions.FindRegistry( savedRuleIndex );
				return found;
			}
		}

	}
}
