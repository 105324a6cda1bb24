namespace MivaFen.View.Wpf.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.14.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        private static global::MivaFen.View.Wpf.Properties.Settings defaultInstance = ((global::MivaFen.View.Wpf.Properties.Settings)(global::System.Configuration.SettingsBase.Synchronized(new global::MivaFen.View.Wpf.Properties.Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
    }
}
