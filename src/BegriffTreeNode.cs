/*
 * Tree nodes for MeSH terms that show the German or English name and load their children from the
 * database only when asked. Each node starts with a placeholder child so the tree draws an expand
 * marker. The first call to ermittleSubnodes swaps that placeholder for one node per row whose
 * Signatur matches the pattern from getSubnodeLIKEOperator. fillParent sets the text and tooltip,
 * and updateSprache reapplies it down every loaded BegriffTreeNode, so a language switch reaches
 * the whole loaded subtree.
 */
using System.Windows.Forms;
using System.Drawing;

using ZalsaLin.Studium.Informatik.Bachelorarbeit.MeSH.CacheDataSetTableAdapters;

namespace ZalsaLin.Studium.Informatik.Bachelorarbeit.MeSH
{
    class BegriffTreeNode: TreeNode
    {
        /// <summary>
        /// Set after the first ermittleSubnodes run, so later expansions keep the loaded children
        /// instead of clearing them and querying again.
        /// </summary>
        bool subnodesPopulated = false;

        /// <summary>
        /// Looks up the German name, the English name and the English description by MeSH_ID, one
        /// adapter query each.
        /// </summary>
        public BegriffTreeNode(string MeSH_ID, string signatur)
        {
            Name = MeSH_ID_var = MeSH_ID;
            Signatur_var = signatur;

            // Fachbegriff auflösen und im Item hinterlegen
            LokalisierungTableAdapter tab = new LokalisierungTableAdapter();
            deutsch_var = tab.getDeutsch(MeSH_ID);
            englisch_var = tab.getEnglisch(MeSH_ID);
            Beschreibung = tab.getEnglischBeschreibung(MeSH_ID);

            fillParent(); // bestimme Text des Items

            // lege einen Dummy-Knoten an, um "+" vor dem Item zu erhalten
            Nodes.Add("Inhalt lädt - bitte warten...");
        }

        /// <summary>
        /// Takes names the caller already knows, so no database lookup happens; KategorieTreeNode
        /// calls this with an empty MeSH_ID.
        /// </summary>
        public BegriffTreeNode(string MeSH_ID, string signatur, string deutsch, string englisch, string beschreibung = "")
        {
            Name = MeSH_ID_var = MeSH_ID;
            Signatur_var = signatur;

            // Fachbegriff auflösen und im Item hinterlegen
            deutsch_var = deutsch;
            englisch_var = englisch;
            Beschreibung = beschreibung;

            fillParent(); // bestimme Text des Items

            // lege einen Dummy-Knoten an, um "+" vor dem Item zu erhalten
            Nodes.Add("Inhalt lädt - bitte warten...");
        }

        void fillParent(bool deutschFirst = true)
        {
            if (deutschFirst)
            {
                // An empty German name counts as missing, just like null, so such a term falls
                // back to its English name and is drawn in gray.
                if (deutsch != null && deutsch != "")
                {
                    Text = deutsch;
                    ToolTipText = "englisch: " + englisch;
                }
                else
                {
                    Text = englisch;
                    ToolTipText = "keine deutsche Übersetzung verfügbar";
                    ForeColor = Color.Gray;
                }
            } else {
                Text = englisch;
                ToolTipText = "deutsch: " + deutsch;
            }
        }

        public void updateSprache(bool deutschFirst)
        {
            fillParent(deutschFirst);

            // The placeholder is a plain TreeNode and is skipped, so only real term nodes are
            // updated.
            foreach (TreeNode tn in Nodes)
                if (tn is BegriffTreeNode)
                    ((BegriffTreeNode)tn).updateSprache(deutschFirst);
        }

        public void ermittleSubnodes()
        {
            if (!subnodesPopulated)
            {
                // schaue nach, ob noch Knoten angehangen werden müssen
                Nodes.Clear();

                // lese alle Unterkategorien aus der Datenbank aus
                BaumTableAdapter baumTableAdapter = new BaumTableAdapter();

                // In a LIKE pattern an underscore matches exactly one character, so for Signatur
                // A01 the pattern A01.___ selects direct children such as A01.047 but not deeper
                // entries like A01.047.025.
                foreach (CacheDataSet.BaumRow data in baumTableAdapter.filterBySignatur(getSubnodeLIKEOperator()))
                {
                    // neuen Knoten anlegen
                    BegriffTreeNode child = new BegriffTreeNode(data._MeSH_ID, data.Signatur);

                    // Item an die Liste der Nodes anhängen 
                    Nodes.Add(child);
                }

                // kennzeichnen dass die Subnodes fertiggelesen sind.
                subnodesPopulated = true;
            }
        }

        /// <summary>
        /// Virtual so category nodes can return their shorter pattern for the first level below a
        /// letter.
        /// </summary>
        public virtual string getSubnodeLIKEOperator()
        {
            return Signatur + ".___";
        }

        public string MeSH_ID
        {
            get { return MeSH_ID_var; }
        }
        private string MeSH_ID_var;

        public string Signatur
        {
            get { return Signatur_var; }
        }
        private string Signatur_var;

        public string deutsch
        {
            get { return deutsch_var; }
        }
        private string deutsch_var;

        public string englisch
        {
            get { return englisch_var; }
        }
        private string englisch_var;

        public string Beschreibung { get; set; }

    }
}
