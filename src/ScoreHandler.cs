using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScoreHandler : MonoBehaviour
{
    // Initializes fields to be set in inspector
    public Text scoreUI;
    public Text highScoreUI;
    public List<GameObject> attachedClowns;
    public int score;
    private int highScore;

    private void Awake()
    {
        // Getting and showing the highscore
        highScore = PlayerPrefs.GetInt("HighScore");
        highScoreUI.text = highScore.ToString();
    }

    void Update()
    {
        // Resetting high score
        if(Input.GetKeyDown(KeyCode.F1))
        {
            // The stored value, this run's record and the shown high score are all reset.
            highScore = 0;
            highScoreUI.text = highScore.ToString();
            PlayerPrefs.SetInt("HighScore", 0);
        }

        // Removing missing object references
        for(int i = attachedClowns.Count-1; i >= 0; i--)
        {
            if (attachedClowns[i] == null)
            {
                attachedClowns.RemoveAt(i);
            }
        }

        // Use the number of attached clowns as the score, then update the score text
        score = attachedClowns.Count;
        scoreUI.text = score.ToString();

        // If the score is higher than the high score, record new highscore
        if (score > highScore)
        {
            highScore = score;
            highScoreUI.text = highScore.ToString();
            PlayerPrefs.SetInt("HighScore", highScore);
        }
    }
}
