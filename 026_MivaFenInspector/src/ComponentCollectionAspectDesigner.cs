/*
 * Contract of twelve members, ten returning bool and two returning void. Nine of them take a
 * ProcessContextAspectDesigner, and several share parameter names, so the outputs of one member
 * line up with the inputs of another.
 */
namespace MivaFen.Inspector
{
    internal interface ComponentCollectionAspectDesigner
    {
        /// <summary>
        /// Implementers must assign outText on every return path, while outNode is supplied by the
        /// caller.
        /// </summary>
        bool ShowBookmark ( ResourceEditorAspectDesigner networkManager, out StubManagerAspectDesigner outText,
            ProcessContextAspectDesigner outNode );

        bool BuildDialog ( ResourceEditorAspectDesigner networkManager, StubManagerAspectDesigner text, ProcessContextAspectDesigner node );
        /// <summary>
        /// All eight out parameters must be assigned before any return, including a false one.
        /// origStart reappears as an input to RemoveToolbar, DeleteProject, JoinForm and
        /// SortConfig, and the four int settings reappear in the same order as inputs to
        /// DeployPartition.
        /// </summary>
        bool AttachAspect ( out uint origStart, out uint origLength, out int previousProjectionSettings, out int previousLexerSettings,
            out int adornmentSettings, out int blockingPopupSettings, out uint flags, out bool allowAdornments,
            ResourceEditorAspectDesigner networkManager, ProcessContextAspectDesigner instance );

        bool RemoveToolbar ( uint origStart, byte[] keyData, uint timeout, ResourceEditorAspectDesigner networkManager,
            ProcessContextAspectDesigner instance );

        bool DisposeOutline ( ResourceEditorAspectDesigner networkManager, ProcessContextAspectDesigner instance );
        void DisposeDirectory ();

        void BatchBuildDeployment ( QueueStreamAspectDesigner networkManager );

        bool DeleteProject ( uint origStart, uint[] returnData, ProcessContextAspectDesigner instance );

        bool DeployPartition ( StubManagerAspectDesigner networkManager, int previousProjectionSettings,
            int previousLexerSettings, int adornmentSettings, int blockingPopupSettings, ProcessContextAspectDesigner instance );

        bool ReplaceTemplate ( ResourceEditorAspectDesigner networkManager, StubManagerAspectDesigner stream,
            ProcessContextAspectDesigner previousClasses, uint previousProperties );

        bool JoinForm ( uint origStart, ProcessContextAspectDesigner previousKeywordsCase );
        bool SortConfig ( uint origStart );
    }
}
