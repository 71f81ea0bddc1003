/*
 * Shows the saved score in a text label and animates the displayed number toward each new value.
 * Start shows the saved Score directly. IncreaseScoreByAmount adds to the saved Score, raises
 * HighScore when it is beaten, then calls UpdateScoreText, which counts from the currently shown
 * value over _duration seconds.
 */
using System.Collections;
using TMPro;
using UnityEngine;

[DisallowMultipleComponent]
public class UIViewScore : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI _scoreText;
    private int _scoreAmount;
    [SerializeField] private float _duration = 0.25f;

    private Coroutine _countCoroutine;

    private void Awake()
    {
        
    }

    private void Start()
    {
        _scoreText.text = string.Format("{0:n0}", SaveGameController.Instance.SaveGameData.Score);
        _scoreAmount = SaveGameController.Instance.SaveGameData.Score;
    }

    public void UpdateScoreText()
    {
        if (_countCoroutine != null) StopCoroutine(_countCoroutine);
        _countCoroutine = StartCoroutine(ScoreCountToTarget(SaveGameController.Instance.SaveGameData.Score));
    }
    
    public void IncreaseScoreByAmount(int amount)
    {
        SaveGameController.Instance.SaveGameData.Score += amount;
        
        // SaveGame is called here only when the high score is beaten; otherwise the new Score is
        // changed in memory without a save from this method.
        if (SaveGameController.Instance.SaveGameData.Score > SaveGameController.Instance.SaveGameData.HighScore)
        {
            SaveGameController.Instance.SaveGameData.HighScore = SaveGameController.Instance.SaveGameData.Score;
            SaveGameController.Instance.SaveGame();
        }
        
        UpdateScoreText();
    }

    /// <summary>
    /// Counts the label linearly, truncating to int each frame and setting the exact target after
    /// the loop, as the coin view does.
    /// </summary>
    private IEnumerator ScoreCountToTarget(int targetAmount)
    {
        int startAmount = _scoreAmount;

        for (float timer = 0f; timer < _duration; timer += Time.deltaTime)
        {
            float progress = timer / _duration;
            _scoreAmount = (int)Mathf.Lerp(startAmount, targetAmount, progress);
            _scoreText.text = string.Format("{0:n0}", _scoreAmount);

            yield return null;
        }

        _scoreAmount = targetAmount;
        _scoreText.text = string.Format("{0:n0}", _scoreAmount);
    }
}
