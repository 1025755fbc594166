// Stand-in for FontAwesome.Sharp: the icon names that the program picks (view models and converters).
namespace FontAwesome.Sharp
{
    public enum IconChar
    {
        None,
        ArrowRightArrowLeft,
        CircleChevronDown,
        CircleChevronUp,
        Eye,
        EyeSlash,
        Plus,
        SquarePlus,
        StreetView,
        Xmark
    }
}
