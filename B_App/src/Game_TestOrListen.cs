/*
 * Holds one blackjack decision. The player's, dealer's and other seen cards are loaded into a
 * freshly shuffled Game, and those cards are taken out of its pool of cards still to come.
 * CalcBestAction then picks stay, hit, double or split. For a fresh two-card hand the saved-result
 * table supplies the answer; otherwise a ProbDis_Player works it out over the pool. The chosen
 * action and the four comparison objects stay in public fields for callers, and the string getters
 * format hands and totals for display. InitGame must run before CalcBestAction, and
 * CalcPlayerCardsSum before GetPlayerSum.
 */
using System;

using B_Core;

namespace B_App
{
  public class Game_TestOrListen
  {
    public ActPl m_action = ActPl.Error;

    public Cards m_cardsDealer = null;
    public Cards m_cardsPlayer = null;
    public Cards m_cardsPlayer_SplitL = null;
    public Cards m_cardsPlayer_SplitR = null;

    public Game m_game = null;
    protected ProbDis_Player m_disPlayer = null;

    public Cmp_ProbDis m_cmpStay = null;
    public Cmp_ProbDis m_cmpHit = null;
    public Cmp_ProbDis m_cmpDouble = null;
    public Cmp_ProbDis m_cmpSplit = null;

    public bool m_bPlayerSoftHand = false;
    public int m_nPlayerSum = 0;

    public SavedPlayerActions m_spa = null;

    public Game_TestOrListen(SavedPlayerActions spa)
    {
      m_spa = spa;
    }

