/*
 * Defines the device's offline parameter set. SetupParameters registers each parameter with its
 * text key, default, unit text and limits, wires the reference rules that keep dependent
 * parameters in step, and finally applies the defaults. Each rule handler below receives the
 * changed parameter and writes one property of the target. probe_type drives pv_units and the
 * sensor limits pv_lsl and pv_usl. pv_units drives the captions of pv_lrv and pv_urv. The sensor
 * limits drive both the bounds and the values of pv_lrv and pv_urv. Probe codes are read by
 * casting them to OnlineDataset.enumSensorTypes, so that enum's values must match the entry codes
 * declared here.
 */
namespace ZALVORIO.IP0304.Dtm
{
	using System;
	using System.Collections.Generic;
	using MmSoftware.DtmManager.Parameter;
	using MmSoftware.DtmManager.Parameter.Types.StandardParameters.FixedCharacterStrings;
	using MmSoftware.DtmManager.Parameter.Types.StandardParameters.Unsigneds;
	using MmSoftware.DtmManager.Parameter.Types.StandardParameters.Booleans;
	using MmSoftware.DtmManager.Parameter.Types.StandardParameters.Floats;
	using MmSoftware.DtmManager.Parameter.Objects;
	using MmSoftware.DtmManager.Parameter.Rules;
	using MmSoftware.DtmManager.Parameter.Types;
	using MmSoftware.DtmManager.Globalization;
	using MmSoftware.DtmManager.StandardParameters;

	/// <summary>
	/// offlinedataset class inherits the offlineparamtermodel class and allows
	/// the dtm to support parameter management.
	/// For further details read the Online- and Offline Parameter section.
	/// </summary>
	class OfflineDataset : OfflineParameterModel
	{
	    /// <summary>
	    /// Property ids are cast once from ParameterPropertyIds to the ushort form that the rule
	    /// registrations and the SetProperty calls take.
	    /// </summary>
	    private const ushort CaptionPropertyId = (ushort)ParameterPropertyIds.CaptionId;
	    private const ushort ValuePropertyId = (ushort)ParameterPropertyIds.ValueId;
	    private const ushort MaximumValuePropertyId = (ushort)ParameterPropertyIds.MaximumValueId;
	    private const ushort MinimumValuePropertyId = (ushort)ParameterPropertyIds.MinimumValueId;

	    private readonly DeviceModel _deviceModel;
	    public OfflineDataset(DeviceModel deviceModel)
	    {
	        this._deviceModel = deviceModel;
	    }

