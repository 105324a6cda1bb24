/*
 * Holds per-instance state that can link to another SelectionSet through SaveNode, so instances
 * can form a chain. The other properties carry two serializer references, three integers, two
 * PaneStack values and a RegistrySite array, all freely settable after construction.
 */
using MivaFen.Graphics.FormattedContent;

namespace MivaFen.Win
{
	internal class SelectionSet
	{
		private SelectionSet versionAvailable;
		private TextFileSerializer generator;
		private TextFileSerializer parentCaption;
		private int handlerEnabled;
		private int urlInitialized;
		private int colorDisposed;
		private PaneStack dataInitialized;
		private PaneStack firstAddress;
        private RegistrySite[] urlPosition;


        /// <summary>
        /// Requires a non-null layout, whose ShowDevice is copied into BuildTextFile. One
        /// serializer wrapping the layout is stored as both DeployAction and TestEmulator, so until
        /// either is reassigned they are the same object and a change made through one shows
        /// through the other. ClearEditor stays 0; SaveNode and QuoteNode stay null.
        /// </summary>
        internal SelectionSet(int versionAvailable, PartitionLayout generator)
		{
			TextFileSerializer serializer = new TextFileSerializer();
			serializer.IncreaseXmlFile = generator;

			this.urlInitialized = versionAvailable;
			this.colorDisposed = generator.ShowDevice;
			this.generator = serializer;
			this.parentCaption = serializer;

			this.dataInitialized = PaneStack.generator;
			this.firstAddress = PaneStack.generator;
            this.urlPosition = null;

            this.versionAvailable = null;
		}


		internal SelectionSet SaveNode
		{
			get
			{
				return this.versionAvailable;
			}
			set
			{
				this.versionAvailable = value;
			}
		}


		internal TextFileSerializer DeployAction
		{
			get
			{
				return this.generator;
			}
			set
			{
				this.generator = value;
			}
		}


		internal TextFileSerializer TestEmulator
		{
			get
			{
				return this.parentCaption;
			}
			set
			{
				this.parentCaption = value;
			}
		}


		internal int ClearEditor
		{
			get
			{
				return this.handlerEnabled;
			}
			set
			{
				this.handlerEnabled = value;
			}
		}


		internal int JoinActivity
		{
			get
			{
				return this.urlInitialized;
			}
			set
			{
				this.urlInitialized = value;
			}
		}


		internal int BuildTextFile
		{
			get
			{
				return this.colorDisposed;
			}
			set
			{
				this.colorDisposed = value;
			}
		}


		internal PaneStack JoinSelection
		{
			get
			{
				return this.dataInitialized;
			}
			set
			{
				this.dataInitialized = value;
			}
		}


		internal PaneStack OrderView
		{
			get
			{
				return this.firstAddress;
			}
			set
			{
				this.firstAddress = value;
			}
		}



		internal RegistrySite[] QuoteNode
		{
			get
			{
				return this.urlPosition;
			}
			set
			{
				this.urlPosition = value;
			}
		}

    }
}
