/*
 * Holds one record built by EditorStack: a DomainToken tag and the RegistryConverter loaded for
 * it. ToString returns the tag, so entries can be told apart when listed.
 */
using MivaFen.Mono;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
    internal class PathConverter : OtfTable
    {
        private DomainToken firstId;
        private RegistryConverter lastTimer;

        internal PathConverter()
        {
        }

        internal DomainToken AddClient
        {
            get { return this.firstId; }
            set { this.firstId = value; }
        }

        internal RegistryConverter LoadAssembly
        {
            get { return this.lastTimer; }
            set { this.lastTimer = value; }
        }

        public override string ToString()
        {
            return this.firstId.ToString();
        }
    }
}
