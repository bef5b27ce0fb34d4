/*
 * Keeps a particle system moving while the game is slowed or paused by stepping it manually with
 * real elapsed time whenever the time scale is below 0.5.
 */
using UnityEngine;

public class RealTimeParticle : MonoBehaviour
{
    private ParticleSystem _particle;
    private float _deltaTime;
    private float _timeAtLastFrame;

    void Awake()
    {
        _particle = GetComponent<ParticleSystem>();
    }

    void OnEnable()
    {
        // Resetting here keeps the first frame after re-enabling from counting the time spent
        // disabled.
        _timeAtLastFrame = Time.realtimeSinceStartup;
    }

	 void Update()
    {
        if (_particle == null)
        {
            return;
        }
        //计算真正正确的每帧间隔时间
        _deltaTime = Time.realtimeSinceStartup - _timeAtLastFrame;
        _timeAtLastFrame = Time.realtimeSinceStartup;

        if (Mathf.Abs(Time.timeScale) < 0.5f)
        {
            //根据例子手动控制换播放状态
            _particle.Simulate(_deltaTime, false, false);
            _particle.Play();
        }
    }
}
