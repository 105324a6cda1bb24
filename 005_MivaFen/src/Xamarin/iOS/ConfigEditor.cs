/*
 * Provides one shared FormEditor whose code table maps each byte value n to position n of its
 * character string.
 */
using MivaFen.Core.Encodings;

namespace MivaFen.Xamarin.iOS {
   class ConfigEditor : FormEditor {

      internal ConfigEditor() {

         valuesList = SelectionResolver.NavigateProcess(620148);

         for (int i = 0; i < childNames.Length; i++) {

            childNames[i] = (byte)i;
         }
      }

      /// <summary>
      /// Built once, when the class is first used, and returned to every caller.
      /// </summary>
      private static ConfigEditor syncObjectSet = new ConfigEditor();
      internal static ConfigEditor ReduceOutline
      {
      	get
      	{
      		return syncObjectSet;
      	}
      }
    }
}
