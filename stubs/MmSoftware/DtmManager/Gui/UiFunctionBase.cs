// Stand-in for the DTM framework's GUI side (MmSoftware.DtmManager.Gui, MmSoftware.DtmManager.Utils):
// the base of a UI function as the frame drives it, and the attributes of the shared constants,
// written from the GUI's calls. WPF is not touched here.
namespace MmSoftware.DtmManager.Gui
{
    using System;
    using Fdt;
    using Fdt.Dtm;
    using Fdt.Dtm.CommonComponent;
    using Fdt.Dtm.CommonComponent.Contract.Configuration;
    using Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations;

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

    /// <summary>The UI function as its view model knows it.</summary>
    public interface IUiFunctionState
    {
    }

    /// <summary>
    /// A UI function of the DTM: the frame creates it, links it to the DTM
    /// (UserInterfaceFunctionComponent), initializes it, applies, closes it.
    /// </summary>
    public abstract class UiFunctionBase : IUiFunctionState
    {
        public UserInterfaceFunctionComponent UserInterfaceFunctionComponent { get; private set; }

        public UiOperationMode UiOperationMode
        {
            get { return GetOperationMode(); }
        }

        protected abstract object CreateControl();

        protected abstract UiOperationMode GetOperationMode();

        protected abstract void OnControlLoaded();

        protected abstract void Initialize(ManualDtmOperation operation, ProgressCallback progress);

        protected abstract void HandleApply();

        protected abstract void HandleClose();

        protected abstract void HandleHelp();

        protected abstract void HandleCustomAction(int actionId);

        protected abstract void Close(ManualDtmOperation operation, ProgressCallback progress);

        /// <summary>The frame's open: links the function to the DTM and initializes it.</summary>
        public void Open(UserInterfaceFunctionComponent component)
        {
            UserInterfaceFunctionComponent = component;
            var operation = new ManualDtmOperation();
            Initialize(operation, null);
            operation.Wait();
        }

        public void Apply()
        {
            HandleApply();
        }

        public void Help()
        {
            HandleHelp();
        }

        public void CustomAction(int actionId)
        {
            HandleCustomAction(actionId);
        }

        /// <summary>The frame's close: the user's close, then the function's.</summary>
        public void Close()
        {
            HandleClose();
            var operation = new ManualDtmOperation();
            Close(operation, null);
            operation.Wait();
        }
    }
}

namespace MmSoftware.DtmManager.Utils
{
    using System;
    using MmSoftware.DtmManager.Gui;

    public static class UiThreadOperationExtension
    {
        /// <summary>Runs the action on the UI thread; this stand-in has one thread, so it runs it at once.</summary>
        public static void RunOnUiThread(this UiFunctionBase uiFunction, Action<object> action, string operationName)
        {
            action(null);
        }
    }
}
