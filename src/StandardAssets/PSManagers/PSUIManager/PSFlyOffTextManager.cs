/*
 * Spawns short-lived floating text labels and keeps them from overlapping. SpawnText creates the
 * prefab under the main camera and builds a grow-and-fade-in, then rise-and-fade-out sequence.
 * CalculatePosition then shifts the label until its bounds clear every live label in _labels, and
 * only after that is the label added. When the sequence completes it destroys the object and drops
 * the label from the set. Bounds are measured at the full-size scale held in _localScale, with
 * live labels extended upward by the rise height.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;

namespace Ixlaria
{
    public class PSFlyOffTextManager : MonoBehaviour
    {
        public GameObject FlyOffTextPrefab;

        /// <summary>
        /// _height is the local rise distance. _fadeInPoint is the share of time spent appearing:
        /// with time 1.5 that is 0.5 s to grow and fade in, then 1.0 s to rise and fade out.
        /// </summary>
        float _height = 64;
        float _fadeInPoint = 0.333f;

        /// <summary>
        /// Overwritten on each spawn with the prefab label's scale, and used to measure every
        /// label, not just the newest.
        /// </summary>
        Vector3 _localScale = Vector3.one;

        HashSet<TextMeshProUGUI> _labels = new HashSet<TextMeshProUGUI>();

        /// <summary>
        /// Labels are anchored from the center of the screen.
        /// </summary>
        void GetWorldBounds(TextMeshProUGUI  label, bool extra, out Vector3 ul, out Vector3 br)
        {
            Vector3 pos = label.gameObject.transform.localPosition;
            Vector3 oldScale = label.gameObject.transform.localScale;
            Vector3 halfSize = new Vector3(label.rectTransform.rect.width * 0.5f, label.rectTransform.rect.height * 0.5f, 0);
            // Sets the scale for a moment so a label still mid-grow is measured at full size; the
            // old scale is restored straight after.
            label.gameObject.transform.localScale = _localScale;
            // extra stretches br upward by the rise height, covering the space a live label will
            // move through.
            br = label.gameObject.transform.TransformPoint(pos + halfSize + new Vector3(0, extra ? _height / _localScale.y : 0, 0));
            ul = label.gameObject.transform.TransformPoint(pos - halfSize);
            label.gameObject.transform.localScale = oldScale;
        }

        bool Collides(TextMeshProUGUI l, out Vector3 newPos)
        {
            Vector3 ul, br; // (upper left and bottom right corners)
            GetWorldBounds(l, false, out ul, out br);

            //Collision detection
            foreach (TextMeshProUGUI label in _labels)
            {
                Vector3 ul2, br2;
                GetWorldBounds(label, true, out ul2, out br2);

                // An overlap on both axes, treating ul as the lower corner and br as the upper
                // one; edges that only touch do not count.
                if (br.x > ul2.x && ul.x < br2.x && br.y > ul2.y && ul.y < br2.y)
                {
                        // The new spot is the hit label's horizontal centre at its ul y, converted
                        // into l's parent space and lowered by half of l's scaled height.
                        Vector3 p = l.gameObject.transform.parent.InverseTransformPoint(new Vector3((br2.x + ul2.x) * 0.5f, ul2.y, br2.z));
                        p.y -= l.rectTransform.rect.height * _localScale.y * 0.5f;
                        newPos = p;

                        return true;
                }
            }
            newPos = Vector3.zero;
            return false;
        }
        void CalculatePosition(TextMeshProUGUI l)
        {
            int collisionCount = 0;
            Vector3 newPos;
            // Each overlap shifts the label's parent by newPos and tests again; after 21 shifts it
            // stops wherever it is.
            while (Collides(l, out newPos))
            {
                l.gameObject.transform.parent.localPosition += newPos;

                collisionCount++;
                if (collisionCount > 20)
                    break;
            }
        }

        public void SpawnText(string text, Vector3 position, float time, Color color)
        {
            GameObject flyOffText = GameObject.Instantiate(FlyOffTextPrefab, Vector3.zero, Quaternion.identity) as GameObject;

            Camera cam = GameObject.Find("Main Camera").GetComponent<Camera>();


            // Setting parent this way keeps world placement, and the position is then set in world
            // space.
            flyOffText.transform.parent = cam.transform;
            flyOffText.transform.position = position;

            flyOffText.transform.localScale = Vector3.one;

            TextMeshProUGUI label = flyOffText.GetComponentInChildren<TextMeshProUGUI>();

            if (label != null)
            {
                _localScale = label.gameObject.transform.localScale;
                // Starts squashed and fully transparent; the sequence grows it back to the
                // captured scale.
                label.gameObject.transform.localScale = new Vector3(0.1f, 0.75f, 1f);
                label.alpha = 0;

                var seq = DOTween.Sequence();

                seq.Append(label.gameObject.transform.DOScale(_localScale, time * _fadeInPoint).SetEase(Ease.OutBack));

                seq.Insert(0, label.DOFade(1, time * _fadeInPoint).SetEase(Ease.InQuad));

                // Appended after the grow, so the rise starts at time·_fadeInPoint and ends at
                // local (0, _height, 0).
                seq.Append(label.gameObject.transform.DOLocalMove(new Vector3(0, _height, 0), time * (1 - _fadeInPoint)).SetEase(Ease.Linear));

                // The fade-out starts exactly when the fade-in ends, so the two alpha tweens never
                // overlap.
                seq.Insert(time * _fadeInPoint, label.DOFade(0, time * (1 - _fadeInPoint)).SetEase(Ease.InQuad));

                seq.OnComplete(()=> {
                    Destroy(flyOffText);
                    _labels.Remove(label);
                });

                label.text = text;
                label.color = color;
                // Positioned before being added to _labels, so the label is never tested against
                // itself.
                CalculatePosition(label);
                _labels.Add(label);

                seq.Play();
            }
        }
    }
}
