namespace MivaFen.Inspector {
    // Strongly-typed access to RS.resx (the file was not in the repository; written with the entries the code reads,
    // whose texts are not known, so they are empty).
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class RS {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal RS() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("MivaFen.Inspector.RS", typeof(RS).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string EFCollectionTitle {
            get {
                return ResourceManager.GetString("EFCollectionTitle", resourceCulture);
            }
        }

        internal static string EFGraphicsPathTitle {
            get {
                return ResourceManager.GetString("EFGraphicsPathTitle", resourceCulture);
            }
        }

        internal static string EFPageTitle {
            get {
                return ResourceManager.GetString("EFPageTitle", resourceCulture);
            }
        }

        internal static string EFParagraphTitle {
            get {
                return ResourceManager.GetString("EFParagraphTitle", resourceCulture);
            }
        }

        internal static string EFRadarTitle {
            get {
                return ResourceManager.GetString("EFRadarTitle", resourceCulture);
            }
        }

        internal static string EFRestartTitle {
            get {
                return ResourceManager.GetString("EFRestartTitle", resourceCulture);
            }
        }

        internal static string EFRestartTitle1 {
            get {
                return ResourceManager.GetString("EFRestartTitle1", resourceCulture);
            }
        }

        internal static string EFRestartTitleS {
            get {
                return ResourceManager.GetString("EFRestartTitleS", resourceCulture);
            }
        }
    }
}
