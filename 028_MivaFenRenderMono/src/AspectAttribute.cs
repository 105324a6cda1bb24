/*
 * Internal enum of five named values, implicitly numbered zero through four.
 */
namespace MivaFen.Render.Mono;

internal enum AspectAttribute {
    lastKeywords,
    fontLength,
    variableID,
    propStoreMap,
    optionsID
}
