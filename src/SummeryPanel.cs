/*
 * Shows the end-of-game summary headline and score, using highScoreColor for a new high score and
 * the normal colour otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class SummeryPanel : UIPanel 
{
    public Text headline;
    public Text scoreText;
    public Color highScoreColor;
    
    private Color baseColor;
    
    // Awake is called when the script instance is being loaded.
    private void Awake()
    {
        // This is saved before any Show call recolours scoreText, so the normal path can restore
        // it; the headline reuses this colour too.
        baseColor = scoreText.color;
    }
    
    public void Show(int score, bool highscore)
    {
        // This opens the panel through the parameterless Show, then fills in the texts.
        Show();
        
        if(highscore)
        {
            headline.text = "Congratulation you got a new high score!";
            headline.color = highScoreColor;
            scoreText.text = "new highscore: " + score;
            scoreText.color = highScoreColor;
        }
        else
        {
            headline.text = "You collect:";
            headline.color = baseColor;
            scoreText.text = "your score: " + score;
            scoreText.color = baseColor;
        }
    }
}
