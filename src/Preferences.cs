/*
 * Holds the music switch, the last score and the best three scores, loading them from PlayerPrefs
 * in Awake with music on and zeros as defaults. Only SaveConfigs writes them back, so InsertScore
 * and setting changes are kept only in memory until it is called.
 */
using UnityEngine;

public class Preferences : MonoBehaviour {
    //Singleton
    private static Preferences instance;
    
    //Settings and Scores
    public bool musicEnabled;
    public int lastScore;
    public int[] score = new int[3];
    
    //Preferences Getter
    public static Preferences Instance {
        get {
            return instance;
        }
    }
    
    //Load Saved Settings
    void Awake() {
        instance = this;
        musicEnabled = PlayerPrefs.GetInt("musicEnabled", 1) == 1;
        lastScore = PlayerPrefs.GetInt("lastScore", 0);
        for(int i = 0; i < score.Length; ++i) {
            score[i] = PlayerPrefs.GetInt("score" + i, 0);
        }
    }
    
    public void SaveConfigs() {
        PlayerPrefs.SetInt("musicEnabled", musicEnabled ? 1 : 0);
        PlayerPrefs.SetInt("lastScore", lastScore);
        for(int i = 0; i < score.Length; ++i) {
            PlayerPrefs.SetInt("score" + i, score[i]);
        }
        PlayerPrefs.Save();
    }
    
    //Put a Score in its Place among the Best, Moving the Lower Ones Down
    public void InsertScore(int newscore) {
        lastScore = newscore;
        for(int i = 0; i < score.Length; ++i) {
            // Strict > puts a tie below the equal score. For example, inserting 25 into [30, 20,
            // 10] stops at i 1, moves 20 to the end and drops 10, giving [30, 25, 20]; a score
            // below all three changes only lastScore.
            if(newscore > score[i]) {
                for(int j = score.Length - 1; j > i; --j) {
                    score[j] = score[j - 1];
                }
                score[i] = newscore;
                break;
            }
        }
    }
}
