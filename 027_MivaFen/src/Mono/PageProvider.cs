/*
 * Holds one node of a singly linked list of providers, where DisableAddin is the next link. Each
 * node has its own linked list of SolutionSettings, tracked by head and tail, plus an id, a
 * position, a depth, two ReferenceQueue kinds and a DiskTree array. Every property is a plain
 * read-write wrapper over its field.
 */
namespace MivaFen.Mono
{
	internal class PageProvider
	{
		private PageProvider next;

		private SolutionSettings head;

		private SolutionSettings tail;

		private int depth;

		private int id;

		private int position;

		private ReferenceQueue startKind;

		private ReferenceQueue endKind;

		private DiskTree[] items;

		internal PageProvider DisableAddin
		{
			get
			{
				return next;
			}
			set
			{
				next = value;
			}
		}

		internal SolutionSettings AttachPage
		{
			get
			{
				return head;
			}
			set
			{
				head = value;
			}
		}

		internal SolutionSettings LoadActivity
		{
			get
			{
				return tail;
			}
			set
			{
				tail = value;
			}
		}

		internal int BatchBuildDrive
		{
			get
			{
				return depth;
			}
			set
			{
				depth = value;
			}
		}

		internal int BatchBuildClient
		{
			get
			{
				return id;
			}
			set
			{
				id = value;
			}
		}

		internal int PrintClient
		{
			get
			{
				return position;
			}
			set
			{
				position = value;
			}
		}

		internal ReferenceQueue RebuildDeployment
		{
			get
			{
				return startKind;
			}
			set
			{
				startKind = value;
			}
		}

		internal ReferenceQueue ExtractPackage
		{
			get
			{
				return endKind;
			}
			set
			{
				endKind = value;
			}
		}

		internal DiskTree[] HideStub
		{
			get
			{
				return items;
			}
			set
			{
				items = value;
			}
		}

		/// <summary>
		/// Starts with a one-node list holding vector, so head and tail are the same node. The
		/// position is taken from vector.ConnectImage, both kinds start as
		/// ReferenceQueue.urlEnabled, and items stays null until HideStub is set.
		/// </summary>
		internal PageProvider(int id, VectorService vector)
		{
			SolutionSettings rightChild = new SolutionSettings();
			rightChild.RegisterAspect = vector;
			this.id = id;
			position = vector.ConnectImage;
			head = rightChild;
			tail = rightChild;
			startKind = ReferenceQueue.urlEnabled;
			endKind = ReferenceQueue.urlEnabled;
			items = null;
			next = null;
		}
	}
}
