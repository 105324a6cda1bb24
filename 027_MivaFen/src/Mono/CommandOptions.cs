/*
 * Bundles a ConfigManager, a FormScope, a font and an int behind read-only properties, and routes
 * two integer lookups through strategy objects chosen at construction. SplitIcon delegates to a
 * FormStack and ResolveAction to a ProcessContext, each receiving this CommandOptions as its first
 * argument so the strategy can read the bundled values. The base FormStack and ProcessContext
 * report failure with zeroed outputs. StreamDesigner and ClientTree forward to a BuilderResolver,
 * while LineService and ComponentSerializer forward to static NodeHelper methods.
 */
namespace MivaFen.Mono
{
    internal class CommandOptions
    {
        private ConfigManager wrapper;
        private FormScope pathEnabled;
        private MivaFen.Graphics.Fonts.Otf.OtfFont sessionSet;
        private int managerHeader;
        private FormStack previousSession;
        private ProcessContext previousVersion;

        /// <summary>
        /// All six fields are private and set only here, so the chosen FormStack and ProcessContext
        /// stay in force for the object's lifetime.
        /// </summary>
        internal CommandOptions(ConfigManager wrapper, FormScope pathEnabled, MivaFen.Graphics.Fonts.Otf.OtfFont sessionSet, int managerHeader, FormStack previousSession, ProcessContext previousVersion)
        {
            this.wrapper = wrapper;
            this.pathEnabled = pathEnabled;
            this.sessionSet = sessionSet;
            this.managerHeader = managerHeader;
            this.previousSession = previousSession;
            this.previousVersion = previousVersion;
        }

        internal ConfigManager SearchToolbox
        {
            get { return wrapper; }
        }

        internal FormScope ListActivity
        {
            get { return pathEnabled; }
        }

        internal MivaFen.Graphics.Fonts.Otf.OtfFont SelectToolbox
        {
            get { return sessionSet; }
        }

        internal int FindConnection
        {
            get { return managerHeader; }
        }

        /// <summary>
        /// Returns whatever the FormStack's ProcessBookmark returns; with a plain FormStack that is
        /// always false with both outputs 0. A null FormStack given to the constructor makes this
        /// call throw.
        /// </summary>
        internal bool SplitIcon(int wrapper, out int pathEnabled, out int sessionSet)
        {
            return this.previousSession.ProcessBookmark(this, wrapper, out pathEnabled, out sessionSet);
        }

        /// <summary>
        /// Same pattern for the two-input lookup: the ProcessContext decides the result, and the
        /// base class yields false with an output of 0.
        /// </summary>
        internal bool ResolveAction(int wrapper, int pathEnabled, out int sessionSet)
        {
            return this.previousVersion.ProcessBookmark(this, wrapper, pathEnabled, out sessionSet);
        }

        /// <summary>
        /// Default strategy: sets both outputs to 0 and returns false, so callers can treat it as
        /// no result.
        /// </summary>
        internal class FormStack
        {
            internal virtual bool ProcessBookmark(CommandOptions wrapper, int pathEnabled, out int sessionSet, out int managerHeader)
            {
                sessionSet = 0;
                managerHeader = 0;
                return false;
            }
        }

        internal class StreamDesigner : FormStack
        {
            private BuilderResolver wrapper;

            internal StreamDesigner(BuilderResolver wrapper)
            {
                this.wrapper = wrapper;
            }

            /// <summary>
            /// The CommandOptions parameter shadows the field of the same name, so this.wrapper
            /// selects the resolver and the bare name selects the options.
            /// </summary>
            internal override bool ProcessBookmark(CommandOptions wrapper, int pathEnabled, out int sessionSet, out int managerHeader)
            {
                return this.wrapper.DeleteMethod(wrapper, pathEnabled, out sessionSet, out managerHeader);
            }
        }

        internal class LineService : FormStack
        {
            internal override bool ProcessBookmark(CommandOptions wrapper, int pathEnabled, out int sessionSet, out int managerHeader)
            {
                return NodeHelper.RemoveDatabase(wrapper, pathEnabled, out sessionSet, out managerHeader);
            }
        }

        internal class ProcessContext
        {
            internal virtual bool ProcessBookmark(CommandOptions wrapper, int pathEnabled, int sessionSet, out int managerHeader)
            {
                managerHeader = 0;
                return false;
            }
        }

        internal class ClientTree : ProcessContext
        {
            private BuilderResolver wrapper;

            internal ClientTree(BuilderResolver wrapper)
            {
                this.wrapper = wrapper;
            }

            internal override bool ProcessBookmark(CommandOptions wrapper, int pathEnabled, int sessionSet, out int managerHeader)
            {
                return this.wrapper.CleanDialog(wrapper, pathEnabled, sessionSet, out managerHeader);
            }
        }

        internal class ComponentSerializer : ProcessContext
        {
            internal override bool ProcessBookmark(CommandOptions wrapper, int pathEnabled, int sessionSet, out int managerHeader)
            {
                return NodeHelper.AttachDialog(wrapper, pathEnabled, sessionSet, out managerHeader);
            }
        }
    }
}
