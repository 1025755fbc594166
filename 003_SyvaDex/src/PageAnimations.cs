/*
 * Extension methods that build a Storyboard from a horizontal slide across the page's window width
 * and an opacity animation, start it on the page, and return a task that finishes after the same
 * number of seconds, so callers can await the transition.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace SyvaDex;

public static class PageAnimations
{
    public static async Task showPageWithSlideFromRight(this Page page, float seconds)
    {
        Storyboard sb_show = new Storyboard();
        sb_show.AddHorizontalSlideLeftInAnimation(seconds, page.WindowWidth,0.9f);
        sb_show.AddOpacityAnimation(seconds, true);

        sb_show.Begin(page);

        page.Visibility = Visibility.Visible;
        // Storyboard.Begin returns at once, so this delay is what makes the await last as long as
        // the animation; 0.35 seconds becomes 350 ms, and any fraction of a millisecond is
        // truncated.
        await Task.Delay((int)(seconds * 1000));
    }

    public static async Task hidePageWithSlideToRight(this Page page, float seconds)
    {
        Storyboard sb_hide = new Storyboard();
        sb_hide.AddHorizontalSlideLeftOutAnimation(seconds, page.WindowWidth, 0.9f);
        sb_hide.AddOpacityAnimation(seconds);

        sb_hide.Begin(page);

        page.Visibility = Visibility.Visible;
        await Task.Delay((int)(seconds * 1000));
    }

}
