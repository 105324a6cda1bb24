/*
 * Declares two get-only Int32 properties and a set of methods with no bodies. The parameterless
 * ones return a byte, short, Int32, long or double, or return nothing. Most methods that take one
 * argument take an Int32, Int64, Double or byte and return nothing; UnregisterVector returns an
 * Int32. BuildControl takes a byte array together with two Int32 values.
 */
using System;

namespace MivaFen.Xamarin.Mac
{
    internal interface QueueEditor
    {
        Int32 FreeServer { get; }

        Int32 IncreaseDockingPane { get; }

        byte ReplaceStream();

        byte GenerateAction();

        short DeployToolbox();

        Int32 ViewResource();

        Int32 ConnectView();

        long TestDirectory();

        long ShowToolbox();

        double ConnectCommand();

        double ViewForm();

        Int32 UnregisterVector(Int32 previousFilter);

        void BatchBuildRegistry(Int32 previousFilter);

        void RemoveTextFile(Int32 previousFilter);

        void ExtractFunction(Int32 previousFilter);

        void ShowGroup(Int64 previousFilter);

        void ClearTreeNode(Double previousFilter);

        void QuoteRegistry(Double previousFilter);

        void OrderComponent();

        void CloseQueue();

        Int32 DisableTreeNode();

        void RebuildEditor(Int32 previousFilter);

        byte CopyWindow();

        void BuildControl(byte[] previousFilter, Int32 firstValues, Int32 lockHandle);

        void DeployStore(byte previousFilter);
    }
}