	    /// <summary>
	    /// Setup the parameters and the default values for the offline dataset.
	    /// </summary>
	    public void SetupParameters()
	    {
	        // Lengths are capped through MaximumLength on the returned parameter: 16 for
	        // descriptor, whose default is padded with spaces to exactly 16 characters, and 32 for
	        // long_tag and message, whose default fills all 32.
	        this.AddStringParameter("tag", T("tag"), "*ZALVORIO*", C(""), true).MaximumLength = 8;
	        this.AddStringParameter("long_tag", T("long_tag"), "ZALVORIO/IP 0304/M1-H", C(""), true).MaximumLength = 32;
	        this.AddStringParameter("descriptor", T("descriptor"), "IP 0304/M1-H    ", C(""), true).MaximumLength = 16;
	        this.AddDateTimeParameter("date", T("date"), new DateTime(2016, 8, 31, 0, 0, 0), C(""), true);
	        this.AddStringParameter("message", T("message"), "DESIGNED TO CONTROL THE SYSTEMS!", C(""), true).MaximumLength = 32;
	        // The final assembly number starts at 0 and is bounded to the range 0 to 20.
	        UIntOfflineParameter final_assembly_numberData = this.AddUIntParameter("final_assembly_number", T("final_assembly_number"), 0, C(""), true);
	        final_assembly_numberData.MaximumValue = 20;
	        final_assembly_numberData.MinimumValue = 0;
	        // The default range of -200 to 600 equals the limits the sensor rules give the default
	        // probe (code 12, keyed RTD_PT_100_385), so the initial range lies within the sensor
	        // span.
	        this.AddFloatParameter("pv_lrv", T("pv_lrv"), -200, C(""), true);
	        this.AddFloatParameter("pv_urv", T("pv_urv"), 600, C(""), true);
	        this.AddFloatParameter("pv_damping_value", T("pv_damping_value"), 3, T("sec"), true);
	        // The list includes negative codes as well as positive ones, and its first entry (code
	        // 12) is the default. The rule handlers turn these codes into
	        // OnlineDataset.enumSensorTypes values by casting.
	        List<EnumerationEntry> entriesprobe_type = new List<EnumerationEntry>()
	        {
	            new EnumerationEntry(12, T("ptp_RTD_PT_100_385")),
	            new EnumerationEntry(11, T("ptp_RTD_PT_50_385")),
	            new EnumerationEntry(32, T("ptp_RTD_PT_100_392")),
	            new EnumerationEntry(31, T("ptp_RTD_PT_50_392")),
	            new EnumerationEntry(105, T("ptp_RTD_CU_100_428")),
	            new EnumerationEntry(104, T("ptp_RTD_CU_50_428")),
	            new EnumerationEntry(92, T("ptp_RTD_CU_100_426")),
	            new EnumerationEntry(91, T("ptp_RTD_CU_50_426")),
	            new EnumerationEntry(-119, T("ptp_TC_TYPE_K")),
	            new EnumerationEntry(-120, T("ptp_TC_TYPE_J")),
	            new EnumerationEntry(-114, T("ptp_TC_TYPE_L")),
	            new EnumerationEntry(-116, T("ptp_TC_TYPE_S")),
	            new EnumerationEntry(-125, T("ptp_TC_TYPE_B")),
	            new EnumerationEntry(-118, T("ptp_TC_TYPE_N")),
	            new EnumerationEntry(-127, T("ptp_MULTIVOLTS")),
	            new EnumerationEntry(1, T("ptp_ohms"))
	        };
	        this.AddEnumParameter("probe_type", T("probe_type"), entriesprobe_type, entriesprobe_type[0], C(""), true);
	        // The first entry, the 2-wire connection, is the default.
	        List<EnumerationEntry> entriessensor_connection = new List<EnumerationEntry>()
	        {
	            new EnumerationEntry(2, T("sensor_connection_2w")),
	            new EnumerationEntry(3, T("sensor_connection_3w"))
	        };
	        this.AddEnumParameter("sensor_connection", T("sensor_connection"), entriessensor_connection, entriessensor_connection[0], C(""), true);
	        this.AddFloatParameter("two_wire_resistance", T("two_wire_resistance"), 0, T("ohm"), true);
	        List<EnumerationEntry> entriesiout_type = new List<EnumerationEntry>()
	        {
	            new EnumerationEntry(1, T("iout_type_4_20")),
	            new EnumerationEntry(3, T("iout_type_20_4"))
	        };
	        this.AddEnumParameter("iout_type", T("iout_type"), entriesiout_type, entriesiout_type[0], C(""), true);
	        // The default is entries[1], the entry keyed loop_alarm_code_lo, rather than the first
	        // entry.
	        List<EnumerationEntry> entriesloop_alarm_code = new List<EnumerationEntry>()
	        {
	            new EnumerationEntry(0, T("loop_alarm_code_hi")),
	            new EnumerationEntry(1, T("loop_alarm_code_lo")),
	            new EnumerationEntry(-16, T("loop_alarm_code_off"))
	        };
	        this.AddEnumParameter("loop_alarm_code", T("loop_alarm_code"), entriesloop_alarm_code, entriesloop_alarm_code[1], C(""), true);
	        // The low alarm current starts at its minimum of 3.7 mA and may rise only to 3.8. The
	        // high alarm starts at 22.5 within 20 to 23.
	        FloatOfflineParameter iout_alarm_low_valueData = this.AddFloatParameter("iout_alarm_low_value", T("iout_alarm_low_value"), 3.7f, T("milli_amperes"), true);
	        iout_alarm_low_valueData.MinimumValue = 3.7f;
	        iout_alarm_low_valueData.MaximumValue = 3.8f;
	        FloatOfflineParameter iout_alarm_high_valueData = this.AddFloatParameter("iout_alarm_high_value", T("iout_alarm_high_value"), 22.5f, T("milli_amperes"), true);
	        iout_alarm_high_valueData.MinimumValue = 20;
	        iout_alarm_high_valueData.MaximumValue = 23;
	        // Code 0, captioned "-", is also the value the unit rule writes for a probe code it
	        // has no case for. The default is entries[1], degrees Celsius.
	        List<EnumerationEntry> entriespv_units = new List<EnumerationEntry>()
	        {
	            new EnumerationEntry(0, C("-")),
	            new EnumerationEntry((int)UnitCode.DegreesCelsius, C("°C")),
	            new EnumerationEntry((int)UnitCode.Millivolt, T("milli_volts")),
	            new EnumerationEntry((int)UnitCode.Ohm, T("ohm"))
	        };
	        this.AddEnumParameter("pv_units", T("pv_units"), entriespv_units, entriespv_units[1], C(""), true);
	        // Both sensor limits start at 0 and are then filled by the probe_type rules registered
	        // below.
	        this.AddFloatParameter("pv_lsl", T("pv_lsl"), 0, C(""), false);
	        this.AddFloatParameter("pv_usl", T("pv_usl"), 0, C(""), false);
	        // Each registration names the source parameter and property, the target parameter and
	        // property, and the handler. The handler performs the write itself through SetProperty
	        // on the target.
	        this.AddReferenceRule("probe_type", ValuePropertyId, "pv_units", ValuePropertyId, this.ReferenceRuleSensorTypeUnits, "");
	        this.AddReferenceRule("pv_units", ValuePropertyId, "pv_lrv", CaptionPropertyId, this.ReferenceRuleMainVariableUnits, "");
	        this.AddReferenceRule("pv_units", ValuePropertyId, "pv_urv", CaptionPropertyId, this.ReferenceRuleMainVariableUnits, "");
	        this.AddReferenceRule("probe_type", ValuePropertyId, "pv_units", ValuePropertyId, this.ReferenceRuleSensorTypeUnits, "");
	        this.AddReferenceRule("probe_type", ValuePropertyId, "pv_lsl", ValuePropertyId, this.ReferenceRuleSensorTypeMinSensor, "");
	        this.AddReferenceRule("probe_type", ValuePropertyId, "pv_usl", ValuePropertyId, this.ReferenceRuleSensorTypeMaxSensor, "");
	        // pv_lrv and pv_urv share the same bounds: pv_lsl sets the minimum of both and pv_usl
	        // the maximum of both.
	        this.AddReferenceRule("pv_lsl", ValuePropertyId, "pv_lrv", MinimumValuePropertyId, this.ReferenceRuleSensorLoChanged, "");
	        this.AddReferenceRule("pv_lsl", ValuePropertyId, "pv_urv", MinimumValuePropertyId, this.ReferenceRuleSensorLoChanged, "");
	        this.AddReferenceRule("pv_usl", ValuePropertyId, "pv_lrv", MaximumValuePropertyId, this.ReferenceRuleSensorHiChanged, "");
	        this.AddReferenceRule("pv_usl", ValuePropertyId, "pv_urv", MaximumValuePropertyId, this.ReferenceRuleSensorHiChanged, "");
	        // These rules also overwrite the range values whenever a limit changes. Example:
	        // selecting TC_TYPE_K sets pv_lsl to -50 and pv_usl to 1300, so pv_lrv becomes -50 and
	        // pv_urv becomes 1300, both bounded to -50 to 1300, and pv_units becomes degrees
	        // Celsius.
	        this.AddReferenceRule("pv_lsl", ValuePropertyId, "pv_lrv", ValuePropertyId, this.ReferenceRuleSetFloatValue, "");
	        this.AddReferenceRule("pv_usl", ValuePropertyId, "pv_urv", ValuePropertyId, this.ReferenceRuleSetFloatValue, "");
	        this.DefaultParameterGroup.Label = C("Offline Parameter");
	        this.ApplyDefaultValues();
	    }

