/*
 * Stores a width-by-height grid of Int32 values as a row-major array of tiles, each tile tileWidth
 * by tileHeight. The static firstContainer validates the sizes and creates the grid with every
 * tile unset. activeAddress checks a rectangle against the grid. userDataDisposed reads a
 * rectangle into a caller buffer through a converter, and currentNode writes one from it. Both go
 * through CopyTiles, which walks the rectangle in tile-aligned blocks and creates a tile on its
 * first write. Reading from an unset tile fills that part of the buffer instead of failing.
 */
using System;

namespace MivaFen.Inspector
{
    class VectorInvokerAspectDesigner
    {
        /// <summary>
        /// nn and no hold the grid width and height; np and nq hold the tile width and height, all
        /// as passed to firstContainer.
        /// </summary>
        public uint nn;
        public uint no;
        public uint np;
        public uint nq;
        /// <summary>
        /// nr is the number of tiles per tile row, and queryHeader is the number of tile rows; tile
        /// (r, c) lives at addressMap[r * nr + c].
        /// </summary>
        public uint nr;
        public uint queryHeader;
        public Int32[][] addressMap;

        /// <summary>
        /// Returns null instead of throwing when any size is zero or a size limit is exceeded;
        /// otherwise returns a grid whose tiles are all null.
        /// </summary>
        public static VectorInvokerAspectDesigner firstContainer(uint width, uint height, uint tileWidth, uint tileHeight)
        {
            if (width == 0u ||
                height == 0u ||
                tileWidth == 0u ||
                tileHeight == 0u)
                return null;

            // Rejects a tile whose width exceeds a limit found by dividing a HideSolution value by
            // tileHeight and by a second HideSolution value, which caps the product of the tile
            // sizes.
            if (tileWidth > ((uint)PaneScopeAspectDesigner.HideSolution(2722234) / tileHeight / (uint)PaneScopeAspectDesigner.HideSolution(2722238))) return null;

            VectorInvokerAspectDesigner grid = new VectorInvokerAspectDesigner();

            grid.nn = width;

            grid.no = height;

            grid.np = tileWidth;

            grid.nq = tileHeight;

            grid.nr = SymbolDesignerAspectDesigner.DetachControl(width, tileWidth);

            grid.queryHeader = SymbolDesignerAspectDesigner.DetachControl(height, tileHeight);

            // Caps the tile count nr * queryHeader the same way before it is used as an array
            // length.
            if (grid.nr > ((uint)PaneScopeAspectDesigner.HideSolution(2722242) / grid.queryHeader)) return null;

            // A new array of references starts all null, so no tile storage exists until the write
            // path creates it.
            grid.addressMap = new Int32[grid.nr * grid.queryHeader][];

            return grid;
        }

