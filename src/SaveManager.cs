/*
 * Wraps SecurePlayerPrefs for saved progress: the beaten-level count, the best coins per level,
 * the ad-removal flag and achievement flags. The level-count and coin setters only ever raise the
 * stored value.
 */
using UnityEngine;
using SecPlayerPrefs;

public class SaveManager : MonoBehaviour
{
    public static int LevelsBeat
    {
        get
        {
            return SecurePlayerPrefs.GetInt("LevelsBeat");
        }
        set
        {
            // Example: with 4 stored, assigning 3 leaves 4 and assigning 5 stores 5.
            if(value > SecurePlayerPrefs.GetInt("LevelsBeat"))
                SecurePlayerPrefs.SetInt("LevelsBeat", value);
        }
    }

    public static int GetCoins(int lvl)
    {
        // Keys are built per level, so level 2 reads "CoinsPickedLvl2".
        return SecurePlayerPrefs.GetInt("CoinsPickedLvl" + lvl);
    }

    public static void SetCoins(int lvl, int coins)
    {
        if(GetCoins(lvl) < coins)
            SecurePlayerPrefs.SetInt("CoinsPickedLvl" + lvl, coins);
    }

    public static bool NoAds
    {
        get
        {
            return SecurePlayerPrefs.GetBool("NoAds3715757");
        }
        set
        {
           SecurePlayerPrefs.SetBool("NoAds3715757", value);
        }
    }

    public static bool GetAchievement(string ach)
    {
        return SecurePlayerPrefs.GetBool("Achievement" + ach);
    }

    public static void SetAchievement(string ach, bool val)
    {
        SecurePlayerPrefs.SetBool("Achievement" + ach, val);
    }
}
