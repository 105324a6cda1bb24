/*
 * Parses a line-based text description of a font into a ClientToken in three passes over one
 * StreamReader. The first line must start with a fixed header. Keyword lines then fill the token's
 * name and metric properties until an end keyword, and per-character lines record widths by
 * character code until a section marker. Finally, lines are skipped until a closing marker. A pass
 * that runs out of lines before its marker throws an Exception, so a token is returned only when
 * every marker appears in order.
 */
using System;
using System.Text;
using System.IO;
using System.Globalization;

namespace MivaFen.Win
{
    internal class FunctionAttribute
    {
        public FunctionAttribute() { }

        internal static ClientToken ReduceConnection(Stream stream)
        {
            // The reader is created once and shared by all three loops, which depend on its
            // position carrying over from one loop to the next.
            StreamReader sr = new StreamReader(stream, Encoding.UTF8);
            // An empty stream and a wrong first line each throw before any parsing.
            string line = sr.ReadLine(); if (line == null) { throw new Exception(DeploymentList.DeleteControl(74095)); }
            if (!line.StartsWith(DeploymentList.DeleteControl(74144))) { throw new Exception(DeploymentList.DeleteControl(74177)); }
            ClientToken fonts = new ClientToken(); bool finished = false;
            do
            {
                line = sr.ReadLine();
                if (line == null) { break; }
                // Words are split on spaces with empty entries removed. Only lines with a keyword
                // and at least one value are examined, so even the end keyword needs a word after
                // it. Unknown keywords are ignored, and a repeated keyword overwrites the earlier
                // value.
                string[] words = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length > 1)
                {
                    string keyword = words[0];
                    if (keyword == DeploymentList.DeleteControl(74341))
                    {
                        fonts.DeployTextFile = words[1];
                    }
                    else if (keyword == DeploymentList.DeleteControl(74358))
                    {
                        fonts.LoadPath = words[1];
                    }
                    else if (keyword == DeploymentList.DeleteControl(74392))
                    {
                        fonts.UnregisterDisk = words[1];
                    }
                    else if (keyword == DeploymentList.DeleteControl(73222))
                    {
                        // Bounding box needs four numbers; a short line throws an
                        // IndexOutOfRangeException. The numbers are parsed with the invariant
                        // culture.
                        fonts.PublishVector = new double[] { double.Parse(words[1], CultureInfo.InvariantCulture),
                        double.Parse(words[2], CultureInfo.InvariantCulture), double.Parse(words[3], CultureInfo.InvariantCulture), double.Parse(words[4], CultureInfo.InvariantCulture)};
                    }
                    else if (keyword == DeploymentList.DeleteControl(74413))
                    {
                        fonts.AttachEditor = words[1];
                    }
                    else if (keyword == DeploymentList.DeleteControl(74426))
                    {
                        fonts.SaveEmulator = words[1];
                    }
                    else if (keyword == DeploymentList.DeleteControl(74455))
                    {
                        fonts.FindProcess = words[1];
                    }
                    else if (keyword == DeploymentList.DeleteControl(74480))
                    {
                        // The flag is true only when the value matches one fixed token exactly;
                        // any other value sets it to false.
                        fonts.UncheckResource = words[1] == DeploymentList.DeleteControl(74708);
                    }
                    else if (keyword == DeploymentList.DeleteControl(74505))
                    {
                        // Numeric values are parsed with the invariant culture, so "12.5" reads
                        // the same under any locale. A malformed number throws FormatException.
                        fonts.NavigateBuilder = double.Parse(words[1], CultureInfo.InvariantCulture);
                    }
                    else if (keyword == DeploymentList.DeleteControl(74543))
                    {
                        fonts.RemoveAssistant = double.Parse(words[1], CultureInfo.InvariantCulture);
                    }
                    else if (keyword == DeploymentList.DeleteControl(74375))
                    {
                        fonts.QuoteForm = double.Parse(words[1], CultureInfo.InvariantCulture);
                    }
                    else if (keyword == DeploymentList.DeleteControl(74524))
                    {
                        fonts.RegisterGroup = double.Parse(words[1], CultureInfo.InvariantCulture);
                    }
                    else if (keyword == DeploymentList.DeleteControl(74558))
                    {
                        fonts.ShowControl = double.Parse(words[1], CultureInfo.InvariantCulture);
                    }
                    else if (keyword == DeploymentList.DeleteControl(74569))
                    {
                        fonts.DisposeStore = double.Parse(words[1], CultureInfo.InvariantCulture);
                    }
                    else if (keyword == DeploymentList.DeleteControl(74580))
                    {
                        fonts.ViewMemory = double.Parse(words[1], CultureInfo.InvariantCulture);
                    }
                    else if (keyword == DeploymentList.DeleteControl(74615))
                    {
                        fonts.FreePartition = double.Parse(words[1], CultureInfo.InvariantCulture);
                    }
                    else if (keyword == DeploymentList.DeleteControl(74652))
                    {
                        fonts.JoinForm = double.Parse(words[1], CultureInfo.InvariantCulture);
                    }
                    else if (keyword == DeploymentList.DeleteControl(74675))
                    {
                        finished = true;
                    }
                }
            }
            while (!finished);
            // This is reached only when the stream ended before the end keyword.
            if (!finished) { throw new Exception(DeploymentList.DeleteControl(74717)); }
            // These track running statistics over the character lines. minCharCode starts at 999
            // and maxCharCode at 0, so a section with no character lines leaves those values.
            double spaceWidth = 0; double maxWidth = 0;
            int minCharCode = 999; int maxCharCode = 0;
            bool finishedSection = false;
            do
            {
                line = sr.ReadLine();
                if (line == null) { break; }
                if (line.StartsWith(DeploymentList.DeleteControl(74826))) { finishedSection = true; break; }
                // Each character line is split on spaces and semicolons. The word after the code
                // keyword is the character code, read with int.Parse in the current culture. The
                // word after the width keyword is stored as that code's width, which ends the scan
                // of the line.
                string[] words = line.Split(new char[] { ' ', ';' }, StringSplitOptions.RemoveEmptyEntries);
                int charCode = 0;
                for (int i = 0; i < words.Length; i++)
                {
                    bool widthFound = false;
                    if (words[i] == DeploymentList.DeleteControl(32948))
                    {
                        charCode = int.Parse(words[i + 1]);
                    }
                    else if (words[i] == DeploymentList.DeleteControl(74855))
                    {
                        fonts.EnableOutline[charCode] = double.Parse(words[i + 1], CultureInfo.InvariantCulture);
                        widthFound = true;
                    }
                    if (widthFound) { break; }
                }
                if (charCode != -1)
                {
                    // Code 32's width becomes the space width. Each recorded code also widens the
                    // min/max code range and can raise the maximum width; codes 32 through 126
                    // give a range of 32 to 126.
                    if (charCode == 32) { spaceWidth = fonts.EnableOutline[charCode]; }
                    if (charCode < minCharCode) { minCharCode = charCode; }
                    if (charCode > maxCharCode) { maxCharCode = charCode; }
                    if (fonts.EnableOutline[charCode] > maxWidth) { maxWidth = fonts.EnableOutline[charCode]; }
                }
                charCode = -1;
            }
            while (!finishedSection);
            // The statistics are stored before the marker check, but the token is not returned if
            // that check throws.
            fonts.BuildFunction = spaceWidth;
            fonts.HideRegistry = minCharCode;
            fonts.SearchImage = maxCharCode;
            fonts.BuildDialog = maxWidth;
            if (!finishedSection) { throw new Exception(DeploymentList.DeleteControl(74860)); }

            // Lines after the character section are skipped without parsing until the closing
            // marker.
            bool finished2 = false;
            do
            {
                line = sr.ReadLine();
                if (line == null) { break; }
                if (line.StartsWith(DeploymentList.DeleteControl(74965))) { finished2 = true; break; }
            }
            while (!finished2);
            if (!finished2) { throw new Exception(DeploymentList.DeleteControl(74994)); }
            return fonts;
        }
    }
}
