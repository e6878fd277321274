using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Ixlaria {
	/// <summary>
	/// This class is used to manage the main HUD container and any spawned dialogs; This manager can also be used to perform common UI tasks.
	/// </summary>
	public class PSUIManager : MonoBehaviour
	{
		/// <summary>
		/// Cached on first access through Instance.
		/// </summary>
		static PSUIManager m_instance;

		[HideInInspector] public Camera HudCamera;
		public GameObject HudPanel;
		public Canvas DooberCanvas;
		public Canvas DialogCanvas;
		public GameObject canvasModalLayer;
		
		[HideInInspector] public PSDialog[] CustomDialogs;
		
		public Dictionary<string, PSHud> _hudList = new Dictionary<string, PSHud> ();
		private List<GameObject> _openDialogs = new List<GameObject>();
		private List<PSDialog> _queuedDialogs = new List<PSDialog>();
		
		private PSHud _currentHUD;
		
		private int _activeDialogCount;

		/// <summary>
		/// For Dialog opening, this is the ease type to use when transitioning a dialog from an off-screen position into the center screen.
		/// </summary>
		public Ease DialogOpenEase = Ease.InBounce;

		/// <summary>
		/// For Dialog opening, this is the type of transition from the start to the end position.
		/// </summary>
		public UITransitionStyle DialogOpenTransition = UITransitionStyle.Zoom;

		/// <summary>
		/// For Dialog opening, this is the position on-screen where the Dialog should open.
		/// </summary>
		public UIScreenAnchor DialogOpenStartScreenAnchor = UIScreenAnchor.Center;

		/// <summary>
		/// For Dialog opening, this is the position on-screen where the Dialog should rest after opening.
		/// </summary>
		public UIScreenAnchor DialogOpenEndScreenAnchor = UIScreenAnchor.Center;
		
		/// <summary>
		/// For Dialog opening, this is the duration of the opening transition in seconds.
		/// </summary>
		public float DialogOpenDuration = 1f;

		/// <summary>
		/// For Dialog closing, this is the ease type to use when transitioning a dialog from an off-screen position into the center screen.
		/// </summary>
		public Ease DialogCloseEase = Ease.InBounce;

		/// <summary>
		/// For Dialog Closing, this is the type of transition from the start to the end position.
		/// </summary>
		public UITransitionStyle DialogCloseTransition = UITransitionStyle.Zoom;

		/// <summary>
		/// For Dialog closing, this is the position on-screen where the Dialog should rest after closing.
		/// </summary>
		public UIScreenAnchor DialogCloseEndScreenAnchor = UIScreenAnchor.Center;

		/// <summary>
		/// For Dialog closing, this is the duration of the closing transition in seconds.
		/// </summary>
		public float DialogCloseDuration = 1f;
		
		/// <summary>
		/// For Dooders, if the user doesn't manually consume the dooders, this is the time it will take for them to be automatically consumed.
		/// </summary>
		public float DooberAutoCollectTime = 5f;
		
		/// <summary>
		/// For Dooders, this flag determines if we will override its width and height.
		/// </summary>
		public bool EnableDooberSize = true;
		
		/// <summary>
		/// For Dooders, this is the size of the Dooder in pixels.
		/// </summary>
		public float DooberSize = 48f;
		
		/// <summary>
		/// For HUD Readouts, this is the delay between value updates.
		/// </summary>
		public float HudReadoutUpdateDelay = 1f;

		/// <summary>
		/// Gets the world coordinates of the center of the screen.
		/// </summary>
		/// <value>The screen center.</value>
		public Vector3 ScreenCenter {
			// The result is in the camera's pixel coordinates, and GetWorldPositionForScreenAnchor
			// converts it to world space. HudCamera is assigned only in LoadPopupsPrefabs, so that
			// must run first.
			get { return new Vector3((HudCamera.pixelRect.xMin + HudCamera.pixelRect.xMax) * 0.5f, (HudCamera.pixelRect.yMin + HudCamera.pixelRect.yMax) * 0.5f, 0f); }
		}

		/// <summary>
		/// Gets the a set of dimensions that are at least as big as the screen, presumably no larger than twice the size.
		/// </summary>
		/// <value>The full screen dimensions.</value>
		public Vector3 FullScreenDimensions {
			get {
				float defaultOrtho = 1f;
				// This is 10% larger than the screen and rounded up. For example, 1920x1080 gives
				// 2112 x 1188.
				return new Vector3(Mathf.Ceil(Screen.width * defaultOrtho * 1.1f), Mathf.Ceil(Screen.height * defaultOrtho * 1.1f), 1f); 
			}
		}

		/// <summary>
		/// Gets the a set of dimensions that are at least as big as the screen, presumably no larger than four times the size.
		/// </summary>
		/// <value>The full screen dimensions garunteed.</value>
		public Vector3 FullScreenDimensionsGarunteed {
			get {
				float defaultOrtho = 1f;
				// Double the screen size. For example, 1920x1080 gives 3840 x 2160.
				return new Vector3(Screen.width * defaultOrtho * 2f, Screen.height * defaultOrtho * 2f, 1f); 
			}
		}

		/// <summary>
		/// Instance getter.
		/// </summary>
		/// <value>The instance.</value>
		public static PSUIManager Instance
		{
			get {
				// When no manager exists, this warns and returns null, and it searches again on
				// the next access.
				if (m_instance == null)
				{
					PSUIManager manager = (PSUIManager)FindObjectOfType(typeof(PSUIManager));
					if (manager != null){
						m_instance = manager;
					}else {
						Debug.LogWarning("PSUIManager needs to be attached to a GameObject in editor mode so a Main Panel can be specified!");
					}
				}
				return m_instance;
			}
		}
		
		void Awake()
		{
			if(HudPanel == null){
				Debug.LogWarning("Main Panel must be set!");
			}
			// HudPanel must be assigned in the inspector, because LoadHuds reads it straight away.
			LoadHuds();
		}

		// load popup prefabs by resource name
		public void LoadPopupsPrefabs()
		{
			// HudCamera is set here, and ScreenCenter, the anchor helpers and the tweens all
			// depend on it.
			HudCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
			ProtoUIManagerData UIManagerData = new ProtoUIManagerData();
			// These are resource paths for PSAssetManager.Load. Their order is the search order in
			// OpenCustomDialog, where the first match wins.
			UIManagerData.dialogPrefabs = new string[] { //How to add a new dialog? add in AssetDatabase first.
				"PurchaseDialog",
				"SettingsDialog",
				"LevelUpDialog",
				"PaytableDialog",
				"MenuDialog",
				"DoubleUpGameDialog",
				"OutOfCoinsDialog",
				"PurchaseCompleteDialog",
				"FreeSpinsCompleteDialog",
				"AdminDialog",
				"BonusGameDialog",
				"BonusCompleteDialog",
				"BonusStartDialog",
				"TapjoyAwardDialog",
				"PokerBetSelectDialog",
				"CustomizeDialog",
				"ReviewPrePromptDialog",
				"ReviewHighDialog",
				"ReviewLowDialog",
				"WatchVideoPromptDialog",
				"SpecialOfferDialog",
				"Social/FacebookLoginCompleteDialog",
				"Social/FacebookLoginDialog",
				"Social/ReceiveGiftsDialog",
				"Social/SendGiftsDialog",
				"NewPlayerOfferDialog",
				"LastChanceOfferDialog",
				"VideoAwardDialog",
				"DailyBonusDialog",
				"BugReportDialog"
			};
			if (UIManagerData != null)
			{
				List<PSDialog> customDialogs = new List<PSDialog>();
				
				foreach (string dialogResource in UIManagerData.dialogPrefabs)
				{
					// Failed loads are logged and skipped, so CustomDialogs can be shorter than
					// this list.
					PSDialog foundDialog = PSAssetManager.Load<PSDialog>(dialogResource);
					if (foundDialog != null)
						customDialogs.Add(foundDialog);
					else
						Debug.LogError("Could not load PSDialog " + dialogResource);
				}
				
				CustomDialogs = customDialogs.ToArray();	
			}
		}

		public void LoadHuds()
		{
			// This includes inactive HUDs. They are keyed by GameObject name, so with duplicate
			// names the last one wins. All of them start hidden until SwitchHUD activates one.
			PSHud[] hudBuffer = HudPanel.GetComponentsInChildren<PSHud> (true);
			foreach (PSHud hud in hudBuffer) {
				_hudList [hud.gameObject.name] = hud;
				hud.gameObject.SetActive (false);
			}
		}

		/// <summary>
		/// Used to create any custom UI Overlay Element...such as a dooder.
		/// </summary>
		/// <returns>Object of type T</returns>
		/// <param name="prefab">Any Object on a GameObject.</param>
		public T CreateUIElement<T> (GameObject prefab) where T: Component
		{
			GameObject newOverlayElement = CreateUIElement (prefab);
			return newOverlayElement.GetComponent<T>();
		}
		
		/// <summary>
		/// Used to create any custom UI Overlay Element...such as a dooder.
		/// </summary>
		/// <returns>GameObject.</returns>
		/// <param name="prefab">GameObject that is the prefab of a UI Element.</param>
		public GameObject CreateUIElement (GameObject prefab) {
			GameObject newOverlayElement = Instantiate (prefab);						//Create a copy of the Prefab
			// Setting transform.parent keeps the world position rather than the local one.
			newOverlayElement.transform.parent = HudPanel.transform;							//Set its Parent to be HudPanel
			
			return newOverlayElement;
		}

		/// <summary>
		/// Creates a fly-to animation for a specified amount of a resource to the position in world space as defined. This function will create and manage the doobers themselves.
		/// </summary>
		/// <returns>The doober for resource.</returns>
		/// <param name="resourceName">Resource name.</param>
		/// <param name="amount">Amount.</param>
		/// <param name="position">Position.</param>
		public GameObject CreateDooberForResource(string resourceName, int amount, Vector3 position) {
			// The anchor stays in world space at the given position, and the doober on
			// DooberCanvas follows it.
			GameObject anchor = PSEntitiesManager.CreateGameObject(position);
			anchor.transform.position = position;
			anchor.name = "DooberMarker";
			GameObject bonusScoreSprite = new GameObject();
			bonusScoreSprite.transform.SetParent(DooberCanvas.transform);
			bonusScoreSprite.name = "Doober_" + resourceName + "_" + amount;
			
			// The collider must exist before Target is assigned, because the setter reads its
			// bounds to compute the follow offset.
			BoxCollider bc = bonusScoreSprite.AddComponent<BoxCollider>();
			bc.size = new Vector3(30,30,0);
			
			PSUIFollowTarget followTarget = bonusScoreSprite.AddComponent<PSUIFollowTarget>();
			followTarget.Target = anchor.transform;
			
			PSDoober doober = bonusScoreSprite.AddComponent<PSDoober>();
			doober.ResourceType = resourceName;
			doober.Amount = amount;
			return bonusScoreSprite;
		}
		public GameObject CreateBonusResource(string resourceName, int amount, Vector3 position) {
			Debug.Log("CreateBonusResource");
			GameObject anchor = PSEntitiesManager.CreateGameObject(position);
			anchor.transform.position = position;
			anchor.name = "DooberMarker";
			GameObject bonusScoreSprite = new GameObject();
			bonusScoreSprite.transform.SetParent(DooberCanvas.transform);
			bonusScoreSprite.name = "BonusDoober_" + resourceName + "_" + amount;
			
			BoxCollider bc = bonusScoreSprite.AddComponent<BoxCollider>();
			bc.size = new Vector3(30,30,0);
			
			PSUIFollowTarget followTarget = bonusScoreSprite.AddComponent<PSUIFollowTarget>();
			followTarget.Target = anchor.transform;
			
			PSBonusResource doober = bonusScoreSprite.AddComponent<PSBonusResource>();
			doober.ResourceType = resourceName;
			doober.Amount = amount;
			return bonusScoreSprite;
		}
		public GameObject CreateXpResource(string resourceName, int amount, Vector3 position) {
			GameObject anchor = PSEntitiesManager.CreateGameObject(position);
			anchor.transform.position = position;
			anchor.name = "DooberMarker";
			GameObject bonusScoreSprite = new GameObject();
			
			bonusScoreSprite.transform.SetParent(DooberCanvas.transform);
			bonusScoreSprite.name = "Doober_" + resourceName + "_" + amount;
			
			BoxCollider bc = bonusScoreSprite.AddComponent<BoxCollider>();
			bc.size = new Vector3(30,30,0);
			
			PSUIFollowTarget followTarget = bonusScoreSprite.AddComponent<PSUIFollowTarget>();
			followTarget.Target = anchor.transform;
			
			PSBonusResource doober = bonusScoreSprite.AddComponent<PSBonusResource>();
			doober.ResourceType = resourceName;
			doober.Amount = amount;
			// XP drops collect after 0.2 seconds instead of the default time.
			doober.DooberAutoCollectTime = .2f;
			
			return bonusScoreSprite;
		}
		
		/// <summary>
		/// Shortcut method for CreateDooberForResource, puts more than one doober(up to packageAmount) at the position until the amount of the resource is accounted for.
		/// </summary>
		/// <param name="resourceName">Resource name.</param>
		/// <param name="amount">Amount.</param>
		/// <param name="packageAmount">Package amount.</param>
		/// <param name="position">Position.</param>
		public void SprayDoobersForResource(string resourceName, int amount, int packageAmount, Vector3 position) {
			// For example, amount 250 with packageAmount 100 makes two doobers of 100 and one of
			// 50. An amount of zero makes none. A packageAmount of zero throws
			// DivideByZeroException.
			int totalPackages = amount / packageAmount;
			int remainder = amount % packageAmount;
			
			for (int ndx = 0; ndx < totalPackages; ndx++) {
				CreateDooberForResource(resourceName, packageAmount, position);
			}
			if (remainder > 0) {
				CreateDooberForResource(resourceName, remainder, position);
			}
		}

		/// <summary>
		/// This splits the amount the same way as SprayDoobersForResource, but spawns bonus
		/// resources.
		/// </summary>
		public void AnimateBonusCollection(string resourceName, int amount, int packageAmount, Vector3 position) {
			int totalPackages = amount / packageAmount;
			int remainder = amount % packageAmount;
			
			for (int ndx = 0; ndx < totalPackages; ndx++) {
				CreateBonusResource(resourceName, packageAmount, position);
			}
			if (remainder > 0) {
				CreateBonusResource(resourceName, remainder, position);
			}
		}

		/// <summary>
		/// This splits the amount the same way as SprayDoobersForResource, but spawns XP resources
		/// with a short auto-collect time.
		/// </summary>
		public void AnimateXpDrop(string resourceName, int amount, int packageAmount, Vector3 position) {
            Debug.Log("animate xp drop");
			int totalPackages = amount / packageAmount;
			int remainder = amount % packageAmount;
			
			for (int ndx = 0; ndx < totalPackages; ndx++) {
				CreateXpResource(resourceName, packageAmount, position);
			}
			if (remainder > 0) {
				CreateXpResource(resourceName, remainder, position);
			}
		}
		
		/// <summary>
		/// Shortcut to get the world position for a screen-space position on the current camera.
		/// </summary>
		/// <returns>The world position for screen anchor.</returns>
		/// <param name="anchor">Anchor.</param>
		public Vector3 GetWorldPositionForScreenAnchor(UIScreenAnchor anchor) {
			return GetWorldPositionForScreenAnchor(anchor, Vector3.zero);
		}
		
		/// <summary>
		/// Shortcut to get the world position for a screen-space position on the current camera.
		/// </summary>
		/// <returns>The world position for screen anchor.</returns>
		/// <param name="anchor">Anchor.</param>
		/// <param name="offset">Offset.</param>
		public Vector3 GetWorldPositionForScreenAnchor(UIScreenAnchor anchor, Vector3 offset) {
			
			// None and unlisted anchors keep the pixel origin, so only the offset applies.
			// offset.z becomes the distance from the camera passed to ScreenToWorldPoint.
			Rect cameraBounds = HudCamera.pixelRect;
			Vector3 screenPosition = Vector3.zero;
			switch (anchor) {
			case UIScreenAnchor.Center:
				screenPosition = ScreenCenter;
				break;
			case UIScreenAnchor.Top:
				screenPosition = new Vector3(ScreenCenter.x, cameraBounds.yMax, 0f);
				break;
			case UIScreenAnchor.Right:
				screenPosition = new Vector3(cameraBounds.xMax, ScreenCenter.y, 0f);
				break;
			case UIScreenAnchor.Bottom:
				screenPosition = new Vector3(ScreenCenter.x, cameraBounds.yMin, 0f);
				break;
			case UIScreenAnchor.Left:
				screenPosition = new Vector3(cameraBounds.xMin, ScreenCenter.y, 0f);
				break;
			default:
				break;
			}
			screenPosition += offset;
			return HudCamera.ScreenToWorldPoint(screenPosition);
		}
		
		/// <summary>
		/// Tweens a specified object onto the screen at whatever position it is in currently, with specified attributes.
		/// </summary>
		/// <returns>Tweener.</returns>
		/// <param name="target">Target.</param>
		public Sequence TweenIn (GameObject target) {
			return TweenIn(target, UITransitionStyle.Zoom, UIScreenAnchor.None, UIScreenAnchor.None);
		}
		
		/// <summary>
		/// Tweens a specified object onto and off the screen as defined.
		/// </summary>
		/// <returns>Tweener.</returns>
		/// <param name="target">GameObject (Dialog) to tween.</param>
		/// <param name="transitionStyle">Fade,Zoom,etc.</param>
		/// <param name="startAnchor">Screen position to start</param>
		/// <param name="endAnchor">Screen position to end</param>
		public Sequence TweenIn (GameObject target, UITransitionStyle transitionStyle, UIScreenAnchor startAnchor, UIScreenAnchor endAnchor) {
			
			PSDialog dialog = target.GetComponent<PSDialog>();
			
			// The start offset is in pixels and pushes the dialog half its hit zone past the
			// chosen edge, so it begins off that edge.
			if (startAnchor != UIScreenAnchor.None) {
				Vector3 startOffset = Vector3.zero;
				if (dialog != null) {
					Vector3 hitZone = dialog.hitZone;
					Vector3 hitZoneOffset = dialog.hitZoneOffset;
					switch (startAnchor) {
					case UIScreenAnchor.Top:
						startOffset.y = ((hitZone.y * 0.5f) + hitZoneOffset.y);
						break;
					case UIScreenAnchor.Right:
						startOffset.x = ((hitZone.x * 0.5f) - hitZoneOffset.x);
						break;
					case UIScreenAnchor.Bottom:
						// Bottom also drops by half the camera height. For example, hitZone.y 400,
						// offset 0 and pixelHeight 1080 give -200 - 540 = -740.
						startOffset.y = -((hitZone.y * 0.5f) + hitZoneOffset.y) - HudCamera.pixelHeight / 2;
						Debug.Log("start anchor is bottom"+startOffset.y);
						break;
					case UIScreenAnchor.Left:
						startOffset.x = -((hitZone.x * 0.5f) + hitZoneOffset.x);
						break;
					default:
						break;
					}
				}
				Vector3 startPosition = GetWorldPositionForScreenAnchor(startAnchor, startOffset);
				startPosition.z = target.transform.position.z;
				target.transform.position = startPosition;
			}
			
			Sequence mySequence = DOTween.Sequence ();
			Ease currentEase = DialogOpenEase;
			float duration = DialogOpenDuration;
			// The per-dialog override replaces both ease and duration when opening. When closing,
			// only duration is overridden.
			if (dialog != null && dialog.overrideDefaultOpenTransitionSettings) {
				currentEase = dialog.openEaseType;
				duration = dialog.openDuration;
			}
			// The ease is set on the whole sequence, and the move and scale tweens below run in
			// parallel from time 0.
			mySequence.SetEase(currentEase);

			if (endAnchor != UIScreenAnchor.None) {
				Vector3 endPosition = GetWorldPositionForScreenAnchor(endAnchor);
				endPosition.z = target.transform.position.z;
				mySequence.Insert (0f, target.transform.DOMove (endPosition, duration));
			}
			
			if (transitionStyle == UITransitionStyle.Zoom) {
				// The scale is set before the tween starts, so the dialog never shows a frame at
				// full size.
				target.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
				mySequence.Insert (0f, target.transform.DOScale(Vector3.one, duration));
			}
			
			return mySequence.Play ();
		}
		
		/// <summary>
		/// Tweens the out.
		/// </summary>
		/// <returns>The out.</returns>
		/// <param name="target">Target.</param>
		public Sequence TweenOut (GameObject target) {
			return TweenOut(target, UITransitionStyle.Zoom, UIScreenAnchor.None);
		}
		
		/// <summary>
		/// Tweens a specified object off the screen.
		/// </summary>
		/// <returns>The out.</returns>
		/// <param name="target">Target object to tween.</param>
		/// <param name="transitionStyle">Fade,Zoom,etc.</param>
		/// <param name="endAnchor">Screen position to end.</param>
		public Sequence TweenOut (GameObject target, UITransitionStyle transitionStyle, UIScreenAnchor endAnchor) {
			PSDialog svDialog = target.GetComponent<PSDialog>();
			
			Sequence mySequence = DOTween.Sequence ();
			Ease currentEase = DialogCloseEase;
			float duration = DialogCloseDuration;
			if (svDialog != null && svDialog.overrideDefaultCloseTransitionSettings) {
				duration = svDialog.closeDuration;
			}
			mySequence.SetEase(currentEase);
			
			if (endAnchor != UIScreenAnchor.None) {
				Vector3 endOffset = Vector3.zero;
				if (svDialog != null) {
					Vector3 hitZone = svDialog.hitZone;
					Vector3 hitZoneOffset = svDialog.hitZoneOffset;
					switch (endAnchor) {
					case UIScreenAnchor.Top:
						endOffset.y = ((hitZone.y * 0.5f) + hitZoneOffset.y);
						break;
					case UIScreenAnchor.Right:
						endOffset.x = ((hitZone.x * 0.5f) - hitZoneOffset.x);
						break;
					case UIScreenAnchor.Bottom:
						endOffset.y = -((hitZone.y * 0.5f) + hitZoneOffset.y);
						break;
					case UIScreenAnchor.Left:
						endOffset.x = -((hitZone.x * 0.5f) + hitZoneOffset.x);
						break;
					default:
						break;
					}
				}
				Vector3 endPosition = GetWorldPositionForScreenAnchor(endAnchor, endOffset);
				endPosition.z = target.transform.position.z;
				mySequence.Insert(0f, target.transform.DOMove(endPosition, duration));
			}
			
			if (transitionStyle == UITransitionStyle.Zoom) {
				mySequence.Insert(0f, target.transform.DOScale(new Vector3(0.01f, 0.01f, 0.01f), duration));
			}
			
			// The callback runs after the parallel tweens finish and dereferences svDialog, so the
			// target must carry a PSDialog.
			mySequence.AppendCallback(()=> {
				OnDialogCloseTweenFinish(svDialog);
			} );
			
			return mySequence.Play();
		}

		/// <summary>
		/// Closes the dialog. This will animate the dialog off-screen as defined, and also automatically clean it up.
		/// </summary>
		/// <param name="dialog">GameObject with PSDialog Component (a Dialog)</param>
		public void CloseDialog (GameObject dialog) {

			// Colliders are disabled first, so taps during the close animation cannot reach the
			// dialog. CloseAllDialogs reads the root collider's state to skip dialogs that are
			// already closing.
			PSDialog dlg = dialog.GetComponent<PSDialog>();
			if(dlg != null && dlg.dialogContainer != null)
			{
				if(dlg.dialogContainer.GetComponent<Collider>() != null)
					dlg.dialogContainer.GetComponent<Collider>().enabled = false;
			}

			Collider[] colliders = dialog.GetComponentsInChildren<Collider>();
			foreach(Collider cl in colliders)
			{
				cl.enabled = false;
			}

			if (dlg != null){
				UITransitionStyle style = (dlg.CloseTransitionStyle == UITransitionStyle.None) ? DialogCloseTransition : dlg.CloseTransitionStyle;
				UIScreenAnchor endAnchor = (dlg.CloseEndScreenAnchor == UIScreenAnchor.None) ? DialogCloseEndScreenAnchor : dlg.CloseEndScreenAnchor;
				TweenOut(dialog, style, endAnchor);
                // The close delegate fires immediately, before the closing animation ends.
                if (dlg.CloseDelegate != null) {
                    dlg.CloseDelegate();
				}
			}
			// The count drops and the queue cycles before the old dialog is destroyed, so a queued
			// dialog can open while this one animates out. The count drops even without a
			// PSDialog.
			_activeDialogCount--;
			CycleDialogQueue();
			
			// If a queued dialog has just spawned, the count is back at 1 and the UI stays frozen.
			if(_activeDialogCount <= 0) {
				PSEngineNotifications.RaiseUIFrozen(false);
			}
		}
		
		public T OpenCustomDialog<T> () where T : Component{
			
			GameObject dialog = null;
			// The first entry whose prefab has T wins. This needs LoadPopupsPrefabs to have filled
			// CustomDialogs, and it returns null when nothing matches.
			foreach (PSDialog svDialog in CustomDialogs) {
				// If the user sent us the core PSUIDialog, they don't really want a code component...
				if(svDialog.GetComponent<T>() != null) {
					dialog = OpenDialog(svDialog);
					break;
				}
			}
			if(dialog == null) return null;
			
			return dialog.GetComponent<T>();
		}
		
		/// <summary>
		/// Opens a new dialog, taking into consideration any queued dialogs. All new dialogs by default are added to the end of the queue.
		/// </summary>
		/// <returns>The dialog.</returns>
		/// <param name="prefab">Prefab.</param>
		public GameObject OpenDialog (PSDialog prefab) {
			
			return OpenDialog (prefab, false);
		}
		
		/// <summary>
		/// Opens a new dialog, taking into consideration any queued dialogs. If a dialog is not open and isQueued is specified, the dialog will open. 
		/// </summary>
		/// <returns>The dialog.</returns>
		/// <param name="prefab">Prefab.</param>
		/// <param name="isQueued">If set to <c>true</c> is queued.</param>
		public GameObject OpenDialog (PSDialog prefab, bool isQueued) {
			
			// Queued dialogs return null and spawn only once no dialog is active.
			if (isQueued) {
				_queuedDialogs.Add(prefab);
				CycleDialogQueue();
				return null;
			}
			return SpawnDialog(prefab);
		}
		
		private GameObject SpawnDialog (PSDialog prefab) {
			GameObject dialogInstance = null;
			if (prefab != null) {
				
				GameObject containerInstance = new GameObject();
				
				// Zero-to-one anchors with a zero sizeDelta stretch the container over its whole
				// parent canvas.
				RectTransform containerRectTransform = containerInstance.AddComponent<RectTransform>();
				containerRectTransform.anchorMin = Vector2.zero;
				containerRectTransform.anchorMax = Vector2.one;
				containerRectTransform.sizeDelta =  Vector2.zero;

				containerInstance.name = "Popup Container";

				// Passing false keeps the local layout values, so the stretch applies relative to
				// the canvas.
				containerInstance.transform.SetParent(DialogCanvas.transform,false);

				dialogInstance = Instantiate (prefab).gameObject;
				dialogInstance.transform.SetParent(containerInstance.transform, false);
				PSDialog dial = dialogInstance.GetComponent<PSDialog>();
				dial.dialogContainer = containerInstance;

				// The hit zone collider sits at z 0.01 and the background collider at 0.02, behind
				// it.
				BoxCollider bc = dialogInstance.AddComponent<BoxCollider>();
				bc.size = new Vector3(dial.hitZone.x, dial.hitZone.y, 0);
				bc.center = new Vector3(dial.hitZoneOffset.x, dial.hitZoneOffset.y, 0.01f);
				
				// if its supposed to be modal add an full-screen sized box collider
				if (prefab.isModal || prefab.DismissOnFocusOutside || prefab.AnimateOnFocusOutside) {
					BoxCollider bg = containerInstance.AddComponent<BoxCollider>();
					// The background collider covers the screen with margin, so taps outside the
					// dialog land on the container.
					bg.size = FullScreenDimensions;
					bg.center = new Vector3(0, 0, 0.02f);
					
					if (prefab.isModal) {
						canvasModalLayer.SetActive(true);
						// Moved to first sibling so it renders behind the dialog containers on the
						// same parent.
						canvasModalLayer.transform.SetAsFirstSibling();
					}
					
					// DismissOnFocusOutside takes precedence when both flags are set.
					if (dial.DismissOnFocusOutside) {
						PSDismissDialogOnTap tap = containerInstance.AddComponent<PSDismissDialogOnTap>();
						tap.Dialog = dialogInstance;
						if (dial.letTouchFallThrough) {
							tap.isStrict = true;
						}
					} else if (dial.AnimateOnFocusOutside) {
						PSAnimateDialogOnTap tap = containerInstance.AddComponent<PSAnimateDialogOnTap>();
						tap.Dialog = dial; // You can access and alter options in the inspector, but this will only set once upon creation
					}
				}
				
				// Existing dialogs are renumbered first, then the new one takes the next slot. For
				// example, with two open at -0.075 and -0.15, the new dialog gets -0.225.
				float nextDialogDepth = NormalizeDialogDepths();
				SetDialogDepth(dialogInstance, nextDialogDepth);
			
				UITransitionStyle openStyle = (dial.OpenTransitionStyle == UITransitionStyle.None) ? DialogOpenTransition : dial.OpenTransitionStyle;
				UIScreenAnchor startAnchor = (dial.OpenStartScreenAnchor == UIScreenAnchor.None) ? DialogOpenStartScreenAnchor : dial.OpenStartScreenAnchor;
				UIScreenAnchor endAnchor = (dial.OpenEndScreenAnchor == UIScreenAnchor.None) ? DialogOpenEndScreenAnchor : dial.OpenEndScreenAnchor;
				
				// A zero openDuration skips the tween entirely, so the dialog keeps its
				// instantiated scale and position. This check runs even when the override flag is
				// off.
				if(dial.openDuration != 0f)
					TweenIn(dialogInstance, openStyle, startAnchor, endAnchor);
				
				_openDialogs.Add(dialogInstance);
				_activeDialogCount++;

                // The freeze is raised only on the change from no active dialogs to one.
                if (_activeDialogCount == 1)
				{
					PSEngineNotifications.RaiseUIFrozen(true);
				}
				
				PSEngineNotifications.RaiseUIOpenDialog(dial.dialogIdentifier);
			} else {
				Debug.LogWarning("Dialog prefabs must have PSDialog as a component in order to be spawned properly.");
			}
			return dialogInstance;
		}
		
		private void CycleDialogQueue () {
			
			// At most one queued dialog is spawned per call, and only when none is active.
			if (_queuedDialogs.Count > 0 && _activeDialogCount <= 0) {
				PSDialog nextDialog = _queuedDialogs[0];
				_queuedDialogs.RemoveAt(0);	
				SpawnDialog(nextDialog);
			}
		}
		
		private void SetDialogDepth (GameObject dialog, float depth) {
			
			// Set the dialog's depth
			Transform parentTransform = dialog.GetComponent<Transform>(); //Gets the Main Transform Component
			if (parentTransform != null) {
				Vector3 position = dialog.gameObject.transform.position;
				position.z = depth;
				dialog.gameObject.transform.position = position;
			}
			
			// Set Container's depth 0.01f behind
			GameObject Container = dialog.GetComponent<PSDialog>().dialogContainer;
			Transform CtTransform = Container.GetComponent<Transform>(); //Gets the Main Transform Component
			if (CtTransform != null) {
				Vector3 containerPosition = Container.gameObject.transform.position;
				// The container sits 0.01 further along z than its dialog, behind it.
				containerPosition.z = depth + 0.01f;
				Container.gameObject.transform.position = containerPosition;
			}
		}
		
		/// <summary>
		/// Rearranges all open dialogs depths to reflect the order they were open and how many dialogs are open.
		/// </summary>
		/// <returns>The following depth.</returns>
		private float NormalizeDialogDepths () {
			// Each later dialog gets a z 0.075 smaller than the one before, so dialogs opened
			// later stack in front.
			float dialogSpacing = -0.075f;
			float depth = dialogSpacing;
			foreach (GameObject dialogInstance in _openDialogs) {
				SetDialogDepth(dialogInstance, depth);
				depth += dialogSpacing;
			}
			return depth;
		}

		/// <summary>
		/// This function is called at the completion of dialog closing animation. This will clean up the dialog and prepare for the next one in queue.
		/// </summary>
		/// <param name="dialog">Dialog.</param>
		private void OnDialogCloseTweenFinish (PSDialog dialog) {
			// Removal waits for the tween to finish, so a closing dialog still holds a depth slot
			// until then.
			_openDialogs.Remove(dialog.gameObject);
			
			// Destroying the container also destroys the dialog under it.
			if (dialog.dialogContainer != null) Destroy(dialog.dialogContainer);
			else Destroy(dialog.gameObject);

			// The modal layer stays up if another dialog became active while this one was closing.
			if (_activeDialogCount < 1) {
				canvasModalLayer.SetActive(false);
			}
		}
		
		public void CloseAllDialogs () {
			
			// A copy is iterated because CloseDialog can spawn a queued dialog, which adds to
			// _openDialogs. A disabled root collider marks a dialog that is already closing.
			foreach (GameObject dialog in _openDialogs.ToArray()) {
				if (dialog.GetComponent<Collider>().enabled)
					CloseDialog(dialog);
			}
		}
		
		// Dual Hud
		public void SwitchHUD(GameObject hudPrefab) {
            Debug.Log("SwitchHUD " + hudPrefab.name);
			PSHud hud;
			// The key is the prefab name, so a prefab named like a child already under HudPanel
			// reuses that child instead of being instantiated.
			if (!_hudList.ContainsKey(hudPrefab.name))
            {
                hud = this.CreateUIElement<PSHud>(hudPrefab);
                _hudList[hudPrefab.name] = hud;
            } else
            {
                hud = _hudList[hudPrefab.name];
            }
            if (_currentHUD != hud) { //We don't want to do this if its the same thing
                if (_currentHUD != null)
                {
                    _currentHUD.gameObject.SetActive(false);
                }
                _currentHUD = hud;
                _currentHUD.gameObject.SetActive(true);
            }
		}
		
		public PSHud CurrentHud {
			get { return _currentHUD; }
		}
	}
}
