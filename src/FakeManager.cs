/*
 * Renders character and ball models into offscreen textures for display elsewhere. InitTexture
 * runs on the first call to Create, CreateReward, CreateCardObj or ShowScene. It makes three
 * 512x512 render textures and points the two renderBoxMenu cameras and rewardCamera at them.
 * Create places a pair of characters under tsRoot[0] and tsRoot[1]. CreateReward and CreateCardObj
 * place one object under tsRoot[2], which RewardPlay animates and DestoryReward removes. ShowScene
 * and HideScene toggle the first four sceneObj entries, and OnDestroy releases the textures.
 */
using UnityEngine;
using _Scripts.CsvData;
using _Scripts.CsvDataUtil;

public class FakeManager : MonoBehaviour
{

	/// <summary>
	/// Assigned in Awake, so it holds whichever instance woke last.
	/// </summary>
	public static FakeManager Instance;

	/// <summary>
	/// Needs at least three entries: slots 0 and 1 hold the pair built by Create, and slot 2 holds
	/// the reward or card object.
	/// </summary>
	public Transform[] tsRoot;
	[System.NonSerialized]
	public RenderTexture[] ModelArry;
	[System.NonSerialized]
	public RenderTexture ModelTex;
	public Camera rewardCamera;
	public Camera[] renderBoxMenu;
	/// <summary>
	/// Set by InitTexture so the textures are built once, however many entry points run.
	/// </summary>
	bool IsInit = false;

	[System.NonSerialized]
	public GameObject roleObj0;
	[System.NonSerialized]
	public GameObject roleObj1;

	GameObject rewardObj;
	/// <summary>
	/// Written only by CreateReward with type 0; RewardPlay reads it to choose the cheer
	/// animations.
	/// </summary>
	int nowRoleId;

	public GameObject[] sceneObj;


	/// <summary>
	/// Indexed through GetRolePos with role id minus one, so valid role ids run from 1 to 12; the
	/// first four entries are swapped in part by GetRolePos.
	/// </summary>
	Vector3[] rolePos = new Vector3[]{
		new Vector3(0.0f, -11.0f, 16.0f),
		new Vector3(0.0f, -9.0f, 17.0f),
		new Vector3(0.0f, -12.0f, 19.0f),
		new Vector3(0.0f, -9.0f, 18.0f),
		
		new Vector3(0.0f, -10.0f, 14.0f),
		new Vector3(0.0f, -12.0f, 17.0f),
		new Vector3(0.0f, -13.0f, 14.0f),
		new Vector3(0.0f, -12.0f, 17.0f),
		new Vector3(0.0f, -14.0f, 17.0f),
		new Vector3(0.0f, -14.0f, 20.0f),
		new Vector3(0.0f, -12.0f, 14.0f),
		new Vector3(0.0f, -12.0f, 15.0f),
	};

	void Awake()
	{
		FakeManager.Instance = this;
	}


	protected void OnDestroy()
	{
		// The arrays exist only after InitTexture ran, so the null check covers a manager that
		// never rendered anything.
		if (ModelArry != null)
		{
			for (int i = 0; i < 2; i++)
			{
				if (ModelArry[i] != null && ModelArry[i].IsCreated())
				{
					ModelArry[i].Release();
				}
			}
		}
		if (ModelTex != null && ModelTex.IsCreated())
		{
			ModelTex.Release();
		}
	}

	void InitTexture()
	{
		IsInit = true;
		ModelArry = new RenderTexture[2];
		ModelArry[0] = new RenderTexture(512, 512, 24, RenderTextureFormat.ARGB32);
		ModelArry[1] = new RenderTexture(512, 512, 24, RenderTextureFormat.ARGB32);
		ModelTex = new RenderTexture(512, 512, 24, RenderTextureFormat.ARGB32);
		// Mipmaps are off and each camera's aspect is reset to fit its new square target.
		for (int i = 0; i < 2; i++)
		{
			ModelArry[i].isPowerOfTwo = false;
			ModelArry[i].useMipMap = false;
			renderBoxMenu[i].targetTexture = ModelArry[i];
			renderBoxMenu[i].ResetAspect();
		}
		ModelTex.isPowerOfTwo = false;
		ModelTex.useMipMap = false;
		rewardCamera.targetTexture = ModelTex;
		rewardCamera.ResetAspect();
	}

	/// <summary>
	/// Swaps slots 0 and 2 and passes the rest through: index 0 (role id 1) gets rolePos[2] = (0,
	/// -12, 19), index 2 gets rolePos[0], and index 5 gets rolePos[5].
	/// </summary>
	Vector3 GetRolePos(int index)
	{
		if (index == 0)
		{
			return rolePos[2];
		}
		else
		{
			if (index == 2)
				return rolePos[0];
		}
		return rolePos[index];
	}

