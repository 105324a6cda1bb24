/*
 * A DockingPaneHelper that treats its inherited text (variableCount) as a single run in its
 * inherited font (captionCache). The text can be trimmed in place and measured with LoadDomain. It
 * can be broken into positioned lines through DirectorySerializer.ExitGroup, encoded by the font
 * and written to a stream, or split into word, space and newline pieces. Each piece is a new
 * SolutionStack that shares the same font.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Win
{
    internal class SolutionStack : DockingPaneHelper
    {
        internal SolutionStack(string nodeDisposed, PdfFont rootVariable) : base(nodeDisposed, rootVariable)
        {
            nextLog = DriveConverter.lockEnabled;
        }

        internal override void EnableNetwork(char[] nodeDisposed)
        {
            // Trimming replaces the stored text, so later measuring, layout and splitting all see
            // the shortened string.
            variableCount = variableCount.TrimStart(nodeDisposed);
        }

        internal override void HideGroup(char[] nodeDisposed)
        {
            variableCount = variableCount.TrimEnd(nodeDisposed);
        }

        /// <summary>
        /// The flag is ignored; the result is the font's width for the whole current text.
        /// </summary>
        internal override double ResolveMenu(bool nodeDisposed)
        {
            return captionCache.LoadDomain(variableCount);
        }

        /// <summary>
        /// A null options object and a non-positive width are rejected before layout. Each string
        /// from ExitGroup becomes a PluginContext line at origin 0,0, with its own measured width
        /// and captionCache.RemoveTeltanex as its height.
        /// </summary>
        internal override PdfTextLineCollection ConnectComponent(PdfStringLayoutOptions nodeDisposed)
        {
            if(nodeDisposed == null) {
                throw new ArgumentNullException(ConnectionSerializer.SplitSolution(81516));
            }
            if(nodeDisposed.Width <= 0) {
                throw new ArgumentOutOfRangeException(ConnectionSerializer.SplitSolution(81575));
            }
            List<PdfTextLine> list = new List<PdfTextLine>();
            List<string> node = DirectorySerializer.ExitGroup(variableCount, captionCache, nodeDisposed);
            for(int settings = 0; settings < node.Count; settings++) {
                PdfTextLine line = new PluginContext(node[settings], captionCache, new PdfVisualRectangle(0, 0, captionCache.LoadDomain(node[settings]), captionCache.RemoveTeltanex));
                list.Add(line);
            }
            return new PdfTextLineCollection(list);
        }
        internal override bool ReplaceStub(Stream nodeDisposed, byte[] rootVariable, byte[] lockEnabled, double nextLog)
        {
            byte[] x = null;
            // TrimEnd returns a new string, so only the written bytes lose trailing whitespace;
            // the stored text keeps it.
            string group = variableCount.TrimEnd();
            // A positive value takes the ShowTextFile encoding path with that value; zero or
            // negative takes UnregisterEditor without it.
            if(nextLog > 0) {
                x = captionCache.ShowTextFile(group, nextLog, captionCache.ChangeImage);
            } else {
                x = captionCache.UnregisterEditor(group, captionCache.ChangeImage);
            }
            LineStream.ConnectMethod(nodeDisposed, x);
            // Always false after the bytes have been written.
            return false;
        }

        /// <summary>
        /// Every space or newline becomes its own piece, tagged DriveConverter.nodeDisposed or
        /// rootVariable. Each run of other characters between them becomes one piece tagged
        /// lockEnabled. For example, "ab c\n" yields "ab", " ", "c" and "\n". Tabs and carriage
        /// returns stay inside word pieces.
        /// </summary>
        internal override List<DockingPaneHelper> DisconnectSolution()
        {
            List<DockingPaneHelper> list = new List<DockingPaneHelper>();
            // output is the start index of the current word run and parts is its length; parts set
            // to 0 means no run is open.
            int output = 0;
            int parts = 0;
            int index;
            for(index = 0; index < variableCount.Length; index++) {
                if(variableCount[index] == ' ' || variableCount[index] == '\n') {
                    // The open word is emitted before the separator so that pieces keep their
                    // original order.
                    if(parts > 0) {
                        SolutionStack line = new SolutionStack(variableCount.Substring(output, parts), captionCache);
                        line.CheckContext = DriveConverter.lockEnabled;
                        list.Add(line);
                        parts = 0;
                    }
                    SolutionStack stack = new SolutionStack(variableCount.Substring(index, 1), captionCache);
                    stack.CheckContext = variableCount[index] == ' ' ? DriveConverter.nodeDisposed : DriveConverter.rootVariable;
                    list.Add(stack);
                } else {
                    if(parts == 0) {
                        output = index;
                    }
                    parts++;
                }
            }
            // Flushes a last word when the text does not end in a space or newline; empty text
            // yields an empty list.
            if(parts > 0) {
                SolutionStack manager = new SolutionStack(variableCount.Substring(output, parts), captionCache);
                manager.CheckContext = DriveConverter.lockEnabled;
                list.Add(manager);
            }
            return list;
        }
    }
}
