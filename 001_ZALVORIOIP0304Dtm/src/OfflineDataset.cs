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

	/// <summary>
	/// offlinedataset class inherits the offlineparamtermodel class and allows
	/// the dtm to support parameter management.
	/// For further details read the Online- and Offline Parameter section.
	/// </summary>
	class OfflineDataset : OfflineParameterModel
	{
	    private const ushort LabelPropertyId = 3;
	    private const ushort ValuePropertyId = 17;
	    private const ushort MaximumValuePropertyId = 18;
	    private const ushort MinimumValuePropertyId = 19;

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
	        this.AddStringParameter("tag", T("tag"), "*ZALVORIO*", C(""), true).MaximumLength = 8;
	        this.AddStringParameter("long_tag", T("long_tag"), "ZALVORIO/IP 0304/M1-H", C(""), true).MaximumLength = 32;
	        this.AddStringParameter("descriptor", T("descriptor"), "IP 0304/M1-H    ", C(""), true).MaximumLength = 16;
	        this.AddDateTimeParameter("date", T("date"), new System.DateTime(2016, 8, 31, 0, 0, 0), C(""), true);
	        this.AddStringParameter("message", T("message"), "DESIGNED TO CONTROL THE SYSTEMS!", C(""), true).MaximumLength = 32;
	        UIntOfflineParameter final_assembly_numberData = this.AddUIntParameter("final_assembly_number", T("final_assembly_number"), 0, C(""), true);
	        final_assembly_numberData.MaximumValue = 20;
	        final_assembly_numberData.MinimumValue = 0;
	        this.AddFloatParameter("pv_lrv", T("pv_lrv"), -200, C(""), true);
	        this.AddFloatParameter("pv_urv", T("pv_urv"), 600, C(""), true);
	        this.AddFloatParameter("pv_damping_value", T("pv_damping_value"), 3, T("sec"), true);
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
	        List<EnumerationEntry> entriesloop_alarm_code = new List<EnumerationEntry>()
	        {
	            new EnumerationEntry(0, T("loop_alarm_code_hi")),
	            new EnumerationEntry(1, T("loop_alarm_code_lo")),
	            new EnumerationEntry(-16, T("loop_alarm_code_off"))
	        };
	        this.AddEnumParameter("loop_alarm_code", T("loop_alarm_code"), entriesloop_alarm_code, entriesloop_alarm_code[1], C(""), true);
	        FloatOfflineParameter iout_alarm_low_valueData = this.AddFloatParameter("iout_alarm_low_value", T("iout_alarm_low_value"), 3.7f, T("milli_amperes"), true);
	        iout_alarm_low_valueData.MinimumValue = 3.7f;
	        iout_alarm_low_valueData.MaximumValue = 3.8f;
	        FloatOfflineParameter iout_alarm_high_valueData = this.AddFloatParameter("iout_alarm_high_value", T("iout_alarm_high_value"), 22.5f, T("milli_amperes"), true);
	        iout_alarm_high_valueData.MinimumValue = 20;
	        iout_alarm_high_valueData.MaximumValue = 23;
	        List<EnumerationEntry> entriespv_units = new List<EnumerationEntry>()
	        {
	            new EnumerationEntry(0, C("-")),
	            new EnumerationEntry(32, C("°C")),
	            new EnumerationEntry(36, T("milli_volts")),
	            new EnumerationEntry(37, T("ohm"))
	        };
	        this.AddEnumParameter("pv_units", T("pv_units"), entriespv_units, entriespv_units[1], C(""), true);
	        this.AddFloatParameter("pv_lsl", T("pv_lsl"), 0, C(""), false);
	        this.AddFloatParameter("pv_usl", T("pv_usl"), 0, C(""), false);
	        this.AddReferenceRule("probe_type", ValuePropertyId, "pv_units", ValuePropertyId, this.ReferenceRuleSensorTypeUnits, "");
	        this.AddReferenceRule("pv_units", ValuePropertyId, "pv_lrv", LabelPropertyId, this.ReferenceRuleMainVaribleUnits, "");
	        this.AddReferenceRule("pv_units", ValuePropertyId, "pv_urv", LabelPropertyId, this.ReferenceRuleMainVaribleUnits, "");
	        this.AddReferenceRule("probe_type", ValuePropertyId, "pv_units", ValuePropertyId, this.ReferenceRuleSensorTypeUnits, "");
	        this.AddReferenceRule("probe_type", ValuePropertyId, "pv_lsl", ValuePropertyId, this.ReferenceRuleSensorTypeMinSensor, "");
	        this.AddReferenceRule("probe_type", ValuePropertyId, "pv_usl", ValuePropertyId, this.ReferenceRuleSensorTypeMaxSensor, "");
	        this.AddReferenceRule("pv_lsl", ValuePropertyId, "pv_lrv", MinimumValuePropertyId, this.ReferenceRuleSensorLoChanged, "");
	        this.AddReferenceRule("pv_lsl", ValuePropertyId, "pv_urv", MinimumValuePropertyId, this.ReferenceRuleSensorLoChanged, "");
	        this.AddReferenceRule("pv_usl", ValuePropertyId, "pv_lrv", MaximumValuePropertyId, this.ReferenceRuleSensorHiChanged, "");
	        this.AddReferenceRule("pv_usl", ValuePropertyId, "pv_urv", MaximumValuePropertyId, this.ReferenceRuleSensorHiChanged, "");
	        this.AddReferenceRule("pv_lsl", ValuePropertyId, "pv_lrv", ValuePropertyId, this.ReferenceRuleSetFloatValue, "");
	        this.AddReferenceRule("pv_usl", ValuePropertyId, "pv_urv", ValuePropertyId, this.ReferenceRuleSetFloatValue, "");
	        this.DefaultParameterGroup.Label = C("Offline Parameter");
	        this.ApplyDefaultValues();
	    }

        #region rules

        private void ReferenceRuleSensorTypeUnits(PropertyChangedInfo propertyChangedInfo, System.Collections.Generic.IEnumerable<IParameter> referencingParameters, IParameter targetParameter, ushort targetPropertyId, object state)
        {
			EnumerationOfflineParameter parameter = propertyChangedInfo.Parameter as EnumerationOfflineParameter;
			if (parameter != null)
			{
				int value1 = 0;
				switch (parameter.Value)
				{
					case -127:
						value1 = 36;
						break;
					case 1:
						value1 = 37;
						break;
					case -125:
					case -120:
					case -119:
					case -118:
					case -116:
					case -114:
					case 11:
					case 12:
					case 31:
					case 32:
					case 91:
					case 92:
					case 104:
					case 105:
						value1 = 32;
						break;
				}
				targetParameter.SetProperty(ValuePropertyId, value1);
			}
        }


        private void ReferenceRuleMainVaribleUnits(PropertyChangedInfo propertyChangedInfo, System.Collections.Generic.IEnumerable<IParameter> referencingParameters, IParameter targetParameter, ushort targetPropertyId, object state)
        {
			EnumerationOfflineParameter offlineParameter = propertyChangedInfo.Parameter as EnumerationOfflineParameter;
				if (offlineParameter != null)
				{
					targetParameter.SetProperty(LabelPropertyId, offlineParameter.SelectedEntry.Caption);
				}
				return;
        }


        private void ReferenceRuleSensorTypeMinSensor(PropertyChangedInfo propertyChangedInfo, System.Collections.Generic.IEnumerable<IParameter> referencingParameters, IParameter targetParameter, ushort targetPropertyId, object state)
        {
			EnumerationOfflineParameter parameter = propertyChangedInfo.Parameter as EnumerationOfflineParameter;
			if (parameter != null)
			{
				float value1 = 0f;
				switch (parameter.Value)
				{
					case 11:
					case 12:
					case 31:
					case 32:
						value1 = -200f;
						break;
					case 91:
					case 92:
					case 104:
					case 105:
					case -120:
					case -119:
					case -118:
					case -114:
						value1 = -50f;
						break;
					case -116:
						value1 = 100f;
						break;
					case -125:
						value1 = 300f;
						break;
					case -127:
					case 1:
						value1 = 0f;
						break;
				}
				targetParameter.SetProperty(ValuePropertyId, value1);
			}
        }


        private void ReferenceRuleSensorTypeMaxSensor(PropertyChangedInfo propertyChangedInfo, System.Collections.Generic.IEnumerable<IParameter> referencingParameters, IParameter targetParameter, ushort targetPropertyId, object state)
        {
			EnumerationOfflineParameter parameter = propertyChangedInfo.Parameter as EnumerationOfflineParameter;
			if (parameter != null)
			{
				float value1 = 0f;
				switch (parameter.Value)
				{
					case 11:
					case 12:
					case 31:
					case 32:
					case -114:
						value1 = 600f;
						break;
					case 91:
					case 92:
					case 104:
					case 105:
						value1 = 200f;
						break;
					case -119:
					case -118:
						value1 = 1300f;
						break;
					case -120:
						value1 = 1100f;
						break;
					case -116:
						value1 = 1700f;
						break;
					case -125:
						value1 = 1800f;
						break;
					case -127:
						value1 = 100f;
						break;
					case 1:
						value1 = 320f;
						break;
				}
				targetParameter.SetProperty(ValuePropertyId, value1);
			}
        }
        
        
        private void ReferenceRuleSensorHiChanged(PropertyChangedInfo propertyChangedInfo, System.Collections.Generic.IEnumerable<IParameter> referencingParameters, IParameter targetParameter, ushort targetPropertyId, object state)
        {
			FloatOfflineParameter parameter = propertyChangedInfo.Parameter as FloatOfflineParameter;
				if (parameter != null)
				{
					targetParameter.SetProperty(MaximumValuePropertyId, parameter.Value);
				}
		}


        private void ReferenceRuleSensorLoChanged(PropertyChangedInfo propertyChangedInfo, System.Collections.Generic.IEnumerable<IParameter> referencingParameters, IParameter targetParameter, ushort targetPropertyId, object state)
        {
			FloatOfflineParameter parameter = propertyChangedInfo.Parameter as FloatOfflineParameter;
				if (parameter != null)
				{
					targetParameter.SetProperty(MinimumValuePropertyId, parameter.Value);
				}
		}


        private void ReferenceRuleSetFloatValue(PropertyChangedInfo propertyChangedInfo, System.Collections.Generic.IEnumerable<IParameter> referencingParameters, IParameter targetParameter, ushort targetPropertyId, object state)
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
