/*
 * Names the token kinds of HTML markup, including end of input.
 */
namespace SyvaDex
{
    internal enum HtmlTokenType { OpeningTagStart, ClosingTagStart, TagEnd, EmptyTagEnd, EqualSign, Name, Atom, Text, Comment, EOF };
}
