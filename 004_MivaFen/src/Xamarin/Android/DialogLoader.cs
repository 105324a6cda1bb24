namespace MivaFen.Xamarin.Android
{
#if __ANDROID_11__
 [global::Android.Runtime.Preserve(AllMembers = true)]
#endif
 internal class DialogLoader : ContextStream
 {
  private TeltanexSerializer lockHeader;

  internal DialogLoader(TeltanexSerializer containerToken)
  {
   lockHeader = containerToken;
  }

  private int ExitPane()
  {
   return 0xffff;
  }

  public override bool ListVector(DeviceProvider containerToken)
  {
   bool result = false;
   MethodLayout element = containerToken.NavigateAssembly.DisposeAspect();

   int indexer = element.RebuildAspect;

   int prefix = lockHeader.SelectStore.TestCommand(element.RebuildAspect);

   if (prefix != -1)
   {
    int lastUserData = -1;

    switch (lockHeader.QuoteToolbox)
    {
     case 1:
      {
       int containerToken2 = lockHeader.ChangeStore;
       int lockHeader2 = ExitPane();

       lastUserData = indexer + containerToken2 & lockHeader2;
       break;
      }
     case 2:
      {
       if (prefix >= 0)
       {
        if (prefix < lockHeader.ViewPackage.Length)
        {
         lastUserData = lockHeader.ViewPackage[prefix];
        }
       }
       break;
      }
    }

    if (lastUserData != -1)
    {
     containerToken.OrderSymbol(lastUserData);
     result = true;
    }
   }

   return result;
  }
 }
}
