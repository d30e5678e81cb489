// Stand-in for MvvmCross 3's bundles and string parsing (Cirrious.MvvmCross.ViewModels,
// Cirrious.MvvmCross.Platform): navigation parameters travel as a dictionary of strings and are
// parsed back into method arguments or a parameter object.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Platform;

namespace Cirrious.MvvmCross.ViewModels
{
    public interface IMvxBundle
    {
        IDictionary<string, string> Data { get; }
        object Read(Type type);
        IEnumerable<object> CreateArgumentList(IEnumerable<ParameterInfo> requiredParameters, string debugText);
    }

    public class MvxBundle : IMvxBundle
    {
        /// <summary>
        /// This stub builds its data from an object's readable public properties, skips null values
        /// and writes the rest with the invariant culture, whereas MvvmCross's MvxBundle is built
        /// from a dictionary of strings.
        /// </summary>
        public MvxBundle(object parameterValuesObject = null)
        {
            // Names are matched to Init parameters whatever their case (property Id, parameter id).
            Data = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (parameterValuesObject == null)
                return;
            foreach (var property in parameterValuesObject.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public).Where(p => p.CanRead))
            {
                var value = property.GetValue(parameterValuesObject, null);
                if (value != null)
                    Data[property.Name] = Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }

        public IDictionary<string, string> Data { get; private set; }

        public object Read(Type type)
        {
            var parser = Mvx.Resolve<IMvxStringToTypeParser>();
            var result = Activator.CreateInstance(type);
            foreach (var property in type.GetProperties(BindingFlags.Instance | BindingFlags.Public).Where(p => p.CanWrite))
            {
                string text;
                if (Data.TryGetValue(property.Name, out text))
                    property.SetValue(result, parser.ReadValue(text, property.PropertyType, property.Name), null);
            }
            return result;
        }

        public IEnumerable<object> CreateArgumentList(IEnumerable<ParameterInfo> requiredParameters, string debugText)
        {
            var parser = Mvx.Resolve<IMvxStringToTypeParser>();
            foreach (var parameter in requiredParameters)
            {
                string text;
                if (Data.TryGetValue(parameter.Name, out text))
                    yield return parser.ReadValue(text, parameter.ParameterType, parameter.Name);
                else if (parameter.HasDefaultValue)
                    yield return parameter.DefaultValue;
                else
                    yield return parameter.ParameterType.IsValueType ? Activator.CreateInstance(parameter.ParameterType) : null;
            }
        }
    }
}

namespace Cirrious.MvvmCross.Platform
{
    public interface IMvxStringToTypeParser
    {
        bool TypeSupported(Type targetType);
        object ReadValue(string rawValue, Type targetType, string fieldOrParameterName);
    }

    public class MvxStringToTypeParser : IMvxStringToTypeParser
    {
        public bool TypeSupported(Type targetType)
        {
            return targetType == typeof(string) || targetType == typeof(Guid) || targetType.IsEnum || targetType.IsPrimitive
                   || targetType == typeof(decimal) || targetType == typeof(DateTime);
        }

        public object ReadValue(string rawValue, Type targetType, string fieldOrParameterName)
        {
            if (targetType == typeof(string)) return rawValue;
            if (targetType == typeof(Guid)) return new Guid(rawValue);
            // In this stub an enum name must match in case, and a name that fails to parse throws;
            // MvvmCross's parser ignores case and logs the failure.
            if (targetType.IsEnum) return Enum.Parse(targetType, rawValue);
            return Convert.ChangeType(rawValue, targetType, CultureInfo.InvariantCulture);
        }
    }
}
