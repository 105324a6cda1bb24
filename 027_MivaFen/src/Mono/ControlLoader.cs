/*
 * ConditionTree subtype built from a PDF COS dictionary that adds two independent boolean
 * settings.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Text;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics.Fonts.Type1;
using MivaFen.Graphics.Fonts.TrueType;
using MivaFen.Graphics.Parser;
using MivaFen.Graphics.Filters;

namespace MivaFen.Mono
{
	internal class ControlLoader : ConditionTree
	{
		/// <summary>
		/// Passes the dictionary straight to the ConditionTree constructor and does no other setup.
		/// </summary>
		internal ControlLoader(PdfCosDictionary rootPath) : base(rootPath)
		{

		}

        /// <summary>
        /// Backing field for CleanIcon; it is false until something sets it.
        /// </summary>
        private bool nodeID;

        /// <summary>
        /// The getter returns whatever the setter last stored, with no checks or side effects.
        /// </summary>
        internal bool CleanIcon
        {
            get
            {
                return nodeID;
            }
            set
            {
                nodeID = value;
            }
        }
        /// <summary>
        /// Backing field for PrintQueue; it is false until something sets it.
        /// </summary>
        private bool lockAvailable;

        internal bool PrintQueue
        {
            get
            {
                return lockAvailable;
            }
            set
            {
                lockAvailable = value;
            }
        }
    }
}
