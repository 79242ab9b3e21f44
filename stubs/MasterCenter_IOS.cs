//Stand-In for the Device's Ad and Game Center Services: says what was asked and shows nothing
using UnityEngine;

public class MasterCenter_IOS {
    public static readonly MasterCenter_IOS Instance = new MasterCenter_IOS();

    public void MoreGamesPage() {
        Debug.Log("MasterCenter: more games page asked for");
    }

    public void RateIt() {
        Debug.Log("MasterCenter: rating asked for");
    }

    public void Leaderboard_ShowLeaderboard() {
        Debug.Log("MasterCenter: Game Center leaderboard asked for");
    }

    public void AdmobLoadGameOverAd() {
        Debug.Log("MasterCenter: game over ad load asked for");
    }

    public void ShowAd() {
        if(!MasterCenter_StoreKit.sku_e_disable)
            Debug.Log("MasterCenter: ad asked for");
    }

    public void ShowApplovin() {
        if(!MasterCenter_StoreKit.sku_e_disable)
            Debug.Log("MasterCenter: Applovin ad asked for");
    }
}
