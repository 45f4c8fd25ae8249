using System;

using System.Xml.Linq;


namespace IxdeLio
{
    public static class XElementExtensionMethods
    {
        /// <summary>
        /// This checks the element for it's value and returns the string. Unlike using .ToString(), if the element is null (XML element not found), it
        /// will set it to return a string.Empty.
        /// </summary>
        public static string ElementValueNull(this XElement element)
        {
            // A missing element yields an empty string rather than null.
            string value = string.Empty;

            if (element != null)
            {
                // Value joins the text of all descendant nodes, not just the direct text.
                value = element.Value;
            }

            return value;
        }

        /// <summary>
        /// This method checks for an attribute, and sets a default value if not found.
        /// </summary>
        /// <param name="element">The element to check for the attribute on.</param>
        /// <param name="attributeName">The attribute name to check.</param>
        /// <param name="defaultValue">The default value if the attribute it not found.</param>
        public static string AttributeValueOrDefault(this XElement element, string attributeName, string defaultValue)
        {
            string value = defaultValue;
            
            // A missing element or attribute gives defaultValue; a present but empty attribute
            // gives an empty string, not the default.
            if ((element != null) && (element.Attribute(attributeName) != null) && (element.Attribute(attributeName).Value != null))
            {
                value = element.Attribute(attributeName).Value;
            }

            return value;
        }

    }
}
