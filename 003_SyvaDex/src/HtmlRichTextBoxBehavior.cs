/*
 * Shows an HTML string, set through the attached Text property on a RichTextBox, as a FlowDocument
 * whose links open outside the application. When the property changes, the callback converts the
 * HTML to XAML, parses it, and attaches the navigation handler to each Hyperlink in the document's
 * logical tree before assigning the document. Failures are logged. A clicked link is started as a
 * process only when its URI is absolute http, https or mailto; any other link shows a message.
 */
namespace SyvaDex
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Markup;
    using System.Windows.Navigation;

    public sealed partial class HtmlRichTextBoxBehavior : DependencyObject
    {
        static HtmlRichTextBoxBehavior()
        {
            TextProperty = DependencyProperty.RegisterAttached("Text", typeof(string), typeof(HtmlRichTextBoxBehavior), new UIPropertyMetadata(default(string), (_, uiPropertyArgs) =>
            {
                try
                {
                    var richTextBox = (RichTextBox) _;
                    // A null value is treated as an empty string. The `as` cast yields null when
                    // the parsed root is not a FlowDocument.
                    var document = XamlReader.Parse(HtmlToXamlConverter.ConvertHtmlToXaml((uiPropertyArgs.NewValue ?? string.Empty).ToString(), true)) as FlowDocument;
                    Init(document);
                    richTextBox.Document = document;
                }
                catch (Exception e)
                {
                    UFT_Helper.LogException(e);
                }
            }));
        }

        public HtmlRichTextBoxBehavior() { }


        public static readonly DependencyProperty TextProperty;

        public static string GetText(RichTextBox d)
        {
            return (string) d.GetValue(TextProperty);
        }

        public static void SetText(RichTextBox d, string value)
        {
            d.SetValue(TextProperty, value);
        }



        private static void Init(FlowDocument flowDocument)
        {
            if (flowDocument == null) { return; }

            // Walks the logical tree rather than the visual one. ToList materialises the
            // hyperlinks before any handler is subscribed.
            FindVisualChildern<DependencyObject>(flowDocument)
                .OfType<Hyperlink>()
                .ToList()
                .ForEach(h => h.RequestNavigate += OnRequestNavigate);
        }

        private static IEnumerable<DependencyObject> FindVisualChildern<T>(DependencyObject dependencyObject)
        {
            // Returns the direct children followed by all their descendants, found recursively.
            // Children that are not DependencyObjects, such as plain strings, are dropped.
            var children = LogicalTreeHelper.GetChildren(dependencyObject).OfType<DependencyObject>().ToList();
            return children
                .Concat(children
                    .SelectMany(child => FindVisualChildern<T>(child)));
        }

        private static void OnRequestNavigate(object _, RequestNavigateEventArgs uiPropertyArgs)
        {
            try
            {
                // The absolute check must come first, because reading Scheme on a relative Uri
                // throws.
                if (uiPropertyArgs.Uri.IsAbsoluteUri && IsWebOrMailLink(uiPropertyArgs.Uri))
                {
                    SyreVex.ApiUtils.Safe_StartProcess(uiPropertyArgs.Uri.AbsoluteUri);
                    // Handled is set only after a successful launch.
                    uiPropertyArgs.Handled = true;
                }
                else
                {
                    UFT_Helper.ShowLogMessage("SyvaDex_can_not_open_invalid_link", string.Empty);
                }
            }
            catch (Exception e)
            {
                UFT_Helper.LogException(e);
            }
        }

        private static bool IsWebOrMailLink(Uri uri)
        {
            return uri.Scheme == Uri.UriSchemeHttp
                || uri.Scheme == Uri.UriSchemeHttps
                || uri.Scheme == Uri.UriSchemeMailto;
        }
    }
}
