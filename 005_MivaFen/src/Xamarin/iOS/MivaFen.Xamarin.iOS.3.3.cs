/*
 * Builds and returns a preconfigured EditorEditor. It sets two properties, adds one
 * ProcessProvider built from zeros, turns each row of a three-column table into a StreamProvider
 * in FindView, and appends four extra values to UncheckPlugin.
 */
using System.Collections.Generic;

namespace MivaFen.Xamarin.iOS
{
    internal partial class EditorEditor
    {
        static EditorEditor AttachDevice()
        {
            EditorEditor editor = new EditorEditor();
            editor.SearchClient = DiskService.ShowVector(0x0974F5);
            editor.AddConnection = true;
            editor.PrintCondition.Add(new ProcessProvider(0, 0, 0));
            ushort[,] table =
            {
                { 0x2014, 0000, 0x0256 },
                { 0x2026, 0000, 0x0257 },
                { 0x2225, 0000, 0x1E1C },
                { 0x3001, 0x0006, 0000 },
                { 0x3008, 0x001D, 0x0248 },
                { 0x3010, 0x0005, 0x0252 },
                { 0x3013, 0000, 0x1E1A },
                { 0x3014, 0x0005, 0x0246 },
                { 0x3016, 0x0005, 0x0250 },
                { 0xFF01, 0000, 0x0242 },
                { 0xFF08, 0x0005, 0x0244 },
                { 0xFF0C, 0000, 0x023D },
                { 0xFF0E, 0000, 0x1E1B },
                { 0xFF1A, 0x0005, 0x0240 },
                { 0xFF1D, 0000, 0x1E1C },
                { 0xFF1F, 0000, 0x0243 },
                { 0xFF3B, 0000, 0x1E1D },
                { 0xFF3D, 0000, 0x1E1E },
                { 0xFF3F, 0000, 0x0258 },
                { 0xFF5B, 0000, 0x0254 },
                { 0xFF5D, 0x0006, 0x0002 },
                { 0xFFE3, 0000, 0x1E1F }
            };
            // GetLength(0) gives the row count, 22 here, rather than the 66 total elements that
            // Length would return.
            int count = table.GetLength(0);
            
            for (int i = 0; i < count; i++){
                // The middle column packs two values. Shifting it right by two gives the second
                // argument, and its low two bits become the SymbolHelper. For example, 0x001D
                // yields 7 and 1, and 0x0006 yields 1 and 2.
                editor.FindView.Add(new StreamProvider(table[i, 0x0], (ushort)(table[i, 0x1] >> 0x2), (SymbolHelper)(table[i, 0x1] & 0x3), table[i, 0x2]));
            }

            ushort[] extras =
            {
                0x023F,
                0x023E,
                0x0255,
                0x1E18
            };

            // AddRange appends the four values in the listed order.
            editor.UncheckPlugin.AddRange(extras);
            return editor;
        }
    }
}
