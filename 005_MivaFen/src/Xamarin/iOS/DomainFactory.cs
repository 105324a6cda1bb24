/*
 * Keeps a table of strings per code and a flag per code. The tables are filled up front from
 * another encoding, or later through NavigateForm and DetachActivator. When built from a
 * FormEditor, the class copies that encoding's strings for codes 0 through 255 and flags each code
 * with 1. When built from a MemoryAttribute, it forces flag 2 on every later DetachActivator call.
 * RemoveCommand and ReplaceStub read the flags, and OrderForm returns the stored string for a code
 * after swapping a few specific values for others.
 */
using System.Collections.Generic;

using MivaFen.Core.Encodings;

namespace MivaFen.Xamarin.iOS
{
    internal class DomainFactory : ReferenceInvoker
    {
        /// <summary>
        /// The value -1 means DetachActivator stores the caller's flag, and any other value
        /// replaces that flag. Only the MemoryAttribute constructor changes it, setting it to 2.
        /// </summary>
        int valuesEnabled = -1;

        /// <summary>
        /// Maps each code to a flag. The values 1 and 2 are the ones RemoveCommand and ReplaceStub
        /// test for.
        /// </summary>
        private Dictionary<int, int> parentCancel;

        /// <summary>
        /// Maps each code to a string, which OrderForm returns as characters. Its being empty is
        /// what OpenPath reports.
        /// </summary>
        private Dictionary<int, string> syncObjectSet;

        internal DomainFactory()
        {
            this.syncObjectSet = new Dictionary<int, string>();
            this.parentCancel = new Dictionary<int, int>();
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so both dictionaries exist before the
        /// copy loop writes to them. Any other encoding type leaves both tables empty and
        /// valuesEnabled at -1.
        /// </summary>
        internal DomainFactory(PdfEncoding nodeInitialized)
            : this()
        {
            FormEditor macRomanPdfFontEncoding = nodeInitialized as FormEditor;

            if (macRomanPdfFontEncoding != null)
            {
                char[] chars = null;

                // Copies every single-byte code, so afterwards RemoveCommand is true for each code
                // from 0 to 255.
                for (int i = 0; i < 256; i++)
                {
                    chars = macRomanPdfFontEncoding.OrderForm(i);
                    this.syncObjectSet[i] = new string(chars);
                    this.parentCancel[i] = 1;
                }
            }

            else if (nodeInitialized is MemoryAttribute)
            {
                this.valuesEnabled = 2;
            }
        }

        /// <summary>
        /// True until any string has been stored, whether by the copy constructor or by
        /// NavigateForm.
        /// </summary>
        internal bool OpenPath
        {
            get
            {
                return this.syncObjectSet.Count == 0;
            }
        }

        /// <summary>
        /// True when the code's flag is 1, or when it has any other flag and also a stored string.
        /// A code with no flag is false even if it has a string. For example, after
        /// DetachActivator(5, 2) and NavigateForm(5, "x"), code 5 gives true.
        /// </summary>
        internal bool RemoveCommand(int nodeInitialized)
        {
            bool returnFontFound = false;

            if (this.parentCancel.ContainsKey(nodeInitialized))
            {
                if (this.parentCancel[nodeInitialized] == 1)
                {
                    returnFontFound = true;
                }
                else
                {
                    returnFontFound = this.syncObjectSet.ContainsKey(nodeInitialized);
                }
            }

            return returnFontFound;
        }

        /// <summary>
        /// True only when the code's flag is exactly 2. A code with no flag gives false.
        /// </summary>
        internal bool ReplaceStub(int nodeInitialized)
        {
            bool returnFontFound = false;

            if (this.parentCancel.ContainsKey(nodeInitialized))
            {
                if (this.parentCancel[nodeInitialized] == 2)
                {
                    returnFontFound = true;
                }
            }

            return returnFontFound;
        }

        /// <summary>
        /// Sets the flag for a code, overwriting any earlier flag. After the MemoryAttribute
        /// constructor, the passed value is ignored and 2 is stored instead.
        /// </summary>
        internal void DetachActivator(int nodeInitialized, int nextData)
        {
            if (this.valuesEnabled == -1)
            {
                this.parentCancel[nodeInitialized] = nextData;
            }
            else
            {
                this.parentCancel[nodeInitialized] = this.valuesEnabled;
            }
        }

        /// <summary>
        /// Adds or overwrites the string for a code, without touching its flag.
        /// </summary>
        internal override void NavigateForm(int nodeInitialized, string nextData)
        {
            this.syncObjectSet[nodeInitialized] = nextData;
        }

        internal override int PrintControl(char nodeInitialized)
        {
            return -1;
        }

        /// <summary>
        /// A code with no stored string yields an empty array rather than throwing.
        /// </summary>
        internal override char[] OrderForm(int nodeInitialized)
        {
            string value = "";

            if (this.syncObjectSet.ContainsKey(nodeInitialized))
            {
                value = this.syncObjectSet[nodeInitialized];
            }

            // Only code 0 gets this extra check, which can blank its string before the swaps below
            // run.
            if (nodeInitialized == 0)
            {
                if (value == SelectionResolver.NavigateProcess(127094))
                {
                    value = "";
                }
            }

            // At most one swap applies, because the chain is else-if and the swapped result is not
            // checked again.
            if (value == SelectionResolver.NavigateProcess(620122))
            {
                value = SelectionResolver.NavigateProcess(499596);
            }
            else if (value == SelectionResolver.NavigateProcess(620125))
            {
                value = SelectionResolver.NavigateProcess(129380);
            }
            else if (value == SelectionResolver.NavigateProcess(620128))
            {
                value = SelectionResolver.NavigateProcess(129385);
            }
            else if (value == SelectionResolver.NavigateProcess(620131))
            {
                value = SelectionResolver.NavigateProcess(499601);
            }
            else if (value == SelectionResolver.NavigateProcess(620134))
            {
                value = SelectionResolver.NavigateProcess(499608);
            }
            else if (value == SelectionResolver.NavigateProcess(620137))
            {
                value = SelectionResolver.NavigateProcess(620143);
            }
            else if (value == SelectionResolver.NavigateProcess(620140))
            {
                value = SelectionResolver.NavigateProcess(499615);
            }

            return value.ToCharArray();
        }

        internal override byte[] ChangeResource(string nodeInitialized)
        {
            return null;
        }

        internal override int ChangeResource(string nodeInitialized, byte[] nextData, int childId)
        {
            return 0;
        }

        internal override string FreeAddin(byte[] nodeInitialized, int nextData, int childId)
        {
            return null;
        }
    }
}
