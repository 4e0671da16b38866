/*
 * Keeps a plane's upgrade state in PlayerPrefs, rebuilds the plane model from it, sells upgrades
 * for coins and keeps the shop buttons current. Awake publishes the component through the static
 * Instance, and Start rebuilds every part's scale, rotation and position from the saved prefs.
 * Each public Upgrade method is wired to a button and first calls CanUpgrade, which deducts the
 * price from TotalCoins and shows a status message. On success it changes the transforms and the
 * matching prefs in step, so a later rebuild gives the same model. LateUpdate reads the prefs and
 * transforms every frame to decide which buttons stay interactable, shows either the doubling
 * price or "MAX", and hides the status panel when its timer runs out.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LanriVan
{
	public class PlaneUpgradeController : MonoBehaviour
	{

		/// <summary>
		/// Prefs:
		/// 	Cylinders
		/// 		CylindersLevel
		/// 		MainCylinder
		/// 
		/// 	Guns
		/// 		GunsLevel
		/// 		GunsScaleLevel
		/// 
		/// 	Fuselage
		/// 		FuselageLevel
		/// 
		/// 	Pilot
		/// 		PilotLevel
		/// 
		/// 	Cowling
		/// 		CowlingLevel. (0 is closed cowling, 1 is open)
		/// 
		/// 	Wings
		/// 		WingsLevel
		/// 		MainWingSize
		/// 
		/// 	Wheels
		/// 		WheelsLevel
		/// 
		/// 	Propeller
		/// 		PropellerLevel
		/// </summary>
		//Buttons
		[SerializeField]Button cylindersButton;
		/// <summary>
		/// Each button's interactable flag is recomputed every frame in LateUpdate, so setting it
		/// elsewhere only lasts until the next frame.
		/// </summary>
		[SerializeField]Button gunsButton;
		[SerializeField]Button wingsButton;
		[SerializeField]Button wheelsButton;
		[SerializeField]Button propellerButton;
		[SerializeField]Button fuselageButton;



		/// <summary>
		/// Each label shows "Cost: n" while its button is interactable and "MAX" otherwise.
		/// </summary>
		[SerializeField]Text cylindersText;
		[SerializeField]Text gunsText;
		[SerializeField]Text wingsText;
		[SerializeField]Text wheelsText;
		[SerializeField]Text propellerText;
		[SerializeField]Text fuselageText;

		/// <summary>
		/// Scaled uniformly to 0.8 plus the MainCylinder pref, and turned 30 degrees on z once the
		/// last extra cylinder is shown.
		/// </summary>
		[SerializeField]GameObject mainCylinder;
		/// <summary>
		/// Extra cylinders are shown or hidden by scaling to one or zero rather than by
		/// deactivating them; indices up to CylindersLevel are shown.
		/// </summary>
		[SerializeField]GameObject[] cylinders;
		/// <summary>
		/// InstallGuns indexes entries 0 to 2, so this array needs at least three guns.
		/// </summary>
		[SerializeField]GameObject[] guns;
		/// <summary>
		/// InstallWings indexes struts 0 to 2, so three are needed.
		/// </summary>
		[SerializeField]GameObject[] struts;
		[SerializeField]GameObject[] fuselage;
		[SerializeField]GameObject cowling;
		/// <summary>
		/// Only blend shape index 0 is driven, from the CowlingBlendShape pref.
		/// </summary>
		[SerializeField]SkinnedMeshRenderer cowlingBlendShape;
		[SerializeField]GameObject pilot;
		[SerializeField]GameObject mainWing;
		/// <summary>
		/// Three wing pairs are expected, indexed by InstallWings.
		/// </summary>
		[SerializeField]GameObject[] wings;
		[SerializeField]GameObject wheels;
		[SerializeField]GameObject propeller;

		[SerializeField]GameObject statusGameobject;
		[SerializeField]Text statusText;
		/// <summary>
		/// Absolute game time at which the status panel is hidden; SetStatus moves it to 1.5
		/// seconds after the last purchase attempt.
		/// </summary>
		float statusTimer = 2f;

		/// <summary>
		/// Assigned in Awake, so whichever instance wakes last is the one published.
		/// </summary>
		public static PlaneUpgradeController Instance = null;

		void Awake(){
			Instance = this;
		}

		// Use this for initialization
		void Start ()
		{
			// Rebuilds the model from saved prefs before the first frame, so a restarted game
			// shows the upgrades already bought.
			RefreshUpgrades ();
		}

		void LateUpdate(){
			//check if buttons should be interactable
			if(0.8f + PlayerPrefs.GetFloat("MainCylinder") >= 1f && PlayerPrefs.GetInt("CylindersLevel") == cylinders.Length - 1){
				cylindersButton.interactable = false;
			}else{
				cylindersButton.interactable = true;
			}

			//check if temp gun is on, if true, disable gun button
			if(PlayerPrefs.GetInt("GunsLevel") == 1 && guns[1].transform.localScale.x == 1f){
				bool gun3UpgradeClear = BoolPrefs.GetBool("Gun3UpgradeClear");
				if(gun3UpgradeClear){
					gunsButton.interactable = true;
				}else{
					gunsButton.interactable = false;
				}
			}else{
				gunsButton.interactable = true;
			}

			//if all guns are upgraded, disable guns button
			if(PlayerPrefs.GetInt("GunsLevel") == guns.Length - 1){
				if(guns[2].transform.localScale.x == 1f){
					gunsButton.interactable = false;
				}
			}
				
			// Wings are maxed once MainWingSize reaches 0.3 (0.7 + 0.3 = 1.0 > 0.99) on the last
			// wing level.
			if(0.7f + PlayerPrefs.GetFloat("MainWingSize") > 0.99f && PlayerPrefs.GetInt("WingsLevel") == wings.Length - 1){
				wingsButton.interactable = false;
			}else{
				wingsButton.interactable = true;
			}

			// PropellerLevel grows by 0.05 per step, so after twelve steps it is 0.6 and 0.7 + 0.6
			// = 1.3 exceeds 1.29.
			if(0.7f + PlayerPrefs.GetFloat("PropellerLevel") > 1.29f){
				propellerButton.interactable = false;
			}else{
				propellerButton.interactable = true;
			}
			// Ten steps of 0.05 bring WheelsLevel to 0.5 and the sum to 1.5, which disables the
			// button.
			if(1f + PlayerPrefs.GetFloat("WheelsLevel") > 1.49f){
				wheelsButton.interactable = false;
			}else{
				wheelsButton.interactable = true;
			}
			if(1f + PlayerPrefs.GetFloat("FuselageLevel") > 1.49f){
				fuselageButton.interactable = false;
			}else{
				fuselageButton.interactable = true;
			}

			// Each cost key here must be the same key passed to CanUpgrade by the matching Upgrade
			// method, since it counts purchases of that type.
			cylindersText.text = cylindersButton.interactable ? "Cost: " + UpgradeCost(PlayerPrefs.GetInt("CylindersUpgradeCost")).ToString() : "MAX";
			
			gunsText.text = gunsButton.interactable ? "Cost: " + UpgradeCost(PlayerPrefs.GetInt("GunsUpgradeCost")).ToString() : "MAX";
			wingsText.text = wingsButton.interactable ? "Cost: " + UpgradeCost(PlayerPrefs.GetInt("WingUpgradeCost")).ToString() : "MAX";
			propellerText.text = propellerButton.interactable ? "Cost: " + UpgradeCost(PlayerPrefs.GetInt("PropellerUpgradeCost")).ToString() : "MAX";
			wheelsText.text = wheelsButton.interactable ? "Cost: " + UpgradeCost(PlayerPrefs.GetInt("WheelsUpgradeCost")).ToString() : "MAX";
			fuselageText.text = fuselageButton.interactable ? "Cost: " + UpgradeCost(PlayerPrefs.GetInt("FuselageUpgradeCost")).ToString() : "MAX";

			// The flag is stored in prefs and only ever set to true here, so the gun lock above is
			// lifted permanently after the first wing level.
			if(PlayerPrefs.GetInt("WingsLevel") > 0){
				BoolPrefs.SetBool("Gun3UpgradeClear", true);
			}
				
			// Compares against the absolute deadline set by SetStatus; the panel stays visible
			// until game time passes it.
			if(statusTimer - Time.time <= 0f){
				statusGameobject.SetActive(false);
			}
		}

		/// <summary>
		/// Called on start, Sets all upgraded attributes to their previous values, upgraded previously before quiting.
		/// </summary>
		public void RefreshUpgrades(){
			//cylinder
			float mainCylinder = PlayerPrefs.GetFloat("MainCylinder");
			// Only the w component of the current rotation is kept for the non-final branch below.
			Quaternion mainCylinderRotation = this.mainCylinder.transform.localRotation;
			this.mainCylinder.transform.localScale = new Vector3(0.8f + mainCylinder, 0.8f + mainCylinder, 0.8f + mainCylinder);
			//if last upgrade, turn on v-style
			if(PlayerPrefs.GetInt("CylindersLevel") == cylinders.Length - 1){
				this.mainCylinder.transform.localRotation = Quaternion.Euler(0f, 0f, 30f);
			}else{
				this.mainCylinder.transform.localRotation = new Quaternion(0f, 0f, 0f, mainCylinderRotation.w);
			}
			// Cylinders 0 through CylindersLevel are shown; with level 0 the first one is still
			// visible.
			for(int i = 0; i <= cylinders.Length - 1; i++){
				if(i <= PlayerPrefs.GetInt("CylindersLevel")){
					cylinders[i].transform.localScale = Vector3.one;
				}else{
					cylinders[i].transform.localScale = Vector3.zero;
				}
			}
			// LateUpdate recalculates this flag on the next frame anyway.
			this.gunsButton.interactable = true;
			// GunsScaleLevel is the growth added to each visible gun's 0.8 base scale.
			InstallGuns(PlayerPrefs.GetInt("GunsLevel"), PlayerPrefs.GetFloat("GunsScaleLevel"));

			//Wheels
			float wheels = PlayerPrefs.GetFloat("WheelsLevel");
			// Only y and z follow the pref, so a WheelsLevel of 0.25 gives a scale of (1, 1.25,
			// 1.25).
			this.wheels.transform.localScale = new Vector3(1f, 1f + wheels, 1f + wheels);

			//Propeller
			float propeller = PlayerPrefs.GetFloat("PropellerLevel");
			this.propeller.transform.localScale = new Vector3(0.7f + propeller, 0.7f + propeller, 0.7f + propeller);

			//Wings
			float mainWingSize = PlayerPrefs.GetFloat("MainWingSize");
			Vector3 mainWingScale = mainWing.transform.localScale;
			// Only the wing's x scale is rebuilt from the pref; y and z are kept from the scene.
			this.mainWing.transform.localScale = new Vector3(0.7f + mainWingSize, mainWingScale.y, mainWingScale.z);
			InstallWings (PlayerPrefs.GetInt ("WingsLevel"));

			//Fuselage, pilot
			for (int i = 0; i < fuselage.Length; i++) {
				// Every fuselage part gets the same z stretch, 1 plus FuselageLevel.
				fuselage [i].transform.localScale = new Vector3 (1f, 1f, 1f + PlayerPrefs.GetFloat ("FuselageLevel"));
			}

			//Cowling
			int cowlingScale = PlayerPrefs.GetInt("CowlingLevel");
			// CowlingLevel is 0 or 1 and is used directly as a uniform scale, so 0 hides the
			// cowling and 1 shows it.
			cowling.transform.localScale = new Vector3(cowlingScale, cowlingScale, cowlingScale);
			int cowlingBlendShape = PlayerPrefs.GetInt("CowlingBlendShape");
			// The weight is stored as an int because UpgradeFuselage changes it in whole steps of
			// 20.
			this.cowlingBlendShape.SetBlendShapeWeight(0, cowlingBlendShape);

			//update pilot
			Vector3 pilotPos = pilot.transform.localPosition;
			// The pilot's z is rebuilt from a base of -0.6, moved back by PilotLevel, which grows
			// by the same step as the fuselage.
			pilot.transform.localPosition = new Vector3(pilotPos.x, pilotPos.y, -0.6f - PlayerPrefs.GetFloat("PilotLevel"));
		}

		/// <summary>
		/// Upgrades cylinders.
		/// Called from Cylinders button.
		/// Will either add extra cylinders or make the main cylinder bigger
		/// </summary>
		public void UpgradeCylinders(){
			// Coins are deducted inside CanUpgrade, before any of the branches below is chosen.
			if(CanUpgrade("CylindersUpgradeCost")){
				int cylindersLevel = PlayerPrefs.GetInt("CylindersLevel");
				float mainCylinderLevel = PlayerPrefs.GetFloat("MainCylinder");
				float addPerLevel = 0.05f;
				// Starting at 0.8 with steps of 0.05, the cylinder grows to 0.85, 0.9, 0.95 and
				// 1.0; the next step would give 1.05 > 1.01 and falls through.
				if(mainCylinder.transform.localScale.x + addPerLevel <= 1.01f){
					Debug.Log("increasing size of cylinders");
					Vector3 mainCylinderScale = mainCylinder.transform.localScale;
					mainCylinder.transform.localScale = new Vector3(mainCylinderScale.x + addPerLevel, mainCylinderScale.y + addPerLevel, mainCylinderScale.z + addPerLevel);
					float updatedMainCylinder = PlayerPrefs.GetFloat("MainCylinder");
					PlayerPrefs.SetFloat("MainCylinder", updatedMainCylinder + addPerLevel);
					IncreaseUpgradeCost("CylindersUpgradeCost");
				}else if(mainCylinder.transform.localScale.x + mainCylinderLevel > 1f && cylindersLevel + 1 < cylinders.Length){
					cylinders[cylindersLevel + 1].transform.localScale = Vector3.one;
					PlayerPrefs.SetInt("CylindersLevel", cylindersLevel + 1);
					mainCylinder.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
					PlayerPrefs.SetFloat("MainCylinder", 0f);
				}else{
					Debug.Log("Cylinder already at max upgrade");
				}

				//if last upgrade, turn on v-style
				Quaternion mainCylinderRotation = mainCylinder.transform.rotation;
				// Applies the same rotation rule as RefreshUpgrades, so the live model matches a
				// rebuilt one.
				if(PlayerPrefs.GetInt("CylindersLevel") == cylinders.Length - 1){
					mainCylinder.transform.localRotation = Quaternion.Euler(0f, 0f, 30f);
				}else{
					mainCylinder.transform.localRotation = new Quaternion(0f, 0f, 0f, mainCylinderRotation.w);
				}
			}
		}

		/// <summary>
		/// Upgrades the fuselage.
		/// Called from Fuselage button.
		/// Size of fuselage will be upgraded, pilot position is updated and cowling and its blendshape
		/// </summary>
		public void UpgradeFuselage(){
			if(CanUpgrade("FuselageUpgradeCost")){
				int cowlingLevel = PlayerPrefs.GetInt ("CowlingLevel");
				int cowlingBlendShape = PlayerPrefs.GetInt ("CowlingBlendShape");
				// CowlingCounter counts completed fuselage steps and decides when the cowling
				// appears and when it starts to open.
				int cowlingCounter = PlayerPrefs.GetInt("CowlingCounter");

				float addPerLevel = 0.05f;
				int cowlingBlendShapePerLevel = 20;
				Vector3 fuselageLocalScale = fuselage[0].transform.localScale;
				// z grows from 1.0 in steps of 0.05 up to 1.5, which allows ten steps.
				if(fuselageLocalScale.z + addPerLevel <= 1.5f){
					for(int i = 0; i < fuselage.Length; i++){
						fuselage[i].transform.localScale = new Vector3(fuselageLocalScale.x, fuselageLocalScale.y, fuselageLocalScale.z + addPerLevel);
					}
					// The pilot moves back by the same amount the fuselage lengthens, keeping it
					// in place on the longer body.
					UpgradePilot(addPerLevel);
					float updatedFuselageLevel = PlayerPrefs.GetFloat("FuselageLevel");
					PlayerPrefs.SetFloat("FuselageLevel", updatedFuselageLevel + addPerLevel);

					cowlingCounter++;
					// The fifth step shows the cowling and sets CowlingLevel to 1.
					if(cowlingCounter == 5){
						Debug.Log ("if");
						if(cowlingLevel != 1){
							cowling.transform.localScale = Vector3.one;
							PlayerPrefs.SetInt("CowlingLevel", 1);
						}
					}else if(cowlingCounter > 5){
						Debug.Log("else if");
						if(this.cowlingBlendShape.GetBlendShapeWeight(0) != 100f){
							cowlingBlendShape = cowlingBlendShape + cowlingBlendShapePerLevel;
							this.cowlingBlendShape.SetBlendShapeWeight(0, cowlingBlendShape);
							PlayerPrefs.SetInt("CowlingBlendShape", cowlingBlendShape);
						}
					}
					PlayerPrefs.SetInt("CowlingCounter", cowlingCounter);
					IncreaseUpgradeCost("FuselageUpgradeCost");
				}else{
					Debug.Log("Fuselage already at max level");
				}
			}
		}

		/// <summary>
		/// Upgrades the pilot.
		/// Called inside upgrade fuselage method
		/// </summary>
		/// <param name="addPerLevel">Help calculate the position when changed.</param>
		void UpgradePilot(float addPerLevel){
			// Moves the pilot toward negative z and also adds the step to PilotLevel, which
			// RefreshUpgrades uses to rebuild the position.
			Vector3 localPilotPos = pilot.transform.localPosition;
			pilot.transform.localPosition = new Vector3(localPilotPos.x, localPilotPos.y, localPilotPos.z - addPerLevel);
			float updatedPilotLevel = PlayerPrefs.GetFloat("PilotLevel");
			updatedPilotLevel += addPerLevel;
			PlayerPrefs.SetFloat ("PilotLevel", updatedPilotLevel);
		}

		/// <summary>
		/// Upgrades the wings.
		/// Called from Wings button
		/// Wings will increase in size first then when completly deployed, next wing pair will be turned on.
		/// There is a total of three wings pairs.
		/// </summary>
		public void UpgradeWings(){
			if(CanUpgrade("WingUpgradeCost")){
				int wingsLevel = PlayerPrefs.GetInt ("WingsLevel");
				float wingsSizeLevel = PlayerPrefs.GetFloat ("MainWingSize");
				float addPerLevel = 0.1f;

				// The main wing's x scale goes from 0.7 to 0.8, 0.9 and 1.0; a fourth step would
				// give 1.1 and falls through to adding a wing pair.
				if (mainWing.transform.localScale.x + addPerLevel <= 1.01f) {
					Debug.Log ("increasing size of wings");
					// Also sets y and z to 1, whatever they were before.
					mainWing.transform.localScale = new Vector3(mainWing.transform.localScale.x + addPerLevel, 1f, 1f);
					float updatedWingsSize = PlayerPrefs.GetFloat("MainWingSize");
					PlayerPrefs.SetFloat("MainWingSize", updatedWingsSize + addPerLevel);
					IncreaseUpgradeCost("WingUpgradeCost");
				} else if (mainWing.transform.localScale.x + wingsSizeLevel > 1f && wingsLevel + 1 < wings.Length) {
					Debug.Log ("upgrading wings");
					InstallWings(wingsLevel + 1);
					PlayerPrefs.SetInt ("WingsLevel", wingsLevel + 1);
					mainWing.transform.localScale = new Vector3 (0.7f, 1f, 1f);
					PlayerPrefs.SetFloat ("MainWingSize", 0f);
				} else {
					Debug.Log ("Wings already at max upgrade");
				}
			}
		}

		/// <summary>
		/// Installs the wings.
		/// Activates the appropriate pair of wings.
		/// </summary>
		/// <param name="i">The index.</param>
		void InstallWings(int i){
			// Levels 0 to 2 are handled; any other value leaves every wing and strut unchanged.
			switch (i) {
			case 0:
				wings [0].transform.localScale = Vector3.one;
				wings [1].transform.localScale = Vector3.zero;
				wings [2].transform.localScale = Vector3.zero;
				struts [0].transform.localScale = Vector3.zero;
				struts [1].transform.localScale = Vector3.zero;
				struts [2].transform.localScale = Vector3.zero;
				break;
			// The single wing is replaced by the pair at indices 1 and 2, braced by strut 0.
			case 1:
				wings [0].transform.localScale = Vector3.zero;
				wings [1].transform.localScale = Vector3.one;
				wings [2].transform.localScale = Vector3.one;
				struts [0].transform.localScale = Vector3.one;
				struts [1].transform.localScale = Vector3.zero;
				struts [2].transform.localScale = Vector3.zero;
				break;
			// All three wings show, braced by struts 1 and 2 instead of strut 0.
			case 2:
				wings [0].transform.localScale = Vector3.one;
				wings [1].transform.localScale = Vector3.one;
				wings [2].transform.localScale = Vector3.one;
				struts [0].transform.localScale = Vector3.zero;
				struts [1].transform.localScale = Vector3.one;
				struts [2].transform.localScale = Vector3.one;
				break;
			}
		}

		/// <summary>
		/// Upgrades the guns.
		/// Called from Guns button.
		/// Size will be multiplied and depending on the level, additional guns are activated
		/// </summary>
		public void UpgradeGuns(){
			if(CanUpgrade("GunsUpgradeCost")){
				int gunsLevel = PlayerPrefs.GetInt ("GunsLevel");
				float gunsSizeLevel = PlayerPrefs.GetFloat ("GunsScaleLevel");
				float addPerLevel = 0.1f;
				// A gun at full scale moves to the next gun level, with the scale growth reset to
				// 0 so the new gun starts at 0.8.
				if(guns[gunsLevel].transform.localScale.x >= 1f){
					Debug.Log("aaaaaa");
					gunsSizeLevel = 0f;
					PlayerPrefs.SetFloat("GunsScaleLevel", gunsSizeLevel);
					InstallGuns(gunsLevel + 1, gunsSizeLevel);
					PlayerPrefs.SetInt ("GunsLevel", gunsLevel + 1);
					IncreaseUpgradeCost("GunsUpgradeCost");
				}else if(guns[gunsLevel].transform.localScale.x < 0.99f){
					Debug.Log("bbbbbb");
					gunsSizeLevel = gunsSizeLevel + addPerLevel;
					PlayerPrefs.SetFloat("GunsScaleLevel", gunsSizeLevel);
					InstallGuns(gunsLevel, gunsSizeLevel);
					IncreaseUpgradeCost("GunsUpgradeCost");
				}else{
					Debug.Log("Guns already at max upgrade");
				}
			}
		}

		/// <summary>
		/// Installs the guns.
		/// Activates the appropriate gun for the level.
		/// </summary>
		/// <param name="level">The level.</param>
		/// <param name="addPerLevel">Add per level.</param>
		void InstallGuns(int level, float addPerLevel){
			// Level 0 shows only gun 0, level 1 shows only gun 1, and level 2 shows guns 1 and 2
			// at the same scale.
			switch (level) {
			case 0:
				guns[level].transform.localScale = new Vector3(0.8f + addPerLevel, 0.8f + addPerLevel, 0.8f + addPerLevel);
				guns[level + 1].transform.localScale = Vector3.zero;
				guns[level + 2].transform.localScale = Vector3.zero;
				break;
			case 1:
				guns[level - 1].transform.localScale = Vector3.zero;
				guns[level].transform.localScale = new Vector3(0.8f + addPerLevel, 0.8f + addPerLevel, 0.8f + addPerLevel);
				guns[level + 1].transform.localScale = Vector3.zero;
				break;
			case 2:
				guns[level - 2].transform.localScale = Vector3.zero;
				guns[level - 1].transform.localScale = new Vector3(0.8f + addPerLevel, 0.8f + addPerLevel, 0.8f + addPerLevel);
				guns[level].transform.localScale = new Vector3(0.8f + addPerLevel, 0.8f + addPerLevel, 0.8f + addPerLevel);
				break;
			}
		}

		/// <summary>
		/// Upgrades the propeller.
		/// Called from Propeller button
		/// Size of prop increases until maximum.
		/// </summary>
		public void UpgradePropeller(){
			if(CanUpgrade("PropellerUpgradeCost")){
				float propellerLevel = PlayerPrefs.GetFloat ("PropellerLevel");
				float maxLevel = 1.3f;
				float addPerLevel = 0.05f;
				Vector3 propLocalScale = propeller.transform.localScale;
				// The limit is checked against the saved pref rather than the transform: 0.7 plus
				// the level must stay below 1.3.
				if(0.7f + propellerLevel < maxLevel){
					Debug.Log("upgrading propeller");
					propeller.transform.localScale = new Vector3(propLocalScale.x + addPerLevel, propLocalScale.y + addPerLevel, propLocalScale.z + addPerLevel);
					PlayerPrefs.SetFloat ("PropellerLevel", propellerLevel + addPerLevel);
					IncreaseUpgradeCost("PropellerUpgradeCost");
				}else{
					Debug.Log("Propeller already at max upgrade");
				}
			}
		}

		/// <summary>
		/// Upgrades the wheels.
		/// Called from Wheels button.
		/// Increases wheels size.
		/// </summary>
		public void UpgradeWheels(){
			if(CanUpgrade("WheelsUpgradeCost")){
				float wheelsLevel = PlayerPrefs.GetFloat ("WheelsLevel");
				float maxLevel = 1.5f;
				float addPerLevel = 0.05f;
				// Vector3.one.y is 1, so the test is 1 plus WheelsLevel below 1.5.
				if(Vector3.one.y + wheelsLevel < maxLevel){
					Debug.Log("upgrading wheels");
					wheels.transform.localScale = new Vector3(1f, wheels.transform.localScale.y + addPerLevel, wheels.transform.localScale.z + addPerLevel);
					PlayerPrefs.SetFloat ("WheelsLevel", wheelsLevel + addPerLevel);
					IncreaseUpgradeCost("WheelsUpgradeCost");
				}else{
					Debug.Log("Wheels already at max upgrade");
				}
			}
		}

		/// <summary>
		/// Cost of the next upgrade for the given upgrade count
		/// </summary>
		/// <param name="upgradeCount">Upgrade count.</param>
		int UpgradeCost(int upgradeCount){
			// A purchase count of 0 or 1 costs 10, 2 costs 20 and 3 costs 40, doubling with each
			// purchase.
			if(upgradeCount <= 0){
				upgradeCount = 1;
			}
			return 10 * (int)Mathf.Pow(2f, upgradeCount - 1);
		}

		/// <summary>
		/// Increases the upgrade cost.
		/// </summary>
		/// <param name="stringPref">String pref.</param>
		void IncreaseUpgradeCost(string stringPref){
			// A missing key reads as 0, so the first purchase of a type moves its counter to 1.
			int val = PlayerPrefs.GetInt(stringPref);
			val++;
			PlayerPrefs.SetInt(stringPref, val);
		}

		/// <summary>
		/// Determins if player can upgrade attribute, based on total coins
		/// </summary>
		/// <returns><c>true</c>, if player can upgrade, <c>false</c> otherwise.</returns>
		/// <param name="stringPref">attribute key</param>
		bool CanUpgrade(string stringPref){
			// The price comes from the purchase counter for this upgrade type. Exact coins are
			// enough, so 10 coins buys a 10-coin upgrade and leaves 0. This is the only place
			// coins are deducted.
			int totalCoins = PlayerPrefs.GetInt("TotalCoins");
			if(totalCoins - UpgradeCost(PlayerPrefs.GetInt(stringPref)) >= 0){
				int deductedCoins = totalCoins - UpgradeCost (PlayerPrefs.GetInt (stringPref));
				PlayerPrefs.SetInt ("TotalCoins", deductedCoins);
				SetStatus (true);
				return true;
			}else{
				SetStatus (false);
				return false;
			}
		}

		/// <summary>
		/// Shows the panel with the outcome message and sets the deadline at which LateUpdate hides
		/// it.
		/// </summary>
		void SetStatus(bool status){
			statusGameobject.SetActive (true);
			if(status){
				statusText.text = "Upgrade Successful!";
			}else{
				statusText.text = "Insufficient coins!";
			}

			statusTimer = Time.time + 1.5f;
		}
	}
}
