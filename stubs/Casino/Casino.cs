/*
 * Stand-in for the casino's blackjack window, which this machine lacks: a borderless window at
 * (1,1), titled with a casino name (first argument, "Casino Example Blackjack" by default), with
 * one panel that draws B_App's reference images where the listener looks for them. The
 * Rebet/Deal/Hit image stands at the RDH point; a click on Deal deals a random hand from a shuffled
 * single deck, Hit and Stand play it, and once the round is over the Rebet image shows, which a
 * click turns back into Deal. The layout scales with the window width like the listener does
 * (1041 pixels wide is 1.0), while the check images keep their unscaled offsets. Each change of
 * the table is written as one line to standard output, and the lines "deal", "hit", "stand" and
 * "rebet" on standard input act like the clicks.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace Casino
{
    /// <summary>
    /// Keeps the round in m_state and three lists of card numbers; Deal, Hit, Stand and Rebet each
    /// do nothing unless the state fits, and every change ends in ShowTable, which sets the label,
    /// enables Hit and Stand only in the Hit state, repaints the panel and writes the label line.
    /// PaintTable picks the RDH image by the state's numeric value, so the State order has to match
    /// its file array. Stand draws for the dealer until 17 or more, and Sum counts an ace as 1
    /// instead of 11 while the hand is over 21. Standard input is read on a background thread
    /// started on Load, and each line is handed to the UI thread with BeginInvoke.
    /// </summary>
    public class CasinoForm : Form
    {
        private enum State { Deal, Hit, Rebet }

        private readonly Panel m_panel = new Panel();
        private readonly Label m_label = new Label();
        private readonly Button m_buttHit = new Button();
        private readonly Button m_buttStand = new Button();
        private readonly Random m_rnd = new Random();
        private readonly string m_strImgDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "B_Img");

        private State m_state = State.Deal;
        private List<int> m_deck = new List<int>();
        private List<int> m_player = new List<int>();
        private List<int> m_dealer = new List<int>();

        public CasinoForm(string strTitle)
        {
            Text = strTitle;
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            Location = new Point(1, 1);
            Size = new Size(1041, 798);

            m_panel.Dock = DockStyle.Fill;
            m_panel.BackColor = Color.FromArgb(0, 100, 0);
            m_panel.Paint += PaintTable;
            m_panel.MouseClick += ClickTable;
            m_panel.Resize += delegate { LayoutButtons(); m_panel.Invalidate(); };
            Controls.Add(m_panel);

            m_label.AutoSize = true;
            m_label.ForeColor = Color.White;
            m_label.Location = new Point(10, 10);
            m_buttHit.Text = "Hit";
            m_buttHit.BackColor = Color.LightGray;
            m_buttHit.Click += delegate { Hit(); };
            m_buttStand.Text = "Stand";
            m_buttStand.BackColor = Color.LightGray;
            m_buttStand.Click += delegate { Stand(); };
            m_panel.Controls.AddRange(new Control[] { m_label, m_buttHit, m_buttStand });
            LayoutButtons();
            ShowTable();
        }

        private float RelSize()
        {
            return Math.Min(1.0f, (Width - 18) / 1023.0f);
        }

        private Point Scale(Point p)
        {
            float f = RelSize();
            return new Point((int)(p.X * f), (int)(p.Y * f));
        }

        private Point RDH()
        {
            return Scale(new Point(534, 738));
        }

        private static Point Add(Point p, Point q)
        {
            return new Point(p.X + q.X, p.Y + q.Y);
        }

        private Rectangle RDHRect()
        {
            Size size = new Size((int)(60 * RelSize()), (int)(30 * RelSize()));
            Point rdh = RDH();
            return new Rectangle(rdh.X - size.Width / 2, rdh.Y - size.Height / 2, size.Width, size.Height);
        }

        private void LayoutButtons()
        {
            m_buttHit.Bounds = new Rectangle(Width * 3 / 4, Height - 80, 70, 25);
            m_buttStand.Bounds = new Rectangle(Width * 3 / 4 + 80, Height - 80, 70, 25);
        }

        private void DrawCentered(Graphics g, string strFile, Point center)
        {
            using (Bitmap bmp = new Bitmap(Path.Combine(m_strImgDir, strFile)))
            {
                g.DrawImageUnscaled(bmp, center.X - bmp.Width / 2, center.Y - bmp.Height / 2);
            }
        }

        private void PaintTable(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
            g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Half;
            Point rdh = RDH();
            Rectangle r = RDHRect();
            string[] strButt = { "deal_n.bmp", "hit_n.bmp", "rebet_n.bmp" };
            using (Bitmap bmp = new Bitmap(Path.Combine(m_strImgDir, strButt[(int)m_state])))
            {
                g.DrawImage(bmp, r);
            }
            DrawCentered(g, "__check_top_s.bmp", Add(rdh, new Point(0, -351)));
            DrawCentered(g, "__check_left_s.bmp", Add(rdh, new Point(-238, -153)));
            if (m_dealer.Count > 0)
            {
                DrawCentered(g, String.Format("x_d_{0}_s.bmp", ValueBJ(m_dealer[0])), Add(rdh, Scale(new Point(-131, -542))));
            }
            Point pos = Add(rdh, Scale(new Point(-63, -279)));
            Point step = Scale(new Point(27, -6));
            for (int k = 0; k < m_player.Count; k++)
            {
                int card = m_player[k];
                string strFile = String.Format("x_p_{0}{1}_s.bmp", Rank(card), IsRed(card) ? "r" : "b");
                DrawCentered(g, strFile, new Point(pos.X + k * step.X, pos.Y + k * step.Y));
            }
        }

        // A card is rank * 4 + suit, rank 2..14 (11 is the ace, 12..14 are J, Q, K); suits 2 and 3
        // are red.
        private static int Rank(int card) { return card / 4; }
        private static bool IsRed(int card) { return card % 4 >= 2; }
        private static int ValueBJ(int card) { return Rank(card) > 11 ? 10 : Rank(card); }

        private static int Sum(List<int> hand)
        {
            int nSum = 0, nAces = 0;
            foreach (int card in hand)
            {
                nSum += ValueBJ(card);
                if (Rank(card) == 11) nAces++;
            }
            for (; nSum > 21 && nAces > 0; nAces--) nSum -= 10;
            return nSum;
        }

        private static string HandStr(List<int> hand)
        {
            List<string> names = new List<string>();
            foreach (int card in hand)
            {
                string[] strFaces = { "A", "J", "Q", "K" };
                names.Add((Rank(card) >= 11 ? strFaces[Rank(card) - 11] : Rank(card).ToString()) + (IsRed(card) ? "r" : "b"));
            }
            return String.Join(" ", names.ToArray());
        }

        private int Draw()
        {
            int idx = m_rnd.Next(m_deck.Count);
            int card = m_deck[idx];
            m_deck.RemoveAt(idx);
            return card;
        }

        private void ShowTable(string strResult = "")
        {
            m_label.Text = m_state + " | Dealer " + HandStr(m_dealer) + " | Player " + HandStr(m_player) + " (" + Sum(m_player) + ") | " + strResult;
            m_buttHit.Enabled = m_buttStand.Enabled = (m_state == State.Hit);
            m_panel.Invalidate();
            Console.WriteLine(m_label.Text);
        }

        private void Deal()
        {
            if (m_state != State.Deal) return;
            m_deck = new List<int>();
            for (int card = 2 * 4; card < 15 * 4; card++) m_deck.Add(card);
            m_player = new List<int> { Draw(), Draw() };
            m_dealer = new List<int> { Draw() };
            m_state = State.Hit;
            ShowTable();
        }

        private void Hit()
        {
            if (m_state != State.Hit) return;
            m_player.Add(Draw());
            if (Sum(m_player) > 21)
            {
                m_state = State.Rebet;
                ShowTable("Player busts");
                return;
            }
            ShowTable();
        }

        private void Stand()
        {
            if (m_state != State.Hit) return;
            while (Sum(m_dealer) < 17) m_dealer.Add(Draw());
            int nPlayer = Sum(m_player), nDealer = Sum(m_dealer);
            m_state = State.Rebet;
            ShowTable(nDealer > 21 || nPlayer > nDealer ? "Player wins" : (nPlayer == nDealer ? "Push" : "Dealer wins"));
        }

        private void Rebet()
        {
            if (m_state != State.Rebet) return;
            m_player.Clear();
            m_dealer.Clear();
            m_state = State.Deal;
            ShowTable();
        }

        private void ClickTable(object sender, MouseEventArgs e)
        {
            if (!RDHRect().Contains(e.Location)) return;
            if (m_state == State.Deal) Deal();
            else if (m_state == State.Rebet) Rebet();
        }

        public void Command(string strCmd)
        {
            switch (strCmd)
            {
                case "deal": Deal(); break;
                case "hit": Hit(); break;
                case "stand": Stand(); break;
                case "rebet": Rebet(); break;
            }
        }

        [STAThread]
        static void Main(string[] args)
        {
            CasinoForm form = new CasinoForm(args.Length > 0 ? args[0] : "Casino Example Blackjack");
            Thread reader = new Thread(delegate ()
            {
                string strLine;
                while ((strLine = Console.ReadLine()) != null)
                {
                    string strCmd = strLine.Trim();
                    form.BeginInvoke(new MethodInvoker(delegate { form.Command(strCmd); }));
                }
            });
            reader.IsBackground = true;
            form.Load += delegate { reader.Start(); };
            Application.Run(form);
        }
    }
}
