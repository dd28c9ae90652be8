// Stand-in for the DTM framework's parameter model (MmSoftware.DtmManager.Parameter, .Rules,
// .Objects): datasets of parameters, their reference rules and working copies, written from the
// datasets' and the DTM's calls.
namespace MmSoftware.DtmManager.Parameter.Rules
{
    using System.Collections.Generic;
    using MmSoftware.DtmManager.Parameter.Types;

    public class PropertyChangedInfo
    {
        public PropertyChangedInfo(IParameter parameter, ushort propertyId)
        {
            Parameter = parameter;
            PropertyId = propertyId;
        }

        public IParameter Parameter { get; private set; }

        public ushort PropertyId { get; private set; }
    }

    public delegate void ReferenceRule(PropertyChangedInfo propertyChangedInfo, IEnumerable<IParameter> referencingParameters, IParameter targetParameter, ushort targetPropertyId, object state);
}

namespace MmSoftware.DtmManager.Parameter.Objects
{
    using MmSoftware.DtmManager.Globalization;

    public class ParameterGroup
    {
        public TextToken Label { get; set; }
    }
}

namespace MmSoftware.DtmManager.Parameter
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using MmSoftware.DtmManager.Globalization;
    using MmSoftware.DtmManager.Parameter.Objects;
    using MmSoftware.DtmManager.Parameter.Rules;
    using MmSoftware.DtmManager.Parameter.Types;
    using MmSoftware.DtmManager.Parameter.Types.StandardParameters.FixedCharacterStrings;
    using MmSoftware.DtmManager.Parameter.Types.StandardParameters.Floats;
    using MmSoftware.DtmManager.Parameter.Types.StandardParameters.Unsigneds;
    using MmSoftware.DtmManager.StandardParameters;

    public enum ParameterPropertyIds : ushort
    {
        LabelId = 2,
        CaptionId = 3,
        InsecureId = 6,
        ErrorInformationId = 14,
        ValueId = 17,
        MaximumValueId = 18,
        MinimumValueId = 19
    }

    public class EnumerationEntry
    {
        public EnumerationEntry(int value, TextToken caption)
        {
            Value = value;
            Caption = caption;
        }

        public int Value { get; private set; }

        public TextToken Caption { get; private set; }
    }

    /// <summary>The parameters of a dataset or a working copy, in the order they were added.</summary>
    public class ParameterAccess
    {
        private readonly List<ParameterBase> _parameters;

        internal ParameterAccess(List<ParameterBase> parameters)
        {
            _parameters = parameters;
        }

        public IEnumerable<IParameter> AllParameters
        {
            get { return _parameters; }
        }

        public IParameter GetParameter(string id)
        {
            return _parameters.FirstOrDefault(parameter => parameter.Id == id);
        }
    }

    public interface IWorkingCopy
    {
        ParameterAccess ParameterAccess { get; }

        /// <summary>The dataset that this copy was made of.</summary>
        ParameterModelCore Dataset { get; }

        /// <summary>Writes the copy's parameters back into its dataset.</summary>
        void WriteBack();
    }

    /// <summary>A dataset: parameters, reference rules, defaults and working copies.</summary>
    public abstract class ParameterModelCore
    {
        private readonly List<ParameterBase> _parameters = new List<ParameterBase>();
        private readonly List<RuleEntry> _rules = new List<RuleEntry>();

        protected ParameterModelCore(bool online)
        {
            IsOnline = online;
            ParameterAccess = new ParameterAccess(_parameters);
            DefaultParameterGroup = new ParameterGroup();
        }

        public bool IsOnline { get; private set; }

        public ParameterAccess ParameterAccess { get; private set; }

        public ParameterGroup DefaultParameterGroup { get; private set; }

        protected static TextToken T(string key)
        {
            return TextToken.T(key);
        }

        protected static TextToken C(string text)
        {
            return TextToken.C(text);
        }

        protected TParameter Add<TParameter>(TParameter parameter, string id, TextToken label, object defaultValue, TextToken unit, bool[] flags)
            where TParameter : ParameterBase
        {
            parameter.Initialize(this, id, label, defaultValue, unit, IsOnline, flags);
            _parameters.Add(parameter);
            return parameter;
        }

        protected TParameter AddEnum<TParameter>(TParameter parameter, string id, TextToken label, List<EnumerationEntry> entries, EnumerationEntry defaultEntry, TextToken unit, bool[] flags)
            where TParameter : EnumerationParameter
        {
            parameter.Entries = entries;
            return Add(parameter, id, label, defaultEntry.Value, unit, flags);
        }

        public void AddReferenceRule(string sourceParameterId, ushort sourcePropertyId, string targetParameterId, ushort targetPropertyId, ReferenceRule rule, object state)
        {
            _rules.Add(new RuleEntry
            {
                SourceId = sourceParameterId,
                SourcePropertyId = sourcePropertyId,
                TargetId = targetParameterId,
                TargetPropertyId = targetPropertyId,
                Rule = rule,
                State = state
            });
        }

        /// <summary>Sets every parameter to its default, as a new dataset holds them: no rule runs.</summary>
        public void ApplyDefaultValues()
        {
            foreach (ParameterBase parameter in _parameters)
            {
                parameter.SetPropertySilently((ushort)ParameterPropertyIds.ValueId, parameter.DefaultValue);
            }
        }

        /// <summary>Runs each rule registered on the parameter's property; what a rule sets runs the rules on it in turn.</summary>
        internal void RunReferenceRules(ParameterBase source, ushort propertyId)
        {
            var info = new PropertyChangedInfo(source, propertyId);
            foreach (RuleEntry entry in _rules.Where(r => r.SourceId == source.Id && r.SourcePropertyId == propertyId).ToList())
            {
                entry.Rule(info, new IParameter[] { source }, ParameterAccess.GetParameter(entry.TargetId), entry.TargetPropertyId, entry.State);
            }
        }

        public IWorkingCopy CreateWorkingCopy()
        {
            return new WorkingCopy(this, _parameters);
        }

        private class RuleEntry
        {
            public string SourceId;
            public ushort SourcePropertyId;
            public string TargetId;
            public ushort TargetPropertyId;
            public ReferenceRule Rule;
            public object State;
        }

        private class WorkingCopy : IWorkingCopy
        {
            private readonly List<ParameterBase> _originals;
            private readonly List<ParameterBase> _copies;

            public WorkingCopy(ParameterModelCore dataset, List<ParameterBase> parameters)
            {
                Dataset = dataset;
                _originals = parameters;
                _copies = parameters.Select(parameter => parameter.Copy()).ToList();
                ParameterAccess = new ParameterAccess(_copies);
            }

            public ParameterAccess ParameterAccess { get; private set; }

            public ParameterModelCore Dataset { get; private set; }

            public void WriteBack()
            {
                for (int i = 0; i < _copies.Count; i++)
                {
                    _originals[i].TakeStateOf(_copies[i]);
                }
            }
        }
    }

    public abstract class OfflineParameterModel : ParameterModelCore
    {
        protected OfflineParameterModel() : base(false)
        {
        }

        public StringOfflineParameter AddStringParameter(string id, TextToken label, string defaultValue, TextToken unit, params bool[] flags)
        {
            return Add(new StringOfflineParameter(), id, label, defaultValue, unit, flags);
        }

        public DateTimeOfflineParameter AddDateTimeParameter(string id, TextToken label, DateTime defaultValue, TextToken unit, params bool[] flags)
        {
            return Add(new DateTimeOfflineParameter(), id, label, defaultValue, unit, flags);
        }

        public UIntOfflineParameter AddUIntParameter(string id, TextToken label, uint defaultValue, TextToken unit, params bool[] flags)
        {
            return Add(new UIntOfflineParameter(), id, label, defaultValue, unit, flags);
        }

        public FloatOfflineParameter AddFloatParameter(string id, TextToken label, float defaultValue, TextToken unit, params bool[] flags)
        {
            return Add(new FloatOfflineParameter(), id, label, defaultValue, unit, flags);
        }

        public EnumerationOfflineParameter AddEnumParameter(string id, TextToken label, List<EnumerationEntry> entries, EnumerationEntry defaultEntry, TextToken unit, params bool[] flags)
        {
            return AddEnum(new EnumerationOfflineParameter(), id, label, entries, defaultEntry, unit, flags);
        }
    }

    public abstract class OnlineParameterModel : ParameterModelCore
    {
        protected OnlineParameterModel() : base(true)
        {
        }

        public StringOnlineParameter AddStringParameter(string id, TextToken label, string defaultValue, TextToken unit, params bool[] flags)
        {
            return Add(new StringOnlineParameter(), id, label, defaultValue, unit, flags);
        }

        public DateTimeOnlineParameter AddDateTimeParameter(string id, TextToken label, DateTime defaultValue, TextToken unit, params bool[] flags)
        {
            return Add(new DateTimeOnlineParameter(), id, label, defaultValue, unit, flags);
        }

        public ByteOnlineParameter AddByteParameter(string id, TextToken label, byte defaultValue, TextToken unit, params bool[] flags)
        {
            return Add(new ByteOnlineParameter(), id, label, defaultValue, unit, flags);
        }

        public UIntOnlineParameter AddUIntParameter(string id, TextToken label, uint defaultValue, TextToken unit, params bool[] flags)
        {
            return Add(new UIntOnlineParameter(), id, label, defaultValue, unit, flags);
        }

        public BoolOnlineParameter AddBoolParameter(string id, TextToken label, bool defaultValue, TextToken unit, params bool[] flags)
        {
            return Add(new BoolOnlineParameter(), id, label, defaultValue, unit, flags);
        }

        public FloatOnlineParameter AddFloatParameter(string id, TextToken label, float defaultValue, TextToken unit, params bool[] flags)
        {
            return Add(new FloatOnlineParameter(), id, label, defaultValue, unit, flags);
        }

        public EnumerationOnlineParameter AddEnumParameter(string id, TextToken label, List<EnumerationEntry> entries, EnumerationEntry defaultEntry, TextToken unit, params bool[] flags)
        {
            return AddEnum(new EnumerationOnlineParameter(), id, label, entries, defaultEntry, unit, flags);
        }
    }
}
