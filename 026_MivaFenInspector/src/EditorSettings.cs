/*
 * Carries three ints and either a TeltanexManager or an XmlFileCollection. The type of the third
 * constructor argument picks the overload and so which of the two is set; the other stays null.
 * Fields are protected so subclasses can read them, and ReduceDialog is a virtual no-op on a
 * Stream for them to override. Every member is hidden from editor completion.
 */
using System.ComponentModel;
using System.IO;

namespace MivaFen.Inspector
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class EditorSettings
	{
		protected int lineAvailable;

		protected int managerInitialized;

		/// <summary>
		/// Neither constructor sets activeMessage, so ProcessMenu reads zero until it is assigned.
		/// </summary>
		protected int activeMessage;

		protected TeltanexManager lastPropStore;

		/// <summary>
		/// childVariable has no property; only derived classes can reach the collection passed to
		/// the second constructor.
		/// </summary>
		protected XmlFileCollection childVariable;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public EditorSettings(int lineAvailable, int managerInitialized, TeltanexManager activeMessage)
		{
			this.lineAvailable = lineAvailable;
			this.managerInitialized = managerInitialized;
			this.lastPropStore = activeMessage;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public EditorSettings(int lineAvailable, int managerInitialized, XmlFileCollection activeMessage)
		{
			this.lineAvailable = lineAvailable;
			this.managerInitialized = managerInitialized;
			this.childVariable = activeMessage;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public int DetachStore
		{
			get
			{
				return lineAvailable;
			}
			set
			{
				lineAvailable = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public int PublishReference
		{
			get
			{
				return managerInitialized;
			}
			set
			{
				managerInitialized = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public int ProcessMenu
		{
			get
			{
				return activeMessage;
			}
			set
			{
				activeMessage = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public TeltanexManager SelectMenuItem
		{
			get
			{
				return lastPropStore;
			}
			set
			{
				lastPropStore = value;
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ReduceDialog(Stream lineAvailable) { }
	}
}
