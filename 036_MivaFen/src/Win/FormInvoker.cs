/*
 * Reads a list of lookup tables from a font stream: a count, offsets relative to the list start,
 * and then each table parsed at its offset. The context supplied decides the parser. A
 * MemoryDictionary produces ToolboxDictionary entries; otherwise a ProjectStack produces
 * AspectCollection entries. With neither, RemoveOptions is sized but holds only nulls.
 */
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
    internal class FormInvoker : OtfTable
    {
        ushort optionsCache;
        ushort[] lastCancel;
        DirectoryContext[] cancelInitialized;

        internal FormInvoker()
        {
        }

        internal ushort RemoveAssistant
        {
            get { return optionsCache; }
            set { optionsCache = value; }
        }

        internal ushort[] QuoteEditor
        {
            get { return lastCancel; }
            set { lastCancel = value; }
        }

        internal DirectoryContext[] RemoveOptions
        {
            get { return cancelInitialized; }
            set { cancelInitialized = value; }
        }

        internal static FormInvoker PrintComponent(Stream activeMessage, int nextReason, MemoryDictionary activeLock, ProjectStack caption)
        {
            long ruleID = activeMessage.Position;
            FormInvoker prvPvgScript = new FormInvoker();
            // With a positive length, validity is reset to whether the whole list fits in the
            // stream, and the later reads receive this flag by reference. Zero or a negative
            // length skips the check.
            if (nextReason > 0)
            {
                prvPvgScript.IsValid = ruleID + nextReason <= activeMessage.Length;
            }

            prvPvgScript.optionsCache = OtfTable.SearchNetwork(activeMessage, ref prvPvgScript.isValid);
            prvPvgScript.lastCancel = new ushort[prvPvgScript.optionsCache];
            OtfTable.NavigateProject(activeMessage, prvPvgScript.lastCancel, ref prvPvgScript.isValid);
            prvPvgScript.cancelInitialized = new DirectoryContext[prvPvgScript.optionsCache];
            if (activeLock != null)
            {
                for (int i = 0; i < prvPvgScript.optionsCache; i++)
                {
                    // Each offset counts from the list start. Length 0 is passed, so the table
                    // parser skips its own bounds check.
                    long helpCaption = activeMessage.Seek(ruleID + prvPvgScript.lastCancel[i], SeekOrigin.Begin);
                    prvPvgScript.cancelInitialized[i] = ToolboxDictionary.PrintComponent(activeMessage, 0, activeLock);
                }
            }
            else if (caption != null)
            {
                for (int i = 0; i < prvPvgScript.optionsCache; i++)
                {
                    long registryContextSet = activeMessage.Seek(ruleID + prvPvgScript.lastCancel[i], SeekOrigin.Begin);
                    prvPvgScript.cancelInitialized[i] = AspectCollection.PrintComponent(activeMessage, 0, caption);
                }
            }
            return prvPvgScript;
        }
    }
}
