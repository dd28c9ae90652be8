/*
 * Builds the online measurement-parameters page: drop-downs for units, transfer function, probe
 * type and sensor connection, plus numeric text boxes for range values, limits, minimum span,
 * damping and two-wire resistance, all bound to device parameters by string ID. CreateControlData
 * registers the controls, the typed properties fetch them back by the same IDs, and a DTM event
 * reporting changed offline data makes the page reload every value from cache or device.
 */
namespace ZALVORIO.IP0304.Dtm.Gui.OnlineUi.Pages
{
using System;
using MmSoftware.DtmManager.Gui.ViewModel;
using Fdt;
using Fdt.Dtm;
using MmSoftware.DtmManager.ParameterExposure;
using MmSoftware.DtmManager.DtmUiMessages;

public class OnlinePageParametrsViewModel : PageViewModel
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

		// ELEMENT pv_units
		// ELEMENT pv_lrv
		// ELEMENT pv_urv
		// ELEMENT pv_damping_value
		// ELEMENT transfer_function
		// ELEMENT pv_lsl
		// ELEMENT pv_usl
		// ELEMENT pv_minimum_span
		// ELEMENT probe_type
		// ELEMENT sensor_connection
		// ELEMENT two_wire_resistance
		ControlData.Add(new ComboBoxControlViewModel("pv_units"));
		// Every range, limit, span, damping and resistance value uses a Double text box, so the
		// field takes numeric text; the order of the Add calls is the order the controls are
		// listed in ControlData.
		ControlData.Add(new TextBoxControlViewModel("pv_lrv", TextBoxType.Double));
		ControlData.Add(new TextBoxControlViewModel("pv_urv", TextBoxType.Double));
		ControlData.Add(new TextBoxControlViewModel("pv_damping_value", TextBoxType.Double));
		ControlData.Add(new ComboBoxControlViewModel("transfer_function"));
		ControlData.Add(new TextBoxControlViewModel("pv_lsl", TextBoxType.Double));
		ControlData.Add(new TextBoxControlViewModel("pv_usl", TextBoxType.Double));
		ControlData.Add(new TextBoxControlViewModel("pv_minimum_span", TextBoxType.Double));
		ControlData.Add(new ComboBoxControlViewModel("probe_type"));
		ControlData.Add(new ComboBoxControlViewModel("sensor_connection"));
		ControlData.Add(new TextBoxControlViewModel("two_wire_resistance", TextBoxType.Double));
	}
	
	/// <summary>
	/// Each property looks up the control registered under the identical ID string in
	/// CreateControlData, so an ID edited in one place must be edited in the other.
	/// </summary>
	public ComboBoxControlViewModel pv_units { get { return this.GetControlById<ComboBoxControlViewModel>("pv_units"); } }
	public TextBoxControlViewModel pv_lrv { get { return this.GetControlById<TextBoxControlViewModel>("pv_lrv"); } }
	public TextBoxControlViewModel pv_urv { get { return this.GetControlById<TextBoxControlViewModel>("pv_urv"); } }
	public TextBoxControlViewModel pv_damping_value { get { return this.GetControlById<TextBoxControlViewModel>("pv_damping_value"); } }
	public ComboBoxControlViewModel transfer_function { get { return this.GetControlById<ComboBoxControlViewModel>("transfer_function"); } }
	public TextBoxControlViewModel pv_lsl { get { return this.GetControlById<TextBoxControlViewModel>("pv_lsl"); } }
	public TextBoxControlViewModel pv_usl { get { return this.GetControlById<TextBoxControlViewModel>("pv_usl"); } }
	public TextBoxControlViewModel pv_minimum_span { get { return this.GetControlById<TextBoxControlViewModel>("pv_minimum_span"); } }
	public ComboBoxControlViewModel probe_type { get { return this.GetControlById<ComboBoxControlViewModel>("probe_type"); } }
	public ComboBoxControlViewModel sensor_connection { get { return this.GetControlById<ComboBoxControlViewModel>("sensor_connection"); } }
	public TextBoxControlViewModel two_wire_resistance { get { return this.GetControlById<TextBoxControlViewModel>("two_wire_resistance"); } }
	
	
	
	protected override void HandleDtmSpecificEvent(FdtList<DtmEventMessage> eventMessages)
	{
		// The base class handles the batch first; afterwards each OfflineDataUpdateMessage found
		// causes a full reload from cache or device, one per message, so values changed on the
		// offline pages show up here too.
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
