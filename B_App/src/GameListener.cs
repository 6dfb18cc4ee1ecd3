/*
 * High-level listener over GameListener_LowL. Init loads the reference images, finds the Deal
 * button of the casino window and checks the single-hand version of the game; Listen then reads
 * the game state, the dealer's card and the player's cards from one screen capture, puts them into
 * its Game_TestOrListen and returns the best action for them.
 */
using System;
using System.Drawing;
using B_Core;

namespace B_App
{
    public class GameListener : GameListener_LowL
    {
        protected Game_TestOrListen m_tol = null;

        public GameListener(HWND_Mng hwndMng, SavedPlayerActions spa)
            : base(hwndMng)
        {
            m_tol = new Game_TestOrListen(spa);
        }

        public Game_TestOrListen GetTOL()
        {
            return m_tol;
        }

        /// <summary>
        /// Whether the check image is found in its crop of the screen, at the unscaled offset from
        /// the Rebet/Deal/Hit point.
        /// </summary>
        private bool CheckFound(Bitmap bmpScreen, Bitmap bmpCheck, Point posDelta)
        {
            Rectangle rect = new Rectangle();
            using (Bitmap bmp = CopyBitmap(bmpScreen, GetRect(m_posRDH + new Size(posDelta), m_sizeCheck_def_s)))
            {
                return GetPos(bmp, bmpCheck, ref rect, cMinSimilarity);
            }
        }

        /// <summary>
        /// Returns null when the listener is ready, otherwise the message that tells the user what
        /// to do.
        /// </summary>
        public string Init()
        {
            try
            {
                if (!LoadBmpDict() || !LoadBMPs())
                {
                    return B_App_Strings.STR_GameListener_01;
                }
            }
            catch (Exception)
            {
                return B_App_Strings.STR_GameListener_01;
            }

            Rectangle rect = new Rectangle();
            if (!GetPosOnScreen_DealButt(m_bmpDeal, ref rect, cMinSimilarity))
            {
                if (GetPosOnScreen_DealButt(m_bmpRebet, ref rect, cMinSimilarity))
                {
                    return B_App_Strings.STR_GameListener_03;
                }
                return B_App_Strings.STR_GameListener_02;
            }
            m_posRDH = new Point(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);

            using (Bitmap bmpScreen = CaptureScreen())
            {
                if (!CheckFound(bmpScreen, m_bmpCheckTop_s, m_posCheckTopDelta_def_s))
                {
                    return B_App_Strings.STR_GameListener_04;
                }
                if (!CheckFound(bmpScreen, m_bmpCheckLeft_s, m_posCheckLeftDelta_def_s))
                {
                    return B_App_Strings.STR_GameListener_05;
                }
            }

            m_posDealer = m_posRDH + new Size(m_posDealerDelta);
            m_posPlayer = m_posRDH + new Size(m_posPlayerDelta);
            return null;
        }

        /// <summary>
        /// Index of the template most similar to the crop, or -1 when none reaches fMinSimilarity.
        /// </summary>
        private int BestMatch(Bitmap bmpPart, Bitmap[] bmps, float fMinSimilarity, ref float fBest)
        {
            int nBest = -1;
            fBest = fMinSimilarity;
            for (int i = 0; i < bmps.Length; i++)
            {
                if (bmps[i] == null) continue;
                float f = Similarity(bmpPart, bmps[i]);
                if (f >= fBest)
                {
                    fBest = f;
                    nBest = i;
                }
            }
            return nBest;
        }

        private int BestMatch(Bitmap bmpScreen, Rectangle part, Bitmap[] bmps, float fMinSimilarity, ref float fBest)
        {
            using (Bitmap bmpPart = CopyBitmap(bmpScreen, part))
            {
                return BestMatch(bmpPart, bmps, fMinSimilarity, ref fBest);
            }
        }

        public ActPl Listen()
        {
            float f = 0.0f;
            using (Bitmap bmpScreen = CaptureScreen())
            {
                Bitmap[] bmpStates = new Bitmap[] { m_bmpRebet, m_bmpDeal, m_bmpHit, m_bmpInsurance };
                m_gameState = (GameState)BestMatch(bmpScreen, GetRect(m_posRDH, m_sizeRDH), bmpStates, 0.0f, ref f);

                if (m_gameState != GameState.Hit)
                {
                    if (m_tol.m_game != null)
                    {
                        m_tol.m_game.m_ingame = Game.InGame.GameOver;
                    }
                    return m_tol.CalcBestAction();
                }

                int nDealerSum = BestMatch(bmpScreen, GetRect(m_posDealer, m_sizeDealer), m_bmpDealer, cMinSimilarity, ref f);

                Cards shoe = new Cards(1);
                Cards cardsPlayer = new Cards();
                Point posP2PDelta = Resize(m_posP2PDelta_def, m_fRelSize);
                for (int k = 0; ; k++)
                {
                    Point pos = new Point(m_posPlayer.X + k * posP2PDelta.X, m_posPlayer.Y + k * posP2PDelta.Y);
                    float fRed = 0.0f, fBlack = 0.0f;
                    int nRed, nBlack;
                    using (Bitmap bmpPart = CopyBitmap(bmpScreen, GetRect(pos, m_sizePlayer)))
                    {
                        nRed = BestMatch(bmpPart, m_bmpPlayer_r, cMinSimilarityPl, ref fRed);
                        nBlack = BestMatch(bmpPart, m_bmpPlayer_b, cMinSimilarityPl, ref fBlack);
                    }
                    if (nRed < 0 && nBlack < 0) break;

                    bool bRed = (nRed >= 0) && (nBlack < 0 || fRed >= fBlack);
                    Card card = shoe.GetCard(bRed ? nRed : nBlack, bRed);
                    if (card == null) break;
                    cardsPlayer.Add(card);
                }

                m_tol.m_cardsPlayer = cardsPlayer;
                m_tol.CalcPlayerCardsSum(cardsPlayer);
                if (cardsPlayer.Count() < 2 || !m_tol.InitGame(nDealerSum, cardsPlayer, null, Game.InGame.PLAYER))
                {
                    m_tol.m_game = null;
                }
            }
            return m_tol.CalcBestAction();
        }
    }
}
