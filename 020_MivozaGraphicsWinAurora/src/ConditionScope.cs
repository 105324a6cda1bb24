/*
 * Holds version strings as constants, and creating an instance does nothing.
 */
namespace Mivoza.Graphics.Win.Aurora {
    internal class ConditionScope{
   private const string productVersion  = "14.1.0";
   public  ConditionScope(){ }
   internal const string previousUserData  = "14.1.0.0";
   internal const string propStoreID  = "14.1.0";
}
}
