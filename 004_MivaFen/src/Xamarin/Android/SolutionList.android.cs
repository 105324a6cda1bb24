namespace MivaFen.Xamarin.Android{internal class SolutionList{internal byte[]handlerID=new byte[512];}}
