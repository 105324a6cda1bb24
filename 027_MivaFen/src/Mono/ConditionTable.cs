/*
 * An exception type with an empty constructor and a message constructor, both internal, so only
 * this assembly can create it.
 */
using System;

namespace MivaFen.Mono
{
    #region (class)ConditionTable

    internal sealed class ConditionTable : Exception
    {
        #region (.ctor)ConditionTable()

        internal ConditionTable()
        {

        }

        #endregion

        #region (.ctor)ConditionTable(message)

        internal ConditionTable(string message)
            : base(message)
        {

        }

        #endregion
    }

    #endregion
}
