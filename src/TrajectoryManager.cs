/*
 * Computes ball flight paths as lists of points. CalculateTrajectory fills the list with 30
 * samples of a gravity arc from start to end at a given horizontal speed, then lifts the middle of
 * the arc with a curve. CalculateTotalTime gives the flight time as horizontal distance divided by
 * speed, and CalculateVelocity finds the launch velocity that reaches the end in that time.
 * CalculateGravityTrajectoryVelocity samples the positions, and CalculateTrajectoryPosition
 * interpolates along a sampled list by elapsed time. Physics.gravity.y feeds both the velocity and
 * the sampling, so the two stay consistent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TrajectoryManager
{
    /// <param name="points">最终输出的点集合</param>
    /// <param name="startPoint">起始点</param>
    /// <param name="endPoint">终点</param>
    /// <param name="speed">球速</param>
    public static void CalculateTrajectory(List<Vector3> points, Vector3 startPoint, Vector3 endPoint, float speed)
    {
        //根据起始点和终点,计算轨迹
        CalculateGravityTrajectory(points, startPoint, endPoint, speed);
        // The curve is keyed at t 0, 0.5 and 1 with heights 0, 15 and 0 after scaling, so the
        // midpoint rises up to 15 units while both ends stay put. The x values are zero, so there
        // is no sideways bend.
        Vector2[] offsets = new Vector2[]
        {
        new Vector2(0,0), // 起始位置没有偏移
        new Vector2(0,1), // 中间的球点往上抬
        new Vector2(0,0) // 结束位置没有偏移
        };

        // 应用偏移到球点数据形成的曲线上
        ApplyTrajectoryOffsetCurved(points, offsets, 15.0f); // 偏移值放大15倍
    }

    public static void ApplyTrajectoryOffsetCurved(List<Vector3> points, Vector2[] offsets, float xMultiplier)
    {
        // 计算起点到终点的水平方向
        Vector3 direction = points[points.Count - 1] - points[0];
        direction.y = 0;
        direction.Normalize();

        // 计算垂直于下落方向的向量
        Vector3 perpendicular = Vector3.Cross(direction, Vector3.up);
        perpendicular.Normalize();

        // 构建两个曲线函数，一个用于x方向的偏移，另一个用于y方向的偏移
        AnimationCurve curveX = new AnimationCurve();
        AnimationCurve curveY = new AnimationCurve();
        for (int i = 0; i < offsets.Length; i++)
        {
            {
                {
                    // Keys are spaced evenly over 0 to 1, so offsets needs at least two entries to
                    // avoid dividing by zero.
                    curveX.AddKey((float)i / (offsets.Length - 1), offsets[i].x * xMultiplier);
                    curveY.AddKey((float)i / (offsets.Length - 1), offsets[i].y * xMultiplier);
                }
            }
        }

        // 使用曲线函数来应用偏移
        for (int i = 0; i < points.Count; i++)
        {
            // Every point gets its offset at its evenly spaced position t along the list, so
            // points needs two or more entries.
            float t = (float)i / (points.Count - 1);
            points[i] += perpendicular * curveX.Evaluate(t); // 宽度和y方向的偏移都受到曲线值的控制
            points[i] += Vector3.up * curveY.Evaluate(t); // 宽度和y方向的偏移都受到曲线值的控制
        }
    }



    public static void CalculateGravityTrajectory(List<Vector3> points, Vector3 startPoint, Vector3 endPoint, float speed)
    {
        // 1.计算总时间
        float totalTime = CalculateTotalTime(startPoint, endPoint, speed);
        // 2.计算初速度
        Vector3 velocity = CalculateVelocity(startPoint, endPoint, speed);
        // 3.根据初速度,计算轨迹,这里最大30个点
        CalculateGravityTrajectoryVelocity(points, startPoint, velocity, totalTime, 30);
    }

    /// <param name="points">最终输出的点集合</param>
    /// <param name="startPoint">初始点</param>
    /// <param name="velocity">初速度,不要y分量</param>
    /// <param name="totalTime">整个轨迹，需要持续的时间</param>
    /// <param name="pointsCount">输出的节点数,越大越精准</param>
    public static void CalculateGravityTrajectoryVelocity(
    List<Vector3> points,
    Vector3 startPoint, 
    Vector3 velocity, 
    float totalTime, 
    int pointsCount)
    {
        points.Clear();
        // durationEach is a fraction of totalTime rather than seconds. Example with 30 points:
        // index 29 gives a time equal to totalTime, so the last sample lands on the end point.
        float durationEach = 1.0f / (pointsCount - 1); // 每个球点之间的时间间隔

        for (int i = 0; i < pointsCount; i++)
        {
            float time = totalTime * i * durationEach;
            float xpos = startPoint.x + velocity.x * time;
            float zpos = startPoint.z + velocity.z * time;
            // This uses the same gravity term that CalculateVelocity solved for, so at totalTime y
            // returns to the end height.
            float ypos = startPoint.y + velocity.y * time + 0.5f * Physics.gravity.y * time * time;
            points.Add(new Vector3(xpos, ypos, zpos));
        }
    }

    public static Vector3 CalculateTrajectoryPosition(List<Vector3> trajectory, float duration, float time)
    {
        if (time >= duration)
        {
            time = duration;
            return trajectory[trajectory.Count - 1];
        }
        // Example: 30 points, duration 2 and time 0.5 give an index of 7.25, which blends points 7
        // and 8 at 0.25. Times at or past duration return the last point; a negative time is not
        // guarded.
        float index = (time / duration) * (trajectory.Count - 1);

        int floorIndex = Mathf.FloorToInt(index);

        float fraction = index - floorIndex;
        Vector3 result = Vector3.Lerp(trajectory[floorIndex], trajectory[floorIndex + 1], fraction);

        return result;
    }

    public static Vector3 CalculateVelocity(Vector3 startPoint, Vector3 endPoint, float speed)
    {
        // 1.计算水平和垂直方向上的距离差
        float disY = endPoint.y - startPoint.y;
        float disX = endPoint.x - startPoint.x;
        float disZ = endPoint.z - startPoint.z;
        float time = CalculateTotalTime(startPoint, endPoint, speed);
        // This solves disY = vy*t + 0.5*g*t*t for vy. Example: disY 0, t 1 and g -9.81 give vy
        // 4.905.
        float initialVelocityY = (disY - 0.5f * Physics.gravity.y * time * time) / time;
        float initialVelocityX = (disX) / time;
        float initialVelocityZ = disZ / time;

        return new Vector3(initialVelocityX, initialVelocityY, initialVelocityZ);
    }

    public static float CalculateTotalTime(Vector3 startPoint, Vector3 endPoint, float speed)
    {
        float dx = endPoint.x - startPoint.x;
        float dz = endPoint.z - startPoint.z;
        float distance = Mathf.Sqrt((dx * dx) + (dz * dz));
        // Only horizontal distance counts. Callers need start and end apart horizontally and a
        // speed above zero, because CalculateVelocity divides by this time.
        float totalTime = distance / speed;
        return totalTime;
    }
}
