/*
 * Maps each level to the cat it awards and keeps that cat's treat tally in the shared GameState.
 * Once the tally reaches the unlock threshold, the cat is marked owned and the state is saved.
 */
using System.Collections.Generic;
using UnityEngine;

public class CatTreatManager 
{
    public Dictionary<int, int> CatTreats = new Dictionary<int, int>();

    private GameState _gs = new GameState();
    private AnalyticsManager _analytics = new AnalyticsManager();

    public CatTreatManager(GameState gs)
    {
        _gs = gs;

        // Keys are zero-based level indices and values are cat ids. Levels 1 to 10 give cat 1 and
        // levels 11 to 20 give cat 2. Any other level throws in GetCat.
        CatTreats.Add(0, 1);
        CatTreats.Add(1, 1);
        CatTreats.Add(2, 1);
        CatTreats.Add(3, 1);
        CatTreats.Add(4, 1);
        CatTreats.Add(5, 1);
        CatTreats.Add(6, 1);
        CatTreats.Add(7, 1);
        CatTreats.Add(8, 1);
        CatTreats.Add(9, 1);
        CatTreats.Add(10, 2);
        CatTreats.Add(11, 2);
        CatTreats.Add(12, 2);
        CatTreats.Add(13, 2);
        CatTreats.Add(14, 2);
        CatTreats.Add(15, 2);
        CatTreats.Add(16, 2);
        CatTreats.Add(17, 2);
        CatTreats.Add(18, 2);
        CatTreats.Add(19, 2);
    }

    public int GetCat()
    {
        return CatTreats[_gs.CurrentLevel - 1];
    }

    public int GetCatTreatCount()
    {
        return _gs.CatTreats[GetCat()-1].TreatCount;
    }

    public void WonTreat()
    {
        var catId = GetCat();
        // The GameState treat list is indexed by cat id minus one.
        _gs.CatTreats[catId - 1].TreatCount++;

        if (_gs.CatTreats[catId - 1].TreatCount >= _gs.TreatTilCatUnlocked)
        {
            _analytics.CatUnlocked(catId);
            _gs.OwnedCats.Add(catId);
        }

        _gs.Save();
    }
}
