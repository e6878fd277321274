/*
 * Spawns a resource icon as a child Image, adds its amount to the player's "doobers" inventory,
 * then either scatters the icon around its spawn point or starts collection at once. Collection
 * can come from a click, from Update once DooberAutoCollectTime has passed, or from
 * ProximityCollect. It flies the icon to the matching HUD readout. On arrival the amount moves
 * from "doobers" to "currency" and the profile is saved. After a shrink, the object and its follow
 * target are destroyed. A static list shared by all instances holds icons still waiting, so one
 * click collects every one of them, and _isCollectible stops a second collection.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

namespace Ixlaria
{
    [RequireComponent(typeof(PSUIFollowTarget))]
    [RequireComponent(typeof(BoxCollider))]
    public class PSBonusResource : MonoBehaviour
    {

        /// <summary>
        /// Used three ways: as the config id that gives the icon, as the item name credited in both
        /// inventories, and as the name matched against HUD displays.
        /// </summary>
        public string ResourceType = "coin";
        public int Amount = 10;

        /// <summary>
        /// Length in seconds of the flight path in Collect; the shrink that follows adds a fixed
        /// 0.3 s.
        /// </summary>
        public float CollectionTime = 0.5f;
        /// <summary>
        /// Compared strictly greater than the time accumulated in Update; the count starts at the
        /// first Update, not at collection.
        /// </summary>
        public float DooberAutoCollectTime = 0.7f;

        public Color TextColor = new Color(1, 1, 1);

        public bool DisperseOnMap = true;

        /// <summary>
        /// Static, so it is shared by every instance; it holds only instances that passed Start and
        /// have not yet begun collecting.
        /// </summary>
        private static List<PSBonusResource> _activeDoobers = new List<PSBonusResource>();

        [SerializeField]
        private Image _sprite;
        private bool _isCollectible = true;
        private float _autoCollectTimeElapsed = 0.0f;
        /// <summary>
        /// Set in Start; when the player has no "doobers" inventory it stays null, and both the add
        /// in Start and the remove on arrival are skipped.
        /// </summary>
        private PSInventory _dooberInventory;

        // Use this for initialization
        void Start()
        {
            string icon = string.Empty;

            ProtoInventoryItem itemDetails = PSConfig.GetDataByTypeAndId<ProtoInventoryItem>(ResourceType);
            if (itemDetails != null)
            {
                icon = itemDetails.icon;
            }
            else
            {
                Debug.LogWarning("PSDoober couldn't find inventory item for Resource Type " + ResourceType);
                // Returning here keeps an unknown resource type out of the shared list and out of
                // both inventories.
                Remove();
                return;
            }

            // The icon sits on its own new child object, so the tweens move and scale the child
            // and the root's transform is left alone.
            GameObject obj= new GameObject();
            _sprite = obj.AddComponent<Image>();
            _sprite.sprite = Resources.Load<Sprite>(icon);

            // A missing sprite is only logged; the icon is still created and collected as normal.
            if (!_sprite.sprite)
            {
                Debug.Log("failed to load sprite");
            }
            _sprite.transform.SetParent(transform);

            // Added only after the config lookup succeeds, so the list never holds an instance
            // that removed itself in Start.
            _activeDoobers.Add(this);

            _dooberInventory = PSGlobals.GetManager<PSPlayer>().GetInventory("doobers");
            if (_dooberInventory != null)
            {
                _dooberInventory.Add(ResourceType, Amount);
            }

            if (DisperseOnMap)
            {
                Disperse();
            }
            else
            {
                Collect();
            }
        }

        /// <summary>
        /// Tweens the doobers slightly in an arc around their spawn location on the map 
        /// </summary>
        public void Disperse()
        {
            // The offset is drawn from these values: dist is in [100, 200) and theta in [-0.63π,
            // 0.27π). Then xDist = sin(theta)·1.5·dist and yDist = -cos(theta)·1.0·dist. For
            // example, dist 150 and theta 0 give (0, -150).
            float minDist = 100.0f;
            float maxDist = 200.0f;
            Vector2 dispersalAmount = new Vector2(1.5f, 1.0f);
            float time = 0.7f;

            float firstVsSecondBounceTimePercentage = 0.7f;

            // With a 0.7 split this gives 0.35, and the pump fraction below gives 0.3·0.25 =
            // 0.075.
            float secondBounceVerticalAmountOfFirstBouncePercentage = firstVsSecondBounceTimePercentage * 0.5f;

            float secondBouncePumpTimePercentage = (1f - firstVsSecondBounceTimePercentage) * 0.25f;

            float firstBounceRaisedSpeed = 1f;

            float secondBounceFlattenedSpeed = 1.0f;

            float twoPi = Mathf.PI * 2f;
            float angleSpread = twoPi * 0.45f;


            float dist = Random.value * (maxDist - minDist) + minDist;
            float theta = Random.value * angleSpread - angleSpread * 0.7f;
            float xDist = Mathf.Sin(theta) * dispersalAmount.x * dist;
            float yDist = -Mathf.Cos(theta) * dispersalAmount.y * dist;

            Vector3 originalPosition = _sprite.gameObject.transform.localPosition;
            Vector3 targetPosition = new Vector3(xDist, yDist, originalPosition.z);

            // For an icon at local origin with target (0, -150): the first bounce is 0.7 of the
            // way, (0, -105), and the second bounce y is (0 + -105)·0.5 + -150 = -202.5.
            Vector3 firstBounceTargetPosition = Vector3.Lerp(originalPosition, targetPosition, firstVsSecondBounceTimePercentage);
            Vector3 secondBounceTargetPosition = (originalPosition + firstBounceTargetPosition) * 0.5f
                + new Vector3(0, yDist, 0);

            float randomScaleMin = 0.5f;
            float randomScaleMax = 1f;
            float xyScale = Random.value * (randomScaleMax - randomScaleMin) + randomScaleMin;

            Vector3 middleScale = new Vector3(xyScale, xyScale, xyScale);

            // With both speed factors at 1.0, the pumped and flattened scales both equal
            // middleScale, so the scale tweens below settle the icon at that one random size.
            Vector3 secondBouncePumpedScale = new Vector3(middleScale.x *
                secondBounceFlattenedSpeed, middleScale.y / secondBounceFlattenedSpeed, middleScale.z);
            Vector3 secondBounceFlattenedScale = new Vector3(middleScale.x / firstBounceRaisedSpeed, 
                middleScale.y * firstBounceRaisedSpeed, middleScale.z);

            var flyOffSequence = DOTween.Sequence();

            // Moves the icon to the negated second-bounce y, +202.5 in the example, over
            // 0.7·0.7·0.5 = 0.245 s. No later tween in this sequence changes Y.
            flyOffSequence.Append(_sprite.gameObject.transform.DOLocalMoveY(-secondBounceTargetPosition.y,
                time * firstVsSecondBounceTimePercentage * 0.5f ).SetEase(Ease.OutQuad));
            // X moves to the first-bounce x over 0.49 s, running in parallel from time 0.
            flyOffSequence.Insert(0, _sprite.gameObject.transform.DOLocalMoveX(firstBounceTargetPosition.x, time * firstVsSecondBounceTimePercentage));

            // With time 0.7 the scale timeline is: 0–0.245 s to the flattened scale, 0.245–0.49 s
            // to middleScale, 0.49–0.5425 s to the pumped scale, and 0.5425–0.945 s back to
            // middleScale.
            flyOffSequence.Insert(0, _sprite.gameObject.transform.DOScale(secondBounceFlattenedScale,
                time * (firstVsSecondBounceTimePercentage - secondBounceVerticalAmountOfFirstBouncePercentage)).SetEase(Ease.OutQuad));

            flyOffSequence.Insert(time * (firstVsSecondBounceTimePercentage - secondBounceVerticalAmountOfFirstBouncePercentage),
                _sprite.gameObject.transform.DOScale(middleScale, time * secondBounceVerticalAmountOfFirstBouncePercentage)
                .SetEase(Ease.InQuad));


            flyOffSequence.Insert(time * firstVsSecondBounceTimePercentage,
                            _sprite.gameObject.transform.DOScale(secondBouncePumpedScale, time * secondBouncePumpTimePercentage)
                            .SetEase(Ease.InCubic));

            flyOffSequence.Insert(time * (firstVsSecondBounceTimePercentage + secondBouncePumpTimePercentage),
                            _sprite.gameObject.transform.DOScale(middleScale, time *
                                (1 - secondBounceVerticalAmountOfFirstBouncePercentage - secondBouncePumpTimePercentage))
                            .SetEase(Ease.InQuad));

            flyOffSequence.Play();
        }

        /// <summary>
        /// Tween the doobers towards their target destination (the matching HUD display, or the upper left corner of the screen)
        /// </summary>
        public void Collect()
        {
            // Makes repeat calls from a click, from auto-collect or from ProximityCollect do
            // nothing once collection has begun.
            if (!_isCollectible)
            {
                return;
            }

            // Removed from the list at the same moment the flag drops, which keeps the list
            // holding only collectible instances.
            _activeDoobers.Remove(this);
            _isCollectible = false;
            // The collider and PSUIFollowTarget are both turned off before the flight tween is
            // built.
            GetComponent<Collider>().enabled = false;
            this.GetComponent<PSUIFollowTarget>().enabled = false;

            Vector3 endPosition = Vector3.zero;
            // If a display exists but has no DooberAnchor, endPosition stays zero and falls
            // through to the corner fallback below.
            PSHudResourceDisplay display = PSUIManager.Instance.CurrentHud.GetHudDisplayForResourceName(ResourceType);

            if (display != null)
            {
                if (display.DooberAnchor != null)
                {
                    endPosition = display.DooberAnchor.transform.position;
                }
            }
            else
            {
                GameObject obj = GameObject.Find(PSConfig.GetSetting("DooberToEntityPath"));
                if (obj != null)
                {
                    Camera cam = GameObject.Find("Main Camera").GetComponent<Camera>();
                    Vector3 viewportPosition = cam.WorldToViewportPoint(obj.transform.position);
                    Vector3 worldPosition = PSUIManager.Instance.HudCamera.ViewportToWorldPoint(viewportPosition);

                    endPosition = worldPosition;
                }
            }

            // Used when no anchor was found, when the configured object is missing, or when the
            // computed point is exactly the origin: the top-left of the HUD camera's viewport at
            // its near clip plane.
            if (endPosition == Vector3.zero)
            {
                endPosition = PSUIManager.Instance.HudCamera.ViewportToWorldPoint(new Vector3(0, 1, PSUIManager.Instance.HudCamera.nearClipPlane));
            }

            Vector3 endScale = new Vector3(0.2f, 0.2f, 0.2f);

            var sequence = DOTween.Sequence();

            sequence.OnComplete(() => { OnCollectAnimationComplete(); });


            // Path example: start (0,0) and end (10,20) give corners (10,0) and (0,20); lerping
            // 0.3 between them gives the waypoint (7,6), and the path then goes straight on to
            // (10,20).
            Vector3 originalPosition = _sprite.gameObject.transform.position;
            Vector3 firstBounceXPosition = new Vector3(endPosition.x, originalPosition.y, originalPosition.z);
            Vector3 firstBounceYPosition = new Vector3(originalPosition.x, endPosition.y, originalPosition.z);
            float middleLerpSpeed = 0.3f;
            Vector3 middlePoint1 = Vector3.Lerp(firstBounceXPosition, firstBounceYPosition, middleLerpSpeed);

            // End z is set to the icon's own z so the path stays in its plane.
            endPosition.z = originalPosition.z;
            Vector3[] path = new Vector3[2];
            path[0] = middlePoint1;
            path[1] = endPosition;
            // The path tween's own OnComplete credits the resource as soon as the icon arrives,
            // before the shrink step.
            sequence.Append(_sprite.gameObject.transform.DOPath(path, CollectionTime, PathType.Linear, PathMode.Full3D, 10, null)
                                .SetEase(Ease.Linear).OnComplete(()=> { OnReachHudReadout(); }));
            // A 0.3 s shrink to 0.2 scale; the sequence's OnComplete then calls Remove.
            sequence.Append(_sprite.gameObject.transform.DOScale(endScale, 0.3f));

            sequence.Play();
        }

        public void ProximityCollect()
        {
            // i never advances: each Collect removes its own entry, so index 0 always holds the
            // next waiting icon and the loop ends when the list is empty.
            for (int i = 0; i < _activeDoobers.Count; )
            {
                _activeDoobers[i].Collect();
            }
            // Covers a caller that is not in the list; if it was already collected in the loop,
            // the guard makes this a no-op.
            Collect();
        }

        private void OnReachHudReadout()
        {
            PSGlobals.GetManager<PSPlayer>().GetInventory("currency").Add(ResourceType, Amount);

            // The profile is saved right after each credit, once per icon.
            PSApplication.SaveProfileToPrefs();

            // Undoes the add made in Start, so the "doobers" inventory drops back once the icon
            // arrives.
            if (_dooberInventory != null)
            {
                _dooberInventory.Remove(ResourceType, Amount);
            }
        }

        private void OnCollectAnimationComplete()
        {
            Remove();
        }

        void Remove()
        {
            // Destroys the follow target's object along with this one; Unity carries out both
            // Destroy calls at the end of the frame.
            Destroy(GetComponent<PSUIFollowTarget>().Target.gameObject);

            Destroy(this.gameObject);
        }

        /// <summary>
        /// Plays the sound once, then collects every waiting icon, not just this one.
        /// </summary>
        private void OnClick()
        {
            PSSoundManager manager = PSGlobals.GetManager<PSSoundManager>();

            manager.PlaySoundEvent("sndDooberXP", true);
            ProximityCollect();
        }

        void Update()
        {
            // Keeps the BoxCollider centred on the tweened icon, so the hit area moves with it.
            if (GetComponent<Collider>() != null)
            {
                BoxCollider bC = (GetComponent<Collider>() as BoxCollider);
                bC.center = _sprite.transform.localPosition;
            }

            // Runs every frame, but auto-collect fires only while still collectible; Collect
            // clears that flag.
            _autoCollectTimeElapsed += Time.deltaTime;
            if (_isCollectible && _autoCollectTimeElapsed > DooberAutoCollectTime)
            {
                Collect();
            }
        }
    }
}
