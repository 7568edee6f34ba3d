/*
 * Builds the main window: the constructor puts the roots from KategorieTreeNode.getKategorien into
 * the tree and adds one button per action, and the event handlers keep the two read-only text
 * boxes and the node labels in step with the user's choices. The ID box is the only link between
 * the tree and the actions, because a button passes whatever that box shows at the moment of the
 * click. InitializeComponent must run first, since the constructor uses treeView1 and
 * flowLayoutPanelAktionen.
 */
using System;
using System.Windows.Forms;

namespace ZalsaLin.Studium.Informatik.Bachelorarbeit.MeSH
{
    /// <summary>
    /// Main window: the fixed categories as roots of the tree, children read from the cache when a
    /// node is opened, and one button per action on the chosen entry's ID.
    /// </summary>
    public class BaumViewer : Form
    {
        private System.Windows.Forms.TreeView treeView1;
        private System.Windows.Forms.Panel panelRechts;
        private System.Windows.Forms.RadioButton radioButtonDeutsch;
        private System.Windows.Forms.RadioButton radioButtonEnglisch;
        private System.Windows.Forms.Label labelMeSHID;
        private System.Windows.Forms.TextBox textBoxMeSHID;
        private System.Windows.Forms.Label labelBeschreibung;
        private System.Windows.Forms.TextBox textBoxBeschreibung;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelAktionen;

        public BaumViewer(MeSHIDAktion[] aktionen)
        {
            InitializeComponent();

            foreach (KategorieTreeNode kategorie in KategorieTreeNode.getKategorien())
                treeView1.Nodes.Add(kategorie);

            // je Aktion ein Button, der die ID des gewählten Eintrags übergibt
            foreach (MeSHIDAktion aktion in aktionen)
            {
                Button button = new Button();
                button.AutoSize = true;
                button.Text = aktion.buttontext;
                // The delegate reads textBoxMeSHID when clicked, not when built; since C# 5 each
                // foreach pass has its own aktion, so every button calls its own action.
                button.Click += delegate { aktion.performAktion(textBoxMeSHID.Text); };
                flowLayoutPanelAktionen.Controls.Add(button);
            }
        }

