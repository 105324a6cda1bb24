/*
 * Holds the state for one entry built from an offset and a BuilderStream, plus a reference to
 * another WindowDesigner through FormatAssistant that lets entries link to one another. Every
 * field is exposed as a plain get/set property.
 */
namespace MivaFen.Wpf
{
	internal class WindowDesigner
	{
		private WindowDesigner activeName;
		private DeploymentDictionary keywordsDisposed;
		private DeploymentDictionary filterID;
		private int cancelCollection;
		private int handlerCollection;
		private int activeVariable;
		private ClientList lockCount;
		private ClientList lockID;
		private ConnectionAttribute[] valuesHandle;

		internal WindowDesigner(int offset, BuilderStream port)
		{
			// One DeploymentDictionary is shared by UnregisterBitmap and PrintBuilder, so changes
			// made through one are seen through the other until either property is given a new
			// object.
			DeploymentDictionary segment = new DeploymentDictionary
			{
				LoadImage = port
			};

			this.handlerCollection = offset;
			this.activeVariable = port.JoinPage;

			this.keywordsDisposed = segment;
			this.filterID = segment;

			// Both ClientList values start at ClientList.keywordsDisposed, IncreaseMenu stays 0,
			// and TestEmulator and FormatAssistant start null.
			this.lockCount = ClientList.keywordsDisposed;
			this.lockID = ClientList.keywordsDisposed;
			this.valuesHandle = null;

			this.activeName = null;
		}

		internal WindowDesigner FormatAssistant
		{
			get { return activeName; }
			set { activeName = value; }
		}

		internal DeploymentDictionary UnregisterBitmap
		{
			get { return this.keywordsDisposed; }
			set { this.keywordsDisposed = value; }
		}

		internal DeploymentDictionary PrintBuilder
		{
			get { return this.filterID; }
			set { this.filterID = value; }
		}

		internal int IncreaseMenu
		{
			get { return this.cancelCollection; }
			set { this.cancelCollection = value; }
		}

		internal int CleanSymbol
		{
			get { return this.handlerCollection; }
			set { this.handlerCollection = value; }
		}

		internal int SelectWindow
		{
			get { return this.activeVariable; }
			set { this.activeVariable = value; }
		}

		internal ClientList CloneOptions
		{
			get { return this.lockCount; }
			set { this.lockCount = value; }
		}

		internal ClientList GenerateResource
		{
			get { return this.lockID; }
			set { this.lockID = value; }
		}

		internal ConnectionAttribute[] TestEmulator
		{
			get { return this.valuesHandle; }
			set { this.valuesHandle = value; }
		}
	}
}
