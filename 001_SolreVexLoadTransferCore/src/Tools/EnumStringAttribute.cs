using System;

namespace SolreVex.Tools
{
    /// <summary>
    /// The text form of an enum member.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class EnumStringAttribute : Attribute
    {
        public EnumStringAttribute(string text)
        {
            Text = text;
        }

        public string Text { get; }
    }
}
