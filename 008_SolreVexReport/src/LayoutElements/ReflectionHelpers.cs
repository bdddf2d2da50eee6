/*
 * Creates a layout element from a class name. It looks up that type in this namespace of the
 * executing assembly and instantiates it. "Include" yields null, and so does an unknown name
 * (which is logged) or a type that is not IContent.
 */
using System;
using System.Linq;
using System.Reflection;

namespace SolreVex.Report.LayoutElements
{
    public static class ReflectionHelpers
    {
        public static IContent CreateContent(string className)
        {
            if (new string[] { "Include" }.Contains(className)) return null;

            string qualifiedType = typeof(ReflectionHelpers).Namespace + "." + className;
            Type t = Assembly.GetExecutingAssembly().GetType(qualifiedType);
            if (t == null)
            {
                App.DebugInfo("Error: Assembly does not contain type \"" + qualifiedType + "\"");
                return null;
            }
            return Activator.CreateInstance(t) as IContent;
        }
    }
}
