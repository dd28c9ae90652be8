// Stand-in for the DTM framework's reports (MmSoftware.DtmManager.ParameterExposure.Reporting,
// Fdt.Dtm.Reporting), written from the DTM's calls.
namespace Fdt.Dtm.Reporting
{
    /// <summary>A report as the frame lists it.</summary>
    public class ReportInfo
    {
        public ReportInfo(int reportId)
        {
            ReportId = reportId;
        }

        public int ReportId { get; private set; }

        public int LinkedFunctionId { get; set; }
    }
}

namespace MmSoftware.DtmManager.ParameterExposure.Reporting
{
    using System;
    using System.Globalization;
    using Fdt;
    using Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations;
    using Fdt.Dtm.Reporting;
    using MmSoftware.DtmManager.FdtIntegration;
    using MmSoftware.DtmManager.Globalization;
    using MmSoftware.DtmManager.Parameter;
    using MmSoftware.DtmManager.Parameter.Types;

    public class PageParametersGroupInfo
    {
        public PageParametersGroupInfo(TextToken label)
        {
            Label = label;
        }

        public TextToken Label { get; private set; }

        public void AddParameterId(string parameterId)
        {
            throw new NotImplementedException();
        }

        public void AddChildPageParametersGroupInfo(PageParametersGroupInfo child)
        {
            throw new NotImplementedException();
        }
    }

    public class ExecutableReportInfo : ReportInfo
    {
        public ExecutableReportInfo(int reportId, TextToken title, bool containsOnlineData, IWorkingCopy workingCopy) : base(reportId)
        {
        }

        public TextToken DescriptionToken { get; set; }

        public void AddPageParametersGroupInfo(PageParametersGroupInfo group)
        {
            throw new NotImplementedException();
        }

        public void AddColumn(ushort propertyId, TextToken header)
        {
            throw new NotImplementedException();
        }
    }

    public interface IParameterPropertyMapper
    {
        string GetPropertyText(IParameter parameter, ushort propertyId);
    }

    public class DefaultParameterPropertyMapper : IParameterPropertyMapper
    {
        public DefaultParameterPropertyMapper(ResourceProvider resourceProvider, CultureInfo culture)
        {
        }

        public string GetPropertyText(IParameter parameter, ushort propertyId)
        {
            throw new NotImplementedException();
        }
    }

    public abstract class ReportingBase : DeviceModelPart
    {
        protected ReportingBase(DeviceModelBase deviceModel, DtmOperationExecutionType executionType) : base(deviceModel)
        {
        }

        protected abstract void InitializeReportInfo();

        protected void AddExecutableReport(object parent, ExecutableReportInfo report)
        {
            throw new NotImplementedException();
        }

        protected virtual IParameterPropertyMapper CreateParameterPropertyMapper()
        {
            throw new NotImplementedException();
        }

        protected virtual void GenerateReport(ManualDtmOperation<string> operation, int reportId, Uri directoryPath, DtmOperationCancellationToken cancel, ProgressCallback progress, object asyncState)
        {
            throw new NotImplementedException();
        }
    }
}