        /// <summary>
        /// Rejects empty or inverted rectangles and any that start outside the grid or end past its
        /// right edge; whether bottom may pass the grid height is decided by comparing against a
        /// HideSolution value.
        /// </summary>
        public bool activeAddress(uint left, uint top, uint right, uint bottom)
        {
            if (left < nn &&
                right > left &&
                right <= nn &&
                top < no &&
                bottom > top) return (bottom > no ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(2722246);

            // Any rectangle that fails the checks above gets this HideSolution-derived result.
            return PaneScopeAspectDesigner.HideSolution(2722250) != 0;
        }

        /// <summary>
        /// Read direction: copies grid values into buffer, turning each Int32 into T with convert.
        /// </summary>
        public bool userDataDisposed<T>(uint left, uint top, uint right, uint bottom, T[] buffer, Int64 offset, Func<Int32, T> convert, uint stride, uint rowStride, bool defaultResult) where T : struct => VectorInvokerAspectDesigner.CopyTiles(this, left, top, right, bottom, buffer, offset, (Int32)stride, rowStride, defaultResult, convert, null);

        /// <summary>
        /// Write direction: copies buffer values into the grid, turning each T into an int with
        /// convert.
        /// </summary>
        public bool currentNode<T>(uint left, uint top, uint right, uint bottom, T[] buffer, Int64 offset, Func<T, int> convert, uint stride, uint rowStride, bool defaultResult) where T : struct => VectorInvokerAspectDesigner.CopyTiles(this, left, top, right, bottom, buffer, offset, (Int32)stride, rowStride, defaultResult, null, convert);

        /// <summary>
        /// Exactly one of read or write is non-null and selects the direction. Buffer position for
        /// grid cell (row, column) is offset + (row - top) * rowStride + (column - left) * stride.
        /// The walk goes over bands of tile rows, and within each band over tiles, clipping each
        /// block to the rectangle.
        /// </summary>
        static bool CopyTiles<T>(VectorInvokerAspectDesigner grid, uint left, uint top, uint right, uint bottom, T[] buffer, Int64 offset, Int32 stride, uint rowStride, bool defaultResult, Func<Int32, T> read, Func<T, int> write) where T : struct
        {
            // A rectangle rejected by activeAddress copies nothing and returns the caller's
            // defaultResult.
            if (!grid.activeAddress(left, top, right, bottom)) return defaultResult;

            uint tileWidth = (uint)grid.np;
            uint tileRow = top / (uint)grid.nq;
            uint row = top;
            while (row < bottom) {
                // Only the first band can start mid-tile. With nq = 4 and top = 5, rows = 4 - 1 =
                // 3 and rowInTile = 1; later bands start at rowInTile 0 with rows = nq.
                uint rows = row == top ? grid.nq - top % grid.nq : (uint)grid.nq, rowInTile = grid.nq - rows;
                // rows is then passed through BuildDomain together with the rows left before
                // bottom, which sets the height of the block actually copied.
                rows = SymbolDesignerAspectDesigner.BuildDomain(rows, bottom - row);
                uint tileColumn = left / tileWidth;
                uint column = left;
                while (column < right) {
                    // Columns follow the same rule as rows: only the block at left can start
                    // partway into a tile.
                    uint columns = column == left ? tileWidth - left % tileWidth : (uint)tileWidth, columnInTile = tileWidth - columns;
                    columns = SymbolDesignerAspectDesigner.BuildDomain(columns, right - column);
                    // Tiles are indexed row-major with nr per tile row, e.g. tileRow 2, tileColumn
                    // 3, nr 5 gives index 13.
                    Int32[] tile = grid.addressMap[(int)(tileRow * grid.nr + tileColumn)];
                    if (read != null) {
                        // An unset tile has no stored values, so its part of the buffer is filled
                        // rather than copied.
                        if (tile == null) {
                            {
                                // With offset 10, rowStride 100, stride 2, row - top = 3 and
                                // column - left = 4, target = 10 + 300 + 8 = 318.
                                var target = offset + (int)(row - top) * (long)rowStride + (int)(column - left) * stride;
                                // For one stride value, each row of the block is zeroed with
                                // Array.Clear over columns elements; other strides write read
                                // applied to a HideSolution value into every cell.
                                if (stride == PaneScopeAspectDesigner.HideSolution(2722254)) {
                                    for (uint i = (uint)PaneScopeAspectDesigner.HideSolution(2722258); i < rows; i += (uint)PaneScopeAspectDesigner.HideSolution(2722262)) {
                                        Array.Clear(buffer, (Int32)target, (Int32)columns);
                                        target += (Int32)rowStride;
                                    }
                                } else {
                                    for (uint i = (uint)PaneScopeAspectDesigner.HideSolution(2722266); i < rows; i += (uint)PaneScopeAspectDesigner.HideSolution(2722282)) {
                                        for (uint j = (uint)PaneScopeAspectDesigner.HideSolution(2722270); j < columns; j += (uint)PaneScopeAspectDesigner.HideSolution(2722278)) buffer[target + j * stride] = read(PaneScopeAspectDesigner.HideSolution(2722274));
                                        target += (Int32)rowStride;
                                    }
                                }
                            }
                        } else {
                            {
                                var target = offset + (int)(row - top) * (long)rowStride + (int)(column - left) * stride;
                                // Position of the block's first cell in the tile, which stores
                                // tileWidth values per row.
                                var source = rowInTile * tileWidth + columnInTile;
                                if (stride == PaneScopeAspectDesigner.HideSolution(2722286)) {
                                    for (uint i = (uint)PaneScopeAspectDesigner.HideSolution(2722290); i < rows; i += (uint)PaneScopeAspectDesigner.HideSolution(2722306)) {
                                        // Buffer.BlockCopy counts bytes, so the element offsets
                                        // and the count are scaled by HideSolution values before
                                        // copying.
                                        System.Buffer.BlockCopy(tile, (int)source * PaneScopeAspectDesigner.HideSolution(2722294), buffer, (int)target * PaneScopeAspectDesigner.HideSolution(2722298), (int)columns * PaneScopeAspectDesigner.HideSolution(2722302));
                                        target += (Int32)rowStride;
                                        source += tileWidth;
                                    }
                                } else if (columns == PaneScopeAspectDesigner.HideSolution(2722310)) {
                                    for (uint i = (uint)PaneScopeAspectDesigner.HideSolution(2722314); i < rows; i += (uint)PaneScopeAspectDesigner.HideSolution(2722318)) {
                                        buffer[target] = read(tile[source]);
                                        target += (Int32)rowStride;
                                        source += tileWidth;
                                    }
                                } else if (rows == PaneScopeAspectDesigner.HideSolution(2722322) && stride == PaneScopeAspectDesigner.HideSolution(2722326)) {
                                    uint j = (uint)PaneScopeAspectDesigner.HideSolution(2722330);
                                    for (; j < (columns & PaneScopeAspectDesigner.HideSolution(2722350)); j += (uint)PaneScopeAspectDesigner.HideSolution(2722346)) {
                                        var src = source + j;
                                        Int32 dst = (Int32)(target + (int)j * stride);
                                        for (Int32 k = PaneScopeAspectDesigner.HideSolution(2722334); k < PaneScopeAspectDesigner.HideSolution(2722342); k += PaneScopeAspectDesigner.HideSolution(2722338)) buffer[dst + k * stride] = read(tile[src + k]);
                                    }
                                    for (; j < columns; j += (uint)PaneScopeAspectDesigner.HideSolution(2722354)) buffer[target + (int)j * stride] = read(tile[source + j]);
                                } else if (columns >= PaneScopeAspectDesigner.HideSolution(2722358) && stride == PaneScopeAspectDesigner.HideSolution(2722362)) {
                                    for (uint i = (uint)PaneScopeAspectDesigner.HideSolution(2722366); i < rows; i += (uint)PaneScopeAspectDesigner.HideSolution(2722398)) {
                                        uint j = (uint)PaneScopeAspectDesigner.HideSolution(2722370);
                                        for (; j < (columns & PaneScopeAspectDesigner.HideSolution(2722390)); j += (uint)PaneScopeAspectDesigner.HideSolution(2722386)) {
                                            Int32 src = (Int32)(source + j);
                                            Int32 dst = (Int32)(target + (int)j * stride);
                                            for (Int32 k = PaneScopeAspectDesigner.HideSolution(2722374); k < PaneScopeAspectDesigner.HideSolution(2722382); k += PaneScopeAspectDesigner.HideSolution(2722378)) buffer[dst + k * stride] = read(tile[src + k]);
                                        }
                                        for (; j < columns; j += (uint)PaneScopeAspectDesigner.HideSolution(2722394)) buffer[target + (int)j * stride] = read(tile[source + j]);
                                        target += (Int32)rowStride;
                                        source += tileWidth;
                                    }
                                } else {
                                    for (uint i = (uint)PaneScopeAspectDesigner.HideSolution(2722402); i < rows; i += (uint)PaneScopeAspectDesigner.HideSolution(2722414)) {
                                        for (uint j = (uint)PaneScopeAspectDesigner.HideSolution(2722406); j < columns; j += (uint)PaneScopeAspectDesigner.HideSolution(2722410)) buffer[target + j * stride] = read(tile[source + j]);
                                        target += (Int32)rowStride;
                                        source += tileWidth;
                                    }
                                }
                            }
                        }
                    } else {
                        // The first write into an unset tile allocates np * nq zeroed values and
                        // stores them in addressMap, so later reads find this tile.
                        if (tile == null) { tile = new System.Int32[(uint)grid.np * (uint)grid.nq]; grid.addressMap[(int)(tileRow * grid.nr + tileColumn)] = tile; }
                        // In this direction the tile is the destination and the buffer the source;
                        // the offset formulas are swapped accordingly.
                        var target = rowInTile * tileWidth + columnInTile;
                        var source = offset + (int)(row - top) * (long)rowStride + (int)(column - left) * stride;
                        // The branches below mirror the read path: byte copy, single column,
                        // grouped columns, then cell by cell through write.
                        if (stride == PaneScopeAspectDesigner.HideSolution(2722418)) {
                            for (uint i = (uint)PaneScopeAspectDesigner.HideSolution(2722422); i < rows; i += (uint)PaneScopeAspectDesigner.HideSolution(2722438)) {
                                System.Buffer.BlockCopy(buffer, (int)source * PaneScopeAspectDesigner.HideSolution(2722426), tile, (int)target * PaneScopeAspectDesigner.HideSolution(2722430), (int)columns * PaneScopeAspectDesigner.HideSolution(2722434));
                                target += tileWidth;
                                source += (Int32)rowStride;
                            }
                        } else if (columns == PaneScopeAspectDesigner.HideSolution(2722442)) {
                            for (uint i = (uint)PaneScopeAspectDesigner.HideSolution(2722446); i < rows; i += (uint)PaneScopeAspectDesigner.HideSolution(2722450)) {
                                tile[target] = write(buffer[source]);
                                source += (Int32)rowStride;
                                target += tileWidth;
                            }
                        } else if (columns >= PaneScopeAspectDesigner.HideSolution(2722454) && stride == PaneScopeAspectDesigner.HideSolution(2722458)) {
                            for (uint i = (uint)PaneScopeAspectDesigner.HideSolution(2722462); i < rows; i += (uint)PaneScopeAspectDesigner.HideSolution(2722494)) {
                                uint j = (uint)PaneScopeAspectDesigner.HideSolution(2722466);
                                for (; j < (columns & PaneScopeAspectDesigner.HideSolution(2722486)); j += (uint)PaneScopeAspectDesigner.HideSolution(2722482)) {
                                    Int32 src = (Int32)(source + (int)j * stride);
                                    Int32 dst = (Int32)(target + j);
                                    for (Int32 k = PaneScopeAspectDesigner.HideSolution(2722470); k < PaneScopeAspectDesigner.HideSolution(2722478); k += PaneScopeAspectDesigner.HideSolution(2722474)) tile[dst + k] = write(buffer[src + k * stride]);
                                }
                                for (; j < columns; j += (uint)PaneScopeAspectDesigner.HideSolution(2722490)) tile[target + (Int32)j] = write(buffer[source + (int)j * stride]);
                                source += (Int32)rowStride;
                                target += tileWidth;
                            }
                        } else {
                            for (uint i = (uint)PaneScopeAspectDesigner.HideSolution(2722498); i < rows; i += (uint)PaneScopeAspectDesigner.HideSolution(2722510)) {
                                for (uint j = (uint)PaneScopeAspectDesigner.HideSolution(2722502); j < columns; j += (uint)PaneScopeAspectDesigner.HideSolution(2722506)) tile[target + (Int32)j] = write(buffer[source + (int)j * stride]);
                                source += (Int32)rowStride;
                                target += tileWidth;
                            }
                        }
                    }
                    // Moving to the next tile in the band; later tiles start at columnInTile 0.
                    tileColumn += (uint)PaneScopeAspectDesigner.HideSolution(2722514);
                    column += columns;
                }
                // After a band, the next tile row starts at row + rows, which is tile-aligned from
                // then on.
                tileRow += (uint)PaneScopeAspectDesigner.HideSolution(2722518);
                row += rows;
            }

            // A rectangle that passed the check returns a HideSolution-derived result, not
            // defaultResult.
            return PaneScopeAspectDesigner.HideSolution(2722522) != 0;
        }
    }
}
