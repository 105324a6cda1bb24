/*
 * Configures a StubEventArgs variant with a shared guard character, a lookup table and a check
 * character computed from an unweighted sum. CopyAssembly gives activeReason and syncObject the
 * same char, sets fontMap, fills firstCaption through SplitBookmark and makes eleven OptionsToken
 * assignments into previousVariable. SplitTeltanex adds the offset values of versionMap's
 * characters, walking from the end, and turns the sum into one character. It returns null when
 * fontMap is false, so callers must handle a missing check character.
 */
namespace MivaFen.Inspector
{
    public class PartitionType : StubEventArgs
    {
        public PartitionType()
        {
        }

        public PartitionType(string firstContainer)
            : base(firstContainer)
        {
        }

        /// <summary>
        /// Runs the base setup first, so the fields assigned here replace any value the base gave
        /// them.
        /// </summary>
        protected override void CopyAssembly()
        {
            base.CopyAssembly();
            // One char serves as both activeReason and syncObject, so the leading and trailing
            // guard characters are identical.
            char guardChar = (char)PaneScopeAspectDesigner.HideSolution(1293387);
            syncObject = guardChar;
            activeReason = guardChar;
            // fontMap gates SplitTeltanex; when it is false no check character is produced and
            // SplitTeltanex returns null.
            fontMap = PaneScopeAspectDesigner.HideSolution(1293391) != 0;
            currentManager = ImageOptionsAspectDesigner.BuildDomain(53997);
            // firstCaption is filled entirely by SplitBookmark instead of by assigning single
            // slots.
            int[] captions = new int[PaneScopeAspectDesigner.HideSolution(1293395)];
            PaneScopeAspectDesigner.SplitBookmark(captions, 1293399);
            this.firstCaption = captions;

            // Each block allocates a fresh byte array, fills it from its key and wraps it in an
            // OptionsToken stored under a char key; the token's char and int come from their own
            // lookups.
            byte[] data = new byte[PaneScopeAspectDesigner.HideSolution(1293424)];
            PaneScopeAspectDesigner.SplitBookmark(data, 1293428);
            previousVariable[(char)PaneScopeAspectDesigner.HideSolution(1293412)] = new OptionsToken((char)PaneScopeAspectDesigner.HideSolution(1293416), PaneScopeAspectDesigner.HideSolution(1293420), data);

            data = new byte[PaneScopeAspectDesigner.HideSolution(1293446)];
            PaneScopeAspectDesigner.SplitBookmark(data, 1293450);
            previousVariable[(char)PaneScopeAspectDesigner.HideSolution(1293434)] = new OptionsToken((char)PaneScopeAspectDesigner.HideSolution(1293438), PaneScopeAspectDesigner.HideSolution(1293442), data);

            data = new byte[PaneScopeAspectDesigner.HideSolution(1293468)];
            PaneScopeAspectDesigner.SplitBookmark(data, 1293472);
            previousVariable[(char)PaneScopeAspectDesigner.HideSolution(1293456)] = new OptionsToken((char)PaneScopeAspectDesigner.HideSolution(1293460), PaneScopeAspectDesigner.HideSolution(1293464), data);

            data = new byte[PaneScopeAspectDesigner.HideSolution(1293490)];
            PaneScopeAspectDesigner.SplitBookmark(data, 1293494);
            previousVariable[(char)PaneScopeAspectDesigner.HideSolution(1293478)] = new OptionsToken((char)PaneScopeAspectDesigner.HideSolution(1293482), PaneScopeAspectDesigner.HideSolution(1293486), data);

            data = new byte[PaneScopeAspectDesigner.HideSolution(1293512)];
            PaneScopeAspectDesigner.SplitBookmark(data, 1293516);
            previousVariable[(char)PaneScopeAspectDesigner.HideSolution(1293500)] = new OptionsToken((char)PaneScopeAspectDesigner.HideSolution(1293504), PaneScopeAspectDesigner.HideSolution(1293508), data);

            data = new byte[PaneScopeAspectDesigner.HideSolution(1293534)];
            PaneScopeAspectDesigner.SplitBookmark(data, 1293538);
            previousVariable[(char)PaneScopeAspectDesigner.HideSolution(1293522)] = new OptionsToken((char)PaneScopeAspectDesigner.HideSolution(1293526), PaneScopeAspectDesigner.HideSolution(1293530), data);

            data = new byte[PaneScopeAspectDesigner.HideSolution(1293556)];
            PaneScopeAspectDesigner.SplitBookmark(data, 1293560);
            previousVariable[(char)PaneScopeAspectDesigner.HideSolution(1293544)] = new OptionsToken((char)PaneScopeAspectDesigner.HideSolution(1293548), PaneScopeAspectDesigner.HideSolution(1293552), data);

            data = new byte[PaneScopeAspectDesigner.HideSolution(1293578)];
            PaneScopeAspectDesigner.SplitBookmark(data, 1293582);
            previousVariable[(char)PaneScopeAspectDesigner.HideSolution(1293566)] = new OptionsToken((char)PaneScopeAspectDesigner.HideSolution(1293570), PaneScopeAspectDesigner.HideSolution(1293574), data);

            data = new byte[PaneScopeAspectDesigner.HideSolution(1293600)];
            PaneScopeAspectDesigner.SplitBookmark(data, 1293604);
            previousVariable[(char)PaneScopeAspectDesigner.HideSolution(1293588)] = new OptionsToken((char)PaneScopeAspectDesigner.HideSolution(1293592), PaneScopeAspectDesigner.HideSolution(1293596), data);

            data = new byte[PaneScopeAspectDesigner.HideSolution(1293622)];
            PaneScopeAspectDesigner.SplitBookmark(data, 1293626);
            previousVariable[(char)PaneScopeAspectDesigner.HideSolution(1293610)] = new OptionsToken((char)PaneScopeAspectDesigner.HideSolution(1293614), PaneScopeAspectDesigner.HideSolution(1293618), data);

            // The last entry sets a single byte directly instead of using SplitBookmark, so any
            // other bytes in that array keep their default zero.
            data = new byte[PaneScopeAspectDesigner.HideSolution(1293644)];
            data[PaneScopeAspectDesigner.HideSolution(1293648)] = (byte)PaneScopeAspectDesigner.HideSolution(1293652);
            previousVariable[(char)PaneScopeAspectDesigner.HideSolution(1293632)] = new OptionsToken((char)PaneScopeAspectDesigner.HideSolution(1293636), PaneScopeAspectDesigner.HideSolution(1293640), data);
        }

