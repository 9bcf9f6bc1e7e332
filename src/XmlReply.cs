/*
 * Parses a reply string, finds an element by name as the root or any descendant, and copies its
 * attributes onto fields or properties of the same name through reflection, converting each text
 * to the member's type.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml;

/// <summary>
/// Reads the server's replies: each callback takes its own element, and the element's attributes
/// fill the members of the same name. An absent element leaves the target as it was.
/// </summary>
public static class XmlReply
{
    public static XmlElement F_GetElement(string xml, string name)
    {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(xml);
        if (doc.DocumentElement.Name == name)
        {
            return doc.DocumentElement;
        }
        // Returns the first match in document order, or null when there is none; text that is not
        // well-formed XML makes LoadXml throw.
        return doc.DocumentElement.SelectSingleNode(".//" + name) as XmlElement;
    }

    public static void F_Fill(object target, XmlElement element)
    {
        if (element == null)
        {
            return;
        }
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        foreach (XmlAttribute attr in element.Attributes)
        {
            // Names must match exactly, case included. A writable property is chosen over a field
            // of the same name, and attributes with no matching member are ignored.
            PropertyInfo prop = target.GetType().GetProperty(attr.Name, flags);
            FieldInfo field = target.GetType().GetField(attr.Name, flags);
            if (prop != null && prop.CanWrite)
            {
                prop.SetValue(target, ToValue(attr.Value, prop.PropertyType));
            }
            else if (field != null)
            {
                field.SetValue(target, ToValue(attr.Value, field.FieldType));
            }
        }
    }

    private static object ToValue(string text, Type type)
    {
        string[] items = text.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        // "1" or "true" gives true and anything else false. Lists split on commas and drop empty
        // entries, so "3,,5" gives [3, 5], and other types go through Convert.ChangeType with the
        // invariant culture.
        if (type == typeof(bool))
        {
            return text == "1" || text == "true";
        }
        if (type == typeof(List<int>))
        {
            return items.Select(int.Parse).ToList();
        }
        if (type == typeof(List<string>))
        {
            return items.ToList();
        }
        return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }
}
