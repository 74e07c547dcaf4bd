/*
 * Holds no logic beyond loading the XAML with the network adapter combo box.
 */
namespace Console_Configuration_Tool.Views
{
    public partial class HardwareView : BaseView
    {
        public HardwareView()
        {
            InitializeComponent();
        }
    }
}
