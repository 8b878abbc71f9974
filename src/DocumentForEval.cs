/*
 * Holds one compared document and adds display state to the base document: a path split into a
 * file name and a shortened title, word counts, and a similarity percentage exposed as bindable
 * text. ToFlowDocument renders the sentences as clickable spans, ShowCommonWords restyles those
 * spans, and ResetDocumentStatus clears results and highlighting before a new evaluation. Setting
 * the percentage, invalidating it or resetting raises PropertyChanged, and Similarity is the only
 * property name it reports.
 */
using iTextSimilarity;
using System.ComponentModel;
using System.Windows.Documents;
using System.Windows.Input;

namespace DocDiff
{
    /// <summary>
    /// Document represents a doc in document library 
    /// </summary>
    public class DocumentForEval : Document, INotifyPropertyChanged
    {
        private string m_pathName = string.Empty;
        private string m_fileName = string.Empty;
        private string m_fileTitle = string.Empty;
        /// <summary>
        /// The value -1 means no percentage has been computed yet.
        /// </summary>
        private int m_percentage = -1;
        private bool m_isValid = false;

        /// <summary>
        /// The span currently highlighted in the view; ToFlowDocument sets it to null, and
        /// ResetDocumentStatus clears its background.
        /// </summary>
        public SentenceSpan SelectedSpan;
        public int DocIndex;

        public string Title { get; set; }
        public int Words { get; set; }    // number of words in the doc
        public int CommonWords {  get; set; } // number of common words on all evalated

        public string PathName { 
            get { return m_pathName; }
            set { m_pathName = value;
                m_fileName = System.IO.Path.GetFileName(m_pathName);
                m_fileTitle = System.IO.Path.GetFileNameWithoutExtension(m_pathName);
                // Titles longer than 110 characters keep only their first 110, so a 150-character
                // name is cut to 110 while FileName keeps the full name.
                if (m_fileTitle.Length > 110)
                    m_fileTitle = m_fileTitle.Substring(0, 110);
            }
        }
        public string FileName { get { return m_fileName; } }
        public string ShortFileTitle { get { return m_fileTitle; } }

        public int Percentage {
            get { return m_percentage; }
            set
            {
                m_percentage = value;
                // Any value other than -1 marks the result valid again, which undoes an earlier
                // Invalidate.
                if (m_percentage == -1)
                    m_isValid = false;
                else
                    m_isValid = true;
                NotifyPropertyChanged("Similarity");
            } 
        }
        /// <summary>
        /// Keeps the percentage but marks it stale, so Similarity puts an asterisk in front of it.
        /// </summary>
        public void Invalidate()
        {
            m_isValid = false;
            NotifyPropertyChanged("Similarity");
        }
        public bool IsValid { get { return m_isValid; } }
        public string Similarity
        {
            get 
            {
                // For example, -1 gives "?%", a valid 42 gives "42%", and 42 after Invalidate
                // gives "* 42%".
                if (m_percentage == -1)
                    return "?%";
                string result = m_percentage.ToString() + "%";
                if (!m_isValid)
                    return "* " + result;
                else
                    return result;
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion INotifyPropertyChanged Members


        public DocumentForEval() : base()
        {
            Title = string.Empty;
            this.Words = 0;
            this.CommonWords = 0;
        }
        public DocumentForEval(string context) : base(context)
        {
            Title = string.Empty;
            this.Words = 0;
            this.CommonWords = 0;
        }
        /// <summary>
        /// Rebuilds flowDoc from scratch and wires both mouse handlers to every sentence span; the
        /// old selection is dropped because its span is no longer in the document.
        /// </summary>
        public void ToFlowDocument(FlowDocument flowDoc, MouseButtonEventHandler click, MouseButtonEventHandler rightClick)
        {
            bool isHeading = false;
            this.SelectedSpan = null;
            flowDoc.Blocks.Clear();
            Paragraph para = new Paragraph();
            flowDoc.Blocks.Add(para);
            foreach (Sentence sentence in this.sentences)
            {
                // A new paragraph starts when the heading flag flips, but only if the current one
                // already has content. For example, with heading H, then body B1 with carryReturn,
                // then B2: H reuses the first empty paragraph, B1 opens a second one, and B2 goes
                // into the third paragraph opened after B1.
                if (sentence.isHeading != isHeading)
                {
                    isHeading = sentence.isHeading;
                    if (para.Inlines.Count > 0)
                    {
                        para = new Paragraph();
                        flowDoc.Blocks.Add(para);
                    }
                }
                SentenceSpan span = new SentenceSpan(sentence);
                span.SetSpanStyle();
                span.Para = para;
                span.MouseLeftButtonDown += click;
                span.MouseRightButtonDown += rightClick;
                para.Inlines.Add(span);
                if (sentence.carryReturn)
                {
                    para = new Paragraph();
                    flowDoc.Blocks.Add(para);
                }
            }
        }

        public void ShowCommonWords(EvaluationOptions opts = null)
        {
            foreach (Sentence sentence in this.sentences)
            {
                // Only sentences whose visual object is a SentenceSpan are restyled; all others
                // are skipped.
                if (sentence.visualObj is SentenceSpan span)
                {
                    span.SetRunStyles(opts);
                }
            }
        }

        public void ResetDocumentStatus()
        {
            foreach (var sentence in this.sentences)
            {
                sentence.copiedby = null;
                // Every SES and similarTo slot is cleared.
                for (int index = 0; index < Sentence.MaxComparisons; index++)
                {
                    sentence.SES[index] = null;
                    sentence.similarTo[index] = null;
                }
                if (sentence.visualObj is SentenceSpan span)
                {
                    foreach (var token in sentence.tokens)
                    {
                        token.commonFlag = 0;
                        if (token.visualObj is Run run)
                        {
                            // Gives each token's run the foreground of its sentence span again,
                            // which undoes any per-token coloring.
                            run.Foreground = span.Foreground;
                        }
                    }
                }
            }
            if (this.SelectedSpan != null)
                this.SelectedSpan.Background = System.Windows.Media.Brushes.Transparent;
            this.CommonWords = 0;
            // These fields are written directly rather than through Percentage, so a single
            // notification goes out after all the state is cleared.
            this.m_percentage = -1;
            this.m_isValid = false;
            NotifyPropertyChanged("Similarity");
        }
    }
}
