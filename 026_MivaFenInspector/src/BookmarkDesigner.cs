/*
 * Stores a two-dimensional grid of ints as fixed-size tiles and copies rectangles between that
 * grid and flat caller arrays. A tile is allocated only when it is first written. The static logID
 * factory checks the sizes and builds an empty tile table. nodeInstance reads a rectangle out
 * through a reader delegate, and valuesID writes one in through a writer delegate. Both call
 * TransferBlocks, which checks the rectangle with firstContainer and then walks it tile by tile.
 */
namespace MivaFen.Inspector {
	using System;

	internal class BookmarkDesigner {
		/// <summary>
		/// logID and firstContainer are the grid extents, and nodeInstance and valuesID are the
		/// tile width and height. Any zero among them yields null, as does a size that fails the
		/// limit checks below.
		/// </summary>
		public static BookmarkDesigner logID(uint logID, uint firstContainer, uint nodeInstance, uint valuesID) {
			if (logID == 0  || firstContainer == 0 || nodeInstance == 0 || valuesID == 0)
				return null;

			// Comparing nodeInstance with a limit divided by valuesID and by a second divisor
			// bounds the product of the tile dimensions before any tile of mm * mn ints is
			// allocated.
			if (nodeInstance > (uint)ConfigSetDomainLoader.ReplaceFile(2489403) / valuesID / (uint)ConfigSetDomainLoader.ReplaceFile(2489407))
				return null;

			BookmarkDesigner grid = new BookmarkDesigner();
			grid.mk = logID;
			grid.ml = firstContainer;

			grid.mm = nodeInstance;
			grid.mn = valuesID;

			// TransferBlocks uses mo as the number of tiles in each tile row and finds a tile at
			// blockRow * mo + blockColumn.
			grid.mo = DockingPaneCollection.UnregisterComponent(logID, nodeInstance);
			grid.idCache = DockingPaneCollection.UnregisterComponent(firstContainer, valuesID);

			if (grid.mo > (uint)ConfigSetDomainLoader.ReplaceFile(2489411) / grid.idCache)
				return null;

			// Only the outer table is allocated here; every entry starts null and is filled on the
			// first write to that tile.
			grid.lineEnabled = new int[(int)(grid.mo * grid.idCache)][];
			return grid;
		}