        #region rules

        /// <summary>
        /// Maps the selected probe code to a unit code in pv_units: millivolt for MULTIVOLTS, ohm
        /// for ohms, and degrees Celsius for every thermocouple and RTD case. A code with no
        /// matching case leaves 0, which is the "-" entry. If the changed parameter is not an
        /// EnumerationOfflineParameter, nothing is written.
        /// </summary>
        private void ReferenceRuleSensorTypeUnits(PropertyChangedInfo propertyChangedInfo, IEnumerable<IParameter> referencingParameters, IParameter targetParameter, ushort targetPropertyId, object state)
        {
			EnumerationOfflineParameter parameter = propertyChangedInfo.Parameter as EnumerationOfflineParameter;
			if (parameter != null)
			{
				int newUnits = 0;
				switch ((OnlineDataset.enumSensorTypes)parameter.Value)
				{
					case OnlineDataset.enumSensorTypes.MULTIVOLTS:
						newUnits = (int)UnitCode.Millivolt;
						break;
					case OnlineDataset.enumSensorTypes.ohms:
						newUnits = (int)UnitCode.Ohm;
						break;
					case OnlineDataset.enumSensorTypes.TC_TYPE_B:
					case OnlineDataset.enumSensorTypes.TC_TYPE_J:
					case OnlineDataset.enumSensorTypes.TC_TYPE_K:
					case OnlineDataset.enumSensorTypes.TC_TYPE_N:
					case OnlineDataset.enumSensorTypes.TC_TYPE_S:
					case OnlineDataset.enumSensorTypes.TC_TYPE_L:
					case OnlineDataset.enumSensorTypes.RTD_PT_50_385:
					case OnlineDataset.enumSensorTypes.RTD_PT_100_385:
					case OnlineDataset.enumSensorTypes.RTD_PT_50_392:
					case OnlineDataset.enumSensorTypes.RTD_PT_100_392:
					case OnlineDataset.enumSensorTypes.RTD_CU_50_426:
					case OnlineDataset.enumSensorTypes.RTD_CU_100_426:
					case OnlineDataset.enumSensorTypes.RTD_CU_50_428:
					case OnlineDataset.enumSensorTypes.RTD_CU_100_428:
						newUnits = (int)UnitCode.DegreesCelsius;
						break;
				}
				targetParameter.SetProperty(ValuePropertyId, newUnits);
			}
        }


