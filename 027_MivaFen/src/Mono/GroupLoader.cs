/*
 * Holds a TemplateEditor and a DeploymentTable, both set from outside through properties. Its text
 * form is that of the TemplateEditor.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
    internal class GroupLoader : OtfTable
    {
        private TemplateEditor messageToken;
        private DeploymentTable captionDisposed;

        internal GroupLoader()
        {

        }

        internal TemplateEditor PrintDatabase
        {
            get
            {
                return messageToken;
            }
            set
            {
                messageToken = value;
            }
        }

        internal DeploymentTable ShowMemory
        {
            get
            {
                return captionDisposed;
            }
            set
            {
                captionDisposed = value;
            }
        }

        public override string ToString()
        {
            // Throws if PrintDatabase was never set.
            return messageToken.ToString();
        }
    }
}
