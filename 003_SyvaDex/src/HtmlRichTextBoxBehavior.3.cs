/*
 * Walks the logical tree below a given element lazily and depth-first, yielding every descendant
 * that is a DependencyObject.
 */
using System.Windows;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Media.Animation;
using DevExpress.Xpf.RichEdit;

namespace SyvaDex
{
    public sealed partial class HtmlRichTextBoxBehavior : DependencyObject
    {
        private static IEnumerable<DependencyObject> GetChildLogicalOrVisualChildren(DependencyObject parent)
        {
            foreach (DependencyObject obj in LogicalTreeHelper.GetChildren(parent).OfType<DependencyObject>())
            {
                yield return obj;

                // Recursing right after yielding a node gives pre-order: each node comes before
                // its own descendants, and each level of depth adds a nested iterator.
                foreach (DependencyObject child in GetChildLogicalOrVisualChildren(obj))
                    yield return child;
            }
        }
    }
}
