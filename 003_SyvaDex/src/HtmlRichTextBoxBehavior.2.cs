/*
 * Walks a dependency object's logical tree lazily, yielding every descendant depth-first.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace SyvaDex
{
    public sealed partial class HtmlRichTextBoxBehavior : DependencyObject
    {
        /// <summary>
        /// Each nested level adds one more iterator, so cost grows with tree depth; OfType drops
        /// logical children that are not DependencyObjects, such as plain strings.
        /// </summary>
        private static IEnumerable<DependencyObject> GetAllChildren(DependencyObject d)
        {
            foreach (DependencyObject child in LogicalTreeHelper.GetChildren(d).OfType<DependencyObject>())
            {
                // The parent is yielded before its own descendants, which gives pre-order.
                yield return child;
                foreach (DependencyObject descendant in GetAllChildren(child))
                {
                    yield return descendant;
                }
            }
        }
    }
}
