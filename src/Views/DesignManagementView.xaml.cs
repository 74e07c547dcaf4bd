/*
 * Holds no logic beyond loading the XAML that contains the autoLogin radio button.
 */
namespace Console_Configuration_Tool.Views
{
    public partial class DesignManagementView : BaseView
    {
        public DesignManagementView()
        {
            InitializeComponent();
        }
    }
}
