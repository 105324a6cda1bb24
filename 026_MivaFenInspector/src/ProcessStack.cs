/*
 * Runs a DialogProvider over an input source and writes the result to an output stream. The
 * file-path overloads open the input, create the output and delegate to the stream overloads. The
 * core overload fills a byte buffer from the object returned by ClearResource and gives it to the
 * optional QueueDictionary. It then passes the buffer to AttachCommand together with one further
 * Next() value. NavigateXmlFile makes the same call with no QueueDictionary, and the shorter
 * OrderPartition overloads pass a null resultAccessor.
 */
namespace MivaFen.Inspector
{
    public class ProcessStack
    {
        internal ProcessStack()
        {
        }

        public static void OrderPartition(string optionHandling, string resultAccessor, QueueDictionary outcomeReplaced, bool isLeaf = false)
        {
            OrderPartition(optionHandling, null, resultAccessor, outcomeReplaced, isLeaf);
        }

        public static void OrderPartition(string optionHandling, string resultAccessor, string leaseHandling, QueueDictionary outcomeReplaced, bool isLeaf = false)
        {
            // The output is created only after the input opens, so a missing input file leaves any
            // existing output untouched. File.Create truncates an existing output file.
            using (var eventSpecified = System.IO.File.OpenRead(optionHandling))
            using (var profileActive = System.IO.File.Create(leaseHandling))
            {
                OrderPartition(eventSpecified, resultAccessor, profileActive, outcomeReplaced, isLeaf);
                // The output is flushed before the using blocks dispose both streams.
                profileActive.Flush();
            }
        }

        public static void OrderPartition(System.IO.Stream optionHandling, System.IO.Stream resultAccessor, QueueDictionary outcomeReplaced, bool isLeaf = false)
        {
            OrderPartition(optionHandling, null, resultAccessor, outcomeReplaced, isLeaf);
        }

        public static void OrderPartition(System.IO.Stream optionHandling, string resultAccessor, System.IO.Stream leaseHandling, QueueDictionary outcomeReplaced, bool isLeaf = false)
        {
            DialogProvider paneMap = new DialogProvider(optionHandling, resultAccessor, (ProjectTree)null);
            var flagExclude = paneMap.ClearResource();
            byte[] frameResolve = new byte[PaneManagerContextEditor.SaveLine(17357)];
            // The bytes are drawn before Next() is called, so this order decides which values each
            // one receives.
            flagExclude.NextBytes(frameResolve);
            if (outcomeReplaced != null)
            {
                // The same buffer is handed to the QueueDictionary, and ResolveNetwork runs before
                // AttachCommand sees it.
                outcomeReplaced.SelectIcon = frameResolve;
                outcomeReplaced.ResolveNetwork();
            }
            paneMap.AttachCommand(leaseHandling, frameResolve, frameResolve, outcomeReplaced, isLeaf, flagExclude.Next());
        }

        public static void NavigateXmlFile(string optionHandling, string resultAccessor, string leaseHandling, bool isLeaf = false)
        {
            using (var eventSpecified = System.IO.File.OpenRead(optionHandling))
            using (var profileActive = System.IO.File.Create(leaseHandling))
            {
                NavigateXmlFile(eventSpecified, resultAccessor, profileActive, isLeaf);
                profileActive.Flush();
            }
        }

        public static void NavigateXmlFile(System.IO.Stream optionHandling, string resultAccessor, System.IO.Stream leaseHandling, bool isLeaf = false)
        {
            OrderPartition(optionHandling, resultAccessor, leaseHandling, null, isLeaf);
        }
    }
}