        private void treeView1_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            // ersetzt beim ersten Öffnen den Platzhalter durch die Unterbegriffe aus dem Cache
            ((BegriffTreeNode)e.Node).ermittleSubnodes();
        }

        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Relies on every node in the tree, category roots included, being a BegriffTreeNode;
            // any other node type would throw InvalidCastException here.
            BegriffTreeNode begriff = (BegriffTreeNode)e.Node;
            textBoxMeSHID.Text = begriff.MeSH_ID;
            textBoxBeschreibung.Text = begriff.Beschreibung;
        }

        private void radioButtonDeutsch_CheckedChanged(object sender, EventArgs e)
        {
            // Only the Deutsch button is wired, which is enough because checking either radio
            // button unchecks the other and fires this event.
            foreach (BegriffTreeNode node in treeView1.Nodes)
                node.updateSprache(radioButtonDeutsch.Checked);
        }

        private void InitializeComponent()
        {
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.panelRechts = new System.Windows.Forms.Panel();
            this.radioButtonDeutsch = new System.Windows.Forms.RadioButton();
            this.radioButtonEnglisch = new System.Windows.Forms.RadioButton();
            this.labelMeSHID = new System.Windows.Forms.Label();
            this.textBoxMeSHID = new System.Windows.Forms.TextBox();
            this.labelBeschreibung = new System.Windows.Forms.Label();
            this.textBoxBeschreibung = new System.Windows.Forms.TextBox();
            this.flowLayoutPanelAktionen = new System.Windows.Forms.FlowLayoutPanel();
            this.panelRechts.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeView1
            // 
            this.treeView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView1.Name = "treeView1";
            this.treeView1.ShowNodeToolTips = true;
            this.treeView1.TabIndex = 0;
            this.treeView1.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView1_BeforeExpand);
            this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
            // 
            // panelRechts
            // 
            this.panelRechts.Controls.Add(this.radioButtonDeutsch);
            this.panelRechts.Controls.Add(this.radioButtonEnglisch);
            this.panelRechts.Controls.Add(this.labelMeSHID);
            this.panelRechts.Controls.Add(this.textBoxMeSHID);
            this.panelRechts.Controls.Add(this.labelBeschreibung);
            this.panelRechts.Controls.Add(this.textBoxBeschreibung);
            this.panelRechts.Controls.Add(this.flowLayoutPanelAktionen);
            this.panelRechts.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelRechts.Location = new System.Drawing.Point(464, 0);
            this.panelRechts.Name = "panelRechts";
            this.panelRechts.Size = new System.Drawing.Size(320, 461);
            // 
            // radioButtonDeutsch
            // 
            this.radioButtonDeutsch.AutoSize = true;
            this.radioButtonDeutsch.Checked = true;
            this.radioButtonDeutsch.Location = new System.Drawing.Point(6, 6);
            this.radioButtonDeutsch.Name = "radioButtonDeutsch";
            this.radioButtonDeutsch.TabIndex = 1;
            this.radioButtonDeutsch.Text = "deutsche Bezeichnungen zuerst";
            this.radioButtonDeutsch.CheckedChanged += new System.EventHandler(this.radioButtonDeutsch_CheckedChanged);
            // 
            // radioButtonEnglisch
            // 
            this.radioButtonEnglisch.AutoSize = true;
            this.radioButtonEnglisch.Location = new System.Drawing.Point(6, 29);
            this.radioButtonEnglisch.Name = "radioButtonEnglisch";
            this.radioButtonEnglisch.TabIndex = 2;
            this.radioButtonEnglisch.Text = "englische Bezeichnungen zuerst";
            // 
            // labelMeSHID
            // 
            this.labelMeSHID.AutoSize = true;
            this.labelMeSHID.Location = new System.Drawing.Point(3, 62);
            this.labelMeSHID.Name = "labelMeSHID";
            this.labelMeSHID.Text = "MeSH-ID:";
            // 
            // textBoxMeSHID
            // 
            this.textBoxMeSHID.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxMeSHID.Location = new System.Drawing.Point(6, 78);
            this.textBoxMeSHID.Name = "textBoxMeSHID";
            this.textBoxMeSHID.ReadOnly = true;
            this.textBoxMeSHID.Size = new System.Drawing.Size(302, 20);
            this.textBoxMeSHID.TabIndex = 3;
            // 
            // labelBeschreibung
            // 
            this.labelBeschreibung.AutoSize = true;
            this.labelBeschreibung.Location = new System.Drawing.Point(3, 107);
            this.labelBeschreibung.Name = "labelBeschreibung";
            this.labelBeschreibung.Text = "Beschreibung:";
            // 
            // textBoxBeschreibung
            // 
            this.textBoxBeschreibung.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxBeschreibung.Location = new System.Drawing.Point(6, 123);
            this.textBoxBeschreibung.Multiline = true;
            this.textBoxBeschreibung.Name = "textBoxBeschreibung";
            this.textBoxBeschreibung.ReadOnly = true;
            this.textBoxBeschreibung.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxBeschreibung.Size = new System.Drawing.Size(302, 180);
            this.textBoxBeschreibung.TabIndex = 4;
            // 
            // flowLayoutPanelAktionen
            // 
            this.flowLayoutPanelAktionen.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.flowLayoutPanelAktionen.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanelAktionen.Location = new System.Drawing.Point(6, 309);
            this.flowLayoutPanelAktionen.Name = "flowLayoutPanelAktionen";
            this.flowLayoutPanelAktionen.Size = new System.Drawing.Size(302, 140);
            this.flowLayoutPanelAktionen.TabIndex = 5;
            // 
            // BaumViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 461);
            this.Controls.Add(this.treeView1);
            this.Controls.Add(this.panelRechts);
            this.Name = "BaumViewer";
            this.Text = "MeSH-Baum";
            this.panelRechts.ResumeLayout(false);
            this.panelRechts.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
