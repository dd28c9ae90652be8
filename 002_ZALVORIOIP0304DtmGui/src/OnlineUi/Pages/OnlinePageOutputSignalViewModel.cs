/*
 * Builds the online output-signal page: two drop-downs and two numeric text boxes bound to device
 * parameters, created in CreateControlData and reached through typed properties that look each one
 * up by the same string ID. When the DTM reports changed offline data, the page reloads its values
 * from cache or device so it stays in step with edits made elsewhere.
 */
namespace ZALVORIO.IP0304.Dtm.Gui.OnlineUi.Pages
{
using System;
using MmSoftware.DtmManager.Gui.ViewModel;
using Fdt;
using Fdt.Dtm;
using MmSoftware.DtmManager.ParameterExposure;
using MmSoftware.DtmManager.DtmUiMessages;

public class OnlinePageOutputSignalViewModel : PageViewModel
{
	protected override void CustomInitialize()
	{
		this.RefreshPageSummaryState();
	}

	/// <summary>OnPageLoaded method.</summary>
	public override void PageControlLoaded()
	{
		base.PageControlLoaded();
	}

	protected override void CreateControlData()
	{
		// This member is called by the base class when it is time to create the control 
		// content. The ControlData list is cleared before this member is called, the base 
		// class is responsible to clear the list content.

		// ELEMENT iout_type
		// ELEMENT loop_alarm_code
		// ELEMENT iout_alarm_low_value
		// ELEMENT iout_alarm_high_value
		ControlData.Add(new ComboBoxControlViewModel("iout_type"));
		ControlData.Add(new ComboBoxControlViewModel("loop_alarm_code"));
		// Double text boxes take numeric text; the order of the Add calls is the order the
		// controls sit in ControlData.
		ControlData.Add(new TextBoxControlViewModel("iout_alarm_low_value", TextBoxType.Double));
		ControlData.Add(new TextBoxControlViewModel("iout_alarm_high_value", TextBoxType.Double));
	}
	
	/// <summary>
	/// Each property returns the control registered under the identical ID in CreateControlData, so
	/// renaming an ID means changing both places.
	/// </summary>
	public ComboBoxControlViewModel iout_type { get { return this.GetControlById<ComboBoxControlViewModel>("iout_type"); } }
	public ComboBoxControlViewModel loop_alarm_code { get { return this.GetControlById<ComboBoxControlViewModel>("loop_alarm_code"); } }
	public TextBoxControlViewModel iout_alarm_low_value { get { return this.GetControlById<TextBoxControlViewModel>("iout_alarm_low_value"); } }
	public TextBoxControlViewModel iout_alarm_high_value { get { return this.GetControlById<TextBoxControlViewModel>("iout_alarm_high_value"); } }
	
	
	protected override void HandleDtmSpecificEvent(FdtList<DtmEventMessage> eventMessages)
	{
		// The base handler runs first; then every OfflineDataUpdateMessage in the batch triggers
		// its own reload, so two such messages in one list mean two reads.
		base.HandleDtmSpecificEvent(eventMessages);
		foreach (DtmEventMessage eventMessage in eventMessages)
		{
			if (eventMessage is OfflineDataUpdateMessage)
			{
				this.RefreshControlData(DataSource.CacheOrDevice);
			}
		}
	}
}
}
