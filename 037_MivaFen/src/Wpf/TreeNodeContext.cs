/*
 * Reads a small record of a format number and two signed values, plus extra trailing fields for
 * formats 2 and 3, and hands the two values back as doubles.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
    [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses")]
    internal class TreeNodeContext : OtfTable
    {
        private ushort generatorPosition;
        private short generatorSet;
        private short reasonID;
        private ushort previousContainer;

        internal short CopyDevice
        {
            get
            {
                return generatorSet;
            }
        }

        internal short NavigateDirectory
        {
            get
            {
                return reasonID;
            }
        }

        internal static TreeNodeContext EnableFunction(Stream valuesEnabled)
        {
            TreeNodeContext structure = new TreeNodeContext();

            // Format 1 takes 6 bytes, format 2 takes 8 and format 3 takes 10. Any other format
            // reads only the first 6 bytes.
            structure.generatorPosition = ExtractLine(valuesEnabled, ref structure.isValid);
            structure.generatorSet = GenerateReference(valuesEnabled, ref structure.isValid);
            structure.reasonID = GenerateReference(valuesEnabled, ref structure.isValid);

            if (structure.generatorPosition == 2)
            {
                structure.previousContainer = ExtractLine(valuesEnabled, ref structure.isValid);
            }

            if (structure.generatorPosition == 3)
            {
                // These two fields are read and dropped. This moves the stream and updates isValid
                // but stores nothing.
                ExtractLine(valuesEnabled, ref structure.isValid);
                ExtractLine(valuesEnabled, ref structure.isValid);
            }

            return structure;
        }

        /// <summary>
        /// Each supported format returns the two stored values unchanged; for example, 12 and -4
        /// become 12.0 and -4.0. A format other than 1–3 throws NotImplementedException.
        /// </summary>
        internal void DeployGroup(OtfFont valuesEnabled, out double optionsCollection, out double currentMessage)
        {
            double advance = 0, baseline = 0;

            switch (generatorPosition)
            {
                case 1:
                    {
                        advance = generatorSet;
                        baseline = reasonID;
                    }
                    break;

                case 2:
                    {
                        advance = generatorSet;
                        baseline = reasonID;
                    }
                    break;

                case 3:
                    {
                        advance = generatorSet;
                        baseline = reasonID;
                    }
                    break;

                default:
                    {
                        throw new NotImplementedException();
                    }
            }

            optionsCollection = advance;
            currentMessage = baseline;
        }
    }
}
