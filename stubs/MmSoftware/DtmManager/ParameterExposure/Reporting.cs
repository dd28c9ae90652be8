// Stand-in for the DTM framework's reports (MmSoftware.DtmManager.ParameterExposure.Reporting,
// Fdt.Dtm.Reporting): a report is one plain HTML file of the layout's groups, written from the DTM's calls.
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
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Text;
    using Fdt;
    using Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations;
    using Fdt.Dtm.Reporting;
    using MmSoftware.DtmManager.FdtIntegration;
    using MmSoftware.DtmManager.Globalization;
    using MmSoftware.DtmManager.Parameter;
    using MmSoftware.DtmManager.Parameter.Types;

    /// <summary>A group of a report's layout: its parameters and its child groups, in order.</summary>
    public class PageParametersGroupInfo
    {
        private readonly List<string> _parameterIds = new List<string>();
        private readonly List<PageParametersGroupInfo> _children = new List<PageParametersGroupInfo>();

        public PageParametersGroupInfo(TextToken label)
        {
            Label = label;
        }

        public TextToken Label { get; private set; }

        public IEnumerable<string> ParameterIds
        {
            get { return _parameterIds; }
        }

        public IEnumerable<PageParametersGroupInfo> Children
        {
            get { return _children; }
        }

        public void AddParameterId(string parameterId)
        {
            _parameterIds.Add(parameterId);
        }

        public void AddChildPageParametersGroupInfo(PageParametersGroupInfo child)
        {
            _children.Add(child);
        }
    }

    /// <summary>A report of a dataset: title, description, layout and the parameter property of each column.</summary>
    public class ExecutableReportInfo : ReportInfo
    {
        private readonly List<PageParametersGroupInfo> _groups = new List<PageParametersGroupInfo>();
        private readonly List<KeyValuePair<ushort, TextToken>> _columns = new List<KeyValuePair<ushort, TextToken>>();

        public ExecutableReportInfo(int reportId, TextToken title, bool containsOnlineData, IWorkingCopy workingCopy) : base(reportId)
        {
            Title = title;
            ContainsOnlineData = containsOnlineData;
            WorkingCopy = workingCopy;
        }

        public TextToken Title { get; private set; }

        public bool ContainsOnlineData { get; private set; }

        public IWorkingCopy WorkingCopy { get; private set; }

        public TextToken DescriptionToken { get; set; }

        public IEnumerable<PageParametersGroupInfo> Groups
        {
            get { return _groups; }
        }

        public IEnumerable<KeyValuePair<ushort, TextToken>> Columns
        {
            get { return _columns; }
        }

        public void AddPageParametersGroupInfo(PageParametersGroupInfo group)
        {
            _groups.Add(group);
        }

        public void AddColumn(ushort propertyId, TextToken header)
        {
            _columns.Add(new KeyValuePair<ushort, TextToken>(propertyId, header));
        }
    }

    public interface IParameterPropertyMapper
    {
        /// <summary>The text a report shows for a property of a parameter.</summary>
        string GetPropertyText(IParameter parameter, ushort propertyId);
    }

    /// <summary>Tokens translated, enumeration values by their caption, other values as they are.</summary>
    public class DefaultParameterPropertyMapper : IParameterPropertyMapper
    {
        private readonly ResourceProvider _resourceProvider;
        private readonly CultureInfo _culture;

        public DefaultParameterPropertyMapper(ResourceProvider resourceProvider, CultureInfo culture)
        {
            _resourceProvider = resourceProvider;
            _culture = culture;
        }

        public string GetPropertyText(IParameter parameter, ushort propertyId)
        {
            object value = parameter.GetProperty(propertyId);
            var enumeration = parameter as EnumerationParameter;
            if (enumeration != null && propertyId == (ushort)ParameterPropertyIds.ValueId && enumeration.SelectedEntry != null)
            {
                value = enumeration.SelectedEntry.Caption;
            }

            var token = value as TextToken;
            return token != null ? _resourceProvider.TranslateToken(token, _culture) : Convert.ToString(value, _culture);
        }
    }

    /// <summary>The DTM's reports; the frame generates one into a folder (GenerateReport).</summary>
    public abstract class ReportingBase : DeviceModelPart
    {
        private readonly DtmOperationExecutionType _executionType;
        private List<ExecutableReportInfo> _reports;

        protected ReportingBase(DeviceModelBase deviceModel, DtmOperationExecutionType executionType) : base(deviceModel)
        {
            _executionType = executionType;
        }

        /// <summary>The reports, as the frame lists them.</summary>
        public IEnumerable<ReportInfo> Reports
        {
            get
            {
                if (_reports == null)
                {
                    _reports = new List<ExecutableReportInfo>();
                    InitializeReportInfo();
                }

                return _reports;
            }
        }

        protected abstract void InitializeReportInfo();

        protected void AddExecutableReport(object parent, ExecutableReportInfo report)
        {
            _reports.Add(report);
        }

        protected virtual IParameterPropertyMapper CreateParameterPropertyMapper()
        {
            return new DefaultParameterPropertyMapper(DeviceModel.ResourceProvider, DeviceModel.CurrentCulture);
        }

        /// <summary>The frame's report: the path of the file it made in the folder.</summary>
        public string GenerateReport(int reportId, Uri directoryPath)
        {
            return DeviceModel.DtmComponent.DtmOperation.Run(_executionType, new ManualDtmOperation<string>(),
                operation => GenerateReport(operation, reportId, directoryPath, new DtmOperationCancellationToken(), null, null)).Result;
        }

        protected virtual void GenerateReport(ManualDtmOperation<string> operation, int reportId, Uri directoryPath, DtmOperationCancellationToken cancel, ProgressCallback progress, object asyncState)
        {
            ExecutableReportInfo report = Reports.Cast<ExecutableReportInfo>().Single(r => r.ReportId == reportId);
            IParameterPropertyMapper mapper = CreateParameterPropertyMapper();
            var html = new StringBuilder("<!DOCTYPE html>\n<html><head><meta charset=\"utf-8\"/></head><body>\n");
            html.AppendFormat("<h1>{0}</h1>\n<p>{1}</p>\n", Text(report.Title), Text(report.DescriptionToken));
            foreach (PageParametersGroupInfo group in report.Groups)
            {
                AppendGroup(html, group, report, mapper, 2);
            }

            html.Append("</body></html>\n");
            string path = Path.Combine(directoryPath.LocalPath, "Report" + reportId + ".html");
            File.WriteAllText(path, html.ToString(), Encoding.UTF8);
            operation.SetResult(path);
        }

        private void AppendGroup(StringBuilder html, PageParametersGroupInfo group, ExecutableReportInfo report, IParameterPropertyMapper mapper, int level)
        {
            html.AppendFormat("<h{0}>{1}</h{0}>\n", Math.Min(level, 6), Text(group.Label));
            if (group.ParameterIds.Any())
            {
                html.Append("<table>\n<tr>").Append(string.Concat(report.Columns.Select(c => "<th>" + Text(c.Value) + "</th>"))).Append("</tr>\n");
                foreach (string id in group.ParameterIds)
                {
                    // The dataset as it is now, not as it was when the report was set up.
                    IParameter parameter = report.WorkingCopy.Dataset.ParameterAccess.GetParameter(id);
                    html.Append("<tr>").Append(string.Concat(report.Columns.Select(c => "<td>" + WebUtility.HtmlEncode(mapper.GetPropertyText(parameter, c.Key)) + "</td>"))).Append("</tr>\n");
                }

                html.Append("</table>\n");
            }

            foreach (PageParametersGroupInfo child in group.Children)
            {
                AppendGroup(html, child, report, mapper, level + 1);
            }
        }

        private string Text(TextToken token)
        {
            return WebUtility.HtmlEncode(DeviceModel.ResourceProvider.TranslateToken(token));
        }
    }
}
