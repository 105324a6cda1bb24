/*
 * Keeps a reusable singly linked chain of TeltanexCollection nodes behind a fixed head node.
 * CloseAssistant hands out the node after a cursor and allocates only when the chain runs out,
 * while LoadImage rewinds the cursor so later calls overwrite existing nodes.
 */
namespace SeldaZo
{
		internal class CommandTree
		{
				internal CommandTree()
				{
						ResolveNode();
				}

				// define operation of adding subrect with specified dimensions to list

				internal TeltanexCollection CloseAssistant(int activeName, int keywordsDisposed, int filterID, int cancelCollection)
				{
						// The cursor's successor is reused if it exists, so the head node is never
						// returned.
						TeltanexCollection slot = this.keywordsDisposed.activeVariable;

						// add slot

						if (slot == null)
						{
								slot = new TeltanexCollection(activeName, keywordsDisposed, filterID, cancelCollection);
								this.keywordsDisposed.activeVariable = slot;
						}

						// modify slot

						else
						{
								slot.activeName = activeName;
								slot.keywordsDisposed = keywordsDisposed;
								slot.filterID = filterID;
								slot.cancelCollection = cancelCollection;
								// These are cleared so that nothing from an earlier pass stays
								// attached to a reused node.
								slot.handlerCollection = null;
								slot.lockCount = null;
						}

						// Moving the cursor here makes the next call fill the node that follows.
						this.keywordsDisposed = this.keywordsDisposed.activeVariable;

						return slot;
				}

				// shift to start

				internal void LoadImage()
				{
						keywordsDisposed = activeName;
				}

				// initialize data

				internal void ResolveNode()
				{
						// Builds a fresh head and drops every node built earlier, because the
						// cursor and the head both point to the new node.
						activeName = keywordsDisposed = new TeltanexCollection(32767, 32767, 0, 0);
				}

				private TeltanexCollection activeName;
				private TeltanexCollection keywordsDisposed;
		}
}
