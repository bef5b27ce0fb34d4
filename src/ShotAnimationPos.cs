/*
 * Turns per-shot animation curves into world positions. Init sets the start point and axes, and
 * GetShotPos offsets that start along them.
 */
using UnityEngine;
//投篮动作数据
public class ShotAnimationPos : MonoBehaviour {
    public static ShotAnimationPos Instance;
    public AnimationCurve[] ArryX;
    public AnimationCurve[] ArryZ;
	// Use this for initialization
	void Awake () {
        Instance = this;
	}
    Vector3 stPos;
    Vector3 foward;
    Vector3 right;
    //输入位置信息
    public void Init(Vector3 _stPos,Vector3 _foward,Vector3 _right)
    {
        stPos = _stPos;
        foward = _foward;
        right = _right;
    }
    Vector3 pos;
    float scale = 3;
    public Vector3 GetShotPos(int num, float currentTime)
    {
        // Curve values are scaled by 3, so Z 1 and X 0.5 give 3 units forward and 1.5 right.
        pos = stPos + ArryZ[num].Evaluate(currentTime) * foward * scale + ArryX[num].Evaluate(currentTime) * right * scale;
        return pos;
    }
}
