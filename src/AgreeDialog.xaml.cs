/*
 * Shows a license agreement in a dialog that returns true only after the user ticks the agreement
 * box and presses OK. The constructor loads a XAML FlowDocument from the executable's folder, and
 * uses the copy in the zh-TW subfolder when the current thread culture is Chinese.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Xml;

namespace DocDiff
{
    /// <summary>
    /// AgreeDialog.xaml 的互動邏輯
    /// </summary>
    public partial class AgreeDialog : Window
    {
        public AgreeDialog()
        {
            InitializeComponent();
            string appPath = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);
            string filePath = appPath + @"\Agreement.Edu.xaml";
            // Only the two-letter language code is checked, so any Chinese culture, zh-CN as well
            // as zh-TW, gets the zh-TW file.
            if (Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName.Equals("zh"))
            {
                filePath = appPath + @"\zh-TW\Agreement.Edu.xaml";
            }
            try
            {
                string XamlCode = File.ReadAllText(filePath);
                StringReader stringReader = new StringReader(XamlCode);
                XmlReader xmlReader = XmlReader.Create(stringReader);
                FlowDocument flowDoc = (FlowDocument)XamlReader.Load(xmlReader);
                AgreementDoc.Document = flowDoc;
            }
            catch (Exception ex)
            {
                // A missing file or malformed XAML leaves the viewer without a document and shows
                // the exception text in its place.
                MessageLabel.Text = ex.Message;
            }
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, so comparing with true treats the indeterminate state
            // as unchecked and keeps the dialog open.
            if (AgreedCheckBox.IsChecked == true)
            {
                DialogResult = true;
                return;
            }
            MessageLabel.Text = Properties.Resources.ReadAgreementPlease;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
