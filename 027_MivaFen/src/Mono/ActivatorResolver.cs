/*
 * Holds eight bytes supplied at construction and exposes them through read-only properties. Seven
 * properties each return one stored byte, and CloneProject computes a value from three of them.
 * Nothing changes the values after construction.
 */
namespace MivaFen.Mono
{
    internal class ActivatorResolver
    {
        private byte secondValue;

        private byte firstValue;

        private byte thirdValue;

        private byte fourthValue;

        private byte fifthValue;

        private byte sixthValue;

        private byte seventhValue;

        private byte eighthValue;

        /// <summary>
        /// Конструктор.
        /// </summary>
        public ActivatorResolver(byte first, byte second, byte third, byte fourth,
            byte fifth, byte sixth, byte seventh, byte eighth)
        {
            // The constructor assigns fields in a different order from its parameters, but each
            // parameter still lands in its matching field, so reordering these lines has no
            // effect.
            secondValue = second;
            firstValue = first;
            thirdValue = third;
            fourthValue = fourth;
            fifthValue = fifth;
            sixthValue = sixth;
            seventhValue = seventh;
            eighthValue = eighth;
        }

        public byte FormatProject
        {
            get
            {
                return secondValue;
            }
        }

        public byte ListDevice
        {
            get
            {
                return firstValue;
            }
        }

        public byte CloneProject
        {
            get
            {
                // The int result is cast back to byte, which wraps modulo 256 in the default
                // unchecked context. For example, second 20, first 13 and third 4 give 260 - 4 =
                // 256, which becomes 0. Second 0 with third 4 gives -4, which becomes 252.
                return (byte)((secondValue * firstValue) - thirdValue);
            }
        }

        public byte DeleteToolbox
        {
            get
            {
                return thirdValue;
            }
        }

        public byte UpdateConfig
        {
            get
            {
                return fourthValue;
            }
        }

        public byte AddMemory
        {
            get
            {
                return fifthValue;
            }
        }

        public byte CleanConnection
        {
            get
            {
                return sixthValue;
            }
        }

        public byte DisableSolution
        {
            get
            {
                return seventhValue;
            }
        }

        public byte ExitComponent
        {
            get
            {
                return eighthValue;
            }
        }
    }
}
