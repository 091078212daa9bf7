/*
 * Keeps the first instance to wake, and UpdateAllCoinText writes the stored Coins count into every
 * text in coinTexts, showing 0 when Coins was never set.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    public static MainMenu instance;
    public Text[] coinTexts;
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }
    public void UpdateAllCoinText()
    {
        foreach (Text coinText in coinTexts)
        {
            coinText.text = PlayerPrefs.GetInt("Coins").ToString();
        }
    }
}
