/*
 * Holds a ConnectionTree together with three strings, all set by the constructor from its four
 * arguments in order. The setters remain internal, so any code in the assembly can replace them
 * later.
 */
namespace MivaFen.Mono
{
    class ResourceTree
    {
        #region プロパティ

        internal ConnectionTree JoinServer { get; set; }

        internal string OrderDeployment { get; set; }
        internal string QuoteFunction { get; set; }
        internal string GenerateGroup { get; set; }

        #endregion

        #region コンストラクタ

        internal ResourceTree(ConnectionTree generatorToken, string userDataSet, string activeKeywords, string reasonList)
        {
            JoinServer = generatorToken;
            OrderDeployment = userDataSet;
            QuoteFunction = activeKeywords;
            GenerateGroup = reasonList;
            return;
        }

        #endregion
    }
}
