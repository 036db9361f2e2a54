/*
 * Title-scene fade-out, counted from CtrlTitle.TimeFade, which CtrlTitle sets when a stage button
 * is pressed. Over one second the window's alpha rises to 1 and a random face shrinks from scale
 * 8. After one more second it loads Stage1, Stage2 or Stage3 according to CtrlGame.StageLevel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class FadeTitleOutGame : MonoBehaviour
{
    public GameObject window;
    public GameObject face;
    public Sprite[] faceimage;
    Image frame;
    private float TimeLoad, alfa, size = 8f;
    private bool flag;

    void Start()
    {
        alfa = 0f;
        face.GetComponent<Image>().sprite = faceimage[Random.Range(0, 8)];
        frame = window.GetComponent<Image>();
    }
    void Update()
    {
        if (alfa < 1) {
            alfa = Time.time - CtrlTitle.TimeFade;
            if (size > 0)
            {
                size = 8 * (1+(CtrlTitle.TimeFade-Time.time));
            }
            Color f_color = frame.color;
            f_color.a = alfa;
            frame.color = f_color;
            face.transform.localScale = new Vector3(size,size,1f);
        }
        else
        {
            if (!flag) {
                TimeLoad = Time.time + 1f;
                flag = true;
            }
            else if (TimeLoad < Time.time)
            {
                // TimeInGame is set at load time so the stage's fade-in starts from full cover.
                // The all-stages run also enters here with StageLevel 1.
                CtrlGame.TimeInGame = Time.time;
                if (CtrlGame.StageLevel == 1)
                {
                    SceneManager.LoadScene("Stage1");
                }
                else if (CtrlGame.StageLevel == 2)
                {
                    SceneManager.LoadScene("Stage2");
                }
                else if (CtrlGame.StageLevel == 3)
                {
                    SceneManager.LoadScene("Stage3");
                }
            }
        }
    }
}
