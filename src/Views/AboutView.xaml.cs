/*
 * Builds the view by loading its XAML; no other behaviour lives here.
 */
namespace Console_Configuration_Tool.Views
{
    public partial class AboutView : BaseView
    {
        public AboutView()
        {
            InitializeComponent();
        }
    }
}
