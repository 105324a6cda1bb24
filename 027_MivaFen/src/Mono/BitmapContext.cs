/*
 * Base type for a table whose concrete class depends on a leading format value. FormatMenuItem
 * reads that value and passes the stream to MenuItemAttribute.ChangePlugin for 1 or
 * MethodQueue.CopyPartition for 2. Any other value gives null. AddBuilder returns -1 unless a
 * subclass overrides it.
 */
using System.IO;
using MivaFen.Core;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Mono 
{
    internal class BitmapContext : OtfTable
    {
        #region Members...
        protected ushort versionToken;
        #endregion
        
        #region Constructors...
        
        public BitmapContext()
        {
        }
        #endregion
        
        #region Properties...
        
        internal ushort GenerateIcon
        {
            get { return versionToken; }
            set { versionToken = value; }
        }
        #endregion

        #region Methods...

        internal static BitmapContext FormatMenuItem(Stream parentUserData)
        {
            bool correct = true;
            BitmapContext output = null;
            // The chosen parser starts from the stream as left after the format value has been
            // read.
            switch (AllocateServer(parentUserData, ref correct))
            {
                case 1:
                    output = MenuItemAttribute.ChangePlugin(parentUserData);
                    break;
                
                case 2:
                    output = MethodQueue.CopyPartition(parentUserData);
                    break;
                
                default:
                    correct = false;
                    break;
            }
            return output;
        }
        
        internal virtual int AddBuilder(int parentUserData)
        {
            return -1;
        }
        #endregion
    }
}
