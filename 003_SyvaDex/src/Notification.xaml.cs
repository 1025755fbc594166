using System;
using System.Windows;
using System.Windows.Media;

using MilaBex;
using System.Windows.Markup;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace SyvaDex;

/// <summary>
/// This Lets us now maintain the serial order of notification
/// by maintaining a instance reference variable
/// </summary>
public sealed partial class Notification : Window, IComponentConnector
{
    int refiId = 0;
    public System.Windows.Media.Animation.Storyboard notifAnimFinish;
    NorenConstants.NotifyType _NotifyType;
    public bool animFinished = false;
    public bool isUserClick = false;


    #region Properties

    string _Message;
    public string Message
    {
        get { return _Message; }
        set
        {
            _Message = value;
        }
    }
    SolidColorBrush _BackColor;
    public SolidColorBrush BackColor
    {
        get { return _BackColor; }
        set
        {
            _BackColor = value;
        }
    }

    string _NotifyImage;
    public string NotifyImage
    {
        get { return _NotifyImage; }
        set
        {
            _NotifyImage = value;
        }
    }

    #endregion

    /// <summary>
    /// Sets the backcolor and notify image based on type of notification
    /// </summary>
    public void ResolveNotificationColor(NorenConstants.NotifyType notifyType)
    {
        _NotifyType = notifyType;
        NotifyImage = "info.png";
        switch (notifyType)
        {
            case NorenConstants.NotifyType.information:
                BackColor = NotifyManager.loginfoclr;
                NotifyImage = "informationImage.png";
                break;
            case NorenConstants.NotifyType.warning:
                BackColor = NotifyManager.logwarnclr;
                NotifyImage = "warning-sign.png";
                break;
            case NorenConstants.NotifyType.error:
                BackColor = NotifyManager.logerrorclr;
                NotifyImage = "info.png";
                break;
            case NorenConstants.NotifyType.success:
                BackColor = NotifyManager.logsuccessclr;
                NotifyImage = "checkMark.png";
                break;
        }

    }

    public Notification(string message, NorenConstants.NotifyType notifyType)
    {
        InitializeComponent();
        Message = message;
        // set the colors based on notification type
        ResolveNotificationColor(notifyType);
        notifAnimFinish =
                (System.Windows.Media.Animation.Storyboard)this.TryFindResource("notifyFinishAnim");
        this.DataContext = this;
        //attach the event when window is not shown and close button pressed
        Closing += NotifyManager.App_Exit;
        // attach resize event
        base.SizeChanged += this.Notification_SizeChanged;
    }

    public void Notification_SizeChanged(object sender, SizeChangedEventArgs e)
    {
        try
        {
            if (animFinished)
                return;
            setPosition();
        }
        catch (Exception ex)
        {
        }
    }

    /// <summary>
    /// Sets window relative position depending on instance number
    /// </summary>
    public void setPosition()
    {
        try
        {
            double left = System.Windows.SystemParameters.WorkArea.Width - this.ActualWidth - 7;
            double top = System.Windows.SystemParameters.WorkArea.Height - (this.ActualHeight * refiId) - (7 * refiId);
            base.Left = left;
            base.Top = top - this.Height;
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Sets the instance number of notification and window name
    /// </summary>
    public void setPosition(int winInst, string winName)
    {
        try
        {
            refiId = winInst;
            this.Name = winName;
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Handles user close click
    /// plays close animation if window is not in close stage
    /// if its already in close stage user then close is called
    /// </summary>
    public void close_Click(object sender, RoutedEventArgs e)
    {
        if (isUserClick)
            return;
        try
        {
            if (!animFinished)
            {
                isUserClick = true;
                //play the hide animation
                notifAnimFinish.Begin(this);
            }
            else
            {
                // close is called so that it can free memory
                if (this.IsVisible)
                    this.Close();
            }
        }
        catch (Exception)
        { }
    }

    /// <summary>
    /// Called when animation is complete
    /// sets animFinished to true and closes the window
    /// </summary>
    void NotifyFinishAnimationComplete(object sender, EventArgs e)
    {
        try
        {
            animFinished = true;
            if (this.IsVisible)
                this.Close();
        }
        catch (Exception)
        {
        }
    }

    #region WPF Region

    #endregion
}
