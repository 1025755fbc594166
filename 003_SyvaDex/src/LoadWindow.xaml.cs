using MilaBex;
using SyreVex;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace SyvaDex
{
    // <summary>  
    // Interaction logic for LoadWindow.xaml  
    // </summary>
    public sealed partial class LoadWindow : UFT_Window
    {
        private DispatcherTimer displayTimer;
        private double MainWindowPosX;
        private double MainWindowPosY;

        // <summary>  
        // LoadWindowのコンストラクタ。初期化、タイマーの設定、ディスプレイ情報！
        // Constructor of LoadWindow. Initialization, timer setting, display information!
        // </summary>  
        // <param name="message">The message content。メッセージの内容</param>  
        // <param name="posX">X-axis position。X座標位置</param>  
        // <param name="posY">Y-axis position。Y座標位置</param>  
        public LoadWindow(string message, double posX, double posY)
        {
            InitializeComponent();
            displayTimer = new DispatcherTimer();
            // The timer is started in Loaded, so the 20 seconds count from display rather than
            // from construction.
            displayTimer.Interval = TimeSpan.FromMilliseconds(20000);

            // 20 seconds later, the window closes itself
            displayTimer.Tick += DisplayTimer_Tick;
            DisplayMessage.Content = message;
            MainWindowPosY = posY;
            MainWindowPosX = posX;
        }

        /// <summary>
        /// ActualWidth and ActualHeight are only set after layout, so positioning waits for Loaded.
        /// </summary>
        private void LoadWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Center over the main window
            Left = MainWindowPosX + (320 - ActualWidth) / 2;
            // For example, posY 100 and ActualHeight 200 give Top = 100 + (800 - 200) / 2 = 400. A
            // window taller than 800 is placed above posY.
            Top = MainWindowPosY + (800 - ActualHeight) / 2;

            // Start the timer  
            displayTimer.Start();
        }

        // <summary>  
        // Timer event handler, called when the timer expires (20 seconds later, the window closes).  
        // </summary>  
        // <param name="sender">The object that initiated the event. イベントを起動するオブジェクト</param>  
        // <param name="e">Event parameter。イベントパラメータ</param>  
        private void DisplayTimer_Tick(object? sender, EventArgs e)
        {
            // Stopper  
            displayTimer.Stop();
            // Close this window
            Dispatcher.Invoke(DispatcherPriority.Background, new Action(o_CanClose));
        }

        // <summary>  
        // When the window is closed, shut down the dispatcher of this thread.  
        // </summary>  
        // <param name="sender">An object that launches an event。イベントを起動するオブジェクト</param>  
        // <param name="e">Event parameter。イベントパラメータ</param>  
        private void LoadWindow_Closed(object sender, EventArgs e)
        {
            // Closed is raised on this window's own thread, so this ends that thread's dispatcher
            // loop. Background priority lets already-queued work run first.
            Dispatcher.CurrentDispatcher.BeginInvokeShutdown(
                DispatcherPriority.Background
                );
        }
        private void LoadWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // When the window is closed, the timer is stopped.  
            if (displayTimer.IsEnabled)
            {
                // The window may close before the timer expires; stopping it keeps a later tick
                // from calling Close again.
                displayTimer.Stop();
            }
        }

        private void o_CanClose()
        {
            Close();
        }
    }
}
