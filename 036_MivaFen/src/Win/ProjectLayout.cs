/*
 * Picks one of three table parsers by a 16-bit format number read from a stream and tags the
 * parsed object with a caller-supplied attribute; the overridden base members return empty
 * results.
 */
using System.IO;
using MivaFen.Core.Security;
using System.Security.Cryptography;
using MivaFen.Core.Cos;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Core;
namespace MivaFen.Win
{
    internal class ProjectLayout : BuilderConverter
    {
        protected ushort optionsToken = 0;
        public ProjectLayout()
        {
        }
        internal ushort RemoveDatabase
        {
            get { return optionsToken; }
            set { optionsToken = value; }
        }
        private ToolboxAttribute activeColor = null;
        internal ToolboxAttribute CloneTreeNode
        {
            get { return activeColor; }
            set { activeColor = value; }
        }
        internal static ProjectLayout SearchAspect(Stream nextWrapper, ToolboxAttribute lockList)
        {
            long optionsHandle = nextWrapper.Position;
            bool wrapperDisposed = true;
            ProjectLayout currentAddress = null;
            // No parser runs unless the flag passed by reference is still true afterwards;
            // otherwise null is returned.
            ushort keywordsCache = OtfTable.AllocateOutline(nextWrapper, ref wrapperDisposed);
            if (wrapperDisposed)
            {
                // Moves the stream back two bytes, so the selected parser starts two bytes before
                // where the number's reader stopped.
                long filterHeader = nextWrapper.Seek(-2, SeekOrigin.Current);
                // Formats 1, 2 and 3 are the only ones handled; any other value leaves the result
                // null, with the stream already moved back.
                switch (keywordsCache)
                {
                    case 1: currentAddress = XmlFileTree.PrintAspect(nextWrapper); break;
                    case 2: currentAddress = ActivatorType.DeployDrive(nextWrapper); break;
                    case 3:
                        {
                            currentAddress = VectorToken.ChangeTextFile(nextWrapper);
                            break;
                        }
                }
            }
            if (currentAddress != null)
            {
                // The attribute is attached only to a successful parse.
                currentAddress.activeColor = lockList;
            }
            return currentAddress;
        }
        internal override ushort[] ExtractQueue(params ushort[] nextWrapper)
        {
            return null;
        }
        public override string ToString()
        {
            return "";
        }
    }
}
