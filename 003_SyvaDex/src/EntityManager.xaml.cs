/*
 * Hosts the entity manager as a dockable window whose view model is created here and shared
 * through NorenStores so response handlers can reach it. The window gives the view model a
 * reference to itself for later use in search validation. A double-click on a grid row starts the
 * modify flow, but only for users holding the modify access type.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MilaBex;
using SyreVex;
using OmsProtos;
using ProtoBuf;
using DevExpress.Xpf.Grid;

namespace SyvaDex
{
    public sealed partial class EntityManager : UFT_DockWindow
    {
        #region Private Variable
        private EntityManagerViewModel _entMgrVM;
        #endregion//Private Variable

        #region Constructors
        public EntityManager()
        {
            this.InitializeComponent();
            // The new view model is also published through NorenStores.entityManagerViewModel, because the
            // response handlers look it up there. Opening a second window replaces the shared
            // reference.
            NorenStores.entityManagerViewModel = new EntityManagerViewModel();
            _entMgrVM = NorenStores.entityManagerViewModel;
            this.DataContext = _entMgrVM;
            _entMgrVM.Initialize(this);
        }
        #endregion//Constructors

        #region Public Properties
        /// <summary>
        /// Fixed key that names this window's role.
        /// </summary>
        public static string RoleKey { get { return @"EntityManager"; } }
        #endregion//Public Properties

        #region Private Methods
        private void OnTableViewRowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            // Checks for the same "MODIFY" access string that is given to the modify command.
            // Without it, users lacking that access would reach the modify flow by
            // double-clicking.
            if (!NorenStores.userData.AccessTypes.Contains(@"MODIFY"))
                return;

            // The argument is unused by CmdClickModify. It acts on the first selected item.
            _entMgrVM.CmdClickModify(null);
        }
        #endregion//Private Methods
    }
}
