/*
 * Shows an explanation and one button; the click creates a Loader, shows it modally only if it was
 * not already disposed while it was being created, and then closes this window.
 */
using System;
using System.Windows.Forms;

namespace ZalsaLin.Studium.Informatik.Bachelorarbeit.MeSH
{
    /// <summary>
    /// First-start window on an empty cache: starts the import of a MeSH XML file through the
    /// Loader.
    /// </summary>
    public class Inbetriebnahmeassistent : Form
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button buttonEinlesen;

        public Inbetriebnahmeassistent()
        {
            InitializeComponent();
        }

        private void buttonEinlesen_Click(object sender, EventArgs e)
        {
            // Der Loader fragt nach Datei und Bestätigung; bei Abbruch hat er sich schon selbst
            // geschlossen und ist verworfen.
            Loader loader = new Loader();
            if (!loader.IsDisposed)
            {
                loader.ShowDialog(this);
                // Closing only after ShowDialog returns leaves the wizard open when the file
                // choice is cancelled, as the cancel test checks.
                this.Close();
            }
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.buttonEinlesen = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(12, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(408, 90);
            this.label1.Text = "Die Cachedatenbank MeSH-Cache.mdb ist noch leer. Bevor MeSH-Begriffe angezeigt werden können, muss sie aus einer MeSH-XML-Datei befüllt werden.\r\n\r\nNach dem Einlesen schließt sich dieser Assistent; beim nächsten Start der Anwendung wird der MeSH-Baum angezeigt.";
            // 
            // buttonEinlesen
            // 
            this.buttonEinlesen.AutoSize = true;
            this.buttonEinlesen.Location = new System.Drawing.Point(12, 110);
            this.buttonEinlesen.Name = "buttonEinlesen";
            this.buttonEinlesen.TabIndex = 0;
            this.buttonEinlesen.Text = "MeSH-XML-Datei einlesen...";
            this.buttonEinlesen.Click += new System.EventHandler(this.buttonEinlesen_Click);
            // 
            // Inbetriebnahmeassistent
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(432, 148);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonEinlesen);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "Inbetriebnahmeassistent";
            this.Text = "Inbetriebnahmeassistent";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
