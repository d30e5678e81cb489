// Stand-in for SharpSerializer (Polenter.Serialization.Advanced): type names and simple values as text.
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Polenter.Serialization.Advanced.Serializing;
using Polenter.Serialization.Advanced.Xml;

namespace Polenter.Serialization.Advanced.Serializing
{
    public interface ITypeNameConverter
    {
        string ConvertToTypeName(Type type);
        Type ConvertToType(string typeName);
    }
}

namespace Polenter.Serialization.Advanced.Xml
{
    public interface ISimpleValueConverter
    {
        string ConvertToString(object value);
        object ConvertFromString(string text, Type type);
    }
}

namespace Polenter.Serialization.Advanced
{
    public class TypeNameConverter : ITypeNameConverter
    {
        private readonly bool _includeAssemblyVersion;
        private readonly bool _includeCulture;
        private readonly bool _includePublicKeyToken;

        public TypeNameConverter(bool includeAssemblyVersion, bool includeCulture, bool includePublicKeyToken)
        {
            _includeAssemblyVersion = includeAssemblyVersion;
            _includeCulture = includeCulture;
            _includePublicKeyToken = includePublicKeyToken;
        }

        public string ConvertToTypeName(Type type)
        {
            var name = type.AssemblyQualifiedName;
            if (!_includeAssemblyVersion) name = Regex.Replace(name, @", Version=[^,\]]*", "");
            if (!_includeCulture) name = Regex.Replace(name, @", Culture=[^,\]]*", "");
            if (!_includePublicKeyToken) name = Regex.Replace(name, @", PublicKeyToken=[^,\]]*", "");
            return name;
        }

        public Type ConvertToType(string typeName)
        {
            // Assemblies named without a version are looked for among those already loaded first.
            return Type.GetType(typeName,
                assemblyName => AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == assemblyName.Name)
                                ?? System.Reflection.Assembly.Load(assemblyName),
                (assembly, name, ignoreCase) => assembly != null ? assembly.GetType(name, false, ignoreCase) : Type.GetType(name, false, ignoreCase),
                true);
        }
    }

    public class SimpleValueConverter : ISimpleValueConverter
    {
        private readonly CultureInfo _culture;
        private readonly ITypeNameConverter _typeNameConverter;

        public SimpleValueConverter(CultureInfo culture, ITypeNameConverter typeNameConverter)
        {
            _culture = culture;
            _typeNameConverter = typeNameConverter;
        }

        public static bool IsSimple(Type type)
        {
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime)
                   || type == typeof(TimeSpan) || type == typeof(Guid) || type == typeof(byte[]) || typeof(Type).IsAssignableFrom(type);
        }

        public string ConvertToString(object value)
        {
            if (value is byte[]) return Convert.ToBase64String((byte[])value);
            if (value is Type) return _typeNameConverter.ConvertToTypeName((Type)value);
            if (value is DateTime) return ((DateTime)value).ToString("o", _culture);
            if (value is double) return ((double)value).ToString("R", _culture);
            if (value is float) return ((float)value).ToString("R", _culture);
            return Convert.ToString(value, _culture);
        }

        public object ConvertFromString(string text, Type type)
        {
            if (type == typeof(string)) return text;
            if (type == typeof(byte[])) return Convert.FromBase64String(text);
            if (typeof(Type).IsAssignableFrom(type)) return _typeNameConverter.ConvertToType(text);
            if (type.IsEnum) return Enum.Parse(type, text);
            if (type == typeof(Guid)) return new Guid(text);
            if (type == typeof(TimeSpan)) return TimeSpan.Parse(text, _culture);
            if (type == typeof(DateTime)) return DateTime.Parse(text, _culture, DateTimeStyles.RoundtripKind);
            return Convert.ChangeType(text, type, _culture);
        }
    }
}
