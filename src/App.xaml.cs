/*
 * Sets up the application from its command-line arguments and loads documents for comparison.
 * OnStartup reads each argument after the program path: "-en" fixes the culture to en-US,
 * "-quotoff" and "-refoff" clear two ignore flags, and any other argument is kept as a file path
 * in m_fileList. LoadFile chooses a loader by file extension, shows a message box and returns null
 * when loading fails, and otherwise fills in title, path and word count.
 */
using iTextSimilarity;
using System;
using System.Collections.Specialized;
using System.Windows;
using System.IO;
using System.Threading;
using System.Globalization;
using System.Windows.Markup;

namespace DocDiff
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            // Element 0 of GetCommandLineArgs is the program itself, so the loop starts at 1.
            var args = Environment.GetCommandLineArgs();
            for (var i = 1; i < args.Length; i++)
            {
                // Equals is an exact, case-sensitive match, so "-EN" falls through and is stored
                // as a file path.
                if (args[i].Equals("-en"))
                {
                    //カルチャを固定する 
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
                    // Overriding the metadata of FrameworkElement.LanguageProperty changes the
                    // default language that WPF elements use when formatting values.
                    FrameworkElement.LanguageProperty.OverrideMetadata(typeof(FrameworkElement),
                              new FrameworkPropertyMetadata(XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag)));
                }
                else if (args[i].Equals("-quotoff"))
                {
                    // The two flags start as true, so these switches can only turn them off.
                    m_ignoreQuotation = false;
                }
                else if (args[i].Equals("-refoff"))
                {
                    m_ignoreReference = false;
                }
                else
                {
                    // Unknown switches land here too and are kept as paths, in argument order.
                    m_fileList.Add(args[i]);
                }
            }
        }

        /// <summary>
        /// ファイルをドキュメントとして取り込む
        /// </summary>
        public DocumentForEval LoadFile(string pathName, EvaluationOptions opts)
        {
            DocumentForEval doc = null;
            // The extension is lower-cased so ".PDF" matches; a path with no extension gives an
            // empty string and reaches the unsupported branch.
            var ext = Path.GetExtension(pathName).ToLower();
            if (ext.Equals(".txt"))
            {
                string str = string.Empty;
                try
                {
                    str = File.ReadAllText(pathName);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    return null;
                }
                doc = new DocumentForEval(str);
            }
            else if (ext.Equals(".doc"))
            {
                doc = new DocumentForEval();
                // The Word loaders fill the passed document and report failure through their
                // return value and LastError.
                if (!DocumentLoaderW2003.LoadFile(doc, pathName))
                {
                    MessageBox.Show(DocumentLoaderW2003.LastError);
                    return null;
                }
            }
            else if (ext.Equals(".docx"))
            {
                doc = new DocumentForEval();
                if (!DocumentLoaderW2007.LoadFile(doc, pathName))
                {
                    MessageBox.Show(DocumentLoaderW2007.LastError);
                    return null;
                }
            }
            else if (ext.Equals(".pdf"))
            {
                doc = new DocumentForEval();
                // The first attempt uses an empty password.
                if (!DocumentLoaderPdf.LoadFile(doc, pathName, string.Empty))
                {
                    var fileName = Path.GetFileName(pathName);
                    // A failure not caused by the password clears doc so the error is shown below.
                    if (!DocumentLoaderPdf.BadPasswordError)
                    {
                        doc = null;
                    }
                    // The user is asked again until a password works, the dialog is cancelled, or
                    // a different error occurs.
                    while (DocumentLoaderPdf.BadPasswordError)
                    {
                        var dlg = new PdfPasswdDialog();
                        dlg.Title = fileName;
                        // A cancelled dialog returns null with no message box.
                        if (dlg.ShowDialog() == false)
                        {
                            return null;
                        }
                        // Each attempt gets a fresh document.
                        doc = new DocumentForEval();
                        if (DocumentLoaderPdf.LoadFile(doc, pathName, dlg.Passwd))
                        {
                            break;
                        }
                        else if (!DocumentLoaderPdf.BadPasswordError)
                        {
                            doc = null;
                            break;
                        }
                    }
                    if (doc == null)
                    {
                        MessageBox.Show(DocumentLoaderPdf.LastError);
                        return null;
                    }
                }
            }
            else
            {
                // doc stays null here, so the method returns null.
                MessageBox.Show(DocDiff.Properties.Resources.UnsupportedFormat);
            }
            // Title, path and word count are set only after a successful load, and the word count
            // depends on opts.
            if (doc != null)
            {
                doc.Title = doc.FindTitle();
                doc.PathName = pathName;
                doc.Words = doc.CountWords(opts);
            }
            return doc;
        }
        /// <summary>
        /// Filled by OnStartup and public for the rest of the program to read.
        /// </summary>
        public StringCollection m_fileList = new StringCollection();
        public bool m_ignoreQuotation = true;
        public bool m_ignoreReference = true;
    }
}
