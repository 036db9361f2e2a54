/*
 * Draws ranking rows and the player's own rank and score as digit images, using sprites from a
 * CtrlNumber that Load must fetch before View or MyData run. Child i of each digit container shows
 * the 10^i digit, so child 0 is the ones place. When the score is 99999, sprite index 10 is used
 * for every shown digit.
 */
using UnityEngine;
using UnityEngine.UI;

public class Ranking : MonoBehaviour
{
    [System.Serializable]
    public struct RANKINGDATA
    {
        public GameObject MYRANK;
        public GameObject MYSCORE;
        public GameObject[] RANK;
    }
    public GameObject OBJ_number;
    private GameObject OBJ;
    public RANKINGDATA RankingData;
    private CtrlNumber ClassNumber;

    public void Load()
    {
        ClassNumber = OBJ_number.GetComponent<CtrlNumber>();
    }
    public void View(int rank, int score)
    {
        // RANK is indexed directly by rank. All five slots are hidden first so that a shorter
        // number leaves no earlier digits behind.
        OBJ = RankingData.RANK[rank];
        for (int i = 0; i < 5; i++)
        {
            OBJ.transform.GetChild(i).gameObject.SetActive(false);
        }
        if (score==99999)
        {
            ImageLoad(OBJ, score, 5);
        }
        else if (score < 1000)
        {
            // Scores below 1000 always fill three slots, so 42 is drawn as 042.
            ImageLoad(OBJ, score, 3);
        }
        else if (score < 10000)
        {
            ImageLoad(OBJ, score, 4);
        }
        else if (score < 100000)
        {
            ImageLoad(OBJ, score, 5);
        }
        else
        {
            // Scores of 100000 or more are clamped to 99999 and drawn with sprite 10.
            ImageLoad(OBJ, 99999, 5);
        }
    }

    public void MyData(int rank,int score)
    {
        // Rank digits are shown only up to the highest non-zero place: rank 27 shows children 0
        // and 1, and rank 0 shows none.
        for (int i = 0; i < 4; i++)
        {
            RankingData.MYRANK.transform.GetChild(i).gameObject.SetActive(true);
            if (score == 99999)
            {
                RankingData.MYRANK.transform.GetChild(i).gameObject.GetComponent<Image>().sprite = ClassNumber.NUMBER[10];
            }
            else if (rank >= Mathf.Pow(10, i))
            {
                RankingData.MYRANK.transform.GetChild(i).gameObject.GetComponent<Image>().sprite = ClassNumber.NUMBER[(int)(rank/ Mathf.Pow(10, i))%10];
            }
            else
            {
                RankingData.MYRANK.transform.GetChild(i).gameObject.SetActive(false);
            }
        }
        for (int i=0;i<5;i++)
        {
            RankingData.MYSCORE.transform.GetChild(i).gameObject.SetActive(true);
            if (score == 99999)
            {
                RankingData.MYSCORE.transform.GetChild(i).gameObject.GetComponent<Image>().sprite = ClassNumber.NUMBER[10];
            }
            else if (score >= Mathf.Pow(10, i) || i == 0)
            {
                // Child 0 stays visible, so a score of 0 shows a single 0; 305 shows 5, 0 and 3 in
                // children 0-2.
                RankingData.MYSCORE.transform.GetChild(i).gameObject.GetComponent<Image>().sprite = ClassNumber.NUMBER[(int)(score / Mathf.Pow(10, i)) % 10];
            }
            else
            {
                RankingData.MYSCORE.transform.GetChild(i).gameObject.SetActive(false);
            }
        }
    }

    private void ImageLoad(GameObject OBJ,int score,int num)
    {
        // Only activates slots. Digit i is (score / 10^i) % 10, so 1234 gives 4, 3, 2, 1 for i = 0
        // to 3.
        for (int i = 0; i < num; i++)
        {
            if (OBJ.transform.GetChild(i).gameObject.activeSelf == false)
            {
                OBJ.transform.GetChild(i).gameObject.SetActive(true);
            }
            if (score==99999)
            {
                OBJ.transform.GetChild(i).gameObject.GetComponent<Image>().sprite = ClassNumber.NUMBER[10];
            }
            else
            {
                OBJ.transform.GetChild(i).gameObject.GetComponent<Image>().sprite = ClassNumber.NUMBER[(int)(score / Mathf.Pow(10, i)) % 10];
            }
        }
    }
}
