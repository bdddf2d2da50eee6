/*
 * Builds WPF pack URIs that point at resources compiled into the report assembly. The string
 * helper makes the "/<assembly>;component/<path>" form, and the other methods wrap it as a
 * relative Uri or prefix it with the application pack authority to make it absolute.
 */
using System;

namespace SolreVex.Report.Utils
{
    internal static class AssemblyUri
    {
        public static string CreateRelativeResourceString(string relativePath)
        {
            return "/" + Constants.reportAssemblyName + ";component/" + relativePath;
        }

        public static Uri CreateRelativeUri(string relativePath)
        {
            return new Uri(CreateRelativeResourceString(relativePath), UriKind.Relative);
        }

        public static Uri CreateAbsoluteUri(string relativePath)
        {
            string assemblyPath = CreateRelativeResourceString(relativePath);
            return new Uri("pack://application:,,," + assemblyPath, UriKind.Absolute);
        }
        
        /// <summary>
        /// Unlike the string overload, this adds no component prefix, so the relative Uri must
        /// already be in the "/&lt;assembly&gt;;component/..." form, as CreateRelativeUri makes it.
        /// </summary>
        public static Uri CreateAbsoluteUri(Uri relativeUri)
        {
            return new Uri("pack://application:,,," + relativeUri.OriginalString, UriKind.Absolute);
        }

        public static Uri AbsolutifyRelativeUri(Uri relativeUri)
        {
            Uri absoluteUri = null;
            if(relativeUri.IsAbsoluteUri)
            {
                absoluteUri = relativeUri;
            }
            else
            {
                absoluteUri = AssemblyUri.CreateAbsoluteUri(relativeUri);
            }           
            return absoluteUri;
        }
    }
}
