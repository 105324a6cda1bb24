namespace MivaFen.Inspector {
    // Strongly-typed access to ResourceStrings.resx (the file was not in the repository; written with the entries the code reads,
    // whose texts are not known, so they are empty).
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ResourceStrings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal ResourceStrings() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("MivaFen.Inspector.ResourceStrings", typeof(ResourceStrings).Assembly);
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

        internal static string ArgumentNull_Content {
            get {
                return ResourceManager.GetString("ArgumentNull_Content", resourceCulture);
            }
        }

        internal static string ArgumentNull_OptionalContentGroupComponent {
            get {
                return ResourceManager.GetString("ArgumentNull_OptionalContentGroupComponent", resourceCulture);
            }
        }

        internal static string ArgumentNull_OptionalContentGroupName {
            get {
                return ResourceManager.GetString("ArgumentNull_OptionalContentGroupName", resourceCulture);
            }
        }

        internal static string InvalidOperation_IxmpArrayReadOnlyCollectionFormat {
            get {
                return ResourceManager.GetString("InvalidOperation_IxmpArrayReadOnlyCollectionFormat", resourceCulture);
            }
        }

        internal static string InvalidOperation_IxmpPropertyArrayReadOnlyCollection {
            get {
                return ResourceManager.GetString("InvalidOperation_IxmpPropertyArrayReadOnlyCollection", resourceCulture);
            }
        }

        internal static string InvalidOperation_MetadataCannotAssignAtomicPropertyToAnotherPropertyContainer {
            get {
                return ResourceManager.GetString("InvalidOperation_MetadataCannotAssignAtomicPropertyToAnotherPropertyContainer", resourceCulture);
            }
        }

        internal static string PdfOptionalContentGroup_ExportState {
            get {
                return ResourceManager.GetString("PdfOptionalContentGroup_ExportState", resourceCulture);
            }
        }

        internal static string PdfOptionalContentGroup_Name_Key {
            get {
                return ResourceManager.GetString("PdfOptionalContentGroup_Name_Key", resourceCulture);
            }
        }

        internal static string PdfOptionalContentGroup_PrintState {
            get {
                return ResourceManager.GetString("PdfOptionalContentGroup_PrintState", resourceCulture);
            }
        }

        internal static string PdfOptionalContentGroup_ViewState {
            get {
                return ResourceManager.GetString("PdfOptionalContentGroup_ViewState", resourceCulture);
            }
        }

        internal static string PdfOptionalContentVisibilityState_OFF {
            get {
                return ResourceManager.GetString("PdfOptionalContentVisibilityState_OFF", resourceCulture);
            }
        }

        internal static string PdfOptionalContentVisibilityState_ON {
            get {
                return ResourceManager.GetString("PdfOptionalContentVisibilityState_ON", resourceCulture);
            }
        }
    }
}
