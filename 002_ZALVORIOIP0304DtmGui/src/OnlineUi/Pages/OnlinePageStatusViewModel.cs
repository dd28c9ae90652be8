/*
 * Shows the device's status flags as check boxes and keeps them current while the page is visible.
 * On load it fills the boxes from cache or device and arms a one-shot timer; each tick reads the
 * refreshing controls straight from the device, and the response handler (or, when the read
 * throws, the tick itself) re-arms the timer one second later, so a new read does not start
 * before the previous one has answered. Unloading
 * clears the shared loaded flag, which the handler checks under a lock before re-arming, so
 * polling ends after the read in flight returns. Offline-data change events also trigger a reload
 * from cache or device.
 */
namespace ZALVORIO.IP0304.Dtm.Gui.OnlineUi.Pages
{
using MmSoftware.DtmManager.Gui.ViewModel;
using Fdt;
using Fdt.Dtm;
using MmSoftware.DtmManager.ParameterExposure;
using MmSoftware.DtmManager.DtmUiMessages;
using System.Threading;
using System.Collections.Generic;

public class OnlinePageStatusViewModel : PageViewModel
{
	#region Fields
	/// <summary>
	/// One-shot timer, re-armed after each read; it also serves as the lock object guarding
	/// _pageLoaded and every Change call, so the flag test and the re-arm cannot interleave with an
	/// unload.
	/// </summary>
	private readonly Timer _cyclicReadTimer;
	/// <summary>
	/// True between PageControlLoaded and PageControlUnloaded; the response handler re-arms the
	/// timer only while it is set.
	/// </summary>
	private bool _pageLoaded;
	#endregion

	public OnlinePageStatusViewModel()
	{
		// The one-argument Timer constructor creates the timer stopped, with infinite due time and
		// period, so nothing is read until the page is loaded.
		this._cyclicReadTimer = new Timer(this.CyclicTimerTick);
		this._pageLoaded = false;
	}

	/// <summary>Reads the fields with cyclic read attribute periodically.</summary>
	/// <param name="state">unused.</param>
	private void CyclicTimerTick(object state)
	{
		try
		{
			// Reads from the device, not the cache, and only for parameter controls whose
			// Refreshing flag is set; responses go to CyclicReadMessageHandler, which schedules
			// the next tick.
			this.RefreshControlData(DataSource.Device, CancellableUiRequest.Cyclic,
									m => m is ParameterControlViewModel && ((ParameterControlViewModel)m).Refreshing, this.CyclicReadMessageHandler);
		}
		catch
		{
			// A failed read gets no response, so the next tick is armed here.
			lock (this._cyclicReadTimer)
			{
				if (this._pageLoaded)
				{
					this._cyclicReadTimer.Change(1000, Timeout.Infinite);
				}
			}
		}
	}

	private void CyclicReadMessageHandler(IEnumerable<DtmResponseMessage> responseMessages)
	{
		// Applies the responses through the default handler, then arms exactly one further tick
		// 1000 ms later if the page is still loaded; Timeout.Infinite as the period keeps each arm
		// one-shot.
		this.DefaultMessageHandler(responseMessages);
		lock (this._cyclicReadTimer)
		{
			if (this._pageLoaded)
			{
				this._cyclicReadTimer.Change(1000, Timeout.Infinite);
			}
		}
	}

	protected override void CustomInitialize()
	{
		this.RefreshPageSummaryState();
	}

	/// <summary>OnPageLoaded method.</summary>
	public override void PageControlLoaded()
	{
		base.PageControlLoaded();

		// Read cached values when the page is loaded
		this.RefreshControlData(DataSource.CacheOrDevice);

		// Start cyclic access timer
		lock (this._cyclicReadTimer)
		{
			// The flag is set before arming, so the first cyclic read comes one second after load,
			// and its response sees the page as loaded and keeps the cycle going.
			this._pageLoaded = true;
			this._cyclicReadTimer.Change(1000, Timeout.Infinite);
		}
	}

	/// <summary>OnPageUnloaded method.</summary>
	public override void PageControlUnloaded()
	{
		base.PageControlUnloaded();

		// Stop cyclic access timer
		lock (this._cyclicReadTimer)
		{
			// Only the flag is cleared and the timer is left as it is, so a tick already armed
			// still fires once; its response handler then sees false and does not re-arm.
			this._pageLoaded = false;
		}
	}

