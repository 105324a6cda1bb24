/*
 * Holds a ClientTable and three strings, each readable and writable through its own property. The
 * constructor stores all four arguments unchanged.
 */
namespace MivaFen.Xamarin.Mac
{
    internal class XmlFileDesigner
    {
        private ClientTable table;

        private string firstText;

        private string secondText;

        private string thirdText;

        internal XmlFileDesigner(ClientTable table, string firstText, string secondText, string thirdText)
        {
            this.table = table;
            this.firstText = firstText;
            this.secondText = secondText;
            this.thirdText = thirdText;
        }

        /// <summary>
        /// Reads and replaces the table given to the constructor.
        /// </summary>
        internal ClientTable DisableForm
        {
            get
            {
                return table;
            }

            set
            {
                table = value;
            }
        }

        /// <summary>
        /// Exposes firstText, the constructor's second argument.
        /// </summary>
        internal string RebuildNode
        {
            get
            {
                return firstText;
            }

            set
            {
                firstText = value;
            }
        }

        /// <summary>
        /// Exposes secondText, the constructor's third argument.
        /// </summary>
        internal string NavigateBitmap
        {
            get
            {
                return secondText;
            }

            set
            {
                secondText = value;
            }
        }

        /// <summary>
        /// Exposes thirdText, the constructor's fourth argument.
        /// </summary>
        internal string DisconnectQueue
        {
            get
            {
                return thirdText;
            }

            set
            {
                thirdText = value;
            }
        }
    }
}
