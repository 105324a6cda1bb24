namespace MivaFen.Xamarin.Android
{
#if __ANDROID_11__
 [global::Android.Runtime.Preserve(AllMembers = true)]
#endif
 internal class ServerSettings : DriveOptions
 {
  private FormResolver[] containerToken;

  public ServerSettings(NodeInvoker containerToken)
  {
   lastUserData = containerToken;
   this.containerToken = new FormResolver[containerToken.UnregisterImage.Length];

   for (int i = 0; i < this.containerToken.Length; i++)
   {
    switch (containerToken.UnregisterImage[i].DisposeSolution)
    {
     case 1:
      this.containerToken[i] = new SolutionInvoker((DeploymentSerializer)containerToken.UnregisterImage[i]);
      break;

     case 2:
      this.containerToken[i] = new AspectAttribute((BitmapSerializer)containerToken.UnregisterImage[i]);
      break;

     case 3:
      this.containerToken[i] = new PartitionTable((VectorManager)containerToken.UnregisterImage[i]);
      break;

     case 4:
      this.containerToken[i] = new MethodCollection((DomainLayout)containerToken.UnregisterImage[i]);
      break;

     case 5:
      this.containerToken[i] = new PathProvider((ResourceStream)containerToken.UnregisterImage[i]);
      break;

     case 6:
      this.containerToken[i] = new OutlineTable((StoreContext)containerToken.UnregisterImage[i]);
      break;
     case 7:
      this.containerToken[i] = new StoreProvider((ToolbarEditor)containerToken.UnregisterImage[i]);
      break;
     case 8:
      this.containerToken[i] = SymbolStream.QuoteForm((PaneLoader)containerToken.UnregisterImage[i]);
      break;
     case 9:
      this.containerToken[i] = new TemplateTable(CommandDictionary.CopyClient(81832));
      break;
     default:
      break;
    }
   }
  }

  internal override bool ChangeAssistant(DeviceProvider containerToken)
  {
   bool lastUserData = false;

   for (int i = 0; i < this.containerToken.Length; i++)
   {
    lastUserData = this.containerToken[i].ListVector(containerToken);

    if (lastUserData)
    {
     break;
    }
   }

   return lastUserData;
  }

  internal override bool DisconnectPage(int containerToken)
  {
   return lastUserData.HideImage(containerToken);
  }
 }
}
