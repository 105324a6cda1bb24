/*
 * Holds a QueueDesigner and three strings, all set together by the constructor; each can later be
 * replaced through its property.
 */
namespace MivaFen.Uwp
{
	internal class PageStream
	{
		private QueueDesigner nameMap;

		private string currentHandler;

		private string containerInstance;

		private string pathMap;

		/// <summary>
		/// The constructor arguments map in order to CheckNode, JoinComponent, RebuildResource and
		/// ReplaceAspect.
		/// </summary>
		internal PageStream(QueueDesigner nameMap, string currentHandler, string containerInstance, string pathMap)
		{
			this.nameMap = nameMap;
			this.currentHandler = currentHandler;
			this.containerInstance = containerInstance;
			this.pathMap = pathMap;
		}

		internal QueueDesigner CheckNode
		{
			get
			{
				return this.nameMap;
			}
			set
			{
				this.nameMap = value;
			}
		}

		/// <summary>
		/// Any string, null included, is stored as given.
		/// </summary>
		internal string JoinComponent
		{
			get
			{
				return this.currentHandler;
			}
			set
			{
				this.currentHandler = value;
			}
		}

		internal string RebuildResource
		{
			get
			{
				return this.containerInstance;
			}
			set
			{
				this.containerInstance = value;
			}
		}

		internal string ReplaceAspect
		{
			get
			{
				return this.pathMap;
			}
			set
			{
				this.pathMap = value;
			}
		}
	}
}
