/*
 * The grown-ups' check page that UIManager.ShowParentalGate opens.
 */
using UnityEngine;
using UnityEngine.UI;

public class ParentalGate : MonoBehaviour
{
    public void RefreshText()
    {
        // Expects a child named txt_question; its text is the current UI language's entry for the
        // English question, drawn in that language's font.
        Text question = transform.Find("txt_question").GetComponent<Text>();
        question.text = LanguageManager.instance.GetUILanguage()["Are you a grown-up?"].ToString();
        question.font = LanguageManager.instance.GetFont();
    }
}
