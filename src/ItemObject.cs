/*
 * Drives a pooled item's physics in the X/Y plane. Init, run by the pool's Create, places the item
 * using static CtrlGame and CtrlPlayer values and launches it. FixedUpdate returns the item to the
 * pool in scenes 3 and 6, and turns a timed dummy into a carrot. It also frees or freezes blocks
 * depending on the player's mass, kicks items that stay at one tenth-unit position, and nudges
 * speed toward 2. Trigger callbacks let a Magnet-tagged collider stop a carrot, pull it, and
 * relaunch it.
 */
using UnityEngine;

public class ItemObject : ItemObjectPool<ItemObject>
{
	/// <summary>
	/// Item kind, copied from CtrlGame.itemid in Init. It also picks the stack the item goes back
	/// to, so a dummy that has become a carrot is returned to the carrot stack.
	/// </summary>
	private int objectID;
	private Rigidbody rb;
	private Vector3 force;
	/// <summary>
	/// Launch direction components. Init and the magnet exit pick them; the stall kicks reuse them
	/// as a raw force.
	/// </summary>
	private float fx;
	private float fy;
	private float fp;
	/// <summary>
	/// cx and cy count consecutive fixed steps in which the x or y position, in tenths, equals ux
	/// or uy. For example, x = 9.34 is stored as 93.
	/// </summary>
	private int cx;
	private int cy;
	private int ux;
	private int uy;

	// オブジェクト出現用変数 --------------------------
	private float timedummy;

	// 初期化
	public override void Init()
	{
		gameObject.SetActive(true);
		// CtrlGame.itemid, flag_dummy and the spawn coordinates must already be set when the
		// pool's Create calls Init.
		objectID = CtrlGame.itemid;
		rb = transform.GetComponent<Rigidbody>();
		// A dummy spawns at the player with a preset direction on layer 12, and FixedUpdate
		// converts it one second later.
		if (CtrlGame.flag_dummy == true)
		{
			transform.position = new Vector3(CtrlPlayer.dx, CtrlPlayer.dy, CtrlPlayer.dz);
			fx = CtrlGame.bx;
			fy = CtrlGame.by;
			gameObject.layer = 12;
			timedummy = Time.time + 1.0f;
		}
        else if (objectID == CtrlGame.ITEM_BLOCK || objectID == CtrlGame.ITEM_BLOCK2)
        {
			transform.position = new Vector3(CtrlGame.objx, CtrlGame.objy, CtrlGame.objz);
			// Blocks start frozen on every axis; FixedUpdate may loosen this each step.
			rb.constraints = RigidbodyConstraints.FreezeAll;
		}
        else
        {
			transform.position = new Vector3(CtrlGame.objx, CtrlGame.objy, CtrlGame.objz);
			// Retry until the direction is not (0, 0), so a non-block item always gets a push.
			do
			{
				fx = Random.Range(-1.0f, 1.0f);
				fy = Random.Range(-1.0f, 1.0f);
			} while (fx == 0.0f && fy == 0.0f);
			
		}
		// The int overload gives 5, 6 or 7. For example, fx = 0.5, fy = -1 and fp = 6 give force
		// (3, -6, 0).
		fp = Random.Range(5, 8);
		force = new Vector3(fx * fp, fy * fp, 0);
		rb.AddForce(force);
	}

	// 次のプールに入る前の処理
	public override void Sleep()
	{
		// ゲームオブジェクトを非アクティブにする
		gameObject.SetActive(false);
	}

