/*
 * Plain-text DatabaseDictionary that trims, measures, wraps, renders and tokenizes its string with
 * its PdfFont. Wrapping hands line breaking to NetworkOptions.SelectSolution and puts each
 * resulting line in a MethodToken sized from the font. Tokenizing splits the string into word,
 * space and newline pieces that are themselves EmulatorInvoker instances tagged by DiskList kind.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Content;

namespace MivaFen.Win
{
    internal class EmulatorInvoker : DatabaseDictionary
    {
        internal EmulatorInvoker(string value, PdfFont font): base(value, font)
        {            
            // New instances count as ordinary text; FindTemplate re-tags space and newline tokens
            // afterwards.
            propStoreHeader = DiskList.wrapperCount;
        }

        internal override void SelectDisk(char[] trimCharacters)
        {
            wrapperMap = wrapperMap.TrimStart(trimCharacters);
        }

        internal override void FindComponent(char[] trimCharacters)
        {
            wrapperMap = wrapperMap.TrimEnd(trimCharacters);
        }

        internal override double ReduceGroup(bool applyKerning)
        {
            return rootUrl.RemoveAssistant(wrapperMap);
        }

        internal override PdfTextLineCollection BatchBuildDatabase(PdfStringLayoutOptions layoutOptions)
        {
            if (layoutOptions == null)
                throw new ArgumentNullException("layoutOptions");

            // A zero or negative width throws before any line breaking is attempted.
            if (layoutOptions.Width <= 0)
                throw new ArgumentOutOfRangeException("layoutOptions.Width");

            var foundLines = new List<PdfTextLine>();
            List<string> lineStrings = NetworkOptions.SelectSolution(wrapperMap, rootUrl, layoutOptions);
            for (int i = 0; i < lineStrings.Count; i++)
            {
                // Each line gets a rectangle at 0,0 whose size comes from RemoveAssistant on that
                // line and the font's ChangePlugin value.
                PdfTextLine textLine = new MethodToken(lineStrings[i], rootUrl, new PdfVisualRectangle(0, 0, rootUrl.RemoveAssistant(lineStrings[i]), rootUrl.ChangePlugin));
                foundLines.Add(textLine);
            }

            return new PdfTextLineCollection(foundLines);
        }

        internal override bool OpenRegistry(Stream stream, byte[] backgroundColor, byte[] pathBorderColor, double renderWidth)
        {
            byte[] values = null;
            // Trailing whitespace is dropped before encoding. A positive renderWidth selects
            // UpdateTemplate with that width; otherwise DisposeSymbol encodes the string. The
            // bytes are written through PluginFactory.GenerateDialog, and the method returns false
            // in both cases.
            string trimmed = wrapperMap.TrimEnd();
            if (renderWidth > 0)
                values = rootUrl.UpdateTemplate(trimmed, renderWidth, rootUrl.FindSolution);
            else
                values = rootUrl.DisposeSymbol(trimmed, rootUrl.FindSolution);

            PluginFactory.GenerateDialog(stream, values);
            return false;
        }

        internal override List<DatabaseDictionary> FindTemplate()
        {
            var foundTokens = new List<DatabaseDictionary>();
            int startIndex = 0;
            int tokenLength = 0;

            // Each space or newline closes any pending word and becomes its own one-character
            // token. For example, "ab c\n" yields "ab", " ", "c", "\n", tagged wrapperCount,
            // lastFont, wrapperCount, lastPath. An empty string yields an empty list.
            for (int i = 0; i < wrapperMap.Length; i++)
            {
                if (wrapperMap[i] == ' ' || wrapperMap[i] == '\n')
                {
                    if (tokenLength > 0)
                    {
                        var textToken = new EmulatorInvoker(wrapperMap.Substring(startIndex, tokenLength), rootUrl);                        
                        textToken.AllocatePartition = DiskList.wrapperCount;
                        foundTokens.Add(textToken);
                        tokenLength = 0;
                    }

                    var spaceToken = new EmulatorInvoker(wrapperMap.Substring(i, 1), rootUrl);
                    spaceToken.AllocatePartition = (wrapperMap[i] == ' ') ? DiskList.lastFont : DiskList.lastPath;
                    foundTokens.Add(spaceToken);
                }
                else
                {
                    if (tokenLength == 0)
                        startIndex = i;

                    tokenLength++;
                }
            }

            // Emits a final word that no separator closed.
            if (tokenLength > 0)
            {
                var textToken = new EmulatorInvoker(wrapperMap.Substring(startIndex, tokenLength), rootUrl);                
                textToken.AllocatePartition = DiskList.wrapperCount;
                foundTokens.Add(textToken);
            }

            return foundTokens;
        }
    }
}
