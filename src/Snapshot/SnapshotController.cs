/*
 * Loads the equipped tank's visual prefab from asset bundles when the scene starts, then returns
 * to the garage menus and spawns the tank if one is equipped. SpawnTank places the visual and a
 * controller prefab, links them and raises TankSpawned. A SpawnTank call made before loading
 * finishes only stores the position and scale, and LoadStageRoutine uses them once the load is
 * done. Screenshot events from VSSHAREController switch the input, pose and tank controllers off
 * before a capture and back on afterwards. The joystick mode decides which of them come back.
 */
using System.Collections;
using UnityEngine;

using NORMETO;
using NORMETO.UI;

using NORMETO.MENU.Garage;

using AssetSystem;

using Framework;

namespace Snapshot
{
	public class SnapshotController : MonoBehaviour
	{
		[SerializeField] GameObject _joystick;

		[SerializeField] Object _tankControllerAsset;

		[SerializeField] SceneAssetId _arSnapStage;

		[SerializeField] PoseController _poseController;
		[SerializeField] InputController _inputController;
		[SerializeField] VSSHAREController _vsshareController;

		SnapshotTankController _tankController;

		GameObject _loadedTankAsset;

		TankBody _tankBody;

		public System.Action<SnapshotTankController> TankSpawned;

		public System.Action OnDestroying;

		/// <summary>
		/// Starts false, so pose control is active until the first toggle, and a screenshot
		/// restores pose control until then.
		/// </summary>
		bool _controllingWithJoystick;

		/// <summary>
		/// Where LoadStageRoutine spawns the tank: the origin, or where SpawnTank was asked for
		/// before the tank had loaded.
		/// </summary>
		Vector3 _spawnPosition = Vector3.zero;
		/// <summary>
		/// Paired with _spawnPosition; stays 1 unless SpawnTank stored another scale before the
		/// tank loaded.
		/// </summary>
		float _spawnScale = 1;

		void Awake ()
		{
			// The UI stays hidden until SpawnTank calls ShowHiddenUI, so it only appears once a
			// tank exists.
			_vsshareController.HideUI ();

			_vsshareController.BeforeScreenshot += DeactivateControllers;
			_vsshareController.ScreenshotTaken += ActivateController;
		}

		void OnDestroy ()
		{
			// Removing the handlers keeps the screenshot controller from calling into this
			// component after it is destroyed.
			_vsshareController.BeforeScreenshot -= DeactivateControllers;
			_vsshareController.ScreenshotTaken -= ActivateController;

			if (OnDestroying != null)
				OnDestroying ();
		}

		void Start ()
		{
			StartCoroutine(LoadStageRoutine());
		}

		IEnumerator LoadStageRoutine ()
		{
			// Read before the load yields, so the spawn decision uses the tank equipped when
			// loading began.
			var tankEquipped = App.UserProfile.EquippedTank != null;

			var loadTankTask = LoadTank (App.UserProfile.EquippedTank);

			yield return loadTankTask;

			// Tested with Unity object truthiness, so a missing or destroyed result leaves
			// _loadedTankAsset unset and any later SpawnTank only records its position.
			if (loadTankTask.Result)
				_loadedTankAsset = loadTankTask.Result;

			//Go to menus to enable general UI
			App.GotoMenus(App.MenusScreen.Garage, false);

			// If the load failed, this call just stores the position again and nothing is spawned.
			if (tankEquipped) 
			{
				SpawnTank(_spawnPosition, _spawnScale);
			}
		}

		Task<GameObject> LoadTank(TankData.Item tank)
		{
			return this.StartTask<GameObject>(LoadTankTask(tank));
		}

		IEnumerator LoadTankTask (TankData.Item tank)
		{
			// With no tank equipped there is nothing to load.
			if (tank == null)
				yield break;

			bool downloadNeeded = !AssetManager.AreAssetIdsAvailable (tank.PrefabVisual);

			using (AssetManager.BundlesLoadTask tankDownloadTask = AssetManager.LoadBundlesTask (tank.PrefabVisual))
			{
				// Polls once per frame until the bundle load ends, whether it succeeded or failed.
				while (!tankDownloadTask.IsFinished) 
				{
					yield return null;
				}

				// On failure the coroutine logs and ends without producing an asset.
				if (tankDownloadTask.IsFaulted) 
				{
					Debug.LogWarning (tankDownloadTask.Exception);

					yield break;
				}

				// The using blocks dispose both tasks when the coroutine completes or its
				// enumerator is disposed.
				using (AssetLoadTask<GameObject> loadTankTask = tankDownloadTask.LoadAssetTask<GameObject> ((AssetId<GameObject>)tank.PrefabVisual)) 
				{
					yield return loadTankTask;

					// Yielded after the load task finishes, so the asset is the last value the
					// coroutine produces.
					yield return loadTankTask.Asset;

				}
			}
		}

