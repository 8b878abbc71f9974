/*
 * Lets the user view and change a sentence's heading, quotation, reference and ignore flags. The
 * caller assigns sentence before showing the dialog. Window_Loaded copies the flags into the check
 * boxes, and OK writes them back and records in isModified whether any of the last three changed.
 */
using iTextSimilarity;
using System.Windows;

namespace DocDiff
{
    /// <summary>
    /// SentenceDialog.xaml 的互動邏輯
    /// </summary>
    public partial class SentenceDialog : Window
    {
        public Sentence sentence;
        private bool m_isModified = false;
        public bool isModified { get { return m_isModified; } }
        public SentenceDialog()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.sentence == null)
                return;
            SentenceStrLabel.Text = sentence.ToString();
            HeadingCheckBox.IsChecked = sentence.isHeading;
            QuotationCheckBox.IsChecked = sentence.isQuotation;
            ReferenceCheckBox.IsChecked = sentence.isReference;
            IgnoreAlwaysCheckBox.IsChecked = sentence.isIgnored;
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // A change to the heading flag is written back but does not set isModified; only
            // quotation, reference and ignore changes count.
            sentence.isHeading = (HeadingCheckBox.IsChecked == true);
            bool isQuotation = (QuotationCheckBox.IsChecked == true);
            bool isReference = (ReferenceCheckBox.IsChecked == true);
            bool isIgnored = (IgnoreAlwaysCheckBox.IsChecked == true);
            if (sentence.isQuotation != isQuotation)
            {
                sentence.isQuotation = isQuotation;
                m_isModified = true;
            }
            if (sentence.isReference != isReference)
            {
                sentence.isReference = isReference;
                m_isModified = true;
            }
            if (sentence.isIgnored != isIgnored)
            {
                sentence.isIgnored = isIgnored;
                m_isModified = true;
            }
            // OK returns true even when nothing changed, so callers must read isModified to learn
            // whether the sentence's classification differs.
            DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Cancel closes the dialog and leaves the sentence's flags unchanged.
            DialogResult = false;
        }
    }
}
