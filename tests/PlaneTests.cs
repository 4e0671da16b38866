/*
 * Checks how saved upgrade levels in PlayerPrefs shape the plane: in the Flight scene PlaneStats
 * sets the parts' scales, rotation, position and blend-shape weight once at start, and in the
 * PlaneCustomiser scene PlaneUpgradeController does the same and sells upgrades for TotalCoins.
 * Each test builds the plane as named child objects, wires them into private fields with
 * Engine.SetField, runs frames and reads the parts' transforms and the saved prefs.
 */
using System;
using LanriVan;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlaneTests : SceneTest
{
	static GameObject[] Parts(GameObject plane, string name, int count)
	{
		// The int array serves only for its length; every child gets the same name.
		return Array.ConvertAll(new int[count], i => Child(plane, name));
	}

	static float[] ScalesX(GameObject[] parts)
	{
		return Array.ConvertAll(parts, p => p.transform.localScale.x);
	}

	// At the last cylinder level the main cylinder turns 30 degrees about z.
	static void AssertVStyle(GameObject mainCylinder)
	{
		// A rotation of 30 degrees about z has z = sin 15° ≈ 0.259 and w = cos 15° ≈ 0.966.
		Quaternion rotation = mainCylinder.transform.localRotation;
		Assert.Equal(0.259f, rotation.z, 3);
		Assert.Equal(0.966f, rotation.w, 3);
	}

	[Fact]
	public void PlaneInFlightIsSetOnceFromTheSavedUpgrades()
	{
		PlayerPrefs.SetFloat("MainCylinder", 0.1f);
		PlayerPrefs.SetInt("CylindersLevel", 2);
		PlayerPrefs.SetInt("GunsLevel", 1);
		PlayerPrefs.SetFloat("GunsScaleLevel", 0.1f);
		PlayerPrefs.SetFloat("PropellerLevel", 0.2f);
		PlayerPrefs.SetFloat("WheelsLevel", 0.3f);
		PlayerPrefs.SetFloat("MainWingSize", 0.2f);
		PlayerPrefs.SetInt("WingsLevel", 2);
		PlayerPrefs.SetFloat("FuselageLevel", 0.25f);
		PlayerPrefs.SetFloat("PilotLevel", 0.25f);
		PlayerPrefs.SetInt("CowlingLevel", 1);
		PlayerPrefs.SetInt("CowlingBlendShape", 40);
		// Loading Flight unloads the starting scene but keeps the prefs; the plane is built
		// afterwards so it belongs to the Flight scene.
		Application.LoadLevel("Flight");
		var plane = new GameObject("Plane");
		var stats = plane.AddComponent<PlaneStats>();
		GameObject mainCylinder = Child(plane, "MainCylinder"), cowling = Child(plane, "Cowling"), pilot = Child(plane, "Pilot");
		GameObject mainWing = Child(plane, "MainWing"), wheels = Child(plane, "Wheels"), propeller = Child(plane, "Propeller");
		GameObject[] cylinders = Parts(plane, "Cylinder", 3), guns = Parts(plane, "Gun", 3), struts = Parts(plane, "Strut", 3);
		GameObject[] fuselage = Parts(plane, "Fuselage", 3), wings = Parts(plane, "Wing", 3);
		var blendShape = cowling.AddComponent<SkinnedMeshRenderer>();
		foreach (var (field, value) in new (string, object)[] { ("mainCylinderLevel", mainCylinder), ("cylinderLevel", cylinders),
			("gunsLevel", guns), ("strutsLevel", struts), ("fuselageLevel", fuselage), ("cowlingLevel", cowling),
			("cowlingBlendShape", blendShape), ("pilotLevel", pilot), ("mainWing", mainWing), ("wingsLevel", wings),
			("wheelsLevel", wheels), ("propellerLevel", propeller) })
			Engine.SetField(stats, field, value);

		Run(0.1f);
		// Restoring the scale after the first frame and seeing it kept through the next shows the
		// setup runs once, not each frame.
		mainCylinder.transform.localScale = Vector3.one;
		Run(0.1f);

		Assert.Equal(1f, mainCylinder.transform.localScale.x);
		Assert.Equal(new[] { 1f, 1f, 1f }, ScalesX(cylinders));
		AssertVStyle(mainCylinder);
		// Guns level 1 shows only the middle gun, at 0.8 plus the saved 0.1; propeller 0.2, wheels
		// 0.3 and wing 0.2 give 0.9, 1.3 and 0.9.
		Assert.Equal(new[] { 0f, 0.8f + 0.1f, 0f }, ScalesX(guns));
		Assert.Equal(0.9f, propeller.transform.localScale.x, 3);
		Assert.Equal(1.3f, wheels.transform.localScale.x, 3);
		Assert.Equal(0.9f, mainWing.transform.localScale.x, 3);
		Assert.Equal(new[] { 1f, 1f, 1f }, ScalesX(wings));
		// Wings level 2 leaves the first strut at scale 0, fuselage level 0.25 stretches each part
		// to 1.25 in z, and pilot level 0.25 puts the pilot at z = -0.85.
		Assert.Equal(new[] { 0f, 1f, 1f }, ScalesX(struts));
		Assert.All(fuselage, part => Assert.Equal(1.25f, part.transform.localScale.z));
		Assert.Equal(-0.85f, pilot.transform.localPosition.z, 3);
		Assert.Equal(1f, cowling.transform.localScale.x);
		Assert.Equal(40f, blendShape.GetBlendShapeWeight(0));
	}

	// The hangar's plane, buttons and texts, as the PlaneCustomiser scene holds them.
	class Hangar
	{
		public readonly PlaneUpgradeController controller;
		public readonly GameObject mainCylinder, mainWing, wheels, propeller, status;
		public readonly GameObject[] guns, fuselage;
		public readonly Button[] buttons;
		public readonly Text[] texts;
		public readonly Text statusText;

		public Hangar()
		{
			// Loads PlaneCustomiser, then wires each button and text into controller fields named
			// from the list, such as gunsButton and gunsText, so buttons[4] is the propeller's and
			// buttons[3] the wheels'.
			Application.LoadLevel("PlaneCustomiser");
			controller = Add<PlaneUpgradeController>("Hangar");
			GameObject plane = controller.gameObject;
			mainCylinder = Child(plane, "MainCylinder");
			mainWing = Child(plane, "MainWing");
			wheels = Child(plane, "Wheels");
			propeller = Child(plane, "Propeller");
			status = Child(plane, "Status");
			statusText = status.AddComponent<Text>();
			guns = Parts(plane, "Gun", 3);
			fuselage = Parts(plane, "Fuselage", 2);
			string[] names = { "cylinders", "guns", "wings", "wheels", "propeller", "fuselage" };
			buttons = Array.ConvertAll(names, n => Child(plane, n).AddComponent<Button>());
			texts = Array.ConvertAll(buttons, b => b.gameObject.AddComponent<Text>());
			for (int i = 0; i < names.Length; i++)
			{
				Engine.SetField(controller, names[i] + "Button", buttons[i]);
				Engine.SetField(controller, names[i] + "Text", texts[i]);
			}
			foreach (var (field, value) in new (string, object)[] { ("mainCylinder", mainCylinder), ("cylinders", Parts(plane, "Cylinder", 3)),
				("guns", guns), ("struts", Parts(plane, "Strut", 3)), ("fuselage", fuselage), ("cowling", Child(plane, "Cowling")),
				("cowlingBlendShape", plane.AddComponent<SkinnedMeshRenderer>()), ("pilot", Child(plane, "Pilot")),
				("mainWing", mainWing), ("wings", Parts(plane, "Wing", 3)), ("wheels", wheels), ("propeller", propeller),
				("statusGameobject", status), ("statusText", statusText) })
				Engine.SetField(controller, field, value);
		}
	}

	[Fact]
	public void HangarSetsTheSavedPlaneAtStart_AndEachButtonChargesGrowsSavesAndRaisesItsCost()
	{
		PlayerPrefs.SetFloat("FuselageLevel", 0.1f);
		PlayerPrefs.SetInt("TotalCoins", 1000);
		PlayerPrefs.SetInt("CylindersLevel", 2);
		var hangar = new Hangar();
		// At start the saved cylinder level 2 gives the V style, and fuselage level 0.1 stretches
		// both parts to 1.1.
		Run(0.1f);
		AssertVStyle(hangar.mainCylinder);
		Assert.All(hangar.fuselage, part => Assert.Equal(1.1f, part.transform.localScale.z));

		PlaneUpgradeController c = hangar.controller;
		var upgrades = new (Action press, string cost, string saved, Func<float> size)[] {
			(c.UpgradeCylinders, "CylindersUpgradeCost", "MainCylinder", () => hangar.mainCylinder.transform.localScale.x),
			(c.UpgradeGuns, "GunsUpgradeCost", "GunsScaleLevel", () => hangar.guns[0].transform.localScale.x),
			(c.UpgradeWings, "WingUpgradeCost", "MainWingSize", () => hangar.mainWing.transform.localScale.x),
			(c.UpgradeWheels, "WheelsUpgradeCost", "WheelsLevel", () => hangar.wheels.transform.localScale.y),
			(c.UpgradePropeller, "PropellerUpgradeCost", "PropellerLevel", () => hangar.propeller.transform.localScale.x),
			(c.UpgradeFuselage, "FuselageUpgradeCost", "FuselageLevel", () => hangar.fuselage[1].transform.localScale.z) };
		foreach (var upgrade in upgrades)
		{
			// A stored cost of 2 is charged as 20 coins, and each press raises it to 3.
			PlayerPrefs.SetInt(upgrade.cost, 2);
			int coins = PlayerPrefs.GetInt("TotalCoins");
			float size = upgrade.size(), saved = PlayerPrefs.GetFloat(upgrade.saved);

			upgrade.press();

			Assert.Equal(coins - 20, PlayerPrefs.GetInt("TotalCoins"));
			Assert.Equal("Upgrade Successful!", hangar.statusText.text);
			Assert.True(upgrade.size() > size);
			Assert.True(PlayerPrefs.GetFloat(upgrade.saved) > saved);
			Assert.Equal(3, PlayerPrefs.GetInt(upgrade.cost));
		}
		// Fuselage went from 1.1 to 1.15 on every part, not only the measured one, and the
		// cylinder upgrade keeps the V style.
		Assert.Equal(1.15f, hangar.fuselage[0].transform.localScale.z, 3);
		AssertVStyle(hangar.mainCylinder);

		// Button texts refresh in a frame, not on the press; a stored cost of 3 reads Cost: 40.
		Run(0.1f);
		Assert.All(hangar.texts, text => Assert.Equal("Cost: 40", text.text));
	}

	[Fact]
	public void HangarWithoutCoinsChangesNothing_HidesTheStatus_AndAMaxedPartReadsMax()
	{
		// Five coins buy nothing, and a saved propeller level of 0.6 counts as maxed.
		PlayerPrefs.SetInt("TotalCoins", 5);
		PlayerPrefs.SetFloat("PropellerLevel", 0.6f);
		var hangar = new Hangar();
		Run(0.1f);

		// The wheels' unset cost reads as 0, yet 5 coins are still too few: wheels, coins and
		// stored cost stay as they were.
		hangar.controller.UpgradeWheels();
		Assert.Equal("Insufficient coins!", hangar.statusText.text);
		Assert.Equal(5, PlayerPrefs.GetInt("TotalCoins"));
		Assert.Equal(1f, hangar.wheels.transform.localScale.y);
		Assert.Equal(0, PlayerPrefs.GetInt("WheelsUpgradeCost"));

		// The status stays up through 1.4 s after the refusal and is hidden by 1.6 s.
		Run(1.4f);
		Assert.True(hangar.status.activeSelf);
		Run(0.2f);
		Assert.False(hangar.status.activeSelf);
		Assert.False(hangar.buttons[4].interactable);
		// The maxed propeller button is disabled and reads MAX, while the wheels' unset cost reads
		// Cost: 10.
		Assert.Equal("MAX", hangar.texts[4].text);
		Assert.Equal("Cost: 10", hangar.texts[3].text);
	}
}
