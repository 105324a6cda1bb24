/*
 * Exposes six viewer settings as typed properties over the Join store of AssemblySettings. The
 * four enum properties turn a stored string into an enum value on read and an enum value into a
 * string on write. The two bool properties use Join.ProcessImage and OptionsInvoker instead. Reads
 * look a setting up by a key from ImageOptionsAspectDesigner.BuildDomain, while writes store a
 * WindowLoader under a SolutionEventArgs key. The public constructor writes a default for every
 * setting through these setters.
 */
namespace MivaFen.Inspector
{
    /// <summary>
    /// Document Viewer settings.
    /// </summary>
    public class DockingPaneOptions : AssemblySettings
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DockingPaneOptions"/> class.
        /// </summary>
        public DockingPaneOptions()
            : base()
        {
            // Each assignment runs the property setter, so a new instance stores an entry for all
            // six settings in Join.
            BuildDomain = MivaFen.Inspector.IconSettings.Size;
            HideSolution = MivaFen.Inspector.AddinLoader.UpdateAddin;
            OrderPackage = MivaFen.Inspector.BuilderToken.ProgressLine;
            Publish = MivaFen.Inspector.FunctionSerializer.SubStream;
            ReduceAspect = MivaFen.Inspector.PaneScopeAspectDesigner.HideSolution(2640233) != 0;
            SplitBookmark = MivaFen.Inspector.PaneScopeAspectDesigner.HideSolution(2640237) != 0;
        }

        /// <summary>
        /// Passes variable to the base constructor and, unlike the public constructor, writes no
        /// defaults.
        /// </summary>
        internal DockingPaneOptions(QueueType variable)
            : base(variable)
        {
        }

        /// <summary>
        /// Gets or sets the value that indicates whether splitter from bottom is allowed.
        /// </summary>
        public IconSettings BuildDomain
        {
            get 
            {
                // Code is returned for an empty or unmatched string, because the lookup's fallback
                // is the empty string and only three strings are matched.
                IconSettings result = MivaFen.Inspector.IconSettings.Code;
                string value = Join.PrintResource(ImageOptionsAspectDesigner.BuildDomain(14986), "");

                if (value == ImageOptionsAspectDesigner.BuildDomain(502846))
                {
                    result = MivaFen.Inspector.IconSettings.Code;
                }
                else if (value == ImageOptionsAspectDesigner.BuildDomain(503166))
                {
                    result = MivaFen.Inspector.IconSettings.Size;
                }
                else if (value == ImageOptionsAspectDesigner.BuildDomain(505241))
                {
                    result = MivaFen.Inspector.IconSettings.Name;
                }

                return result;
            }

            set 
            {
                // settingName starts as the string used for Name, so any value outside the three
                // cases is stored as Name.
                string settingName = ImageOptionsAspectDesigner.BuildDomain(505241);

                switch (value)
                {
                    case MivaFen.Inspector.IconSettings.Code:
                        {
                            settingName = ImageOptionsAspectDesigner.BuildDomain(502846);
                            break;
                        }
                    case MivaFen.Inspector.IconSettings.Size:
                        {
                            settingName = ImageOptionsAspectDesigner.BuildDomain(503166);
                            break;
                        }
                    case MivaFen.Inspector.IconSettings.Name:
                        {
                            settingName = ImageOptionsAspectDesigner.BuildDomain(505241);
                            break;
                        }
                }

                // Before it is stored in Join, the string is wrapped by
                // SolutionEventArgs.PublishMethod and cast to WindowLoader.
                Join[SolutionEventArgs.generatorAvailable] = (WindowLoader)SolutionEventArgs.PublishMethod(settingName);
            }
        }

        /// <summary>
        /// Gets or sets the value that indicates whether document splitter splits the viewer at the bottom.
        /// </summary>
        public AddinLoader HideSolution
        {
            get 
            {
                // The fallback passed to PrintResource is the same string tested in the
                // comparison. A result equal to it maps to HideInvoker, and any other string maps
                // to UpdateAddin.
                string value = Join.PrintResource(ImageOptionsAspectDesigner.BuildDomain(498525), ImageOptionsAspectDesigner.BuildDomain(501682));
                AddinLoader result = value == ImageOptionsAspectDesigner.BuildDomain(501682)
                                       ? MivaFen.Inspector.AddinLoader.HideInvoker
                                       : MivaFen.Inspector.AddinLoader.UpdateAddin;

                return result;
            }

            set 
            {
                // Only HideInvoker writes the string that the getter tests for; every other value
                // writes a second string.
                string settingName = value == MivaFen.Inspector.AddinLoader.HideInvoker ? ImageOptionsAspectDesigner.BuildDomain(501682) : ImageOptionsAspectDesigner.BuildDomain(55852);
                Join[SolutionEventArgs.previousGenerator] = (WindowLoader)SolutionEventArgs.PublishMethod(settingName);
            }
        }

