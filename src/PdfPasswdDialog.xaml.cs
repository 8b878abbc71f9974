/*
 * Asks for a PDF password and exposes it in Passwd; pressing OK with an empty entry keeps the
 * dialog open, while Cancel closes it with a false result.
 */
using System.Windows;

namespace DocDiff
{
    /// <summary>
    /// PdfPasswdDialog.xaml 的互動邏輯
    /// </summary>
    public partial class PdfPasswdDialog : Window
    {
        public string Passwd = string.Empty;
        public PdfPasswdDialog()
        {
            InitializeComponent();
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            Passwd = PasswdTextBox.Password;
            if (string.IsNullOrEmpty(Passwd))
                return;
            DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
