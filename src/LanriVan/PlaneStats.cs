/*
 * Rebuilds the player plane's look from saved upgrade values in PlayerPrefs and reacts to its
 * trigger contacts. On the first LateUpdate in the Flight scene it reads every saved value once
 * and passes them to the Update methods, which set scales, positions, a rotation and a blend shape
 * on the serialized part references. Parts are hidden by scaling them to zero rather than by
 * deactivating them, and missing keys read as zero. Trigger contacts publish currency, score and
 * collision events through StrafeRunEventManager.
 */
using UnityEngine;

namespace LanriVan
{
public class PlaneStats : MonoBehaviour
{
	/// <summary>
	/// These are the parts the Update methods resize; the arrays are indexed directly, so guns,
	/// wings and struts need at least three entries each.
	/// </summary>
	[SerializeField] GameObject mainCylinderLevel;
	[SerializeField] GameObject[] cylinderLevel;
	[SerializeField] GameObject[] gunsLevel;
	[SerializeField] GameObject[] strutsLevel;
	[SerializeField] GameObject[] fuselageLevel;
	[SerializeField] GameObject cowlingLevel;
	
	[SerializeField] SkinnedMeshRenderer cowlingBlendShape;
	
	[SerializeField] GameObject pilotLevel;
	[SerializeField] GameObject mainWing;
    [SerializeField] GameObject[] wingsLevel;
    [SerializeField] GameObject wheelsLevel;
    [SerializeField] GameObject propellerLevel;
	
	public float level;

	public float tier2 = 10f;
	public float tier3 = 20f;
	public float tier4 = 40f;
	public float tier5 = 50f;

	public float levelCap = 50f;

	public float lowestDefaultScale = 0.75f;

	public float divideLevelBy = 200f;

	public float lowestTailScale = 1f;

	public SkinnedMeshRenderer cowlingShape;

	public GameObject cylinders;

	public GameObject cylinder1;
	public GameObject cylinder2_3;
	public GameObject cylinder4_6;

	public GameObject cowling;

	public GameObject fuselage;

	public GameObject gun1;
	public GameObject gun2;
	public GameObject gun3;

	public GameObject wingTail;

	public GameObject pilot;

	public GameObject wingTailPosition;

	public GameObject pilotPosition;

	public GameObject propeller;

	public GameObject wings;

	public GameObject wingMiddle;

	public GameObject wingUpper;

	public GameObject wingLower;

	public AudioSource coinSound;

	private bool doOnlyOnce = true;

	private void Start()
	{
		// The coin sound comes from PlayerController when it exists at Start; otherwise the
		// inspector value stays.
		if(PlayerController.Instance != null)
			coinSound = PlayerController.Instance.CoinSound;
	}

    private void LateUpdate()
    {
        // Runs every frame but acts only in the Flight scene, and the flag below limits the
        // rebuild to the first such frame.
        if (Application.loadedLevelName != "Flight")
            return;

        if (doOnlyOnce)
        {
            UpdateCylinder(PlayerPrefs.GetFloat("MainCylinder"), PlayerPrefs.GetInt("CylindersLevel"));
            UpdateGuns(PlayerPrefs.GetInt("GunsLevel"), PlayerPrefs.GetFloat("GunsScaleLevel"));
            UpdatePropeller(PlayerPrefs.GetFloat("PropellerLevel"));
            UpdateWheels(PlayerPrefs.GetFloat("WheelsLevel"));
            UpdateWings(PlayerPrefs.GetFloat("MainWingSize"), PlayerPrefs.GetInt("WingsLevel"));
			UpdateFuselage(PlayerPrefs.GetFloat("FuselageLevel"), PlayerPrefs.GetFloat("PilotLevel"));

            doOnlyOnce = false;
        }
    }
    private void UpdateCylinder(float mainLevel, int level)
    {
        Quaternion rotationBeforeChange = mainCylinderLevel.transform.localRotation;

        // The base scale is 0.8 plus the saved value, so MainCylinder 0.2 gives a uniform scale of
        // 1.0.
        mainCylinderLevel.transform.localScale = new Vector3(0.8f + mainLevel, 0.8f + mainLevel, 0.8f + mainLevel);

        // At the top cylinder level the main cylinder turns 30 degrees about z; otherwise the
        // rotation keeps only its prior w component, with x, y and z zeroed.
        if (level == cylinderLevel.Length - 1)
        {
            mainCylinderLevel.transform.localRotation = Quaternion.Euler(0, 0, 30.0f);
        }
        else
        {
            mainCylinderLevel.transform.localRotation = new Quaternion(0, 0, 0f, rotationBeforeChange.w);
        }

        // Cylinders up to and including index level get unit scale and the rest get zero: with
        // three entries and level 1, indices 0 and 1 show and 2 hides.
        for (int i = 0; i <= cylinderLevel.Length - 1; ++i)
        {
            cylinderLevel[i].transform.localScale = new Vector3(i <= level ? 1 : 0, i <= level ? 1 : 0, i <= level ? 1 : 0);
        }
    }

