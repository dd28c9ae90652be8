/*
 * Exposes the online parameter screen as an FDT user-interface function with a WPF control. The
 * function owns one view model, created in the constructor, and passes every frame request
 * (initialize, apply, close, help and custom actions) straight to it. The WPF control is created
 * once on demand and gets the view model as its DataContext on the UI thread when it loads. Close
 * runs the view model's close work, disposes it and only then completes the operation.
 */
namespace ZALVORIO.IP0304.Dtm.Gui.OnlineUi
{
using System.Windows;
using Fdt;
using Fdt.Deployment;
using Fdt.Dtm.CommonComponent.Contract;
using Fdt.Dtm.CommonComponent.Contract.Configuration;
using Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations;
using Fdt.Dtm.Ui;
using MmSoftware.DtmManager.Gui;
using MmSoftware.DtmManager.Utils;

[DtmUserInterfaceFunction(Shared.Constants.OnlineParameterUiFunctionId)]
[DtmUserInterfaceFunctionControl(UiControlType.WindowsPresentationFoundation)]
public class OnlineParameterUiFunction : UiFunctionBase
{
	#region Fields
	private readonly OnlineParameterUiViewModel _viewModel;
	private OnlineParameterUi _uiControl;
	#endregion

	/// <summary>Parameter page constructor.</summary>
	public OnlineParameterUiFunction()
	{
		// The function passes itself as the view model's IUiFunctionState, and the view model
		// fixes its own mode to online.
		this._viewModel = new OnlineParameterUiViewModel(this);
	}

	/// <summary>Create the control for this page.</summary>
	/// <returns>UserControl control for the page.</returns>
	protected override object CreateControl()
	{
		// The control is created only on the first call; later calls return the same instance,
		// which OnControlLoaded then binds.
		if (this._uiControl == null)
		{
			this._uiControl = new OnlineParameterUi();
		}

		return this._uiControl;
	}

	/// <summary>Returns the operation mode of this FDT UI as known by the parent application.</summary>
	/// <returns>OnlineUi for an online view model, otherwise OfflineUi.</returns>
	protected override UiOperationMode GetOperationMode()
	{
		if (this._viewModel.OperationMode == OperationMode.Online)
		{
			return UiOperationMode.OnlineUi;
		}

		return UiOperationMode.OfflineUi;
	}

	/// <summary>Control is loaded and ready to use. Initialize GUI and ViewModel here.</summary>
	protected override void OnControlLoaded()
	{
		UiThreadOperationExtension.RunOnUiThread(this,
			context =>
				{
					// DataContext is a WPF dependency property and must be set on the UI thread,
					// hence RunOnUiThread.
					this._uiControl.DataContext = this._viewModel;
				}, "ControlLoaded");
	}

	protected override void Initialize(ManualDtmOperation operation, ProgressCallback progress)
	{
		// Initialization finishes synchronously, so the operation is marked completed right after
		// the view model is initialized.
		this._viewModel.Initialize(this.UserInterfaceFunctionComponent);
		operation.SetCompleted();
	}

	protected override void HandleApply()
	{
		this._viewModel.HandleApply();
	}

	protected override void HandleClose()
	{
		this._viewModel.HandleClose();
	}

	protected override void HandleHelp()
	{
		this._viewModel.HandleHelp();
	}

	protected override void HandleCustomAction(int actionId)
	{
		this._viewModel.HandleCustomAction(actionId);
	}

	protected override void Close(ManualDtmOperation operation, ProgressCallback progress)
	{
		this._viewModel.PerformCloseOperation(progress);
		this._viewModel.Dispose();

		operation.SetCompleted();
	}
}
}
