// Stand-in for the DTM framework's parameter types (MmSoftware.DtmManager.Parameter.Types,
// .Interfaces.Base, .Types.StandardParameters.*, MmSoftware.DtmManager.StandardParameters), written
// from the datasets' and the DTM's calls.
namespace MmSoftware.DtmManager.Parameter.Interfaces.Base
{
    using MmSoftware.DtmManager.Globalization;

    public interface IBaseProperties
    {
        TextToken Label { get; }

        TextToken Unit { get; }

        bool IsValid { get; }
    }

    public interface IValueProperties
    {
        object GetValue();

        void SetValue(object value);
    }

    public interface IOnlineProperties
    {
        bool IsInsecure { get; }
    }
}

namespace MmSoftware.DtmManager.Parameter.Types
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using MmSoftware.DtmManager.Globalization;
    using MmSoftware.DtmManager.Parameter.Interfaces.Base;

    public interface IParameter
    {
        string Id { get; }

        bool HasProperty(ushort propertyId);

        object GetProperty(ushort propertyId);

        void SetProperty(ushort propertyId, object value);

        T TryGetValue<T>(ushort propertyId, T defaultValue);
    }

    /// <summary>
    /// A parameter: its properties by id (ParameterPropertyIds), its default and flags. Setting a
    /// property runs the reference rules of its dataset.
    /// </summary>
    public abstract class ParameterBase : IParameter, IBaseProperties, IValueProperties
    {
        private Dictionary<ushort, object> _properties = new Dictionary<ushort, object>();
        private bool[] _flags;
        private bool _isRead;

        public string Id { get; private set; }

        public object DefaultValue { get; private set; }

        public abstract Type ValueType { get; }

        /// <summary>First flag of the Add*Parameter call: the user may edit the value.</summary>
        public bool IsEditable
        {
            get { return _flags.Length > 0 && _flags[0]; }
        }

        /// <summary>Fifth flag of an online Add*Parameter call: the value changes by itself and is read cyclically.</summary>
        public bool IsDynamic
        {
            get { return _flags.Length > 4 && _flags[4]; }
        }

        public bool IsOnline { get; private set; }

        public TextToken Label
        {
            get { return (TextToken)GetProperty((ushort)ParameterPropertyIds.LabelId); }
        }

        public TextToken Unit
        {
            get { return (TextToken)GetProperty((ushort)ParameterPropertyIds.CaptionId); }
        }

        /// <summary>Offline values are always valid; online ones once read from the device without error.</summary>
        public bool IsValid
        {
            get { return !IsOnline || _isRead; }
        }

        /// <summary>Valid and, online, secure: the value is known to be the device's.</summary>
        public bool IsValidAndSecure
        {
            get { return IsValid && !Insecure; }
        }

        public string ErrorInformation
        {
            get { return TryGetValue<string>((ushort)ParameterPropertyIds.ErrorInformationId, null); }
        }

        protected bool Insecure
        {
            get { return TryGetValue((ushort)ParameterPropertyIds.InsecureId, false); }
        }

        internal ParameterModelCore Model { get; set; }

        internal void Initialize(ParameterModelCore model, string id, TextToken label, object defaultValue, TextToken unit, bool online, bool[] flags)
        {
            Model = model;
            Id = id;
            DefaultValue = defaultValue;
            IsOnline = online;
            _flags = flags;
            _properties[(ushort)ParameterPropertyIds.LabelId] = label;
            _properties[(ushort)ParameterPropertyIds.CaptionId] = unit;
            _properties[(ushort)ParameterPropertyIds.ValueId] = ConvertValue(defaultValue);
            if (online)
            {
                _properties[(ushort)ParameterPropertyIds.InsecureId] = true;
                _properties[(ushort)ParameterPropertyIds.ErrorInformationId] = null;
            }
        }

        public bool HasProperty(ushort propertyId)
        {
            return _properties.ContainsKey(propertyId);
        }

        public object GetProperty(ushort propertyId)
        {
            object value;
            return _properties.TryGetValue(propertyId, out value) ? value : null;
        }

        public T TryGetValue<T>(ushort propertyId, T defaultValue)
        {
            object value = GetProperty(propertyId);
            return value is T ? (T)value : defaultValue;
        }

        public void SetProperty(ushort propertyId, object value)
        {
            SetPropertySilently(propertyId, value);
            if (Model != null)
            {
                Model.RunReferenceRules(this, propertyId);
            }
        }

        public object GetValue()
        {
            return GetProperty((ushort)ParameterPropertyIds.ValueId);
        }

        public void SetValue(object value)
        {
            SetProperty((ushort)ParameterPropertyIds.ValueId, value);
        }

        /// <summary>The value as the device gave it: valid and secure from now on.</summary>
        internal void SetDeviceValue(object value)
        {
            SetPropertySilently((ushort)ParameterPropertyIds.ValueId, value);
            _isRead = true;
            SetPropertySilently((ushort)ParameterPropertyIds.InsecureId, false);
            SetPropertySilently((ushort)ParameterPropertyIds.ErrorInformationId, null);
        }

        /// <summary>A failed read: the value is invalid and the error says why.</summary>
        internal void SetErrorInfo(string errorInfo)
        {
            _isRead = false;
            SetPropertySilently((ushort)ParameterPropertyIds.ErrorInformationId, errorInfo);
        }

        internal void SetPropertySilently(ushort propertyId, object value)
        {
            if (propertyId == (ushort)ParameterPropertyIds.ValueId
                || propertyId == (ushort)ParameterPropertyIds.MaximumValueId
                || propertyId == (ushort)ParameterPropertyIds.MinimumValueId)
            {
                value = ConvertValue(value);
            }

            if (!HasProperty(propertyId) && !IsKnownProperty(propertyId))
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Parameter '{0}' has no property {1}.", Id, propertyId));
            }

            _properties[propertyId] = value;
        }

        protected virtual bool IsKnownProperty(ushort propertyId)
        {
            return false;
        }

        protected virtual object ConvertValue(object value)
        {
            if (value == null || ValueType.IsInstanceOfType(value))
            {
                return value;
            }

            return Convert.ChangeType(value, ValueType, CultureInfo.InvariantCulture);
        }

        /// <summary>An independent copy with the same properties and state, outside any dataset.</summary>
        internal ParameterBase Copy()
        {
            var copy = (ParameterBase)MemberwiseClone();
            copy._properties = new Dictionary<ushort, object>(_properties);
            copy.Model = null;
            return copy;
        }

        /// <summary>Takes the properties and state of another copy of this parameter, running no rule.</summary>
        internal void TakeStateOf(ParameterBase other)
        {
            _properties = new Dictionary<ushort, object>(other._properties);
            _isRead = other._isRead;
        }
    }

    public abstract class ValueParameter<T> : ParameterBase
    {
        public override Type ValueType
        {
            get { return typeof(T); }
        }

        public T Value
        {
            get { return (T)GetValue(); }
            set { SetValue(value); }
        }
    }

    public abstract class RangeParameter<T> : ValueParameter<T>
    {
        public T MaximumValue
        {
            get { return TryGetValue((ushort)ParameterPropertyIds.MaximumValueId, default(T)); }
            set { SetProperty((ushort)ParameterPropertyIds.MaximumValueId, value); }
        }

        public T MinimumValue
        {
            get { return TryGetValue((ushort)ParameterPropertyIds.MinimumValueId, default(T)); }
            set { SetProperty((ushort)ParameterPropertyIds.MinimumValueId, value); }
        }

        protected override bool IsKnownProperty(ushort propertyId)
        {
            return propertyId == (ushort)ParameterPropertyIds.MaximumValueId || propertyId == (ushort)ParameterPropertyIds.MinimumValueId;
        }
    }

    public abstract class StringParameter : ValueParameter<string>
    {
        public int MaximumLength { get; set; }

        public int MinimumLength { get; set; }
    }

    public abstract class EnumerationParameter : ValueParameter<int>
    {
        public IList<EnumerationEntry> Entries { get; internal set; }

        public EnumerationEntry SelectedEntry
        {
            get { return Entries.FirstOrDefault(entry => entry.Value == Value); }
        }
    }

    public class EnumerationOfflineParameter : EnumerationParameter
    {
    }

    public class DateTimeOfflineParameter : ValueParameter<DateTime>
    {
    }
}

