/*
 * Holds a non-empty string under the String object type and writes it to output unchanged. It
 * matches another DialogStack only when the strings are equal.
 */
using System;

using MivaFen.Core.Cos;

namespace MivaFen.Mono
{
    //INTERNAL CLASS 80F6F435-7997-4ABC-A863-3B73EE49D7FA
    internal class DialogStack : PdfCosObject
    {
        /// <summary>
        /// Null until set; the default constructor leaves it so, and ToString then returns null.
        /// </summary>
        private String urlInstance;

        //CONSTRUCTOR 0DDEF3B0-ED73-479D-8F1A-A3C92E95BCD0
        internal DialogStack()
        {
            nodeHandle = PdfCosObjectType.String;
        }

        //CONSTRUCTOR 4b54b9b4-6324-4bd8-9876-6d25ac003f10
        internal DialogStack(String syncObjectHandle)
            : this()
        {
            // Assigning through the property applies the non-empty check to the constructor
            // argument.
            RegisterProcess = syncObjectHandle;
        }

        //PROPERTY 1C1C0E64-1DC2-4AF1-A5F9-585A99C22057
        internal String RegisterProcess
        {
            get
            {
                return urlInstance;
            }

            set
            {
                // Both null and the empty string raise ArgumentNullException, leaving the previous
                // string in place.
                if (value == null || value.Length == 0)
                {
                    throw new ArgumentNullException(ClientSettings.CloneDirectory(622152));
                }

                urlInstance = value;
            }
        }

        //METHOD 8DC7470F-1EDB-4C52-A497-5E98B28A54FB
        public override string ToString()
        {
            return urlInstance;
        }

        //METHOD 2EC8AABE-5387-47D8-B711-A092D751B258
        internal override void OpenMenuItem(FunctionContext syncObjectHandle, long firstNode)
        {
            // Unlike PdfCosName, which passes its value through ComponentTable.ListPage first,
            // this writes the raw string.
            BookmarkInvoker.CloneDirectory(syncObjectHandle.SelectTreeNode, this.ToString());
        }

        //METHOD E028102E-F58C-45DD-9F4C-188A37E8E065
        protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            DialogStack name = objectToMatch as DialogStack;

            if (name == null)
            {
                return false;
            }

            // Ordinal string equality, and only another DialogStack can match.
            return name.RegisterProcess == RegisterProcess;
        }
    }
}
