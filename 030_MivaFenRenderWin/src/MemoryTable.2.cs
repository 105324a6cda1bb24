/*
 * Builds a new MemoryTable from fixed data: it sets two fields, adds one zeroed AddinStream, turns
 * each row of a constant array into a LineOptions in ResolveStore, then appends four values to
 * PrintFile.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Render.Win
{
	internal partial class MemoryTable
	{
		private static MemoryTable LoadPackage()
		{
            MemoryTable table = new MemoryTable();
            table.EditMethod = PathAttribute.UpdateGroup(45844);
            table.DisposeDrive = true;
            table.BuildReference.Add(new AddinStream(0, 0, 0));
            // Character code, packed settings (value << 2 | kind), glyph
            UInt16[,] entries = new UInt16[,]
            {
                { 0x2014, 0, 0x0256 },
                { 0x2026, 0, 0x0257 },
                { 0x2225, 0, 0x1E1C },
                { 0x3001, 6, 0 },
                { 0x3008, 29, 0x0248 },
                { 0x3010, 5, 0x0252 },
                { 0x3013, 0, 0x1E1A },
                { 0x3014, 5, 0x0246 },
                { 0x3016, 5, 0x0250 },
                { 0xFF01, 0, 0x0242 },
                { 0xFF08, 5, 0x0244 },
                { 0xFF0C, 0, 0x023D },
                { 0xFF0E, 0, 0x1E1B },
                { 0xFF1A, 5, 0x0240 },
                { 0xFF1D, 0, 0x1E1C },
                { 0xFF1F, 0, 0x0243 },
                { 0xFF3B, 0, 0x1E1D },
                { 0xFF3D, 0, 0x1E1E },
                { 0xFF3F, 0, 0x0258 },
                { 0xFF5B, 0, 0x0254 },
                { 0xFF5D, 6, 2 },
                { 0xFFE3, 0, 0x1E1F }
            };
            // Each row becomes one entry, added in the order the rows are listed.
            for (int i = 0; i < entries.GetLength(0); i++)
            {
                UInt16 settings = entries[i, 1];
                // The settings column is split into a value (upper bits) and a kind (low two
                // bits); for example, 29 gives value 7 and kind 1, and 6 gives value 1 and kind 2.
                table.ResolveStore.Add(new LineOptions(entries[i, 0], (UInt16)(settings >> 2), (SolutionSettings)(settings & 0x0003), entries[i, 2]));
            }
            table.PrintFile.AddRange(new UInt16[] { 0x023F, 0x023E, 0x0255, 0x1E18 });
            // Each call builds and returns a fresh instance.
            return table;
		}
    }
}