        /// <summary>
        /// Copies the caption of the selected unit entry (for example "°C") into the caption of
        /// pv_lrv or pv_urv, so the range fields display the current unit.
        /// </summary>
        private void ReferenceRuleMainVariableUnits(PropertyChangedInfo propertyChangedInfo, IEnumerable<IParameter> referencingParameters, IParameter targetParameter, ushort targetPropertyId, object state)
        {
			EnumerationOfflineParameter offlineParameter = propertyChangedInfo.Parameter as EnumerationOfflineParameter;
				if (offlineParameter != null)
				{
					targetParameter.SetProperty(CaptionPropertyId, offlineParameter.SelectedEntry.Caption);
				}
        }


        /// <summary>
        /// Lower sensor limit by probe: -200 for the platinum RTDs, -50 for the copper RTDs and the
        /// J, K, N and L thermocouples, 100 for S, 300 for B, and 0 for millivolts, ohms or any
        /// unmatched code.
        /// </summary>
        private void ReferenceRuleSensorTypeMinSensor(PropertyChangedInfo propertyChangedInfo, IEnumerable<IParameter> referencingParameters, IParameter targetParameter, ushort targetPropertyId, object state)
        {
			EnumerationOfflineParameter parameter = propertyChangedInfo.Parameter as EnumerationOfflineParameter;
			if (parameter != null)
			{
				float newLSL = 0f;
				switch ((OnlineDataset.enumSensorTypes)parameter.Value)
				{
					case OnlineDataset.enumSensorTypes.RTD_PT_50_385:
					case OnlineDataset.enumSensorTypes.RTD_PT_100_385:
					case OnlineDataset.enumSensorTypes.RTD_PT_50_392:
					case OnlineDataset.enumSensorTypes.RTD_PT_100_392:
						newLSL = -200f;
						break;
					case OnlineDataset.enumSensorTypes.RTD_CU_50_426:
					case OnlineDataset.enumSensorTypes.RTD_CU_100_426:
					case OnlineDataset.enumSensorTypes.RTD_CU_50_428:
					case OnlineDataset.enumSensorTypes.RTD_CU_100_428:
					case OnlineDataset.enumSensorTypes.TC_TYPE_J:
					case OnlineDataset.enumSensorTypes.TC_TYPE_K:
					case OnlineDataset.enumSensorTypes.TC_TYPE_N:
					case OnlineDataset.enumSensorTypes.TC_TYPE_L:
						newLSL = -50f;
						break;
					case OnlineDataset.enumSensorTypes.TC_TYPE_S:
						newLSL = 100f;
						break;
					case OnlineDataset.enumSensorTypes.TC_TYPE_B:
						newLSL = 300f;
						break;
					case OnlineDataset.enumSensorTypes.MULTIVOLTS:
					case OnlineDataset.enumSensorTypes.ohms:
						newLSL = 0f;
						break;
				}
				targetParameter.SetProperty(ValuePropertyId, newLSL);
			}
        }