	// 一定周期で呼ばれる処理
	private void FixedUpdate()
	{
		// シーン移動時はプールへ
		if (CtrlGame.SceneNumber == 3 || CtrlGame.SceneNumber == 6)
		{
			// Pooling deactivates the object, which ends later fixed steps, but the rest of this
			// step still runs.
			ItemObjectPool<ItemObject>.Pool(this, objectID);
		}

		// ダミー用処理 -----------------------------------------------------
		if (gameObject.layer == 12)
		{
			// One second after Init the dummy becomes a carrot on layer 10, together with its
			// first child, which turns on the carrot trigger handling.
			if(timedummy < Time.time)
			{
				objectID = CtrlGame.ITEM_CARROT;
				gameObject.layer = 10;
				gameObject.transform.GetChild(0).gameObject.layer = 10;
			}
		}
        if (objectID == CtrlGame.ITEM_BLOCK || objectID == CtrlGame.ITEM_BLOCK2)
        {
			// Blocks may slide in X/Y and spin around Z only while the player's mass differs from
			// 1; otherwise they are fully frozen.
			if (CtrlPlayer.rb.mass != 1.0f)
			{
				rb.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
			}
			else
			{
				rb.constraints = RigidbodyConstraints.FreezeAll;
			}
		}

		// X VELOCITY = 0 の動き出しの処理
		if (ux == (int)(transform.position.x * 10))
		{
			// The counter is not reset after a kick, so past 60 steps a kick is added every step
			// until the tenth-unit x changes.
			cx++;
			if (cx > 60)
			{
				// At |x| >= 9 the kick range points back toward the centre; elsewhere fx is any
				// value in -9..9.
				if (Mathf.Abs(transform.position.x) >= 9)
				{
					if (transform.position.x >= 9)
					{
						fx = Random.Range(-9f, -1f);
					}
					else if (transform.position.x <= -9)
					{
						fx = Random.Range(9f, 1f);
					}
				}
				else
				{
					fx = Random.Range(-9f, 9f);
				}

				if (Mathf.Abs(transform.position.y) >= 9)
				{
					if (transform.position.y >= 9)
					{
						fy = Random.Range(-9f, -1f);
					}
					else if (transform.position.y <= -9)
					{
						fy = Random.Range(9f, 1f);
					}
				}
				else
				{
					fy = Random.Range(-9f, 9f);
				}
				rb.AddForce(fx, fy, 0);
			}

		}
		else
		{
			cx = 0;
		}

		// Y VELOCITY = 0 の動き出しの処理
		if (uy == (int)(transform.position.y * 10))
		{
			// Same stall rule for y. It uses the same kick calculation as the x case.
			cy++;
			if (cy > 60)
			{
				if (Mathf.Abs(transform.position.x) >= 9)
				{
					if (transform.position.x >= 9)
					{
						fx = Random.Range(-9f, -1f);
					}
					else if (transform.position.x <= -9)
					{
						fx = Random.Range(9f, 1f);
					}
				}
				else
				{
					fx = Random.Range(-9f, 9f);
				}

				if (Mathf.Abs(transform.position.y) >= 9)
				{
					if (transform.position.y >= 9)
					{
						fy = Random.Range(-9f, -1f);
					}
					else if (transform.position.y <= -9)
					{
						fy = Random.Range(9f, 1f);
					}
				}
				else
				{
					fy = Random.Range(-9f, 9f);
				}
				rb.AddForce(fx, fy, 0);
			}
		}
		else
		{
			cy = 0;
		}

		// X 座標に進んでいるかの保存
		if (Mathf.Abs(transform.position.x) >= 9)
		{
			// ux and uy change only at |coord| >= 9, so stalls are measured against the last edge
			// position or the starting 0.
			ux = (int)(transform.position.x * 10);
		}

		// Y 座標に進んでいるかの保存
		if (Mathf.Abs(transform.position.y) >= 9)
		{
			uy = (int)(transform.position.y * 10);
		}

		// 減速処理
		if (rb.velocity.magnitude > 2)
		{
			// Above speed 2, a force of 10% of the velocity brakes the item. At 2 or below, the
			// same share pushes along the velocity, so moving items keep moving.
			float x = rb.velocity.x;
			float y = rb.velocity.y;
			rb.AddForce(-x*0.1f, -y*0.1f, 0);
		}
        else
        {
			float x = rb.velocity.x;
			float y = rb.velocity.y;
			rb.AddForce(x*0.1f, y*0.1f, 0);
		}
	}

	// 接触処理
	void OnTriggerEnter(Collider other)
	{
		if (objectID == CtrlGame.ITEM_CARROT)
		{
			if (other.CompareTag("Magnet"))
			{
				// Entering a magnet stops the carrot and turns off Carrot–Block collisions for
				// every object on those layers until it leaves.
				rb.velocity = Vector3.zero;
				Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Carrot"), LayerMask.NameToLayer("Block"));
			}
		}
	}

	// 接触中処理
	void OnTriggerStay(Collider other)
	{
		if (objectID == CtrlGame.ITEM_CARROT)
		{
			if (other.CompareTag("Magnet"))
			{
				// Pulls the carrot toward the magnet by one eighth of the offset; a magnet 4 units
				// to the right adds (0.5, 0, 0).
				force = new Vector3(-(gameObject.transform.position.x - other.gameObject.transform.position.x) / 8, -(gameObject.transform.position.y - other.gameObject.transform.position.y) / 8, 0);
				rb.AddForce(force);
			}
		}
	}

	// 接触終了時処理
	void OnTriggerExit(Collider other)
	{
		if (objectID == CtrlGame.ITEM_CARROT)
		{
			if (other.CompareTag("Magnet"))
			{
				rb.velocity = Vector3.zero;
				// Leaving restores Carrot–Block collisions and relaunches the carrot in a random
				// non-zero direction with strength 4, 5 or 6.
				Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Carrot"), LayerMask.NameToLayer("Block"), false);
				do
				{
					fx = Random.Range(-1.0f, 1.0f);
					fy = Random.Range(-1.0f, 1.0f);
				} while (fx == 0.0f && fy == 0.0f);
				fp = Random.Range(4, 7);
				force = new Vector3(fx * fp, fy * fp, 0);
				rb.AddForce(force);
			}
		}
	}
}
