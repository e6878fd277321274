// Stand-in for DOTween's shortcut extensions (DG.Tweening): the Transform and TextMeshPro tweens the game calls.
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// This stub has only the Linear path type, while DOTween also offers curved paths such as
    /// CatmullRom.
    /// </summary>
    public enum PathType
    {
        Linear
    }

    /// <summary>
    /// Full3D is the only mode here, while DOTween also has 2D modes such as TopDown2D.
    /// </summary>
    public enum PathMode
    {
        Full3D
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(() => target.position, v => target.position = v, endValue, duration).Of(target);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return DOTween.To(() => target.position.y, y =>
            {
                Vector3 p = target.position;
                p.y = y;
                target.position = p;
            }, endValue, duration).Of(target);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(() => target.localPosition, v => target.localPosition = v, endValue, duration).Of(target);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.To(() => target.localPosition.x, x =>
            {
                Vector3 p = target.localPosition;
                p.x = snapping ? Mathf.Round(x) : x;
                target.localPosition = p;
            }, endValue, duration).Of(target);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return DOTween.To(() => target.localPosition.y, y =>
            {
                Vector3 p = target.localPosition;
                p.y = y;
                target.localPosition = p;
            }, endValue, duration).Of(target);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(() => target.localScale, v => target.localScale = v, endValue, duration).Of(target);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return DOTween.To(() => target.localScale.x, x =>
            {
                Vector3 s = target.localScale;
                s.x = x;
                target.localScale = s;
            }, endValue, duration).Of(target);
        }

        // Moves at constant speed along the straight segments from the start position through the waypoints.
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            // Only straight segments are built. This stub ignores pathType, pathMode, resolution
            // and gizmoColor, and draws no path gizmo.
            List<Vector3> points = new List<Vector3>();
            float length = 0f;
            Tweener t = new Tweener(duration, () =>
            {
                points.Add(target.position);
                points.AddRange(path);
                for (int i = 1; i < points.Count; i++)
                {
                    length += Vector3.Distance(points[i - 1], points[i]);
                }
            }, f =>
            {
                float distance = f * length;
                for (int i = 1; i < points.Count; i++)
                {
                    float segment = Vector3.Distance(points[i - 1], points[i]);
                    if (f < 1f && distance < segment)
                    {
                        target.position = Vector3.Lerp(points[i - 1], points[i], distance / segment);
                        return;
                    }
                    distance -= segment;
                }
                target.position = points[points.Count - 1];
            });
            return DOTween.Add(t).Of(target);
        }

        public static Tweener DOFade(this TMP_Text target, float endValue, float duration)
        {
            return DOTween.To(() => target.color.a, a =>
            {
                Color c = target.color;
                c.a = a;
                target.color = c;
            }, endValue, duration).Of(target);
        }
    }
}
