/*
 * Drives the drawing of one scan-converted shape: StoreQueue fills a LineEventArgs row by row, and
 * each row is handed to a ConnectionInvoker. AllocateConnection passes the row's coverage on with
 * no per-pixel colours, while NavigateDomain first asks a DatabaseScope shader for each span's
 * colours, written into the shared previousWindow buffer, and then passes them on. Both do nothing
 * when scanner.SortOptions() returns false.
 */
namespace MivaFen.Render.Win
{
    internal class PackageManager
    {
        /// <summary>
        /// Colour scratch buffer reused for every span, so it must be at least as long as the
        /// longest span.
        /// </summary>
        internal int[] previousWindow;

        internal PackageManager(
            int[] buffer)
        {
            this.previousWindow = buffer;
        }

        internal void
            AllocateConnection(
                StoreQueue scanner,
                LineEventArgs
                    line,
                ConnectionInvoker target,
                bool flag)
        {
            if (scanner.SortOptions())
            {
                // The line gets filterHandle.activeFont and nodeMap as its x range and no mask, so
                // coverage goes into line.timerEnabled, which the targets read.
                line.
                    BatchBuildTextFile(
                        scanner.
                            filterHandle
                            .activeFont,
                        scanner.
                            filterHandle.
                            nodeMap, null);
                while (
                    scanner.
                        EditAssistant(
                            line,
                            flag))
                {
                    target.QuoteVector(
                        line);
                }
            }
        }

        internal void
            NavigateDomain(
                StoreQueue scanner,
                LineEventArgs
                    line,
                ConnectionInvoker target,
                DatabaseScope shader)
        {
            if (scanner.SortOptions())
            {
                line.
                    BatchBuildTextFile(
                        scanner.
                            filterHandle
                            .activeFont,
                        scanner.
                            filterHandle.
                            nodeMap, null);
                // JoinServer is called once, before any row is shaded.
                shader.JoinServer();
                while (
                    scanner.
                        EditAssistant(
                            line,
                            false))
                {
                    DisconnectMethod(
                        line,
                        target,
                        shader);
                }
            }
        }

        internal void DisconnectMethod(
            LineEventArgs line,
            ConnectionInvoker target,
            DatabaseScope shader)
        {
            int y =
                line.PublishSymbol;
            int count =
                line.RegisterSymbol();
            for (int k = 1; k <= count;
                 k++)
            {
                // Colours are generated right before they are passed on, since the next span
                // overwrites the same buffer from index 0.
                shader.EditPane(
                    this.previousWindow, 0,
                    line.
                        containerAvailable
                        [k].previousWindow,
                    y,
                    line.
                        containerAvailable
                        [k].childManager);
                target.UncheckMemory(
                    line.
                        containerAvailable
                        [k].previousWindow, y,
                    line.
                        containerAvailable
                        [k].childManager,
                    this.previousWindow, 0,
                    line.
                        timerEnabled,
                    line.
                        containerAvailable[k]
                        .firstId);
            }
        }
    }
}
