/*
 * Picks and builds one of two subtable formats from the format word at the stream position. It
 * answers coverage questions by passing them on to colorList.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
    internal class Menu : TeltanexStack
    {
        protected ushort nextLock;
        protected short optionsHeader;
        protected short timerHandle;
        /// <summary>
        /// This is the coverage table consulted by JoinActivator and CloseControl; it stays null
        /// unless a subclass parser sets it.
        /// </summary>
        protected ImageConverter colorList;

        public Menu()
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

        internal static Menu ShowRegistry(Stream optionsFile)
        {
            long startPosition = optionsFile.Position;
            Menu temp = null;
            bool tmp = true;

            ushort iFormat = IncreaseTreeNode(optionsFile, ref tmp);
            if (tmp)
            {

                // Steps back over the format word so the chosen parser reads it again as part of
                // its own header.
                optionsFile.Seek(-2, SeekOrigin.Current); //rollback
                switch (iFormat)
                {
                    case (1):
                        temp = AssemblyQueue.DetachConnection(optionsFile);
                        break;
                    case (2):
                        temp = CommandInvoker.TestTeltanex(optionsFile);
                        break;
                    // Unknown formats, or a failed read of the format word, return null.
                    default:
                        break;
                }
            }

            return temp;
        }

        internal override bool JoinActivator(int glyphIndex)
        {
            return colorList.JoinActivator(glyphIndex);
        }

        internal int CloseControl(int glyphIndex)
        {
            return colorList.TestTreeNode(glyphIndex);
        }
    }

}
