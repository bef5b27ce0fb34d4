/*
 * Maps each character action to the name of its animation clip. The names are static strings so
 * any script can read them, and dribbling states have separate left-hand and right-hand clips.
 */
using UnityEngine;
//动画名字
public class MyAnimationName  {
    public static string Idle = "idle01";
    public static string IdleWithBallL = "idleLeftDribble01";
    public static string IdleWithBallR = "idleRightDribble01";
    public static string Run = "run01";
    public static string RunWithBallL = "runLeftDribble01";
    public static string RunWithBallR = "runRightDribble01";
    public static string Sprint = "sprint01";
    public static string Dunk = "dunk";
    public static string Hit = "beHit01";
    public static string Win = "show";
    public static string Lose = "lose01";
    public static string Stand = "stand";
    public static string Free = "free";
    /// <summary>
    /// The four shot clips are split by direction: up, left, right and down.
    /// </summary>
    public static string ShotUp = "tiaotou";
    public static string ShotLeft = "houyangzuo";
    public static string ShotRight = "houyangyou";
    public static string ShotDown = "houyang";
}
