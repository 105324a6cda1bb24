/*
 * Turns the digit string in logAvailable into derived characters and a keyed character
 * substitution, with optional framing characters around the result. RegisterProcess must run
 * first: it fills windowLength, 22 rows of 16 bytes, and stores one variableCache entry.
 * ListXmlFile and ChangeMemory both reorder logAvailable with PublishLine and pass the result to
 * RebuildConnection, so they work from the same derived characters. ListXmlFile appends those
 * characters to the digits. AttachSelection drops the first two digits, substitutes the rest
 * through ChangeMemory, and adds the timerEnabled and parentManager characters when namesLength is
 * set.
 */
using System;
using System.Text;

namespace MivaFen.Inspector
{
    public class ActivatorLoader : ConditionDictionary
    {
        /// <summary>
        /// Key rows indexed by a digit derived in ChangeMemory; null until RegisterProcess fills
        /// it, so ChangeMemory must not run before setup.
        /// </summary>
        private Byte[][] windowLength;

        #region Constructors

        public ActivatorLoader()
        {
        }

        public ActivatorLoader(String lineAvailable)
            : base(lineAvailable)
        {
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Runs the base setup first, so the flag and version assignments below replace whatever
        /// the base set for these fields.
        /// </summary>
        protected override void RegisterProcess()
        {
            base.RegisterProcess();

            generatorID = FunctionSource.m_ID_15 == 1;
            @lock = FunctionSource.m_LocalImage_16 == 1;

            versionInitialized = new int[2] { 1, 0 };

            // A digit character gives ChangeMemory a row from 0 to 10, which stays inside these 22
            // rows.
            windowLength = new Byte[22][];
            windowLength[0] = new Byte[16] { 0xE2, 0x78, 0x0F, 0xF2, 0x0F, 0xE7, 0x6F, 0xBD, 0xC1, 0xEE, 0xA9, 0x3E, 0x7E, 0x98, 0x14, 0xD5 };
            windowLength[1] = new Byte[16] { 0x3D, 0x39, 0x67, 0xC0, 0x91, 0xA2, 0x04, 0xED, 0x81, 0xF6, 0x37, 0xC4, 0x0B, 0xE5, 0x3B, 0x96 };
            windowLength[2] = new Byte[16] { 0x81, 0x03, 0xD2, 0x83, 0xFA, 0x79, 0xA8, 0x46, 0x2F, 0x54, 0xDD, 0xB6, 0xAD, 0xEA, 0x77, 0x63 };
            windowLength[3] = new Byte[16] { 0x41, 0x19, 0x78, 0x58, 0xA6, 0x30, 0xED, 0x4A, 0xF9, 0x81, 0xE7, 0xF1, 0xF4, 0x86, 0x34, 0xC8 };
            windowLength[4] = new Byte[16] { 0xEB, 0x70, 0x77, 0x26, 0x4E, 0xC1, 0x34, 0xF7, 0x0A, 0xBF, 0x61, 0x61, 0xAB, 0xD8, 0x91, 0x63 };
            windowLength[5] = new Byte[16] { 0x58, 0x38, 0x3A, 0xE3, 0x20, 0xEE, 0x1F, 0xD6, 0x0A, 0xE1, 0xB0, 0x86, 0xC0, 0x99, 0xBC, 0x09 };
            windowLength[6] = new Byte[16] { 0x2D, 0xC1, 0xE0, 0x15, 0x7B, 0x73, 0x76, 0xDD, 0x1B, 0x65, 0x8B, 0xA6, 0xE6, 0xB2, 0x37, 0xC9 };
            windowLength[7] = new Byte[16] { 0x8C, 0xD1, 0x57, 0xA9, 0x47, 0xD4, 0xB1, 0x66, 0x3A, 0xB3, 0xC8, 0x82, 0x5A, 0xF0, 0xE8, 0x7C };
            windowLength[8] = new Byte[16] { 0x0C, 0xA1, 0x56, 0xF5, 0x18, 0x40, 0x75, 0x08, 0x11, 0x16, 0x30, 0xC8, 0xFD, 0x12, 0x30, 0xA9 };
            windowLength[9] = new Byte[16] { 0xC3, 0x85, 0x09, 0xBA, 0xEA, 0x5F, 0xCA, 0x66, 0x85, 0x0B, 0xED, 0x0D, 0xD3, 0x61, 0x17, 0xAB };
            windowLength[10] = new Byte[16] { 0x21, 0x22, 0x9D, 0xF6, 0xE1, 0x4D, 0x4B, 0xCD, 0x20, 0xD8, 0x3A, 0xC9, 0x4C, 0x0E, 0x18, 0xC2 };
            windowLength[11] = new Byte[16] { 0xC3, 0x70, 0x4B, 0x05, 0x4F, 0x75, 0x7F, 0xC1, 0x82, 0x71, 0xC1, 0x04, 0x64, 0x52, 0xE1, 0x7B };
            windowLength[12] = new Byte[16] { 0x51, 0x0A, 0x41, 0x1F, 0x16, 0xCD, 0x7B, 0x25, 0x81, 0x35, 0x68, 0xAF, 0xE4, 0x26, 0x94, 0x18 };
            windowLength[13] = new Byte[16] { 0xD5, 0x33, 0xDF, 0x54, 0xA8, 0x58, 0xE5, 0x08, 0x40, 0x78, 0x43, 0x18, 0xC1, 0x23, 0x7E, 0x91 };
            windowLength[14] = new Byte[16] { 0x8D, 0x1C, 0xD4, 0x3A, 0x64, 0x82, 0x95, 0x4C, 0x2A, 0xDB, 0xA7, 0x25, 0x2B, 0x49, 0x84, 0x96 };
            windowLength[15] = new Byte[16] { 0xDD, 0x9D, 0x1B, 0x20, 0x8B, 0x15, 0x54, 0x52, 0x81, 0xC7, 0xD9, 0xBE, 0xC4, 0x45, 0xD2, 0xB9 };
            windowLength[16] = new Byte[16] { 0xF9, 0xB1, 0x4B, 0xFD, 0x80, 0xD8, 0x1E, 0x55, 0x3F, 0x6C, 0x62, 0x18, 0x4C, 0x71, 0xC4, 0x04 };
            windowLength[17] = new Byte[16] { 0x11, 0xBC, 0x99, 0x5D, 0x27, 0x3F, 0x06, 0x70, 0x06, 0x60, 0x49, 0x90, 0xAD, 0xE4, 0x65, 0xCB };
            windowLength[18] = new Byte[16] { 0xF2, 0x11, 0x91, 0xDC, 0x00, 0x60, 0x63, 0xCD, 0x24, 0x9A, 0x94, 0xCD, 0x6B, 0x06, 0x7C, 0x1A };
            windowLength[19] = new Byte[16] { 0x74, 0x43, 0xCC, 0x6A, 0xA4, 0xB2, 0x3F, 0x24, 0xC1, 0x73, 0xB2, 0x4A, 0xA1, 0x75, 0xC5, 0xA3 };
            windowLength[20] = new Byte[16] { 0x4F, 0x64, 0x1E, 0x46, 0x3A, 0x96, 0x0C, 0xDB, 0xFD, 0x64, 0x7A, 0x12, 0xA7, 0x46, 0x9A, 0xF3 };
            windowLength[21] = new Byte[16] { 0x3F, 0x90, 0xD4, 0x0D, 0x64, 0xDF, 0x91, 0x49, 0x0E, 0x74, 0xF9, 0xEE, 0x99, 0x5E, 0x39, 0xD2 };

            // Stores a ServerScope under key character 95 in variableCache.
            variableCache[(Char)95] = new ServerScope('5', (Char)251, new Byte[16] { 0x8C, 0x87, 0xA4, 0xA0, 0x7F, 0x02, 0x9A, 0x41, 0x98, 0x3C, 0xB6, 0x20, 0x07, 0xDE, 0x98, 0xE4 });
        }

        /// <summary>
        /// Returns the digits followed by the characters RebuildConnection derives from their
        /// PublishLine reordering; ChangeMemory uses the first of those same characters to pick its
        /// key row.
        /// </summary>
        protected override String ListXmlFile()
        {
            String str = PublishLine(logAvailable);

            Char[] retID = this.RebuildConnection(str);

            String actionPath = new String(retID);

            var code = (logAvailable + actionPath);
            return (code);
        }

        protected override String AttachSelection()
        {
            // Each framing character is added only when namesLength is true and the character is
            // not zero, so either side can be empty on its own.
            String leftPart = (timerEnabled != 0 && namesLength) ? new String(timerEnabled, 1) : "";
            String rightPart = (parentManager != 0 && namesLength) ? new String(parentManager, 1) : "";

            // Skips the first two characters of logAvailable before substitution; logAvailable
            // needs at least two characters or Substring throws.
            var k = ChangeMemory(logAvailable.Substring(2));

            var code = leftPart + k + rightPart;
            return (code);
        }

        /// <summary>
        /// Maps each even-position digit of lineAvailable to the character whose code is its value
        /// plus the byte at the same index in a key row. The row does not depend on lineAvailable:
        /// it comes from logAvailable through PublishLine and RebuildConnection.
        /// </summary>
        protected override string ChangeMemory(String lineAvailable)
        {
            var sb = new StringBuilder();

            String str = PublishLine(logAvailable);

            Char[] retID = this.RebuildConnection(str);

            // Example: a first derived character '4' gives row 4; if logAvailable starts with '2'
            // the row becomes 5, and if it starts with '1' the row stays 4.
            var i = retID[0] - 48;

            if (logAvailable[0] != 49)
            i++;

            var key = windowLength[i];

            // Odd positions are skipped but still use up key indexes, because key[j] shares j with
            // the input; since each row has 16 bytes, lineAvailable can be at most 16 characters.
            // Example: a '3' at position 2 with key byte k at index 2 gives character code 3 + k.
            for (Int32 j = 0; j < lineAvailable.Length; j += 2)
            {

                // Subtracting 48 turns '0' to '9' into 0 to 9; other characters give values
                // outside that range without raising an error.
                var tempValue = lineAvailable[j] - 48;

                var b = key[j];

                sb.Append((Char)(tempValue + b));
            }

            return sb.ToString();
        }

        /// <summary>
        /// Builds a reordered digit string from fixed positions of lineAvailable. Each matching
        /// test replaces str, so the last branch that matches decides; if none match, only
        /// characters 6 and 7 are returned. Index 14 is always read, so at least 15 characters are
        /// needed, and the first branch needs 22.
        /// </summary>
        private string PublishLine(string lineAvailable)
        {
            string str = "";
            if (lineAvailable[2] == 49 || lineAvailable[3] == 49 || lineAvailable[12] == 50)
            {
                // Characters 14 to 21, then 6 and 7, the literal "73", then 0 and 1.
                str = lineAvailable.Substring(14, 8) + lineAvailable.Substring(6, 2) + "73" + lineAvailable.Substring(0, 2);
            }
            if (lineAvailable[14] == 52)
            {
                str = lineAvailable.Substring(0, 8) + "55" + lineAvailable.Substring(10, 4);
            }
            if (lineAvailable[10] == 50)
            {
                str = lineAvailable.Substring(0, 8) + "55" + lineAvailable.Substring(10, 4);
            }
            if (lineAvailable[8] == 52 || lineAvailable[5] == 49 || lineAvailable[14] == 48 || lineAvailable[9] == 52 || lineAvailable[10] == 50)
            {
                str = lineAvailable.Substring(0, 8) + "73" + lineAvailable.Substring(10, 4);
            }

            // Characters 6 and 7 always lead the result, so a branch's output gains two more
            // characters at the front.
            return lineAvailable.Substring(6, 2) + str;
        }

        protected internal override Boolean SelectMenu(String lineAvailable)
        {
            // Starts from the base class result for the same input.
            var result = base.SelectMenu(lineAvailable);
            if (result)
            {
                if (!((lineAvailable[15] == 55 || lineAvailable[17] == 56 || lineAvailable[8] == 53 || lineAvailable[16] == 48 || lineAvailable[13] == 52 || lineAvailable[12] == 50 || lineAvailable[9] == 102 || lineAvailable[5] == 49)))
                {
                    result = true;
                }
            }

            return result;
        }

        #endregion Methods
    }
}
