namespace MivaFen.Render.Xamarin.Android{internal	class NodeLoader{private const string version="14.0.5";internal const string pathHeader="14.0.5.0";internal const string lastUri="14.0.5";public
NodeLoader(){}}}
