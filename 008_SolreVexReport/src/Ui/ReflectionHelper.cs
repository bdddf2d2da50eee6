using System;
using System.Reflection;

namespace SolreVex.Report.Ui
{
    /// <summary>
    /// Reaches members of WPF's internal find toolbar, which offers no public way to replace its
    /// handlers or read its search options.
    /// </summary>
    internal static class ReflectionHelper
    {
        private const BindingFlags InstanceMembers = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// Removes every handler of a field-like event by clearing its backing delegate field,
        /// which carries the event's name. Base classes are searched too. Does nothing when no such
        /// field exists (an event with its own add/remove accessors).
        /// </summary>
        public static void RemoveEventHandler(object target, string eventName)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(eventName, InstanceMembers);
                if (field != null && typeof(Delegate).IsAssignableFrom(field.FieldType))
                {
                    field.SetValue(target, null);
                    return;
                }
            }
        }

        /// <summary>
        /// Reads a public or non-public instance property; gives defaultValue when the property does
        /// not exist or holds no T.
        /// </summary>
        public static T AccessProperty<T>(object target, string propertyName, T defaultValue)
        {
            PropertyInfo property = target.GetType().GetProperty(propertyName, InstanceMembers);
            if (property != null && property.GetValue(target, null) is T value)
            {
                return value;
            }
            return defaultValue;
        }
    }
}
