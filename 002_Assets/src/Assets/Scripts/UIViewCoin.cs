/*
 * Shows the saved coin total in a text label and animates the displayed number toward each new
 * total. Start shows the saved Coin directly. IncrementCoins and DecreaseCoinByAmount change the
 * saved total, save it, then call UpdateCoinText, which counts from the currently shown value.
 * SetCoinValue sets how much IncrementCoins adds, based on difficulty; until it runs, _valueOfCoin
 * is 0.
 */
using System.Collections;
using TMPro;
using UnityEngine;

[DisallowMultipleComponent]
public class UIViewCoin : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI _coinText;
    /// <summary>
    /// Value currently shown, which becomes the start of the next count, so an interrupted count
    /// resumes from what is on screen.
    /// </summary>
    private int _coinAmount;

    private int _valueOfCoin;

    [SerializeField] private float _duration = 0.25f;

    private Coroutine _countCoroutine;

    private void Start()
    {
        _coinText.text = string.Format("{0:n0}", SaveGameController.Instance.SaveGameData.Coin);
        _coinAmount = SaveGameController.Instance.SaveGameData.Coin;
    }

    public void UpdateCoinText()
    {
        // Stopping the running count keeps two coroutines from writing the label at once.
        if (_countCoroutine != null) StopCoroutine(_countCoroutine);
        _countCoroutine = StartCoroutine(CoinCountToTarget(SaveGameController.Instance.SaveGameData.Coin));
    }

    public void IncrementCoins()
    {
        SaveGameController.Instance.SaveGameData.Coin += _valueOfCoin;
        SaveGameController.Instance.SaveGame();
        
        UpdateCoinText();
    }
    
    public void DecreaseCoinByAmount(int amount)
    {
        SaveGameController.Instance.SaveGameData.Coin -= amount;

        // The saved total is clamped at zero; for example, 5 coins minus 8 gives -3, which becomes
        // 0.
        if (SaveGameController.Instance.SaveGameData.Coin <= 0)
        {
            SaveGameController.Instance.SaveGameData.Coin = 0;
        }
        
        SaveGameController.Instance.SaveGame();
        UpdateCoinText();
    }

    public void SetCoinValue()
    {
        // Easy adds 1, Medium adds 2, and any other difficulty adds 3.
        if (GameController.Instance.CurrentDifficulty == GameController.Difficulty.Easy)
        {
            _valueOfCoin = 1;
        }
        else if (GameController.Instance.CurrentDifficulty == GameController.Difficulty.Medium)
        {
            _valueOfCoin = 2;
        }
        else
        {
            _valueOfCoin = 3;
        }
    }

    private IEnumerator CoinCountToTarget(int targetAmount)
    {
        int startAmount = _coinAmount;

        // With _duration 0.25 counting from 100 to 200, a timer of 0.125 shows 150; the int cast
        // truncates partial values.
        for (float timer = 0f; timer < _duration; timer += Time.deltaTime)
        {
            float progress = timer / _duration;
            _coinAmount = (int)Mathf.Lerp(startAmount, targetAmount, progress);
            _coinText.text = string.Format("{0:n0}", _coinAmount);

            yield return null;
        }

        // The loop exits before progress reaches 1, so the exact target is set here.
        _coinAmount = targetAmount;
        _coinText.text = string.Format("{0:n0}", _coinAmount);
    }
}
