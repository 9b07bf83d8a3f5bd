/*
 * XML helpers for Tiled parsing that match descendants by any of several names and read attributes
 * or child elements with fallbacks.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace MonoGame.FourEngine.Tiled
{
    static class XContainerExt
    {
        /// <summary>
        /// Results stay in document order; passing no names yields nothing.
        /// </summary>
        public static IEnumerable<XElement> Descendants(this XContainer xContainer, params XName[] names)
        {
            return xContainer.Descendants().Where(x => names.Contains(x.Name));
        }

        public static XAttribute AttributeOrZero(this XElement xElement, XName name)
        {
            return xElement.AttributeOrString(name, "0");
        }

        public static XAttribute AttributeOrEmpty(this XElement xElement, XName name)
        {
            return xElement.AttributeOrString(name, string.Empty);
        }

        /// <summary>
        /// When the attribute is absent, this returns a new detached attribute that holds the
        /// fallback, so callers can read Value without a null check, and the element is left
        /// unchanged.
        /// </summary>
        public static XAttribute AttributeOrString(this XElement xElement, XName name, string value)
        {
            return xElement.Attributes(name).FirstOrDefault() ?? new XAttribute(name, value);
        }

        /// <summary>
        /// Returns the first child with that name, or null when there is none.
        /// </summary>
        public static XElement ElementOrNull(this XElement xElement, XName name)
        {
            return xElement.Elements(name).FirstOrDefault();
        }
    }
}
