/*
 * Writes the round's numbers into five Text fields that the scene assigns; each setter replaces
 * one text's whole content, and nothing here reads the texts back or keeps other state.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the round's numbers in the UI texts set in the scene.
/// </summary>
public class UIManager : MonoBehaviourSingleton<UIManager>
{
    [SerializeField]
    private Text addScoreText;
    [SerializeField]
    private Text totalScoreText;
    [SerializeField]
    private Text highScoreText;
    [SerializeField]
    private Text stageProgressText;
    [SerializeField]
    private Text comboCountText;

    public void SetAddScore(int score)
    {
        addScoreText.text = "+" + score;
    }

    public void SetTotalScore(int score)
    {
        totalScoreText.text = score.ToString();
    }

    public void SetHighScore(int score, bool isNew)
    {
        // With isNew a score of 120 reads "NEW 120"; without it, just "120".
        highScoreText.text = (isNew ? "NEW " : "") + score;
    }

    public void SetStageProgress(int percent)
    {
        stageProgressText.text = percent + "%";
    }

    public void SetComboCount(int combo)
    {
        comboCountText.text = combo + " Combo";
    }
}
