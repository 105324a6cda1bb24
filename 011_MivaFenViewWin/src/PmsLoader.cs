/*
 * Three enums whose members take values counting up from zero. ToolbarConverter, with fourteen
 * members, is the kind taken by the serializer and layout types. RegistrySet, with three members,
 * is the kind stored with a logged LineInvoker.
 */
#pragma warning disable 1591

namespace MivaFen.View.Win
{
    internal enum AddinProvider
    {
        namesList,

        nextUri,

        nameInstance,

        lineHeader,

        outputID,

        containerSet,

        activeVariable,

        currentQuery,

        colorMap,

        pathInitialized,

        filterCollection
    }

    internal enum RegistrySet
    {
        namesList,

        nextUri,

        nameInstance
    }

    internal enum ToolbarConverter
    {
        namesList,

        nextUri,

        nameInstance,

        lineHeader,

        outputID,

        containerSet,

        activeVariable,

        currentQuery,

        colorMap,

        pathInitialized,

        filterCollection,

        reasonLength,

        fontList,

        outputAvailable
    }
}
