/*
 * Connects a visible character model to its controllers. On start it passes its flame hitbox,
 * effects and animator to the master controller and the damage controller. Each frame it shows
 * only the weapon that matches the master's current weapon index.
 */
using UnityEngine;
using System.Collections.Generic;

public class fpsControllerChildModel : MonoBehaviour
{
	public FpsControllerIxlator masterscript;
	public List<GameObject> mywpns;
	public int currentMasterWpn;
	public List<ParticleSystem> shootFxs;

	public GameObject hitboxFire;
	public ParticleSystem fireFx;
	public GameObject fireSpawner;
	public GameObject flamesss;


	public GameObject fxObj;
	public PSMeshRendererUpdater fireFxScript;
	public Animator my3dCharacterAnim;

	public FpsDamageController myDmgController;
	public string myName;
	

	// Use this for initialization
	void Start () 
	{
		masterscript.myChildModel = this;

		masterscript.hitboxFlames = hitboxFire;
		masterscript.fireFx = fireFx;
		masterscript.flameSpawner = fireSpawner.transform;
		masterscript.flamesss = flamesss;

		myDmgController.fxObj = fxObj;
		myDmgController.fireFxScript = fireFxScript;
		myDmgController.my3dCharacterAnim = my3dCharacterAnim;
		myDmgController.myName = myName;
	}

	/// <summary>
	/// Resets the death flag each time the model is enabled, which lets a reactivated model take
	/// damage again.
	/// </summary>
	void OnEnable()
	{myDmgController.isDead = false;}
	
	// Update is called once per frame
	void Update () 
	{
		// currentWpn must be a valid index in both mywpns and shootFxs.
		currentMasterWpn = masterscript.currentWpn;

		mywpns[currentMasterWpn].SetActive (true);

		for (int i=0; i<mywpns.Count; i++)
		{
			if (i!=currentMasterWpn)
			{mywpns[i].SetActive(false);}
		}
	}

	/// <summary>
	/// Plays the effect for the weapon index last copied in Update.
	/// </summary>
	public void Shoot()
	{shootFxs[currentMasterWpn].Play ();}
}
