/*
 * Plain holder for two long values and one long array, each read and written through a property
 * with no checks or side effects.
 */
namespace MivaFen.Render.Uwp
{
    internal class PluginInvoker
    {
        private long _Left;
        private long _Top;
        private long[] arrayLengths;
        public PluginInvoker()
        {
        }

        internal long NavigateMethod {


            get
            {
                return _Left;
            }
            set
            {
                _Left = value;
            }
        }

        internal long PrintStore {
            get
            {
                return _Top;
            }


            set
            {
                _Top = value;
            }
        }

        /// <summary>
        /// Stores the array reference itself, so later changes to its elements show through this
        /// property.
        /// </summary>
        internal long[] ReplaceProject {


            get
            {
                return arrayLengths;
            }
            set
            {
                arrayLengths = value;
            }
        }
    }
}
