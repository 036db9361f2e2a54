/*
 * Shows the current score and the goal score as digit images on this object's children, with
 * children 0 and 1 for the score and children 2 and 3 for the goal. Awake fetches both digit
 * sprite sets. Each view clamps its value at 99 and writes the ones place first.
 */
using UnityEngine;
using UnityEngine.UI;

public class CtrlScore : MonoBehaviour
{
    public GameObject ScoreObject;
    public GameObject GoalScoreObject;

    private CtrlNumber ClassScore;
    private CtrlNumber ClassGoalScore;



   public void Awake()
    {
        ClassScore = ScoreObject.GetComponent<CtrlNumber>();
        ClassGoalScore = GoalScoreObject.GetComponent<CtrlNumber>();
    }
    public void ScoreView(int score)
    {
        if (score < 10)
        {
            // Both branches write two digits, so 7 shows as 7 in child 0 and 0 in child 1.
            ImageScore(score, 2);
        }
        else if (score < 100)
        {
            ImageScore(score, 2);
        }
        else
        {
            ImageScore(99, 2);
        }
    }
    public void GoalScoreView(int score)
    {
        if (score < 10)
        {
            // A single-digit goal updates only child 2, so child 3 keeps whatever sprite it held
            // before.
            ImageGoalScore(score, 1);
        }
        else if (score < 100)
        {
            ImageGoalScore(score, 2);
        }
        else
        {
            ImageGoalScore(99, 2);
        }
    }

    private void ImageScore(int score, int num)
    {
        for (int i = 0; i < num; i++)
        {
            this.transform.GetChild(i).gameObject.GetComponent<Image>().sprite = ClassScore.NUMBER[(int)((score / Mathf.Pow(10, i)) % 10)];
        }
    }
    private void ImageGoalScore(int score, int num)
    {
        for (int i = 0; i < num; i++)
        {
            // The +2 offset places the goal digits after the two score children.
            this.transform.GetChild(i+2).gameObject.GetComponent<Image>().sprite = ClassGoalScore.NUMBER[(int)((score / Mathf.Pow(10, i)) % 10)];

        }
    }

}
