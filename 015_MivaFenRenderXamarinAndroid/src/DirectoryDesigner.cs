/*
 * Hands out Toolbox nodes from a singly linked chain joined through nodeAvailable, so nodes are
 * reused rather than allocated each time. keywordsInstance is a fixed head node and valuesID is a
 * cursor into the chain.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class DirectoryDesigner
	{
		private Toolbox keywordsInstance;
		private Toolbox valuesID;

		internal DirectoryDesigner()
		{
			this.EditToolbox();
		}

		internal Toolbox LoadCommand(double keywordsInstance, double valuesID, int userDataHandle)
		{
			// The node after the cursor is reused if one exists; otherwise a new node is created
			// and linked in.
			var position = this.valuesID.nodeAvailable;
			if (position == null)
			{
				position = new Toolbox(keywordsInstance, valuesID, userDataHandle);
				this.valuesID.nodeAvailable = position;
			}
			else
			{
				position.valuesID = keywordsInstance;
				position.userDataHandle = valuesID;
				position.namesPosition = userDataHandle;
			}
			// The cursor advances to the returned node, so the next call fills the node after it.
			this.valuesID = this.valuesID.nodeAvailable;
			return position;
		}

		internal void RebuildConfig()
		{
			// Rewinds the cursor to the head so later LoadCommand calls overwrite existing nodes
			// in order.
			this.valuesID = this.keywordsInstance;
		}

		internal void EditToolbox()
		{
			this.keywordsInstance = this.valuesID = new Toolbox(0.0, 0.0, 0);
		}
	}
}