namespace MmSoftware.DtmManager.Parameter.Types.StandardParameters.FixedCharacterStrings
{
    public class StringOfflineParameter : MmSoftware.DtmManager.Parameter.Types.StringParameter
    {
    }
}

namespace MmSoftware.DtmManager.Parameter.Types.StandardParameters.Floats
{
    public class FloatOfflineParameter : MmSoftware.DtmManager.Parameter.Types.RangeParameter<float>
    {
    }
}

namespace MmSoftware.DtmManager.Parameter.Types.StandardParameters.Unsigneds
{
    public class UIntOfflineParameter : MmSoftware.DtmManager.Parameter.Types.RangeParameter<uint>
    {
    }
}

namespace MmSoftware.DtmManager.Parameter.Types.StandardParameters.Booleans
{
    public class BoolOfflineParameter : MmSoftware.DtmManager.Parameter.Types.ValueParameter<bool>
    {
    }
}

namespace MmSoftware.DtmManager.StandardParameters
{
    using System;
    using MmSoftware.DtmManager.Parameter.Interfaces.Base;
    using MmSoftware.DtmManager.Parameter.Types;

    public enum UnitCode
    {
        DegreesCelsius = 32,
        Millivolt = 36,
        Ohm = 37
    }

    public class StringOnlineParameter : StringParameter, IOnlineProperties
    {
        public bool IsInsecure { get { return Insecure; } }
    }

    public class DateTimeOnlineParameter : ValueParameter<DateTime>, IOnlineProperties
    {
        public bool IsInsecure { get { return Insecure; } }
    }

    public class ByteOnlineParameter : ValueParameter<byte>, IOnlineProperties
    {
        public bool IsInsecure { get { return Insecure; } }
    }

    public class UIntOnlineParameter : RangeParameter<uint>, IOnlineProperties
    {
        public bool IsInsecure { get { return Insecure; } }
    }

    public class BoolOnlineParameter : ValueParameter<bool>, IOnlineProperties
    {
        public bool IsInsecure { get { return Insecure; } }
    }

    public class FloatOnlineParameter : RangeParameter<float>, IOnlineProperties
    {
        public bool IsInsecure { get { return Insecure; } }
    }

    public class EnumerationOnlineParameter : EnumerationParameter, IOnlineProperties
    {
        public bool IsInsecure { get { return Insecure; } }
    }
}
