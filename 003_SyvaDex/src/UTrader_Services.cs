/*
 * Shows an inline yes/no confirmation over a caller's panel. ShowConfirmation hands the panel,
 * text and two callbacks to PopupControlViewModel, which disables the panel and sets
 * IsConfirmation. Either command then runs its callback, re-enables the panel and clears
 * IsConfirmation. ShowConfirmation has to run before either command is clicked, because both
 * commands use the panel it stores.
 */
namespace SyvaDex;

using System;
using DevExpress.Mvvm;
using System.Windows.Controls;
using SyreVex;
using System.Windows.Input;
using System.Windows.Threading;

public sealed partial class PopupControl
{
    private PopupControlViewModel viewModel;
    public PopupControl()
    {
        InitializeComponent();
        viewModel = new PopupControlViewModel();
        DataContext = viewModel;
        viewModel.SetOwner(this);
    }

    public void ShowConfirmation(Panel ControlPanel, string ConfirmText, Action ActionYes, Action ActionNo)
    {
        viewModel.SetupValues(ControlPanel, ConfirmText, ActionYes, ActionNo);
        IsEnabled = true;
        // Focus starts on the No button, so the first keyboard action goes to cancelling.
        CmdNo.Focus();
    }
}

public sealed class PopupControlViewModel : BaseViewModel
{
    private PopupControl win;

    private Panel Panel;
    private Action onConfirmAction;
    private Action onCancelAction;
    private ICommand cmdYes;
    private ICommand cmdNo;

    public PopupControlViewModel()
    {
        cmdClickYes = new RelayCommand(ConfirmActionYes);
        cmdClickNo = new RelayCommand(ConfirmActionNo);
    }

    /// <summary>
    /// This getter/setter pair of methods stores the Yes callback and only replaces it when a
    /// different delegate is passed.
    /// </summary>
    private Action ConfirmAction() => onConfirmAction;

    private void ConfirmAction(Action value)
    {
        if (Equals(onConfirmAction, value)) return;
        onConfirmAction = value;
        RaisePropertyChanged(nameof(ConfirmAction));
    }

    private Action CancelAction() => onCancelAction;

    private void CancelAction(Action value)
    {
        if (Equals(onCancelAction, value)) return;
        onCancelAction = value;
        RaisePropertyChanged(nameof(CancelAction));
    }

    public ICommand cmdClickYes
    {
        get => cmdYes;
        set
        {
            if (Equals(cmdYes, value)) return;
            cmdYes = value;
            RaisePropertyChanged(nameof(cmdClickYes));
        }
    }

    public ICommand cmdClickNo
    {
        get => cmdNo;
        set
        {
            if (Equals(cmdNo, value)) return;
            cmdNo = value;
            RaisePropertyChanged(nameof(cmdClickNo));
        }
    }

    private bool isConfirmation;
    public bool IsConfirmation
    {
        get => isConfirmation;
        set
        {
            if (isConfirmation == value) return;
            isConfirmation = value;
            RaisePropertyChanged(nameof(IsConfirmation));
        }
    }

    private string confirmText;

    public string ConfirmText
    {
        get => confirmText;
        set
        {
            if (string.Equals(confirmText, value, StringComparison.Ordinal)) return;
            confirmText = value;
            RaisePropertyChanged(nameof(ConfirmText));
        }
    }

    public void SetOwner(PopupControl window)
    {
        win = window;
    }

    private void ConfirmActionYes()
    {
        // The callback runs before the panel is re-enabled. If it throws, the panel stays disabled
        // and IsConfirmation stays true.
        Action Yes = ConfirmAction();

        Yes?.Invoke();
        Panel.IsEnabled = true;
        IsConfirmation = false;
    }

    private void ConfirmActionNo()
    {
        Action No = CancelAction();

        // A null callback is skipped, but the panel is still re-enabled and the prompt cleared.
        No?.Invoke();
        Panel.IsEnabled = true;
        IsConfirmation = false;
    }

    /// <summary>
    /// controlPanel must not be null, because its IsEnabled is set right away.
    /// </summary>
    public void SetupValues(Panel controlPanel, string confirmText, Action ActionYes, Action ActionNo)
    {
        Panel = controlPanel;
        // The panel stays disabled until one of the two commands runs, so the user has to answer
        // first.
        Panel.IsEnabled = false;
        ConfirmText = confirmText;
        IsConfirmation = true;
        // Callbacks are stored last and replace any from an earlier, unanswered prompt.
        ConfirmAction(ActionYes);
        CancelAction(ActionNo);
    }
}