		public void SpawnTank(Vector3 spawnPosition, float scale)
		{
			// Until the tank has loaded, or when it failed to, only where to spawn it is kept.
			if (!_loadedTankAsset)
			{
				_spawnPosition = spawnPosition;
				_spawnScale = scale;
				return;
			}

			// Passing true also moves the garage button under the hidden UI root before showing
			// it.
			_vsshareController.ShowHiddenUI(true);
			
			TankBody body = SpawnTankVisual(_loadedTankAsset, spawnPosition);

			// The controller prefab must be a GameObject with a SnapshotTankController, because
			// the result is dereferenced without a check.
			GameObject tankController = Instantiate(_tankControllerAsset, spawnPosition, Quaternion.identity) as GameObject;

			SnapshotTankController tankControllerComponent = tankController.GetComponent<SnapshotTankController>();

			//Link them
			if(body)
			{
				tankControllerComponent.TankBody = body;

				body.Init(tankControllerComponent);

				body.SetSmokeState(false);
			}

			tankControllerComponent.SetLocalScale(scale);

			// The screenshot and toggle handlers check this field and do nothing until a tank has
			// spawned.
			_tankController = tankControllerComponent;

			if(TankSpawned != null)
				TankSpawned (tankControllerComponent);
		}

		TankBody SpawnTankVisual (Object prefab, Vector3 spawnPosition)
		{
			GameObject instantiatedTankVisual = Instantiate(prefab, spawnPosition, Quaternion.identity) as GameObject;

			TankVisualCustoms customsController = instantiatedTankVisual.GetComponent<TankVisualCustoms>();

			// Pattern and decal come from the currently equipped tank, read again at spawn time.
			TankPatternData.Item pattern = App.UserProfile.EquippedTank.EquippedPattern;
			TankDecalData.Item decal = App.UserProfile.EquippedTank.EquippedDecal;

			customsController.ApplyPattern(pattern);
			customsController.ApplyDecal(decal);

			return instantiatedTankVisual.GetComponent<TankBody>();
		}

		/// <summary>
		/// The scale the tank spawns at on an AR plane, where the scene is the real world.
		/// </summary>
		public static float GetInitialTankScale ()
		{
			return 0.1f;
		}

		public void Exit ()
		{
			App.GotoMenus(App.MenusScreen.Garage, false);
		}

		/// <summary>
		/// Runs before a capture. StopTracking uses the inactive-inclusive search, so the joystick
		/// is found even when hidden, and it ends any held touch before the joystick object is
		/// turned off.
		/// </summary>
		void DeactivateControllers ()
		{
			_inputController.enabled = false;
			_poseController.enabled = false;
			_tankController.enabled = false;

			_joystick.GetComponentInChildren<VirtualJoystick> (true).StopTracking ();
			_joystick.SetActive (false);
		}

		void ActivateController ()
		{
			// Restores the same split as the toggle: joystick, input and tank controller together,
			// with pose control as their opposite.
			if (_tankController) 
			{
				_joystick.SetActive (_controllingWithJoystick);
				_inputController.enabled = _controllingWithJoystick;
				_tankController.enabled = _controllingWithJoystick;
				_poseController.enabled = !_controllingWithJoystick;
			}
		}

		public void ToogleControllerMode ()
		{
			// Does nothing before a tank spawns, so the mode cannot flip with no tank to drive.
			if (_tankController) 
			{
				_controllingWithJoystick = !_controllingWithJoystick;

				_joystick.SetActive (_controllingWithJoystick);
				_inputController.enabled = _controllingWithJoystick;
				_tankController.enabled = _controllingWithJoystick;
				_poseController.enabled = !_controllingWithJoystick;
			}
		}
	}

}
