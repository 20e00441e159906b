using System;
using System.Collections.Generic;

// The current game's boosters: the pref's list, completed and kept in BoosterName order
// (CleanBoard "Charger", CleanColor "Collector", BlowingBrick "Smasher").
public class GameBoosters {
    public List<Booster> BoosterList;

    public GameBoosters(List<Booster> boosters) {
        BoosterList = boosters;
        foreach (BoosterName name in Enum.GetValues(typeof(BoosterName))) {
            if (BoosterList.Find(b => b.BoosterName == name) == null) BoosterList.Add(new Booster(name));
        }
        BoosterList.Sort((a, b) => a.BoosterName.CompareTo(b.BoosterName));
    }
}
