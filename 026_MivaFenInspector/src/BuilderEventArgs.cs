namespace MivaFen.Inspector
{
    internal interface BuilderEventArgs
    {
        bool NavigateXmlFile(MethodHelper lineAvailable, NetworkDictionary managerInitialized, PackageSettings activeMessage);
    }
}
