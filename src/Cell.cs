/*
 * Holds one multiple-choice question's text fields and records the student's choice, marking the
 * question answered and setting gotit by comparing the choice with TrueAnswer.
 */
using System.Runtime.InteropServices.ComTypes;
using UnityEngine;
using UnityEngine.UI;

public class Cell : MonoBehaviour
{
    [HideInInspector]
    public bool IsAnswer;
    [HideInInspector]
    public bool gotit;
    public Text question_text;
    public Text A_text;
    public Text B_text;
    public Text C_text;
    public Text D_text;

    [HideInInspector]
    public string TrueAnswer;
    [HideInInspector]
    public string myAnswer;
    public void JudgeAnswer(string text)
    {
        myAnswer = text;
        IsAnswer = true;
        // The static string.Equals compares exactly and is case-sensitive, so "A" and "a" do not
        // match.
        if (string.Equals(TrueAnswer, text))
        {
            gotit = true;
        }
        else
        {
            gotit = false;
        }
        print(gotit);
    }
}
