/*
 * Fades the window from opaque to clear over the first second after CtrlGame.TimeInGame, then
 * deactivates its own GameObject so Update stops running.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeInGame : MonoBehaviour
{
    private float alfa;
    public GameObject window;
    Image frame;

    void Start()
    {
        alfa = 1f;
        frame = window.GetComponent<Image>();
    }
    void Update()
    {
        if (alfa > 0) {
            alfa = 1-(Time.time - CtrlGame.TimeInGame);
            Color f_color = frame.color;
            f_color.a = alfa;
            frame.color = f_color;
        }
        else { gameObject.SetActive(false); }
    }
}
