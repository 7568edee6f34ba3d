/*
 * Builds the fixed top-level MeSH categories from an embedded tab-separated table and gives them a
 * child pattern suited to one-letter signatures. getKategorien creates a new node for each line,
 * and each node then loads its children through the inherited ermittleSubnodes.
 */
using System;
using System.Collections.Generic;

using System.Xml.Schema;

namespace ZalsaLin.Studium.Informatik.Bachelorarbeit.MeSH
{
    class KategorieTreeNode : BegriffTreeNode
    {
        /// <summary>
        /// No MeSH_ID is passed, so the node is known only by its signature, and the empty
        /// description from the base constructor is replaced right after.
        /// </summary>
        public KategorieTreeNode(string signatur, string deutsch, string englisch) :
            base("", signatur, deutsch, englisch, "")
        {
            Beschreibung = "fest implementierte Kategorie - nicht in MeSH-XML spezifiziert";
        }

        public static List<KategorieTreeNode> getKategorien()
        {
            List<KategorieTreeNode> erg = new List<KategorieTreeNode>();
            // Turning CRLF into LF first keeps a stray carriage return out of the English name.
            // Each line needs three tab-separated fields (signature, German, English), or indexing
            // p throws. The last line has no trailing break, so no empty line is produced.
            foreach (String zeile in tsv.Replace("\r\n", "\n").Split('\n'))
            {
                String[] p = zeile.Split('\t');
                KategorieTreeNode node = new KategorieTreeNode(p[0], p[1], p[2]);
                erg.Add(node);
            }
            return erg;
        }

        /// <summary>
        /// Two underscores match two characters, so category A gives A__ and selects the first
        /// level such as A01, which has no dot yet.
        /// </summary>
        public override string getSubnodeLIKEOperator()
        {
            return Signatur + "__";
        }

        /// <summary>
        /// Lines are separated by CRLF and fields by tabs, and the line order here becomes the
        /// order of the list from getKategorien.
        /// </summary>
        private static string tsv = "A\tAnatomie\tAnatomy\r\n" +
                                    "B\tOrganismen\tOrganisms\r\n" +
                                    "C\tKrankheiten\tDiseases\r\n" +
                                    "D\tChemikalien und Medikamente\tChemicals and Drugs\r\n" +
                                    "E\tAnalytische, diagnostische und therapeutische Techniken und Ausrüstungen\tAnalytical, Diagnostic and Therapeutic Techniques, and Equipment\r\n" +
                                    "F\tPsychiatrie und Psychologie\tPsychiatry and Psychology\r\n" +
                                    "G\tPhänomene und Prozesse\tPhenomena and Processes\r\n" +
                                    "H\tDisziplinen und Beschäftigungen\tDisciplines and Occupations\r\n" +
                                    "I\tAntrhrophologie, Bildung, Soziologie und soziale Phänomene\tAnthropology, Education, Sociology, and Social Phenomena\r\n" +
                                    "J\tTechnik, Industrie und Landwirtschaft\tTechnology, Industry, and Agriculture\r\n" +
                                    "K\tLebenswissenschaften\tHumanities\r\n" +
                                    "L\tInformatik\tInformation Science\r\n" +
                                    "M\tGruppenbezeichnungen\tNamed Groups\r\n" +
                                    "N\tGesundheitsförderung\tHealth Care\r\n" +
                                    "V\tEigenschaften von Publikationen\tPublication Characteristics\r\n" +
                                    "Z\tGeographie\tGeographicals";
    }
}
