/*
 * Parses a line-based UTF-8 text description from a stream into an AddinEventArgs in three passes.
 * The first pass reads a header of space-separated key and value lines into named fields. The
 * second reads a section of per-code entries into ReduceContext, tracking the smallest and largest
 * code and the largest value. The third skips ahead to a closing marker. Every marker and key
 * comes from StubEventArgs.RebuildConfig by number, and a missing marker at any stage throws a
 * plain Exception instead of returning partial results.
 */
using System;
using System.Text;
using System.IO;
using System.Globalization;

namespace MivaFen.Wpf
{
	internal class ConnectionEventArgs
	{
		public ConnectionEventArgs() { }

        /// <summary>
        /// Reads from the stream's current position. The reader is never disposed, so the stream is
        /// left open for the caller. The first line must exist and start with the expected marker.
        /// </summary>
        internal static AddinEventArgs EditStore(Stream stream)
        {
            StreamReader reader = new StreamReader(stream, Encoding.UTF8);

            string line = reader.ReadLine();
            if (line == null) { throw new Exception(StubEventArgs.RebuildConfig(73103)); }
            if (!line.StartsWith(StubEventArgs.RebuildConfig(73152))) { throw new Exception(StubEventArgs.RebuildConfig(73185)); }

            AddinEventArgs metrics = new AddinEventArgs();

            bool headerEnd = false;

            while (true)
            {
                line = reader.ReadLine();
                if (line == null) { break; }

                // Header lines split on runs of spaces, and a line with fewer than two tokens is
                // skipped before any key is compared. So the end-of-header key is only recognized
                // when at least one more token follows it.
                string[] parts = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length <= 1) { continue; }

                string key = parts[0];
                // Unknown keys are ignored and text keys keep the second token. Numeric keys parse
                // it with the invariant culture, so "1.5" reads the same on any locale. One key
                // takes four numbers from tokens one to four and throws IndexOutOfRangeException
                // on a shorter line. The flag key is true only on an exact, case-sensitive match.
                if (key == StubEventArgs.RebuildConfig(73349)) { metrics.TestDialog = parts[1]; }
                else if (key == StubEventArgs.RebuildConfig(73383)) { metrics.AllocateRegistry = parts[1]; }
                else if (key == StubEventArgs.RebuildConfig(73417)) { metrics.IncreaseEditor = parts[1]; }
                else if (key == StubEventArgs.RebuildConfig(73438)) { metrics.FreeBitmap = parts[1]; }
                else if (key == StubEventArgs.RebuildConfig(73366)) { metrics.QuoteIcon = new double[] { double.Parse(parts[1], CultureInfo.InvariantCulture), double.Parse(parts[2], CultureInfo.InvariantCulture), double.Parse(parts[3], CultureInfo.InvariantCulture), double.Parse(parts[4], CultureInfo.InvariantCulture) }; }
                else if (key == StubEventArgs.RebuildConfig(73451)) { metrics.ClearXmlFile = parts[1]; }
                else if (key == StubEventArgs.RebuildConfig(73480)) { metrics.IncreaseComponent = parts[1]; }
                else if (key == StubEventArgs.RebuildConfig(73530)) { metrics.ReplaceFunction = double.Parse(parts[1], CultureInfo.InvariantCulture); }
                else if (key == StubEventArgs.RebuildConfig(73568)) { metrics.TestCommand = double.Parse(parts[1], CultureInfo.InvariantCulture); }
                else if (key == StubEventArgs.RebuildConfig(73400)) { metrics.QuoteDialog = double.Parse(parts[1], CultureInfo.InvariantCulture); }
                else if (key == StubEventArgs.RebuildConfig(73549)) { metrics.ToggleConnection = double.Parse(parts[1], CultureInfo.InvariantCulture); }
                else if (key == StubEventArgs.RebuildConfig(73583)) { metrics.CopyMenu = double.Parse(parts[1], CultureInfo.InvariantCulture); }
                else if (key == StubEventArgs.RebuildConfig(73594)) { metrics.DisableComponent = double.Parse(parts[1], CultureInfo.InvariantCulture); }
                else if (key == StubEventArgs.RebuildConfig(73605)) { metrics.FormatMenu = double.Parse(parts[1], CultureInfo.InvariantCulture); }
                else if (key == StubEventArgs.RebuildConfig(73640)) { metrics.JoinXmlFile = double.Parse(parts[1], CultureInfo.InvariantCulture); }
                else if (key == StubEventArgs.RebuildConfig(73677)) { metrics.SavePartition = double.Parse(parts[1], CultureInfo.InvariantCulture); }
                else if (key == StubEventArgs.RebuildConfig(73505)) { metrics.DisconnectProcess = parts[1] == StubEventArgs.RebuildConfig(73733); }
                else if (key == StubEventArgs.RebuildConfig(73700)) { headerEnd = true; }

                // Stopping right after the end-of-header key leaves the reader on the first line
                // of the entry section.
                if (headerEnd) { break; }
            }

