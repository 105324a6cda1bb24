/*
 * Field container passed as the decoder argument to ViewEditor.Attach by
 * ActionService.SearchFunction.
 */
namespace MivaFen.Xamarin.Mac
{
  internal class ClientToken
  {
    internal uint optionsDisposed;
    internal int nextOptions;
    internal int pathMap;
    internal uint sessionCollection;
    internal int captionList;
    internal byte[] currentUrl;
    internal int currentCaption;
  }
}
