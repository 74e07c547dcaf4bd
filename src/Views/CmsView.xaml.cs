/*
 * Filters typed input for its TextBox: null text or any composition containing a non-digit is
 * marked handled and never reaches the box.
 */
using System.Text.RegularExpressions;
using System.Windows.Input;

namespace Console_Configuration_Tool.Views
{
    public partial class CmsView : BaseView
    {
        public CmsView()
        {
            InitializeComponent();
        }

        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            var nonDigits = new Regex("[^0-9]+");
            if (e.Text == null || nonDigits.IsMatch(e.Text))
                e.Handled = true;
        }
    }
}