    private void UpdateGuns(int level, float scaleLevel)
    {
        // Each level shows its own gun at 0.8 plus scaleLevel and hides the others, except level
        // 2, which shows guns 1 and 2 and hides gun 0; any other level changes nothing.
        switch(level)
        {
            case 0:
                gunsLevel[level].transform.localScale = new Vector3(0.8f + scaleLevel, 0.8f + scaleLevel, 0.8f + scaleLevel); ;
                gunsLevel[level + 1].transform.localScale = new Vector3(0, 0, 0);
                gunsLevel[level + 2].transform.localScale = new Vector3(0, 0, 0);
            break;

            case 1:
                gunsLevel[level - 1].transform.localScale = new Vector3(0, 0, 0);
                gunsLevel[level + 0].transform.localScale = new Vector3(0.8f + scaleLevel, 0.8f + scaleLevel, 0.8f + scaleLevel); ;
                gunsLevel[level + 1].transform.localScale = new Vector3(0, 0, 0);
            break;

            case 2:
                gunsLevel[level - 2].transform.localScale = new Vector3(0, 0, 0);
                gunsLevel[level - 1].transform.localScale = new Vector3(0.8f + scaleLevel, 0.8f + scaleLevel, 0.8f + scaleLevel); ;
                gunsLevel[level + 0].transform.localScale = new Vector3(0.8f + scaleLevel, 0.8f + scaleLevel, 0.8f + scaleLevel); ;
            break;
        }
    }

    private void UpdateWheels(float level)
    {
        float defaultValue = 1;

        // Wheels start at scale 1, so WheelsLevel 0.5 gives 1.5.
        float fixedScale = defaultValue + level;

        wheelsLevel.transform.localScale = new Vector3(fixedScale, fixedScale, fixedScale);
    }

    private void UpdatePropeller(float level)
    {
        float defaultScale = 0.7f;

        // The propeller base is 0.7, so PropellerLevel 0.3 gives 1.0.
        float scaleFixed = defaultScale + level;
    
        propellerLevel.transform.localScale = new Vector3(scaleFixed, scaleFixed, scaleFixed);
    }

