namespace MivaFen.View.MivaFen.Viewers2.Wpf.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.14.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        private static global::MivaFen.View.MivaFen.Viewers2.Wpf.Properties.Settings defaultInstance = ((global::MivaFen.View.MivaFen.Viewers2.Wpf.Properties.Settings)(global::System.Configuration.SettingsBase.Synchronized(new global::MivaFen.View.MivaFen.Viewers2.Wpf.Properties.Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
    }
}
