using System.Windows.Forms;
using DevExpress.XtraBars;
using MivaFen.Inspector.Properties;
using DevExpress.XtraBars.Docking2010.Views;
using DevExpress.XtraBars.Docking2010;
using System.Security;
using ActiproSoftware.SyntaxEditor;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Core;
using System.Security.Cryptography;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraSplashScreen;


namespace MivaFen.Inspector
{
    /// <summary>
    /// Keeps parameters
    /// </summary>
    internal class MenuInfo
    {
        private CommandService.EditorDictionary _firstSet;
        private object _firstState;
        private CommandService.EditorDictionary _secondSet;
        private object _secondState;
        private CommandService.EditorDictionary _thirdSet;
        private object _thirdState;

        /// <summary>
        /// Creates instance and initializes it
        /// </summary>
        /// <param name="firstSet">First set</param>
        /// <param name="firstState">First state</param>
        /// <param name="secondSet">Second set</param>
        /// <param name="secondState">Second state</param>
        /// <param name="thirdSet">Third set</param>
        /// <param name="thirdState">Third state</param>
        internal MenuInfo(CommandService.EditorDictionary firstSet, object firstState, CommandService.EditorDictionary secondSet, object secondState, CommandService.EditorDictionary thirdSet, object thirdState)
        {
            // All six values are stored as given and exposed read-only. Null states are allowed
            // and are passed by callers.
            this._firstSet = firstSet;
            this._firstState = firstState;
            this._secondSet = secondSet;
            this._secondState = secondState;
            this._thirdSet = thirdSet;
            this._thirdState = thirdState;
        }

        /// <summary>
        /// Gets the first set
        /// </summary>
        internal CommandService.EditorDictionary SplitBookmark
        {
            get
            {
                return this._firstSet;
            }
        }

        /// <summary>
        /// Gets the first state
        /// </summary>
        internal object Join
        {
            get
            {
                return this._firstState;
            }
        }

        /// <summary>
        /// Gets the second set
        /// </summary>
        internal CommandService.EditorDictionary ToggleResource
        {
            get
            {
                return this._secondSet;
            }
        }

        /// <summary>
        /// Gets the second state
        /// </summary>
        internal object ReplaceConnection
        {
            get
            {
                return this._secondState;
            }
        }

        /// <summary>
        /// Gets the third set
        /// </summary>
        internal CommandService.EditorDictionary DetachControl
        {
            get
            {
                return this._thirdSet;
            }
        }

        /// <summary>
        /// Gets the third state
        /// </summary>
        internal object FormatPackage
        {
            get
            {
                return this._thirdState;
            }
        }
    }
}
