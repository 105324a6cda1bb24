/*
 * Holds one version number as constant strings, in three-part and four-part form.
 */
namespace Mivoza.Graphics.Win.Aurora
{
 internal class AddinHelper
 {

  private const string windowInstance="14.0.3";
  internal const string caption="14.0.3.0";
  internal const string previousKeywords="14.0.3";

 }
}
