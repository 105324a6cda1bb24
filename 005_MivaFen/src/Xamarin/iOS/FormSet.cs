 /*
  * Holds version string constants; filterInitialized aliases the private version value.
  */
 namespace MivaFen.Xamarin.iOS 
 { 
     internal class FormSet 
     { 
         private const string version = "15.2.2"; 
         internal const string containerCache = "15.2.2.0"; 
         internal const string filterInitialized = version; 
     } 
 } 
