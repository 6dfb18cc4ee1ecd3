/*
 * Main window. It advises on test hands typed in through the Dealer, Player and Split dialogs, or
 * on the hand that GameListener reads from the casino's blackjack window, and its menu starts the
 * calculations and simulations of B_Core. The saved actions of the default game type are loaded at
 * the start and again after each probability calculation.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using B_Core;

namespace B_App
{
    /// <summary>
    /// Test hands are edited through GameTest, and casino hands are read by GameListener on a
    /// timer. Both are shown through ShowTOL.
    /// </summary>
    public class Form_Main : Form
    {
        public static string m_AssemblyVersion = GlobalFunc.AssemblyVersion;

        /// <summary>
        /// These three constants size the runs started from the Calculation menu: hands for the
        /// game simulation, games for the deal simulation and draws for the random test.
        /// </summary>
        private const int cGameSimHands = 200;
        private const int cDealSimGames = 100000;
        private const int cRandomTestDraws = 100000;

        private IContainer components = null;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem menuCalc;
        private ToolStripMenuItem menuProbCalc;
        private ToolStripMenuItem menuBasicStrategy;
        private ToolStripMenuItem menuGameSim;
        private ToolStripMenuItem menuDealSim;
        private ToolStripMenuItem menuRandomTest;
        private ToolStripMenuItem menuCasino;
        private ToolStripMenuItem menuSaveRDH;
        private ToolStripMenuItem menuCheckTop;
        private ToolStripMenuItem menuCheckLeft;
        private ToolStripMenuItem menuPlayerSimilarity;
        private ToolStripMenuItem menuHelp;
        private ToolStripMenuItem menuAbout;
        private GroupBox groupTest;
        private Button buttDealer;
        private Button buttPlayer;
        private Button buttSplitL;
        private Button buttSplitR;
        private GroupBox groupCasino;
        private TextBox textCasino;
        private Button buttStart;
        private Button buttStop;
        private Button buttDefaultPos;
        private Button buttSavePos;
        private Button buttRestorePos;
        private Label labelDealer;
        private Label labelPlayer;
        private Label labelSplitL;
        private Label labelSplitR;
        private Label labelPlayerSum;
        private Label labelAction;
        private Label labelStay;
        private Label labelHit;
        private Label labelDouble;
        private Label labelSplit;
        private Timer timerListen;

        /// <summary>
        /// These saved actions are handed to the test game and to each new listener. A probability
        /// calculation replaces them.
        /// </summary>
        private SavedPlayerActions m_spa = null;
        private GameTest m_gameTest = null;
        /// <summary>
        /// This is set only after a successful Init. Until then it stays null, and OpeningCasino
        /// relies on that to disable the Casino items.
        /// </summary>
        private GameListener m_listener = null;

        public Form_Main()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// A null handler leaves the item without a Click handler. The menu headers that only open
        /// a drop-down are built this way.
        /// </summary>
        private static ToolStripMenuItem NewMenuItem(string text, EventHandler click)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(text);
            if (click != null)
            {
                item.Click += click;
            }
            return item;
        }

        /// <summary>
        /// Every button gets the same 90 x 25 size. The callers place them 95 pixels apart
        /// horizontally.
        /// </summary>
        private static Button NewButton(string text, Point location, int nTabIndex, EventHandler click)
        {
            Button butt = new Button();
            butt.Location = location;
            butt.Size = new Size(90, 25);
            butt.TabIndex = nTabIndex;
            butt.Text = text;
            butt.UseVisualStyleBackColor = true;
            butt.Click += click;
            return butt;
        }

        /// <summary>
        /// AutoSize labels grow with their text, so long hand strings are not clipped.
        /// </summary>
        private static Label NewLabel(Point location, float fFontSize)
        {
            Label label = new Label();
            label.AutoSize = true;
            label.Font = new Font("Microsoft Sans Serif", fFontSize, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            label.Location = location;
            return label;
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.menuStrip1 = new MenuStrip();
            this.menuProbCalc = NewMenuItem("Probability calculation", new EventHandler(this.ClickProbCalc));
            this.menuBasicStrategy = NewMenuItem("Basic strategy", new EventHandler(this.ClickBasicStrategy));
            this.menuGameSim = NewMenuItem("Game simulation", new EventHandler(this.ClickGameSim));
            this.menuDealSim = NewMenuItem("Deal simulation", new EventHandler(this.ClickDealSim));
            this.menuRandomTest = NewMenuItem("Random test", new EventHandler(this.ClickRandomTest));
            this.menuCalc = NewMenuItem("Calculation", null);
            this.menuSaveRDH = NewMenuItem("Save new RDH image", new EventHandler(this.ClickSaveRDH));
            this.menuCheckTop = NewMenuItem("Capture check top image", new EventHandler(this.ClickCheckTop));
            this.menuCheckLeft = NewMenuItem("Capture check left image", new EventHandler(this.ClickCheckLeft));
            this.menuPlayerSimilarity = NewMenuItem("Player similarity", new EventHandler(this.ClickPlayerSimilarity));
            this.menuCasino = NewMenuItem("Casino", null);
            this.menuAbout = NewMenuItem("About", new EventHandler(this.ClickAbout));
            this.menuHelp = NewMenuItem("Help", null);
            this.groupTest = new GroupBox();
            this.buttDealer = NewButton(GameTest.ToString(ActPl.Dealer), new Point(10, 20), 0, new EventHandler(this.ClickDealer));
            this.buttPlayer = NewButton(GameTest.ToString(ActPl.Player), new Point(105, 20), 1, new EventHandler(this.ClickPlayer));
            this.buttSplitL = NewButton(GameTest.ToString(ActPl.Split_L), new Point(200, 20), 2, new EventHandler(this.ClickSplitL));
            this.buttSplitR = NewButton(GameTest.ToString(ActPl.Split_R), new Point(295, 20), 3, new EventHandler(this.ClickSplitR));
            this.groupCasino = new GroupBox();
            this.textCasino = new TextBox();
            this.buttStart = NewButton("Start", new Point(200, 18), 1, new EventHandler(this.ClickStart));
            this.buttStop = NewButton("Stop", new Point(295, 18), 2, new EventHandler(this.ClickStop));
            this.buttDefaultPos = NewButton("Default position", new Point(10, 50), 3, new EventHandler(this.ClickDefaultPos));
            this.buttSavePos = NewButton("Save position", new Point(105, 50), 4, new EventHandler(this.ClickSavePos));
            this.buttRestorePos = NewButton("Restore position", new Point(200, 50), 5, new EventHandler(this.ClickRestorePos));
            this.labelDealer = NewLabel(new Point(12, 180), 9.75F);
            this.labelPlayer = NewLabel(new Point(12, 205), 9.75F);
            this.labelSplitL = NewLabel(new Point(12, 230), 9.75F);
            this.labelSplitR = NewLabel(new Point(12, 255), 9.75F);
            this.labelPlayerSum = NewLabel(new Point(12, 280), 9.75F);
            this.labelAction = NewLabel(new Point(12, 310), 14.25F);
            this.labelStay = NewLabel(new Point(220, 180), 9.75F);
            this.labelHit = NewLabel(new Point(220, 205), 9.75F);
            this.labelDouble = NewLabel(new Point(220, 230), 9.75F);
            this.labelSplit = NewLabel(new Point(220, 255), 9.75F);
            this.timerListen = new Timer(this.components);
            this.menuStrip1.SuspendLayout();
            this.groupTest.SuspendLayout();
            this.groupCasino.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuCalc.DropDownItems.AddRange(new ToolStripItem[] { this.menuProbCalc, this.menuBasicStrategy, this.menuGameSim, this.menuDealSim, this.menuRandomTest });
            this.menuCasino.DropDownItems.AddRange(new ToolStripItem[] { this.menuSaveRDH, this.menuCheckTop, this.menuCheckLeft, this.menuPlayerSimilarity });
            this.menuCasino.DropDownOpening += new EventHandler(this.OpeningCasino);
            this.menuHelp.DropDownItems.AddRange(new ToolStripItem[] { this.menuAbout });
            this.menuStrip1.Items.AddRange(new ToolStripItem[] { this.menuCalc, this.menuCasino, this.menuHelp });
            this.menuStrip1.Location = new Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new Size(410, 24);
            this.menuStrip1.TabIndex = 0;
            // 
            // groupTest
            // 
            this.groupTest.Controls.Add(this.buttDealer);
            this.groupTest.Controls.Add(this.buttPlayer);
            this.groupTest.Controls.Add(this.buttSplitL);
            this.groupTest.Controls.Add(this.buttSplitR);
            this.groupTest.Location = new Point(10, 30);
            this.groupTest.Name = "groupTest";
            this.groupTest.Size = new Size(392, 55);
            this.groupTest.TabIndex = 1;
            this.groupTest.TabStop = false;
            this.groupTest.Text = "Test hands";
            // 
            // groupCasino
            // 
            this.textCasino.Location = new Point(10, 20);
            this.textCasino.Name = "textCasino";
            this.textCasino.Size = new Size(180, 20);
            this.textCasino.TabIndex = 0;
            this.groupCasino.Controls.Add(this.textCasino);
            this.groupCasino.Controls.Add(this.buttStart);
            this.groupCasino.Controls.Add(this.buttStop);
            this.groupCasino.Controls.Add(this.buttDefaultPos);
            this.groupCasino.Controls.Add(this.buttSavePos);
            this.groupCasino.Controls.Add(this.buttRestorePos);
            this.groupCasino.Location = new Point(10, 90);
            this.groupCasino.Name = "groupCasino";
            this.groupCasino.Size = new Size(392, 82);
            this.groupCasino.TabIndex = 2;
            this.groupCasino.TabStop = false;
            this.groupCasino.Text = "Casino window title";
            // 
            // timerListen
            // 
            this.timerListen.Interval = 1000;
            this.timerListen.Tick += new EventHandler(this.TickListen);
            // 
            // Form_Main
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(410, 345);
            this.Controls.Add(this.labelSplit);
            this.Controls.Add(this.labelDouble);
            this.Controls.Add(this.labelHit);
            this.Controls.Add(this.labelStay);
            this.Controls.Add(this.labelAction);
            this.Controls.Add(this.labelPlayerSum);
            this.Controls.Add(this.labelSplitR);
            this.Controls.Add(this.labelSplitL);
            this.Controls.Add(this.labelPlayer);
            this.Controls.Add(this.labelDealer);
            this.Controls.Add(this.groupCasino);
            this.Controls.Add(this.groupTest);
            this.Controls.Add(this.menuStrip1);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MainMenuStrip = this.menuStrip1;
            this.MaximizeBox = false;
            this.Name = "Form_Main";
            this.StartPosition = FormStartPosition.Manual;
            this.Location = new Point(1060, 10);
            this.Text = "Blackjack Adviser";
            this.Load += new EventHandler(this.OnLoad);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.groupTest.ResumeLayout(false);
            this.groupCasino.ResumeLayout(false);
            this.groupCasino.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Loading happens once the form exists. It then shows the empty test hands, and
        /// ActPl.Error keeps the action label blank.
        /// </summary>
        private void OnLoad(object sender, EventArgs e)
        {
            m_spa = SavedPlayerActions.LoadActions(GlobalConst.c_typeGame);
            m_gameTest = new GameTest(m_spa);
            ShowTOL(m_gameTest.GetTOL(), ActPl.Error);
        }

        /// <summary>
        /// An action that was not weighed has a null comparison and gets an empty label. Otherwise
        /// the chance is shown to four decimals, so 0.43219 becomes 0.4322.
        /// </summary>
        private static string WinChanceStr(string strName, Cmp_ProbDis cmp)
        {
            if (cmp == null)
            {
                return "";
            }
            return strName + " : " + String.Format("{0:0.0000}", cmp.WinChance());
        }

        /// <summary>
        /// Shows the hands, the sums, the advice and the win chance of each action that was
        /// weighed.
        /// </summary>
        private void ShowTOL(Game_TestOrListen tol, ActPl action)
        {
            labelDealer.Text = "Dealer : " + tol.GetDealerSum();
            labelPlayer.Text = "Player : " + tol.GetPlayersCards_Str();
            labelSplitL.Text = GameTest.ToString(ActPl.Split_L) + " : " + tol.GetPlayersCards_Str_SplitL();
            labelSplitR.Text = GameTest.ToString(ActPl.Split_R) + " : " + tol.GetPlayersCards_Str_SplitR();
            labelPlayerSum.Text = "Sum : " + tol.GetPlayerSum();
            labelAction.Text = (action == ActPl.Error) ? "" : action.ToString();
            labelStay.Text = WinChanceStr("Stay", tol.m_cmpStay);
            labelHit.Text = WinChanceStr("Hit", tol.m_cmpHit);
            labelDouble.Text = WinChanceStr("Double", tol.m_cmpDouble);
            labelSplit.Text = WinChanceStr("Split", tol.m_cmpSplit);
        }

        /// <summary>
        /// Listening stops first so that a timer tick cannot overwrite the test hand shown
        /// afterwards. The game then changes the given hand, and the best action is recalculated.
        /// </summary>
        private void TestAction(ActPl action)
        {
            StopListen();
            m_gameTest.Action(action);
            Game_TestOrListen tol = m_gameTest.GetTOL();
            ShowTOL(tol, tol.CalcBestAction());
        }

        private void ClickDealer(object sender, EventArgs e)
        {
            TestAction(ActPl.Dealer);
        }

        private void ClickPlayer(object sender, EventArgs e)
        {
            TestAction(ActPl.Player);
        }

        private void ClickSplitL(object sender, EventArgs e)
        {
            TestAction(ActPl.Split_L);
        }

        private void ClickSplitR(object sender, EventArgs e)
        {
            TestAction(ActPl.Split_R);
        }

        #region Casino

        /// <summary>
        /// Finds the casino window by the title in the text box; says so when there is none.
        /// </summary>
        private HWND_Mng FindCasino()
        {
            // On a null result, the message is built from two resource strings placed around the
            // typed title.
            HWND_Mng hwndMng = HWND_Mng.GetBJWnd(textCasino.Text);
            if (hwndMng == null)
            {
                MessageBox.Show(B_App_Strings.STR_MainInfo_03a + textCasino.Text + B_App_Strings.STR_MainInfo_03b);
            }
            return hwndMng;
        }

        private void StopListen()
        {
            timerListen.Stop();
        }

        private void ClickStart(object sender, EventArgs e)
        {
            // The timer is stopped before the new window lookup and Init, so no tick runs against
            // the old listener meanwhile.
            StopListen();
            HWND_Mng hwndMng = FindCasino();
            if (hwndMng == null)
            {
                return;
            }
            GameListener listener = new GameListener(hwndMng, m_spa);
            string strMsg = listener.Init();
            if (strMsg != null)
            {
                MessageBox.Show(strMsg);
                return;
            }
            // m_listener and the timer change only after Init returns null. A failed start leaves
            // the previous listener in place but stopped.
            m_listener = listener;
            timerListen.Start();
        }

        private void ClickStop(object sender, EventArgs e)
        {
            StopListen();
        }

        private void TickListen(object sender, EventArgs e)
        {
            // Runs on the UI thread once per timer interval (1000 ms). Each tick takes a fresh
            // capture, so a slow reading delays the window.
            ActPl action = m_listener.Listen();
            ShowTOL(m_listener.GetTOL(), action);
        }

        private void ClickDefaultPos(object sender, EventArgs e)
        {
            // Each position button looks the window up again by its title and does not need a
            // started listener.
            HWND_Mng hwndMng = FindCasino();
            if (hwndMng != null)
            {
                hwndMng.DefaultPos();
            }
        }

        private void ClickSavePos(object sender, EventArgs e)
        {
            HWND_Mng hwndMng = FindCasino();
            if (hwndMng != null)
            {
                hwndMng.SavePos();
            }
        }

        private void ClickRestorePos(object sender, EventArgs e)
        {
            HWND_Mng hwndMng = FindCasino();
            if (hwndMng != null)
            {
                hwndMng.RestorePos();
            }
        }

        /// <summary>
        /// The capture and similarity items need a listener that has started.
        /// </summary>
        private void OpeningCasino(object sender, EventArgs e)
        {
            // All four items are enabled or disabled together each time the menu opens. That keeps
            // the handlers below from being reached through the menu while m_listener is null.
            foreach (ToolStripItem item in menuCasino.DropDownItems)
            {
                item.Enabled = (m_listener != null);
            }
        }

        private void ClickSaveRDH(object sender, EventArgs e)
        {
            m_listener.SaveNewRDHBmp();
        }

        private void ClickCheckTop(object sender, EventArgs e)
        {
            m_listener.CaptureCheckTopBmp_s();
        }

        private void ClickCheckLeft(object sender, EventArgs e)
        {
            m_listener.CaptureCheckLeftBmp_s();
        }

        private void ClickPlayerSimilarity(object sender, EventArgs e)
        {
            m_listener.GetPlayerSimilarity_All();
        }

        #endregion Casino

        #region Calculation

        private void ClickProbCalc(object sender, EventArgs e)
        {
            // After the calculation, its saved actions are reloaded and given to the test game. A
            // listener that is already running keeps the ones it was created with.
            new CalcProb_V01(new Rules()).CalcIt_ProgressDlg();
            m_spa = SavedPlayerActions.LoadActions(GlobalConst.c_typeGame);
            m_gameTest.GetTOL().m_spa = m_spa;
        }

        private void ClickBasicStrategy(object sender, EventArgs e)
        {
            // The CSV is written next to the application, and the path is shown in the message
            // when the calculation succeeds.
            string strFileName = Path.Combine(GlobalFunc.GetAppDir(), "BasicStrategy.csv");
            BasicStrategy_Calc bsCalc = new BasicStrategy_Calc();
            if (bsCalc.CalcIt(strFileName))
            {
                // The chance is multiplied by 100 to show a percentage, so 0.4312 is shown as
                // about 43.12 %.
                MessageBox.Show("Basic strategy : " + strFileName + "\r\nWin Probability : " + (bsCalc.m_dWinChance * 100).ToString() + " %");
            }
        }

        private void ClickGameSim(object sender, EventArgs e)
        {
            // The simulation runs synchronously on the UI thread, so the wait cursor is the only
            // feedback until it ends.
            Cursor = Cursors.WaitCursor;
            // The simulation writes its log and check file there (under Mono, C:/Temp of the working
            // directory).
            Directory.CreateDirectory(@"C:\Temp\".Replace('\\', Path.DirectorySeparatorChar));
            new GameSimulator().Go(GlobalConst.c_typeGame, cGameSimHands, 1, false);
            Cursor = Cursors.Default;
            MessageBox.Show("Game simulation of " + cGameSimHands + " hands : see the log files in C:\\Temp\\");
        }

        private void ClickDealSim(object sender, EventArgs e)
        {
            // The deal simulation returns its result as text, and the message box shows that text
            // directly.
            MessageBox.Show(new CalcProb_V01(new Rules()).Simulation(cDealSimGames));
        }

        private void ClickRandomTest(object sender, EventArgs e)
        {
            MessageBox.Show(Cards.TestCardsRnd(cRandomTestDraws));
        }

        #endregion Calculation

        private void ClickAbout(object sender, EventArgs e)
        {
            // The using block disposes the About dialog once ShowDialog returns.
            using (Form_About form = new Form_About())
            {
                form.ShowDialog(this);
            }
        }
    }
}
