/*
 * Declares a contract for types that expose a settable long Number and that process, assign
 * numbers to, and write arbitrary objects by number.
 */
using System;

namespace MivaFen.Mono
{
    internal interface WindowScope
    {
        long Number
        {
            get;
            set;
        }

        bool ProcessObject(Object saveContext);
        long AssignObjectNumber(Object saveContext, long objectNumber);
        /// <summary>
        /// Same signature as AssignObjectNumber.
        /// </summary>
        long AssignObjectNumberNoCheck(Object saveContext, long objectNumber);
        void Write(Object saveContext, long objectNumber);
        /// <summary>
        /// Same signature as Write.
        /// </summary>
        void WriteNoCheck(Object saveContext, long objectNumber);
    }
}
