using System.Windows;

namespace SolreVex.Report.Fx
{
    /// <summary>
    /// Makes free copies of the document's shared styles, so a style used on a throwaway element
    /// (for measuring) or changed per item never touches the shared one.
    /// </summary>
    public class StyleCloner
    {
        private readonly ResourceDictionary _resources;

        public StyleCloner(ResourceDictionary resources)
        {
            _resources = resources;
        }

        /// <summary>
        /// Copies the setters of the style and, recursively, of its BasedOn chain into new,
        /// unsealed styles. Dynamic resource references are resolved against the document
        /// resources; a reference that resolves to nothing is left out. Null gives null.
        /// </summary>
        public Style Clone(Style style)
        {
            if (style == null)
            {
                return null;
            }
            var clone = new Style(style.TargetType, Clone(style.BasedOn));
            foreach (SetterBase setterBase in style.Setters)
            {
                var setter = setterBase as Setter;
                if (setter == null)
                {
                    continue;
                }
                object value = setter.Value;
                var dynamicResource = value as DynamicResourceExtension;
                if (dynamicResource != null)
                {
                    value = _resources != null ? _resources[dynamicResource.ResourceKey] : null;
                    if (value == null)
                    {
                        continue;
                    }
                }
                clone.Setters.Add(new Setter(setter.Property, value));
            }
            return clone;
        }
    }
}