	protected override void CreateControlData()
	{
		// This member is called by the base class when it is time to create the control 
		// content. The ControlData list is cleared before this member is called, the base 
		// class is responsible to clear the list content.

		// ELEMENT maintenance_required
		// ELEMENT device_variable_alert
		// ELEMENT critical_power_failure
		// ELEMENT status_0_simulation_active
		// ELEMENT status_0_memory_failure
		// ELEMENT status_0_memory_error
		// ELEMENT status_0_watchdog_reset
		// ELEMENT status_0_voltage_out_of_range
		// ELEMENT status_0_env_out_of_range
		// ELEMENT status_0_electronic_failure
		// ELEMENT status_snr_adc_failure
		// ELEMENT status_snr_not_ready
		// ELEMENT status_snr_k1_k2_open
		// ELEMENT status_snr_k1_k3_open
		// ELEMENT status_snr_k3_k4_open
		// ELEMENT status_snr_overrange
		// ELEMENT status_snr_button_trim
		ControlData.Add(new CheckBoxControlViewModel("maintenance_required"));
		// Every status flag is a check box; these IDs must match the ones in the properties below,
		// which fetch the controls by the same strings.
		ControlData.Add(new CheckBoxControlViewModel("device_variable_alert"));
		ControlData.Add(new CheckBoxControlViewModel("critical_power_failure"));
		ControlData.Add(new CheckBoxControlViewModel("status_0_simulation_active"));
		ControlData.Add(new CheckBoxControlViewModel("status_0_memory_failure"));
		ControlData.Add(new CheckBoxControlViewModel("status_0_memory_error"));
		ControlData.Add(new CheckBoxControlViewModel("status_0_watchdog_reset"));
		ControlData.Add(new CheckBoxControlViewModel("status_0_voltage_out_of_range"));
		ControlData.Add(new CheckBoxControlViewModel("status_0_env_out_of_range"));
		ControlData.Add(new CheckBoxControlViewModel("status_0_electronic_failure"));
		ControlData.Add(new CheckBoxControlViewModel("status_snr_adc_failure"));
		ControlData.Add(new CheckBoxControlViewModel("status_snr_not_ready"));
		ControlData.Add(new CheckBoxControlViewModel("status_snr_k1_k2_open"));
		ControlData.Add(new CheckBoxControlViewModel("status_snr_k1_k3_open"));
		ControlData.Add(new CheckBoxControlViewModel("status_snr_k3_k4_open"));
		ControlData.Add(new CheckBoxControlViewModel("status_snr_overrange"));
		ControlData.Add(new CheckBoxControlViewModel("status_snr_button_trim"));
	}

	public CheckBoxControlViewModel maintenance_required { get { return this.GetControlById<CheckBoxControlViewModel>("maintenance_required"); } }
	public CheckBoxControlViewModel device_variable_alert { get { return this.GetControlById<CheckBoxControlViewModel>("device_variable_alert"); } }
	public CheckBoxControlViewModel critical_power_failure { get { return this.GetControlById<CheckBoxControlViewModel>("critical_power_failure"); } }
	public CheckBoxControlViewModel status_0_simulation_active { get { return this.GetControlById<CheckBoxControlViewModel>("status_0_simulation_active"); } }
	public CheckBoxControlViewModel status_0_memory_failure { get { return this.GetControlById<CheckBoxControlViewModel>("status_0_memory_failure"); } }
	public CheckBoxControlViewModel status_0_memory_error { get { return this.GetControlById<CheckBoxControlViewModel>("status_0_memory_error"); } }
	public CheckBoxControlViewModel status_0_watchdog_reset { get { return this.GetControlById<CheckBoxControlViewModel>("status_0_watchdog_reset"); } }
	public CheckBoxControlViewModel status_0_voltage_out_of_range { get { return this.GetControlById<CheckBoxControlViewModel>("status_0_voltage_out_of_range"); } }
	public CheckBoxControlViewModel status_0_env_out_of_range { get { return this.GetControlById<CheckBoxControlViewModel>("status_0_env_out_of_range"); } }
	public CheckBoxControlViewModel status_0_electronic_failure { get { return this.GetControlById<CheckBoxControlViewModel>("status_0_electronic_failure"); } }
	public CheckBoxControlViewModel status_snr_adc_failure { get { return this.GetControlById<CheckBoxControlViewModel>("status_snr_adc_failure"); } }
	public CheckBoxControlViewModel status_snr_not_ready { get { return this.GetControlById<CheckBoxControlViewModel>("status_snr_not_ready"); } }
	public CheckBoxControlViewModel status_snr_k1_k2_open { get { return this.GetControlById<CheckBoxControlViewModel>("status_snr_k1_k2_open"); } }
	public CheckBoxControlViewModel status_snr_k1_k3_open { get { return this.GetControlById<CheckBoxControlViewModel>("status_snr_k1_k3_open"); } }
	public CheckBoxControlViewModel status_snr_k3_k4_open { get { return this.GetControlById<CheckBoxControlViewModel>("status_snr_k3_k4_open"); } }
	public CheckBoxControlViewModel status_snr_overrange { get { return this.GetControlById<CheckBoxControlViewModel>("status_snr_overrange"); } }
	public CheckBoxControlViewModel status_snr_button_trim { get { return this.GetControlById<CheckBoxControlViewModel>("status_snr_button_trim"); } }
	
		
	protected override void HandleDtmSpecificEvent(FdtList<DtmEventMessage> eventMessages)
	{
		// After the base handler, each OfflineDataUpdateMessage triggers a reload from cache or
		// device; this reload neither starts nor restarts the cyclic timer.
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
