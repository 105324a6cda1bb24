/*
 * Scans the entries of the third argument and marks each one whose EnableDirectory check passes;
 * only when the first argument's ActionTable has RegisterMemory set.
 */
namespace MivaFen.Uwp
{
    internal class FormQueue : RegistryContext
    {
        #region Construction
        public FormQueue()
        {
        }
        #endregion

        #region Methods
        public bool CloseEmulator(ControlStream parentLine, MivaFen.Graphics.Fonts.Otf.OtfFont childLock, FileDictionary currentUrl)
        {
            var pdfFontType0KernTable = (ActionTable)parentLine.AddEmulator;
            // The direct cast throws if AddEmulator holds another type.
            if (pdfFontType0KernTable.RegisterMemory == false)
            {
                return false;
            }

            var count = currentUrl.InsertBitmap;
            var storages = currentUrl.DisableActivator;
            for (var i = 0; i < count; i++)
            {
                var storage = storages[i];
                if (storage.EnableDirectory() == true)
                {
                    var otfTag = storage.JoinDatabase();
                    // Odd tags get 9 and even tags get 8; for example a tag of 3 gives 9 and 4
                    // gives 8. Each marked entry also ORs 0x1000000 into generatorToken, and
                    // setting it again changes nothing.
                    storage.InsertBitmap = (otfTag % 2 != 0 ? (byte)9 : (byte)8);
                    currentUrl.generatorToken |= 0x1000000;
                }
            }

            // Every path returns false, so callers learn of changes only through the entries and
            // generatorToken.
            return false;
        }
        #endregion
    }
}
