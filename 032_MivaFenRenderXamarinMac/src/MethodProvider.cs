/*
 * Runs the commands of a source IconProvider through a DriveContext one subpath at a time and
 * hands out what the context produces. ShowFile must wire both ends before ReplaceTemplate rewinds
 * the source. FormatLine alternates between reading one subpath into the context and draining its
 * output with FreePlugin. Reading runs one command ahead to find where a subpath ends, so the
 * command that opens the next subpath is kept in fields until the following pass.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal class MethodProvider : IconProvider
    {
        private enum StreamHelper
        {
            query = 0,
            messageMemo,
            stubName
        }

        private IconProvider idLength;

        private DriveContext windowID;

        /// <summary>
        /// Current step: read the first command, fill the context, or drain it.
        /// </summary>
        private StreamHelper messageLength;

        /// <summary>
        /// Command already read from the source but not yet given to the context; 0 once the source
        /// has ended.
        /// </summary>
        private int firstUserData;

        /// <summary>
        /// idInstance and variableInitialized hold the coordinates of that pending command.
        /// </summary>
        private double idInstance;

        private double variableInitialized;

        internal MethodProvider()
        {
        }

        internal void ShowFile(IconProvider src, DriveContext stroke)
        {
            this.idLength = src;
            this.windowID = stroke;
        }

        internal override void ReplaceTemplate(int style)
        {
            this.idLength.ReplaceTemplate(style);
            this.messageLength = StreamHelper.query;
        }

        internal override int FormatLine(ref double x, ref double y)
        {
            int num = 0;
            bool flag = false;
            while (!flag)
            {
                switch (this.messageLength)
                {
                    case StreamHelper.query:
                        // Only the first command after a rewind is read here; later subpaths start
                        // from the command saved when the previous one ended.
                        this.firstUserData = this.idLength.FormatLine(ref this.idInstance, ref this.variableInitialized);
                        this.messageLength = StreamHelper.messageMemo;
                        break;
                    case StreamHelper.messageMemo:
                        if (FunctionSettings.CheckDevice(this.firstUserData))
                        {
                            return 0;
                        }
                        // Resets the context and gives it the pending point with command 1 as the
                        // first vertex of the subpath.
                        this.windowID.LoadStub();
                        this.windowID.DisconnectProcess(this.idInstance, this.variableInitialized, 1);
                        while (true)
                        {
                            num = this.idLength.FormatLine(ref x, ref y);
                            if (FunctionSettings.BuildProject(num))
                            {
                                this.firstUserData = num;
                                // A command for which FreeStub holds opens the next subpath, so it
                                // is saved and not passed on.
                                if (FunctionSettings.FreeStub(num))
                                {
                                    this.idInstance = x;
                                    this.variableInitialized = y;
                                    break;
                                }
                                this.windowID.DisconnectProcess(x, y, num);
                            }
                            else
                            {
                                // End of source, stored as 0 so that the next messageMemo pass
                                // ends the output.
                                if (FunctionSettings.CheckDevice(num))
                                {
                                    this.firstUserData = 0;
                                    break;
                                }
                                // A SaveToolbox command is passed on and ends the subpath; any
                                // other non-vertex command is skipped.
                                if (FunctionSettings.SaveToolbox(num))
                                {
                                    this.windowID.DisconnectProcess(x, y, num);
                                    break;
                                }
                            }
                        }
                        this.windowID.DisableStub(0);
                        this.messageLength = StreamHelper.stubName;
                        break;
                    case StreamHelper.stubName:
                        num = this.windowID.FreePlugin(ref x, ref y);
                        // An exhausted context sends control back to read the next subpath; any
                        // other result is returned to the caller.
                        if (FunctionSettings.CheckDevice(num))
                        {
                            this.messageLength = StreamHelper.messageMemo;
                        }
                        else
                        {
                            flag = true;
                        }
                        break;
                }
            }
            return num;
        }
    }
}
