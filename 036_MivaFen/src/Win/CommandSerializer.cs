/*
 * Bundles a DatabaseHelper, a DomainType, an OtfFont and an integer with two pluggable strategies,
 * and routes two kinds of query through them. TestProcess goes to a PluginTree, which yields two
 * out values, and ExitStub goes to a PluginType, which takes an extra input and yields one. Both
 * pass the serializer itself so the strategy can read its context through the getters. The base
 * strategies answer false with zeroed outputs, while the derived ones forward either to a stored
 * DialogOptions or to static SelectionService methods.
 */
namespace MivaFen.Win
{
	internal class CommandSerializer
	{
		internal class PluginTree
		{
			public PluginTree()
			{
			}

			/// <summary>
			/// Default answer: no result, with both outputs zero.
			/// </summary>
			internal virtual bool HideConnection(CommandSerializer activeMessage, int nextReason, out int activeLock, out int caption)
			{
				activeLock = 0;
				caption = 0;

				return false;
			}
		}

		internal class PartitionLayout : PluginTree
		{
			private DialogOptions activeMessage;

			internal PartitionLayout(DialogOptions activeMessage)
			{
				this.activeMessage = activeMessage;
			}

			/// <summary>
			/// Forwards to the DialogOptions given at construction and hands over the serializer
			/// for context.
			/// </summary>
			internal override bool HideConnection(CommandSerializer activeMessage, int nextReason, out int activeLock, out int caption)
			{
				return this.activeMessage.ExitStream(activeMessage, nextReason, out activeLock, out caption);
			}
		}
		
		internal class MenuInfo : PluginTree
		{
			internal MenuInfo()
			{
			}

			/// <summary>
			/// Keeps no state of its own, because the static SelectionService call does all the
			/// work.
			/// </summary>
			internal override bool HideConnection(CommandSerializer activeMessage, int nextReason, out int activeLock, out int caption)
			{
				return SelectionService.DisableEditor(activeMessage, nextReason, out activeLock, out caption);
			}
		}

		internal class PluginType
		{
			public PluginType()
			{
			}

			/// <summary>
			/// Default answer: false, with caption zero.
			/// </summary>
			internal virtual bool HideConnection(CommandSerializer activeMessage, int nextReason, int activeLock, out int caption)
			{
				caption = 0;
				return false;
			}
		}

		internal class PaneList : PluginType
		{
			private DialogOptions activeMessage;

			internal PaneList(DialogOptions activeMessage)
			{
				this.activeMessage = activeMessage;
			}

			internal override bool HideConnection(CommandSerializer activeMessage, int nextReason, int activeLock, out int caption)
			{
				return this.activeMessage.ConnectAspect(activeMessage, nextReason, activeLock, out caption);
			}
		}
		
		internal class MemoryLayout : PluginType
		{
			internal MemoryLayout()
			{
			}

			internal override bool HideConnection(CommandSerializer activeMessage, int nextReason, int activeLock, out int caption)
			{
				return SelectionService.PrintToolbar(activeMessage, nextReason, activeLock, out caption);
			}
		}

		private DatabaseHelper activeMessage;
		private DomainType nextReason;
		private MivaFen.Graphics.Fonts.Otf.OtfFont activeLock;
		private int caption;
		/// <summary>
		/// Strategy used by TestProcess; it must be non-null before that call, just as lockFlags
		/// must be for ExitStub.
		/// </summary>
		private PluginTree colorAvailable;
		private PluginType lockFlags;

		internal CommandSerializer(DatabaseHelper activeMessage, DomainType nextReason, MivaFen.Graphics.Fonts.Otf.OtfFont activeLock, int caption, PluginTree colorAvailable, PluginType lockFlags)
		{
			this.activeMessage = activeMessage;
			this.nextReason = nextReason;
			this.activeLock = activeLock;
			this.caption = caption;
			this.colorAvailable = colorAvailable;
			this.lockFlags = lockFlags;
		}

		internal DatabaseHelper FindFunction
		{
			get
			{
				return this.activeMessage;
			}
		}

		internal DomainType ExtractOutline
		{
			get
			{
				return this.nextReason;
			}
		}

		internal MivaFen.Graphics.Fonts.Otf.OtfFont ConnectToolbox
		{
			get
			{
				return this.activeLock;
			}
		}

		internal int DisconnectControl
		{
			get
			{
				return this.caption;
			}
		}

		/// <summary>
		/// Passes this so the strategy can read FindFunction, ExtractOutline and the other getters.
		/// </summary>
		internal bool TestProcess(int activeMessage, out int nextReason, out int activeLock)
		{
			return this.colorAvailable.HideConnection(this, activeMessage, out nextReason, out activeLock);
		}

		internal bool ExitStub(int activeMessage, int nextReason, out int activeLock)
		{
			return this.lockFlags.HideConnection(this, activeMessage, nextReason, out activeLock);
		}
	}
}
