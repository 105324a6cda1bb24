namespace MivaFen.Inspector {
    // Strongly-typed access to Strings.resx (the file was not in the repository; written with the entries the code reads,
    // whose texts are not known, so they are empty).
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Strings() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("MivaFen.Inspector.Strings", typeof(Strings).Assembly);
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

        internal static string AllowUntrustedFontsCannotBeNull {
            get {
                return ResourceManager.GetString("AllowUntrustedFontsCannotBeNull", resourceCulture);
            }
        }

        internal static string ArrayIndexFormat {
            get {
                return ResourceManager.GetString("ArrayIndexFormat", resourceCulture);
            }
        }

        internal static string AssemblyService {
            get {
                return ResourceManager.GetString("AssemblyService", resourceCulture);
            }
        }

        internal static string FontPathCannotBeNull {
            get {
                return ResourceManager.GetString("FontPathCannotBeNull", resourceCulture);
            }
        }

        internal static string Form {
            get {
                return ResourceManager.GetString("Form", resourceCulture);
            }
        }

        internal static string HandleValue {
            get {
                return ResourceManager.GetString("HandleValue", resourceCulture);
            }
        }

        internal static string HideDirectory {
            get {
                return ResourceManager.GetString("HideDirectory", resourceCulture);
            }
        }

        internal static string LoadImg {
            get {
                return ResourceManager.GetString("LoadImg", resourceCulture);
            }
        }

        internal static string MakeDir {
            get {
                return ResourceManager.GetString("MakeDir", resourceCulture);
            }
        }

        internal static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }

        internal static string OptionalContentGroup {
            get {
                return ResourceManager.GetString("OptionalContentGroup", resourceCulture);
            }
        }

        internal static string PdfPaddingFormat {
            get {
                return ResourceManager.GetString("PdfPaddingFormat", resourceCulture);
            }
        }

        internal static string PrintActivity {
            get {
                return ResourceManager.GetString("PrintActivity", resourceCulture);
            }
        }

        internal static string ProjectScope {
            get {
                return ResourceManager.GetString("ProjectScope", resourceCulture);
            }
        }

        internal static string ProjectWindow {
            get {
                return ResourceManager.GetString("ProjectWindow", resourceCulture);
            }
        }

        internal static string QuoteLine {
            get {
                return ResourceManager.GetString("QuoteLine", resourceCulture);
            }
        }

        internal static string StandardFontResourceProviderCannotBeNull {
            get {
                return ResourceManager.GetString("StandardFontResourceProviderCannotBeNull", resourceCulture);
            }
        }

        internal static string Type {
            get {
                return ResourceManager.GetString("Type", resourceCulture);
            }
        }
    }
}
