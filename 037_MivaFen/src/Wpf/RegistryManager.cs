/*
 * Dispatches a subtable to one of three parsers by its format word, then links the result to the
 * lookup list owner passed in. The owner set here is what subclasses read through ProcessTeltanex
 * to reach the shared lookup list when they rewrite glyphs.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
    internal class RegistryManager : TeltanexStack
    {
        protected ushort nextLock;
        /// <summary>
        /// This is the owner handed in by ShowRegistry; it may be null when the caller passes none.
        /// </summary>
        private DeploymentTree _LOOKUP_LIST_OWNER;

        public RegistryManager()
            : base()
        { }

        internal ushort NavigateView
        {
            get
            {
                return nextLock;
            }
            set
            {
                nextLock = value;
            }
        }

        protected DeploymentTree ProcessTeltanex
        {
            get
            {
                return _LOOKUP_LIST_OWNER;
            }
            set
            {
                _LOOKUP_LIST_OWNER = value;
            }
        }

        internal static RegistryManager ShowRegistry(Stream optionsFile, DeploymentTree optionsHandle)
        {
            //save stream position
            long startPosition = optionsFile.Position;
            RegistryManager temp = null;
            bool testFormat = true;

            ushort iFormat = IncreaseTreeNode(optionsFile, ref testFormat);

            if (testFormat)
            {
                // Steps back two bytes so the chosen parser reads the format word itself.
                optionsFile.Seek(-2, SeekOrigin.Current); //rollback
                switch (iFormat)
                {
                    case 1:
                        temp = PluginSite.DetachConnection(optionsFile);
                        break;
                    case 2:
                        temp = BuilderTree.TestTeltanex(optionsFile);
                        break;
                    case 3:
                        temp = OutlineSet.ProcessAssembly(optionsFile);
                        break;
                    default: break;
                }
            }

            // Nothing is linked when the format is unknown or the read failed, and null is
            // returned.
            if (temp != null)
            {
                temp.ProcessTeltanex = optionsHandle;
                temp.nextLock = iFormat;

            }
            return temp;
        }

        internal override ushort[] InsertOptions(params ushort[] glyphs)
        {
            // The base version does no substitution; subclasses override it.
            return null;
        }

        public override string ToString()
        {
            return StubEventArgs.RebuildConfig(131293);
        }
    }
}