            if (!headerEnd) { throw new Exception(StubEventArgs.RebuildConfig(73742)); }

            bool sectionEnd = false;
            double spaceWidth = 0;
            double maxValue = 0.0;

            // With no entries, JoinVector ends as 999 and NavigateDialog as 0. spaceWidth stays 0
            // unless an entry with code 32 appears.
            int minCode = 999;
            int maxCode = 0;
            while (true)
            {
                line = reader.ReadLine();
                if (line == null) { break; }
                // The section's closing marker is matched as a prefix, so text after it on that
                // line is allowed.
                if (line.StartsWith(StubEventArgs.RebuildConfig(73851))) { sectionEnd = true; break; }

                // Entry lines split on spaces and semicolons, and each recognized tag takes the
                // token after it. For example, the code tag followed by 65 and then the value tag
                // followed by 0.5 sets code to 65 and ReduceContext[65] to 0.5.
                string[] parts = line.Split(new char[] { ' ', ';' }, StringSplitOptions.RemoveEmptyEntries);

                int code = 0;
                for (int i = 0; i < parts.Length; i++)
                {
                    bool abort = false;

                    string part = parts[i];
                    if (part == StubEventArgs.RebuildConfig(32732)) { code = int.Parse(parts[i + 1]); }
                    else if (part == StubEventArgs.RebuildConfig(73880)) { metrics.ReduceContext[code] = double.Parse(parts[i + 1], CultureInfo.InvariantCulture); abort = true; }

                    // Scanning stops at the value tag, so a code tag placed after it is never
                    // seen. If no code tag comes first, code stays 0.
                    if (abort) { break; }
                }

                // Entries with code -1 are left out of the min, max and largest-value tracking.
                if (code == -1) { continue; }

                if (code == 32) { spaceWidth = metrics.ReduceContext[code]; }
                if (code < minCode) { minCode = code; }
                if (code > maxCode) { maxCode = code; }
                // maxValue starts at 0.0, so if every value is negative, DisposeProcess stays 0.
                if (metrics.ReduceContext[code] > maxValue) { maxValue = metrics.ReduceContext[code]; }
            }

            metrics.IncreaseFile = spaceWidth;
            metrics.JoinVector = minCode;
            metrics.NavigateDialog = maxCode;
            metrics.DisposeProcess = maxValue;

            // A stream that ends inside the entry section throws here, even though the summary
            // fields were already written.
            if (!sectionEnd) { throw new Exception(StubEventArgs.RebuildConfig(73885)); }
            bool fileEnd = false;

            while (true)
            {
                line = reader.ReadLine();
                if (line == null) { break; }
                // Lines between the section end and the closing marker are skipped unread.
                if (line.StartsWith(StubEventArgs.RebuildConfig(73990))) { fileEnd = true; break; }
            }

            if (!fileEnd) { throw new Exception(StubEventArgs.RebuildConfig(74019)); }
            return metrics;
        }
	}
}
