namespace DriveWizard.UI.Fragment.ParameterManager
{
    using System;
    using DriveWizard.UI.Fragment.ParameterManager.Base;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using Ixbeza.Xamarin.Framework.Base;

    /// <summary>
    /// Page that displays the details of a parameter backup
    /// バックアップパラメータ選択画面
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BackupParameterDetail : ContentBase
    {
        #region [Public Constract]
        /// <summary>
        /// Initializes a new instance of the <see cref="BackupParameterDetail" /> class.
        ///  バックアップパラメータ選択画面コンストラクタ
        /// constructor
        /// </summary>
        public BackupParameterDetail() : base()
        {
            // Loads the compiled XAML; it must run before any named element or binding on this
            // view is used.
            // Builds the list bound to BackupParameterList and BackupParameterTitle; the data
            // context must supply both.
            this.InitializeComponent();
            // LayoutChanged can fire more than once, so Loaded() may run on every layout pass;
            // only a local backup view model reacts, any other view model ignores the event.
            this.LayoutChanged += (sender, e) =>
            {
                if (this.GetViewModel() is LocalBackupParameterDetailViewModel)
                    (this.GetViewModel() as LocalBackupParameterDetailViewModel).Loaded();
            };
        }
        #endregion

        /// <summary>
        /// change the selected button to display the backup params
        /// </summary>
        /// <param name="sender">is the object that invokes this method.</param>
        /// <param name="e">The System.EventArgs object that contains the arguments.</param>
        private void BackupParameter_Tapped(object sender, EventArgs e)
        {
            // Index 0 selects the backup parameter list; the tap does nothing unless the view
            // model derives from BackupParameterDetailViewModelBase.
            if (this.GetViewModel() is BackupParameterDetailViewModelBase viewModelBase)
                viewModelBase.RefreshBackupParameterList(0);
        }

        /// <summary>
        /// change the selected button to display the monitor params
        /// </summary>
        /// <param name="sender">is the object that invokes this method.</param>
        /// <param name="e">The System.EventArgs object that contains the arguments.</param>
        private void MonitorParameter_Tapped(object sender, EventArgs e)
        {
            // Index 1 selects the monitor parameter list, the counterpart of the 0 passed by
            // BackupParameter_Tapped.
            if (this.GetViewModel() is BackupParameterDetailViewModelBase viewModelBase)
                viewModelBase.RefreshBackupParameterList(1);
        }
    }
}
