/*
 * Sets up a lookup table keyed by the characters '0' to '9', and derives one or two check
 * characters from the string in versionMap. CopyAssembly fills that table and sets fontMap;
 * SplitTeltanex returns null while fontMap is false. Otherwise SplitTeltanex weights each
 * character by its position from the end, reduces the sum modulo 257 and passes it to UpdateStream
 * to get a character. For short input the step is repeated over the extended text.
 */
namespace MivaFen.Inspector
{
    public class AspectSet: ActionHelper
    {
        public AspectSet()
        {

        }

        public AspectSet(string firstContainer)
            : base(firstContainer)
        {


        }

        /// <summary>
        /// Sets the state that SplitTeltanex reads: fontMap switches it on, and previousVariable
        /// gets one entry for each digit key, with the second argument running 0 to 9 in key order.
        /// </summary>
        protected override void CopyAssembly()
        {
            activeReason = (char)0;
            syncObject = (char)1;
            currentManager = ImageOptionsAspectDesigner.BuildDomain(53272);
            fontMap = true;

            previousVariable[(char)48] = new ComponentAttribute((char)49,0, new byte[]{ 1});
            previousVariable[(char)49] = new ComponentAttribute((char)50,1,new byte[]{ 1});

            previousVariable[(char)50] = new ComponentAttribute((char)51,2, new byte[]{ 1});

            previousVariable[(char)51] = new ComponentAttribute((char)52,3,new byte[]{ 1});

            previousVariable[(char)52] = new ComponentAttribute((char)53,4,new byte[]{ 1});

            previousVariable[(char)53] = new ComponentAttribute((char)54,5,new byte[]{ 1});

            previousVariable[(char)54] = new ComponentAttribute((char)55,6,new byte[]{ 1});

            previousVariable[(char)55] = new ComponentAttribute((char)56,7, new byte[]{ 1});

            previousVariable[(char)56] = new ComponentAttribute((char)57,8,new byte[]{ 1});


            previousVariable[(char)57] = new ComponentAttribute((char)58,9,new byte[]{ 1});
        }

        protected internal override char[] SplitTeltanex()
        {
            if (fontMap)
            {
                char previousNumber = (char)0;
                char currentNumber = (char)0;
                int key = 0;
                string text = versionMap;
                int length = text.Length;

                // Each character's weight is its position counted from the end, wrapping every 20.
                // For length 25, index 24 gets 1, index 5 gets 20 and index 0 gets 5. A character
                // whose lookup gives null adds nothing.
                for (int index = 0; index < length; index++)
                {
                    int count = (length - index) % 20;
                    if (count == 0) { count = 20; }
                    ComponentAttribute result = previousVariable[text[index]];
                    if (result != null)
                    {
                        key = key + result.ReduceAspect * count;
                    }
                }
                // The sum is brought into 0..256 before UpdateStream turns it into a character.
                key = key % 257;

                previousNumber = UpdateStream(key);
                // A zero result counts as no character and is not appended, so the second pass
                // then sees the original text.
                if (previousNumber > 0) { text = text + previousNumber; };

                // A second check character is made only for short input, using the same weighting
                // over the text that already includes the first one. A 5-character input that
                // gains a first character reaches length 6 and gets no second one.
                if (text.Length < 6)
                {
                    key = 0;
                    length = text.Length;
                    for (int index = 0; index < length; index++)
                    {
                        int count = (length - index) % 20;
                        if (count == 0) { count = 20; }
                        ComponentAttribute result = previousVariable[text[index]];
                        if (result != null)
                        {
                            key = key + result.ReduceAspect * count;
                        }
                    }
                    key = key % 257;
                    currentNumber = UpdateStream(key);
                }

                // One slot, or two when the second character is nonzero. Slot 0 holds the first
                // character even when it is zero.
                int hint = 1;
                if (currentNumber > 0) { hint = hint + 1; };
                char[] digits = new char[hint];
                digits[0] = previousNumber;
                if (currentNumber > 0) { digits[1] = currentNumber; }
                return digits;
            }
            return null;
        }
    }
}
