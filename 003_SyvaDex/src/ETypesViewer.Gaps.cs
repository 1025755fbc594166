using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace SyvaDex;

public sealed partial class ETypesViewer
{
    /// <summary>
    /// Registers again the access key of every access text inside the viewer (the labels with an
    /// underscored letter), for the control that shows it, so Alt + letter reaches them when the
    /// user has access keys enabled.
    /// </summary>
    public void RefreshAccessKeys()
    {
        ApplyTemplate();
        RegisterAccessKeys(this);
    }

    /// <summary>
    /// The viewer lists the users logged in under this login (the algo assignment window's users)
    /// and selects the first.
    /// </summary>
    public void SetOrderTypeAndLoadUsers()
    {
        _viewModel!.m_enEntityType = MilaBex.NorenConstants.EntityType.User;
        _viewModel.EnityList = new System.Collections.ObjectModel.ObservableCollection<string>(NorenStores.userData.get_LoginUserList());
        SelectFirstEntity();
    }

    /// <summary>The user selected in the viewer, or null while it lists no users or none is selected.</summary>
    public string? GetUser()
    {
        return _viewModel!.m_enEntityType == MilaBex.NorenConstants.EntityType.User ? _viewModel.SelectedEntity : null;
    }

    private static void RegisterAccessKeys(DependencyObject parent)
    {
        int count = VisualTreeHelper.GetChildrenCount(parent);
        for (int i = 0; i < count; i++)
        {
            DependencyObject child = VisualTreeHelper.GetChild(parent, i);
            if (child is AccessText accessText && accessText.AccessKey != '\0')
            {
                IInputElement target = accessText.TemplatedParent as IInputElement ?? accessText;
                string key = accessText.AccessKey.ToString();
                AccessKeyManager.Unregister(key, target);
                AccessKeyManager.Register(key, target);
            }
            RegisterAccessKeys(child);
        }
    }
}