        /// <summary>
        /// Upper sensor limit by probe: 600 for the platinum RTDs and type L, 200 for the copper
        /// RTDs, 1300 for K and N, 1100 for J, 1700 for S, 1800 for B, 100 for millivolts and 320
        /// for ohms. Unmatched codes get 0. Example: type S spans 100 to 1700 together with its
        /// lower limit.
        /// </summary>
        private void ReferenceRuleSensorTypeMaxSensor(PropertyChangedInfo propertyChangedInfo, IEnumerable<IParameter> referencingParameters, IParameter targetParameter, ushort targetPropertyId, object state)
        {
			EnumerationOfflineParameter parameter = propertyChangedInfo.Parameter as EnumerationOfflineParameter;
			if (parameter != null)
			{
				float newUSL = 0f;
				switch ((OnlineDataset.enumSensorTypes)parameter.Value)
				{
					case OnlineDataset.enumSensorTypes.RTD_PT_50_385:
					case OnlineDataset.enumSensorTypes.RTD_PT_100_385:
					case OnlineDataset.enumSensorTypes.RTD_PT_50_392:
					case OnlineDataset.enumSensorTypes.RTD_PT_100_392:
					case OnlineDataset.enumSensorTypes.TC_TYPE_L:
						newUSL = 600f;
						break;
					case OnlineDataset.enumSensorTypes.RTD_CU_50_426:
					case OnlineDataset.enumSensorTypes.RTD_CU_100_426:
					case OnlineDataset.enumSensorTypes.RTD_CU_50_428:
					case OnlineDataset.enumSensorTypes.RTD_CU_100_428:
						newUSL = 200f;
						break;
					case OnlineDataset.enumSensorTypes.TC_TYPE_K:
					case OnlineDataset.enumSensorTypes.TC_TYPE_N:
						newUSL = 1300f;
						break;
					case OnlineDataset.enumSensorTypes.TC_TYPE_J:
						newUSL = 1100f;
						break;
					case OnlineDataset.enumSensorTypes.TC_TYPE_S:
						newUSL = 1700f;
						break;
					case OnlineDataset.enumSensorTypes.TC_TYPE_B:
						newUSL = 1800f;
						break;
					case OnlineDataset.enumSensorTypes.MULTIVOLTS:
						newUSL = 100f;
						break;
					case OnlineDataset.enumSensorTypes.ohms:
						newUSL = 320f;
						break;
				}
				targetParameter.SetProperty(ValuePropertyId, newUSL);
			}
        }
        
        
        /// <summary>
        /// Writes the new pv_usl value as the target's upper bound. It always uses
        /// MaximumValuePropertyId, which matches the property these rules are registered with.
        /// </summary>
        private void ReferenceRuleSensorHiChanged(PropertyChangedInfo propertyChangedInfo, IEnumerable<IParameter> referencingParameters, IParameter targetParameter, ushort targetPropertyId, object state)
        {
			FloatOfflineParameter parameter = propertyChangedInfo.Parameter as FloatOfflineParameter;
				if (parameter != null)
				{
					targetParameter.SetProperty(MaximumValuePropertyId, parameter.Value);
				}
		}


        /// <summary>
        /// Counterpart for pv_lsl: writes the new value as the target's lower bound.
        /// </summary>
        private void ReferenceRuleSensorLoChanged(PropertyChangedInfo propertyChangedInfo, IEnumerable<IParameter> referencingParameters, IParameter targetParameter, ushort targetPropertyId, object state)
        {
			FloatOfflineParameter parameter = propertyChangedInfo.Parameter as FloatOfflineParameter;
				if (parameter != null)
				{
					targetParameter.SetProperty(MinimumValuePropertyId, parameter.Value);
				}
		}


        /// <summary>
        /// Copies the float value itself, so the range endpoint snaps to the sensor limit each time
        /// that limit changes. A source that is not a FloatOfflineParameter is ignored.
        /// </summary>
        private void ReferenceRuleSetFloatValue(PropertyChangedInfo propertyChangedInfo, IEnumerable<IParameter> referencingParameters, IParameter targetParameter, ushort targetPropertyId, object state)
        {
			FloatOfflineParameter parameter = propertyChangedInfo.Parameter as FloatOfflineParameter;
				if (parameter != null)
				{
					targetParameter.SetProperty(ValuePropertyId, parameter.Value);
				}
		}

	#endregion

	}
}
