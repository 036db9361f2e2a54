/*
 * Moves an image up and down around the vertical center of the screen. flag picks the direction,
 * and the offset reverses at ±45 in 0.75 steps, which is 120 frames per sweep.
 */
using UnityEngine;

public class Background : MonoBehaviour
{
    public GameObject RabbitImage;
    private float imgY;
    private bool flag;

    void Start()
    {
        imgY = 0;
        flag = false;
    }

    // Update is called once per frame
    void Update()
    {

        if (flag == true)
        {
            imgY -= 0.75f;
            if (imgY <= -45)
            {
                flag = false;
            }
        }

        else if (flag == false)
        {
            imgY += 0.75f;
            if (imgY >= 45)
            {
                flag = true;
            }
        }

        // Keeps x unchanged and applies the offset to half the screen height.
        RabbitImage.transform.position = new Vector2(RabbitImage.transform.position.x, Screen.height/2 + imgY);

    }
}
