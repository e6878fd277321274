/*
 * Spawns a resource icon as a child Image, optionally resizes it to PSUIManager's DooberSize, and
 * adds its amount to the player's "doobers" inventory. The icon stays at its spawn spot until
 * collection, which a click, ProximityCollect or Update starts. Update waits on PSUIManager's
 * DooberAutoCollectTime. Collection flies the icon to the matching HUD readout and spawns a "+N
 * name" label through PSFlyOffTextManager. On arrival the amount moves from "doobers" to
 * "currency" and the profile is saved. A static list shared by all instances lets one click
 * collect every waiting icon.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

namespace Ixlaria
{
    [RequireComponent(typeof(PSUIFollowTarget))]
    [RequireComponent(typeof(BoxCollider))]
    public class PSDoober : MonoBehaviour
    {

        public string ResourceType = "coin";
        public int Amount = 10;

        public float MinDistance = 0.75f;
        public float MaxDistance = 2.0f;

        public Vector2 DispersalAmount = new Vector2(32, 64);

        public float DispersalTime = 0.5f;

        public float CollectionTime = 0.5f;

        public Color TextColor = new Color(1, 1, 1);

        public bool DisperseOnMap = true;

        /// <summary>
        /// Static and shared by every instance; it holds only icons past Start that have not begun
        /// collecting.
        /// </summary>
        private static List<PSDoober> _activeDoobers = new List<PSDoober>();

        [SerializeField]
        private Image _sprite;
        private bool _isCollectible = true;
        private float _autoCollectTimeElapsed = 0.0f;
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
                // An unknown resource type removes the object before it joins the list or touches
                // any inventory.
                Debug.LogWarning("PSDoober couldn't find inventory item for Resource Type " + ResourceType);
                Remove();
                return;
            }

            GameObject obj = new GameObject();
            _sprite = obj.AddComponent<Image>();
            _sprite.sprite = Resources.Load<Sprite>(icon);
            _sprite.transform.SetParent(transform);

            // Fits the longer axis to DooberSize and keeps the aspect ratio. For example, scale
            // (2,1,1) with size 0.5 gives y = 1·0.5/2 = 0.25, so (0.5,0.25,1); on a tie the y
            // branch runs.
            if (PSUIManager.Instance.EnableDooberSize)
            {
                float dooberSize = PSUIManager.Instance.DooberSize;
                Vector3 spriteScale = _sprite.gameObject.transform.localScale;
                if (spriteScale.x > spriteScale.y)
                {                    
                    spriteScale.y *= (dooberSize / spriteScale.x);
                    spriteScale.x = dooberSize;
                }
                else
                {                    
                    spriteScale.x *= (dooberSize / spriteScale.y);
                    spriteScale.y = dooberSize;
                }
                _sprite.gameObject.transform.localScale = spriteScale;
            }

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
        /// Plays an empty sequence, so the icon does not move before collection.
        /// </summary>
        public void Disperse()
        {
            DG.Tweening.Sequence sequence = DOTween.Sequence();
            sequence.Play();
        }

        public void Collect()
        {
            // Makes repeat calls do nothing once collection has begun.
            if (!_isCollectible)
            {
                return;
            }

            // Removed from the list at the same moment the flag drops, keeping the list
            // collectible-only.
            _activeDoobers.Remove(this);
            _isCollectible = false;
            GetComponent<Collider>().enabled = false;
            this.GetComponent<PSUIFollowTarget>().enabled = false;

            Vector3 endPosition = Vector3.zero;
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

            // The top-left of the HUD viewport is used when no anchor or configured object gave a
            // point, or the point is exactly the origin.
            if (endPosition == Vector3.zero)
            {
                endPosition = PSUIManager.Instance.HudCamera.ViewportToWorldPoint(new Vector3(0, 1, PSUIManager.Instance.HudCamera.nearClipPlane));
            }

            var flyOffSequence = DOTween.Sequence();

            // The sequence holds only the path, so the object is removed as soon as the icon
            // arrives, with no shrink.
            flyOffSequence.OnComplete(()=> { OnCollectAnimationComplete(); });

            Vector3 originalPosition = _sprite.gameObject.transform.position;
            Vector3 firstBounceXPosition = new Vector3(endPosition.x, originalPosition.y, originalPosition.z);
            Vector3 firstBounceYPosition = new Vector3(originalPosition.x, endPosition.y, originalPosition.z);
            float middleLerpSpeed = 0.3f;
            Vector3[] path = new Vector3[2];
            // Waypoint example: start (0,0) and end (10,20) give corners (10,0) and (0,20), and a
            // 0.3 lerp gives (7,6).
            path[0] = Vector3.Lerp(firstBounceXPosition, firstBounceYPosition, middleLerpSpeed);
            endPosition.z = originalPosition.z;
            path[1] = endPosition;
            flyOffSequence.Append(_sprite.gameObject.transform.DOPath(path, CollectionTime, PathType.Linear, PathMode.Full3D, 10, null)
                                .SetEase(Ease.Linear).OnComplete(()=> { OnReachHudReadout(); }));
            flyOffSequence.Play();

            PSFlyOffTextManager textManager = PSGlobals.GetManager<PSFlyOffTextManager>();

            ProtoInventoryItem itemDetails = PSConfig.GetDataByTypeAndId<ProtoInventoryItem>(ResourceType);
            if (itemDetails != null)
            {
                // Amount 10 gives "+10 " followed by the localized "<type>_name"; Amount -5 gives
                // "-5 …", because the sign is chosen separately from the absolute value.
                string amount = (Amount < 0 ? "-" : "+") + Mathf.Abs(Amount) + " " + PSLocalization.Localize("Item", ResourceType + "_name");

                // The label spawns at the icon's world position from before the flight and lasts
                // 1.5 s.
                textManager.SpawnText(amount, originalPosition, 1.5f, TextColor);
            }
        }

        public void ProximityCollect()
        {
            // i never advances: each Collect removes its own entry, so the loop ends when the list
            // is empty.
            for (int i = 0; i < _activeDoobers.Count; )
            {
                _activeDoobers[i].Collect();
            }
            // Covers a caller that is not in the list; otherwise the guard makes it a no-op.
            Collect();
        }

        private void OnReachHudReadout()
        {
            PSGlobals.GetManager<PSPlayer>().GetInventory("currency").Add(ResourceType, Amount);

            PSApplication.SaveProfileToPrefs();

            // Undoes the add made in Start.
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
            // Destroys the follow target's object as well as this one.
            Destroy(GetComponent<PSUIFollowTarget>().Target.gameObject);

            Destroy(this.gameObject);
        }

        private void OnClick()
        {
            PSSoundManager manager = PSGlobals.GetManager<PSSoundManager>();
            manager.PlaySoundEvent("sndDooberXP", true);
            ProximityCollect();
        }

        void Update()
        {
            if (GetComponent<Collider>() != null)
            {
                BoxCollider bC = (GetComponent<Collider>() as BoxCollider);
                bC.center = _sprite.transform.localPosition;
            }

            _autoCollectTimeElapsed += Time.deltaTime;
            // The threshold is read from PSUIManager every frame, so a change there applies to
            // icons already on screen.
            if (_isCollectible && _autoCollectTimeElapsed > PSUIManager.Instance.DooberAutoCollectTime)
            {
                Collect();
            }
        }
    }
}
