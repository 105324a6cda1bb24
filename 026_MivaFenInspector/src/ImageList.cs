/*
 * Builds output text from a fixed '0', the activeLog text and the digits in logAvailable, with an
 * optional check character and optional framing characters. RebuildConnection computes that check
 * character with a weighted mod-10 sum, but only while syncObjectID is set; otherwise it returns
 * null and both ListXmlFile and AttachSelection leave the check character out. RegisterProcess
 * turns currentPropStore on and syncObjectID off.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList.Nodes;

namespace MivaFen.Inspector
{
    public class ImageList : ActionToken
    {
        #region Constructors

        public ImageList()
        {
        }

        public ImageList(String lineAvailable)
            : base(lineAvailable)
        {
        }

        #endregion Constructors

        #region Methods

        protected override void RegisterProcess()
        {
            base.RegisterProcess();

            activeLog = FunctionSource.m_DocumentTypeName_14;
            versionInitialized = new int[2] { 1, 0 };
            currentPropStore = 1 == 1;
            syncObjectID = 0 == 1;
        }

        /// <summary>
        /// Walks the digits from the right with weights 1, 2, 1, 2 and so on, and adds the products
        /// whole without splitting two-digit products. The check digit raises the sum to the next
        /// multiple of ten. Example: "123" gives 3*1 + 2*2 + 1*1 = 8, so the check is '2'; a sum of
        /// 20 gives '0'.
        /// </summary>
        protected override internal Char[] RebuildConnection()
        {
            if (syncObjectID)
            {
                // Only element 0 is set; element 1 stays the null character, and callers in this
                // class read only index 0.
                Char[] result = new Char[2];
                Int32 oddTotal = 0;
                Boolean insertPossibly = false;
                for (Int32 i = logAvailable.Length - 1; i >= 0; i--)
                {
                    var k = insertPossibly ? 2 : 1;

                    Int32 v = (logAvailable[i] - 48);

                    oddTotal += v * k;
                    insertPossibly = !insertPossibly;
                }

                if ((oddTotal % 10) == 0)
                {
                    result[0] = (Char)48;
                }
                else
                {
                    result[0] = (Char)(48 + (10 - (oddTotal % 10)));
                }

                return result;
            }
            return null;
        }

        protected override String ListXmlFile()
        {
            String str = "";
            if (currentPropStore)
            {
                Char[] chArr = this.RebuildConnection();
                if (chArr != null)
                {
                    str = new String(chArr[0], 1);
                }
            }
            // The digits follow text fetched from IconConverterContextEditor, and the check
            // character, when present, follows the digits.
            return (IconConverterContextEditor.NavigateXmlFile(55199) + this.logAvailable + str);
        }

        protected override String AttachSelection()
        {
            String leftPart = (timerEnabled == 0 || !namesLength) ? "" : new String(timerEnabled, 1);

            String rightPart = (parentManager == 0 || !namesLength) ? "" : new String(parentManager, 1);

            // A fixed '0' always comes before activeLog and the digits.
            String empty = new String((Char)48, 1);

            Char[] retID = this.RebuildConnection();

            String actionPath = (retID == null) ? "" : new String(retID[0], 1);

            String code = leftPart + empty + activeLog + logAvailable + actionPath + rightPart;

            return (code);
        }

        #endregion Methods
    }
}
