/*
 * Shows a score on one of four stage panels as digit images. Each panel has its own CtrlNumber
 * sprite set, which Load takes from NumberObject[0..3]. View picks the panel and sprite set by key
 * and decides how many digit slots to fill; ImageLoad writes the 10^i digit into child i.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreStage : MonoBehaviour
{
    public GameObject[] NumberObject;
    private GameObject OBJ;
    public GameObject STAGE1;
    public GameObject STAGE2;
    public GameObject STAGE3;
    public GameObject STAGEALL;
    private CtrlNumber ClassNumber;
    private CtrlNumber ClassNumberStage1;
    private CtrlNumber ClassNumberStage2;
    private CtrlNumber ClassNumberStage3;
    private CtrlNumber ClassNumberStageA;

    public void Load()
    {
        ClassNumberStage1 = NumberObject[0].GetComponent<CtrlNumber>();
        ClassNumberStage2 = NumberObject[1].GetComponent<CtrlNumber>();
        ClassNumberStage3 = NumberObject[2].GetComponent<CtrlNumber>();
        ClassNumberStageA = NumberObject[3].GetComponent<CtrlNumber>();
        ClassNumber = ClassNumberStage1;
    }
    // スコア数字の表示処理
    public void View(string str,int score)
    {
        // An unknown key keeps the panel and sprite set from the previous call; before any match,
        // OBJ is still null.
        if (str.Equals("stage1"))
        {
            OBJ = STAGE1;
            ClassNumber = ClassNumberStage1;
        }
        else if(str.Equals("stage2"))
        {
            OBJ = STAGE2;
            ClassNumber = ClassNumberStage2;
        }
        else if(str.Equals("stage3"))
        {
            OBJ = STAGE3;
            ClassNumber = ClassNumberStage3;
        }
        else if(str.Equals("stageA"))
        {
            OBJ = STAGEALL;
            ClassNumber = ClassNumberStageA;
        }
        // Zero fills all five slots with 0; other scores fill only as many slots as they have
        // digits, e.g. 57 fills two.
        if(score==0)
        {
            ImageLoad(OBJ, score, 5);
        }
        else if (score < 10)
        {
            ImageLoad(OBJ, score, 1);
        }
        else if (score < 100)
        {
            ImageLoad(OBJ, score, 2);
        }
        else if (score < 1000)
        {
            ImageLoad(OBJ, score, 3);
        }
        else if(score < 10000)
        {
            ImageLoad(OBJ, score, 4);
        }
        else if(score < 100000)
        {
            ImageLoad(OBJ, score, 5);
        }
        else
        {
            // Scores of 100000 or more become 99999, which is drawn with sprite 10 in every slot.
            ImageLoad(OBJ, 99999, 5);
        }
    }

    /// <summary>
    /// Slots from num upward are not touched, so they keep whatever an earlier, longer score left
    /// in them.
    /// </summary>
    private void ImageLoad(GameObject obj,int score, int num)
    {
        for (int i = 0; i < num; i++)
        {
            if(obj.transform.GetChild(i).gameObject.activeSelf==false)
            {
                obj.transform.GetChild(i).gameObject.SetActive(true);
            }
            if (score==99999)
            {
                obj.transform.GetChild(i).gameObject.GetComponent<Image>().sprite = ClassNumber.NUMBER[10];
            }
            else
            {
                obj.transform.GetChild(i).gameObject.GetComponent<Image>().sprite = ClassNumber.NUMBER[(int)(score / Mathf.Pow(10, i)) % 10];
            }
        }
    }
}
