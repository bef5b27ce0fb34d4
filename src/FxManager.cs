/*
 * Shows and hides match particle effects. InitFx must run first: it subscribes HighAction to
 * GameManager's OnHighestAction and asks QualityManager whether effects are shown. If they are, it
 * instantiates dunk and shot effects per side, a fire effect, five hit effects and ten spawn
 * effects. When they are not, isBan makes every show, hide and Update path return before touching
 * those fields, which stay unset. Effects are switched off again by Invoke, coroutines or the fire
 * timer in Update.
 */
using UnityEngine;
using System.Collections;

public class FxManager : MonoBehaviour
{

	GameObject fireFx;
	GameObject[] dunkFx;
	GameObject[] shotFx;

	GameObject[] bumpFx;
	int bumpMax = 5;
	int bumpNum = 0;

	public GameObject[] fxObj;

	float fireTime = -1.0f;
	bool isBan = false;

	/// <summary>
	/// Tracks whether fireFx is parented to the first actor; RemoveFire clears it so the next
	/// ShowFire parents it again.
	/// </summary>
	bool initFire = false;

	void InitFire()
	{
		if (initFire)
			return;

		initFire = true;
		// Attaches the fire to actorList[0] at the local origin, so it follows that actor.
		fireFx.transform.parent = GameManager.Instance.actorList[0].transform;
		fireFx.transform.localPosition = Vector3.zero;
		fireFx.transform.localScale = Vector3.one;
	}

	void HighAction(Actor actor)
	{
		if (isBan)
			return;

		// Slot 0 of the dunk and shot arrays sits at the player side and slot 1 at the enemy side,
		// matching how InitFx places them.
		if (actor.teamType == E_TeamType.Player)
		{
			dunkFx[0].SetActive(true);
		}
		else
		{
			dunkFx[1].SetActive(true);
		}

		// The delayed hide switches off both sides, not only the one just shown.
		Invoke("HideDunkFx", 1.0f);
	}

	void HideDunkFx()
	{
		if (isBan)
			return;

		for (int i = 0; i < 2; i++)
		{
			dunkFx[i].SetActive(false);
		}
	}

	public void ShotAction(Actor actor)
	{
		if (isBan)
			return;

		if (actor.teamType == E_TeamType.Player)
		{
			shotFx[0].SetActive(true);
		}
		else
		{
			shotFx[1].SetActive(true);
		}

		Invoke("HideShotFx", 1.0f);
	}

	void HideShotFx()
	{
		if (isBan)
			return;

		for (int i = 0; i < 2; i++)
		{
			shotFx[i].SetActive(false);
		}
	}

	public void RemoveFire()
	{
		if (fireFx != null)
		{
			fireFx.transform.parent = null;
			initFire = false;
		}
	}

	public void InitFx()
	{
		GameManager.Instance.OnHighestAction += HighAction;

		if(QualityManager.isShowFx())
		{
			isBan = false;
		}
		else
		{
			isBan = true;
		}

		if (isBan)
			return;

		dunkFx = new GameObject[2];
		shotFx = new GameObject[2];


		for (int i = 0; i < 2; i++)
		{
			dunkFx[i] = Instantiate(Resources.Load("Fx/effect_dunk01")) as GameObject;
			shotFx[i] = Instantiate(Resources.Load("Fx/effect_LanKuang")) as GameObject;

			dunkFx[i].transform.parent = transform;
			shotFx[i].transform.parent = transform;

			Vector3 pos;

			if (i == 0)
			{
				pos = HelpUtil.defPlayerPos;
			}
			else
			{
				pos = HelpUtil.defEnemyPos;
			}

			// Both sides share the default floor position with y lifted to 50 for dunk and shot
			// effects.
			pos.y = 50.0f;

			dunkFx[i].transform.localPosition = pos;
			dunkFx[i].transform.localScale = Vector3.one;
			dunkFx[i].SetActive(false);

			shotFx[i].transform.localPosition = pos;
			shotFx[i].transform.localScale = Vector3.one;
			shotFx[i].SetActive(false);
		}

		UnityEngine.Object fireObj = Resources.Load("Fx/effect_sprintFire01") as GameObject;
		fireFx = Instantiate(fireObj) as GameObject;
		fireFx.SetActive(false);


		UnityEngine.Object bumpObj = Resources.Load("Fx/effect_hit01") as GameObject;
		// A pool of bumpMax hit effects that ShowBump reuses round-robin.
		bumpFx = new GameObject[bumpMax];
		for (int i = 0; i < bumpMax; i++)
		{
			bumpFx[i] = Instantiate(bumpObj) as GameObject;
			bumpFx[i].transform.parent = transform;
			bumpFx[i].transform.localPosition = Vector3.zero;
			bumpFx[i].transform.localScale = Vector3.one;
			bumpFx[i].SetActive(false);
		}

		fxObj = new GameObject[10];

		for (int i = 0; i < 10; i++)
		{
			fxObj[i] = Instantiate(Resources.Load("Fx/effect_born01")) as GameObject;
			// Spawn effect i hangs under PointManager.Instance.point[i], so that array needs at
			// least ten points.
			fxObj[i].transform.parent = PointManager.Instance.point[i];
			fxObj[i].transform.localPosition = new Vector3(0.0f, 0.5f, 0.0f);
			fxObj[i].transform.localScale = Vector3.one;
			fxObj[i].SetActive(false);
		}
	}

	public void ShowBump(Vector3 pos)
	{
		if (isBan)
			return;

		// Cycles through the pool: the sixth call reuses slot 0. Each use starts its own
		// one-second hide.
		bumpFx[bumpNum].transform.localPosition = pos;
		bumpFx[bumpNum].SetActive(true);
		StartCoroutine(HideBump(bumpNum));
		bumpNum++;
		if (bumpNum == bumpMax)
			bumpNum = 0;
	}

	IEnumerator HideBump(int num)
	{
		yield return new WaitForSeconds(1.0f);
		bumpFx[num].SetActive(false);
	}

	public void ShowFire()
	{
		if (isBan)
			return;

		InitFire();
		fireFx.SetActive(true);
		// Lasts three seconds; Update counts it down and hides the effect, and -1 means no
		// countdown is running.
		fireTime = 3.0f;
	}

	public void HideFire()
	{
		if (isBan)
			return;

		fireFx.SetActive(false);
		fireTime = -1.0f;
	}

	void Update()
	{
		if (isBan)
			return;

		if (fireTime >= 0.0f)
		{
			fireTime -= Time.deltaTime;
			if (fireTime < 0.0f)
			{
				fireFx.SetActive(false);
			}
		}
	}

	public void ShowBornFx(int num)
	{
		if (isBan)
			return;

		// Maps the caller's number to a spawn point index through PointManager before choosing the
		// effect, in both ShowBornFx and HideBornInFx.
		num = PointManager.Instance.GetCurrentId(num);

		fxObj[num].SetActive(true);
		StartCoroutine(HideBornFx(num));
	}

	public void HideBornInFx(int num)
	{
		if (isBan)
			return;

		num = PointManager.Instance.GetCurrentId(num);

		fxObj[num].SetActive(false);
	}

	IEnumerator HideBornFx(int num)
	{
		// Spawn effects stay on for 2.5 seconds unless HideBornInFx switches them off first.
		yield return new WaitForSeconds(2.5f);
		fxObj[num].SetActive(false);
	}


	public void Reset()
	{
		HideFire();
	}
}
