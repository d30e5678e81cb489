using System;
using System.Linq.Expressions;

namespace garmeTro.Core.Utils
{
    /// <summary>
    /// Reads property names from lambda expressions, so that renaming a property also renames the
    /// string compared with it.
    /// </summary>
    public static class PropertyHlp
    {
        public static string GetPropertyName<T>(Expression<Func<T, object>> property)
        {
            var body = property.Body as UnaryExpression;
            return ((MemberExpression)(body != null ? body.Operand : property.Body)).Member.Name;
        }
    }
}
