/*
 * Draws numbers as rows of digit images under one of several TimeObject slots. load must run first
 * to fetch the wave and result digit sets; WaveView draws from the wave set and ResultView from
 * the result set. Both hide the slot's first five children, choose how many digits to show from
 * the score's size, clamp it at 99999, and then enable and fill that many children. Child i shows
 * the 10^i digit, so child 0 holds the ones place. OBJ carries the chosen slot from each view
 * method to its image helper.
 */
using UnityEngine;
using UnityEngine.UI;

public class CtrlResult : MonoBehaviour
{

    public GameObject NumberWaveObject;
    public GameObject NumberResultObject;
    public GameObject[] TimeObject;

    private GameObject OBJ;

    private CtrlNumber ClassNumberWave;
    private CtrlNumber ClassNumberResult;

   
    public void load()
    {
        
        ClassNumberWave = NumberWaveObject.GetComponent<CtrlNumber>();
        ClassNumberResult = NumberResultObject.GetComponent<CtrlNumber>();
    }

    public void WaveView(int block, int score)
    {
        OBJ = TimeObject[block];
        for (int i = 0; i < 5; i++)
        {
            OBJ.transform.GetChild(i).gameObject.SetActive(false);
        }

        // A zero score lights all five children with sprite 10 instead of with zero digits.
        if (score == 0)
        {
            ImageTime(score, 5);
        }
        else if (score < 1000)
        {
            // At least three digits are shown, so 42 appears as 0, 4, 2 reading from child 2 down
            // to child 0.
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
            // Values of 100000 or more show as 99999.
            ImageTime(99999, 5);
        }
    }
    public void ResultView(int block, int score)
    {
        OBJ = TimeObject[block];
        for (int i = 0; i < 5; i++)
        {
            OBJ.transform.GetChild(i).gameObject.SetActive(false);
        }

        // Unlike WaveView, zero has no special case here and appears as three zero digits.
        if (score < 1000)
        {
            ImageResultTime(score, 3);
        }
        else if (score < 10000)
        {
            ImageResultTime(score, 4);
        }
        else if (score < 100000)
        {
            ImageResultTime(score, 5);
        }
        else
        {
            ImageResultTime(99999, 5);
        }
    }
    private void ImageTime(int score, int num)
    {
        for (int i = 0; i < num; i++)
        {
            OBJ.transform.GetChild(i).gameObject.SetActive(true);
            if (score == 0)
            {
                OBJ.transform.GetChild(i).gameObject.GetComponent<Image>().sprite = ClassNumberWave.NUMBER[10];
            }
            else
            {
                // Dividing by a float power and then taking mod 10 isolates digit i; for 1234 at
                // i=2, 1234/100 is 12.34, mod 10 gives 2.34, and the cast gives 2.
                OBJ.transform.GetChild(i).gameObject.GetComponent<Image>().sprite = ClassNumberWave.NUMBER[(int)((score / Mathf.Pow(10, i)) % 10)];
            }
        }
    }
    private void ImageResultTime(int score, int num)
    {
        for (int i = 0; i < num; i++)
        {
            OBJ.transform.GetChild(i).gameObject.SetActive(true);
            // Uses the same digit extraction as ImageTime, but always draws from the result sprite
            // set.
            OBJ.transform.GetChild(i).gameObject.GetComponent<Image>().sprite = ClassNumberResult.NUMBER[(int)((score / Mathf.Pow(10, i)) % 10)];
        }
    }
}
