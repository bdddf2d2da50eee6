using System.Reflection;

namespace SolreVex.Utensils
{
    /// <summary>
    /// Version of an assembly, as shown in window titles.
    /// </summary>
    public class VersionInfo
    {
        public VersionInfo(Assembly assembly)
        {
            this.Version = assembly.GetName().Version.ToString();
        }

        public string Version { get; private set; }
    }
}
