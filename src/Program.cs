/*
 * Starts the application and picks the first window from the state of the cache database. If
 * MeSH-Cache.mdb is found neither in the working directory nor in the winapps subfolder, only an
 * error message is shown and the program ends. Otherwise a count query chooses between the viewer,
 * which gets three ID actions, and the setup assistant for an empty cache.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace ZalsaLin.Studium.Informatik.Bachelorarbeit.MeSH
{
    static class Program
    {
        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Both paths are resolved against the current working directory, not the executable's
            // folder.
            if (!File.Exists("MeSH-Cache.mdb") && !File.Exists(@"winapps\MeSH-Cache.mdb"))
            {
                MessageBox.Show("Die Datei MeSH-Cache.mdb konnte nicht gefunden werden. Sie ist für die ordnungsgemäße Funktion dieser Anwendung erforderlich; diese Anwendung kann lediglich eine vorhandene MeSH-Cache.mdb mit Inhalten befüllen.", "MeSH-Cache.mdb fehlt", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {


                CacheDataSetTableAdapters.QueriesTableAdapter queriesTableAdapter = new CacheDataSetTableAdapters.QueriesTableAdapter();
                // Any count above zero counts as a filled cache; zero starts the assistant.
                if (queriesTableAdapter.countBegriffe() > 0)
                {
                    // Der ist nicht frisch, deswegen kann der Viewer direkt starten.
                    BaumViewer viewer = new BaumViewer(
                        new MeSHIDAktion[] {
                        new NLMBrowserAktion(),
                        new ZwischenablageAktion(),
                        new RahmenAktion()
                        });
                    Application.Run(viewer);
                }
                else
                {
                    // der Viewer muss den Inbetriebnahmeassistenten involvieren.
                    Application.Run(new Inbetriebnahmeassistent());
                }
            }
        }


    }
}
