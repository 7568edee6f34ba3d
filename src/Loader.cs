/*
 * Reads a MeSH XML file into the cache database on a background thread and shows the progress in a
 * small dialog. Either constructor starts backgroundWorker1. Its DoWork loads the whole file into
 * an XmlDocument and hands each child of the root element to parseDescriptorRecord. That method
 * walks the descriptor's children, inserts tree numbers and descriptor-to-concept links, and calls
 * parseConceptRecord, which calls parseTermRecord for each term; each level inserts its own rows
 * through a table adapter. Progress reports update the title and bar on the UI thread, and
 * completion shows a message and closes the form.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;

namespace ZalsaLin.Studium.Informatik.Bachelorarbeit.MeSH
{
    /// <summary>
    /// Dialog form that runs the import; rows are written only from backgroundWorker1_DoWork and
    /// the parse methods it calls.
    /// </summary>
    public class Loader : Form
    {
        /// <summary>
        /// Because the first (.*) is greedy, group 1 takes everything before the last "[" and group
        /// 2 everything between that "[" and a following "]"; trenneSprachen reads the two groups
        /// as German and English.
        /// </summary>
        private static string DeutscherMeshStringPattern = @"(.*)\[(.*)\]";

        /// <summary>
        /// Index of the root child being processed; it is written on the worker thread and read by
        /// the progress handler for the title.
        /// </summary>
        private int aktuellerIndex = 0;

        /// <summary>
        /// Number of root children, set in DoWork before the loop; it is the divisor of the
        /// progress percentage.
        /// </summary>
        private int Endindex = 0;

        /// <summary>
        /// File to read; the parameterless constructor overwrites it only when the user confirms a
        /// chosen file, while the other constructor always sets it.
        /// </summary>
        private string XMLPath = "MeSH_Ger_2023_from_2023.03.21.xml";

        private System.Windows.Forms.ProgressBar progressBar1;
        private CacheDataSet CacheDataSet;
        private System.Windows.Forms.BindingSource baumBindingSource;
        private System.Windows.Forms.BindingSource lokalisierungBindingSource;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        /// <summary>
        /// Each table adapter inserts rows into its own table of the cache database, and each
        /// insert is issued as soon as its record is parsed.
        /// </summary>
        private CacheDataSetTableAdapters.BaumTableAdapter baumTableAdapter;
        private CacheDataSetTableAdapters.LokalisierungTableAdapter lokalisierungTableAdapter;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private CacheDataSetTableAdapters.KonzepteZuBegriffenTableAdapter konzepteZuBegriffenTableAdapter;
        private CacheDataSetTableAdapters.ThesaurusTableAdapter thesaurusTableAdapter;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Interactive start: it asks for a file, then for confirmation, and starts the import only
        /// after both are accepted; cancelling either dialog closes the form.
        /// </summary>
        public Loader()
        {
            InitializeComponent();
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                if ( MessageBox.Show("Möchten Sie die gewählte XML-Datei wirklich als MeSH-XML-Datei einlesen?\r\nDieser Vorgang kann mehrere Stunden in Anspruch nehmen. Vor Beginn des Vorgangs werden alle bestehenden Daten gelöscht.\r\nBitte stellen Sie sicher, dass Sie eine MeSH-XML-Datei ausgewählt haben. Dies wird nicht automatisiert überprüft. Andere Dateiformate können zum Absturz des Programms führen.", "Vorgang starten", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                {
                    XMLPath = openFileDialog1.FileName;
                    // The worker exists only after InitializeComponent has run; RunWorkerAsync
                    // returns at once, so the title is set while DoWork is already running.
                    backgroundWorker1.RunWorkerAsync();
                    this.Text = "Lade MeSH-XML in den Arbeitsspeicher...";
                }
                else
                {
                    this.Close();
                }
            }
            else
            {
                this.Close();
            }
        }

        /// <summary>
        /// Start for a known path with no file dialog or confirmation; the import begins as soon as
        /// the form is built.
        /// </summary>
        public Loader(string XMLPath)
        {
            this.XMLPath = XMLPath;
            InitializeComponent();
            backgroundWorker1.RunWorkerAsync();
            this.Text = "Lade MeSH-XML in den Arbeitsspeicher...";
        }

        /// <summary>
        /// Runs on the worker thread. The whole file is parsed into memory before any row is
        /// inserted, so the bar stays in marquee style during that phase. Every root child is
        /// treated as a descriptor record whatever its name. An exception here ends the loop and
        /// reaches RunWorkerCompleted as e.Error.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            /* Schema und Dokumentation unter https://www.nlm.nih.gov/databases/dtd/
             <DescriptorRecord>
                <DescriptorUI>D000002</DescriptorUI>
                <DescriptorName>
                <String>Acetabulariaceae</String>
                </DescriptorName>
  */
            XmlReaderSettings settings = new XmlReaderSettings();
            // External resources are never resolved, while a DOCTYPE in the file is still accepted
            // instead of causing a parse error.
            settings.XmlResolver = null;
            settings.ProhibitDtd = false;

            XmlReader MeshReader = XmlReader.Create(XMLPath, settings);

            XmlDocument doc = new XmlDocument();
            using (MeshReader)
                doc.Load(MeshReader);
            XmlNodeList children = doc.DocumentElement.ChildNodes;
            Endindex = children.Count;
            foreach (XmlNode node in children)
            {
                parseDescriptorRecord(node);
                // Integer percentage of records finished before this one: with Endindex = 200, the
                // last record reports 199 * 100 / 200 = 99. An empty root element skips the loop,
                // so no division by zero happens.
                backgroundWorker1.ReportProgress(aktuellerIndex * 100 / Endindex);
                aktuellerIndex++;
            }
        }

        /// <summary>
        /// Runs on the UI thread. aktuellerIndex is read when the handler runs, so the count in the
        /// title can be ahead of the reported percentage. The first report switches the bar from
        /// marquee to block style.
        /// </summary>
        private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            this.Text = "Lese MeSH-XML ein (" + aktuellerIndex + " von " + Endindex + " Einträgen = " + e.ProgressPercentage + "%)...";
            progressBar1.Value = e.ProgressPercentage;
            progressBar1.Style = ProgressBarStyle.Blocks;
        }

        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs even when DoWork threw; the exception then arrives in e.Error.
            if (e.Error != null)
                MessageBox.Show("Die XML-Datei konnte nicht eingelesen werden:\r\n" + e.Error.Message, "Einlesen fehlgeschlagen", MessageBoxButtons.OK, MessageBoxIcon.Error);
            else
                MessageBox.Show("XML-Datei erfolgreich in Cachedatenbank eingelesen!");
            // The form closes after either outcome, so each Loader performs exactly one import.
            this.Close();
        }

        /// <summary>
        /// Splits a combined name into its German and English parts. For example, "Herz [Heart]"
        /// gives group 1 "Herz ", trimmed to "Herz", and group 2 "Heart". A name without "[" is
        /// taken as English only, and deutsch becomes null, which is then inserted as the German
        /// value. If "[" appears with no "]" after it, the match fails and both parts are empty
        /// strings.
        /// </summary>
        private void trenneSprachen(string XMLString, out string deutsch, out string englisch)
        {
            if (XMLString.Contains("["))
            {
                Regex regex = new Regex(DeutscherMeshStringPattern);
                Match match = regex.Match(XMLString);
                deutsch = match.Groups[1].Value.TrimEnd();
                englisch = match.Groups[2].Value;
            }
            else
            {
                deutsch = null;
                englisch = XMLString;
            }
        }

        /// <summary>
        /// Reads one descriptor record and writes its rows. The order of the children matters:
        /// MeSH_ID comes from DescriptorUI and is used at once by the tree-number and concept
        /// inserts, so those rows get an empty ID if DescriptorUI comes later. The descriptor's own
        /// localization row is written only after all children have been read.
        /// </summary>
        private void parseDescriptorRecord(XmlNode DescriptorRecordNode)
        {
            string MeSH_ID = "", englisch = "", deutsch = "", Annotationkommentar = "";
            foreach (XmlNode childnode in DescriptorRecordNode.ChildNodes)
            {
                switch (childnode.Name)
                {
                    case "DescriptorUI":
                        MeSH_ID = childnode.InnerText;
                        break;

                    case "DescriptorName":
                        // SelectSingleNode returns null when there is no String child, and reading
                        // InnerText then throws, which aborts the whole import through DoWork.
                        string namestring = childnode.SelectSingleNode("String").InnerText;
                        trenneSprachen(namestring, out deutsch, out englisch);
                        break;

                    case "Annotation":
                        Annotationkommentar = childnode.InnerText;
                        break;

                    case "TreeNumberList":
                        foreach (XmlNode TreeNumberNode in childnode.ChildNodes)
                        {
                            if (TreeNumberNode.Name == "TreeNumber")
                            {
                                // One row is written per tree number, so a descriptor placed at
                                // several positions in the tree gets several rows.
                                baumTableAdapter.Insert(TreeNumberNode.InnerText, MeSH_ID);
                            }
                            else
                            {
                                System.Diagnostics.Debug.WriteLine("unbekannter Kindknoten in TreeNumberList: " + TreeNumberNode.Name);
                            }
                        }
                        break;

                    case "ConceptList":
                        foreach (XmlNode ConceptListChildnode in childnode.ChildNodes)
                        {
                            if (ConceptListChildnode.Name == "Concept")
                            {
                                // The concept's own localization and term rows are written inside
                                // parseConceptRecord, before the link row below.
                                string ConceptUI = parseConceptRecord(ConceptListChildnode);
                                konzepteZuBegriffenTableAdapter.Insert(MeSH_ID, ConceptUI);
                            }
                            else
                            {
                                System.Diagnostics.Debug.WriteLine("unbekannter Kindknoten in ConceptList: " + ConceptListChildnode.Name);
                            }
                        }
                        break;

                    // Known elements that are skipped without output; only names that match no
                    // case reach the debug output in default.
                    case "AllowableQualifiersList":
                    case "SeeRelatedList":
                    case "ConsiderAlso":
                        break;

                    case "PreviousIndexingList":
                    case "PharmacologicalActionList":
                    case "NLMClassificationNumber":
                    case "EntryCombinationList":
                        break;

                    case "DateCreated":
                    case "DateRevised":
                    case "DateEstablished":
                    case "HistoryNote":
                    case "OnlineNote":
                    case "PublicMeSHNote":
                        break;

                    default:
                        System.Diagnostics.Debug.WriteLine("unbekannter Kindknoten 1. Grades: " + childnode.Name);
                        break;
                }
            }
            // Descriptors and concepts share this table, because parseConceptRecord inserts
            // concepts with their ConceptUI in the same ID position. Without a DescriptorName
            // child, deutsch and englisch stay empty strings.
            lokalisierungTableAdapter.Insert(MeSH_ID, deutsch, englisch, Annotationkommentar);
        }

        /// <summary>
        /// Reads one concept, inserts its terms and its localization row, and returns its ConceptUI
        /// for the link row in parseDescriptorRecord. ConceptUI must come before TermList, since
        /// each term is inserted with the value known at that moment.
        /// </summary>
        private string parseConceptRecord(XmlNode ConceptNode)
        {
            string ConceptUI = "", EnglischerBezeichner = "", DeutscherBezeichner = "", Scopekommentar = "";
            foreach (XmlNode childnode in ConceptNode.ChildNodes)
            {
                switch (childnode.Name)
                {
                    case "ConceptUI":
                        ConceptUI = childnode.InnerText;
                        break;

                    case "ConceptName":
                        string namestring = childnode.SelectSingleNode("String").InnerText;
                        trenneSprachen(namestring, out DeutscherBezeichner, out EnglischerBezeichner); 
                        break;

                    case "ScopeNote":
                        Scopekommentar = childnode.InnerText;
                        break;

                    case "TermList":
                        if (childnode.HasChildNodes)
                        {
                            foreach (XmlNode TermNode in childnode.ChildNodes)
                            {
                                if (TermNode.Name == "Term")
                                {
                                    parseTermRecord(TermNode, ConceptUI);
                                }
                                else
                                {
                                    System.Diagnostics.Debug.WriteLine("unbekannter Kindknoten in TermList: " + TermNode.Name);
                                }
                            }
                        }
                        break;

                    case "ConceptRelationList":
                        break;

                    case "CASN1Name":
                    case "RegistryNumber":
                    case "RelatedRegistryNumberList":
                        break;

                    default:
                        System.Diagnostics.Debug.WriteLine("unbekannter Kindknoten 2. Grades (Konzept): " + childnode.Name);
                        break;
                }
            }
            // Same column order as the descriptor row: ID, German, English, then the scope note as
            // the comment.
            lokalisierungTableAdapter.Insert(ConceptUI, DeutscherBezeichner, EnglischerBezeichner, Scopekommentar);
            return ConceptUI;
        }


        /// <summary>
        /// Reads one term and inserts a single thesaurus row that ties its TermUI and string to the
        /// enclosing concept; a missing child leaves an empty string in the row.
        /// </summary>
        private void parseTermRecord(XmlNode TermNode, string ConceptUI)
        {
            string TermUI = "", Bezeichner = "";
            foreach (XmlNode childnode in TermNode.ChildNodes)
            {
                switch (childnode.Name)
                {
                    case "TermUI":
                        TermUI = childnode.InnerText;
                        break;

                    case "String":
                        Bezeichner = childnode.InnerText;
                        break;

                    case "DateCreated":
                    case "ThesaurusIDlist":
                    case "EntryVersion":
                    case "SortVersion":
                        break;

                    default:
                        System.Diagnostics.Debug.WriteLine("unbekannter Kindknoten 3. Grades (Wort): " + childnode.Name);
                        break;
                }
            }
            thesaurusTableAdapter.Insert(TermUI, ConceptUI, Bezeichner);
        }

        /// <summary>
        /// Disposes the components container, which holds the two binding sources; the other
        /// designer objects were created without it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer setup. WorkerReportsProgress must stay true, or ReportProgress in DoWork throws
        /// InvalidOperationException. The three worker event handlers are attached here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Loader));
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.baumBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.lokalisierungBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.CacheDataSet = new CacheDataSet();
            this.baumTableAdapter = new CacheDataSetTableAdapters.BaumTableAdapter();
            this.lokalisierungTableAdapter = new CacheDataSetTableAdapters.LokalisierungTableAdapter();
            this.konzepteZuBegriffenTableAdapter = new CacheDataSetTableAdapters.KonzepteZuBegriffenTableAdapter();
            this.thesaurusTableAdapter = new CacheDataSetTableAdapters.ThesaurusTableAdapter();
            ((System.ComponentModel.ISupportInitialize)(this.baumBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lokalisierungBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CacheDataSet)).BeginInit();
            this.SuspendLayout();
            // 
            // progressBar1
            // 
            this.progressBar1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar1.Location = new System.Drawing.Point(12, 12);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(508, 60);
            this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBar1.TabIndex = 0;
            // 
            // baumBindingSource
            // 
            this.baumBindingSource.DataMember = "Baum";
            // 
            // lokalisierungBindingSource
            // 
            this.lokalisierungBindingSource.DataMember = "Lokalisierung";
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.WorkerReportsProgress = true;
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker1_ProgressChanged);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.DefaultExt = "xml";
            this.openFileDialog1.FileName = "MeSH_Ger_2023_from_2023.03.21.xml";
            this.openFileDialog1.Filter = "XML-Dateien|*.xml";
            this.openFileDialog1.Title = "MeSH-XML-Datei auswählen";
            // 
            // CacheDataSet
            // 
            this.CacheDataSet.DataSetName = "_MeSH_CacheDataSet";
            this.CacheDataSet.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // baumTableAdapter
            // 
            this.baumTableAdapter.ClearBeforeFill = true;
            // 
            // lokalisierungTableAdapter
            // 
            this.lokalisierungTableAdapter.ClearBeforeFill = true;
            // 
            // konzepteZuBegriffenTableAdapter
            // 
            this.konzepteZuBegriffenTableAdapter.ClearBeforeFill = true;
            // 
            // thesaurusTableAdapter
            // 
            this.thesaurusTableAdapter.ClearBeforeFill = true;
            // 
            // Loader
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(532, 84);
            this.Controls.Add(this.progressBar1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "Loader";
            this.Text = "Lese MeSH-XML ein...";
            ((System.ComponentModel.ISupportInitialize)(this.baumBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lokalisierungBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CacheDataSet)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
