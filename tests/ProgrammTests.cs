/*
 * Drives the program end to end through real windows. Each test copies the empty cache into a
 * fresh temporary folder, runs the Loader or the entry point inside bediene, and then checks the
 * captions of the dialogs that appeared and what the cache holds. bediene polls the open forms
 * from a Windows Forms timer, so dialogs that block ablauf are still found and closed. The tests
 * change process-wide state, such as the working folder, DataDirectory and Console.Out, so each
 * test sets this state itself before using it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;
using Xunit;
using ZalsaLin.Studium.Informatik.Bachelorarbeit.MeSH.CacheDataSetTableAdapters;

namespace ZalsaLin.Studium.Informatik.Bachelorarbeit.MeSH.Tests
{
    public class ProgrammTests
    {
        /// <summary>
        /// A fresh copy of the shipped empty cache in its own folder, which is both the working
        /// folder that Program looks in and the DataDirectory that the connection string names.
        /// </summary>
        static string leererCache()
        {
            // A random folder name keeps the cache copies of different tests apart.
            string ordner = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(ordner);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MeSH-Cache.mdb"), Path.Combine(ordner, "MeSH-Cache.mdb"));
            AppDomain.CurrentDomain.SetData("DataDirectory", ordner);
            Environment.CurrentDirectory = ordner;
            return ordner;
        }

        static string beispielXML = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MeSH-Beispiel.xml");

        /// <summary>
        /// Runs ablauf as a user would meet it: every modal dialog is closed as Cancel would close
        /// it, and its caption is returned; the first other window is handed once to bedienen and
        /// closed afterwards.
        /// </summary>
        static List<string> bediene(Action ablauf, Action<Form> bedienen = null)
        {
            List<string> dialoge = new List<string>();
            List<Form> gesehen = new List<Form>();
            Exception fehler = null;
            // A Windows Forms timer ticks on the UI thread only while a message loop runs, so
            // ablauf must start one, through Application.Run or ShowDialog, or nothing is ever
            // closed.
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                foreach (Form fenster in Application.OpenForms.Cast<Form>().ToArray())
                {
                    // Ticks come every 100 ms while a form may still be open, so gesehen makes
                    // sure each form is handled only once.
                    if (gesehen.Contains(fenster))
                        continue;
                    gesehen.Add(fenster);
                    if (fenster.Modal)
                    {
                        dialoge.Add(fenster.Text);
                        // Closing a form shown with ShowDialog ends that call with
                        // DialogResult.Cancel.
                        fenster.Close();
                    }
                    else if (bedienen != null)
                    {
                        // The posted call lets the tick handler return first, so later ticks can
                        // still close the dialogs that bedienen opens in turn.
                        fenster.BeginInvoke(new Action(delegate
                        {
                            try { bedienen(fenster); }
                            catch (Exception e) { fehler = e; }
                            // Closing the window ends the message loop that Application.Run
                            // started for it, which lets ablauf return.
                            if (!fenster.IsDisposed)
                                fenster.Close();
                        }));
                    }
                }
            };
            timer.Start();
            ablauf();
            timer.Dispose();
            if (fehler != null)
                throw new Exception("beim Bedienen des Fensters", fehler);
            return dialoge;
        }

        static void starteProgramm()
        {
            // Passing null as the argument list works only for a Main without parameters; with a
            // string[] parameter, Invoke would throw TargetParameterCountException.
            typeof(Loader).Assembly.EntryPoint.Invoke(null, null);
        }

        [Fact]
        public void ImportSchreibtWasDerViewerLiest()
        {
            leererCache();
            Assert.Equal(new[] { "" }, bediene(() => Application.Run(new Loader(beispielXML))));

            // Assert.Single also requires that deeper entries, such as the one shown under Kopf in
            // the viewer test, do not match the pattern.
            CacheDataSet.BaumRow kind = Assert.Single(new BaumTableAdapter().filterBySignatur(new BegriffTreeNode("D001829", "A01", "", "").getSubnodeLIKEOperator()));
            Assert.Equal("A01.456", kind.Signatur);
            Assert.Equal("D006257", kind._MeSH_ID);

            LokalisierungTableAdapter lokalisierung = new LokalisierungTableAdapter();
            Assert.Equal("Kopf", lokalisierung.getDeutsch("D006257"));
            Assert.Equal("Head", lokalisierung.getEnglisch("D006257"));
            Assert.Equal("Kopf als Körperregion", lokalisierung.getEnglischBeschreibung("D006257"));
            // Both ways to null are covered: an entry with no German name, and an ID with no row
            // at all.
            Assert.Null(lokalisierung.getDeutsch("D004423"));
            Assert.Equal("Ear", lokalisierung.getEnglisch("D004423"));
            Assert.Null(lokalisierung.getEnglisch("D999999"));
            Assert.Equal(4, new QueriesTableAdapter().countBegriffe());
        }

        [Fact]
        public void ImportEinerFalschenDateiMeldetFehlschlag()
        {
            string ordner = leererCache();
            string keinXML = Path.Combine(ordner, "kein.xml");
            File.WriteAllText(keinXML, "kein XML");

            Assert.Equal(new[] { "Einlesen fehlgeschlagen" }, bediene(() => Application.Run(new Loader(keinXML))));
        }

        [Fact]
        public void OhneCacheMeldetDasProgrammDieFehlendeDatei()
        {
            string ordner = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(ordner);
            // No cache is copied here, so the program must report the missing file in a modal
            // dialog.
            Environment.CurrentDirectory = ordner;

            Assert.Equal(new[] { "MeSH-Cache.mdb fehlt" }, bediene(starteProgramm));
        }

        [Fact]
        public void LeererCacheStartetAssistentenDerAbbruchUeberlebt()
        {
            leererCache();
            bool offenNachAbbruch = false;
            // The wizard reaches bedienen; the click opens the file selection, which the timer
            // closes as if Cancel were pressed.
            List<string> dialoge = bediene(starteProgramm, delegate (Form assistent)
            {
                Assert.IsType<Inbetriebnahmeassistent>(assistent);
                ((Button)assistent.Controls.Find("buttonEinlesen", true).Single()).PerformClick();
                // This is checked inside bedienen, because bediene closes the window right after
                // it returns.
                offenNachAbbruch = !assistent.IsDisposed && assistent.Visible;
            });

            Assert.Equal(new[] { "MeSH-XML-Datei auswählen" }, dialoge);
            Assert.True(offenNachAbbruch);
            // A cancelled import writes no Baum rows.
            Assert.Equal(0, new QueriesTableAdapter().countBegriffe());
        }

        [Fact]
        public void ViewerZeigtDenCacheUndGibtDieIDWeiter()
        {
            leererCache();
            // The first run fills the cache, so the second start shows the viewer instead of the
            // wizard.
            bediene(() => Application.Run(new Loader(beispielXML)));
            StringWriter ausgabe = new StringWriter();
            TextWriter stdout = Console.Out;
            // The third action writes the ID to standard output, which the check after the run
            // compares.
            Console.SetOut(ausgabe);
            try
            {
                bediene(starteProgramm, delegate (Form viewer)
                {
                    TreeView baum = (TreeView)viewer.Controls.Find("treeView1", true).Single();
                    Assert.Equal(16, baum.Nodes.Count);
                    TreeNode anatomie = baum.Nodes[0];
                    // Expand raises BeforeExpand, which loads the children from the cache.
                    anatomie.Expand();
                    TreeNode koerperregionen = Assert.Single(anatomie.Nodes.Cast<TreeNode>());
                    Assert.Equal("Körperregionen", koerperregionen.Text);
                    koerperregionen.Expand();
                    TreeNode kopf = Assert.Single(koerperregionen.Nodes.Cast<TreeNode>());
                    kopf.Expand();
                    TreeNode ohr = Assert.Single(kopf.Nodes.Cast<TreeNode>());
                    Assert.Equal("Ear", ohr.Text);
                    // Ear has no German name, so while German is preferred it shows its English
                    // text in gray.
                    Assert.Equal(Color.Gray, ohr.ForeColor);

                    ((RadioButton)viewer.Controls.Find("radioButtonEnglisch", true).Single()).Checked = true;
                    Assert.Equal("Anatomy", anatomie.Text);
                    Assert.Equal("Head", kopf.Text);

                    Button[] knoepfe = viewer.Controls.Find("flowLayoutPanelAktionen", true).Single().Controls.Cast<Button>().ToArray();
                    Assert.Equal(new[] { new NLMBrowserAktion().buttontext, new ZwischenablageAktion().buttontext, new RahmenAktion().buttontext },
                        knoepfe.Select(knopf => knopf.Text));
                    baum.SelectedNode = anatomie;
                    // With a category selected, the clipboard action must not fail.
                    knoepfe[1].PerformClick();  // eine Kategorie hat keine ID: nichts zu kopieren
                    baum.SelectedNode = kopf;
                    Assert.Equal("D006257", viewer.Controls.Find("textBoxMeSHID", true).Single().Text);
                    Assert.Equal("Kopf als Körperregion", viewer.Controls.Find("textBoxBeschreibung", true).Single().Text);
                    knoepfe[1].PerformClick();
                    Assert.Equal("D006257", Clipboard.GetText());
                    knoepfe[2].PerformClick();
                });
            }
            finally
            {
                // Restored in finally, so that a failed assertion does not leave Console.Out
                // redirected for later tests.
                Console.SetOut(stdout);
            }
            Assert.Equal("D006257", ausgabe.ToString().Trim());
        }
    }
}
