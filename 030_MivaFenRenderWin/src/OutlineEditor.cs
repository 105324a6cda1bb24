/*
 * Serves the DirectorySite members from a CommandType that NavigatePane builds from a string and
 * keeps. The encoding tables, ShowRegistry, ChangeAddin and BuildView pass straight through to it.
 * ResolveDomain reads a font table through it, and OpenProject wraps it in a new BuilderEventArgs
 * on each call, so all of these need NavigatePane to have run first.
 */
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Win
{
    internal class OutlineEditor : DirectorySite
    {
        internal override OtfEncodingRecordTable[] DeployOptions => this.pathGenerator.DeployOptions;

        internal FileStack BuildAction => FileStack.activeReason;

        internal override OtfEncodingRecordTable ShowRegistry
        {
            get => this.pathGenerator.ShowRegistry;
            set => this.pathGenerator.ShowRegistry = value;
        }

        public OutlineEditor()
        {
        }

        /// <summary>
        /// Each call replaces pathGenerator with a fresh CommandType, so a ShowRegistry value set
        /// earlier is lost. The method returns true whatever happens.
        /// </summary>
        internal bool NavigatePane(string activeReason)
        {
            this.pathGenerator = new CommandType();
            this.pathGenerator.NavigatePane(activeReason);
            this.keywordsDisposed = this.pathGenerator.CloneMenu;
            this.currentHandler = this.pathGenerator.ExtractToolbar;
            return true;
        }

        internal ActionEventArgs ResolveDomain()
        {
            ActionEventArgs actionEventArgs = null;
            OtfTable fontTable = this.pathGenerator.TogglePartition.GetFontTable(1128678944);
            ActionEventArgs result;
            // When no table comes back, the method returns null rather than an empty
            // ActionEventArgs, so callers must check for null.
            if (fontTable != null)
            {
                actionEventArgs = new ActionEventArgs();
                actionEventArgs.NavigatePane(new System.IO.MemoryStream(fontTable.TableData), true);
                result = actionEventArgs;
            }
            else
            {
                result = actionEventArgs;
            }
            return result;
        }

        internal override int ChangeAddin(int activeReason)
        {
            return this.pathGenerator.ChangeAddin(activeReason);
        }

        internal override int BuildView(int activeReason)
        {
            return this.pathGenerator.BuildView(activeReason);
        }

        protected override GlyphDefinition OpenProject(int activeReason, double reasonPosition)
        {
            BuilderEventArgs builderEventArgs = new BuilderEventArgs(this.pathGenerator);
            // A requested 0 is passed on as -1; every other value goes through unchanged.
            if (activeReason == 0)
            {
                activeReason = -1;
            }
            return builderEventArgs.ViewReference(activeReason, Increase.DisconnectDeployment, reasonPosition);
        }

        private CommandType pathGenerator;
    }
}
