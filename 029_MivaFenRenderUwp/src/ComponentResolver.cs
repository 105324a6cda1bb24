/*
 * Pulls commands and points from a wrapped QueueResolver, groups them, feeds each group through a
 * FunctionEditor and hands back the editor's output, one command per QuoteBookmark call.
 * HideControl must set both the source and the editor before any other call. A three-state machine
 * in childSession remembers where it stopped between calls. versionList, parentColor and
 * childFilter carry one command and its point over from one group to the next.
 */
#nullable disable
namespace MivaFen.Render.Uwp
{
    internal class ComponentResolver : QueueResolver
    {
        private enum QueueQueue
        {
            lockInstance,
            firstCancel,
            childSession
        }

        private QueueResolver lockInstance;

        private FunctionEditor firstCancel;

        private QueueQueue childSession;

        private int versionList;

        private double parentColor;

        private double childFilter;

        internal ComponentResolver()
        {
        }

        internal void HideControl(QueueResolver lockInstance, FunctionEditor firstCancel)
        {
            this.lockInstance = lockInstance;
            this.firstCancel = firstCancel;
        }

        /// <summary>
        /// Rewinds the source and sends the next QuoteBookmark call back to reading a fresh first
        /// command.
        /// </summary>
        internal override void RemoveImage(int lockInstance)
        {
            this.lockInstance.RemoveImage(lockInstance);
            childSession = QueueQueue.lockInstance;
        }

        internal override int QuoteBookmark(ref double lockInstance, ref double firstCancel)
        {
            int command = 0;
            bool done = false;
            while (!done)
            {
                switch (childSession)
                {
                    case QueueQueue.lockInstance:
                        // The first command and its point are stored rather than returned; they
                        // open the group fed to the editor next.
                        versionList = this.lockInstance.QuoteBookmark(ref parentColor, ref childFilter);
                        childSession = QueueQueue.firstCancel;
                        break;
                    case QueueQueue.firstCancel:
                        if (ContextInfo.RemoveDockingPane(versionList))
                        {
                            return 0;
                        }

                        // Each group starts with a cleared editor and the stored point sent as
                        // command 1.
                        this.firstCancel.FindPartition();
                        this.firstCancel.PrintLine(parentColor, childFilter, 1);
                        while (true)
                        {
                            command = this.lockInstance.QuoteBookmark(ref lockInstance, ref firstCancel);
                            // A command that passes both EnableStub and DisposeContext closes this
                            // group and is kept, with its point, to open the next one. One that
                            // passes only EnableStub is fed to the editor, and reading goes on. A
                            // command matching none of the three tests is skipped, and reading
                            // also goes on.
                            if (ContextInfo.EnableStub(command))
                            {
                                versionList = command;
                                if (ContextInfo.DisposeContext(command))
                                {
                                    parentColor = lockInstance;
                                    childFilter = firstCancel;
                                    break;
                                }

                                this.firstCancel.PrintLine(lockInstance, firstCancel, command);
                                continue;
                            }

                            if (ContextInfo.RemoveDockingPane(command))
                            {
                                // Zeroing versionList makes the next group check return 0 once the
                                // editor's output is drained.
                                versionList = 0;
                                break;
                            }

                            if (ContextInfo.RegisterClient(command))
                            {
                                this.firstCancel.PrintLine(lockInstance, firstCancel, command);
                                break;
                            }
                        }

                        this.firstCancel.SortCommand(0);
                        childSession = QueueQueue.childSession;
                        break;
                    case QueueQueue.childSession:
                        // When the editor signals its end, the machine goes back for the next
                        // stored group rather than returning.
                        command = this.firstCancel.CleanMenu(ref lockInstance, ref firstCancel);
                        if (ContextInfo.RemoveDockingPane(command))
                        {
                            childSession = QueueQueue.firstCancel;
                            break;
                        }

                        done = true;
                        break;
                }
            }

            return command;
        }

    }
}
