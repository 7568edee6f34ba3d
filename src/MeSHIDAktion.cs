/*
 * Defines actions for a selected MeSH ID, each pairing a button caption with what it does. The
 * abstract base fixes that pair, and the three subclasses open the NLM browser page for the ID,
 * copy the ID to the clipboard, or write it to standard output.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace ZalsaLin.Studium.Informatik.Bachelorarbeit.MeSH
{
    /// <summary>
    /// Each subclass supplies a fixed caption and the work done for one ID.
    /// </summary>
    public abstract class MeSHIDAktion
    {
        public abstract string buttontext { get; }
        public abstract void performAktion(string MeSH_ID);
    }

    public class NLMBrowserAktion : MeSHIDAktion
    {
        public override string buttontext
        {
            get
            {
                return "NLM-Browserseite anzeigen";
            }
        }
        public override void performAktion(string MeSH_ID)
        {
            // Process.Start passes the address to the shell, which opens it in the default
            // browser.
            Process.Start("https://meshb.nlm.nih.gov/record/ui?ui=" + MeSH_ID);
        }
    }

    public class ZwischenablageAktion : MeSHIDAktion
    {
        public override string buttontext
        {
            get
            {
                return "in Zwischenablage kopieren";
            }
        }

        public override void performAktion(string MeSH_ID)
        {
            // Null or empty IDs are ignored, because Clipboard.SetText throws for them.
            if (MeSH_ID != null && MeSH_ID != "")
            {
                Clipboard.SetText(MeSH_ID);
            }
        }
    }

    public class RahmenAktion : MeSHIDAktion
    {
        public override string buttontext
        {
            get
            {
                return "an andere Anwendung im Rahmen senden";
            }
        }

        public override void performAktion(string MeSH_ID)
        {
            // A null ID writes an empty line.
            Console.WriteLine(MeSH_ID);
        }
    }
}
