/*
 * Reacts to the player's physics contacts and turns them into sounds, animator triggers and
 * changes to shared game state on CtrlGame. Start looks up the sibling controllers and components,
 * so it must run before any handler or RabbitAnimation. Enemy or Stage contacts, whether solid or
 * trigger, clear the flick flag in CtrlGame's touch status. Each item pickup hides the top-level
 * object of the item's hierarchy and then changes the count, a timer, an effect, the mass or the
 * speed. rb, animator and dx/dy/dz are static, so all instances share them and the last Start to
 * run sets rb and animator.
 */
using UnityEngine;

public class CtrlPlayer : MonoBehaviour
{
    public GameObject GameOBJ;
    public GameObject SoundOBJ;
    public GameObject ScoreOBJ;
    public GameObject AnimeOBJ;

    private CtrlGame ClassGame;
    private CtrlSound ClassSound;
    private CtrlScore ClassScore;
    private Collider cd;
    public static Rigidbody rb;
    public static Animator animator;
    /// <summary>
    /// Player position captured when a dummy item is touched, just before the lost carrots are
    /// created.
    /// </summary>
    public static float dx;
    public static float dy;
    public static float dz;

    void Start()
    {
        ClassGame= GameOBJ.GetComponent<CtrlGame>();
        ClassSound = SoundOBJ.GetComponent<CtrlSound>();
        ClassScore = ScoreOBJ.GetComponent<CtrlScore>();
        cd = GetComponent<Collider>();
        rb = GetComponent<Rigidbody>();
        animator= AnimeOBJ.GetComponent<Animator>();
    }

    /// <summary>
    /// Uses the static animator, so it depends on Start having run first.
    /// </summary>
    public void RabbitAnimation(float x,float y)
    {
        animator.SetFloat("MoveX", x);
        animator.SetFloat("MoveY", y);
    }


    private void OnCollisionEnter(Collision hit)
    {
        // Only Enemy or Stage collisions count as damage; other solid contacts are ignored here.
        if (hit.gameObject.tag=="Enemy" || hit.gameObject.tag == "Stage")
        {
            ClassSound.Crash();
            ClassGame.TouchStatus.flag_flick=false;
            animator.SetTrigger("OnDamage");
        }
    }

    private void OnTriggerEnter(Collider hit)
    {
        if (hit.CompareTag("ItemCarrot"))
        {
            ClassSound.Item();
            CtrlGame.PlayCount = CtrlGame.PlayCount + 1;
            ClassScore.ScoreView(CtrlGame.PlayCount);
            animator.SetTrigger("GetItem");
            // Deactivates the root of the item's hierarchy, not just the object holding the
            // trigger collider.
            hit.transform.root.gameObject.SetActive(false);
            // Passing false turns collisions between the Carrot and Block layers back on.
            Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Carrot"), LayerMask.NameToLayer("Block"), false);     
        }
        if (hit.CompareTag("ItemPower"))
        {
            ClassSound.Power();
            ClassGame.ItemEffect[0].ITEM.SetActive(true);
            animator.SetTrigger("GetItem");
            hit.transform.root.gameObject.SetActive(false);
            // Sets the mass to a fixed 2, whatever it was before.
            rb.mass = 2f;
        }
        if (hit.CompareTag("ItemMagnet"))
        {
            ClassSound.Power();
            // Stores an absolute expiry time, the magnet duration plus now; for example, a
            // duration of 5 at Time.time 12 gives 17.
            ClassGame.TimeStatus.magnet = ClassGame.ItemStatus[CtrlGame.ITEM_MAGNET].time
                                         + Time.time;
            ClassGame.ItemEffect[1].ITEM.SetActive(true);
            animator.SetTrigger("GetItem");
            hit.transform.root.gameObject.SetActive(false);
            ClassGame.MagnetOBJ.SetActive(true);
            CtrlGame.flagmagnet = true;
        }
        if (hit.CompareTag("ItemBoost"))
        {
            ClassSound.Power();
            ClassGame.TimeStatus.boost = ClassGame.ItemStatus[CtrlGame.ITEM_BOOST].time
                                         + Time.time;
            ClassGame.ItemEffect[2].ITEM.SetActive(true);
            animator.SetTrigger("GetItem");
            hit.transform.root.gameObject.SetActive(false);
            // Sets the speed to a fixed 1.5 rather than multiplying the current speed.
            ClassGame.PlayerStatus.speed = 1.5f;
        }
        if (hit.CompareTag("ItemDummy"))
        {
            ClassSound.Dummy();
            dx = gameObject.transform.position.x;
            dy = gameObject.transform.position.y;
            dz = gameObject.transform.position.z;
            // The integer overload of Random.Range excludes the upper bound, so num is 1, 2 or 3.
            int num = Random.Range(1, 4);
            // Clamps the loss to the current count so PlayCount never goes below zero; with 2
            // carrots and num 3, num becomes 2 and the count becomes 0.
            if(CtrlGame.PlayCount-num<0)
            {
                num = CtrlGame.PlayCount;
            }
            CtrlGame.PlayCount = CtrlGame.PlayCount - num;
            ClassScore.ScoreView(CtrlGame.PlayCount);
            hit.transform.root.gameObject.SetActive(false);
            CtrlGame.flag_dummy = true;
            // Receives the clamped amount, so the number of carrots created matches what was
            // actually deducted.
            ClassGame.Carrotcreate(num);
        }
        // A trigger contact with Stage or Enemy also stops the flick, but without the crash sound
        // or damage trigger.
        if (hit.CompareTag("Stage") || hit.CompareTag("Enemy"))
        {
            ClassGame.TouchStatus.flag_flick = false;
        }
    }
}
