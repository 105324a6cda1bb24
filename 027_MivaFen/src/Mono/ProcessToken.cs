/*
 * Holds an integer and a TemplateManager as internal fields, with no behavior of its own.
 */
namespace MivaFen.Mono
{
     internal class ProcessToken
     #region Internal Class Constructors

     {  public ProcessToken()
          { }

    #endregion





    #region Internal Fields

         internal int syncObjectHandle;

         internal TemplateManager firstNode;
    #endregion

}
}
