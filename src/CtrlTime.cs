/*
 * Shows a time value as digit images on this object's children. load fetches the sprite set first,
 * and TimeView picks a digit count from the value, clamped at 99999.
 */
using UnityEngine;
using UnityEngine.UI;

public class CtrlTime : MonoBehaviour
{
    public GameObject NumberObject;

    private CtrlNumber ClassNumber;

    public void load()
    {
        ClassNumber= NumberObject.GetComponent<CtrlNumber>();
    }
    public void TimeView(int score )
    {
        if (score < 1000)
        {
            ImageTime(score, 3);
        }
        else if (score < 10000)
        {
            ImageTime(score, 4);
        }
        else if (score < 100000)
        {
            ImageTime(score, 5);
        }
        else
        {
           ImageTime(99999, 5);
        }
    }

    private void ImageTime(int score , int num)
    {
        // Starting at i=2 skips the two lowest digits and puts the hundreds digit in child 0; for
        // 12345 with num 5, children 0 to 2 get 3, 2 and 1, and a value under 1000 fills only
        // child 0.
        for (int i = 2; i < num; i++)
        {
            this.transform.GetChild(i - 2).gameObject.GetComponent<Image>().sprite = ClassNumber.NUMBER[(int)((score / Mathf.Pow(10, i)) % 10)];
        }
    }
}
