/*
 * Parses the TextAsset's whole text into a new XmlDocument on every call and reads the first
 * element with the given tag.
 */
using System.Collections.Generic;
using System.Xml;

using UnityEngine;

namespace MyTextManager
{
    public static class MyXmlManager
    {
        // The texts under the first element named _element, one per child node:
        // <Quotes><Quote>first</Quote><Quote>second</Quote></Quotes> gives { "first", "second" },
        // <Prologue_Start>text</Prologue_Start> gives { "text" }.
        public static string[] GetTextByElement(string _element, TextAsset _xmlFile)
        {
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(_xmlFile.text);

            List<string> texts = new List<string>();
            XmlNodeList elements = xmlDocument.GetElementsByTagName(_element);
            // A missing tag leaves the list empty, so the caller gets a zero-length array, not
            // null.
            if (elements.Count > 0)
            {
                foreach (XmlNode child in elements[0].ChildNodes)
                {
                    if (child.NodeType != XmlNodeType.Comment)
                    {
                        // Each child's inner text is trimmed, so indentation around the text in
                        // the file is dropped; comment children are skipped.
                        texts.Add(child.InnerText.Trim());
                    }
                }
            }
            return texts.ToArray();
        }
    }
}
