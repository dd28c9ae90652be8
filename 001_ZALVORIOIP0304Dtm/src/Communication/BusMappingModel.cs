/*
 * Builds the set of HART commands used to read and write a device, and passes that set to the job
 * that carries out bus mapping. SetupBusMapping creates each command from a number and a read or
 * write type. It attaches constant request values and named parameter fields to the command's
 * request and response layouts, then appends the command to one list held by the instance.
 * CreateBusMappingJob passes that same list, with the inherited error response codes, to a new
 * job, so SetupBusMapping has to run first for the job to receive any commands. Several field
 * descriptors are shared between a read command and its matching write command.
 */
using MmSoftware.DtmManager.Communication.BusMapping;
using MmSoftware.DtmManager.Communication.Hart;
using System;
using System.Text;

namespace ZALVORIO.IP0304.Dtm.Communication
{
    /// <summary>
    /// Extends the base HART mapping model with a device-specific command set; its only state is
    /// the single command list below.
    /// </summary>
    internal class BusMappingModel : HartBusMappingModel
    {

        /// <summary>
        /// Describes the HART commands for the device usage.
        /// </summary>
        private HartCommandListMod<HartCommand> _hartCommandListMod = new HartCommandListMod<HartCommand>();


        /// <summary>
        /// Single point through which SetupBusMapping appends commands; it adds them in call order
        /// and does no checking of its own.
        /// </summary>
        private void AddHartCommand(HartCommand cmd)
        {
            _hartCommandListMod.Add(cmd);
        }