    private void UpdateWings(float size, int level)
    {
        Vector3 beforeChange = mainWing.transform.localScale;

        // Only the x axis grows with the saved size, starting from 0.7; y and z keep their prior
        // values.
        mainWing.transform.localScale = new Vector3(0.7f + size, beforeChange.y, beforeChange.z);

        // Level 0 shows wing 0 with no struts, level 1 shows wings 1 and 2 with strut 0, and level
        // 2 shows all wings with struts 1 and 2; other values leave them as they were.
        switch(level)
        {
            case 0: //braces out
                    wingsLevel[0].transform.localScale = Vector3.one;
                    wingsLevel[1].transform.localScale = Vector3.zero;
                    wingsLevel[2].transform.localScale = Vector3.zero;

                    strutsLevel[0].transform.localScale = Vector3.zero;
                    strutsLevel[1].transform.localScale = Vector3.zero;
                    strutsLevel[2].transform.localScale = Vector3.zero;
            break;

            case 1: //braces in
                    wingsLevel[0].transform.localScale = Vector3.zero;
                    wingsLevel[1].transform.localScale = Vector3.one;
                    wingsLevel[2].transform.localScale = Vector3.one;

                    strutsLevel[0].transform.localScale = Vector3.one;

                    strutsLevel[1].transform.localScale = Vector3.zero;
                    strutsLevel[2].transform.localScale = Vector3.zero;
            break;

            case 2: //tiger wings
                    wingsLevel[0].transform.localScale = Vector3.one;
                    wingsLevel[1].transform.localScale = Vector3.one;
                    wingsLevel[2].transform.localScale = Vector3.one;

                    strutsLevel[0].transform.localScale = Vector3.zero;

                    strutsLevel[1].transform.localScale = Vector3.one;
                    strutsLevel[2].transform.localScale = Vector3.one;
            break;
        }
	}

	private void UpdateFuselage(float fuselageParam, float pilotParam)
	{
		// Every fuselage piece takes x and y from the first piece and only the z length varies:
		// FuselageLevel 0.5 gives z 1.5.
		Vector3 beforeChangeFuselage = fuselageLevel[0].transform.localScale;

		for(int i = 0; i < fuselageLevel.Length; i++)
		{
			fuselageLevel[i].transform.localScale = new Vector3(beforeChangeFuselage.x, beforeChangeFuselage.y, 1.0f + fuselageParam);
		}


		Vector3 beforeChangePilot = pilotLevel.transform.localPosition;

		// The pilot moves back along z from -0.6, so PilotLevel 0.2 puts it at -0.8.
		pilotLevel.transform.localPosition = new Vector3(beforeChangePilot.x, beforeChangePilot.y, -0.6f - pilotParam);


		int level = PlayerPrefs.GetInt("CowlingLevel");
		// The integer cowling level is used directly as the scale, so 0 hides the cowling and 1
		// shows it at unit size.
		cowlingLevel.transform.localScale = new Vector3(level, level, level);

		int shapeLevel = PlayerPrefs.GetInt("CowlingBlendShape");
		cowlingBlendShape.SetBlendShapeWeight(0, shapeLevel);
	}

	void OnTriggerEnter(Collider col)
	{
	    // A Currency contact publishes the pickup with its object and plays the cached coin sound
	    // when there is one.
	    if(col.tag == "Currency")
	    {
	        StrafeRunEventManager.Publish(StrafeRunEventManager.GeneralGUIEvent.AcquireCurrency, col.gameObject);

			if(coinSound != null)
			{
				Debug.Log("coin sound!");
				coinSound.Play();
			}
			else
			{
				Debug.Log("coin sound not working!!");
			}
			// Score is awarded only when the currency object also carries an active Enemy, using
			// that enemy's points.
			Enemy enemy = col.gameObject.GetComponent<Enemy>();
	    	
	    	if(enemy != null)
	    	{
		        if(enemy.gameObject.activeSelf)
		        {
		        	int enemyPoints = enemy.enemyPoint;
		        	StrafeRunEventManager.Publish(StrafeRunEventManager.GeneralGUIEvent.ApplyScore, enemyPoints);
		        }
			}
	    }
	    
	    // Enemies and enemy bullets blow up the player before the collision event is published.
	    if(col.tag == "Enemy" || col.tag == "EnemyBullet")
	    {
	    	PlayerController.Instance.Boom();
	    	
	    	StrafeRunEventManager.Publish(StrafeRunEventManager.GeneralGUIEvent.PlayerPlaneCollide, col.gameObject);
	    }
	}
}
}
