/*
 * Main window of a document comparison tool: the user loads an evaluated document (file dialog,
 * drag and drop, clipboard or command line) and an original document, runs a similarity
 * evaluation, sees the shared words marked in two panes, and can export a side-by-side report as
 * DOCX or HTML. The two loaded documents live in m_doc and m_compared and share one options
 * object, m_opts. Loading either document, editing a sentence or changing an option resets the
 * status of the loaded documents, so any earlier result is shown as absent or invalid until a
 * comparison runs again. Comparison and export need both documents; clicking a sentence highlights
 * its linked sentence in the other pane and shows their edit script below.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;

using iTextSimilarity;

using DocDiff.Properties;

using NPOI.OpenXmlFormats.Wordprocessing;
using NPOI.XWPF.UserModel;

using OpenFileDialog = System.Windows.Forms.OpenFileDialog;
using SaveFileDialog = System.Windows.Forms.SaveFileDialog;
using TextAlignment = System.Windows.TextAlignment;

namespace DocDiff
{
	/// <summary>
	/// MainWindow.xaml の相互作用ロジック
	/// </summary>
	public partial class MainWindow : Window
	{
		/// <summary>
		/// Evaluated document; null until a file is loaded or text is pasted, and the compare, save
		/// and F5 actions return early while it is null.
		/// </summary>
		DocumentForEval m_doc;
		/// <summary>
		/// Document the evaluated one is compared against, rendered in the OriginalDoc pane.
		/// </summary>
		DocumentForEval m_compared;

		/// <summary>
		/// True when the original pane received the last sentence click; F2 uses it to choose which
		/// document's selected span to edit.
		/// </summary>
		bool m_focusedOnOrig;

		/// <summary>
		/// Single options instance used for loading, word counting, evaluation and HTML export; the
		/// checkbox handlers change it in place, so counts made before a change are stale until
		/// recounted.
		/// </summary>
		EvaluationOptions m_opts = new EvaluationOptions();

		/// <summary>
		/// Consent flag, kept in memory and written to settings only when the window closes.
		/// </summary>
		bool m_userAgreed;

		public MainWindow()
		{
			InitializeComponent();

			// Settings hold System.Drawing int values, written back by Window_Closing.
			var point = Settings.Default.WindowPos;
			this.Left = point.X;
			this.Top = point.Y;

			var size = Settings.Default.WindowSize;
			this.Width = size.Width;
			this.Height = size.Height;

			var app = Application.Current as App;

			// ユーザー同意のフラグを復元する。
			m_userAgreed = Settings.Default.UserAgreed;
			// When the consent dialog returns false the application is shut down with exit code 1
			// and the constructor stops here, so no placeholders or files are set up.
			if (!m_userAgreed)  // 未同意なら同意ダイアログを表示する。
			{
				var dialog = new AgreeDialog();
				if (dialog.ShowDialog() == false) {
					app.Shutdown(1);
					return;
				}
				// Consent given in this session is saved by Window_Closing, so the dialog is not
				// shown again on the next start.
				m_userAgreed = true;
			}

			Paragraph para;
			Run run;

			// Placeholder paragraphs that stay until ToFlowDocument renders a loaded document into
			// the pane.
			para = new Paragraph();
			run = new Run(Properties.Resources.DragEvaluatedFileHere);
			run.FontSize = SentenceSpan.HeadingTextSize;
			para.Inlines.Add(run);

			EvaluatedDoc.Blocks.Clear();
			EvaluatedDoc.Blocks.Add(para);

			para = new Paragraph();
			run = new Run(Properties.Resources.DragOriginalFileHere);
			run.FontSize = SentenceSpan.HeadingTextSize;
			para.Inlines.Add(run);

			OriginalDoc.Blocks.Clear();
			OriginalDoc.Blocks.Add(para);

			// Set the similarity evaluation options from settings and command line options.
			if (!app.m_ignoreQuotation) {
				// Only the off case is applied here; when the app flag is set, the checkbox and
				// the option keep the values they were created with.
				IgnoreQuoteCheckBox.IsChecked = false;
				m_opts.IgnoreQuotation = false;
			}

			if (!app.m_ignoreReference) {
				IgnoreRefCheckBox.IsChecked = false;
				m_opts.IgnoreReference = false;
			}

			// In case of command line options have given file names.
			int n = app.m_fileList.Count;
			// The first command-line file becomes the evaluated document and the second the
			// original; any further files are ignored.
			if (n > 0) {
				OpenEvaluatedFile(app.m_fileList[0]);
			}
			if (n > 1) {
				OpenOriginalFile(app.m_fileList[1]);
			}
			// With two files the comparison runs immediately; if either load failed,
			// CompareDocsButton_Click returns without doing anything.
			if (n > 1) {
				// Trigger CompareDocsButton_Click event
				CompareDocsButton_Click(null, null);
			}
			// Emptied so the same file list is not processed a second time.
			app.m_fileList.Clear();
		}

		private void Window_Closing(object sender, CancelEventArgs e)
		{
			// Save window size and position.
			if (WindowState == WindowState.Normal)
			{
				// Width, height and position are doubles and are truncated to whole pixels for the
				// int-based settings types.
				Settings.Default.WindowPos = new System.Drawing.Point((int)this.Left, (int)this.Top);
				Settings.Default.WindowSize = new System.Drawing.Size((int)this.Width, (int)this.Height);
			}
			else
			{
				// When maximized or minimized, RestoreBounds gives the normal-state geometry, so
				// the next start opens in a normal window of that size.
				Settings.Default.WindowPos = new System.Drawing.Point((int)this.RestoreBounds.Left, (int)this.RestoreBounds.Top);
				Settings.Default.WindowSize = new System.Drawing.Size((int)this.RestoreBounds.Size.Width, (int)this.RestoreBounds.Size.Height);
			}
			Settings.Default.UserAgreed = m_userAgreed;
			Settings.Default.Save();
		}

		private void Window_KeyDown(object sender, KeyEventArgs e)
		{
			// Ctrl shortcuts: O opens the evaluated file, numeric-keypad plus opens the original,
			// V pastes, S saves and F5 compares; each returns after handling.
			if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
			{
				// Set evaluated file
				if (e.Key == Key.O)
				{
					FileOpenButton_Click(null, null);
					e.Handled = true;
					return;
				}

				// Set original file
				if (e.Key == Key.Add)
				{
					SrcOpenButton_Click(null, null);
					e.Handled = true;
					return;
				}

				// Set clipboard text
				if (e.Key == Key.V)
				{
					// Each shortcut calls the matching button handler directly instead of raising
					// a routed click.
					PasteButton_Click(PasteButton, null);
					e.Handled = true;
					return;
				}

				// Save report
				if (e.Key == Key.S)
				{
					// The sender must be SaveReportButton so that SaveReportButton_Click opens its
					// format menu instead of exporting.
					SaveReportButton_Click(SaveReportButton, null);
					e.Handled = true;
					return;
				}

				// Start compare
				if (e.Key == Key.F5)
				{
					CompareDocsButton_Click(null, null);
					e.Handled = true;
				}
			}
			else
			{
				// Open a browser for project information
				if (e.Key == Key.F1)
				{
					HelpButton_Click(null, null);
					e.Handled = true;
					return;
				}

				// Edit sentence text
				if (e.Key == Key.F2)
				{
					// Edits the selected sentence of whichever pane was clicked last; nothing
					// happens if that pane has no selection.
					if (!m_focusedOnOrig)
					{
						if (m_doc != null && m_doc.SelectedSpan != null) {
							ShowSentenceDialog(m_doc.SelectedSpan);
						}
					}
					else
					{
						if (m_compared != null && m_compared.SelectedSpan != null) {
							ShowSentenceDialog(m_compared.SelectedSpan);
						}
					}
					e.Handled = true;
					return;
				}

				// Clear sentence selection
				if (e.Key == Key.F5)
				{
					// Re-rendering with SelectedSpan cleared removes the yellow highlight, and
					// ShowCommonWords then reapplies the result marking to the rebuilt spans.
					if (m_doc != null) {
						m_doc.SelectedSpan = null;
						m_doc.ToFlowDocument(EvaluatedDoc, EvaluatedSpan_Click, EvaluatedSpan_RightClick);
						m_doc.ShowCommonWords();
					}
					if (m_compared != null) {
						m_compared.SelectedSpan = null;
						m_compared.ToFlowDocument(OriginalDoc, OriginalSpan_Click, OriginalSpan_RightClick);
						m_compared.ShowCommonWords();
					}
					ClearSentenceSES();
					e.Handled = true;
				}
			}
		}

		private void FileOpenButton_Click(object sender, RoutedEventArgs e)
		{
			var dialog = new OpenFileDialog();
			dialog.Title = Properties.Resources.EvaluatedDoc;
			dialog.Filter =
					"Document files (*.docx;*.doc;*.pdf;*.txt)|*.docx;*.doc;*.pdf;*.txt" +
					"|MS Word files (*.docx)|*.docx" +
					"|Word 2003 files (*.doc)|*.doc" +
					"|Portable Document files (*.pdf)|*.pdf" +
					"|Plain Text files (*.txt)|*.txt";
			dialog.RestoreDirectory = true;
			// Only existing paths reach OpenEvaluatedFile, which still handles load failure
			// itself.
			dialog.CheckFileExists = true;
			dialog.Multiselect = false;

			if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
				OpenEvaluatedFile(dialog.FileName);
			}
		}

		private void EvaluatedDoc_DragOver(object sender, DragEventArgs e)
		{
			// Any drag is accepted here; the Drop handler ignores data that is not a file drop.
			e.Effects = DragDropEffects.All;
			e.Handled = true;
		}

		private void EvaluatedDoc_Drop(object sender, DragEventArgs e)
		{
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				var dragged = (string[])e.Data.GetData(DataFormats.FileDrop);
				// Only the first of several dropped files is opened.
				if (dragged.Length > 0) {
					OpenEvaluatedFile(dragged[0]);
				}
			}
		}

		/// <summary>
		/// Loads a file and makes it the evaluated document; if LoadFile returns null the previous
		/// document and display stay as they were. Otherwise the result prompts go back to their
		/// empty state and the other document is reset and redrawn, because its marks belonged to
		/// the old pair.
		/// </summary>
		private void OpenEvaluatedFile(string pathName)
		{
			var doc = (Application.Current as App).LoadFile(pathName, m_opts);
			if (doc == null) {
				return;
			}

			m_doc = doc;
			var format = Properties.Resources.EvalDocInfoFmt;
			OpenDocPrompt.Text = string.Format(format, m_doc.FileName, m_doc.Words);
			ResultPrompt.Text = Properties.Resources.NoResult;
			PercentagePrompt.Text = "??%";
			EvaluatedFileName.Text = string.Format(Properties.Resources.ContentOfFmt, m_doc.FileName);
			m_doc.ToFlowDocument(this.EvaluatedDoc, EvaluatedSpan_Click, EvaluatedSpan_RightClick);

			if (m_compared != null) {
				m_compared.ResetDocumentStatus();
				m_compared.ShowCommonWords();
			}

			MessageLabel.Text = Properties.Resources.EvaluatedDoc + ": " + pathName;
		}

		private void PasteButton_Click(object sender, RoutedEventArgs e)
		{
			// Paste clipboard text
			var text = System.Windows.Clipboard.GetText();
			if (string.IsNullOrEmpty(text))
			{
				MessageBox.Show(Properties.Resources.PastedTextNone);
				return;
			}

			var doc = new DocumentForEval(text);
			doc.Title = Properties.Resources.PastedText;
			doc.PathName = Properties.Resources.PastedText;
			// Pasted text does not go through LoadFile, so its word count is computed here with
			// the current options.
			doc.Words = doc.CountWords(m_opts);

			m_doc = doc;
			var format = Properties.Resources.EvalDocInfoFmt;
			OpenDocPrompt.Text = string.Format(format, Properties.Resources.PastedText, doc.Words);
			ResultPrompt.Text = Properties.Resources.NoResult;
			PercentagePrompt.Text = "??%";
			EvaluatedFileName.Text = string.Format(Properties.Resources.ContentOfFmt, Properties.Resources.PastedText);
			m_doc.ToFlowDocument(this.EvaluatedDoc, EvaluatedSpan_Click, EvaluatedSpan_RightClick);

			if (m_compared != null) {
				m_compared.ResetDocumentStatus();
				m_compared.ShowCommonWords();
			}

			MessageLabel.Text = Properties.Resources.EvaluatedDoc + ": " + Properties.Resources.PastedText;
		}

		private void SrcOpenButton_Click(object sender, RoutedEventArgs e)
		{
			var dialog = new OpenFileDialog();
			dialog.Title = Properties.Resources.ComparedDoc;
			dialog.Filter =
					"Document files (*.docx;*.doc;*.pdf;*.txt)|*.docx;*.doc;*.pdf;*.txt" +
					"|MS Word files (*.docx)|*.docx" +
					"|Word 2003 files (*.doc)|*.doc" +
					"|Portable Document files (*.pdf)|*.pdf" +
					"|Plain Text files (*.txt)|*.txt";
			dialog.RestoreDirectory = true;
			dialog.CheckFileExists = true;
			dialog.Multiselect = false;

			if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
				OpenOriginalFile(dialog.FileName);
			}
		}

		private void OriginalDoc_DragOver(object sender, DragEventArgs e)
		{
			e.Effects = DragDropEffects.All;
			e.Handled = true;
		}

		private void OriginalDoc_Drop(object sender, DragEventArgs e)
		{
			if (!e.Data.GetDataPresent(DataFormats.FileDrop)) {
				return;
			}
			var dragged = (string[])e.Data.GetData(DataFormats.FileDrop);
			if (dragged.Length > 0) {
				OpenOriginalFile(dragged[0]);
			}
		}

		/// <summary>
		/// Mirror of OpenEvaluatedFile for the original pane; OpenDocPrompt is left alone because
		/// it shows the evaluated document's word count.
		/// </summary>
		private void OpenOriginalFile(string pathName)
		{
			var doc = (Application.Current as App).LoadFile(pathName, m_opts);
			if (doc == null) {
				return;
			}

			m_compared = doc;
			ResultPrompt.Text = Properties.Resources.NoResult;
			PercentagePrompt.Text = "??%";
			OriginalFileName.Text = string.Format(Properties.Resources.ContentOfFmt, m_compared.FileName);
			m_compared.ToFlowDocument(this.OriginalDoc, OriginalSpan_Click, OriginalSpan_RightClick);

			if (m_doc != null) {
				m_doc.ResetDocumentStatus();
				m_doc.ShowCommonWords();
			}

			MessageLabel.Text = Properties.Resources.ComparedDoc + ": " + m_compared.PathName;
		}

		/// <summary>
		/// Highlights the clicked sentence in the evaluated pane, clears the previous highlight,
		/// then follows the sentence's link to the original pane, highlights and scrolls to the
		/// paired sentence, and shows the edit script between the two.
		/// </summary>
		private void EvaluatedSpan_Click(object sender, MouseButtonEventArgs e)
		{
			var span = sender as SentenceSpan;
			// Set before the null check, so F2 targets the evaluated pane even when nothing is
			// loaded there.
			m_focusedOnOrig = false;

			if (m_doc == null) {
				return;
			}

			// Reset sentence selection
			if (m_doc.SelectedSpan != null) {
				m_doc.SelectedSpan.Background = Brushes.Transparent;
			}

			// Select a sentence in clicked evaluated file
			m_doc.SelectedSpan = span;
			span.Background = Brushes.Yellow;

			if (m_compared == null) {
				return;
			}

			// Reset sentence selection
			if (m_compared.SelectedSpan != null) {
				m_compared.SelectedSpan.Background = Brushes.Transparent;
			}

			// Select a sentence in paired original file
			var similarTo = span.Sentence.similarTo[m_opts.DocIndex];
			if (similarTo != null && similarTo.visualObj != null)
			{
				var origSpan = similarTo.visualObj as SentenceSpan;
				m_compared.SelectedSpan = origSpan;
				origSpan.Background = Brushes.Yellow;
				origSpan.Para.BringIntoView();
			}

			ShowSentenceSES(span.Sentence, similarTo, m_opts.DocIndex);
		}

		/// <summary>
		/// Reverse of EvaluatedSpan_Click: highlights the clicked original sentence and the
		/// evaluated sentence linked to it through copiedby.
		/// </summary>
		private void OriginalSpan_Click(object sender, MouseButtonEventArgs e)
		{
			SentenceSpan span = sender as SentenceSpan;

			if (m_compared == null) {
				return;
			}

			// Flag of current sentence selection target
			m_focusedOnOrig = true;

			// Reset sentence selection
			if (m_compared.SelectedSpan != null) {
				m_compared.SelectedSpan.Background = Brushes.Transparent;
			}

			// Select a sentence in clicked original file
			m_compared.SelectedSpan = span;
			span.Background = Brushes.Yellow;

			if (m_doc == null) {
				return;
			}

			// Reset sentence selection
			if (m_doc.SelectedSpan != null) {
				m_doc.SelectedSpan.Background = Brushes.Transparent;
			}

			// Select a sentence in paired evaluated file
			var copiedby = span.Sentence.copiedby;
			if (copiedby != null && copiedby.visualObj != null)
			{
				var evalSpan = copiedby.visualObj as SentenceSpan;
				m_doc.SelectedSpan = evalSpan;
				evalSpan.Background = Brushes.Yellow;
				evalSpan.Para.BringIntoView();
			}

			ShowSentenceSES(copiedby, span.Sentence, m_opts.DocIndex);
		}

		/// <summary>
		/// Renders a sentence pair's edit script in SESDoc: word and number tokens show their text,
		/// other tokens their single character; added tokens are green and deleted ones struck
		/// through. For tokens "cat" deleted and "dog" added, the line reads a struck-through "cat"
		/// followed by a green "dog".
		/// </summary>
		private void ShowSentenceSES(Sentence sentence, Sentence similarTo, int index)
		{
			SESDoc.Blocks.Clear();

			// A missing sentence on either side shows a centred message instead of a script.
			if (sentence == null || similarTo == null) {
				var para = new Paragraph();
				para.TextAlignment = TextAlignment.Center;

				var run = new Run(Properties.Resources.NoSentencePaired);
				run.FontSize = SentenceSpan.TextSize;
				para.Inlines.Add(run);
				SESDoc.Blocks.Add(para);
				return;
			}

			var ses = sentence.SES[index];
			// When the pair has no script for this index, the pane is left empty after the clear
			// above.
			if (ses != null) {
				var para = new Paragraph();
				para.TextAlignment = TextAlignment.Center;

				foreach (var t in ses)
				{
					Run run;
					if (t.tokenType == Token.Word || t.tokenType == Token.Number) {
						run = new Run(t.str);
					}
					else {
						run = new Run(t.chr.ToString());
					}
					run.FontSize = SentenceSpan.TextSize;
					if (t.isAdded) {
						run.Foreground = Brushes.Green;
					}
					if (t.isDeleted) {
						run.TextDecorations = TextDecorations.Strikethrough;
					}
					para.Inlines.Add(run);

					// Token flags restore the spacing and line breaks of the source text between
					// runs.
					if (t.isSpaced) {
						para.Inlines.Add(new Run(" "));
					}
					if (t.carryReturn) {
						para.Inlines.Add(new LineBreak());
					}
				}
				SESDoc.Blocks.Add(para);
			}
		}

		/// <summary>
		/// Replaces the script pane with the no-selection message; used after each new result and
		/// after any change that invalidates the links.
		/// </summary>
		private void ClearSentenceSES()
		{
			var para = new Paragraph();
			para.TextAlignment = TextAlignment.Center;

			var run = new Run(Properties.Resources.NoSentenceSelected);
			run.FontSize = SentenceSpan.TextSize;
			para.Inlines.Add(run);

			SESDoc.Blocks.Clear();
			SESDoc.Blocks.Add(para);
		}

		/// <summary>
		/// Right-click opens the sentence editor for the clicked span and updates the F2 target
		/// pane.
		/// </summary>
		private void EvaluatedSpan_RightClick(object sender, MouseButtonEventArgs e)
		{
			SentenceSpan span = sender as SentenceSpan;
			m_focusedOnOrig = false;

			if (m_doc == null) {
				return;
			}

			ShowSentenceDialog(span);
		}

		private void OriginalSpan_RightClick(object sender, MouseButtonEventArgs e)
		{
			SentenceSpan span = sender as SentenceSpan;

			if (m_compared == null) {
				return;
			}

			// Flag of current sentence selection target
			m_focusedOnOrig = true;

			ShowSentenceDialog(span);
		}

		/// <summary>
		/// Opens the sentence editor on the span's sentence; on cancel nothing changes. Otherwise
		/// the span is restyled, and if the text was modified the evaluated document's word count
		/// is recomputed and both documents are reset, whichever pane the edited sentence belongs
		/// to.
		/// </summary>
		private void ShowSentenceDialog(SentenceSpan span)
		{
			var dialog = new SentenceDialog();
			dialog.sentence = span.Sentence;
			if (dialog.ShowDialog() == false) {
				return;
			}

			span.SetSpanStyle();
			span.SetRunStyles(m_opts);

			// Only an actual edit invalidates the result; accepting without changes just restyles
			// the span.
			if (m_doc != null && dialog.isModified)
			{
				m_doc.Words = m_doc.CountWords(m_opts);
				var format = Properties.Resources.EvalDocInfoFmt;
				OpenDocPrompt.Text = string.Format(format, m_doc.FileName, m_doc.Words);

				m_doc.ResetDocumentStatus();

				if (m_compared != null) {
					m_compared.ResetDocumentStatus();
				}

				ResultPrompt.Text = Properties.Resources.ResultInvalid;
			}

			ClearSentenceSES();
		}

		/// <summary>
		/// Applies the checkbox to the shared options, then recounts the evaluated document because
		/// quotations change which words are counted, and marks the current result invalid.
		/// </summary>
		private void IgnoreQuoteCheckBox_CheckChanged(object sender, RoutedEventArgs e)
		{
			if (IgnoreQuoteCheckBox.IsChecked == true)
			{
				m_opts.IgnoreQuotation = true;
			}
			else
			{
				m_opts.IgnoreQuotation = false;
			}

			if (m_doc != null)
			{
				// Recount words
				m_doc.Words = m_doc.CountWords(m_opts);
				var format = Properties.Resources.EvalDocInfoFmt;
				OpenDocPrompt.Text = string.Format(format, m_doc.FileName, m_doc.Words);

				m_doc.ResetDocumentStatus();
				if (m_compared != null) {
					m_compared.ResetDocumentStatus();
					// The script pane is cleared only when an original is loaded, because only
					// then can it show a pair.
					ClearSentenceSES();
				}

				ResultPrompt.Text = Properties.Resources.ResultInvalid;
			}
		}

		/// <summary>
		/// Same flow as the quotation checkbox, for references.
		/// </summary>
		private void IgnoreRefCheckBox_CheckChanged(object sender, RoutedEventArgs e)
		{
			if (IgnoreRefCheckBox.IsChecked == true)
			{
				m_opts.IgnoreReference = true;
			}
			else
			{
				m_opts.IgnoreReference = false;
			}

			if (m_doc != null)
			{
				// Recount words
				m_doc.Words = m_doc.CountWords(m_opts);
				var format = Properties.Resources.EvalDocInfoFmt;
				OpenDocPrompt.Text = string.Format(format, m_doc.FileName, m_doc.Words);

				m_doc.ResetDocumentStatus();
				if (m_compared != null) {
					m_compared.ResetDocumentStatus();
					ClearSentenceSES();
				}

				ResultPrompt.Text = Properties.Resources.ResultInvalid;
			}
		}

		/// <summary>
		/// Runs the evaluation and stores the common-word count and percentage on both documents so
		/// each pane and the report show the same figures.
		/// </summary>
		private void CompareDocsButton_Click(object sender, RoutedEventArgs e)
		{
			if (m_doc == null) {
				return;
			}
			if (m_compared == null) {
				return;
			}

			// Similarity calculate
			var evaluator = new SimilarityEvaluator(m_opts);
			// The evaluator receives the original document first and the evaluated one second.
			m_doc.CommonWords = evaluator.Evaluate(m_compared, m_doc);
			// Integer percentage, truncated: 87 common words out of 250 gives 8700 / 250 = 34. A
			// document with no words gets 0 instead of a division by zero.
			int pct = m_doc.Words > 0 ? m_doc.CommonWords * 100 / m_doc.Words : 0;
			m_doc.Percentage = pct;
			m_compared.CommonWords = m_doc.CommonWords;
			m_compared.Percentage = pct;

			// Show detected common words
			m_doc.ShowCommonWords();
			m_compared.ShowCommonWords();

			// Clear sentence selection
			ClearSentenceSES();

			// Display results
			PercentagePrompt.Text = m_doc.Similarity;
			var format = Properties.Resources.ResultFmt;
			ResultPrompt.Text = string.Format(format, m_doc.Words, m_doc.CommonWords, m_doc.Percentage);
		}

		/// <summary>
		/// Works in two steps: a click on the button (or Ctrl+S) only opens its context menu, and
		/// choosing a menu item calls this handler again with the ContextMenu as sender. The item's
		/// position selects the format: the first item writes DOCX, any other writes HTML. A stale
		/// result is recomputed before exporting.
		/// </summary>
		private void SaveReportButton_Click(object sender, RoutedEventArgs e)
		{
			int command = 0;

			if (sender.Equals(SaveReportButton)) {
				var menu = SaveReportButton.ContextMenu;
				menu.PlacementTarget = SaveReportButton;
				menu.IsOpen = true;
				return;
			}

			// e.Source is a instance of MenuItem as an element of ContextMenu
			if (sender is ContextMenu) {
				var menu = sender as ContextMenu;
				var mItem = e.Source as MenuItem;
				// Any other sender leaves command at 0, which selects DOCX.
				command = menu.Items.IndexOf(mItem);
			}

			if (m_doc == null) {
				return;
			}
			if (m_compared == null) {
				return;
			}
			if (m_doc.IsValid == false) {
				// Re-runs the comparison so the exported figures and marks match the current text
				// and options.
				CompareDocsButton_Click(null, null);
			}

			var dialog = new SaveFileDialog();
			dialog.OverwritePrompt = true;

			if (command == 0) {
				// DOCX file format
				dialog.Filter = "MS Word files (*.docx)|*.docx";
				dialog.Title = Properties.Resources.SaveDocxIndividual;
				dialog.FileName = m_doc.ShortFileTitle + " vs " + m_compared.ShortFileTitle;
				dialog.DefaultExt = ".docx";
				if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
					// Create OpenXML document instance
					var docx = new XWPFDocument();

					// Set page orientation: Landscape (height < width)
					var sectPr = new CT_SectPr();
					sectPr.pgSz.orient = ST_PageOrientation.landscape;
					// OOXML page sizes are in twentieths of a point: 842 by 595 points is A4
					// landscape, stored as 16840 by 11900.
					sectPr.pgSz.w = 842 * 20;
					sectPr.pgSz.h = 595 * 20;
					docx.Document.body.sectPr = sectPr;

					// Calculate table column width (width of a half of A4 landscape)
					var tablew = (sectPr.pgSz.w - sectPr.pgMar.left - sectPr.pgMar.right) / 2;

					var format = Properties.Resources.ResultFmt;
					var result = string.Format(format, m_doc.Words, m_doc.CommonWords, m_doc.Percentage);

					var para = docx.CreateParagraph();
					var paraRun = para.CreateRun();
					paraRun.SetText(result);
					paraRun.FontSize = 12;
					paraRun.AddCarriageReturn();

					// Create table of 2 rows and 2 cols.
					var table = docx.CreateTable(2, 2);
					table.SetColumnWidth(0, tablew);
					table.SetColumnWidth(1, tablew);
					table.SetCellMargins(80, 80, 80, 80);

					// Header cells of the table
					var hRow = table.GetRow(0);
					var cell = hRow.GetCell(0);
					// Header text is appended to the cell's first paragraph instead of adding a
					// new one.
					para = cell.Paragraphs[0];

					var hText = Properties.Resources.EvaluatedDoc + " (" + Properties.Resources.Similarity + " " + m_doc.Similarity + ")";
					var headerRun = para.CreateRun();
					headerRun.SetText(hText);
					headerRun.FontSize = 12;
					headerRun.IsBold = true;

					cell = hRow.GetCell(1);
					para = cell.Paragraphs[0];

					var headerRun2 = para.CreateRun();
					headerRun2.SetText(Properties.Resources.ComparedDoc);
					headerRun2.FontSize = 12;
					headerRun2.IsBold = true;

					// Table data cells of the table.
					var docxCell = new DocxTableCellProvider(table.GetRow(1).GetCell(0));
					var builder1 = new DocxDocumentBuilder(m_doc);
					builder1.ToXWPFDocument(docxCell);

					docxCell = new DocxTableCellProvider(table.GetRow(1).GetCell(1));
					var builder2 = new DocxDocumentBuilder(m_compared);
					builder2.ToXWPFDocument(docxCell);

					// Write errors are shown in a message box captioned with the dialog title, and
					// the window stays open.
					try {
						using (var fs = File.Create(dialog.FileName)) {
							docx.Write(fs);
						}
					}
					catch (Exception ex) {
						MessageBox.Show(ex.Message, Properties.Resources.SaveDocxIndividual);
					}
				}
			}
			else {
				// HTML file format
				dialog.Filter = "HTML files (*.html)|*.html";
				dialog.Title = Properties.Resources.SaveHtmlIndividual;
				dialog.FileName = m_doc.ShortFileTitle + " vs " + m_compared.ShortFileTitle;
				dialog.DefaultExt = ".html";
				if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
					// The HTML builder takes the compared document first, then the evaluated one
					// and the index of its pairing data.
					var builder = new CompareTableHtmlBuilder(m_compared, m_doc, m_opts.DocIndex);
					var html = builder.ToString();
					try {
						File.WriteAllText(dialog.FileName, html, Encoding.UTF8);
					}
					catch (Exception ex) {
						MessageBox.Show(ex.Message, Properties.Resources.SaveHtmlIndividual);
					}
				}
			}
		}

		private void HelpButton_Click(object sender, RoutedEventArgs e)
		{
			// The project homepage
			try {
				// Starting a URL opens it with the system's default handler; any failure is
				// reported in a message box.
				Process.Start(Properties.Resources.HelpUrl);
			}
			catch (Exception ex) {
				MessageBox.Show(ex.Message);
			}
		}
	}
}
