/*
 * Declares enums for accept/reject modes, message categories and page animations; slide-in
 * directions carry the explicit values 0 to 3.
 */
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace SyvaDex
{
    public enum BluAcceptRejectMode { Blu, Line, SubLine, CancelBlu } 
    public enum MsgType {TRADINGCALLBUY, TRADINGCALLSELL, RESEARCHCALL, ADMINMSG, SCRIPALERT, GTT, PEAKALERT, EXCHMESSAGE, TURNOVEREXPO, }
    public enum PageAnimation { None, SlideAndFadeInFromRight, SlideAndFadeOutToLeft }
    public enum AnimationSlideInDirection
    {
        Left = 0,
        Right = 1,
        Top = 2,
        Bottom = 3
    }
}
