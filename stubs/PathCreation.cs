// Replacement for Path Creator (PathCreation): a path of straight segments through its points, in
// order, that a follower reads by distance.
using System;
using UnityEngine;

namespace PathCreation
{
    public enum EndOfPathInstruction
    {
        Loop
    }

    public class PathCreator : MonoBehaviour
    {
        public VertexPath path;
    }

    public class VertexPath
    {
        readonly Vector3[] points;
        readonly float[] distances;//每个点距起点的路程
        public float length => distances[^1];

        public VertexPath(params Vector3[] points)
        {
            this.points = points;
            distances = new float[points.Length];
            for (int i = 1; i < points.Length; i++)
            {
                Vector3 d = points[i] - points[i - 1];
                distances[i] = distances[i - 1] + MathF.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
            }
        }

        public Vector3 GetPointAtDistance(float distance, EndOfPathInstruction endOfPathInstruction)
        {
            int i = Segment(ref distance);
            return points[i] + (points[i + 1] - points[i]) * ((distance - distances[i]) / (distances[i + 1] - distances[i]));
        }

        public Quaternion GetRotationAtDistance(float distance, EndOfPathInstruction endOfPathInstruction)
        {
            int i = Segment(ref distance);
            return Quaternion.LookRotation(points[i + 1] - points[i]);
        }

        // Loop: a distance past either end wraps round to the path's start.
        int Segment(ref float distance)
        {
            distance %= length;
            if (distance < 0)
            {
                distance += length;
            }
            int i = 0;
            while (i < points.Length - 2 && distances[i + 1] <= distance)
            {
                i++;
            }
            return i;
        }
    }
}
