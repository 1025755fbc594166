/*
 * Window for OTP entry. It creates its own OTPValidateViewModel bound to itself, forwards the
 * order arguments to it and stops the countdown when closing.
 */
using System.Windows;
using System.Windows.Controls;

using MilaBex;
using SyreVex;

using static MilaBex.NorenConstants;

namespace SyvaDex
{
    public sealed partial class OTPValidationwin : UFT_Window
    { 
         private OTPValidateViewModel _OTPValidateViewModel;      
 
         public OTPValidationwin() 
         { 
             this.InitializeComponent(); 
             _OTPValidateViewModel = new OTPValidateViewModel(this); 
             this.DataContext = _OTPValidateViewModel; 
         } 

         public static string RoleKey => n.cor(-184416735);

         public void LoadOrderParams(object[] pram) 
         { 
             _OTPValidateViewModel.LoadOrderParams(pram); 
         } 

         private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e) 
         { 
             // Passes false because the window is already closing; true would call Close again.
             _OTPValidateViewModel.StopTimer(false); 
         } 
    } 
} 