		/// <summary>
		/// Each block creates one command, fills its request and response layouts, and then adds
		/// it. The locals hccd, hpcd and cmd are reassigned between blocks; a command keeps the
		/// descriptor objects it was given, so reassigning a variable later does not change
		/// commands already added.
		/// </summary>
		public override void SetupBusMapping()
		{
			HartConstantCommandData<byte> hccd;
			HartParameterCommandData hpcd;
			HartCommand cmd;
			
			// HART 20: Command #33
			hccd = new HartConstantCommandData<byte>(0, 8, HartCommandDataFormat.UnsignedIntegerFormat, 245);
			// Request constants sit end to end: each one's first argument is the previous one's
			// first argument plus its width, 0+8=8 and 8+8=16.
			var hccd1 = new HartConstantCommandData<byte>(8, 8, HartCommandDataFormat.UnsignedIntegerFormat, 246);
			var hccd2 = new HartConstantCommandData<byte>(16, 8, HartCommandDataFormat.UnsignedIntegerFormat, 244);
			// loopCurrent starts at 16 with width 32 and ends at 48, but pv starts at 64, so 48 to
			// 64 is not mapped to any parameter; the same holds for 96 to 112 before
			// pv_percent_range.
			var hpcd1 = new HartParameterCommandData(16, 32, HartCommandDataFormat.FloatFormat, "loopCurrent");
			var hpcd2 = new HartParameterCommandData(64, 32, HartCommandDataFormat.FloatFormat, "pv");
			var hpcd3 = new HartParameterCommandData(112, 32, HartCommandDataFormat.FloatFormat, "pv_percent_range");
			cmd = new HartCommand(33, CommandType.Read);
			cmd.RequestData.Add(hccd);
			cmd.RequestData.Add(hccd1);
			cmd.RequestData.Add(hccd2);
			cmd.ResponseData.Add(hpcd1);
			cmd.ResponseData.Add(hpcd2);
			cmd.ResponseData.Add(hpcd3);
			AddHartCommand(cmd);
			
			// HART 20: Command #13
			hpcd = new HartParameterCommandData(0, 48, HartCommandDataFormat.PackedAsciiStringFormat, "tag");
			// descriptor starts where tag ends, 0+48=48, and date starts at 48+96=144, giving a
			// contiguous layout 168 wide.
			var hpcd3_1 = new HartParameterCommandData(48, 96, HartCommandDataFormat.PackedAsciiStringFormat, "descriptor");
			var hpcd3_2 = new HartParameterCommandData(144, 24, HartCommandDataFormat.DateFormat, "date");
			cmd = new HartCommand(13, CommandType.Read);
			cmd.ResponseData.Add(hpcd);
			cmd.ResponseData.Add(hpcd3_1);
			cmd.ResponseData.Add(hpcd3_2);
			AddHartCommand(cmd);
			
			// HART 20: Command #18
			cmd = new HartCommand(18, CommandType.Write);
			// The write command reuses the same descriptor objects as command 13 for its request
			// and its echoed response, so changing one of them here also changes the read layout.
			cmd.RequestData.Add(hpcd);
			cmd.RequestData.Add(hpcd3_1);
			cmd.RequestData.Add(hpcd3_2);
			cmd.ResponseData.Add(hpcd);
			cmd.ResponseData.Add(hpcd3_1);
			cmd.ResponseData.Add(hpcd3_2);
			AddHartCommand(cmd);
			
			// HART 20: Command #16
			var hpcd5 = new HartParameterCommandData(0, 24, HartCommandDataFormat.UnsignedIntegerFormat, "final_assembly_number");
			cmd = new HartCommand(16, CommandType.Read);
			cmd.ResponseData.Add(hpcd5);
			AddHartCommand(cmd);
			
			// HART 20: Command #19
			cmd = new HartCommand(19, CommandType.Write);
			// Read 16 and write 19 share hpcd5, following the same pattern as commands 13 and 18.
			cmd.RequestData.Add(hpcd5);
			cmd.ResponseData.Add(hpcd5);
			AddHartCommand(cmd);
			
			// HART 20: Command #12
			var hpcd6 = new HartParameterCommandData(0, 192, HartCommandDataFormat.PackedAsciiStringFormat, "message");
			cmd = new HartCommand(12, CommandType.Read);
			cmd.ResponseData.Add(hpcd6);
			AddHartCommand(cmd);
			
			// HART 20: Command #17
			cmd = new HartCommand(17, CommandType.Write);
			cmd.RequestData.Add(hpcd6);
			cmd.ResponseData.Add(hpcd6);
			AddHartCommand(cmd);
			
			// HART 20: Command #20
			var hpcd7 = new HartParameterCommandData(0, 256, HartCommandDataFormat.Latin1StringFormat, "long_tag");
			// long_tag uses the Latin1 string format, while tag and message use packed ASCII.
			cmd = new HartCommand(20, CommandType.Read);
			cmd.ResponseData.Add(hpcd7);
			AddHartCommand(cmd);
			
			// HART 20: Command #22
			cmd = new HartCommand(22, CommandType.Write);
			cmd.RequestData.Add(hpcd7);
			cmd.ResponseData.Add(hpcd7);
			AddHartCommand(cmd);
			
			// HART 20: Command #0
			var hpcd1_1 = new HartParameterCommandData(8, 16, HartCommandDataFormat.UnsignedIntegerFormat, "ExpandedDeviceType");
			var hpcd2_1 = new HartParameterCommandData(40, 8, HartCommandDataFormat.UnsignedIntegerFormat, "transmitter_revision");
			var hpcd3_4 = new HartParameterCommandData(48, 8, HartCommandDataFormat.UnsignedIntegerFormat, "software_revision");
			var hpcd4_1 = new HartParameterCommandData(56, 5, HartCommandDataFormat.UnsignedIntegerFormat, "hardware_revision");
			var hpcd5_1 = new HartParameterCommandData(72, 24, HartCommandDataFormat.UnsignedIntegerFormat, "device_identification");
			cmd = new HartCommand(0, CommandType.Read);
			// Entries are added in an order that does not follow their positions:
			// hardware_revision at 56 comes before software_revision at 48, because each
			// descriptor is built with its own position.
			cmd.ResponseData.Add(hpcd1_1);
			cmd.ResponseData.Add(hpcd2_1);
			cmd.ResponseData.Add(hpcd4_1);
			cmd.ResponseData.Add(hpcd3_4);
			cmd.ResponseData.Add(hpcd5_1);
			AddHartCommand(cmd);
			
			// HART 20: Command #48
			hpcd = new HartParameterCommandData(55, 1, HartCommandDataFormat.BitEnumeratedFormat, "maintenance_required");
			var hpcd1_2 = new HartParameterCommandData(54, 1, HartCommandDataFormat.BitEnumeratedFormat, "device_variable_alert");
			var hpcd2_2 = new HartParameterCommandData(53, 1, HartCommandDataFormat.BitEnumeratedFormat, "critical_power_failure");
			var hpcd3_5 = new HartParameterCommandData(71, 1, HartCommandDataFormat.BitEnumeratedFormat, "status_0_simulation_active");
			var hpcd4_2 = new HartParameterCommandData(70, 1, HartCommandDataFormat.BitEnumeratedFormat, "status_0_memory_failure");
			var hpcd5_2 = new HartParameterCommandData(69, 1, HartCommandDataFormat.BitEnumeratedFormat, "status_0_memory_error");
			var hpcd6_1 = new HartParameterCommandData(68, 1, HartCommandDataFormat.BitEnumeratedFormat, "status_0_watchdog_reset");
			var hpcd7_1 = new HartParameterCommandData(67, 1, HartCommandDataFormat.BitEnumeratedFormat, "status_0_voltage_out_of_range");
			var hpcd8 = new HartParameterCommandData(66, 1, HartCommandDataFormat.BitEnumeratedFormat, "status_0_env_out_of_range");
			var hpcd9 = new HartParameterCommandData(65, 1, HartCommandDataFormat.BitEnumeratedFormat, "status_0_electronic_failure");
			var hpcd10 = new HartParameterCommandData(14, 1, HartCommandDataFormat.BitEnumeratedFormat, "status_snr_adc_failure");
			var hpcd11 = new HartParameterCommandData(13, 1, HartCommandDataFormat.BitEnumeratedFormat, "status_snr_not_ready");
			var hpcd12 = new HartParameterCommandData(12, 1, HartCommandDataFormat.BitEnumeratedFormat, "status_snr_k1_k2_open");
			var hpcd13 = new HartParameterCommandData(11, 1, HartCommandDataFormat.BitEnumeratedFormat, "status_snr_k1_k3_open");
			var hpcd14 = new HartParameterCommandData(10, 1, HartCommandDataFormat.BitEnumeratedFormat, "status_snr_k3_k4_open");
			var hpcd15 = new HartParameterCommandData(9, 1, HartCommandDataFormat.BitEnumeratedFormat, "status_snr_overrange");
			var hpcd16 = new HartParameterCommandData(8, 1, HartCommandDataFormat.BitEnumeratedFormat, "status_snr_button_trim");
			cmd = new HartCommand(48, CommandType.Read);
			cmd.ResponseData.Add(hpcd);
			cmd.ResponseData.Add(hpcd1_2);
			cmd.ResponseData.Add(hpcd2_2);
			cmd.ResponseData.Add(hpcd3_5);
			cmd.ResponseData.Add(hpcd4_2);
			cmd.ResponseData.Add(hpcd5_2);
			cmd.ResponseData.Add(hpcd6_1);
			cmd.ResponseData.Add(hpcd7_1);
			cmd.ResponseData.Add(hpcd8);
			cmd.ResponseData.Add(hpcd9);
			cmd.ResponseData.Add(hpcd10);
			cmd.ResponseData.Add(hpcd11);
			cmd.ResponseData.Add(hpcd12);
			cmd.ResponseData.Add(hpcd13);
			cmd.ResponseData.Add(hpcd14);
			cmd.ResponseData.Add(hpcd15);
			cmd.ResponseData.Add(hpcd16);
			AddHartCommand(cmd);
			
			// HART 20: Command #15
			hpcd = new HartParameterCommandData(8, 8, HartCommandDataFormat.IntegerFormat, "transfer_function");
			// hpcd1_1 and hpcd2_1 were first used in command 0; reassigning them here leaves that
			// command's descriptors unchanged.
			hpcd1_1 = new HartParameterCommandData(16, 8, HartCommandDataFormat.IntegerFormat, "pv_units");
			hpcd2_1 = new HartParameterCommandData(24, 32, HartCommandDataFormat.FloatFormat, "pv_urv");
			var hpcd3_3 = new HartParameterCommandData(56, 32, HartCommandDataFormat.FloatFormat, "pv_lrv");
			var hpcd4 = new HartParameterCommandData(88, 32, HartCommandDataFormat.FloatFormat, "pv_damping_value");
			cmd = new HartCommand(15, CommandType.Read);
			cmd.ResponseData.Add(hpcd);
			cmd.ResponseData.Add(hpcd1_1);
			cmd.ResponseData.Add(hpcd2_1);
			cmd.ResponseData.Add(hpcd3_3);
			cmd.ResponseData.Add(hpcd4);
			AddHartCommand(cmd);
			
			// HART 20: Command #34
			var hpcd1_3 = new HartParameterCommandData(0, 32, HartCommandDataFormat.FloatFormat, "pv_damping_value");
			cmd = new HartCommand(34, CommandType.Write);
			cmd.RequestData.Add(hpcd1_3);
			cmd.ResponseData.Add(hpcd1_3);
			AddHartCommand(cmd);
			
			// HART 20: Command #35
			var hpcd5_3 = new HartParameterCommandData(0, 8, HartCommandDataFormat.IntegerFormat, "pv_units");
			var hpcd6_2 = new HartParameterCommandData(8, 32, HartCommandDataFormat.FloatFormat, "pv_urv");
			var hpcd7_2 = new HartParameterCommandData(40, 32, HartCommandDataFormat.FloatFormat, "pv_lrv");
			cmd = new HartCommand(35, CommandType.Write);
			cmd.RequestData.Add(hpcd5_3);
			cmd.RequestData.Add(hpcd6_2);
			cmd.RequestData.Add(hpcd7_2);
			cmd.ResponseData.Add(hpcd5_3);
			cmd.ResponseData.Add(hpcd6_2);
			cmd.ResponseData.Add(hpcd7_2);
			AddHartCommand(cmd);
			
			// HART 20: Command #14
			var hpcd3_6 = new HartParameterCommandData(32, 32, HartCommandDataFormat.FloatFormat, "pv_usl");
			var hpcd4_3 = new HartParameterCommandData(64, 32, HartCommandDataFormat.FloatFormat, "pv_lsl");
			var hpcd5_4 = new HartParameterCommandData(96, 32, HartCommandDataFormat.FloatFormat, "pv_minimum_span");
			cmd = new HartCommand(14, CommandType.Read);
			cmd.ResponseData.Add(hpcd3_6);
			cmd.ResponseData.Add(hpcd4_3);
			cmd.ResponseData.Add(hpcd5_4);
			AddHartCommand(cmd);
			
			// HART 20: Command #128
			hpcd = new HartParameterCommandData(0, 8, HartCommandDataFormat.IntegerFormat, "iout_type");
			hpcd1_3 = new HartParameterCommandData(8, 8, HartCommandDataFormat.IntegerFormat, "loop_alarm_code");
			var hpcd2_3 = new HartParameterCommandData(16, 32, HartCommandDataFormat.FloatFormat, "iout_alarm_low_value");
			hpcd3 = new HartParameterCommandData(48, 32, HartCommandDataFormat.FloatFormat, "iout_alarm_high_value");
			cmd = new HartCommand(128, CommandType.Read);
			cmd.ResponseData.Add(hpcd);
			cmd.ResponseData.Add(hpcd1_3);
			cmd.ResponseData.Add(hpcd2_3);
			cmd.ResponseData.Add(hpcd3);
			AddHartCommand(cmd);
			
			// HART 20: Command #129
			cmd = new HartCommand(129, CommandType.Write);
			// Write 129 sends, and expects back, the same four descriptors as read 128, in the
			// same order.
			cmd.RequestData.Add(hpcd);
			cmd.RequestData.Add(hpcd1_3);
			cmd.RequestData.Add(hpcd2_3);
			cmd.RequestData.Add(hpcd3);
			cmd.ResponseData.Add(hpcd);
			cmd.ResponseData.Add(hpcd1_3);
			cmd.ResponseData.Add(hpcd2_3);
			cmd.ResponseData.Add(hpcd3);
			AddHartCommand(cmd);
			
			// HART 20: Command #160
			var hpcd6_3 = new HartParameterCommandData(8, 32, HartCommandDataFormat.FloatFormat, "two_wire_resistance");
			// hccd becomes a constant of 0, width 8, at position 0. It is the first request entry
			// of both 160 and 161, and in 161 two_wire_resistance follows it at 8.
			hccd = new HartConstantCommandData<byte>(0, 8, HartCommandDataFormat.UnsignedIntegerFormat, 0);
			cmd = new HartCommand(160, CommandType.Read);
			cmd.RequestData.Add(hccd);
			cmd.ResponseData.Add(hpcd6_3);
			AddHartCommand(cmd);
			
			// HART 20: Command #161
			cmd = new HartCommand(161, CommandType.Write);
			cmd.RequestData.Add(hccd);
			cmd.RequestData.Add(hpcd6_3);
			cmd.ResponseData.Add(hpcd6_3);
			AddHartCommand(cmd);
			
			// HART 20: Command #31
			hccd = new HartConstantCommandData<byte>(0, 8, HartCommandDataFormat.UnsignedIntegerFormat, 4);
			hccd1 = new HartConstantCommandData<byte>(8, 8, HartCommandDataFormat.UnsignedIntegerFormat, 1);
			hccd2 = new HartConstantCommandData<byte>(16, 8, HartCommandDataFormat.UnsignedIntegerFormat, 0);
			hpcd = new HartParameterCommandData(24, 8, HartCommandDataFormat.IntegerFormat, "probe_type");
			hpcd1_1 = new HartParameterCommandData(32, 8, HartCommandDataFormat.IntegerFormat, "sensor_connection");
			cmd = new HartCommand(31, CommandType.Read);
			cmd.RequestData.Add(hccd);
			cmd.RequestData.Add(hccd1);
			cmd.RequestData.Add(hccd2);
			cmd.ResponseData.Add(hpcd);
			cmd.ResponseData.Add(hpcd1_1);
			AddHartCommand(cmd);
			
			// HART 20: Command #31
			var hccd3 = new HartConstantCommandData<byte>(8, 8, HartCommandDataFormat.UnsignedIntegerFormat, 128);
			cmd = new HartCommand(31, CommandType.Write);
			cmd.RequestData.Add(hccd);
			cmd.RequestData.Add(hccd3);
			cmd.RequestData.Add(hccd2);
			cmd.RequestData.Add(hpcd);
			cmd.RequestData.Add(hpcd1_1);
			cmd.ResponseData.Add(hpcd);
			cmd.ResponseData.Add(hpcd1_1);
			AddHartCommand(cmd);
		}

		/// <summary>
		/// The job is given a reference to the same list this instance fills, together with
		/// ErrorResponseCodes from the base class.
		/// </summary>
		public override BusMappingJobBase CreateBusMappingJob(BusMappingJobBasicInitData basicInitData)
        {
            return new HartBusMappingJobMod(basicInitData, _hartCommandListMod, ErrorResponseCodes);
        }
    }
}