	public void Create(int id0, int id1)
	{
		if (!IsInit)
		{
			InitTexture();
		}

		// The pair is always created together, so checking roleObj0 alone decides whether both old
		// models must go.
		if (roleObj0 != null)
		{
			Destroy(roleObj0);
			Destroy(roleObj1);
		}

		roleObj0 = Instantiate(Resources.Load("Actor/" + CsvUtils.GetRole(id0).resource)) as GameObject;
		// The root is moved and the model is zeroed under it, so the root's offset alone sets
		// where the model stands in front of the camera.
		tsRoot[0].transform.localPosition = GetRolePos(id0 - 1);
		roleObj0.transform.parent = tsRoot[0];
		roleObj0.transform.localPosition = Vector3.zero;
		roleObj0.transform.localRotation = Quaternion.identity;

		int act0 = CsvUtils.GetRole(id0).standAct;
		// The state name is Stand plus the act as two digits: a standAct of 3 plays Stand + "03".
		roleObj0.GetComponentInChildren<Animator>().Play(MyAnimationName.Stand + act0.ToString("00"));




		roleObj1 = Instantiate(Resources.Load("Actor/" + CsvUtils.GetRole(id1).resource)) as GameObject;
		tsRoot[1].transform.localPosition = GetRolePos(id1 - 1);
		roleObj1.transform.parent = tsRoot[1];
		roleObj1.transform.localPosition = Vector3.zero;
		roleObj1.transform.localRotation = Quaternion.identity;

		int act1 = CsvUtils.GetRole(id1).standAct;
		roleObj1.GetComponentInChildren<Animator>().Play(MyAnimationName.Stand + act1.ToString("00"));
	}

	public void CreateReward(int id, int type)
	{
		if (!IsInit)
		{
			InitTexture();
		}

		// Type 0 loads a character from Actor/ by role id; any other type loads a ball from Ball/
		// by ball id.
		if (type == 0)
		{
			nowRoleId = id;
			rewardObj = Instantiate(Resources.Load("Actor/" + CsvUtils.GetRole(id).resource)) as GameObject;
			tsRoot[2].transform.localPosition = new Vector3(0.0f, -9.0f, 28.0f);
			rewardObj.transform.parent = tsRoot[2];
			rewardObj.transform.localPosition = Vector3.zero;
			rewardObj.transform.localRotation = Quaternion.identity;

			// The stand act comes from the role HelpUtil.RoleAdId, not from id, while the model
			// comes from id.
			int act0 = CsvUtils.GetRole(HelpUtil.RoleAdId).standAct;
			rewardObj.GetComponentInChildren<Animator>().Play(MyAnimationName.Stand + act0.ToString("00"));
		}
		else
		{
			rewardObj = Instantiate(Resources.Load("Ball/" + CsvUtils.GetBall(id).resource)) as GameObject;
			// Making the body kinematic keeps physics from moving the ball out of the camera's
			// view.
			rewardObj.GetComponent<Rigidbody>().isKinematic = true;
			tsRoot[2].transform.localPosition = new Vector3(0.0f, 0.0f, 24.0f);
			rewardObj.transform.parent = tsRoot[2];
			rewardObj.transform.localPosition = Vector3.zero;
			rewardObj.transform.localRotation = Quaternion.identity;
		}

	}

	public void CreateCardObj(int id)
	{
		if (!IsInit)
		{
			InitTexture();
		}

		// Shares rewardObj and tsRoot[2] with CreateReward but leaves nowRoleId as it was. The
		// card uses the per-role offset from GetRolePos rather than a fixed reward position.
		rewardObj = Instantiate(Resources.Load("Actor/" + CsvUtils.GetRole(id).resource)) as GameObject;
		tsRoot[2].transform.localPosition = GetRolePos(id - 1);
		rewardObj.transform.parent = tsRoot[2];
		rewardObj.transform.localPosition = Vector3.zero;
		rewardObj.transform.localRotation = Quaternion.identity;

		int act0 = CsvUtils.GetRole(id).standAct;
		rewardObj.GetComponentInChildren<Animator>().Play(MyAnimationName.Stand + act0.ToString("00"));
	}

	public void RewardPlay()
	{
		// Random.Range with ints excludes the upper bound, so a role with three cheer acts picks
		// index 0, 1 or 2. With act 5 it then plays Win + "05".
		int ram = UnityEngine.Random.Range(0, CsvUtils.GetRole(nowRoleId).cheerAct.Length);
		int id = CsvUtils.GetRole(nowRoleId).cheerAct[ram];
		rewardObj.GetComponentInChildren<Animator>().Play(MyAnimationName.Win + id.ToString("00"));
	}

	public void DestoryReward()
	{
		if (rewardObj != null)
		{
			Destroy(rewardObj);
		}
	}

	public void ShowScene(int id)
	{
		if (!IsInit)
		{
			InitTexture();
		}

		// The id is 1-based: id 2 shows only sceneObj[1], and an id outside 1 to 4 hides all four.
		for (int i = 0; i < 4; i++)
		{
			if (i == id - 1)
			{
				sceneObj[i].SetActive(true);
			}
			else
			{
				sceneObj[i].SetActive(false);
			}
		}
	}

	public void HideScene()
	{
		for (int i = 0; i < 4; i++)
		{
			sceneObj[i].SetActive(false);
		}
	}

	public void ShowSceneAnim()
	{
	}

	public void HideSceneAnim()
	{
	}
}