		/// <summary>
		/// Accepts the rectangle [logID, nodeInstance) by [firstContainer, valuesID) only when the
		/// x range is non-empty and within mk, the y range is non-empty and starts below ml, and
		/// the flag for valuesID passing ml matches the constant. Any other input takes the
		/// fallback return.
		/// </summary>
		public bool firstContainer(uint logID, uint firstContainer, uint nodeInstance, uint valuesID) {
			if (logID < mk)
				if (nodeInstance > logID && nodeInstance <= mk && firstContainer < ml && valuesID > firstContainer)
					return (valuesID > ml ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(2489415);

			return ConfigSetDomainLoader.ReplaceFile(2489419) != 0;
		}

		/// <summary>
		/// Reads the rectangle into windowList and converts each stored int with lineEnabled.
		/// idCache is the start offset, variableLength the gap between columns and lastFilter the
		/// gap between rows; logMap is returned if the rectangle is rejected.
		/// </summary>
		public bool nodeInstance<logID>(uint b, uint firstContainer, uint nodeInstance, uint valuesID, logID[] windowList, long idCache, System.Func<int, logID> lineEnabled, uint variableLength, uint lastFilter, bool logMap) where logID : struct {
			return TransferBlocks<logID>(this, b, firstContainer, nodeInstance, valuesID, windowList, idCache, (int)variableLength, lastFilter, logMap, lineEnabled, null);
		}

		/// <summary>
		/// Writes the rectangle from windowList into the tiles, converting each value with
		/// lineEnabled. The other arguments mean the same as for nodeInstance.
		/// </summary>
		public bool valuesID<logID>(uint b, uint firstContainer, uint nodeInstance, uint valuesID, logID[] windowList, long idCache, System.Func<logID, int> lineEnabled, uint variableLength, uint lastFilter, bool logMap) where logID : struct {
			return TransferBlocks<logID>(this, b, firstContainer, nodeInstance, valuesID, windowList, idCache, (int)variableLength, lastFilter, logMap, null, lineEnabled);
		}

		/// <summary>
		/// In both callers exactly one of reader and writer is non-null, and a non-null reader
		/// selects the read direction. x0 and y0 are inclusive, and x1 and y1 are exclusive.
		/// </summary>
		private static bool TransferBlocks<T>(BookmarkDesigner grid, uint x0, uint y0, uint x1, uint y1, T[] data, long offset, int step, uint stride, bool emptyResult, System.Func<int, T> reader, System.Func<T, int> writer) where T : struct {
			if (!grid.firstContainer(x0, y0, x1, y1))
				return emptyResult;

			uint blockWidth = grid.mm;
			uint blockRow = y0 / grid.mn;

			uint row = y0;

			while (row < y1) {
				// The first tile row may start partway into a tile. With mn = 4 and y0 = 6,
				// blockRow is 1, rowCount is 4 - 2 = 2 and rowOffset is 2, so rows 6 and 7 fill
				// tile rows 2 and 3. Later tile rows start at offset 0 and take a full mn rows.
				uint rowCount = row == y0 ? grid.mn - y0 % grid.mn : grid.mn;
				uint rowOffset = grid.mn - rowCount;

				// rowOffset is taken before this trim, so it still marks where the covered rows
				// begin inside the tile.
				rowCount = DockingPaneCollection.CloneDialog(rowCount, y1 - row);

				uint blockColumn = x0 / blockWidth;
				uint column = x0;

				while (column < x1) {
					// Columns follow the same rule as rows: the first tile column may start
					// partway in, and later ones start at columnOffset 0.
					uint columnCount = column == x0 ? blockWidth - x0 % blockWidth : blockWidth;
					uint columnOffset = blockWidth - columnCount;

					columnCount = DockingPaneCollection.CloneDialog(columnCount, x1 - column);

					int[] block = grid.lineEnabled[(int)(blockRow * grid.mo + blockColumn)];

					if (reader != null)
						if (block == null) {
							// A tile never written holds no values, so the target area is either
							// cleared or filled element by element with reader applied to a fixed
							// argument.
							long target = offset + (row - y0) * stride + (column - x0) * step;

							if (step == ConfigSetDomainLoader.ReplaceFile(2489423)) {
								for (uint i = (uint)ConfigSetDomainLoader.ReplaceFile(2489427); i < rowCount; i += (uint)ConfigSetDomainLoader.ReplaceFile(2489431)) {
									System.Array.Clear((System.Array)data, (int)target, (int)columnCount);
									target += stride;
								}
							} else {
								for (uint i = (uint)ConfigSetDomainLoader.ReplaceFile(2489435); i < rowCount; i += (uint)ConfigSetDomainLoader.ReplaceFile(2489451)) {
									for (uint j = (uint)ConfigSetDomainLoader.ReplaceFile(2489439); j < columnCount; j += (uint)ConfigSetDomainLoader.ReplaceFile(2489447))
										data[target + j * step] = reader(ConfigSetDomainLoader.ReplaceFile(2489443));

									target += stride;
								}
							}
						} else {
							long target = offset + (row - y0) * stride + (column - x0) * step;
							uint source = rowOffset * blockWidth + columnOffset;

							// Buffer.BlockCopy moves raw bytes without calling reader and accepts
							// only arrays of primitive element types. The element offsets and
							// counts are scaled to bytes.
							if (step == ConfigSetDomainLoader.ReplaceFile(2489455)) {
								for (uint i = (uint)ConfigSetDomainLoader.ReplaceFile(2489459); i < rowCount; i += (uint)ConfigSetDomainLoader.ReplaceFile(2489475)) {
									System.Buffer.BlockCopy((System.Array)block, (int)source * ConfigSetDomainLoader.ReplaceFile(2489463), (System.Array)data, (int)target * ConfigSetDomainLoader.ReplaceFile(2489467), (int)columnCount * ConfigSetDomainLoader.ReplaceFile(2489471));

									target += stride;
									source += blockWidth;
								}
							} else if (columnCount == ConfigSetDomainLoader.ReplaceFile(2489479)) {
								for (uint i = (uint)ConfigSetDomainLoader.ReplaceFile(2489483); i < rowCount; i += (uint)ConfigSetDomainLoader.ReplaceFile(2489487)) {
									data[target] = reader(block[source]);

									target += stride;
									source += blockWidth;
								}
							} else if (rowCount == ConfigSetDomainLoader.ReplaceFile(2489491) && step == ConfigSetDomainLoader.ReplaceFile(2489495)) {
								uint j = (uint)ConfigSetDomainLoader.ReplaceFile(2489499);

								for (; j < (uint)((int)columnCount & ConfigSetDomainLoader.ReplaceFile(2489519)); j += (uint)ConfigSetDomainLoader.ReplaceFile(2489515)) {
									int sourceIndex = (int)(source + j);
									int targetIndex = (int)(target + (long)j * step);

									for (int k = ConfigSetDomainLoader.ReplaceFile(2489503); k < ConfigSetDomainLoader.ReplaceFile(2489511); k += ConfigSetDomainLoader.ReplaceFile(2489507))
										data[targetIndex + k * step] = reader(block[sourceIndex + k]);
								}

								for (; j < columnCount; j += (uint)ConfigSetDomainLoader.ReplaceFile(2489523))
									data[target + (long)j * step] = reader(block[(int)(source + j)]);
							} else if (columnCount >= (uint)ConfigSetDomainLoader.ReplaceFile(2489527) && step == ConfigSetDomainLoader.ReplaceFile(2489531)) {
								for (uint i = (uint)ConfigSetDomainLoader.ReplaceFile(2489535); i < rowCount; i += (uint)ConfigSetDomainLoader.ReplaceFile(2489567)) {
									uint j = (uint)ConfigSetDomainLoader.ReplaceFile(2489539);

									for (; j < (uint)((int)columnCount & ConfigSetDomainLoader.ReplaceFile(2489559)); j += (uint)ConfigSetDomainLoader.ReplaceFile(2489555)) {
										int sourceIndex = (int)(source + j);
										int targetIndex = (int)(target + (long)j * step);

										for (int k = ConfigSetDomainLoader.ReplaceFile(2489543); k < ConfigSetDomainLoader.ReplaceFile(2489551); k += ConfigSetDomainLoader.ReplaceFile(2489547))
											data[targetIndex + k * step] = reader(block[sourceIndex + k]);
									}

									for (; j < columnCount; j += (uint)ConfigSetDomainLoader.ReplaceFile(2489563))
										data[target + (long)j * step] = reader(block[(int)(source + j)]);

									target += stride;
									source += blockWidth;
								}
							} else {
								for (uint i = (uint)ConfigSetDomainLoader.ReplaceFile(2489571); i < rowCount; i += (uint)ConfigSetDomainLoader.ReplaceFile(2489583)) {
									for (uint j = (uint)ConfigSetDomainLoader.ReplaceFile(2489575); j < columnCount; j += (uint)ConfigSetDomainLoader.ReplaceFile(2489579))
										data[target + (long)j * step] = reader(block[(int)(source + j)]);

									target += stride;
									source += blockWidth;
								}
							}
						}
					else {
						// The new tile is stored in the table, so later reads of it take the
						// populated branch.
						if (block == null) {
							block = new int[(int)(grid.mm * grid.mn)];
							grid.lineEnabled[(int)(blockRow * grid.mo + blockColumn)] = block;
						}

						// In this direction the tile is the target and data is the source, the
						// reverse of the read branch.
						uint target = rowOffset * blockWidth + columnOffset;
						long source = offset + (row - y0) * stride + (column - x0) * step;

						if (step == ConfigSetDomainLoader.ReplaceFile(2489587)) {
							for (uint i = (uint)ConfigSetDomainLoader.ReplaceFile(2489591); i < rowCount; i += (uint)ConfigSetDomainLoader.ReplaceFile(2489607)) {
								System.Buffer.BlockCopy((Array)data, (int)source * ConfigSetDomainLoader.ReplaceFile(2489595), (Array)block, (int)target * ConfigSetDomainLoader.ReplaceFile(2489599), (int)columnCount * ConfigSetDomainLoader.ReplaceFile(2489603));

								target += blockWidth;
								source += stride;
							}
						} else if (columnCount == ConfigSetDomainLoader.ReplaceFile(2489611)) {
							for (uint i = (uint)ConfigSetDomainLoader.ReplaceFile(2489615); i < rowCount; i += (uint)ConfigSetDomainLoader.ReplaceFile(2489619)) {
								block[(int)target] = writer(data[source]);

								source += stride;
								target += blockWidth;
							}
						} else if (columnCount >= (uint)ConfigSetDomainLoader.ReplaceFile(2489623) && step == ConfigSetDomainLoader.ReplaceFile(2489627)) {
							for (uint i = (uint)ConfigSetDomainLoader.ReplaceFile(2489631); i < rowCount; i += (uint)ConfigSetDomainLoader.ReplaceFile(2489663)) {
								uint j = (uint)ConfigSetDomainLoader.ReplaceFile(2489635);

								for (; j < (uint)((int)columnCount & ConfigSetDomainLoader.ReplaceFile(2489655)); j += (uint)ConfigSetDomainLoader.ReplaceFile(2489651)) {
									int sourceIndex = (int)(source + (long)j * step);
									int targetIndex = (int)(target + j);

									for (int k = ConfigSetDomainLoader.ReplaceFile(2489639); k < ConfigSetDomainLoader.ReplaceFile(2489647); k += ConfigSetDomainLoader.ReplaceFile(2489643))
										block[targetIndex + k] = writer(data[sourceIndex + k * step]);
								}

								for (; j < columnCount; j += (uint)ConfigSetDomainLoader.ReplaceFile(2489659))
									block[(int)(target + j)] = writer(data[source + (long)j * step]);

								source += stride;
								target += blockWidth;
							}
						} else {
							for (uint i = (uint)ConfigSetDomainLoader.ReplaceFile(2489667); i < rowCount; i += (uint)ConfigSetDomainLoader.ReplaceFile(2489679)) {
								for (uint j = (uint)ConfigSetDomainLoader.ReplaceFile(2489671); j < columnCount; j += (uint)ConfigSetDomainLoader.ReplaceFile(2489675))
									block[(int)(target + j)] = writer(data[source + (long)j * step]);

								source += stride;
								target += blockWidth;
							}
						}
					}

					blockColumn += (uint)ConfigSetDomainLoader.ReplaceFile(2489683);
					column += columnCount;
				}

				blockRow += (uint)ConfigSetDomainLoader.ReplaceFile(2489687);
				row += rowCount;
			}

			return ConfigSetDomainLoader.ReplaceFile(2489691) != 0;
		}

		public uint mk;
		public uint ml;

		/// <summary>
		/// mm and mn are the tile width and height; each allocated tile holds mm * mn ints laid out
		/// row by row.
		/// </summary>
		public uint mm;
		public uint mn;

		public uint mo;
		public uint idCache;

		/// <summary>
		/// Tiles are indexed blockRow * mo + blockColumn, and null entries are tiles not yet
		/// written.
		/// </summary>
		public int[][] lineEnabled;

		public BookmarkDesigner() {
		}
	}
}
