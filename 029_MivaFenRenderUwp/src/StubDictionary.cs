/*
 * Hands out reusable ConnectionList nodes from a chain headed by a sentinel that is never
 * returned. currentOutput is the head and containerEnabled is the last node given out.
 */
namespace MivaFen.Render.Uwp
{
	internal class StubDictionary
	{
		private ConnectionList currentOutput;

		private ConnectionList containerEnabled;

		internal StubDictionary()
		{
			this.ExitBitmap();
		}

		/// <summary>
		/// Reuses the node after the cursor and overwrites its values, or appends a new node when
		/// the chain ends. After a rewind, nodes returned earlier are overwritten.
		/// </summary>
		internal ConnectionList UnregisterView(double currentOutput, double containerEnabled, int versionHeader)
		{
			ConnectionList connectionList = this.containerEnabled.activeKeywords;
			if (connectionList == null)
			{
				connectionList = new ConnectionList(currentOutput, containerEnabled, versionHeader);
				this.containerEnabled.activeKeywords = connectionList;
			}
			else
			{
				connectionList.currentOutput = currentOutput;
				connectionList.containerEnabled = containerEnabled;
				connectionList.versionHeader = versionHeader;
			}
			this.containerEnabled = this.containerEnabled.activeKeywords;
			return connectionList;
		}

		/// <summary>
		/// Rewinds the cursor without freeing any nodes; ExitBitmap starts a fresh chain instead.
		/// </summary>
		internal void ExitDeployment()
		{
			this.containerEnabled = this.currentOutput;
		}

		internal void ExitBitmap()
		{
			ConnectionList connectionList = new ConnectionList(0.0, 0.0, 0);
			ConnectionList connectionList2 = connectionList;
			this.containerEnabled = connectionList;
			this.currentOutput = connectionList2;
		}
	}
}