    /// <summary>
    /// Builds the game from a dealer up-card total: the player's and other cards leave the pool
    /// first, then the card for nDealerSum is drawn from that same pool, so it can no longer come
    /// as a hit. Returns false when the pool yields no card for that total.
    /// </summary>
    public bool InitGame(int nDealerSum, Cards cardsPlayer, Cards cardsOther, Game.InGame ingame)
    {
      m_game = new Game();
      m_game.Shuffle();

      m_game.m_cardsPlayer = cardsPlayer;
      m_game.m_cardsOther = cardsOther;
      m_game.m_ingame = ingame;

      m_game.m_cards2Hit.RemoveCards(m_game.m_cardsPlayer);
      m_game.m_cards2Hit.RemoveCards(m_game.m_cardsOther);

      m_cardsDealer = new Cards();
      Card c = m_game.m_cards2Hit.GetCard(nDealerSum);
      if (c == null)
      {
        return false;
      }
      m_cardsDealer.Add(c);

      m_game.m_cardsDealer = m_cardsDealer;

      return true;
    }
    /// <summary>
    /// Uses whatever dealer cards m_cardsDealer already holds and takes all three hands out of the
    /// pool, returning false at the first removal that fails.
    /// </summary>
    public bool InitGame(Cards cardsPlayer, Cards cardsOther, Game.InGame ingame)
    {
      m_game = new Game();
      m_game.Shuffle();

      m_game.m_cardsPlayer = cardsPlayer;
      m_game.m_cardsOther = cardsOther;
      m_game.m_ingame = ingame;

      if (!m_game.m_cards2Hit.RemoveCards(m_game.m_cardsPlayer))
      {
        return false;
      }
      if (!m_game.m_cards2Hit.RemoveCards(m_game.m_cardsOther))
      {
        return false;
      }

      m_game.m_cardsDealer = m_cardsDealer;
      if (!m_game.m_cards2Hit.RemoveCards(m_game.m_cardsDealer))
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Empty until a dealer hand exists, so display code can call this before any game is set up.
    /// </summary>
    public string GetDealerSum()
    {
      if (m_cardsDealer == null)
      {
        return "";
      }
      return m_cardsDealer.GetCardsSumInfoStr();
    }

    private string GetPlayersCards_Str_LowL(Cards cardsPlayer)
    {
      if (cardsPlayer == null)
      {
        return "";
      }
      return cardsPlayer.GetCardsInfoStr_LowL(false, true, ",", false);
    }
    public string GetPlayersCards_Str()
    {
      return GetPlayersCards_Str_LowL(m_cardsPlayer);
    }
    public string GetPlayersCards_Str_SplitL()
    {
      return GetPlayersCards_Str_LowL(m_cardsPlayer_SplitL);
    }
    public string GetPlayersCards_Str_SplitR()
    {
      return GetPlayersCards_Str_LowL(m_cardsPlayer_SplitR);
    }

    public Cards GetPlayersCards()
    {
      return m_cardsPlayer;
    }
    public Cards GetDealersCards()
    {
      return m_cardsDealer;
    }

    /// <summary>
    /// Only the soft flag and total are kept; the card and ace counts the helper fills in are
    /// dropped.
    /// </summary>
    public void CalcPlayerCardsSum(Cards cardsPlayer)
    {
      int nCountCards = -1;
      int nCountA = -1;

      bool bSoftHand = false;
      int nSum = -1;
      ProbDis_LowL.CalcSumMyCards_(cardsPlayer, ref nCountCards, ref nCountA, ref bSoftHand, ref nSum);

      m_bPlayerSoftHand = bSoftHand;
      m_nPlayerSum = nSum;
    }
    public string GetPlayerSum()
    {
      if (m_game == null)
      {
        return "";
      }
      string strPlayerSum = "";
      // A soft total other than 21 shows both readings, the ace as 1 and as 11, e.g. soft 17 gives
      // "7 / 17"; soft 21 shows just "21".
      if (m_bPlayerSoftHand && m_nPlayerSum != 21)
      {
        strPlayerSum = (m_nPlayerSum - 10).ToString() + " / " + m_nPlayerSum.ToString();
      }
      else
      {
        strPlayerSum = m_nPlayerSum.ToString();
      }
      return strPlayerSum;
    }

    /// <summary>
    /// Saved results cover only the opening decision, a new game with exactly two player cards;
    /// later hits and split hands are always computed fresh.
    /// </summary>
    private bool CanUse_spa()
    {
      if (m_spa == null)
      {
        return false;
      }
      if ((m_game.m_ingame == Game.InGame.PLAYER) && (m_game.m_cardsPlayer.Count() == 2))
      {
        return true;
      }
      return false;
    }

    private ActPl CalcBestAction_LowL()
    {
      // Clears the last action and comparisons first, so each early exit (no game, game over, bad
      // cards) leaves Error and nulls rather than stale values.
      m_action = ActPl.Error;

      m_cmpStay = null;
      m_cmpHit = null;
      m_cmpDouble = null;
      m_cmpSplit = null;

      if (m_game == null)
      {
        return ActPl.Error;
      }

      if (m_game.m_ingame == Game.InGame.GameOver)
      {
        return ActPl.Error;
      }

      if (!m_game.CardsOK())
      {
        return ActPl.Error;
      }

      if (CanUse_spa())
      {
        // No distribution object exists on this path, so m_disPlayer is nulled rather than left
        // from an earlier call.
        m_disPlayer = null;
        ProbCase pc = m_spa.GetSavedAction_ProbCase(m_game.m_rules.m_type, m_game.m_cardsPlayer, m_game.m_cards2Hit, m_game.m_cardsDealer);

        m_action = pc.m_action;

        m_cmpStay = pc.m_cmpStay;
        m_cmpHit = pc.m_cmpHit;
        m_cmpDouble = pc.m_cmpDouble;
        m_cmpSplit = pc.m_cmpSplit;
      }
      else
      {
        m_disPlayer = new ProbDis_Player(m_game.m_rules, m_game.m_cardsPlayer, m_game.m_cards2Hit, m_game.m_cardsDealer);
        // Outside a new game the hand is treated as a split hand: no further split, and doubling
        // only when the rules' m_bDAS flag is set.
        if (m_game.m_ingame != Game.InGame.PLAYER)
        {
          m_disPlayer.m_bSplitAllowed = false;
          if (!m_game.m_rules.m_bDAS)
          {
            m_disPlayer.m_bDoubleAllowed = false;
          }
          m_disPlayer.m_bInSplit = true;
        }

        m_action = m_disPlayer.GetBestAction();

        m_cmpStay = m_disPlayer.m_cmpStay;
        m_cmpHit = m_disPlayer.m_cmpHit;
        m_cmpDouble = m_disPlayer.m_cmpDouble;
        m_cmpSplit = m_disPlayer.m_cmpSplit;
      }

      return m_action;
    }
    public ActPl CalcBestAction()
    {
      return CalcBestAction_LowL();
    }
  }
}
