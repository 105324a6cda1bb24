/*
 * Builds one MenuProvider per ChangeToolbox entry of a ProcessSettings. The concrete type is
 * chosen by the entry's DisposeFile code, 1 to 9, and the entry is cast to the matching type.
 * OrderPane offers a Project to these providers in array order and stops at the first whose
 * DisconnectBitmap returns true. CloseConfig defers to the ProcessSettings' SearchBitmap.
 */
using MivaFen.Graphics.Text;

namespace MivaFen.Uwp
{
    internal class Partition : PluginDictionary
    {
        #region fields

        private MenuProvider[] keywordsSet;

        #endregion fields

        #region Constructors

        public Partition(ProcessSettings keywordsSet)
        {
            // handlerInstance is the inherited field that CloseConfig reads.
            handlerInstance = keywordsSet;
            this.keywordsSet = new MenuProvider[keywordsSet.ChangeToolbox.Length];
            for (int i = 0; i < this.keywordsSet.Length; i++)
            {
                // A DisposeFile outside 1..9 leaves that slot null. Each cast throws
                // InvalidCastException if the entry is not of the expected type. Code 8 goes
                // through the VectorList.DisconnectMenuItem factory instead of a constructor, and
                // code 9 uses no entry data at all.
                switch (keywordsSet.ChangeToolbox[i].DisposeFile)
                {
                    case 1:
                        this.keywordsSet[i] = new ControlInfo((ReferenceProvider)keywordsSet.ChangeToolbox[i]);
                        break;

                    case 2:
                        this.keywordsSet[i] = new SelectionContext((CommandInvoker)keywordsSet.ChangeToolbox[i]);
                        break;

                    case 3:
                        this.keywordsSet[i] = new Assembly((DialogInfo)keywordsSet.ChangeToolbox[i]);
                        break;

                    case 4:
                        this.keywordsSet[i] = new ControlService((GroupLoader)keywordsSet.ChangeToolbox[i]);
                        break;

                    case 5:
                        this.keywordsSet[i] = new OutlineInfo((IconTable)keywordsSet.ChangeToolbox[i]);
                        break;

                    case 6:
                        this.keywordsSet[i] = new StubConverter((PluginToken)keywordsSet.ChangeToolbox[i]);
                        break;

                    case 7:
                        this.keywordsSet[i] = new DialogInvoker((DriveTree)keywordsSet.ChangeToolbox[i]);
                        break;

                    case 8:
                        this.keywordsSet[i] = VectorList.DisconnectMenuItem((CommandToken)keywordsSet.ChangeToolbox[i]);
                        break;

                    case 9:
                        this.keywordsSet[i] = new TreeNodeQueue("ExtensionPositioning");
                        break;

                    default:
                        break;
                }
            }
        }

        #endregion Constructors

        #region Internal Methods

        internal override bool OrderPane(Project keywordsSet)
        {
            bool result = false;
            // Earlier providers get the first chance, and later ones never see a Project that an
            // earlier one accepted. An empty array returns false.
            for (int i = 0; i < this.keywordsSet.Length; i++)
            {
                result = this.keywordsSet[i].DisconnectBitmap(keywordsSet);
                if (result) break;
            }
            return result;
        }

        internal override bool CloseConfig(int keywordsSet)
        {
            return handlerInstance.SearchBitmap(keywordsSet);
        }

        #endregion Internal Methods
    }
}
