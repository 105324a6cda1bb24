/*
 * String constants built from one private base value, one with ".3" appended.
 */
namespace MivaFen.Render.Win 
{
  internal class ServerType 
  {
private const string keywordsEnabled =  "9.9.4";
internal const string colorAvailable =  keywordsEnabled + ".3";
internal const string childUserData =  keywordsEnabled;

  }
}
