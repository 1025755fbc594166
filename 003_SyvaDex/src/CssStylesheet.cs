using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace SyvaDex
{
    /// <summary>
    /// CssStylesheet class incapsulates style definitions found in some Html element.
    /// In this implmentation we support only simplest style definitions based on html element names:
    /// for example: P { margin-left:10,5in; font-size:14pt; font-weight:bold }
    /// See CSS 1 language specification at http://www.w3.org/TR/REC-CSS1
    /// </summary>
    internal sealed class CssStylesheet
    {
        //  Constructors ---------------------------------------------------

        #region Constructors

        /// <summary>
        /// Creates an instance of CssStylesheet class from
        /// a content of an html STYLE element.
        /// </summary>
        /// <param name="styleElement">
        /// STYLE element from which all style definitions are taken.
        /// </param>
        public CssStylesheet(XmlElement styleElement)
        {
            // With a null element the stylesheet stays empty, and GetStyle returns null.
            if (styleElement != null)
            {
                DiscoverStyleDefinitions(styleElement);
            }
        }

        #endregion Constructors

        //  Private methods ------------------------------------------------

        #region Private methods

        // .......................................................Stylesheets

        /// <summary>
        /// Recursively travels through sylte element searching for a text content of style
        /// sections adding every style section into collection.
        /// </summary>
        /// <param name="element">
        /// </param>
        public void DiscoverStyleDefinitions(XmlElement element)
        {
            // Non-style elements are searched recursively, so a STYLE nested at any depth is still
            // found.
            if (element.LocalName.ToLower() == "#comment")
            {
                return;
            }
            else if (element.LocalName.ToLower() != "style")
            {
                // <STYLE> element is nested inside some other container
                for (XmlNode htmlElement = element.FirstChild; htmlElement != null; htmlElement = htmlElement.NextSibling)
                {
                    if (htmlElement is XmlElement) // Skip comments
                    {
                        DiscoverStyleDefinitions((XmlElement)htmlElement);
                    }
                }
                return;
            }

            // Extract styles as text and save them in style collection
            var styleBuilder = new StringBuilder();
            for (XmlNode htmlElement = element.FirstChild; htmlElement != null; htmlElement = htmlElement.NextSibling)
            {
                if (htmlElement is XmlText || htmlElement is XmlComment)
                {
                    styleBuilder.Append(RemoveComments(htmlElement.Value));
                }
            }

            // Parse
            int i = 0;
            while (i < styleBuilder.Length)
            {
                int selectorStart = i;

                // Find start of definition body
                while (i < styleBuilder.Length && styleBuilder[i] != '{')
                {
                    // An at-rule is skipped up to its ';', and the selector then starts after it.
                    // For example, "@import x; P {...}" yields the selector " P ".
                    if (styleBuilder[i] == '@') // Ignore lines starting from @import or @charset.
                    {
                        while (i < styleBuilder.Length && styleBuilder[i] != ';')
                        {
                            i++;
                        }
                        selectorStart = i + 1;
                    }
                    i++;
                }

                // Extract string between} and {
                if (i < styleBuilder.Length)
                {
                    int definitionStart = i;

                    // Find end of Style section
                    while (i < styleBuilder.Length && styleBuilder[i] != '}')
                    {
                        i++;
                    }

                    // Process style section
                    // Verify that pattern is not empty
                    if (i - definitionStart > 2)
                    {
                        AddStyleDefinition(styleBuilder.ToString(selectorStart, definitionStart - selectorStart),
                                styleBuilder.ToString(definitionStart + 1, i - definitionStart - 1));
                    }
                    // A body with no closing '}' ends the loop here, because i has reached the
                    // end.
                    if (i < styleBuilder.Length)
                    {
                        i++; // Skip '}' character
                    }
                }
            }
        }

        /// <summary>
        /// Removes all comments enclosed into /* */ from a given string.
        /// </summary>
        /// <param name="text">
        /// Input string subject to comment removal.
        /// </param>
        /// <returns>
        /// Input text with comments removed.
        /// </returns>
        private string RemoveComments(string text)
        {
            int i = text.IndexOf("/*");
            if (i < 0)
            {
                return text;
            }
            int j = text.IndexOf("*/", i + 2);
            if (j < 0)
            {
                return text.Substring(0, i);
            }
            return text.Substring(0, i) + " " + RemoveComments(text.Substring(j + 2));
        }

        public void AddStyleDefinition(string selector, string style)
        {
            //  Create a wrapper for a style definition
            selector = selector.Trim().ToLower();
            style = style.Trim().ToLower();
            if (selector.Length == 0 || style.Length == 0)
            {
                return;
            }
            if (_stylesheet == null)
            {
                _stylesheet = new List<StyleDefinition>();
            }

            // We may have comma-separated selectors.
            // Need to treat them as separate selector definitions with the same style.
            // Example: H1, H2, H3 {font-weight:bold}
            string[] selectors = selector.Split(',');
            // "H1, H2" adds two definitions that share the same style string. Empty parts such as
            // "H1,,H2" are skipped.
            for (int i = 0; i < selectors.Length; i++)
            {
                //  Check spaces in selectors
                string sel = selectors[i].Trim();
                if (sel.Length > 0)
                {
                    _stylesheet.Add(new StyleDefinition(sel, style));
                }
            }
        }

        /// <summary>
        /// Searches a collection of style definitions for specific one.
        /// </summary>
        /// <param name="styleName">
        /// String representing a requested style name. Can consist of several space-separated selector definitions
        /// </param>
        /// <param name="htmlElementContext">
        /// </param>
        /// <returns>
        /// String representing a combined style for the given names.
        /// Returns null if no style definition matches.
        /// </returns>
        public string GetStyle(string styleName, List<XmlElement> htmlElementContext)
        {
            if (_stylesheet != null)
            {
                // Loop through all available styles
                for (int i = _stylesheet.Count - 1; i >= 0; i--)
                {
                    // Loop through selectors separated by spaces: "TD TR TH UL OL LU"
                    string[] selectors = _stylesheet[i].selector.Split(' ');

                    // Only the last space-separated selector part is tested, against the innermost
                    // element in the context. Ancestor parts are ignored.
                    int selectorIndex = selectors.Length - 1;

                    string selectorName = selectors[selectorIndex].Trim();
                    // The context list must not be empty, or the index here is out of range.
                    if (MatchSelector(selectorName, htmlElementContext[htmlElementContext.Count - 1]))
                    {
                        return _stylesheet[i].styleValue;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Tries to match a given selector with a context of element from a tree branch.
        /// </summary>
        /// <param name="selectorName">
        /// Full or partial selector, possibly containing element#class partitions in any combination
        /// </param>
        /// <param name="htmlElement">
        /// An element for which style is currently determined
        /// </param>
        /// <returns>
        /// True if selector is matching the context.
        /// </returns>
        private bool MatchSelector(
            string selectorName,
            XmlElement htmlElement)
        {
            if (selectorName.Length == 0)
            {
                return false;
            }

            // Parse selector expression

            // Find '.' or '#' separators
            int iDot = selectorName.IndexOf('.');
            int iSharp = selectorName.IndexOf('#');
            string selectorTag = null;
            string selectorClass = null;
            string selectorId = null;

            // A '.' is checked before '#', so "p.a#b" is read as tag "p" with class "a#b".
            if (iDot >= 0)
            {
                if (iDot > 0) // Selector includes element name
                {
                    selectorTag = selectorName.Substring(0, iDot);
                }
                selectorClass = selectorName.Substring(iDot + 1);
            }
            else if (iSharp >= 0)
            {
                if (iSharp > 0) // Selector includes element name
                {
                    selectorTag = selectorName.Substring(0, iSharp);
                }
                selectorId = selectorName.Substring(iSharp + 1);
            }
            else
            {
                selectorTag = selectorName;
            }

            if (selectorTag != null && selectorTag != htmlElement.LocalName)
            {
                return false;
            }
            if (selectorId != null && HtmlToXamlConverter.GetAttribute(htmlElement, "id") != selectorId)
            {
                return false;
            }
            // The class must equal the whole class attribute, so an element with class "a b" does
            // not match ".a".
            if (selectorClass != null && HtmlToXamlConverter.GetAttribute(htmlElement, "class") != selectorClass)
            {
                return false;
            }

            return true;
        }

        #endregion Private methods

        //  Private classes
        #region Private classes

        /// <summary>
        /// Style definition taken from "style" attribute of some element.
        /// </summary>
        private sealed class StyleDefinition
        {
            public StyleDefinition(string selector, string styleValue)
            {
                this.selector = selector;
                this.styleValue = styleValue;
            }

            public string selector;

            public string styleValue;
        }

        #endregion Private classes

        //  Private fields
        #region Private fields
        // Stylesheet as a collection of individual style definitions
        // for elements and element#class combinations
        private List<StyleDefinition> _stylesheet;

        #endregion Private fields
    }
}