        /// <summary>
        /// Unlike the weighted version in ActivityQueue, every position adds its value once with no
        /// weight, so the order of the characters does not change the sum.
        /// </summary>
        protected internal override char[] SplitTeltanex()
        {
            if (fontMap)
            {
                char[] array = new char[PaneScopeAspectDesigner.HideSolution(1293656)];
                int num = PaneScopeAspectDesigner.HideSolution(1293660);
                // Starts a fixed distance before the end of versionMap and steps backward,
                // continuing while the bound comparison matches a fixed value.
                for (int num2 = versionMap.Length - PaneScopeAspectDesigner.HideSolution(1293664); (num2 < PaneScopeAspectDesigner.HideSolution(1293676) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1293680); num2 -= PaneScopeAspectDesigner.HideSolution(1293672))
                {
                    // Subtracting a fixed offset turns each character into a number; characters
                    // below the offset give negative contributions, and nothing range-checks them.
                    int digit = versionMap[num2] - PaneScopeAspectDesigner.HideSolution(1293668);
                    num += digit;
                }

                // When the remainder of the sum equals a fixed value, a fixed character is stored;
                // otherwise the character is computed from that remainder, so two strings with the
                // same remainder get the same check character.
                if (num % PaneScopeAspectDesigner.HideSolution(1293684) == PaneScopeAspectDesigner.HideSolution(1293688))
                {
                    array[PaneScopeAspectDesigner.HideSolution(1293692)] = (char)PaneScopeAspectDesigner.HideSolution(1293696);
                }
                else
                {
                    array[PaneScopeAspectDesigner.HideSolution(1293700)] = (char)(PaneScopeAspectDesigner.HideSolution(1293704) + (PaneScopeAspectDesigner.HideSolution(1293708) - num % PaneScopeAspectDesigner.HideSolution(1293712)));
                }

                return array;
            }

            return null;
        }
    }
}
