/*
 * Dialog that edits one test hand (dealer, player, split left or split right) as a comma-separated
 * list of ranks, e.g. "A,10". OK reads the list into m_cards and closes the dialog; a rank it
 * cannot read is reported and the dialog stays open. Cancel leaves m_cards as it was.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using B_Core;

namespace B_App
{
    /// <summary>
    /// Modal editor for one hand. The caller reads m_cards after ShowDialog returns.
    /// </summary>
    public class Form_GameTest : Form
    {
        private IContainer components = null;
        private TextBox textCards;
        private Button buttOK;
        private Button buttCancel;

        /// <summary>
        /// Holds the hand passed to the constructor until OK parses successfully, then holds the
        /// new hand.
        /// </summary>
        public Cards m_cards = null;

        public Form_GameTest(GameTest.ChangeType ct, Cards cards)
        {
            InitializeComponent();

            Text = GameTest.ToString(ct);
            m_cards = cards;
            if (cards != null)
            {
                // The current hand is joined with commas, the same separator ClickOK splits on, so
                // it can be edited in place.
                textCards.Text = cards.GetCardsInfoStr_LowL(false, true, ",", false);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.textCards = new TextBox();
            this.buttOK = new Button();
            this.buttCancel = new Button();
            this.SuspendLayout();
            // 
            // textCards
            // 
            this.textCards.Location = new Point(12, 12);
            this.textCards.Name = "textCards";
            this.textCards.Size = new Size(200, 20);
            this.textCards.TabIndex = 0;
            // 
            // buttOK
            // 
            this.buttOK.Location = new Point(56, 42);
            this.buttOK.Name = "buttOK";
            this.buttOK.Size = new Size(75, 23);
            this.buttOK.TabIndex = 1;
            this.buttOK.Text = "OK";
            this.buttOK.UseVisualStyleBackColor = true;
            this.buttOK.Click += new EventHandler(this.ClickOK);
            // 
            // buttCancel
            // 
            this.buttCancel.DialogResult = DialogResult.Cancel;
            this.buttCancel.Location = new Point(137, 42);
            this.buttCancel.Name = "buttCancel";
            this.buttCancel.Size = new Size(75, 23);
            this.buttCancel.TabIndex = 2;
            this.buttCancel.Text = "Cancel";
            this.buttCancel.UseVisualStyleBackColor = true;
            // 
            // Form_GameTest
            // 
            this.AcceptButton = this.buttOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttCancel;
            this.ClientSize = new Size(224, 77);
            this.Controls.Add(this.buttCancel);
            this.Controls.Add(this.buttOK);
            this.Controls.Add(this.textCards);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_GameTest";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Ranks 2 to 10 keep their number, J, Q and K are 12 to 14 and count 10, and A is 11.
        /// </summary>
        private void ClickOK(object sender, EventArgs e)
        {
            Cards cards = new Cards();
            // RemoveEmptyEntries skips stray commas, so ",,A," reads as one ace. An empty box
            // gives an empty hand and still closes with OK.
            foreach (string str in textCards.Text.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string strRank = str.Trim().ToUpper();
                // IndexOf returns -1 for anything other than J, Q or K, which makes nValue 11. For
                // face cards it gives 12 to 14; for example, "Q" gives 1 + 12 = 13.
                int nValue = Array.IndexOf(new string[] { "J", "Q", "K" }, strRank) + 12;
                if (strRank == "A")
                {
                    nValue = 11;
                }
                else if (nValue < 12 && (!Int32.TryParse(strRank, out nValue) || nValue < 2 || nValue > 10))
                {
                    // Any other text, such as "1" or "11", is rejected. The method returns before
                    // m_cards or DialogResult change, so the dialog stays open for correction.
                    MessageBox.Show("Unknown card : " + str);
                    return;
                }
                Card card = new Card();
                card.m_value = nValue;
                // The blackjack value is 10 for face cards (12 to 14). Every other card keeps its
                // rank, so an ace stays 11 here.
                card.m_valueBJ = (nValue > 11) ? 10 : nValue;
                cards.Add(card);
            }
            m_cards = cards;
            // buttOK has no DialogResult of its own, so setting DialogResult here is what closes
            // the modal dialog.
            DialogResult = DialogResult.OK;
        }
    }
}
