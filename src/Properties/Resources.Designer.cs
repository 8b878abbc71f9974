namespace DocDiff.Properties {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static System.Resources.ResourceManager resourceMan;
        
        private static System.Globalization.CultureInfo resourceCulture;
        
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public static System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("DocDiff.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public static System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string AppTitle {
            get {
                return ResourceManager.GetString("AppTitle", resourceCulture);
            }
        }
        
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        public static string CategoryOfSentence {
            get {
                return ResourceManager.GetString("CategoryOfSentence", resourceCulture);
            }
        }
        
        public static string ComparedDoc {
            get {
                return ResourceManager.GetString("ComparedDoc", resourceCulture);
            }
        }
        
        public static string CompareOptPrompt {
            get {
                return ResourceManager.GetString("CompareOptPrompt", resourceCulture);
            }
        }
        
        public static string ComparisonOptions {
            get {
                return ResourceManager.GetString("ComparisonOptions", resourceCulture);
            }
        }
        
        public static string ComparisonResults {
            get {
                return ResourceManager.GetString("ComparisonResults", resourceCulture);
            }
        }
        
        public static string ContentOfFmt {
            get {
                return ResourceManager.GetString("ContentOfFmt", resourceCulture);
            }
        }
        
        public static string DocComparisons {
            get {
                return ResourceManager.GetString("DocComparisons", resourceCulture);
            }
        }
        
        public static string DragEvaluatedFileHere {
            get {
                return ResourceManager.GetString("DragEvaluatedFileHere", resourceCulture);
            }
        }
        
        public static string DragOriginalFileHere {
            get {
                return ResourceManager.GetString("DragOriginalFileHere", resourceCulture);
            }
        }
        
        public static string EvalDocInfoFmt {
            get {
                return ResourceManager.GetString("EvalDocInfoFmt", resourceCulture);
            }
        }
        
        public static string EvaluatedDoc {
            get {
                return ResourceManager.GetString("EvaluatedDoc", resourceCulture);
            }
        }
        
        public static string Heading {
            get {
                return ResourceManager.GetString("Heading", resourceCulture);
            }
        }
        
        public static string HelpUrl {
            get {
                return ResourceManager.GetString("HelpUrl", resourceCulture);
            }
        }
        
        public static string IgnoreAlways {
            get {
                return ResourceManager.GetString("IgnoreAlways", resourceCulture);
            }
        }
        
        public static string IgnoreQuote {
            get {
                return ResourceManager.GetString("IgnoreQuote", resourceCulture);
            }
        }
        
        public static string IgnoreReferences {
            get {
                return ResourceManager.GetString("IgnoreReferences", resourceCulture);
            }
        }
        
        public static string IgnoreTheSentence {
            get {
                return ResourceManager.GetString("IgnoreTheSentence", resourceCulture);
            }
        }
        
        public static string NoResult {
            get {
                return ResourceManager.GetString("NoResult", resourceCulture);
            }
        }
        
        public static string NoSentencePaired {
            get {
                return ResourceManager.GetString("NoSentencePaired", resourceCulture);
            }
        }
        
        public static string NoSentenceSelected {
            get {
                return ResourceManager.GetString("NoSentenceSelected", resourceCulture);
            }
        }
        
        public static string Ok {
            get {
                return ResourceManager.GetString("Ok", resourceCulture);
            }
        }
        
        public static string OpenDocFile {
            get {
                return ResourceManager.GetString("OpenDocFile", resourceCulture);
            }
        }
        
        public static string OpenDocPrompt {
            get {
                return ResourceManager.GetString("OpenDocPrompt", resourceCulture);
            }
        }
        
        public static string OpenSrcFile {
            get {
                return ResourceManager.GetString("OpenSrcFile", resourceCulture);
            }
        }
        
        public static string PasswordRequired {
            get {
                return ResourceManager.GetString("PasswordRequired", resourceCulture);
            }
        }
        
        public static string PastedText {
            get {
                return ResourceManager.GetString("PastedText", resourceCulture);
            }
        }
        
        public static string PastedTextNone {
            get {
                return ResourceManager.GetString("PastedTextNone", resourceCulture);
            }
        }
        
        public static string PasteFromClipboard {
            get {
                return ResourceManager.GetString("PasteFromClipboard", resourceCulture);
            }
        }
        
        public static string Quotation {
            get {
                return ResourceManager.GetString("Quotation", resourceCulture);
            }
        }
        
        public static string ReadAgreement {
            get {
                return ResourceManager.GetString("ReadAgreement", resourceCulture);
            }
        }
        
        public static string ReadAgreementOk {
            get {
                return ResourceManager.GetString("ReadAgreementOk", resourceCulture);
            }
        }
        
        public static string ReadAgreementPlease {
            get {
                return ResourceManager.GetString("ReadAgreementPlease", resourceCulture);
            }
        }
        
        public static string Ready {
            get {
                return ResourceManager.GetString("Ready", resourceCulture);
            }
        }
        
        public static string Reference {
            get {
                return ResourceManager.GetString("Reference", resourceCulture);
            }
        }
        
        public static string ResultFmt {
            get {
                return ResourceManager.GetString("ResultFmt", resourceCulture);
            }
        }
        
        public static string ResultInvalid {
            get {
                return ResourceManager.GetString("ResultInvalid", resourceCulture);
            }
        }
        
        public static string ResultNotice {
            get {
                return ResourceManager.GetString("ResultNotice", resourceCulture);
            }
        }
        
        public static string SaveAsReports {
            get {
                return ResourceManager.GetString("SaveAsReports", resourceCulture);
            }
        }
        
        public static string SaveDocxIndividual {
            get {
                return ResourceManager.GetString("SaveDocxIndividual", resourceCulture);
            }
        }
        
        public static string SaveHtmlIndividual {
            get {
                return ResourceManager.GetString("SaveHtmlIndividual", resourceCulture);
            }
        }
        
        public static string SES {
            get {
                return ResourceManager.GetString("SES", resourceCulture);
            }
        }
        
        public static string Similarity {
            get {
                return ResourceManager.GetString("Similarity", resourceCulture);
            }
        }
        
        public static string TheSentence {
            get {
                return ResourceManager.GetString("TheSentence", resourceCulture);
            }
        }
        
        public static string UnsupportedFormat {
            get {
                return ResourceManager.GetString("UnsupportedFormat", resourceCulture);
            }
        }
        
        public static string UserManual {
            get {
                return ResourceManager.GetString("UserManual", resourceCulture);
            }
        }
        
        public static string WhatKindOfSentence {
            get {
                return ResourceManager.GetString("WhatKindOfSentence", resourceCulture);
            }
        }
    }
}
