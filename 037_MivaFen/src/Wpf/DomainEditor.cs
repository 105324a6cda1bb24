/*
 * Mutable record of a VectorManager and three strings, set in argument order by the constructor
 * and each replaceable through its property. The constructor's strings go, in order, to
 * OpenAssistant, RegisterSymbol and RemoveStream, and none of them is checked for null.
 */
namespace MivaFen.Wpf
{
	internal class DomainEditor
	{
		internal DomainEditor(VectorManager generator, string currentManager, string parentAddress, string syncObjectLength)
		{
			this.generator = generator;
			this.currentManager = currentManager;
			this.parentAddress = parentAddress;
			this.syncObjectLength = syncObjectLength;
		}

		internal VectorManager FindVector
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

		internal string OpenAssistant
		{
			get
			{
				return this.currentManager;
			}
			set
			{
				this.currentManager = value;
			}
		}

		internal string RegisterSymbol
		{
			get
			{
				return this.parentAddress;
			}
			set
			{
				this.parentAddress = value;
			}
		}

		internal string RemoveStream
		{
			get
			{
				return this.syncObjectLength;
			}
			set
			{
				this.syncObjectLength = value;
			}
		}

		private VectorManager generator;

		private string currentManager;

		private string parentAddress;

		private string syncObjectLength;
	}
}
