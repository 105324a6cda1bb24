/*
 * Tags every node of a DialogToken with a packed group byte, then walks the token's chain.
 * GenerateMenuItem drives a state machine from SymbolManager tables over the node array. It moves
 * a cursor forward and sometimes backs it up. It hands each closed range of nodes to SelectMenu,
 * which stamps the range and advances a running 1–15 counter. ShowEditor runs this tagging first
 * and then follows OrderMenuItem links, calling AllocateAction on each pair.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono {
	internal class ImageType : ConnectionInvoker {
		public ImageType() {
		}

		/// <summary>
		/// Tagging runs before the chain walk. The walk starts at index 0 and repeatedly pairs the
		/// current index with the one OrderMenuItem returns for it. It stops once the current index
		/// reaches FindConnection.
		/// </summary>
		public bool ShowEditor(VectorList rootManager, OtfFont fontHeader, DialogToken fontList) {
			GenerateMenuItem(fontList);

			int availableCounter = fontList.FindConnection;
			int currentLayer = 0;
			// With zero connections OrderMenuItem is never called, and the loop body does not run.
			int nextColor = (availableCounter != 0 ? fontList.OrderMenuItem(0) : 0);

			while (currentLayer < availableCounter) {
				fontList.AllocateAction(currentLayer, nextColor);

				currentLayer = nextColor;
				nextColor = fontList.OrderMenuItem(currentLayer);
			}

			return false;
		}

		/// <summary>
		/// Writes (counter &lt;&lt; 4 | category) into nodes [fontHeader, fontList) and returns the
		/// next counter. For example, counter 3 with category 5 stores 0x35. An empty range writes
		/// nothing but still advances the counter.
		/// </summary>
		private int SelectMenu( ControlStream[ ] rootManager, int fontHeader, int fontList, int lastHandler, int colorSet ) {
			for ( int i = fontHeader; i < fontList; i++ ) {
				rootManager[i].SortPartition = (byte)( lastHandler << 4 | colorSet );
			}

			lastHandler += 1;

			// The counter wraps from 15 back to 1, so the high nibble never reaches 0 after the
			// first call.
			if ( lastHandler == 16 ) {
				lastHandler = 1;
			}

			return lastHandler;
		}

		private void GenerateMenuItem( DialogToken rootManager ) {
			int startColorRed = 0;
			int startColorGreen = 0;
			int k;
			int currentLayer;
			int previousLayer;
			int currentNode;
			int lastLayer;
			int nextLayer;
			int availableCounter;
			int nameCode;

			ControlStream[ ] nodes = rootManager.PublishServer;

			// State 0x1F is the start state. The group counter begins at 1, and previousLayer
			// marks where the next range ends.
			currentLayer = 0x1F;
			previousLayer = 0;
			currentNode = 0;
			lastLayer = rootManager.FindConnection;
			nextLayer = 0x0001;

			short[ ] indexList = SymbolManager.versionID;
			short[ ] unallocatedList = SymbolManager.propStoreAvailable;

			while ( true ) {
				if ( currentNode != lastLayer ) {
					// State-table code 10 marks the current node as the start of the range to be
					// stamped.
					if ( SymbolManager.firstLog[currentLayer] == 10 ) {
						startColorRed = currentNode;
					}

					int hashPosition;

					// indexList stores a low/high bound pair per state, hence state * 2.
					hashPosition = currentLayer << 1;

					availableCounter = SymbolManager.sessionSet[currentLayer];
					k = SymbolManager.lockCollection[currentLayer];
					int unallocatedPos = availableCounter;

					// An in-range stub picks an offset from the state's base. For example, base
					// 100, bounds (40, 60) and stub 45 give entry 105. Otherwise the default
					// offset from lockCollection is used.
					if ( ( k > 0 ) && ( indexList[hashPosition] <= nodes[currentNode].NavigateStub ) &&
						( nodes[currentNode].NavigateStub <= indexList[hashPosition + 1] ) ) {
						k = nodes[currentNode].NavigateStub - indexList[hashPosition];
					}

					nameCode = unallocatedList[unallocatedPos + k];
				}
				else if ( SymbolManager.nextWrapper[currentLayer] > 0 ) {
					// the current name code may refer to the next node with the same name
					nameCode = SymbolManager.nextWrapper[currentLayer] - 1;
				}
				else {
					break;
				}

				currentLayer = SymbolManager.uriPosition[nameCode];

				if ( SymbolManager.rootId[nameCode] != 0 ) {
					// Some actions set the range end after the current node. Others end the range
					// before it and decrement currentNode so the node is processed again. Others
					// reset currentNode to previousLayer - 1 so that scanning resumes at
					// previousLayer after the increment.
					switch ( SymbolManager.rootId[nameCode] ) {
						case 2:
							previousLayer = currentNode + 1;
							break;

						case 11:
							previousLayer = currentNode + 1;
							nextLayer = SelectMenu( nodes, startColorRed, previousLayer, nextLayer, 5 );
							break;

						case 13:
							previousLayer = currentNode;
							currentNode--;
							nextLayer = SelectMenu( nodes, startColorRed, previousLayer, nextLayer, 0 );
							break;

						case 14:
							previousLayer = currentNode;
							currentNode--;
							nextLayer = SelectMenu( nodes, startColorRed, previousLayer, nextLayer, 1 );
							break;

						case 17:
							previousLayer = currentNode;
							currentNode--;
							nextLayer = SelectMenu( nodes, startColorRed, previousLayer, nextLayer, 2 );
							break;

						case 19:
							previousLayer = currentNode;
							currentNode--;
							nextLayer = SelectMenu( nodes, startColorRed, previousLayer, nextLayer, 3 );
							break;

						case 15:
							previousLayer = currentNode;
							currentNode--;
							nextLayer = SelectMenu( nodes, startColorRed, previousLayer, nextLayer, 4 );
							rootManager.activeManager |= 64;
							break;

						case 16:
							previousLayer = currentNode;
							currentNode--;
							nextLayer = SelectMenu( nodes, startColorRed, previousLayer, nextLayer, 5 );
							break;

						case 1:
							currentNode = previousLayer - 1;
							nextLayer = SelectMenu( nodes, startColorRed, previousLayer, nextLayer, 0 );
							break;

						case 3:
							currentNode = previousLayer - 1;
							nextLayer = SelectMenu( nodes, startColorRed, previousLayer, nextLayer, 1 );
							break;

						case 7:
							currentNode = previousLayer - 1;
							nextLayer = SelectMenu( nodes, startColorRed, previousLayer, nextLayer, 2 );
							break;

						case 8:
							currentNode = previousLayer - 1;
							nextLayer = SelectMenu( nodes, startColorRed, previousLayer, nextLayer, 3 );
							break;

						case 4:
							currentNode = previousLayer - 1;
							nextLayer = SelectMenu( nodes, startColorRed, previousLayer, nextLayer, 4 );
							rootManager.activeManager |= 64;
							break;

						case 6:
							// Picks the category recorded earlier by actions 18, 5 or 12. Any
							// other value, including the initial 0, stamps nothing.
							switch ( startColorGreen ) {
								case 1:
									currentNode = previousLayer - 1;
									nextLayer = SelectMenu( nodes, startColorRed, previousLayer, nextLayer, 0 );
									break;

								case 5:
									currentNode = previousLayer - 1;
									nextLayer = SelectMenu( nodes, startColorRed, previousLayer, nextLayer, 4 );
									rootManager.activeManager |= 64;
									break;

								case 6:
									currentNode = previousLayer - 1;
									nextLayer = SelectMenu( nodes, startColorRed, previousLayer, nextLayer, 5 );
									break;
							}
							break;

						case 18:
							previousLayer = currentNode + 1;
							startColorGreen = 1;
							break;

						case 5:
							previousLayer = currentNode + 1;
							startColorGreen = 5;
							break;

						case 12:
							previousLayer = currentNode + 1;
							startColorGreen = 6;
							break;
					}
				}

				// Code 9 resets the range start to node 0.
				if ( SymbolManager.parentReason[currentLayer] == 9 ) {
					startColorRed = 0;
				}

				// After the last node, only nextWrapper transitions can keep the loop running.
				currentNode++;
			}
		}
	}
}
