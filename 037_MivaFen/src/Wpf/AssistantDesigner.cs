/*
 * Holds the DialogList, OtfFont and FormContext that NetworkType's static passes reach through a
 * single plan argument. It also keeps the FormContext's DisconnectNetwork.timerID as it stood at
 * construction. Each getter returns its stored field.
 */
namespace MivaFen.Wpf
{
    internal class AssistantDesigner
    {
        private readonly DialogList settings;
        private readonly MivaFen.Graphics.Fonts.Otf.OtfFont font;
        private readonly FormContext buffer;
        private readonly DeploymentSettings script;

        internal AssistantDesigner(DialogList settings, MivaFen.Graphics.Fonts.Otf.OtfFont font,
                       FormContext buffer)
        {
            this.settings = settings;
            this.font = font;
            this.buffer = buffer;
            // This is a snapshot: assigning DisconnectNetwork.timerID later leaves CheckBuilder
            // unchanged.
            script = buffer.DisconnectNetwork.timerID;
        }


        internal DialogList LoadDisk
        {
            get { return settings; }
        }


        internal MivaFen.Graphics.Fonts.Otf.OtfFont ConnectPath
        {
            get { return font; }
        }


        internal FormContext SelectActivator
        {
            get { return buffer; }
        }


        internal DeploymentSettings CheckBuilder
        {
            get { return script; }
        }
    }
}
