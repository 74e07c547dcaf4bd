/*
 * Restricts typing in its three TextBoxes: the address box accepts only digits and dots, and the
 * two number boxes accept only digits.
 */
using System.Text.RegularExpressions;
using System.Windows.Input;

namespace Console_Configuration_Tool.Views
{
    public partial class TsmView : BaseView
    {
        /// <summary>
        /// Shared by both number boxes. Null text or any character outside the allowed set marks
        /// the input handled, which discards it.
        /// </summary>
        private static readonly Regex _numberRegex = new Regex("[^0-9]+");
        private static readonly Regex _ipAddressRegex = new Regex("[^0-9.]+");

        public TsmView()
        {
            InitializeComponent();
        }

        private void PreviewNumberTextInput(object sender, TextCompositionEventArgs e)
        {
            if (e.Text == null || _numberRegex.IsMatch(e.Text))
                e.Handled = true;
        }

        private void PreviewIpAddressTextInput(object sender, TextCompositionEventArgs e)
        {
            if (e.Text == null || _ipAddressRegex.IsMatch(e.Text))
                e.Handled = true;
        }
    }
}
