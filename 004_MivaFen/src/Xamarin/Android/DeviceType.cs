namespace MivaFen.Xamarin.Android
{
#if __ANDROID_11__
 [global::Android.Runtime.Preserve(AllMembers = true)]
#endif
 internal class DeviceType : VectorScope
 {
  public DeviceType()
  {
  }

  public bool ChangeAssistant(SymbolEditor containerToken, MivaFen.Graphics.Fonts.Otf.OtfFont lastUserData, RegistryInfo lockHeader)
  {
   MenuItemScope registryInfo = (MenuItemScope)containerToken.Resolve;
   if (!registryInfo.ConnectDomain)
   {
    return false;
   }

   bool resolve = true;
   PathDictionary tagTable = null;

   while (resolve)
   {
    resolve = false;
    tagTable = registryInfo.DisconnectServer;

    if (tagTable == null)
    {
     tagTable = PathDictionary.AttachView(containerToken, lastUserData);

     if (tagTable == null)
     {
      return false;
     }
    }
   }

   tagTable.FormatDeployment(lastUserData, lockHeader);

   return true;
  }
 }
}
