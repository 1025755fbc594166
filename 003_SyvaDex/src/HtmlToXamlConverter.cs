/*
 * Turns HTML text into the markup of a XAML FlowDocument or Section in two passes. ParseHtml
 * drives the Lexer's tokens into an XmlElement tree held under one synthetic "html" root, using a
 * stack of open elements; when a script or style tag opens, it sets the lexer's RawTextEnd. A
 * CssStylesheet is built from that tree, and AddBlockContent and AddInline then walk it
 * recursively. Each XAML element comes from AddXamlElement, which applies formatting through
 * SetStyle and SetColor. Both walks share one context list, pushed on entering an HTML element and
 * popped on leaving it, so it always holds the ancestor chain of the node being converted.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml;

namespace SyvaDex
{
    /// <summary>
    /// HTML text to the XAML of a FlowDocument (or of a Section), for HtmlRichTextBoxBehavior. The
    /// HTML is read into an XmlElement tree (tokens of HtmlTokenType), the STYLE sections into a
    /// CssStylesheet. Block elements become Sections, their loose text and inline elements
    /// Paragraphs; b/strong, i/em, u, a, br, span and font become Bold, Italic, Underline,
    /// Hyperlink, LineBreak and Span. An element's style is its stylesheet style, then its style
    /// attribute (font-weight, font-style, font-size, font-family, color, background-color,
    /// text-decoration, text-align). head, script, style and title show nothing.
    /// </summary>
    internal static class HtmlToXamlConverter
    {
        /// <summary>
        /// Every created element uses this namespace, so the returned markup declares it once on
        /// the root and the children inherit it.
        /// </summary>
        private const string XamlNamespace = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";

        /// <summary>
        /// Void elements are never pushed on the open stack in ParseHtml, so text after a br stays
        /// in the parent instead of becoming the br's child.
        /// </summary>
        private static readonly HashSet<string> EmptyElements = new HashSet<string> { "br", "hr", "img", "meta", "link", "input", "col", "area", "base", "param", "wbr" };
        /// <summary>
        /// Their text is kept undecoded, and the lexer reads it up to the closing tag, so a '&lt;'
        /// inside a script is not taken for a tag.
        /// </summary>
        private static readonly HashSet<string> RawTextElements = new HashSet<string> { "script", "style" };
        /// <summary>
        /// head and title are not block elements, so they reach AddBlockContent's inline filter,
        /// which drops them there.
        /// </summary>
        private static readonly HashSet<string> HiddenElements = new HashSet<string> { "head", "script", "style", "title" };
        /// <summary>
        /// These become Sections in AddBlockContent; met inside an inline element they are
        /// converted inline and followed by a LineBreak. hr is also void, so it gives an empty
        /// Section.
        /// </summary>
        private static readonly HashSet<string> BlockElements = new HashSet<string>
        {
            "html", "body", "p", "div", "h1", "h2", "h3", "h4", "h5", "h6", "ul", "ol", "li", "dl", "dt", "dd",
            "blockquote", "pre", "center", "address", "table", "tbody", "thead", "tfoot", "tr", "td", "th", "hr", "form",
        };
        /// <summary>
        /// FontSize values for headings; AddXamlElement also makes every heading Bold.
        /// </summary>
        private static readonly Dictionary<string, string> HeadingSizes = new Dictionary<string, string>
        {
            ["h1"] = "32", ["h2"] = "24", ["h3"] = "18.72", ["h4"] = "16", ["h5"] = "13.28", ["h6"] = "10.72",
        };

        /// <summary>
        /// Null input is treated as empty text, which yields an empty root element.
        /// </summary>
        public static string ConvertHtmlToXaml(string htmlString, bool asFlowDocument)
        {
            XmlElement html = ParseHtml(htmlString ?? string.Empty);
            // The stylesheet is built from the finished tree before the walk, because style
            // sections can appear anywhere in the document.
            var stylesheet = new CssStylesheet(html);
            XmlDocument xaml = new XmlDocument();
            XmlElement root = xaml.CreateElement(asFlowDocument ? "FlowDocument" : "Section", XamlNamespace);
            xaml.AppendChild(root);
            // The context starts with the root, so stylesheet lookups and the pre test always have
            // at least one ancestor to look at.
            AddBlockContent(root, html, stylesheet, new List<XmlElement> { html });
            return root.OuterXml;
        }

        /// <summary>
        /// The value of an attribute, its name in any case; null when the element has none.
        /// </summary>
        public static string GetAttribute(XmlElement element, string attributeName)
        {
            // ParseHtml already lower-cases attribute names; the case-insensitive compare also
            // lets callers pass a name in any case.
            foreach (XmlAttribute attribute in element.Attributes)
            {
                if (string.Equals(attribute.Name, attributeName, StringComparison.OrdinalIgnoreCase))
                    return attribute.Value;
            }
            return null;
        }

        // Children of a block: blocks as Sections, each run of text and inline elements in one Paragraph.
        private static void AddBlockContent(XmlElement xamlParent, XmlElement htmlElement, CssStylesheet stylesheet, List<XmlElement> context)
        {
            // The open Paragraph for the current run of inline content. Each block child resets
            // it, so "a<div>b</div>c" gives Paragraph(a), Section(Paragraph(b)), Paragraph(c).
            XmlElement paragraph = null;
            for (XmlNode node = htmlElement.FirstChild; node != null; node = node.NextSibling)
            {
                if (node is XmlElement child && BlockElements.Contains(child.LocalName))
                {
                    paragraph = null;
                    context.Add(child);
                    XmlElement section = AddXamlElement(xamlParent, "Section", child, stylesheet, context);
                    AddBlockContent(section, child, stylesheet, context);
                    context.RemoveAt(context.Count - 1);
                    continue;
                }
                // Whitespace-only text is dropped only while no Paragraph is open, so indentation
                // between blocks makes no empty Paragraph, while a space between two words is
                // kept.
                if (node is XmlText text && text.Value.Trim().Length == 0 && paragraph == null)
                    continue;
                // Only text nodes and non-hidden elements pass this test; hidden elements and any
                // other node kinds are skipped.
                if (!(node is XmlText) && !(node is XmlElement hidden && !HiddenElements.Contains(hidden.LocalName)))
                    continue;
                // The Paragraph is created lazily, when the first inline node of a run arrives.
                if (paragraph == null)
                    paragraph = (XmlElement)xamlParent.AppendChild(xamlParent.OwnerDocument.CreateElement("Paragraph", XamlNamespace));
                AddInline(paragraph, node, stylesheet, context);
            }
        }

        private static void AddInline(XmlElement xamlParent, XmlNode node, CssStylesheet stylesheet, List<XmlElement> context)
        {
            if (node is XmlText text)
            {
                // A pre anywhere among the ancestors keeps whitespace verbatim. Elsewhere
                // whitespace is collapsed per text node, so "a \n  b" becomes "a b".
                string value = context.Exists(e => e.LocalName == "pre") ? text.Value : CollapseSpaces(text.Value);
                // Collapsing never empties non-empty text, so only an empty text node is skipped;
                // whitespace alone still gives a single-space Run.
                if (value.Length == 0)
                    return;
                XmlElement run = (XmlElement)xamlParent.AppendChild(xamlParent.OwnerDocument.CreateElement("Run", XamlNamespace));
                run.InnerText = value;
                return;
            }
            var element = (XmlElement)node;
            if (HiddenElements.Contains(element.LocalName))
                return;
            if (element.LocalName == "br")
            {
                xamlParent.AppendChild(xamlParent.OwnerDocument.CreateElement("LineBreak", XamlNamespace));
                return;
            }
            // An a becomes a Span when the immediate XAML parent is already a Hyperlink; unknown
            // elements such as font or span also become Spans.
            string xamlName = element.LocalName switch
            {
                "b" or "strong" => "Bold",
                "i" or "em" => "Italic",
                "u" => "Underline",
                "a" when xamlParent.LocalName != "Hyperlink" => "Hyperlink",
                _ => "Span",
            };
            // The element is pushed before AddXamlElement, so the stylesheet sees it as the last
            // entry of the context.
            context.Add(element);
            XmlElement span = AddXamlElement(xamlParent, xamlName, element, stylesheet, context);
            // Only an href that parses as an absolute URI sets NavigateUri; a relative or missing
            // href leaves a Hyperlink with no target.
            if (xamlName == "Hyperlink" && Uri.TryCreate(GetAttribute(element, "href") ?? string.Empty, UriKind.Absolute, out Uri uri))
                span.SetAttribute("NavigateUri", uri.AbsoluteUri);
            for (XmlNode child = element.FirstChild; child != null; child = child.NextSibling)
                AddInline(span, child, stylesheet, context);
            // A block inside an inline element ends its line.
            if (BlockElements.Contains(element.LocalName))
                xamlParent.AppendChild(xamlParent.OwnerDocument.CreateElement("LineBreak", XamlNamespace));
            // Popping here restores the context to the parent's ancestor chain before the next
            // sibling is handled.
            context.RemoveAt(context.Count - 1);
        }

        // A XAML element with the HTML element's formatting: its own meaning, then its stylesheet style, then its style attribute.
        private static XmlElement AddXamlElement(XmlElement xamlParent, string xamlName, XmlElement htmlElement, CssStylesheet stylesheet, List<XmlElement> context)
        {
            // Attributes are set in order, and a later SetAttribute overwrites an earlier one. So
            // the style attribute beats the stylesheet, which beats the element's own meaning: <h1
            // style="font-size:10px"> ends with FontSize 10, not 32.
            XmlElement element = (XmlElement)xamlParent.AppendChild(xamlParent.OwnerDocument.CreateElement(xamlName, XamlNamespace));
            string name = htmlElement.LocalName;
            if (HeadingSizes.TryGetValue(name, out string size))
            {
                element.SetAttribute("FontSize", size);
                element.SetAttribute("FontWeight", "Bold");
            }
            if ((name == "s" || name == "strike" || name == "del") && xamlName != "Section")
                element.SetAttribute("TextDecorations", "Strikethrough");
            if (name == "pre")
                element.SetAttribute("FontFamily", "Courier New");
            if (name == "center")
                element.SetAttribute("TextAlignment", "Center");
            // font's color and face go through SetColor and SetStyle, so they get the same checks
            // as CSS values.
            if (name == "font")
            {
                SetColor(element, "Foreground", GetAttribute(htmlElement, "color"));
                SetStyle(element, "font-family", GetAttribute(htmlElement, "face"));
            }
            string style = stylesheet.GetStyle(name, context) + ";" + GetAttribute(htmlElement, "style");
            foreach (string declaration in style.Split(';'))
            {
                int colon = declaration.IndexOf(':');
                // A declaration with no colon, or one starting with a colon, is ignored.
                if (colon > 0)
                    SetStyle(element, declaration.Substring(0, colon).Trim().ToLowerInvariant(), declaration.Substring(colon + 1).Trim());
            }
            return element;
        }

        private static void SetStyle(XmlElement element, string property, string value)
        {
            // Empty values and any property not named in the switch below set nothing.
            if (string.IsNullOrWhiteSpace(value))
                return;
            string lower = value.ToLowerInvariant();
            switch (property)
            {
                case "font-weight":
                    // A numeric weight of 600 or more means Bold, so 700 is Bold; 400 sets
                    // nothing, since only the word "normal" sets Normal.
                    if (lower == "bold" || lower == "bolder" || (int.TryParse(lower, out int weight) && weight >= 600))
                        element.SetAttribute("FontWeight", "Bold");
                    else if (lower == "normal")
                        element.SetAttribute("FontWeight", "Normal");
                    break;
                case "font-style":
                    // Any value other than italic or oblique, including unknown ones, sets Normal.
                    element.SetAttribute("FontStyle", lower == "italic" || lower == "oblique" ? "Italic" : "Normal");
                    break;
                case "font-size":
                    // Points are converted at 96/72 pixels each, so 12pt gives 16. A px or
                    // unitless value is used as is; em or % values fail to parse and set nothing,
                    // as do zero and negative sizes.
                    double factor = lower.EndsWith("pt") ? 96.0 / 72.0 : 1.0;
                    if (double.TryParse(lower.Replace("pt", string.Empty).Replace("px", string.Empty), NumberStyles.Float, CultureInfo.InvariantCulture, out double pixels) && pixels > 0)
                        element.SetAttribute("FontSize", (pixels * factor).ToString(CultureInfo.InvariantCulture));
                    break;
                case "font-family":
                    // Quotes are stripped so a quoted family name reaches FontFamily bare.
                    element.SetAttribute("FontFamily", value.Replace("\"", string.Empty).Replace("'", string.Empty));
                    break;
                case "color":
                    SetColor(element, "Foreground", lower);
                    break;
                case "background-color":
                // The background shorthand is handled as a colour; SetColor drops anything that is
                // not a plain colour.
                case "background":
                    SetColor(element, "Background", lower);
                    break;
                case "text-decoration":
                    // A Section has no TextDecorations.
                    if (element.LocalName == "Section")
                        break;
                    // When both words appear, underline wins.
                    if (lower.Contains("underline"))
                        element.SetAttribute("TextDecorations", "Underline");
                    else if (lower.Contains("line-through"))
                        element.SetAttribute("TextDecorations", "Strikethrough");
                    break;
                case "text-align":
                    // Alignment is applied only to Sections and is capitalised for XAML, so
                    // "justify" becomes "Justify".
                    if (element.LocalName == "Section" && (lower == "left" || lower == "right" || lower == "center" || lower == "justify"))
                        element.SetAttribute("TextAlignment", char.ToUpperInvariant(lower[0]) + lower.Substring(1));
                    break;
            }
        }

        // Only a #rgb/#rrggbb value or a known colour name is set (as #rrggbb), so the XAML always parses.
        private static void SetColor(XmlElement element, string attribute, string value)
        {
            if (string.IsNullOrWhiteSpace(value))
                return;
            value = value.Trim();
            // Three-digit form is expanded by doubling each digit, so #f80 becomes #ff8800; the
            // hex check rejects values such as #zzz.
            if (value.StartsWith("#") && (value.Length == 4 || value.Length == 7) && int.TryParse(value.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out _))
            {
                element.SetAttribute(attribute, value.Length == 7 ? value : "#" + value[1] + value[1] + value[2] + value[2] + value[3] + value[3]);
                return;
            }
            // A name that is not a known colour, or a form such as rgb(...), sets nothing.
            System.Drawing.Color color = System.Drawing.Color.FromName(value);
            if (color.IsKnownColor)
                element.SetAttribute(attribute, string.Format(CultureInfo.InvariantCulture, "#{0:X2}{1:X2}{2:X2}", color.R, color.G, color.B));
        }

        /// <summary>
        /// Each whitespace run becomes one space, including at the ends: "\n  Hello \t world" gives
        /// " Hello world".
        /// </summary>
        private static string CollapseSpaces(string text)
        {
            var builder = new StringBuilder(text.Length);
            foreach (char c in text)
            {
                bool space = char.IsWhiteSpace(c);
                if (!space || builder.Length == 0 || builder[builder.Length - 1] != ' ')
                    builder.Append(space ? ' ' : c);
            }
            return builder.ToString();
        }

        // The HTML as an element tree under one "html" element: names in lower case, entities
        // decoded, unclosed elements closed by the closing tag of an ancestor or by the end.
        private static XmlElement ParseHtml(string html)
        {
            var document = new XmlDocument();
            // The synthetic root stands in for the html element. A real <html> tag is skipped,
            // along with its attributes, and body becomes a child of the root.
            XmlElement root = document.CreateElement("html");
            document.AppendChild(root);
            // The top of the stack is the innermost open element; text and new elements are
            // appended to it.
            var open = new Stack<XmlElement>();
            open.Push(root);
            var lexer = new Lexer(html);
            for (HtmlTokenType token = lexer.Next(); token != HtmlTokenType.EOF; token = lexer.Next())
            {
                XmlElement current = open.Peek();
                switch (token)
                {
                    case HtmlTokenType.Text:
                        // Outside script and style, entities are decoded, so "&amp;" becomes "&".
                        current.AppendChild(document.CreateTextNode(RawTextElements.Contains(current.LocalName) ? lexer.Value : System.Net.WebUtility.HtmlDecode(lexer.Value)));
                        break;
                    case HtmlTokenType.Comment:
                        // A STYLE section may wrap its rules in a comment.
                        if (current.LocalName == "style")
                            current.AppendChild(document.CreateTextNode(lexer.Value));
                        break;
                    case HtmlTokenType.OpeningTagStart:
                        XmlElement element = CreateElement(document, lexer.Value);
                        // ReadAttributes consumes tokens through the tag's end, so the loop
                        // resumes after the '>'.
                        HtmlTokenType end = ReadAttributes(lexer, element);
                        // The root stands for the html element itself.
                        if (element.LocalName == root.LocalName)
                            break;
                        current.AppendChild(element);
                        // A self-closing tag or a void element is not pushed, so it never takes
                        // children.
                        if (end != HtmlTokenType.EmptyTagEnd && !EmptyElements.Contains(element.LocalName))
                        {
                            open.Push(element);
                            // Set after the push, so the lexer's next call returns everything up
                            // to "</script" or "</style" as one Text token.
                            if (RawTextElements.Contains(element.LocalName))
                                lexer.RawTextEnd = "</" + element.LocalName;
                        }
                        break;
                    case HtmlTokenType.ClosingTagStart:
                        string name = lexer.Value.ToLowerInvariant();
                        // Anything after the name in a closing tag is skipped up to its '>'.
                        while ((token = lexer.Next()) != HtmlTokenType.TagEnd && token != HtmlTokenType.EOF)
                        {
                        }
                        // Only a name that is open below the top is closed, along with every
                        // element above it: "<b><i>x</b>y" closes i with b, and y goes to b's
                        // parent. A stray closing tag does nothing, and the root is never popped.
                        if (Array.Exists(open.ToArray(), e => e.LocalName == name && e != root))
                        {
                            while (open.Pop().LocalName != name)
                            {
                            }
                        }
                        break;
                }
            }
            return root;
        }

        private static XmlElement CreateElement(XmlDocument document, string name)
        {
            name = name.ToLowerInvariant();
            try
            {
                // Names that XML cannot hold, such as "o:p", become span instead.
                return document.CreateElement(XmlConvert.VerifyNCName(name));
            }
            catch (XmlException)
            {
                return document.CreateElement("span");
            }
        }

        // Name [= value] pairs up to the end of the tag; returns TagEnd, EmptyTagEnd or EOF.
        private static HtmlTokenType ReadAttributes(Lexer lexer, XmlElement element)
        {
            // The name of an attribute still waiting for its value. "<td nowrap width=5>" gives
            // nowrap="nowrap" and width="5"; an unquoted value arrives as a Name token, a quoted
            // one as an Atom, and both are entity-decoded.
            string attribute = null;
            bool afterEqual = false;
            for (HtmlTokenType token = lexer.Next(); ; token = lexer.Next())
            {
                switch (token)
                {
                    case HtmlTokenType.Name:
                    case HtmlTokenType.Atom:
                        if (afterEqual && attribute != null)
                        {
                            SetAttribute(element, attribute, System.Net.WebUtility.HtmlDecode(lexer.Value));
                            attribute = null;
                        }
                        else
                        {
                            // A name followed by another name, with no '=' between, takes its own
                            // name as its value.
                            if (attribute != null)
                                SetAttribute(element, attribute, attribute);
                            attribute = lexer.Value.ToLowerInvariant();
                        }
                        afterEqual = false;
                        break;
                    case HtmlTokenType.EqualSign:
                        afterEqual = true;
                        break;
                    // Only TagEnd, EmptyTagEnd and EOF reach here, because NextInTag returns no
                    // other tokens; any name still waiting is stored first.
                    default:
                        if (attribute != null)
                            SetAttribute(element, attribute, attribute);
                        return token;
                }
            }
        }

        private static void SetAttribute(XmlElement element, string name, string value)
        {
            try
            {
                element.SetAttribute(XmlConvert.VerifyNCName(name), value);
            }
            catch (XmlException)
            {
                // A name XML cannot hold (e.g. "@click") is dropped.
            }
        }

        /// <summary>
        /// Splits HTML into tokens: outside a tag Text, Comment, OpeningTagStart and
        /// ClosingTagStart (Value the tag name); inside a tag Name, EqualSign, Atom (a quoted
        /// value), TagEnd and EmptyTagEnd. Text of script/style runs up to their closing tag.
        /// </summary>
        private sealed class Lexer
        {
            private readonly string _html;
            private int _pos;
            /// <summary>
            /// While set, tokens come from NextInTag; it is cleared by the tag's '&gt;' or "/&gt;".
            /// </summary>
            private bool _inTag;

            public string Value;
            /// <summary>
            /// A one-shot marker: Next clears it after the raw text is read.
            /// </summary>
            public string RawTextEnd;

            public Lexer(string html)
            {
                _html = html;
            }

            public HtmlTokenType Next()
            {
                // Value is reset for each token, so tokens without text carry an empty Value.
                Value = string.Empty;
                if (_inTag)
                    return NextInTag();
                if (_pos >= _html.Length)
                    return HtmlTokenType.EOF;
                if (RawTextEnd != null)
                {
                    // The search ignores case, so </SCRIPT> also ends raw text; with no closing
                    // tag the rest of the input is one Text token.
                    int end = _html.IndexOf(RawTextEnd, _pos, StringComparison.OrdinalIgnoreCase);
                    end = end < 0 ? _html.Length : end;
                    RawTextEnd = null;
                    // Empty raw text, as in "<style></style>", falls through to normal lexing of
                    // the closing tag.
                    if (end > _pos)
                        return Take(end, HtmlTokenType.Text);
                }
                if (At("<!--"))
                {
                    // An unterminated comment runs to the end of the input.
                    int end = _html.IndexOf("-->", _pos + 4, StringComparison.Ordinal);
                    Value = end < 0 ? _html.Substring(_pos + 4) : _html.Substring(_pos + 4, end - _pos - 4);
                    _pos = end < 0 ? _html.Length : end + 3;
                    return HtmlTokenType.Comment;
                }
                // Declarations such as a doctype or processing instruction are returned as a
                // Comment with an empty Value.
                if (At("<!") || At("<?"))
                {
                    int end = _html.IndexOf('>', _pos);
                    _pos = end < 0 ? _html.Length : end + 1;
                    return HtmlTokenType.Comment;
                }
                // A tag needs a letter right after '<' or "</", so "a < b" stays text.
                if (At("</") && _pos + 2 < _html.Length && char.IsLetter(_html[_pos + 2]))
                {
                    _pos += 2;
                    _inTag = true;
                    return TakeName(HtmlTokenType.ClosingTagStart);
                }
                if (At("<") && _pos + 1 < _html.Length && char.IsLetter(_html[_pos + 1]))
                {
                    _pos += 1;
                    _inTag = true;
                    return TakeName(HtmlTokenType.OpeningTagStart);
                }
                // Scanning starts one past _pos, so a '<' that opened nothing is consumed as text
                // and the lexer always moves forward; "1<2" is a single Text token.
                int next = _pos + 1;
                while (next < _html.Length && !(_html[next] == '<' && next + 1 < _html.Length && (char.IsLetter(_html[next + 1]) || "/!?".IndexOf(_html[next + 1]) >= 0)))
                    next++;
                return Take(next, HtmlTokenType.Text);
            }

            private HtmlTokenType NextInTag()
            {
                while (_pos < _html.Length && char.IsWhiteSpace(_html[_pos]))
                    _pos++;
                // Input ending inside a tag yields EOF with _inTag still set.
                if (_pos >= _html.Length)
                    return HtmlTokenType.EOF;
                char c = _html[_pos];
                if (c == '>')
                {
                    _pos++;
                    _inTag = false;
                    return HtmlTokenType.TagEnd;
                }
                if (At("/>"))
                {
                    _pos += 2;
                    _inTag = false;
                    return HtmlTokenType.EmptyTagEnd;
                }
                if (c == '=')
                {
                    _pos++;
                    return HtmlTokenType.EqualSign;
                }
                if (c == '"' || c == '\'')
                {
                    // A quoted value ends at the matching quote; an unterminated one runs to the
                    // end of the input.
                    int end = _html.IndexOf(c, _pos + 1);
                    end = end < 0 ? _html.Length : end;
                    Value = _html.Substring(_pos + 1, end - _pos - 1);
                    _pos = Math.Min(end + 1, _html.Length);
                    return HtmlTokenType.Atom;
                }
                // A stray '/' inside a tag, as in "<a / href=x>", is skipped.
                if (c == '/')
                {
                    _pos++;
                    return NextInTag();
                }
                return TakeName(HtmlTokenType.Name);
            }

            private HtmlTokenType TakeName(HtmlTokenType token)
            {
                int end = _pos;
                // A name stops at whitespace, '=', '>', a quote, or "/>", so "<br/>" gives "br"
                // followed by EmptyTagEnd.
                while (end < _html.Length && !char.IsWhiteSpace(_html[end]) && "=>\"'".IndexOf(_html[end]) < 0 && !(_html[end] == '/' && end + 1 < _html.Length && _html[end + 1] == '>'))
                    end++;
                return Take(end, token);
            }

            private HtmlTokenType Take(int end, HtmlTokenType token)
            {
                Value = _html.Substring(_pos, end - _pos);
                _pos = end;
                return token;
            }

            /// <summary>
            /// True when the input at _pos begins with the given text, compared ordinally.
            /// </summary>
            private bool At(string text) => string.CompareOrdinal(_html, _pos, text, 0, text.Length) == 0;
        }
    }
}
