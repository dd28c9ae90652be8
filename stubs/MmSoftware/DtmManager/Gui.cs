// Stand-in for the DTM framework's GUI attributes (MmSoftware.DtmManager.Gui), written from the calls
// of the shared constants.
namespace MmSoftware.DtmManager.Gui
{
    using System;

    /// <summary>Marks a class that holds the ids of the DTM's executable functions.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecutableFunctionIdConstantsAttribute : Attribute
    {
    }

    /// <summary>Marks a constant that is the id of an executable function.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ExecutableFunctionIdAttribute : Attribute
    {
    }
}
