/*
 * Holds a non-empty string as a COS object of the String type. When saved, it passes that string
 * unchanged, with the save context's ReplaceEmulator, to MenuSettings.JoinLine. Two instances
 * match logically when their strings are equal.
 */
using System;
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
    internal class ActivityService : PdfCosObject
    {
        private string _value = default;
        internal ActivityService()
        {
            messagePosition = PdfCosObjectType.String;
        }

        internal ActivityService(string value) : this()
        {
            ReplaceResource = value;
        }

        internal string ReplaceResource 
        { 
            get => _value; 
            set
            {
                // Both null and empty are rejected, so every value set through this property has
                // at least one character. The parameterless constructor skips this check and
                // leaves _value null.
                if (value == null || value.Length == 0)
                {
                    throw new ArgumentNullException(ProcessAttribute.JoinLine(538549));
                }

                _value = value;
            }
        }
  
        public override string ToString()
        {
            return _value;
        }

        internal override void DeployBuilder(ClientEditor saveContext, long objectNumber)
        {
            MenuSettings.JoinLine(saveContext.ReplaceEmulator, ToString());
        }

        protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            if (objectToMatch is not ActivityService other)
            {
                return false;
            }

            // Objects of any other type never match. For two ActivityService objects this is a
            // case-sensitive, ordinal string comparison.
            return other.ReplaceResource == ReplaceResource;
        }
    }
}