        /// <summary>
        /// Gets or sets the value that indicates whether document permissions password setup is allowed.
        /// </summary>
        public BuilderToken OrderPackage
        {
            get 
            {
                // ProgressLine is returned for an empty or unmatched string as well as for its own
                // string.
                BuilderToken result = MivaFen.Inspector.BuilderToken.ProgressLine;
                string value = Join.PrintResource(ImageOptionsAspectDesigner.BuildDomain(30028), "");

                if (value == ImageOptionsAspectDesigner.BuildDomain(502760))
                {
                    result = MivaFen.Inspector.BuilderToken.ProgressLine;
                }
                else if (value == ImageOptionsAspectDesigner.BuildDomain(502818))
                {
                    result = MivaFen.Inspector.BuilderToken.TestProgram;
                }

                return result;
            }

            set 
            {
                // Values other than ProgressLine and TestProgram are stored using the string from
                // a separate BuildDomain call.
                string settingName = ImageOptionsAspectDesigner.BuildDomain(505248);

                switch (value)
                {
                    case MivaFen.Inspector.BuilderToken.ProgressLine:
                        {
                            settingName = ImageOptionsAspectDesigner.BuildDomain(502760);
                            break;
                        }
                    case MivaFen.Inspector.BuilderToken.TestProgram:
                        {
                            settingName = ImageOptionsAspectDesigner.BuildDomain(502818);
                            break;
                        }
                }

                Join[SolutionEventArgs.pathHandle] = (WindowLoader)SolutionEventArgs.PublishMethod(settingName);
            }
        }

        /// <summary>
        /// Gets or sets the value that indicates whether thumbnails are visible or a document outline is visible.
        /// </summary>
        public FunctionSerializer Publish
        {
            get 
            {
                // Publish matches the same two strings that HideSolution uses. The first gives
                // SubStream, the second GenerateInvoker, and anything else also gives SubStream.
                FunctionSerializer result = MivaFen.Inspector.FunctionSerializer.SubStream;
                string value = Join.PrintResource(ImageOptionsAspectDesigner.BuildDomain(498010), "");

                if (value == ImageOptionsAspectDesigner.BuildDomain(501682))
                {
                    result = MivaFen.Inspector.FunctionSerializer.SubStream;
                }
                else if (value == ImageOptionsAspectDesigner.BuildDomain(55852))
                {
                    result = MivaFen.Inspector.FunctionSerializer.GenerateInvoker;
                }

                return result;
            }

            set 
            {
                // A value outside the two cases is written with the string from a separate
                // BuildDomain call.
                string settingName = ImageOptionsAspectDesigner.BuildDomain(30000);

                switch (value)
                {
                    case MivaFen.Inspector.FunctionSerializer.SubStream:
                        {
                            settingName = ImageOptionsAspectDesigner.BuildDomain(501682);
                            break;
                        }
                    case MivaFen.Inspector.FunctionSerializer.GenerateInvoker:
                        {
                            settingName = ImageOptionsAspectDesigner.BuildDomain(55852);
                            break;
                        }
                }

                Join[SolutionEventArgs.managerInitialized] = (WindowLoader)SolutionEventArgs.PublishMethod(settingName);
            }
        }

        /// <summary>
        /// Gets or sets the value that indicates whether a disk view navigator is displayed.
        /// </summary>
        public bool ReduceAspect
        {
            get 
            {
                // The bool is read through Join.ProcessImage with a key and a bool argument
                // derived from a constant. It is written as an OptionsInvoker wrapping the value,
                // stored under SolutionEventArgs.fontCount.
                return Join.ProcessImage(ImageOptionsAspectDesigner.BuildDomain(498019), MivaFen.Inspector.PaneScopeAspectDesigner.HideSolution(2640209) != 0);
            }

            set 
            {
                Join[SolutionEventArgs.fontCount] = (WindowLoader)new OptionsInvoker(value);
            }
        }

        /// <summary>
        /// Gets or sets the value that indicates whether thumbnails pane is enabled in the viewer.
        /// </summary>
        public bool SplitBookmark
        {
            get 
            {
                // Uses the same read and write scheme as ReduceAspect, with its own lookup key and
                // with SolutionEventArgs.keywordsCache as the write key.
                return Join.ProcessImage(ImageOptionsAspectDesigner.BuildDomain(498040), MivaFen.Inspector.PaneScopeAspectDesigner.HideSolution(2640213) != 0);
            }

            set 
            {
                Join[SolutionEventArgs.keywordsCache] = (WindowLoader)new OptionsInvoker(value);
            }
        }
    }
}
