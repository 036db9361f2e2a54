/*
 * Keeps, for each component type T, a static prefab and a stack of idle instances per item number
 * 0-9. SetObjectitem must run for a number before Create, Pool or PoolClear use it. Create reuses
 * a stacked instance or instantiates the prefab, then calls Init. Pool calls Sleep and pushes the
 * instance back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// ---------------------------------------------------------------------------------------------------------
// 親オブジェクトプールを継承したアイテムオブジェクト
// ---------------------------------------------------------------------------------------------------------

// アイテムオブジェクトプールの継承元となるオブジェクト
public abstract class ItemObjectPool<T> : MonoBehaviour
{
	// プールされるオブジェクト
	static GameObject[] ITEM = new GameObject[10];

	// オブジェクトプール本体
	/// <summary>
	/// One stack per item number 0-9, held statically for each T.
	/// </summary>
	static readonly Stack<T>[] mObjPool = new Stack<T>[10];

	// オブジェクトなどの初期化処理を記述する
	public abstract void Init();

	// プールする前の処理（とりあえず非アクティブにしとくとかはここに書く）
	public abstract void Sleep();

	// オブジェクトの設定
	public static void SetObjectitem(GameObject origin, int number)
	{
		// Calling this again replaces the stack and forgets its pooled instances.
		mObjPool[number] = new Stack<T>();
		ITEM[number] = origin;
	}

	// オブジェクトプールからオブジェクトを取得
	public static T Create(int number)
	{
		T obj;
		if (mObjPool[number].Count > 0)
		{
			obj = Pop(number);
		}
		else
		{
			GameObject NewObj = GameObject.Instantiate(ITEM[number]);
			obj = NewObj.GetComponent<T>();
		}

		(obj as ItemObjectPool<T>).Init();
		return obj;
	}

	// スタックから1つ取ってくる
	private static T Pop(int number)
	{
		return mObjPool[number].Pop();
	}

	// 使い終わったら呼び出してスタックに入れる
	public static void Pool(T obj, int number)
	{
		(obj as ItemObjectPool<T>).Sleep();

		// This number decides which stack Create later pops from; pushing the same object twice
		// stores it twice.
		mObjPool[number].Push(obj);
	}

	// スタックを空にする
	public static void PoolClear(int number)
	{
		// Clearing only drops the references; the inactive instances stay in the scene.
		mObjPool[number].Clear();
	}
}
